/*
 * Drives the upgrade on a thread-pool task and reports its state through property-change
 * notifications. Upgrade stops the main program, then asks the gateway for the file root URL.
 * GetUpdateFiles compares the remote list's MD5 hashes with the installed files, Download fetches
 * the differing ones into Download\, and ReplaceFiles copies them over the install directory.
 * Total and Current are shared progress state: setting either recomputes Progress, so
 * GetUpdateFiles resets both before Download adds to Current. Most paths end in RestartClient,
 * which starts the main program again and calls ExitApp. The early exit for a missing directory or
 * a still-running program does not restart it.
 */
using Galvivel.Windows.Upgrade.Models;
using Galvivel.Windows.Upgrade.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Galvivel.Windows.Upgrade.ViewModels
{
    /// <summary>
    /// 升级窗口（MainWindow）的视图模型：结束主程序、查询升级信息、按MD5比对出需要更新的文件、下载（进度）、
    /// 覆盖安装目录（Update\ 除外）、重启主程序。不依赖WPF，进度以属性变更通知给窗口绑定。
    /// </summary>
    public class MainWindowViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised on whatever thread sets the property. After Start, that is the thread-pool thread
        /// running Upgrade.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public MainWindowViewModel()
        {
            //升级程序位于 {安装目录}\Update\ 下
            var pinfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent;
            // Example: base directory "C:\App\Update\" gives RootPath "C:\App". A base directory
            // at a drive root has no parent, so RootPath stays null and Upgrade stops at its first
            // check.
            RootPath = pinfo?.FullName;
        }

        /// <summary>
        /// 安装目录
        /// </summary>
        public string RootPath { get; set; }

        /// <summary>
        /// 下载目录 {安装目录}\Download
        /// </summary>
        public string DownloadPath => Path.Combine(RootPath, "Download");

        /// <summary>
        /// 结束升级程序（默认结束进程）
        /// </summary>
        public Action ExitApp { get; set; } = () => Environment.Exit(0);

        /// <summary>
        /// 升级信息
        /// </summary>
        public ClientUpdateViewModel UpdateInfo { get; private set; }

        /// <summary>
        /// 需要下载的文件
        /// </summary>
        public List<UpdateFileInfo> DownloadFiles { get; private set; } = new List<UpdateFileInfo>();

        private long total;
        /// <summary>
        /// 需要下载的总大小
        /// </summary>
        public long Total
        {
            get => total;
            // Total and Current each refresh Progress, so the bar follows both the size estimate
            // and the bytes received.
            private set { total = value; OnPropertyChanged(); RefreshProgress(); }
        }

        private long current;
        /// <summary>
        /// 已下载大小
        /// </summary>
        public long Current
        {
            get => current;
            private set { current = value; OnPropertyChanged(); RefreshProgress(); }
        }

        private int progress;
        /// <summary>
        /// 下载进度（0~100）
        /// </summary>
        public int Progress
        {
            get => progress;
            // Current notifies on every 8 KB chunk, but Progress notifies only when the whole
            // percentage changes.
            private set { if (progress != value) { progress = value; OnPropertyChanged(); } }
        }

        private string currentFile;
        /// <summary>
        /// 当前下载文件
        /// </summary>
        public string CurrentFile
        {
            get => currentFile;
            private set { currentFile = value; OnPropertyChanged(); }
        }

        private string downFileInfo;
        /// <summary>
        /// 升级提示
        /// </summary>
        public string DownFileInfo
        {
            get => downFileInfo;
            private set { downFileInfo = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 启动升级（后台执行，完成后重启主程序并结束升级程序）
        /// </summary>
        /// <param name="clientType">客户端类型（clientId）</param>
        /// <param name="appClientId">appClientId</param>
        /// <param name="exeName">主程序文件名（含 .exe）</param>
        /// <param name="gatewayUrl">网关地址</param>
        public Task Start(string clientType, string appClientId, string exeName, string gatewayUrl)
        {
            // Returns at once. With the default ExitApp, the process ends inside Upgrade, so the
            // task never completes normally.
            return Task.Run(() => Upgrade(clientType, appClientId, exeName, gatewayUrl));
        }

        private void Upgrade(string clientType, string appClientId, string exeName, string gatewayUrl)
        {
            try
            {
                LogUtil.WriteLog("------------------启动升级程序-------------------");
                LogUtil.WriteLog("clientID:" + clientType + ";appClientId:" + appClientId + ";appName:" + exeName + ";gateway:" + gatewayUrl);
                // The main program is killed first, so the lookup below only finds instances that
                // survived; their files could not be overwritten.
                KillMainApp(exeName);
                if (string.IsNullOrEmpty(RootPath) || GetMainAppProcesses(exeName).Length > 0)
                {
                    //升级目录不存在，或主程序仍在运行（无法覆盖文件）：不升级
                    DownFileInfo = string.IsNullOrEmpty(RootPath) ? "升级目录不存在" : "客户端已启动，无法更新！";
                    LogUtil.WriteLog(DownFileInfo);
                    // This path exits without restarting the main program, unlike the failure
                    // paths further down.
                    ExitApp();
                    return;
                }

                DownFileInfo = "正在获取升级信息...";
                UpdateInfo = QueryUpdate(clientType, appClientId, gatewayUrl);
                // QueryUpdate yields null whenever the gateway result's Flag is false, which
                // includes a failed request.
                if (UpdateInfo == null || string.IsNullOrEmpty(UpdateInfo.app_file_url))
                {
                    LogUtil.WriteLog("无法获取升级信息，升级失败。");
                    RestartClient(exeName);
                    return;
                }

                DownloadFiles = GetUpdateFiles(UpdateInfo.app_file_url);
                // ReplaceFiles runs only when every file downloaded and passed its check.
                // Otherwise the finished files stay in Download\, and DownloadFile's MD5 check
                // reuses them on the next run.
                if (Download(UpdateInfo.app_file_url, DownloadFiles))
                {
                    ReplaceFiles(DownloadFiles);
                    DownFileInfo = "升级完成" + (string.IsNullOrEmpty(UpdateInfo.current_version) ? "" : "：" + UpdateInfo.current_version);
                }
            }
            catch (Exception exp)
            {
                LogUtil.WriteLog("升级失败！" + exp.Message);
            }
            // Reached after success, after a failed download and after any exception above, but
            // not after the early returns.
            RestartClient(exeName);
        }

        /// <summary>
        /// 查询升级信息：POST {gateway}/appClient/App/QueryAppClientUpdate，失败返回 null
        /// </summary>
        public ClientUpdateViewModel QueryUpdate(string clientType, string appClientId, string gatewayUrl)
        {
            var url = $"{gatewayUrl.TrimEnd('/')}/appClient/App/QueryAppClientUpdate";
            LogUtil.WriteLog("url:" + url);
            var input = new ClientUpdateInput { clientId = clientType, appClientId = appClientId };
            var result = HttpUtils.PostWebRequest<WebApiResult<ClientUpdateViewModel>, ClientUpdateInput>(url, input, null);
            return result.Flag ? result.Data : null;
        }

        /// <summary>
        /// 读取 {app_file_url}updateInfo.json，返回安装目录中不存在或MD5不一致的文件，并记下总大小
        /// </summary>
        public List<UpdateFileInfo> GetUpdateFiles(string appFileUrl)
        {
            var url = appFileUrl.TrimEnd('/') + "/updateInfo.json";
            LogUtil.WriteLog("url:" + url);
            var jsonString = HttpUtils.GetWebRequestString(url, null, null, 6000);
            LogUtil.WriteLog("jsonString:" + jsonString);
            // A failed or empty request gives no list. The loop then adds nothing, Total becomes
            // 0, and Download succeeds with nothing to fetch.
            var updateInfoList = string.IsNullOrEmpty(jsonString) ? null : JsonConvert.DeserializeObject<List<UpdateFileInfo>>(jsonString);

            var needToUpdateList = new List<UpdateFileInfo>();
            foreach (var info in updateInfoList ?? new List<UpdateFileInfo>())
            {
                var relativePath = CommonUtils.ToRelativePath(info.fileName);
                // Entries for which ToRelativePath yields an empty path are ignored entirely, so
                // they are neither downloaded nor replaced.
                if (relativePath.Length == 0)
                {
                    continue;
                }
                // Hashes are compared ignoring case, so "AB12" and "ab12" count as equal and do
                // not trigger a download.
                var filePath = Path.Combine(RootPath, relativePath);
                //判断md5是否一致
                if (!File.Exists(filePath) || !string.Equals(CommonUtils.GetMD5HashFromFile(filePath), info.fileHash, StringComparison.OrdinalIgnoreCase))
                {
                    needToUpdateList.Add(info);
                }
            }
            // Current is reset before Total, so the recomputed Progress never mixes a previous
            // run's Current with the new Total.
            Current = 0;
            // The total is the sum of the listed sizes, not the bytes actually served;
            // RefreshProgress clamps Current to it.
            Total = needToUpdateList.Sum(f => f.fileSize);
            LogUtil.WriteLog($"需要更新{needToUpdateList.Count}个文件，共{Total}字节");
            return needToUpdateList;
        }

        /// <summary>
        /// 逐个下载到 {安装目录}\Download\，更新进度；任一文件失败返回 false
        /// </summary>
        public bool Download(string appFileUrl, List<UpdateFileInfo> files)
        {
            for (int i = 0; i < files.Count; i++)
            {
                // Only the last path segment is shown. Example: "bin\x.dll" shows "x.dll".
                CurrentFile = Path.GetFileName(CommonUtils.ToRelativePath(files[i].fileName));
                DownFileInfo = $"正在下载 {CurrentFile}（{i + 1}/{files.Count}）";
                if (!DownloadFile(appFileUrl, files[i]))
                {
                    DownFileInfo = "下载文件" + CurrentFile + "失败";
                    return false;
                }
            }
            // Set explicitly because an empty list leaves Total at 0, where RefreshProgress gives
            // 0.
            Progress = 100;
            return true;
        }

        private bool DownloadFile(string appFileUrl, UpdateFileInfo file)
        {
            var relativePath = CommonUtils.ToRelativePath(file.fileName);
            var fileUrl = appFileUrl.TrimEnd('/') + "/" + string.Join("/", relativePath.Split(Path.DirectorySeparatorChar).Select(Uri.EscapeDataString));
            var localPath = Path.Combine(DownloadPath, relativePath);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(localPath));
                //上次已下载完整的文件不再下载
                if (File.Exists(localPath) && string.Equals(CommonUtils.GetMD5HashFromFile(localPath), file.fileHash, StringComparison.OrdinalIgnoreCase))
                {
                    // A complete earlier download adds its listed size at once, so progress jumps
                    // past it.
                    Current += file.fileSize;
                    return true;
                }

                var request = (HttpWebRequest)WebRequest.Create(fileUrl);
                request.Method = "GET";
                request.Proxy = null;
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var stream = response.GetResponseStream())
                using (var localStream = File.Create(localPath))
                {
                    var buffer = new byte[8192];
                    int size;
                    while ((size = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        localStream.Write(buffer, 0, size);
                        // Counts real bytes received, so Current can exceed the listed size.
                        // Progress still stops at 100 because RefreshProgress caps Current at
                        // Total.
                        Current += size;
                    }
                }

                // An entry with no hash is accepted unchecked. A file that fails the check stays
                // in Download\ but is downloaded again next time, because the MD5 check before the
                // request no longer matches.
                if (!string.IsNullOrEmpty(file.fileHash) && !string.Equals(CommonUtils.GetMD5HashFromFile(localPath), file.fileHash, StringComparison.OrdinalIgnoreCase))
                {
                    LogUtil.WriteLog("文件校验失败：" + file.fileName);
                    return false;
                }
                LogUtil.WriteLog("成功下载文件：" + file.fileName);
                return true;
            }
            catch (Exception ex)
            {
                // Failures are reported as false, so Download stops at the first one and shows
                // that file's name.
                LogUtil.WriteLog("下载文件:" + file.fileName + "出错，" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 把下载的文件覆盖到安装目录（Update\ 下的升级程序自身文件除外，留在 Download\ 中）
        /// </summary>
        public void ReplaceFiles(List<UpdateFileInfo> files)
        {
            foreach (var file in files)
            {
                var relativePath = CommonUtils.ToRelativePath(file.fileName);
                // Files under Update\ belong to the running upgrader, so they are left in
                // Download\ instead of being overwritten.
                if (relativePath.StartsWith("Update" + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                try
                {
                    var sourcePath = Path.Combine(DownloadPath, relativePath);
                    var destinationPath = Path.Combine(RootPath, relativePath);
                    if (File.Exists(sourcePath))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(destinationPath));
                        // The copy comes before the delete, so a failed copy keeps the downloaded
                        // file. The per-file try lets the remaining files still be replaced.
                        File.Copy(sourcePath, destinationPath, true);
                        File.Delete(sourcePath);
                    }
                }
                catch (Exception e)
                {
                    LogUtil.WriteLog(e.Message);
                }
            }
        }

        /// <summary>
        /// 重启主程序 {安装目录}\{exeName} 并结束升级程序
        /// </summary>
        public void RestartClient(string exeName)
        {
            try
            {
                // Kills any instance started meanwhile, so only the freshly started one runs.
                KillMainApp(exeName);
                string exePath = Path.Combine(RootPath, exeName);
                LogUtil.WriteLog("主程序路径" + exePath);
                if (File.Exists(exePath))
                {
                    // The working directory is the install directory, so relative paths used by
                    // the main program resolve there. A missing exe is skipped, and the upgrader
                    // still exits.
                    Process.Start(new ProcessStartInfo(exePath) { WorkingDirectory = RootPath });
                }
            }
            catch (Exception e)
            {
                LogUtil.WriteLog(e.Message);
            }
            ExitApp();
        }

        /// <summary>
        /// 主程序进程：进程名是不带 .exe 的文件名
        /// </summary>
        private static Process[] GetMainAppProcesses(string exeName)
        {
            // Example: "Client.exe" looks up processes named "Client"; every running instance is
            // returned.
            return Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exeName));
        }

        private static void KillMainApp(string exeName)
        {
            foreach (var process in GetMainAppProcesses(exeName))
            {
                try
                {
                    process.Kill();
                    // Waits up to 5 seconds for the process to release its files. If it is still
                    // running after that, the check in Upgrade catches it.
                    process.WaitForExit(5000);
                }
                catch (Exception e)
                {
                    LogUtil.WriteLog("结束主程序失败：" + e.Message);
                }
            }
        }

        private void RefreshProgress()
        {
            // Example: Current 2,500 and Total 10,000 give 25. Math.Min keeps the value at or
            // below 100, and a Total of 0 gives 0 instead of dividing by zero.
            Progress = Total > 0 ? (int)(Math.Min(Current, Total) * 100 / Total) : 0;
        }

        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
