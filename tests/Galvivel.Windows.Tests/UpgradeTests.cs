using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Galvivel.Windows.Upgrade;
using Galvivel.Windows.Upgrade.Models;
using Galvivel.Windows.Upgrade.Utils;
using Galvivel.Windows.Upgrade.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// 本类独用的网关替身（空闲端口）
    /// </summary>
    public sealed class UpgradeGateway : IDisposable
    {
        public GatewayHost Host { get; } = new GatewayHost();
        public void Dispose() => Host.Dispose();
    }

    /// <summary>
    /// 升级程序（独立的 Galvivel.Windows.Upgrade.exe）：查询升级信息、按MD5列出需更新的文件、下载与进度、
    /// 覆盖安装目录（保留 Update\）、重启主程序、启动参数的去向。WPF 窗口在 Mono 下无法运行，
    /// MainWindow 的工作由 MainWindowViewModel 承担并在此测试；FrmUpgrade 的非界面步骤通过反射测试。
    /// </summary>
    public class UpgradeTests : IClassFixture<UpgradeGateway>, IDisposable
    {
        private readonly GatewayHost gateway;
        private readonly string root;
        /// <summary>
        /// These are processes this test started. Dispose kills any that are still running, so a
        /// failing test leaves no sleep copies behind.
        /// </summary>
        private readonly List<Process> started = new List<Process>();
        /// <summary>
        /// This counts ExitApp calls. It uses Interlocked because the upgrade flow runs as a
        /// background task.
        /// </summary>
        private int exits;

        public UpgradeTests(UpgradeGateway fixture)
        {
            gateway = fixture.Host;
            // 安装目录，升级程序在其 Update 子目录中
            root = Path.Combine(Path.GetTempPath(), "upgrade-" + Guid.NewGuid().ToString("n"));
            // Update is the upgrader's own folder, which replacing must leave untouched. It is
            // created up front to mirror the install layout.
            Directory.CreateDirectory(Path.Combine(root, "Update"));
        }

        public void Dispose()
        {
            foreach (var p in started)
            {
                // HasExited and Kill throw InvalidOperationException if the process state changes
                // in between. Cleanup is best effort, so the exception is ignored.
                try { if (!p.HasExited) p.Kill(); } catch (InvalidOperationException) { }
            }
            // Delete can throw IOException while a just-killed process still holds a file. The
            // folder is then left behind rather than failing the test.
            try { Directory.Delete(root, true); } catch (IOException) { }
        }

        #region 帮助方法

        private MainWindowViewModel NewViewModel()
        {
            // ExitApp is replaced so the upgrader's final exit step only counts, instead of ending
            // the test host.
            return new MainWindowViewModel { RootPath = root, ExitApp = () => Interlocked.Increment(ref exits) };
        }

        /// <summary>网关替身的升级文件目录 stubs/gateway/data/upgrade</summary>
        private static string UpgradeDataDir()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Galvivel.Windows.sln"))) dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "stubs", "gateway", "data", "upgrade");
        }

        /// <summary>网关替身下发的文件：相对路径（/ 分隔）→ 内容</summary>
        private static Dictionary<string, byte[]> ServedFiles()
        {
            var dir = UpgradeDataDir();
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .ToDictionary(f => f.Substring(dir.Length + 1).Replace(Path.DirectorySeparatorChar, '/'), File.ReadAllBytes);
        }

        /// <summary>
        /// This gives lower-case hex, 32 characters.
        /// </summary>
        private static string Md5(byte[] data) => string.Concat(MD5.Create().ComputeHash(data).Select(b => b.ToString("x2")));

        /// <summary>
        /// Taking the parts separately lets a '/'-separated key be passed after Split('/').
        /// </summary>
        private string InRoot(params string[] parts) => Path.Combine(new[] { root }.Concat(parts).ToArray());

        private static string Envelope(object innerData, bool opFlag = true, bool success = true)
        {
            // This mirrors the gateway envelope. opFlag false means a gateway failure with
            // errorCode and errorMsg and no serviceResult. success false means a business failure
            // inside serviceResult.
            return JsonConvert.SerializeObject(new
            {
                opFlag,
                errorCode = opFlag ? null : "SERGTW0000000001",
                errorMsg = opFlag ? null : "网关错误",
                sid = "pc1",
                serviceResult = opFlag ? new { success, errorCode = (string)null, message = "", innerData } : null
            });
        }

        /// <summary>
        /// 以指定进程名运行一个属于本测试的进程（/bin/sleep 的副本），充当运行中的主程序
        /// </summary>
        private Process StartNamedProcess(string name)
        {
            var dir = InRoot("running");
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, name);
            // The copy carries the fake main app's name so Process.GetProcessesByName finds it.
            // This needs /bin/sleep, so it runs only on a Unix host.
            File.Copy("/bin/sleep", path);
            var process = Process.Start(new ProcessStartInfo(path, "60") { UseShellExecute = false });
            started.Add(process);
            // It polls up to 50 × 100 ms = 5 s, because the new process may not be listed by name
            // right after Start.
            for (int i = 0; i < 50 && Process.GetProcessesByName(name).Length == 0; i++) Thread.Sleep(100);
            return process;
        }

        /// <summary>
        /// 安装目录中的主程序：可执行脚本，被启动时写下标记文件
        /// </summary>
        private string WriteMainExe(string exeName, string marker)
        {
            var path = InRoot(exeName);
            // This is a shell script, not a real exe. Running it writes the marker file, which
            // proves the restart happened.
            File.WriteAllText(path, "#!/bin/sh\necho restarted > \"" + marker + "\"\n");
            // Without the execute bit, starting the script would fail.
            Process.Start(new ProcessStartInfo("chmod", "+x \"" + path + "\"") { UseShellExecute = false }).WaitForExit();
            return path;
        }

        /// <summary>等待升级流程（后台任务）在限定时间内结束</summary>
        private static async Task Within(Task task, int ms)
        {
            // On timeout WhenAny returns the delay task, so Assert.Same fails instead of the test
            // hanging. Awaiting the task afterwards rethrows any exception from the flow.
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(ms)));
            await task;
        }

        private static bool WaitFor(Func<bool> condition, int ms = 10000)
        {
            var sw = Stopwatch.StartNew();
            while (!condition() && sw.ElapsedMilliseconds < ms) Thread.Sleep(50);
            // The condition is checked once more, so one that turns true right at the deadline
            // still passes.
            return condition();
        }

        /// <summary>
        /// A random six-digit suffix keeps other processes from matching this name in PreCheck or
        /// in the kill step.
        /// </summary>
        private static string UniqueProcessName() => "gvupg" + new Random().Next(100000, 999999);

        private static FrmUpgrade NewFrmUpgrade(string rootPath, string mainAppName)
        {
            // FrmUpgrade 的构造函数用 WPF 解码背景图（Mono 下没有 WPF）：跳过构造函数，只测其非界面步骤
            var frm = (FrmUpgrade)FormatterServices.GetUninitializedObject(typeof(FrmUpgrade));
            // The object was never constructed, so its finalizer must not run against default
            // field values.
            GC.SuppressFinalize(frm);
            // Only the fields the tested steps read are set. Everything else stays at its default.
            typeof(FrmUpgrade).GetField("RootPath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(frm, rootPath);
            typeof(FrmUpgrade).GetField("mainAppName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(frm, mainAppName);
            return frm;
        }

        private static object CallPrivate(object target, string name, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                // Unwrapping lets assertions see the method's own exception type instead of the
                // reflection wrapper.
                throw ex.InnerException;
            }
        }

        #endregion

        #region 查询升级信息


        [Fact]
        public void QueryUpdate_ReturnsNull_WhenGatewayOrBusinessFailsOrServerErrs()
        {
            using (var server = new TestHttpServer())
            {
                var vm = NewViewModel();
                // This is a gateway-level failure.
                server.Handler = r => (200, Envelope(null, opFlag: false));
                Assert.Null(vm.QueryUpdate("CloudConsultingRoom", "a", server.Url));
                // This is a business failure: opFlag is true but success is false.
                server.Handler = r => (200, Envelope(new { app_file_url = "http://x/" }, success: false));
                Assert.Null(vm.QueryUpdate("CloudConsultingRoom", "a", server.Url));
                server.Handler = r => (500, "boom");
                Assert.Null(vm.QueryUpdate("CloudConsultingRoom", "a", server.Url));
            }
            // 网关不可达
            Assert.Null(NewViewModel().QueryUpdate("CloudConsultingRoom", "a", "http://127.0.0.1:" + TestHttpServer.FreePort()));
        }


        [Fact]
        public void QueryUpdate_AgainstGatewayStandIn_GivesUpgradeFileUrl()
        {
            var update = NewViewModel().QueryUpdate("CloudConsultingRoom", "CloudConsultingRoom", gateway.Url);
            Assert.NotNull(update);
            Assert.Equal(gateway.Url + "/files/upgrade/", update.app_file_url);
        }

        #endregion

        #region 需要更新的文件

        [Fact]
        public void GetUpdateFiles_ListsOnlyMissingOrChangedFiles()
        {
            var served = ServedFiles();
            Assert.True(served.Count >= 3, "stubs/gateway/data/upgrade should hold the sample upgrade files");
            // 安装目录：一个文件与服务端相同，一个内容不同，其余缺失
            File.WriteAllBytes(InRoot("upgrade-notes.txt"), served["upgrade-notes.txt"]);
            Directory.CreateDirectory(InRoot("Docs"));
            File.WriteAllText(InRoot("Docs", "changelog.txt"), "old version");

            var vm = NewViewModel();
            var files = vm.GetUpdateFiles(gateway.Url + "/files/upgrade/");

            var expected = served.Keys.Where(k => k != "upgrade-notes.txt").OrderBy(k => k).ToList();
            Assert.Equal(expected, files.Select(f => f.fileName).OrderBy(k => k).ToList());
            foreach (var file in files)
            {
                Assert.Equal(Md5(served[file.fileName]), file.fileHash);
                Assert.Equal(served[file.fileName].Length, file.fileSize);
            }
            // Total sums only the files to download, here every served file except the identical
            // one.
            Assert.Equal(expected.Sum(k => (long)served[k].Length), vm.Total);
            Assert.Equal(0, vm.Current);

            // 全部一致时无需更新
            foreach (var pair in served)
            {
                var path = InRoot(pair.Key.Split('/'));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, pair.Value);
            }
            // The URL has no trailing slash here and must still resolve the listing.
            Assert.Empty(NewViewModel().GetUpdateFiles(gateway.Url + "/files/upgrade"));
        }

        [Fact]
        public void GetUpdateFiles_ReadsWindowsStyleNames_AndEmptyOrMissingList()
        {
            var content = System.Text.Encoding.UTF8.GetBytes("same");
            Directory.CreateDirectory(InRoot("Plugins"));
            File.WriteAllBytes(InRoot("Plugins", "a.dll"), content);
            using (var server = new TestHttpServer())
            {
                server.Handler = r => (200, JsonConvert.SerializeObject(new[]
                {
                    new { fileName = "\\Plugins\\a.dll", fileHash = Md5(content).ToUpperInvariant(), fileSize = 4L },
                    new { fileName = "\\Plugins\\b.dll", fileHash = Md5(content), fileSize = 4L }
                }));
                var files = NewViewModel().GetUpdateFiles(server.Url + "/upgrade/");
                // The file list is fetched from updateInfo.json under the given base URL.
                Assert.Equal("/upgrade/updateInfo.json", server.Next().Path);
                Assert.Equal(new[] { "\\Plugins\\b.dll" }, files.Select(f => f.fileName));

                server.Handler = r => (200, "[]");
                var vm = NewViewModel();
                Assert.Empty(vm.GetUpdateFiles(server.Url + "/upgrade/"));
                Assert.Equal(0, vm.Total);
                // A 404 listing yields an empty list, not an exception.
                server.Handler = r => (404, "");
                Assert.Empty(NewViewModel().GetUpdateFiles(server.Url + "/upgrade/"));
            }
        }

        #endregion

        #region 下载与进度

        [Fact]
        public void Download_WritesChangedFilesIntoDownloadFolder_FromGatewayStandIn()
        {
            var served = ServedFiles();
            var vm = NewViewModel();
            var url = gateway.Url + "/files/upgrade/";
            var files = vm.GetUpdateFiles(url);
            var progress = new List<int>();
            // The lock is there because the handler may run off the test thread.
            vm.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(vm.Progress)) lock (progress) progress.Add(vm.Progress); };

            Assert.True(vm.Download(url, files));

            foreach (var file in files)
            {
                // Downloads land under Download, mirroring the relative path. The install folder
                // is not touched yet.
                var path = InRoot(new[] { "Download" }.Concat(file.fileName.Split('/')).ToArray());
                Assert.Equal(served[file.fileName], File.ReadAllBytes(path));
            }
            Assert.Equal(vm.Total, vm.Current);
            Assert.Equal(100, vm.Progress);
            Assert.Equal(100, progress.Last());
            // Progress must never go backwards.
            Assert.Equal(progress.OrderBy(p => p).ToList(), progress);
        }

        [Fact]
        public void Download_ReportsProgressAsBytesArrive()
        {
            // At 200 KB the file is large enough that progress reports at least three values
            // strictly between 0 and 100.
            var big = new string('x', 200 * 1024);
            var bytes = System.Text.Encoding.UTF8.GetBytes(big);
            using (var server = new TestHttpServer())
            {
                server.Handler = r => r.Path.EndsWith("updateInfo.json")
                    ? (200, JsonConvert.SerializeObject(new[] { new { fileName = "\\bin\\big.dat", fileHash = Md5(bytes), fileSize = (long)bytes.Length } }))
                    : r.Path == "/upgrade/bin/big.dat" ? (200, big) : (404, "");
                var vm = NewViewModel();
                var files = vm.GetUpdateFiles(server.Url + "/upgrade/");
                var progress = new List<int>();
                var infos = new List<string>();
                vm.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(vm.Progress)) progress.Add(vm.Progress);
                    if (e.PropertyName == nameof(vm.DownFileInfo)) infos.Add(vm.DownFileInfo);
                };

                Assert.True(vm.Download(server.Url + "/upgrade/", files));

                Assert.Equal(bytes, File.ReadAllBytes(InRoot("Download", "bin", "big.dat")));
                Assert.True(progress.Count(p => p > 0 && p < 100) >= 3, "progress steps: " + string.Join(",", progress));
                Assert.Equal(progress.OrderBy(p => p).ToList(), progress);
                Assert.Equal(100, vm.Progress);
                Assert.Equal("big.dat", vm.CurrentFile);
                Assert.Contains("正在下载 big.dat（1/1）", infos);

                // 已完整下载的文件不再请求
                while (server.Requests.TryTake(out _)) { }
                var again = NewViewModel();
                // The install folder still lacks big.dat, so it is listed again. The complete copy
                // in Download is reused without a request, yet its bytes still count so Current
                // reaches Total.
                Assert.True(again.Download(server.Url + "/upgrade/", again.GetUpdateFiles(server.Url + "/upgrade/")));
                Assert.DoesNotContain(server.Requests.ToArray(), r => r.Path.EndsWith("big.dat"));
                Assert.Equal(again.Total, again.Current);
            }
        }

        [Fact]
        public void Download_FailsOnMissingFileOrWrongHash()
        {
            using (var server = new TestHttpServer())
            {
                // The served content does not match the listed hash.
                server.Handler = r => r.Path.EndsWith("a.txt") ? (200, "tampered") : (404, "");
                var vm = NewViewModel();
                Assert.False(vm.Download(server.Url + "/", new List<UpdateFileInfo> { new UpdateFileInfo { fileName = "a.txt", fileHash = Md5(new byte[] { 1 }), fileSize = 1 } }));
                // A 404 fails the download, and DownFileInfo names the file.
                Assert.False(vm.Download(server.Url + "/", new List<UpdateFileInfo> { new UpdateFileInfo { fileName = "missing.txt", fileHash = "00", fileSize = 1 } }));
                Assert.Equal("下载文件missing.txt失败", vm.DownFileInfo);
            }
        }

        [Fact]
        public void Download_WithNoFiles_HasNoDivisionByZero()
        {
            var vm = NewViewModel();
            // Port 1 is never contacted because the list is empty. Progress must reach 100 while
            // Total is 0.
            Assert.True(vm.Download("http://127.0.0.1:1/", new List<UpdateFileInfo>()));
            Assert.Equal(0, vm.Total);
            Assert.Equal(100, vm.Progress);

            // 大小为0的文件：总大小为0
            using (var server = new TestHttpServer())
            {
                server.Handler = r => r.Path.EndsWith("updateInfo.json")
                    ? (200, JsonConvert.SerializeObject(new[] { new { fileName = "empty.txt", fileHash = Md5(new byte[0]), fileSize = 0L } }))
                    : (200, "");
                var files = vm.GetUpdateFiles(server.Url);
                Assert.Single(files);
                Assert.Equal(0, vm.Total);
                Assert.True(vm.Download(server.Url, files));
                Assert.Equal(100, vm.Progress);
                // A zero-byte file is still written.
                Assert.True(File.Exists(InRoot("Download", "empty.txt")));
            }
        }

        #endregion

        #region 覆盖安装目录

        [Fact]
        public void ReplaceFiles_CopiesOverInstallFolder_KeepingUpdate()
        {
            var served = ServedFiles();
            // The running upgrader's file, of which the served set holds a newer copy.
            File.WriteAllText(InRoot("Update", "upgrader-notes.txt"), "running upgrader");
            Directory.CreateDirectory(InRoot("Docs"));
            File.WriteAllText(InRoot("Docs", "changelog.txt"), "old version");
            var vm = NewViewModel();
            var url = gateway.Url + "/files/upgrade/";
            var files = vm.GetUpdateFiles(url);
            Assert.Contains(files, f => f.fileName == "Update/upgrader-notes.txt");
            Assert.True(vm.Download(url, files));

            vm.ReplaceFiles(files);

            Assert.Equal(served["upgrade-notes.txt"], File.ReadAllBytes(InRoot("upgrade-notes.txt")));
            Assert.Equal(served["Docs/changelog.txt"], File.ReadAllBytes(InRoot("Docs", "changelog.txt")));
            // Once copied into the install folder, the files are gone from Download.
            Assert.False(File.Exists(InRoot("Download", "upgrade-notes.txt")));
            Assert.False(File.Exists(InRoot("Download", "Docs", "changelog.txt")));
            // 升级程序自身目录不覆盖，新文件留在 Download\Update\
            Assert.Equal("running upgrader", File.ReadAllText(InRoot("Update", "upgrader-notes.txt")));
            Assert.Equal(served["Update/upgrader-notes.txt"], File.ReadAllBytes(InRoot("Download", "Update", "upgrader-notes.txt")));
        }

        #endregion

        #region 整个流程与重启

        [Fact]
        public async Task Start_KillsMainApp_Upgrades_RestartsMainExe_AndExits()
        {
            var served = ServedFiles();
            var name = UniqueProcessName();
            var marker = InRoot("restarted.txt");
            WriteMainExe(name + ".exe", marker);
            // The running process is named without .exe, while Start receives name + ".exe".
            var running = StartNamedProcess(name);
            Assert.NotEmpty(Process.GetProcessesByName(name));

            var vm = NewViewModel();
            await Within(vm.Start("CloudConsultingRoom", "CloudConsultingRoom", name + ".exe", gateway.Url), 60000);

            // 主程序进程按不带 .exe 的名字找到并结束
            Assert.True(running.HasExited);
            Assert.Equal(gateway.Url + "/files/upgrade/", vm.UpdateInfo.app_file_url);
            // No served file existed beforehand, so every one is downloaded.
            Assert.Equal(served.Count, vm.DownloadFiles.Count);
            Assert.Equal(served["upgrade-notes.txt"], File.ReadAllBytes(InRoot("upgrade-notes.txt")));
            Assert.Equal(served["Docs/changelog.txt"], File.ReadAllBytes(InRoot("Docs", "changelog.txt")));
            // The full flow also skips Update, so the served upgrader file is not placed there.
            Assert.False(File.Exists(InRoot("Update", "upgrader-notes.txt")));
            Assert.Equal(100, vm.Progress);
            Assert.StartsWith("升级完成", vm.DownFileInfo);
            // 重启 {安装目录}\{exeName}，然后结束升级程序
            Assert.True(WaitFor(() => File.Exists(marker)), "main exe was not restarted");
            // ExitApp must run exactly once.
            Assert.Equal(1, exits);
        }

        [Fact]
        public async Task Start_WhenUpdateQueryFails_RestartsMainExeWithoutDownloading()
        {
            var name = UniqueProcessName();
            var marker = InRoot("restarted.txt");
            WriteMainExe(name + ".exe", marker);
            using (var server = new TestHttpServer())
            {
                server.Handler = r => (200, Envelope(null, opFlag: false));
                var vm = NewViewModel();
                await Within(vm.Start("CloudConsultingRoom", "a", name + ".exe", server.Url), 30000);
                Assert.Null(vm.UpdateInfo);
            }
            // A failed query downloads nothing, so no Download folder is created.
            Assert.False(Directory.Exists(InRoot("Download")));
            Assert.True(WaitFor(() => File.Exists(marker)), "main exe was not restarted");
            Assert.Equal(1, exits);
        }






        [Fact]
        public void FrmUpgrade_LoadWithoutArgs_DoesNotThrow()
        {
            // 无参构造函数没有参数集合：Load 时不得 NRE
            var frm = NewFrmUpgrade(root, "Galvivel.Windows.Client.exe");
            // The sender is null, as the Load handler does not use it.
            CallPrivate(frm, "FrmUpgrade_Load", null, EventArgs.Empty);
        }

        [Fact]
        public void FrmUpgrade_PreCheck_FindsMainAppByNameWithoutExe()
        {
            var name = UniqueProcessName();
            var running = StartNamedProcess(name);
            var frm = NewFrmUpgrade(root, name + ".exe");
            // This holds PreCheck's out parameter. Reflection writes its value back into args[0].
            var args = new object[] { null };
            Assert.False((bool)CallPrivate(frm, "PreCheck", args));
            // The check fails while a process matching the app name without .exe is running.
            Assert.Equal("客户端已启动，无法更新！", args[0]);

            running.Kill();
            running.WaitForExit();
            Assert.True((bool)CallPrivate(frm, "PreCheck", args));
        }

        [Fact]
        public void FrmUpgrade_ListsChangedFiles_AndReplacesKeepingUpdate()
        {
            var served = ServedFiles();
            File.WriteAllBytes(InRoot("upgrade-notes.txt"), served["upgrade-notes.txt"]);
            var frm = NewFrmUpgrade(root, "Galvivel.Windows.Client.exe");

            var files = (List<UpdateFileInfo>)CallPrivate(frm, "GetNewVerionFileInfo", gateway.Url + "/files/upgrade/");
            Assert.Equal(served.Keys.Where(k => k != "upgrade-notes.txt").OrderBy(k => k), files.Select(f => f.fileName).OrderBy(k => k));
            Assert.Equal(files.Sum(f => f.fileSize), frm.Total);

            // 下载目录中的文件覆盖到安装目录，Update\ 下的除外
            foreach (var file in files)
            {
                var path = InRoot(new[] { "Download" }.Concat(file.fileName.Split('/')).ToArray());
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, served[file.fileName]);
            }
            // This sets the download list directly in place of the download step.
            typeof(FrmUpgrade).GetField("lstDownloadFile", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(frm, files);
            CallPrivate(frm, "RewriteAndConfig");

            Assert.Equal(served["Docs/changelog.txt"], File.ReadAllBytes(InRoot("Docs", "changelog.txt")));
            Assert.False(File.Exists(InRoot("Download", "Docs", "changelog.txt")));
            Assert.False(File.Exists(InRoot("Update", "upgrader-notes.txt")));
            Assert.True(File.Exists(InRoot("Download", "Update", "upgrader-notes.txt")));
        }

        #endregion
    }
}
