/*
 * Opens a subwindow chosen by the fields of OpenWindowArgs, and downloads chat files into an
 * ImFiles cache folder. OpenSubWindow runs on the given form's UI thread. It tests windowKind
 * values in turn, then config.type, and falls back to FrmNewPage. In each branch it looks up an
 * open window of that exact type in WindowsManager.Instance.WindowList and brings it forward; if
 * none is found, it creates one, registers it as CurrentWindow and shows it at a fixed size.
 * DownloadChatFile uses a static set of in-progress target paths so that the same file is not
 * fetched twice at once.
 */
using Galvivel.Windows.AppBusiness.General;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.NetRequest;
using Galvivel.Windows.SystemLog;
using Galvivel.Windows.UICommon.UIFrames.Forms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Web;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Common
{
    public   class SubWindowManager
    {
        /// <summary>
        /// Keys are full target paths inside the cache folder. A path is added before its download
        /// starts and removed after the download returns.
        /// </summary>
        private static HashSet<string> DownloadQueueFiles { get; set; } = new HashSet<string>();

        /// <summary>
        /// Nothing happens if the form's handle is not yet created. Control.Invoke blocks and
        /// rethrows exceptions from the delegate, so the catch below also logs failures raised
        /// inside the branches.
        /// </summary>
        public static void OpenSubWindow(Form form, OpenWindowArgs args)
        {
            try
            {
                if (form.IsHandleCreated)
                {
                    form.Invoke(new Action(() =>
                    {
                        //云咨询骨传导音频问询单
                        if (args.windowKind == "cloudConsultInquiry")
                        {
                            // When TimRelogin returns false, the window is not opened.
                            if (!LoginBusiness.TimRelogin()) return;
                            // The lookup compares exact types, so at most one window of each type
                            // is reused, and a subclass instance would not match.
                            FrmCloudConsultInquiry subForm = (FrmCloudConsultInquiry)WindowsManager.Instance.WindowList.Find(x => x.GetType() == typeof(FrmCloudConsultInquiry));
                            if (subForm == null)
                            {
                                subForm = new FrmCloudConsultInquiry(AppBaseConfig.Instance.ClientType, AppBaseConfig.Instance.AppName, args.inquiryConfig);
                                // Only newly created windows are set as CurrentWindow; an existing
                                // window that is brought forward is not registered again.
                                WindowsManager.Instance.CurrentWindow = subForm;
                                subForm.Width = 1200;
                                subForm.Height = 720;
                                subForm.StartPosition = FormStartPosition.CenterScreen;
                                subForm.Show();
                            }
                            else
                            {
                                // Restoring to Normal undoes a minimised state before the window
                                // is focused and activated.
                                subForm.WindowState = FormWindowState.Normal;
                                subForm.Focus();
                                subForm.Activate();
                            }
                            return;
                        }

                        if (args.windowKind == "lrtcMainWindow")
                        {
                            FrmLrtcMainWindow subForm = (FrmLrtcMainWindow)WindowsManager.Instance.WindowList.Find(x => x.GetType() == typeof(FrmLrtcMainWindow));
                            if (subForm == null)
                            {
                                subForm = new FrmLrtcMainWindow(AppBaseConfig.Instance.ClientType, AppBaseConfig.Instance.AppName, args.url);
                                WindowsManager.Instance.CurrentWindow = subForm;
                                subForm.Width = 1200;
                                subForm.Height = 720;
                                subForm.StartPosition = FormStartPosition.CenterScreen;
                                subForm.Show();
                            }
                            else
                            {
                                subForm.WindowState = FormWindowState.Normal;
                                subForm.Focus();
                                subForm.Activate();
                            }
                            return;
                        }


                        if (args.windowKind == "calling")
                        {
                            FrmCallingWindow subForm = (FrmCallingWindow)WindowsManager.Instance.WindowList.Find(x => x.GetType() == typeof(FrmCallingWindow));
                            if (subForm == null)
                            {
                                // The title falls back to AppName only when args.title is null; an
                                // empty title is kept, unlike the IsNullOrEmpty check in the
                                // fallback branch.
                                subForm = new FrmCallingWindow(AppBaseConfig.Instance.ClientType, args.title ?? AppBaseConfig.Instance.AppName, args.url);
                                WindowsManager.Instance.CurrentWindow = subForm;
                                subForm.Width = 900;
                                subForm.Height = 600;
                                subForm.StartPosition = FormStartPosition.CenterScreen;
                                subForm.Show();
                            }
                            else
                            {
                                subForm.WindowState = FormWindowState.Normal;
                                subForm.Focus();
                                subForm.Activate();
                            }
                            return;
                        }
                        if (args.windowKind == "openChatFile")
                        {
                            // type "1" or "2" opens the player. Both "3" and any other value,
                            // including null, go through DownloadChatFile with the same callback.
                            if (args.type == "1" || args.type == "2")
                            {
                                var subForm = (FrmVlcPlayer)WindowsManager.Instance.WindowList.Find(x => x.GetType() == typeof(FrmVlcPlayer));
                                if (subForm == null)
                                {
                                    subForm = new FrmVlcPlayer();
                                    WindowsManager.Instance.CurrentWindow = subForm;
                                    subForm.StartPosition = FormStartPosition.CenterScreen;
                                    subForm.Show();
                                    subForm.StartPlay(args.type, args.url);
                                }
                                else
                                {
                                    subForm.WindowState = FormWindowState.Normal;
                                    subForm.Focus();
                                    // An existing player is shown again and restarted with the new
                                    // type and url.
                                    subForm.Show();
                                    subForm.Activate();
                                    subForm.StartPlay(args.type, args.url);
                                }
                            }
                            else if (args.type == "3")
                            {
                                //查看图片
                                DownloadChatFile(args.url, (filePath) =>
                                {
                                    // DownloadChatFile passes the cache folder to its callback,
                                    // not the file path, so Explorer opens the ImFiles folder.
                                    Process.Start("Explorer.exe", filePath);
                                });
                            }
                            else
                            {
                                //下载文件
                                DownloadChatFile(args.url, (filePath) =>
                                {
                                    Process.Start("Explorer.exe", filePath);
                                }
                                );
                            }
                            return;
                        }

                        // A null config makes both comparisons false, and the call falls through
                        // to the generic page.
                        if (args.config?.type == "live" || args.config?.type == "anchor")
                        {
                            if (!LoginBusiness.TimRelogin()) return;

                            FrmBroadcast subForm = (FrmBroadcast)WindowsManager.Instance.WindowList.Find(x => x.GetType() == typeof(FrmBroadcast));
                            if (subForm == null)
                            {
                                subForm = new FrmBroadcast(args);
                                WindowsManager.Instance.CurrentWindow = subForm;
                                subForm.Width = 1200;
                                subForm.Height = 720;
                                subForm.StartPosition = FormStartPosition.CenterScreen;
                                subForm.Show();
                            }
                            else
                            {
                                subForm.WindowState = FormWindowState.Normal;
                                subForm.Focus();
                                subForm.Activate();
                            }
                            return;
                        }

                        // Fallback for every args that no branch above handled.
                        FrmNewPage newSubPageForm = (FrmNewPage)WindowsManager.Instance.WindowList.Find(x => x.GetType() == typeof(FrmNewPage));
                        if (newSubPageForm == null)
                        {
                            // A null or empty title falls back to AppName.
                            var title = string.IsNullOrEmpty(args.title) ? AppBaseConfig.Instance.AppName : args.title;
                            newSubPageForm = new FrmNewPage(AppBaseConfig.Instance.ClientType, title, args.url);
                            WindowsManager.Instance.CurrentWindow = newSubPageForm;
                            newSubPageForm.Width = 1080;
                            newSubPageForm.Height = 720;
                            newSubPageForm.StartPosition = FormStartPosition.CenterScreen;
                            newSubPageForm.Show();
                        }
                        else
                        {
                            newSubPageForm.WindowState = FormWindowState.Normal;
                            newSubPageForm.Focus();
                            newSubPageForm.Activate();
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                // Failures are logged with the exception message and stack trace.
                LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.Error, LogViewModel.ErrorCode_MainOpenSubWindowFail, $"打开子窗口出错{ex.Message}{ex.StackTrace}", "FrmMain.OpenSubWindow", "", ""));
            }
        }
        /// <summary>
        /// This method is async void, so callers cannot await it. Errors, including an invalid or
        /// relative URL rejected by the Uri constructor, end in the catch below without running the
        /// callback.
        /// </summary>
        public static async void DownloadChatFile(string url, Action<string> OnFileFinished)
        {
            try
            {
                Uri uri = new Uri(url);
                // The name comes from the URL-decoded last path segment, e.g.
                // ".../files/report%20v1.pdf" gives "report v1.pdf". Path.GetFileName drops any
                // directory part that decoding produces.
                var fileName = Path.GetFileName(HttpUtility.UrlDecode(uri.Segments.Last()));
                // Files are cached under the Personal special folder. The current directory is
                // used when that folder is empty or missing.
                var tmpCacheFile = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                if (string.IsNullOrEmpty(tmpCacheFile) || !System.IO.Directory.Exists(tmpCacheFile))
                {
                    tmpCacheFile = System.Environment.CurrentDirectory;
                }
                tmpCacheFile = Path.Combine(tmpCacheFile, "ImFiles");
                if (!System.IO.Directory.Exists(tmpCacheFile))
                {
                    System.IO.Directory.CreateDirectory(tmpCacheFile);
                }
                fileName = Path.Combine(tmpCacheFile, fileName);
                // The resolved file must lie strictly inside the cache root; otherwise the method
                // returns without a callback. For a URL ending in "/", the name is empty, the
                // combined path equals the cache folder itself, it lacks the trailing separator,
                // and the method returns.
                var cacheRoot = Path.GetFullPath(tmpCacheFile).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                if (!Path.GetFullPath(fileName).StartsWith(cacheRoot, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                // An existing file is reused without checking its content, and the callback runs
                // at once.
                if (System.IO.File.Exists(fileName))
                {
                    if (OnFileFinished != null)
                    {
                        OnFileFinished(tmpCacheFile);
                    }
                    return;
                }
                else
                {
                    // A second request for a path that is still downloading returns without
                    // calling its callback.
                    if (DownloadQueueFiles.Contains(fileName))
                    {
                        return;
                    }
                    DownloadQueueFiles.Add(fileName);
                    // HttpUtils.DownloadFile is awaited through .Result on a thread-pool thread.
                    // Its bool result decides whether the callback runs.
                    var result = await System.Threading.Tasks.Task.Run(() => HttpUtils.DownloadFile(url, fileName).Result);
                    if (result)
                    {
                        if (OnFileFinished != null)
                        {
                            OnFileFinished(tmpCacheFile);
                        }
                    }
                    // The path leaves the queue whether the download succeeded or failed, so a
                    // failed file can be requested again.
                    DownloadQueueFiles.Remove(fileName);
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
