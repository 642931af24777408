/*
 * Polls internet reachability on a timer and publishes changes of state. A single shared instance
 * owns a System.Timers.Timer that Start creates. Each Elapsed tick pings the configured hosts in
 * order and writes the result to AppBaseConfig.Instance.IsOnline. When the state flips, it raises
 * EventHelper.NetStatusChanged and repeats that notice on the next two completed checks.
 * Interlocked fields stop ticks from overlapping and keep checks at least five seconds apart,
 * counted from the end of the previous check.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Models.Common;
using Galvivel.Windows.Models.Event;
using NLog;
using static System.Console;

namespace Galvivel.Windows.Service.Network
{
    public class NetStatusService
    {
        private System.Timers.Timer timer;
        private static NetStatusService _uniqueInstance;
        private static readonly object Locker = new object();
        private ILogger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Hosts come from the comma-separated NetStatusTestDomains app setting, with a built-in
        /// two-host fallback; entries are not trimmed, so a space after a comma becomes part of the
        /// host name.
        /// </summary>
        private readonly List<string> TestDomains = new List<string>((System.Configuration.ConfigurationManager.AppSettings["NetStatusTestDomains"] ?? "www.baidu.com,8.8.8.8").Split(','));

        /// <summary>
        /// Starts as true, so a first check that finds no connection counts as a change and
        /// triggers notifications.
        /// </summary>
        private bool _isConnected = true;
        private long _lastUpdatedTicks;
        /// <summary>
        /// Set to 1 while a check runs; it is swapped atomically, so a tick that arrives during a
        /// slow check is skipped instead of running alongside it.
        /// </summary>
        private int inTimer;
        private int changeNoticeCount;
        private NetStatusService()
        {

        }

        public static NetStatusService GetInstance()
        {
            lock (Locker)
            {
                if (_uniqueInstance == null)
                {
                    _uniqueInstance = new NetStatusService();
                }
            }

            return _uniqueInstance;
        }

        /// <summary>
        /// 当前的网络连接状态
        /// </summary>
        public bool IsConnected => _isConnected;

        private long LastUpdated => Interlocked.Read(ref _lastUpdatedTicks);

        void UpdateTime() => Interlocked.Exchange(ref _lastUpdatedTicks, DateTime.UtcNow.Ticks);
        /// <summary>
        /// 开始监视
        /// </summary>
        public void Start()
        {
            try
            {
                if (timer != null)
                {
                    timer.Stop();
                    timer = null;
                }

                timer = new System.Timers.Timer { Interval = 5000 };
                timer.Elapsed += Timer_Elapsed;
                timer.Start();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 停止监视
        /// </summary>
        public void Stop()
        {
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
        }

        /// <summary>
        /// 定时检查互联网连接状态
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {

            // 50,000,000 ticks of 100 ns is 5 s, and UpdateTime stamps the end of each check, so a
            // tick within 5 s of the last check is skipped; only the tick whose inTimer exchange
            // returns 0 proceeds.
            if (DateTime.UtcNow.Ticks - LastUpdated > 50000000 &&
                Interlocked.Exchange(ref inTimer, 1) == 0)
            {
                try
                {
                    bool newIsConnected = false;
                    // Hosts are tried in order with a 200 ms timeout each; the first success ends
                    // the loop, and if every host fails the state stays false.
                    for (int i = 0; i < TestDomains.Count; i++)
                    {
                        Ping ping = new Ping();
                        var pingResult = ping.Send(TestDomains[i], 200);
                        if (pingResult.Status == IPStatus.Success)
                        {
                            AppBaseConfig.Instance.IsOnline = true;
                            newIsConnected = true;
                            break;
                        }
                    }
                    AppBaseConfig.Instance.IsOnline = newIsConnected;
                    // Example: when connected turns to disconnected, the count is set to 3 and
                    // then decremented to 2, and the event fires; the next two checks fire it
                    // again (2 to 1, then 1 to 0), and the fourth check is quiet.
                    if (newIsConnected != _isConnected||changeNoticeCount>0)
                    {
                        if (newIsConnected != _isConnected)
                        {
                            Interlocked.Exchange(ref changeNoticeCount, 3);
                        }
                        Interlocked.Add(ref changeNoticeCount, -1);
                        _isConnected = newIsConnected;
                        NetStausViewModel status = new NetStausViewModel { status = _isConnected ? 1 : 0 };
                        EventHelper.NetStatusChanged?.Invoke(status);
                    }
                }
                catch (Exception ex)
                {
                    // An exception, such as a host name that cannot be resolved, marks the service
                    // offline and raises the event only if it was connected; changeNoticeCount is
                    // left untouched.
                    AppBaseConfig.Instance.IsOnline = false;
                    if (this._isConnected)
                    {
                        _isConnected = false;
                        NetStausViewModel status = new NetStausViewModel { status = _isConnected ? 1 : 0 };
                        EventHelper.NetStatusChanged?.Invoke(status);
                    }
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
                Interlocked.Exchange(ref inTimer, 0);
                UpdateTime();
            }
        }
        
    }
}
