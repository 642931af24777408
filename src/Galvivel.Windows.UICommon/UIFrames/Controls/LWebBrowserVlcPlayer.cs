/*
 * Hosts a short-video player and an embedded Chromium page in one control, and switches between
 * them with a tab control whose tab headers are hidden. Page 0 is the designer layout with the
 * LibVLC video view and control bar; page 1 holds the browser and is added on Load. PlayList comes
 * either from a paged short-video query or from watch-history records raised through
 * EventHelper.OpenVideoHistoryRecord, and _index points at the current item. Start fills the list
 * and begins playback; Play starts an item, refreshes the title and cart button, then on a
 * background task pages in more items and saves a watch record. The back and history buttons pause
 * playback and show the broadcast or history page in the browser.
 */
using CefSharp;
using LibVLCSharp.Shared;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.Common.Controls;
using Galvivel.Windows.Common.Helpers;
using Galvivel.Windows.Models.Broadcast;
using Galvivel.Windows.Models.Common;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.Models.Http;
using Galvivel.Windows.Models.Message;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.UICommon.builder;
using Galvivel.Windows.UICommon.Enums;
using Galvivel.Windows.UICommon.Properties;
using Galvivel.Windows.UIControl;
using Galvivel.Windows.UIControl.Common;
using Galvivel.Windows.UIControl.Controls;
using Galvivel.Windows.UIControl.FormBase;
using Galvivel.Windows.UIControl.TableView.Columns;
using Galvivel.Windows.UIControl.TableView.TableCells;
using Galvivel.Windows.UIControl.TableView.Tables;
using Galvivel.Windows.UIControl.TimerHelperControl;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Controls
{
    public class LWebBrowserVlcPlayer : UserControl, IWindowUseBrower
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        #region Private
        /// <summary>
        /// Position of the current item in PlayList; Next, btnPre_Click and Play all read it, so it
        /// must stay within 0..PlayList.Count-1.
        /// </summary>
        private int _index = 0;
        /// <summary>
        /// Busy flag for paging: false while a DoLoadMore call is running, so LoadMorePlayList
        /// skips overlapping requests.
        /// </summary>
        private bool _isLoadingMoreFinished = true;
        /// <summary>
        /// Set inside Play's locked block and cleared in its finally; Next and btnPre_Click return
        /// early while it is true.
        /// </summary>
        private bool _isSwitching = false;
        /// <summary>
        /// Set when a page request fails or returns nothing, which stops further paging until Start
        /// resets it.
        /// </summary>
        private bool _isLoadListFinished = false;
        private string _url = string.Empty;
        /// <summary>
        /// Last item used as a paging anchor; LoadMorePlayList compares videoId against it so the
        /// same page is not requested twice.
        /// </summary>
        private ShortVideoViewModel _lastVideo = new ShortVideoViewModel();
        private bool _isOnline = false;
        private readonly string _broadcastUrl = string.Empty;
        private readonly string _playHistoryUrl = string.Empty;
        /// <summary>
        /// Address currently loaded in the browser page; the back and history buttons reload only
        /// when the target differs.
        /// </summary>
        private string _currentUrl = string.Empty;
        /// <summary>
        /// Cache of the non-history list; InitPlayList copies it into PlayList instead of querying
        /// again, and list paging appends to it.
        /// </summary>
        private List<ShortVideoViewModel> lstPlayList = new List<ShortVideoViewModel>();
        /// <summary>
        /// Static, so the lock is shared by every instance of this control.
        /// </summary>
        private static readonly object Locker = new object();
        #endregion
        protected override CreateParams CreateParams
        {
            get
            {
                var baseParams = base.CreateParams;
                // The composited extended style makes Windows paint this control and its children
                // together with double buffering, which reduces flicker when the video and the
                // overlaid controls repaint.
                baseParams.ExStyle |= 0x02000000;  // WS_EX_COMPOSITED
                return baseParams;
            }
        }
        #region MyRegion
        private void LWebBrowserVlcPlayer_Load(object sender, EventArgs e)
        {
            // Runs on Load rather than in the constructor because InitBrowser casts ParentForm,
            // which is only set once the control is placed on a form.
            InitBrowser(_url, _isOnline);
        }
        private List<ShortVideoViewModel> PlayList { get; set; } = new List<ShortVideoViewModel>();
        public bool IsHistory { get; set; } = false;
        public ChromiumWebBrowser Browser
        {
            // Null until Load has run InitBrowser.
            get { return _chatBrowser; }
        }
        #endregion

        /// <summary>
        /// Time the last item was started; CheckTimeSpan measures the click throttle from it.
        /// </summary>
        private DateTime _lastTime = DateTime.MinValue;
        public LibVLC _libVLC;
        public MediaPlayer _mp;
        /// <summary>
        /// Current media; SangeValue reads its Duration for the time label.
        /// </summary>
        private Media _media;
        private bool _isMute;
        ChromiumWebBrowser _chatBrowser;
        public LWebBrowserVlcPlayer(string url, bool isOnline)
        {
            InitializeComponent();
            {
                this._broadcastUrl = url;
                this._isOnline = isOnline;
                // For an address of the form base#/route?a=1, the fragment #/route?a=1 is cut out,
                // the history route is appended, and the regex copies everything from the first
                // '?' onward, giving base#/main/videoRecord/list?a=1. Without a fragment,
                // _playHistoryUrl stays empty.
                Uri uri = new System.Uri(_broadcastUrl);
                var regex = new Regex(@"\?.*");
                if (!string.IsNullOrEmpty(uri.Fragment))
                {
                    _playHistoryUrl = uri.AbsoluteUri.Replace(uri.Fragment, "") + "#/main/videoRecord/list" + regex.Match(_broadcastUrl).Value;
                }
                tabControl1.DrawMode = TabDrawMode.OwnerDrawFixed;
                tabControl1.HideTabs = true;
                tabControl1.DrawItem += TabControl1_DrawItem;
                videoView1.MouseClick += VideoView1_MouseClick;
            }
            if (!DesignMode)
            {
                // Core.Initialize loads the native LibVLC libraries, which has to happen before a
                // LibVLC instance is created.
                Core.Initialize();
            }

            _libVLC = new LibVLC();
            _mp = new MediaPlayer(_libVLC);
            this.videoView1.MediaPlayer = _mp;
            // Keeps the progress bar and time label in step with playback.
            videoView1.MediaPlayer.PositionChanged += MediaPlayer_PositionChanged;

            //子界面事件注册
            EventHelper.OpenVideoHistoryRecord -= OpenVideoHistoryRecord;
            // The events are static, so removing the handler first keeps this instance from being
            // subscribed twice.
            EventHelper.OpenVideoHistoryRecord += OpenVideoHistoryRecord;

            EventHelper.RemoveUserControl -= RemoveUserControl;
            EventHelper.RemoveUserControl += RemoveUserControl;
        }
        #region 事件监听

        /// <summary>
        /// Returns the control to the video page and resumes the current item; Invoke runs the
        /// change on the UI thread.
        /// </summary>
        private void RemoveUserControl()
        {
            this.Invoke(new Action(() =>
            {
                this.tabControl1.SelectedIndex = 0;
                Play();
                return;
            }));
        }

        /// <summary>
        /// Switches to history mode. The history list replaces PlayList and playback starts from
        /// its last entry, so the previous button walks toward index 0. _isLoadListFinished is not
        /// reset here.
        /// </summary>
        private void OpenVideoHistoryRecord(List<ShortVideoPalyRecordViewModel> list)
        {
            IsHistory = true;
            PlayList = ConvertHistoryToShortVideoList(list);
            _index = PlayList.Count - 1;
            this.Invoke(new Action(() =>
            {
                this.tabControl1.SelectedIndex = 0;
                Play();
                return;
            }));
        }
        #endregion
        /// <summary>
        /// When the page is not online, the JavaScript bridge is registered with legacy binding.
        /// The cast requires the hosting form to implement IWindowUseBrower. The new page is
        /// appended after the designer page, so it becomes tab index 1, which the back and history
        /// buttons select.
        /// </summary>
        private void InitBrowser(string url, bool isOnline)
        {
            _chatBrowser = new ChromiumWebBrowser(url, null, AppBaseConfig.Instance.IsDevelopMode);
            if (!isOnline)
            {
                this._chatBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
                var js = new GalvivelJsApi(this._chatBrowser, (IWindowUseBrower)this.ParentForm);
                this._chatBrowser.JavascriptObjectRepository.Register("GalvivelJsApi", js, true, BindingOptions.DefaultBinder);
            }

            this._chatBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chatBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._chatBrowser.Location = new System.Drawing.Point(0, 0);
            this._chatBrowser.Margin = new System.Windows.Forms.Padding(0);
            TabPage tabPage1 = new TabPage();
            tabPage1.Text = "直播";
            this._chatBrowser.Width = tabPage1.Width;
            this._chatBrowser.Height = tabPage1.Height;
            tabPage1.Controls.Add(_chatBrowser);
            this.tabControl1.TabPages.Add(tabPage1);
        }

        private void TabControl1_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Only the background is drawn, so tab headers show no text.
            e.DrawBackground();
        }

        public void CloseWindow()
        {
        }

        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="video"></param>
        private async void Play(ShortVideoViewModel video)
        {
            // Ignored while a start is in progress or while the player is still opening or
            // buffering the previous media, so rapid clicks do not stack up starts.
            if (_isSwitching)
            {
                return;
            }
            if (videoView1.MediaPlayer.State == VLCState.Opening || videoView1.MediaPlayer.State == VLCState.Buffering)
            {
                return;
            }

            Uri res = new Uri(video.url);
            lock (Locker)
            {
                try
                {
                    // The media is built from PlayList[_index]; the video argument supplies the
                    // title, the cart tag and the history record.
                    _media = new Media(_libVLC, new Uri(PlayList[_index].url));
                    _mp.Play(_media);
                    _lastTime = DateTime.Now;
                    _isSwitching = true;
                    var options = new string[] {
                 ":no-hw-decoding"
                };
                    // The button image, title and cart button are updated on the UI thread. The
                    // cart button is shown only when the item has a qrCodePath, and its Tag
                    // carries that path to btnCart_Click.
                    this.Invoke(new Action(() =>
                    {
                        btnPlay.BackgroundImage = Properties.Resources.pause;
                        ImgQrCode.Visible = false;
                        string title = GetVedioTitle(video.videoName);
                        this.TxtVedioTitle.Text = title;
                        btnCart.Visible = !string.IsNullOrEmpty(video.qrCodePath);
                        btnCart.Tag = video.qrCodePath;
                    }));

                    // Runs off the UI thread so network calls do not block the UI. Another page is
                    // fetched only when the current item is the last one and paging has not ended;
                    // for example, with 10 items and _index 9 the request is anchored on item 9.
                    Task.Run(() =>
                    {
                        if (PlayList.Count > 0 && !_isLoadListFinished && _index == PlayList.Count - 1)
                        {
                            LoadMorePlayList(PlayList[PlayList.Count - 1]);
                        }
                        //当前播放视频记录播放历史
                        SavePlayHistory(video);
                    });
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
                finally
                {
                    _isSwitching = false;
                }
            }
        }

        private void MediaPlayer_PositionChanged(object sender, MediaPlayerPositionChangedEventArgs e)
        {
            // The player raises this event on its own thread; BeginInvoke queues the update on the
            // UI thread without blocking the player.
            this.BeginInvoke(new Action(() => SangeValue()));
        }
        /// <summary>
        /// 播放
        /// </summary>
        private void Play()
        {
            // Does nothing on an empty list, so callers need no guard of their own.
            if (PlayList.Count > 0)
            {
                Play(PlayList[_index]);
            }
        }
        /// <summary>
        /// 暂停
        /// </summary>
        private void Pause()
        {
            if (PlayList.Count == 0)
            {
                return;
            }
            if (videoView1.MediaPlayer.IsPlaying)
            {
                videoView1.MediaPlayer.Pause();
            }
        }
        /// <summary>
        /// 下一个视频
        /// </summary>
        private void Next()
        {
            // Stops at the last item, and also while a start is in progress or within 1500 ms of
            // the last start.
            if (PlayList.Count == 0 || _index >= PlayList.Count - 1 || _isSwitching)
            {
                return;
            }
            if (!CheckTimeSpan())
            {
                return;
            }
            _index++;
            Play(PlayList[_index]);
        }
        /// <summary>
        /// 验证时间
        /// </summary>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        private bool CheckTimeSpan(int defaultValue = 1500)
        {
            // True only when more than defaultValue milliseconds have passed since _lastTime; with
            // the default of 1500, a click 1200 ms after a start is ignored.
            return (DateTime.Now - _lastTime).TotalMilliseconds > defaultValue;
        }
        /// <summary>
        /// 格式化时分秒
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private string GetTimeString(long val)
        {
            // Converts milliseconds to whole seconds, then splits them; 3725000 becomes 3725 s,
            // which is 1 h with 125 s left, or 2 min 5 s, giving "01:02:05". A value of -1 divides
            // to 0 and gives "00:00:00".
            val /= 1000;
            long hour = val / 3600;
            val = val % 3600;
            long minute = val / 60;
            long second = val % 60;
            return $"{hour:00}:{minute:00}:{second:00}";
        }
        /// <summary>
        /// 加载视频标题，去掉扩展名
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        private string GetVedioTitle(string title)
        {
            if (string.IsNullOrEmpty(title))
            {
                return string.Empty;
            }
            if (title.Contains("."))
            {
                // Cuts at the first dot, so "intro.v2.mp4" becomes "intro".
                return title.Substring(0, title.IndexOf("."));
            }
            return title;
        }
        /// <summary>
        /// 加载播放列表，历史记录重右到左播放，视频列表从左往右播放
        /// </summary>
        private void InitPlayList()
        {
            if (IsHistory)
            {
                // History mode keeps the existing list and starts from its end.
                if (PlayList.Count > 0)
                {
                    _index = PlayList.Count - 1;
                }
            }
            else
            {
                if (lstPlayList.Count == 0)
                {
                    _index = 0;
                    // The first load queries with an empty model as the anchor. The result becomes
                    // PlayList and is also copied into the cache.
                    var result = CommonApi.QueryShortVideosPlayList(new ShortVideoViewModel());
                    if (result != null && result.Success)
                    {
                        PlayList = result.InnerData;
                        lstPlayList.AddRange(result.InnerData);
                    }
                }
                else
                {
                    _index = 0;
                    // Later loads reuse the cache as a new list and restart from the first item.
                    PlayList = new List<ShortVideoViewModel>(lstPlayList);
                }
            }
        }
        /// <summary>
        /// 播放历史保存到数据库
        /// </summary>
        /// <param name="video"></param>
        private void SavePlayHistory(ShortVideoViewModel video)
        {
            // Called from Play's background task, so any failure message box is shown from that
            // thread.
            var result = CommonApi.SaveWatchVideoRecord(new VideosPlayRecord
            {
                appClientId = AppBaseConfig.Instance.AppClientId,
                productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType),
                videoId = video.videoId
            });
            if (!result.Success)
            {
                MessageBox.Show(result.Message);
            }
        }
        /// <summary>
        /// 加载观看记录
        /// </summary>
        /// <param name="lastVideo"></param>
        private void LoadMorePlayList(ShortVideoViewModel lastVideo)
        {
            if (!_isLoadingMoreFinished)
            {
                return;
            }
            // Two requests with the same anchor videoId would return the same page, so a repeat is
            // skipped.
            if (string.Equals(lastVideo.videoId, _lastVideo.videoId))
            {
                return;
            }
            if (IsHistory)
            {
                DoLoadMorePlayRecords(lastVideo);
            }
            else
            {
                DoLoadMorePlayList(lastVideo);
            }

        }
        /// <summary>
        /// 加载视频列表
        /// </summary>
        /// <param name="lastVideo"></param>
        private void DoLoadMorePlayList(ShortVideoViewModel lastVideo)
        {

            // The anchor is recorded before the request, so a repeat with the same last item is
            // rejected even if this request fails.
            _lastVideo = lastVideo;
            _isLoadingMoreFinished = false;
            var result = CommonApi.QueryShortVideosPlayList(lastVideo);
            if (result != null && result.Success && result.InnerData.Count > 0)
            {
                foreach (var item in result.InnerData)
                {
                    // Items already in PlayList by videoId are dropped; new ones go to both
                    // PlayList and the cache.
                    if (!PlayList.Exists(e => e.videoId == item.videoId))
                    {
                        lstPlayList.Add(item);
                        PlayList.Add(item);
                    }
                }
            }
            else
            {
                _isLoadListFinished = true;
            }
            _isLoadingMoreFinished = true;
        }
        /// <summary>
        /// 加载视频观看历史记录
        /// </summary>
        /// <param name="lastVideo"></param>
        private void DoLoadMorePlayRecords(ShortVideoViewModel lastVideo)
        {
            _lastVideo = lastVideo;
            _isLoadingMoreFinished = false;
            // History pages are anchored on the last record's playTime rather than its videoId.
            var result = CommonApi.QueryShortVideosMorePlayRecord(new QueryVideoPlayRecordInput()
            {
                playTime = lastVideo.playTime,
                appClientId = AppBaseConfig.Instance.AppClientId,
                productId = ProductInfo.GetProductId(AppBaseConfig.Instance.ClientType)
            });
            if (result != null && result.Success && result.InnerData.Count > 0)
            {
                foreach (var item in result.InnerData)
                {
                    // New records are deduplicated by video id and added only to PlayList, not to
                    // the list cache.
                    if (!PlayList.Exists(e => e.videoId == item.video_id))
                    {
                        var video = ConvertHistoryToShortVideo(item);
                        PlayList.Add(video);
                    }
                }
            }
            else
            {
                _isLoadListFinished = true;
            }
            _isLoadingMoreFinished = true;
        }
        private List<ShortVideoViewModel> ConvertHistoryToShortVideoList(List<ShortVideoPalyRecordViewModel> list)
        {
            // Maps each watch record's fields onto a ShortVideoViewModel in list order, so Play
            // can treat history and list items alike.
            return list.Select(t => new ShortVideoViewModel
            {
                videoId = t.video_id,
                url = t.url,
                videoName = t.video_name,
                videoDescription = t.video_description,
                showOrder = t.show_order,
                appletsId = t.applets_id,
                urlPath = t.url_path,
                qrCodePath = t.qr_code_path,
                playTime = t.play_time
            }).ToList();
        }

        private ShortVideoViewModel ConvertHistoryToShortVideo(ShortVideoPalyRecordViewModel t)
        {
            return new ShortVideoViewModel
            {
                videoId = t.video_id,
                url = t.url,
                videoName = t.video_name,
                videoDescription = t.video_description,
                showOrder = t.show_order,
                appletsId = t.applets_id,
                urlPath = t.url_path,
                qrCodePath = t.qr_code_path,
                playTime = t.play_time
            };
        }
        public void Start()
        {
            try
            {
                // Leaves history mode and allows paging again before the list is rebuilt.
                IsHistory = false;
                _isLoadListFinished = false;
                // InitPlayList and the first Play run inside Invoke on the UI thread, so the
                // initial list query also runs there.
                this.Invoke(new Action(() =>
                {
                    this.tabControl1.SelectedIndex = 0;
                    this.ControlBar.Visible = true;
                    this.btnBack.Visible = true;
                    this.btnHistory.Visible = true;
                    InitPlayList();
                    if (PlayList.Count > 0)
                    {
                        Play();
                    }
                }));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        public void Stop()
        {
            try
            {
                // Pauses through PauseVideo on the UI thread; errors are only traced.
                this.Invoke(new Action(PauseVideo));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }


        #region 事件处理
        /// <summary>
        /// 播放/暂停
        /// </summary>
        private void btnPlay_Click(object sender, EventArgs e)
        {
            // Clicks within 500 ms of the last start are ignored.
            if (!CheckTimeSpan(500))
            {
                return;
            }
            if (videoView1.MediaPlayer != null)
            {
                if (videoView1.MediaPlayer.IsPlaying)
                {
                    videoView1.MediaPlayer.Pause();
                    btnPlay.BackgroundImage = Properties.Resources.play;
                }
                else
                {
                    // A paused item resumes where it stopped; any other non-playing state, such as
                    // stopped or ended, restarts the item at _index through Play.
                    if (videoView1.MediaPlayer.State == VLCState.Paused)
                    {
                        btnPlay.BackgroundImage = Properties.Resources.pause;
                        videoView1.MediaPlayer.Play();
                    }
                    else
                    {
                        Play();
                    }
                }
            }
        }
        /// <summary>
        /// 下一个
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            Next();
        }
        /// <summary>
        /// 上一个
        /// </summary>
        private void btnPre_Click(object sender, EventArgs e)
        {
            // Stops at index 0, and also while a start is in progress or within 1500 ms of the
            // last start.
            if (PlayList.Count == 0 || _index == 0 || _isSwitching)
            {
                return;
            }
            if (!CheckTimeSpan())
            {
                return;
            }
            _index--;
            Play(PlayList[_index]);
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            this.Stop();
            this.tabControl1.SelectedIndex = 1;
            // The page is reloaded only when the browser shows some other address; _currentUrl
            // starts empty, so the first click always loads.
            if (_currentUrl != _broadcastUrl)
            {
                _chatBrowser.Load(_broadcastUrl);
            }
            _currentUrl = _broadcastUrl;
        }

        private void btnHistory_Click(object sender, EventArgs e)
        {
            this.Stop();
            this.tabControl1.SelectedIndex = 1;
            // Same reload rule as the back button, applied to the history page address.
            if (_currentUrl != _playHistoryUrl)
            {
                _chatBrowser.Load(_playHistoryUrl);
            }
            _currentUrl = _playHistoryUrl;
        }

        private void btnCart_Click(object sender, EventArgs e)
        {
            try
            {
                if (btnCart.Tag != null)
                {
                    string url = btnCart.Tag.ToString();
                    // Centres the QR picture over the video view before it is shown.
                    int x = (this.videoView1.Width - ImgQrCode.Width) / 2;
                    int y = (this.videoView1.Height - ImgQrCode.Height) / 2;
                    this.ImgQrCode.Location = new System.Drawing.Point(x, y);
                    using (var webClient = new WebClient())
                    using (var stream = new MemoryStream(webClient.DownloadData(url)))
                    using (var image = System.Drawing.Image.FromStream(stream))
                    {
                        // Image.FromStream needs its stream for the image's lifetime, so the
                        // pixels are copied into a new Bitmap before the stream and image are
                        // disposed.
                        this.ImgQrCode.BackgroundImage = new System.Drawing.Bitmap(image);
                    }
                    this.ImgQrCode.Visible = true;
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message);
            }
        }

        #endregion

        private void videoView1_SizeChanged(object sender, EventArgs e)
        {
            // For a 798x417 view and the 230x230 QR picture, the picture moves to (284, 93), since
            // integer division rounds 187/2 down.
            int x = (this.videoView1.Width - ImgQrCode.Width) / 2;
            int y = (this.videoView1.Height - ImgQrCode.Height) / 2;
            this.ImgQrCode.Location = new System.Drawing.Point(x, y);
        }



        private void VideoView1_MouseClick(object sender, MouseEventArgs e)
        {
            ImgQrCode.Visible = false;
        }

        private void ImgQrCode_Click(object sender, EventArgs e)
        {
            ImgQrCode.Visible = false;
        }

        private void SangeValue()
        {
            float? position = videoView1.MediaPlayer?.Position;
            // Position runs from 0 to 1, so it is scaled to the progress bar's 0..100 range; 0.257
            // becomes 26.
            progressBar1.Value = Convert.ToInt32(position * 100);
            var total = this._media.Duration;
            LblCurTime.Text = GetTimeString(_mp.Time) + "/" + GetTimeString(_media.Duration) + "  ";
        }
        private void PauseVideo()
        {
            // Pauses only a playing item and then shows the play image, so calling it while paused
            // or stopped changes nothing.
            if (this.videoView1 != null && this.videoView1.MediaPlayer?.State == VLCState.Playing)
            {
                this.videoView1.MediaPlayer.Pause();
                this.btnPlay.BackgroundImage = Properties.Resources.play;
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Designer page holding the video view and controls; it is tab index 0, and the browser
        /// page is added after it.
        /// </summary>
        private System.Windows.Forms.TabPage tabPage1;
        private LibVLCSharp.WinForms.VideoView videoView1;
        private LTransparentPanel ControlBar;
        private LLabel LblCurTime;
        private LLabel LblTotalTime;
        private System.Windows.Forms.ProgressBar progressBar1;
        private LLabel TxtVedioTitle;
        private LTabControl tabControl1;
        private System.Windows.Forms.Button btnHistory;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.PictureBox btnNext;
        private System.Windows.Forms.PictureBox btnPre;
        private System.Windows.Forms.PictureBox btnPlay;
        private LPanel btnCart;
        private System.Windows.Forms.PictureBox ImgQrCode;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout: the tab control fills the control, and its first page holds
        /// the QR picture, the back and history buttons, the bottom-docked control bar and the
        /// filling VLC view. Click handlers for the player buttons and the view's size handler are
        /// wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new LTabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnHistory = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.ControlBar = new LTransparentPanel();
            this.LblCurTime = new LLabel();
            this.TxtVedioTitle = new LLabel();
            this.LblTotalTime = new LLabel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.videoView1 = new LibVLCSharp.WinForms.VideoView();
            this.ImgQrCode = new System.Windows.Forms.PictureBox();
            this.btnCart = new LPanel();
            this.btnNext = new System.Windows.Forms.PictureBox();
            this.btnPre = new System.Windows.Forms.PictureBox();
            this.btnPlay = new System.Windows.Forms.PictureBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.ControlBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImgQrCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPre)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPlay)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Depth = 0;
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabControl1.ItemSize = new System.Drawing.Size(807, 0);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(2);
            this.tabControl1.MouseState = MouseState.HOVER;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(810, 455);
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl1.TabHeight = 0;
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.ImgQrCode);
            this.tabPage1.Controls.Add(this.btnHistory);
            this.tabPage1.Controls.Add(this.btnBack);
            this.tabPage1.Controls.Add(this.ControlBar);
            this.tabPage1.Controls.Add(this.videoView1);
            this.tabPage1.Location = new System.Drawing.Point(4, 30);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage1.Size = new System.Drawing.Size(802, 421);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // btnHistory
            // 
            this.btnHistory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHistory.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnHistory.ForeColor = System.Drawing.Color.Black;
            this.btnHistory.Location = new System.Drawing.Point(755, 0);
            this.btnHistory.Name = "btnHistory";
            this.btnHistory.Size = new System.Drawing.Size(46, 50);
            this.btnHistory.TabIndex = 10;
            this.btnHistory.Text = "≡";
            this.btnHistory.UseVisualStyleBackColor = true;
            this.btnHistory.Click += new System.EventHandler(this.btnHistory_Click);
            // 
            // btnBack
            // 
            this.btnBack.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnBack.ForeColor = System.Drawing.Color.Black;
            this.btnBack.Location = new System.Drawing.Point(0, 0);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(46, 50);
            this.btnBack.TabIndex = 9;
            this.btnBack.Text = "<";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // ControlBar
            // 
            this.ControlBar.Alpha = 255;
            this.ControlBar.BackColor = System.Drawing.Color.LightGray;
            this.ControlBar.BorderColor = System.Drawing.Color.LightGray;
            this.ControlBar.BorderDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.ControlBar.Controls.Add(this.btnCart);
            this.ControlBar.Controls.Add(this.LblCurTime);
            this.ControlBar.Controls.Add(this.btnNext);
            this.ControlBar.Controls.Add(this.btnPre);
            this.ControlBar.Controls.Add(this.btnPlay);
            this.ControlBar.Controls.Add(this.TxtVedioTitle);
            this.ControlBar.Controls.Add(this.LblTotalTime);
            this.ControlBar.Controls.Add(this.progressBar1);
            this.ControlBar.CornerRadius = 0;
            this.ControlBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ControlBar.Location = new System.Drawing.Point(2, 341);
            this.ControlBar.Margin = new System.Windows.Forms.Padding(2);
            this.ControlBar.Name = "ControlBar";
            this.ControlBar.Size = new System.Drawing.Size(798, 78);
            this.ControlBar.TabIndex = 1;
            // 
            // LblCurTime
            // 
            this.LblCurTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblCurTime.AutoSize = true;
            this.LblCurTime.BackColor = System.Drawing.Color.LightGray;
            this.LblCurTime.Depth = 0;
            this.LblCurTime.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.LblCurTime.ForeColorDisabled = System.Drawing.Color.Empty;
            this.LblCurTime.Location = new System.Drawing.Point(616, 12);
            this.LblCurTime.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.LblCurTime.MouseState = MouseState.HOVER;
            this.LblCurTime.Name = "LblCurTime";
            this.LblCurTime.Size = new System.Drawing.Size(151, 21);
            this.LblCurTime.TabIndex = 0;
            this.LblCurTime.Text = "00:00:00 / 00:00:00   ";
            this.LblCurTime.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // TxtVedioTitle
            // 
            this.TxtVedioTitle.AutoSize = true;
            this.TxtVedioTitle.BackColor = System.Drawing.Color.LightGray;
            this.TxtVedioTitle.Depth = 0;
            this.TxtVedioTitle.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.TxtVedioTitle.ForeColorDisabled = System.Drawing.Color.Empty;
            this.TxtVedioTitle.Location = new System.Drawing.Point(194, 48);
            this.TxtVedioTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TxtVedioTitle.MouseState = MouseState.HOVER;
            this.TxtVedioTitle.Name = "TxtVedioTitle";
            this.TxtVedioTitle.Size = new System.Drawing.Size(65, 21);
            this.TxtVedioTitle.TabIndex = 3;
            this.TxtVedioTitle.Text = "视频名称";
            this.TxtVedioTitle.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // LblTotalTime
            // 
            this.LblTotalTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblTotalTime.AutoSize = true;
            this.LblTotalTime.BackColor = System.Drawing.Color.LightGray;
            this.LblTotalTime.Depth = 0;
            this.LblTotalTime.Font = new System.Drawing.Font("HarmonyOS Sans SC", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.LblTotalTime.ForeColorDisabled = System.Drawing.Color.Empty;
            this.LblTotalTime.Location = new System.Drawing.Point(579, 48);
            this.LblTotalTime.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.LblTotalTime.MouseState = MouseState.HOVER;
            this.LblTotalTime.Name = "LblTotalTime";
            this.LblTotalTime.Size = new System.Drawing.Size(63, 21);
            this.LblTotalTime.TabIndex = 2;
            this.LblTotalTime.Text = "00:00:00";
            this.LblTotalTime.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.LblTotalTime.Visible = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(189, 16);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(2);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(410, 21);
            this.progressBar1.TabIndex = 1;
            // 
            // videoView1
            // 
            this.videoView1.BackColor = System.Drawing.Color.Black;
            this.videoView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.videoView1.Location = new System.Drawing.Point(2, 2);
            this.videoView1.Margin = new System.Windows.Forms.Padding(2);
            this.videoView1.MediaPlayer = null;
            this.videoView1.Name = "videoView1";
            this.videoView1.Size = new System.Drawing.Size(798, 417);
            this.videoView1.TabIndex = 0;
            this.videoView1.Text = "videoView1";
            this.videoView1.SizeChanged += new System.EventHandler(this.videoView1_SizeChanged);
            // 
            // ImgQrCode
            // 
            this.ImgQrCode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ImgQrCode.Location = new System.Drawing.Point(304, 71);
            this.ImgQrCode.Name = "ImgQrCode";
            this.ImgQrCode.Size = new System.Drawing.Size(230, 230);
            this.ImgQrCode.TabIndex = 12;
            this.ImgQrCode.TabStop = false;
            this.ImgQrCode.Visible = false;
            this.ImgQrCode.Click += new System.EventHandler(this.ImgQrCode_Click);
            // 
            // btnCart
            // 
            this.btnCart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCart.BackgroundImage = Properties.Resources.shopping_cart;
            this.btnCart.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCart.Depth = 0;
            this.btnCart.Location = new System.Drawing.Point(738, 40);
            this.btnCart.MouseState = MouseState.HOVER;
            this.btnCart.Name = "btnCart";
            this.btnCart.Size = new System.Drawing.Size(38, 38);
            this.btnCart.TabIndex = 92;
            this.btnCart.Visible = false;
            this.btnCart.Click += new System.EventHandler(this.btnCart_Click);
            // 
            // btnNext
            // 
            this.btnNext.BackgroundImage = Properties.Resources.fast_forward;
            this.btnNext.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnNext.ErrorImage = null;
            this.btnNext.Location = new System.Drawing.Point(121, 22);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(50, 40);
            this.btnNext.TabIndex = 91;
            this.btnNext.TabStop = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPre
            // 
            this.btnPre.BackgroundImage = Properties.Resources.fast_backward;
            this.btnPre.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPre.Location = new System.Drawing.Point(15, 22);
            this.btnPre.Name = "btnPre";
            this.btnPre.Size = new System.Drawing.Size(50, 40);
            this.btnPre.TabIndex = 90;
            this.btnPre.TabStop = false;
            this.btnPre.Click += new System.EventHandler(this.btnPre_Click);
            // 
            // btnPlay
            // 
            this.btnPlay.BackgroundImage = Properties.Resources.play;
            this.btnPlay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPlay.Location = new System.Drawing.Point(66, 16);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(54, 50);
            this.btnPlay.TabIndex = 89;
            this.btnPlay.TabStop = false;
            this.btnPlay.Tag = "playing";
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // LWebBrowserVlcPlayer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "LWebBrowserVlcPlayer";
            this.Size = new System.Drawing.Size(810, 455);
            this.Load += new System.EventHandler(this.LWebBrowserVlcPlayer_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ControlBar.ResumeLayout(false);
            this.ControlBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImgQrCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPre)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPlay)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
