/*
 * Upgrades a client application from a borderless, round-cornered WinForms window whose background
 * image shows progress. Loading the form with four arguments starts the flow: running copies of
 * the client are killed, a gateway supplies the package location, and the package's
 * updateInfo.json is compared with the installed files by MD5. Differing files are fetched into a
 * Download folder on a background worker. If every download succeeds, they are copied over the
 * install folder. When the worker completes, the client is relaunched and this process exits.
 */
using Galvivel.Windows.Upgrade.Models;
using Galvivel.Windows.Upgrade.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace Galvivel.Windows.Upgrade
{
    public class FrmUpgrade : Form
    {
        private ClientUpdateViewModel model = new ClientUpdateViewModel();

        /// <summary>
        /// Parent folder of the directory this program runs from, without a trailing backslash.
        /// Installed files live under it and downloads go to its Download subfolder; it stays null
        /// when there is no parent, which PreCheck reports.
        /// </summary>
        private readonly string RootPath;
        private List<UpdateFileInfo> lstDownloadFile = new List<UpdateFileInfo>();

        private string mainAppName;
        private ObservableCollection<string> _args;

        /// <summary>
        /// Number of the progress image on screen. It starts at 1 because the constructors load
        /// p1.png, so RefreshProcessBar reloads only when the computed index differs.
        /// </summary>
        public int currentIndex = 1;
        public int perSize = 1;
        public long downloadedSize = 0;

        /// <summary>
        /// Leaves the argument list null, so the Load handler never starts an upgrade for a form
        /// built this way.
        /// </summary>
        public FrmUpgrade()
        {
            InitializeComponent();
            DoubleBuffered = true;
            // Must follow InitializeComponent, because the region is cut from the Width and Height
            // set there.
            SetWindowRegion();
            LoadBackGroudImage("p1.png");
            var pinfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent;
            if (pinfo != null) RootPath = pinfo.FullName.TrimEnd('\\');
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        private void LoadBackGroudImage(string imageName)
        {
            var bitmapImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Galvivel.Windows.Upgrade;component/Resources/" + imageName));

            // The PNG is re-encoded into memory and rewound to position 0 so Image.FromStream
            // reads from the start. The stream is left open because GDI+ needs it for the image's
            // lifetime.
            MemoryStream stream = new MemoryStream();
            var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmapImage));
            encoder.Save(stream);
            stream.Seek(0, SeekOrigin.Begin);

            var bitmap = System.Drawing.Image.FromStream(stream);
            galvivelPanel1.BackgroundImage = bitmap;
        }

        public FrmUpgrade(ObservableCollection<string> args)
        {
            _args = args;

            InitializeComponent();
            DoubleBuffered = true;
            SetWindowRegion();
            LoadBackGroudImage("p1.png");
            var pinfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent;
            if (pinfo != null) RootPath = pinfo.FullName.TrimEnd('\\');
        }

        // 当前下载文件
        public string CurrentFile { get; set; }

        //总文件大小
        public long Total { get; set; }

        // 当前下载进度
        public long Current { get; set; }

        /// <summary>
        /// 启动升级
        /// </summary>
        /// <param name="clientId">当前版本Version</param>
        public void Start(string clientId, string appClientId, string appName, string gateway)
        {
            // Any exception below is logged and followed by RestartClient, so the client is
            // relaunched rather than left closed.
            try
            {
                mainAppName = appName;
                LogUtil.WriteLog("------------------启动升级程序-------------------");
                LogUtil.WriteLog("clientID:" + clientId + ";appClientId:" + appClientId + ";appName:" + appName);
                Process[] plist = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(mainAppName));
                // Each running client copy, matched by file name without extension, is killed and
                // given up to 5000 ms to exit before its files are compared.
                foreach (var process in plist) { process.Kill(); process.WaitForExit(5000); }

                string error = string.Empty;
                ClientUpdateInput inputModel = new ClientUpdateInput();
                inputModel.clientId = clientId;
                inputModel.appClientId = appClientId;

                gateway = gateway.TrimEnd('/');
                var url = $"{gateway}/appClient/App/QueryAppClientUpdate";
                LogUtil.WriteLog("url:" + url);
                var result = HttpUtils.PostWebRequest<WebApiResult<ClientUpdateViewModel>, ClientUpdateInput>(url, inputModel, null);

                // A false Flag ends the upgrade here; RestartClient relaunches the client and
                // exits this process.
                if (result.Flag)
                {
                    model = result.Data;
                    lstDownloadFile = GetNewVerionFileInfo(result.Data.app_file_url);
                }
                else
                {
                    LogUtil.WriteLog("无法获取升级信息，升级失败。");
                    RestartClient();
                    return;
                }

                // When the check fails, the message is shown and the method returns without
                // relaunching the client, leaving the form open.
                if (!PreCheck(out error))
                {
                    MessageBox.Show(error);
                    return;
                }

                BeginDownload();
            }
            catch (Exception exp)
            {
                LogUtil.WriteLog("升级失败！" + exp.Message);
                RestartClient();
            }
        }

        #region 升级

        private void BeginDownload()
        {
            // RunWorkerCompleted fires whether DoWork succeeded, stopped on a failed file or
            // threw, so every path through here ends in RestartClient.
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += AsyncDownloadUpdateFile;
            backgroundWorker.RunWorkerCompleted += m_DownloadWorker_RunWorkerCompleted;
            backgroundWorker.RunWorkerAsync();
        }

        private void AsyncDownloadUpdateFile(object sender, DoWorkEventArgs e)
        {
            bool pass = true;
            var downloadBaseUrl = model.app_file_url.Trim('/');
            foreach (var file in lstDownloadFile)
            {
                CurrentFile = file.fileName.IndexOf('\\') == -1 ? file.fileName : file.fileName.Substring(file.fileName.LastIndexOf('\\') + 1);
                pass = DoDownloadFile(downloadBaseUrl, file);
                if (!pass)
                {
                    // The first failed file stops the loop, and pass stays false, so nothing is
                    // copied into the install folder.
                    break;
                }
            }
            if (pass)
            {
                RewriteAndConfig();
            }
            e.Result = true;
        }

        private void m_DownloadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RestartClient();
        }

        /// <summary>
        /// Saves one file under RootPath\Download at its relative path and returns false only when
        /// an exception occurs. A copy already there with the expected hash is reused, so a rerun
        /// fetches only what is missing.
        /// </summary>
        private bool DoDownloadFile(string baseUrl, UpdateFileInfo file)
        {
            string fileUrl = baseUrl + "/" + CommonUtils.ToRelativePath(file.fileName);
            // Backslashes become URL slashes, so a relative path a\b.dll is requested as
            // base/a/b.dll.
            fileUrl = fileUrl.Replace("\\", "/");
            string localPath = Path.Combine(RootPath, "Download", CommonUtils.ToRelativePath(file.fileName));
            bool result = true;
            try
            {
                FileInfo fileInfo = new FileInfo(localPath);
                if (!Directory.Exists(fileInfo.DirectoryName)) Directory.CreateDirectory(fileInfo.DirectoryName);

                if (fileInfo.Exists)
                {
                    var md5 = CommonUtils.GetMD5HashFromFile(fileInfo.FullName);
                    if (string.Equals(md5, file.fileHash, StringComparison.OrdinalIgnoreCase))
                    {
                        Current += file.fileSize;
                        return true;
                    }
                    else
                    {
                        // A copy whose hash differs is removed, and the file is fetched again from
                        // scratch.
                        fileInfo.Delete();
                    }
                }

                using (FileStream localStream = System.IO.File.Create(localPath))
                {
                    if (WebRequest.Create(fileUrl) is HttpWebRequest request)
                    {
                        request.Method = "GET";
                        request.Proxy = null;
                        if (request.GetResponse() is HttpWebResponse { } response)
                        {
                            Stream stream = response.GetResponseStream();
                            byte[] buffer = new byte[1024];
                            int size = 0;
                            if (stream != null)
                            {
                                // The first 1024-byte chunk is read and reported with aIsInit
                                // true. Each later read is reported after the previous chunk is
                                // written, including the final zero-byte read.
                                size = stream.Read(buffer, 0, buffer.Length);
                                RefreshProcessBar(fileInfo.Name, file.fileSize, size, true);
                                while (size > 0)
                                {
                                    Current += size;
                                    localStream.Write(buffer, 0, size);
                                    size = stream.Read(buffer, 0, buffer.Length);
                                    RefreshProcessBar(fileInfo.Name, file.fileSize, size, false);
                                }

                                stream.Close();
                            }
                            response.Close();
                        }
                    }

                    LogUtil.WriteLog("成功下载文件：" + file.fileName);
                }
            }
            catch (Exception ex)
            {
                // Any network or disk error is logged and turned into false, which stops the
                // remaining downloads.
                LogUtil.WriteLog("下载文件:" + file.fileName + "出错，" + ex.Message);
                return false;
            }

            return result;
        }

        /// <summary>
        /// Moves each downloaded file from RootPath\Download to the same relative place under
        /// RootPath, overwriting the installed copy. Files whose relative path starts with Update
        /// plus a separator are not moved and stay in Download. A failure on one file is logged,
        /// and the loop continues with the next.
        /// </summary>
        private void RewriteAndConfig()
        {
            for (int i = 0; i < lstDownloadFile.Count; i++)
            {
                string sourcePath = Path.Combine(RootPath, "Download");
                string destinationPath = RootPath;
                if (!CommonUtils.ToRelativePath(lstDownloadFile[i].fileName).StartsWith("Update" + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        // An empty file name leaves both paths at their folders; File.Exists is
                        // false for a folder, so nothing is copied.
                        if (!string.IsNullOrEmpty(lstDownloadFile[i].fileName))
                        {
                            sourcePath = Path.Combine(sourcePath, CommonUtils.ToRelativePath(lstDownloadFile[i].fileName));
                            destinationPath = Path.Combine(destinationPath, CommonUtils.ToRelativePath(lstDownloadFile[i].fileName));
                        }
                        FileInfo fileInfo = new FileInfo(destinationPath);
                        if (!Directory.Exists(fileInfo.DirectoryName)) Directory.CreateDirectory(fileInfo.DirectoryName);

                        if (File.Exists(sourcePath))
                        {
                            // File.Move would fail on an existing destination, so the file is
                            // copied with overwrite and the downloaded source is deleted.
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
        }

        /// <summary>
        /// Called from the worker thread. Invoke runs the body on the UI thread and blocks until it
        /// finishes, so downloadedSize and the panel image change only there.
        /// </summary>
        public void RefreshProcessBar(string aFileName, long aCurrentLength, long aDownloadLength, bool aIsInit)
        {
            this.Invoke(new Action(() =>
            {
                downloadedSize = downloadedSize + aDownloadLength;
                Trace.WriteLine(downloadedSize);
                // Maps bytes read to images 1 through 13. With Total 1000 and downloadedSize 500,
                // 500*12/1000 is 6, so the index is 7 and p7.png shows. Reads beyond Total cap the
                // index at 13, and a zero Total goes straight to 13.
                var index = Total > 0 ? Convert.ToInt32(Math.Min(downloadedSize, Total) * 12 / Total) + 1 : 13;
                if (index != currentIndex)
                {
                    currentIndex = index;
                    var image = $"p{currentIndex}.png";
                    LoadBackGroudImage(image);
                }
                // Pumps pending messages so the new background is painted while the worker waits
                // on Invoke.
                Application.DoEvents();
            }));
        }

        #endregion 升级

        #region 帮助方法

        // 升级前检查
        private bool PreCheck(out string error)
        {
            error = "";
            if (string.IsNullOrEmpty(RootPath))
            {
                error = "升级目录不存在";
                return false;
            }
            // Checked again after Start's kills, so a client copy still running blocks the
            // upgrade.
            Process[] plist = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(mainAppName));
            if (plist.Length > 0)
            {
                error = "客户端已启动，无法更新！";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fetches updateInfo.json from the package root and keeps entries whose file under
        /// RootPath is missing or has a different MD5, adding each kept fileSize to Total. An empty
        /// response yields an empty list, and so does an exception while checking files. A JSON
        /// parse error is outside the try and reaches Start's handler.
        /// </summary>
        private List<UpdateFileInfo> GetNewVerionFileInfo(string downloadRootPath)
        {
            downloadRootPath = downloadRootPath.TrimEnd('/');
            var url = downloadRootPath + "/updateInfo.json";
            LogUtil.WriteLog("url:" + url);
            var jsonString = HttpUtils.GetWebRequestString(url, null, null, 6000);
            LogUtil.WriteLog("jsonString:" + jsonString);

            if (string.IsNullOrEmpty(jsonString))
            {
                return new List<UpdateFileInfo>();
            }

            List<UpdateFileInfo> updateInfoList = JsonConvert.DeserializeObject<List<UpdateFileInfo>>(jsonString);

            List<UpdateFileInfo> needToUpdateList = new List<UpdateFileInfo>();

            try
            {
                // A JSON null leaves updateInfoList null, so iterating it throws into the catch
                // below and yields an empty list.
                foreach (UpdateFileInfo info in updateInfoList)
                {
                    var filePath = Path.Combine(RootPath, CommonUtils.ToRelativePath(info.fileName));
                    if (!System.IO.File.Exists(filePath))
                    {
                        needToUpdateList.Add(info);
                        Total += info.fileSize;
                    }
                    else
                    {
                        //判断md5是否一致
                        if (CommonUtils.GetMD5HashFromFile(filePath) != info.fileHash)
                        {
                            needToUpdateList.Add(info);
                            Total += info.fileSize;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.WriteLog(e.Message);
                return new List<UpdateFileInfo>();
            }
            return needToUpdateList;
        }

        /// <summary>
        /// Kills any running client copies, launches RootPath\mainAppName if that file exists, and
        /// then ends this process with code 0. If a step before the exit throws, the error is only
        /// logged and this process keeps running.
        /// </summary>
        private void RestartClient()
        {
            try
            {
                Process[] plist = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(mainAppName));
                foreach (var process in plist)
                    process.Kill();

                string exePath = System.IO.Path.Combine(RootPath, mainAppName);
                LogUtil.WriteLog("主程序路径" + exePath);
                if (File.Exists(exePath))
                {
                    Process.Start(exePath);
                }
                Environment.Exit(0);
            }
            catch (Exception e)
            {
                LogUtil.WriteLog(e.Message);
            }
        }

        private static string HumanReadableFilesize(double size)
        {
            String[] units = new String[] { "B", "KB", "MB", "GB", "TB", "PB" };
            double mod = 1024.0;
            int i = 0;
            while (size >= mod)
            {
                size /= mod;
                i++;
            }
            return Math.Round(size) + units[i];
        }

        #endregion 帮助方法

        #region 设置窗体圆角

        /// <summary>
        /// Clips the form to a rounded rectangle of its current size, so area outside the path is
        /// neither drawn nor clickable.
        /// </summary>
        public void SetWindowRegion()
        {
            System.Drawing.Drawing2D.GraphicsPath FormPath;
            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            FormPath = GetRoundedRectPath(rect, 35);
            this.Region = new Region(FormPath);
        }

        /// <summary>
        /// Joins four quarter arcs, each drawn in a square at one corner, with straight edges. The
        /// square's side equals radius, so a value of 35 gives corners whose true radius is 17.5.
        /// </summary>
        private GraphicsPath GetRoundedRectPath(Rectangle rect, int radius)
        {
            int diameter = radius;
            Rectangle arcRect = new Rectangle(rect.Location, new Size(diameter, diameter));
            GraphicsPath path = new GraphicsPath();

            // 左上角
            path.AddArc(arcRect, 180, 90);

            // 右上角
            arcRect.X = rect.Right - diameter;
            path.AddArc(arcRect, 270, 90);

            // 右下角
            arcRect.Y = rect.Bottom - diameter;
            path.AddArc(arcRect, 0, 90);

            // 左下角
            arcRect.X = rect.Left;
            path.AddArc(arcRect, 90, 90);

            path.CloseFigure();

            return path;
        }

        #endregion 设置窗体圆角

        /// <summary>
        /// Starts the upgrade only when exactly four arguments were passed; a null list or any
        /// other count leaves the form idle.
        /// </summary>
        private void FrmUpgrade_Load(object sender, EventArgs e)
        {
            if (_args?.Count == 4)
            {
                var clientId = _args[0];
                var appClientId = _args[1];
                var appName = _args[2];
                var gateway = _args[3];
                Start(clientId, appClientId, appName, gateway);
            }
        }

        #region 窗体设计

        private System.ComponentModel.IContainer components = null;
        private GalvivelPanel galvivelPanel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the 750 by 602 client size that SetWindowRegion cuts into and fills it with the
        /// panel whose background shows progress.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUpgrade));
            this.galvivelPanel1 = new GalvivelPanel();
            this.SuspendLayout();
            // 
            // galvivelPanel1
            // 
            this.galvivelPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galvivelPanel1.Location = new System.Drawing.Point(0, 0);
            this.galvivelPanel1.Name = "galvivelPanel1";
            this.galvivelPanel1.Size = new System.Drawing.Size(750, 602);
            this.galvivelPanel1.TabIndex = 0;
            // 
            // FrmUpgrade
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(750, 602);
            this.Controls.Add(this.galvivelPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            this.Name = "FrmUpgrade";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.FrmUpgrade_Load);
            this.ResumeLayout(false);
        }

        #endregion 窗体设计
    }
}
