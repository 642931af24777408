/*
 * Wraps one WebSocket4Net client for a caller-supplied id. Start creates the socket, wires its
 * events and opens it, then starts a background thread that reopens the socket every 10 seconds
 * whenever it is neither connecting nor open. Incoming text goes out through MessageReceived,
 * tagged with the id. SendMessage writes only while the socket is open, and Dispose closes and
 * drops the socket.
 */
using System;
using System.Security.Authentication;
using System.Threading;
using WebSocket4Net;

namespace Galvivel.Windows.NetRequest
{
    public class WebSocketUtil : IDisposable
    {
        /// <summary>
        /// Public delegate field, invoked with (WebSocketId, message text); while it is null,
        /// incoming messages are dropped.
        /// </summary>
        public Action<string, string> MessageReceived;
        private readonly NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();
        private WebSocket _webSocket;
        private Thread _thread;
        /// <summary>
        /// Loop flag read by the CheckConnection thread; Start sets it only after Open returns
        /// without throwing.
        /// </summary>
        private bool _isRunning;
        public WebSocketUtil(string uniqueId)
        {
            WebSocketId = uniqueId;
        }

        public string WebSocketId { get; private set; }
        public bool IsConnected { get; private set; }

        public bool IsRunning { get => _isRunning; }

        public string WebSocketUrl { get; set; }

        private void WebSocket_Error(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {
            IsConnected = false;
            _logger.Info("websocket_Error:" + e.Exception.ToString() + WebSocketUrl);
        }
        /// <summary>
        /// 连接服务端
        /// </summary>
        public bool Start(string url)
        {
            WebSocketUrl = url;
            // Each call replaces _webSocket and starts another check thread; the earlier socket
            // and thread are not closed here.
            _webSocket = new WebSocket(url);
            _webSocket.Opened += new EventHandler(WebSocket_Opened);
            _webSocket.Error += new EventHandler<SuperSocket.ClientEngine.ErrorEventArgs>(WebSocket_Error);
            _webSocket.Closed += new EventHandler(WebSocket_Closed);
            _webSocket.MessageReceived += new EventHandler<MessageReceivedEventArgs>(WebSocket_MessageReceived);
            _webSocket.AutoSendPingInterval = 60;
            _webSocket.EnableAutoSendPing = true;
            // Stays false until the Opened handler runs, because Open only begins the connection;
            // a true result from Start only means that Open and the thread start did not throw.
            IsConnected = false;
            bool result = true;
            try
            {
                _webSocket.Open();
                _isRunning = true;
                _thread = new Thread(CheckConnection);
                _thread.Start();
            }
            catch (Exception ex)
            {
                _logger.Info(ex.ToString());
                result = false;
                _isRunning = false;
            }

            return result;
        }

        private void WebSocket_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            MessageReceived?.Invoke(WebSocketId, e.Message);
        }

        private void WebSocket_Closed(object sender, EventArgs e)
        {
            IsConnected = false;
            _logger.Info("WebSocketwebsocket_Closed");
        }

        private void WebSocket_Opened(object sender, EventArgs e)
        {
            IsConnected = true;
            _logger.Info("WebSocketwebsocket_Opened");
        }

        public void StopCheckConnection()
        {
            // Only ends the reconnect loop, which notices the change after its current sleep of up
            // to 10 s; the socket is left as it is.
            _isRunning = false;
            IsConnected = false;
        }
        /// <summary>
        /// 检查连接状态以及重连
        /// </summary>
        private void CheckConnection()
        {
            do
            {
                try
                {
                    // Connecting is excluded so that a handshake in progress is not torn down; in
                    // any other non-Open state, the same socket instance is closed and reopened.
                    if (_webSocket.State != WebSocketState.Connecting && _webSocket.State != WebSocketState.Open)
                    {
                        _logger.Info("Reconnect websocket WebSocketState:" + _webSocket.State.ToString());
                        _webSocket.Close();
                        _webSocket.Open();
                        _logger.Info("正在重连");
                    }

                }
                catch (Exception ex)
                {
                    _logger.Info(ex.ToString());
                }
                // Because the loop is a do-while, at least one check runs, and a cleared
                // _isRunning is seen only after this 10-second sleep.
                Thread.Sleep(10000);
            } while (_isRunning);
        }
        public bool SendMessage(string message)
        {
            bool result = false;
            try
            {
                // Returns false when the socket is null or not Open, for example during a
                // reconnect; the message is not queued for later.
                if (_webSocket != null && _webSocket.State == WebSocketState.Open)
                {
                    _webSocket.Send(message);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message);
                result = false;
            }

            return result;

        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 资源释放（释放托管资源和非托管资源）
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The disposing argument is not consulted; clearing _isRunning lets the check thread
            // leave its loop after its next sleep.
            _webSocket?.Close();
            _webSocket?.Dispose();
            _webSocket = null;
            _isRunning = false;
            IsConnected = false;
        }
    }
}
