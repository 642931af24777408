/*
 * Keeps a shared table of pending TIM asynchronous commands, keyed by an int id taken from a
 * rolling counter. The create methods get an id, build a TimAsyncCommand, store it and return it,
 * and RemoveTimCommand deletes the entry afterwards. Dictionary changes are made under one lock
 * object. Separately, KillBrowserSubprocess ends CefSharp browser subprocesses whose executable
 * path matches the application directory.
 */
using Galvivel.Windows.Common;
using Galvivel.Windows.TIMSdk;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Galvivel.Windows.Service.Common
{
    /// <summary>
    /// 通用方法服务类
    /// </summary>
    public static class CommonService
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private static readonly object locker = new object();


        /// <summary>
        /// The counter starts at 1 and is incremented before it is read, so the first id handed out
        /// is 2.
        /// </summary>
        private static int _commandIndex = 1;

        static CommonService()
        {
            TimCommands = new Dictionary<int, TimAsyncCommand>();
        }

        /// <summary>
        /// 需要等待的TIM响应队列
        /// </summary>
        public static Dictionary<int, TimAsyncCommand> TimCommands { get; set; }

        /// <summary>
        /// 创建TIM命令的队列ID
        /// </summary>
        /// <returns></returns>
        public static int CreateNewTimCommandId()
        {
            _commandIndex++;
            // Ids run 2, 3, up to 1000000. The next call resets the counter to 0, clears the whole
            // table and returns 0.
            if (_commandIndex > 1000000)
            {
                _commandIndex = 0;
                // Any commands still waiting are dropped here, so ids reused after the wrap do not
                // meet old entries.
                TimCommands.Clear();
            }

            return _commandIndex;
        }

        /// <summary>
        /// 创建TIM命令
        /// </summary>
        /// <param name="command"></param>
        /// <param name="sn"></param>
        /// <param name="commandId"></param>
        /// <returns></returns>
        public static TimAsyncCommand CreateTimCommand(string command, string sn, long commandId)
        {
            // commandId goes to the TimAsyncCommand constructor and is kept apart from Id, which
            // is the dictionary key taken from the counter.
            var timCommand = new TimAsyncCommand(commandId)
            {
                Id = CreateNewTimCommandId(),
                Sn = sn,
                Command = command,
            };
            lock (locker)
            {
                // If the id is already present, the existing entry stays, but the new command is
                // still returned to the caller.
                if (!TimCommands.ContainsKey(timCommand.Id))
                {
                    TimCommands.Add(timCommand.Id, timCommand);
                }
            }
            
            return timCommand;
        }

        /// <summary>
        /// 创建Tim点击命令
        /// </summary>
        /// <returns></returns>
        public static TimAsyncCommand CreateTimCommandFromApp()
        {
            // Works the same as CreateTimCommand, but passes 1 to the constructor and leaves Sn
            // and Command empty.
            var timCommand = new TimAsyncCommand(1)
            {
                Id = CreateNewTimCommandId(),
                Sn = "",
                Command = "",
            };
            lock (locker)
            {
                if (!TimCommands.ContainsKey(timCommand.Id))
                {
                    TimCommands.Add(timCommand.Id, timCommand);
                }
            }

            return timCommand;
        }

        /// <summary>
        /// 删除Tim命令
        /// </summary>
        /// <param name="id"></param>
        public static void RemoveTimCommand(int id)
        {
            lock (locker)
            {
                if (TimCommands.ContainsKey(id))
                {
                    TimCommands.Remove(id);
                }
            }
        }

        /// <summary>
        /// 添加Tim命令
        /// </summary>
        /// <param name="model"></param>
        public static void AddTimCommand(TimAsyncCommand model)
        {
            lock (locker)
            {
                if (!TimCommands.ContainsKey(model.Id))
                {
                    TimCommands.Add(model.Id, model);
                }
            }
        }

        /// <summary>
        /// 杀死程序的相关子进程，避免占用多余的资源
        /// </summary>
        public static void KillBrowserSubprocess()
        {
            try
            {
                string AppDirectory = CommonUtils.GetApplicationDirectory();
                Process[] processList = Process.GetProcessesByName("CefSharp.BrowserSubprocess");
                if (processList != null && processList.Length > 0)
                {
                    for (int i = 0; i < processList.Length; i++)
                    {
                        var process = processList[i];
                        var needClose = false;

                        if (process.MainModule != null)
                        {
                            var path = process.MainModule?.FileName;
                            // The two paths are compared both ways, so a subprocess counts as ours
                            // when either path contains the other.
                            if (AppDirectory.Contains(path) || path.Contains(AppDirectory))
                            {
                                needClose = true;
                            }
                        }

                        if (needClose)
                        {
                            process.Kill();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, such as one from reading MainModule, stops the loop and is only
                // logged, so later processes are left running.
                _logger.Error(e.Message + e.StackTrace);
            }
        }
    }
}
