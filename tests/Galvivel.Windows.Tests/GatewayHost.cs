/*
 * Starts the built gateway stub DLL with dotnet as a child process on a given or free port, then
 * blocks until the stub prints its listening line. Each host gets its own state directory. Tests
 * read the stub's log there to get SMS codes and to count API calls. Shared is one lazily created
 * host on port 18181 for the whole test process, killed when the AppDomain unloads; separate
 * instances start their own processes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// 启动网关替身（stubs/gateway）作为被测客户端功能的服务端
    /// </summary>
    public sealed class GatewayHost : IDisposable
    {
        private readonly Process process;
        public string Url { get; }
        public string StateDir { get; }

        /// <summary>
        /// Created on first use without locking, so the first access is assumed to come from one
        /// thread at a time.
        /// </summary>
        private static GatewayHost shared;

        /// <summary>
        /// 整个测试进程共用的网关（AppUrls 在首次使用时记下 GatewayUrl），端口与 App.config 中的设置一致
        /// </summary>
        public static GatewayHost Shared
        {
            get
            {
                if (shared == null)
                {
                    shared = new GatewayHost(18181);
                    // Registering DomainUnload kills the process when the test AppDomain ends.
                    AppDomain.CurrentDomain.DomainUnload += (s, e) => shared.Dispose();
                }
                return shared;
            }
        }

        /// <summary>
        /// A port of 0 means a free port from TestHttpServer; otherwise the given port is used as
        /// is.
        /// </summary>
        public GatewayHost(int port = 0)
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Galvivel.Windows.sln"))) root = Path.GetDirectoryName(root);
            // The solution file marks the repository root. Among all build outputs, the most
            // recently written DLL is picked, so a stale configuration is not used.
            var dll = Directory.GetFiles(Path.Combine(root, "stubs", "gateway", "bin"), "Galvivel.Gateway.Stub.dll", SearchOption.AllDirectories)
                .OrderByDescending(File.GetLastWriteTime).First();
            port = port == 0 ? TestHttpServer.FreePort() : port;
            // A new state directory for each host keeps logs of different hosts apart.
            StateDir = Path.Combine(Path.GetTempPath(), "gateway-" + Guid.NewGuid().ToString("n"));
            Url = "http://127.0.0.1:" + port;
            // The arguments are, in order, the port, the data directory and the state directory;
            // standard output is redirected so the listening line can be seen.
            process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" {port} \"{Path.Combine(root, "stubs", "gateway", "data")}\" \"{StateDir}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // 等它打印“listening”：启动中不去连端口（.NET 的 HttpListener 在 Start 期间收到连接会崩溃），端口被占用时也不会误连到别的进程
            var listening = new ManualResetEventSlim();
            // Only a line starting with the listening text counts, so other startup output is
            // ignored.
            process.OutputDataReceived += (s, e) => { if (e.Data?.StartsWith("gateway stand-in listening") == true) listening.Set(); };
            process.BeginOutputReadLine();
            // After 10 seconds without that line the constructor throws, and the process it
            // started is left running.
            if (!listening.Wait(10000)) throw new TimeoutException("gateway stand-in did not start on port " + port);
        }

        /// <summary>网关替身打印到日志中的最新短信验证码</summary>
        public string LastSmsCode(string phone)
        {
            var log = File.ReadAllText(Path.Combine(StateDir, "gateway.log"));
            // With several codes for the same phone the last match wins: a log line "SMS
            // 13800000001 123456" yields "123456". If no code was logged, Last throws.
            return Regex.Matches(log, "SMS " + phone + " (\\d{6})").Cast<Match>().Last().Groups[1].Value;
        }

        /// <summary>网关替身日志中某个接口被调用的次数</summary>
        public int Calls(string api) => Regex.Matches(File.ReadAllText(Path.Combine(StateDir, "gateway.log")), "API /\\S*/" + api + " ").Count;

        public void Dispose()
        {
            // Kill throws InvalidOperationException when the process has already exited, so
            // calling Dispose twice, or after the process ends, does no harm.
            try { process.Kill(); } catch (InvalidOperationException) { }
        }
    }
}
