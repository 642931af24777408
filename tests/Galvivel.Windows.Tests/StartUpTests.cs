using Galvivel.Windows.AppCommon;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Service.Network;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.UICommon.Resources;
using Galvivel.Windows.UICommon.UIFrames.Forms;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// 程序启动：Program.Main → ApplicationBase.StartUp 的各步（升级检查、工作编码、应用信息、密钥交换、IM、资源、浏览器内核）直到登录窗体
    /// </summary>
    public class StartUpTests
    {
        private const string RegisterUrl = @"SOFTWARE\Galvivel\StartUpTests";

        [Fact]
        public void StartUp_RunsItsStepsUpToTheLoginForm_AndReturnsWhenLoginIsCancelled()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            // 客户端自己的配置，网关指向共用网关替身，注册表用本测试的键（首次启动：向网关取工作编码）
            var config = Path.Combine(Path.GetTempPath(), "startup-" + Guid.NewGuid().ToString("n") + ".config");
            File.WriteAllText(config, Regex.Replace(File.ReadAllText(Path.Combine(dir, "Galvivel.Windows.Client.exe.config")), @"127\.0\.0\.1:\d+", new Uri(GatewayHost.Shared.Url).Authority)
                .Replace(@"SOFTWARE\Galvivel\Client", RegisterUrl));
            Registry.LocalMachine.DeleteSubKeyTree(RegisterUrl, false);
            TImSdkService.GetInstance.UnInitTImSdk();

            // AppResourceProvider 从入口程序集取资源，StartUp 还设置全局异常处理：以客户端程序为入口，在自己的应用程序域中运行
            var domain = AppDomain.CreateDomain("StartUp", null, new AppDomainSetup { ApplicationBase = dir, ConfigurationFile = config });
            var probe = (StartUpProbe)domain.CreateInstanceAndUnwrap(typeof(StartUpProbe).Assembly.FullName, typeof(StartUpProbe).FullName);
            Dictionary<string, string> seen = null;
            var thread = new Thread(() => seen = probe.Run(Path.Combine(dir, "Galvivel.Windows.Client.exe"))) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000), "StartUp did not return");

            Assert.False(seen.ContainsKey("box"), seen.ContainsKey("box") ? seen["box"] : "");
            Assert.Equal("True", seen["loginShown"]);
            Assert.Equal(13, seen["workId"].Length);
            Assert.Equal(32, seen["appId"].Length);
            Assert.Equal(seen["workId"], seen["registryWorkId"]);
            Assert.Equal(seen["appId"], seen["registryAppId"]);
            Assert.Equal("True", seen["keys"]);
            Assert.Equal("0", seen["imUninit"]);
            Assert.Equal(nameof(AppResourceProvider), seen["provider"]);
            Assert.Equal("True", seen["icon"]);
            Assert.Equal("#1E9DB6", seen["titleColor"]);
            Assert.Equal("1", seen["cefScale"]);
        }

        /// <summary>在启动的应用程序域中运行客户端程序；登录窗体出现时记下各步的结果并取消登录，StartUp 随之返回</summary>
        public class StartUpProbe : MarshalByRefObject
        {
            public Dictionary<string, string> Run(string exe)
            {
                var seen = new Dictionary<string, string> { ["loginShown"] = "False" };
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    var login = Application.OpenForms.OfType<FrmLogin>().FirstOrDefault(f => f.Visible);
                    // 启动失败时的提示框（Mono 的 MessageBox 窗体把文字放在 msgbox_text）：记下并关闭，StartUp 随之返回
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal && !(f is FrmLogin));
                    if (box != null)
                    {
                        seen["box"] = box.Text + " " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box);
                        box.Close();
                    }
                    if (login == null) return;
                    timer.Stop();
                    var config = AppBaseConfig.Instance;
                    var key = Registry.LocalMachine.OpenSubKey(config.RegisterUrl);
                    var color = ResourceHelper.GetColor("color-titlebar-background");
                    var cef = typeof(CefSharp.Cef).GetProperty("Settings", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) as CefSharp.WinForms.CefSettings;
                    seen["loginShown"] = "True";
                    seen["workId"] = config.WorkId;
                    seen["appId"] = config.AppId;
                    seen["registryWorkId"] = key?.GetValue("WorkId")?.ToString();
                    seen["registryAppId"] = key?.GetValue("AppId")?.ToString();
                    seen["keys"] = (config.CommunicationEncryption && !string.IsNullOrEmpty(config.PublicKey) && !string.IsNullOrEmpty(config.SymmetricKey)).ToString();
                    seen["provider"] = ResourceHelper.Provider?.GetType().Name;
                    seen["icon"] = (login.Icon != null).ToString();
                    seen["titleColor"] = $"#{color.R:X2}{color.G:X2}{color.B:X2}";
                    seen["cefScale"] = cef?.CefCommandLineArgs["force-device-scale-factor"];
                    login.DialogResult = DialogResult.Cancel;
                };
                timer.Start();
                AppDomain.CurrentDomain.ExecuteAssembly(exe);
                // 0：启动初始化了 IM；反初始化也不把本域的 IM 回调留给其它测试
                seen["imUninit"] = TImSdkService.GetInstance.UnInitTImSdk().Code.ToString();
                NetStatusService.GetInstance().Stop();
                System.Threading.Tasks.TaskScheduler.UnobservedTaskException -= AppCommon.ApplicationException.TaskScheduler_UnobservedTaskException;
                return seen;
            }
        }
    }
}
