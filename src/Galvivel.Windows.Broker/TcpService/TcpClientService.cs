/*
 * Keeps one long-lived TCP connection to the broker. A background loop connects, sends LOGIN with
 * the current Token and starts a 30-second PING loop. It then reads frames through
 * BrokerPipelineProcessor and raises each package. After any close, error or bad frame it waits 5
 * seconds and reconnects. Start and Stop share a lock over the cancellation source and the current
 * client. Set Token before Start, because it is read each time a connection logs in.
 */
using Galvivel.Windows.Logger;
using System;
using System.Configuration;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Galvivel.Windows.Broker.TcpService
{
    /// <summary>
    /// Broker长连接客户端：连接后发送 LOGIN（token），定时 PING，收到的服务端消息经 BrokerEvents.ReceiveBrokerNotice 发出，断线自动重连。
    /// 服务地址取 appSettings 的 BrokerTcpAddress（host:port），没有时为网关主机、网关端口+1
    /// </summary>
    public class TcpClientService
    {
        private const int HeartbeatMilliseconds = 30000;
        private const int ReconnectMilliseconds = 5000;

        private static readonly object Locker = new object();
        private CancellationTokenSource cts;
        private TcpClient client;

        public static TcpClientService Instance { get; } = new TcpClientService();

        /// <summary>
        /// 登录token
        /// </summary>
        public string Token { get; set; }

        public void Start()
        {
            // Start always stops the previous loop first, so the earlier loop is cancelled before
            // a new one begins.
            Stop();
            lock (Locker)
            {
                cts = new CancellationTokenSource();
                var token = cts.Token;
                Task.Run(() => RunAsync(token));
            }
        }

        public void Stop()
        {
            lock (Locker)
            {
                cts?.Cancel();
                // Closing the socket makes a pending read on the current connection fail.
                client?.Close();
                cts = null;
            }
        }

        private async Task RunAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    using (var tcp = new TcpClient())
                    {
                        var (host, port) = Address();
                        await tcp.ConnectAsync(host, port);
                        lock (Locker)
                        {
                            // A Stop that ran during the connect wins: the using block disposes
                            // the new socket instead of storing it.
                            if (token.IsCancellationRequested) return;
                            client = tcp;
                        }
                        var stream = tcp.GetStream();
                        // LOGIN is the first frame on every connection, including each reconnect.
                        Send(stream, new BrokerPackageModel { commandType = "LOGIN", token = Token });
                        // The heartbeat is not awaited. It ends when the token is cancelled or
                        // when a PING write throws on the closed connection.
                        var heartbeat = HeartbeatAsync(stream, token);
                        var processor = new BrokerPipelineProcessor();
                        var buffer = new byte[4096];
                        int read;
                        // ReadAsync returns 0 when the server closes the connection; the loop then
                        // exits and reconnects after the delay.
                        while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                        {
                            var result = processor.Process(new ArraySegment<byte>(buffer, 0, read));
                            foreach (BrokerPackageModel package in result.Packages)
                            {
                                BrokerEvents.ReceiveBrokerNotice?.Invoke(package);
                            }
                            // Packages cut before a framing error are still raised above; after
                            // the error the connection is dropped and rebuilt.
                            if (result.State == ProcessState.Error)
                            {
                                GalvivelLogger.WriteLineAsync("Broker长连接数据包错误，重新连接");
                                break;
                            }
                        }
                    }
                }
                catch (Exception e) when (!token.IsCancellationRequested)
                {
                    // While the token is live, errors are logged and followed by a reconnect; once
                    // it is cancelled, the second catch ends the loop quietly.
                    GalvivelLogger.WriteLineAsync("Broker长连接断开：" + e.Message);
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    await Task.Delay(ReconnectMilliseconds, token);
                }
                catch (TaskCanceledException)
                {
                    return;
                }
            }
        }

        private async Task HeartbeatAsync(NetworkStream stream, CancellationToken token)
        {
            try
            {
                while (!token.IsCancellationRequested)
                {
                    await Task.Delay(HeartbeatMilliseconds, token);
                    Send(stream, new BrokerPackageModel { commandType = "PING" });
                }
            }
            catch (Exception)
            {
                // 连接已断开或已停止，读循环负责重连
            }
        }

        private static void Send(NetworkStream stream, BrokerPackageModel package)
        {
            var data = BrokerPipelineProcessor.Pack(package);
            // Locking on the stream stops a LOGIN write and a PING write from interleaving their
            // bytes.
            lock (stream)
            {
                stream.Write(data, 0, data.Length);
            }
        }

        private static (string host, int port) Address()
        {
            var address = ConfigurationManager.AppSettings["BrokerTcpAddress"];
            if (!string.IsNullOrEmpty(address))
            {
                var parts = address.Split(':');
                // Splits the setting on ':' and parses the second part as the port.
                return (parts[0], int.Parse(parts[1]));
            }
            var gateway = new Uri(BrokerApiUrl.BaseUrl);
            // Without the setting, the port is the gateway's port plus one. A gateway on port 8080
            // gives 8081, and an https gateway with no explicit port gives 443 + 1 = 444.
            return (gateway.Host, gateway.Port + 1);
        }
    }
}
