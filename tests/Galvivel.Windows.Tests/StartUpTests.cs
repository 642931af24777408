using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// 程序启动：客户端程序（Program.Main → ApplicationBase.StartUp）作为独立进程运行到登录窗体：
    /// 升级检查、工作编码、应用信息、密钥交换、IM、资源、浏览器内核，最后登录窗体的扫码页
    /// </summary>
    public class StartUpTests
    {
        private const string RegisterUrl = @"SOFTWARE\Galvivel\StartUpTests";

        [Fact]
        public void StartUp_RunsItsStepsUpToTheLoginForm()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            // 客户端程序的副本（同目录，依赖相同）：配置中的网关指向共用网关替身，注册表用本测试的键（首次启动：向网关取工作编码）
            var exe = Path.Combine(dir, "StartUpClient.exe");
            File.Copy(Path.Combine(dir, "Galvivel.Windows.Client.exe"), exe, true);
            File.WriteAllText(exe + ".config", Regex.Replace(File.ReadAllText(Path.Combine(dir, "Galvivel.Windows.Client.exe.config")), @"127\.0\.0\.1:\d+", new Uri(GatewayHost.Shared.Url).Authority)
                .Replace(@"SOFTWARE\Galvivel\Client", RegisterUrl));
            Registry.LocalMachine.DeleteSubKeyTree(RegisterUrl, false);
            var gatewayLog = Path.Combine(GatewayHost.Shared.StateDir, "gateway.log");
            var logStart = File.Exists(gatewayLog) ? File.ReadAllLines(gatewayLog).Length : 0;

            var output = new StringBuilder();
            using (var client = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\"") { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
            {
                client.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                client.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                client.BeginOutputReadLine();
                client.BeginErrorReadLine();
                try
                {
                    // 登录窗体的扫码页在浏览器中打开（地址来自网关的扫码登录配置）
                    Assert.True(SpinWait.SpinUntil(() => { lock (output) return output.ToString().Contains("/files/qrlogin/index.html"); }, 90000), output.ToString());
                }
                finally
                {
                    client.Kill();
                }
            }

            var calls = File.ReadAllLines(gatewayLog).Skip(logStart).ToList();
            foreach (var step in new[] { "/appClient/App/QueryAppClientUpdate", "/lid/workerId/assign", "/appClient/App/QueryAppClientInfo", "/secretkey/security/getPublicKey", "/appClient/App/QueryQrcodeLoginUrl" })
            {
                Assert.Contains(calls, l => l.Contains(step) && l.Contains("success=True"));
            }
            // 密钥交换后的请求加密（secretType 2）
            Assert.Contains(calls, l => l.Contains("/appClient/App/QueryQrcodeLoginUrl") && l.Contains("secretType=2"));
            // IM 已初始化
            Assert.Contains("TIMSetConfigCallbackEvent:code:0", output.ToString());
        }
    }
}
