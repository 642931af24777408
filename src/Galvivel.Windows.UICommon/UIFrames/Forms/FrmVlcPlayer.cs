/*
 * Plays one media URL at a time in a window built on LibVLC. The constructor creates one LibVLC
 * instance and one MediaPlayer, attaches them to the VideoView, and hooks the player and track bar
 * events. StartPlay can be called from any thread: it marshals to the UI thread, shows the window,
 * resets the display and loads the media. LibVLC raises PositionChanged and EndReached off the UI
 * thread, so they are marshalled to update the 0–100 track bar and the time label. The flags
 * is_playing, isPlaybackFinished, isSeeking and isMediaLoaded are shared by all handlers and
 * decide what the play button and a seek do.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Galvivel.Windows.AppBusiness.Communication.Inputs.IM;
using Galvivel.Windows.Common;
using Galvivel.Windows.UICommon.Resources;
using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;
using Galvivel.Windows.UIControl;
using Galvivel.Windows.UIControl.Common;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    public class FrmVlcPlayer : LForm
    {
        private OpenChatFileInput _model;
        private bool is_playing = false;
        public LibVLC _libVLC;
        public MediaPlayer _mp;
        private Media _media;
        /// <summary>
        /// While true, PositionChanged leaves the track bar alone so it does not fight the user's
        /// drag.
        /// </summary>
        private bool isSeeking = false; // 标记用户是否正在拖动进度条
        private bool isMediaLoaded = false; // 标记媒体是否已加载
        private bool isPlaybackFinished = false; // 标记是否播放完成
        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private VideoView videoView1;
        private Panel panel2;
        private Label lblVideoTime;
        private PictureBox btnPlay;
        private TrackBar trackBar1;
        private LPanel panelBase;
        private Panel panel3;
        /// <summary>
        /// Core.Initialize must run before new LibVLC, because it loads the native library. It is
        /// skipped in the designer.
        /// </summary>
        public FrmVlcPlayer()
        {
            InitializeComponent();
            this.Icon = ResourceHelper.GetIcon("logo");
            var bgColor = ResourceHelper.GetColor("color-titlebar-background");
            var textColor = ResourceHelper.GetColor("color-title");
            var borderColor = ResourceHelper.GetColor("color-form-border");
            this.Text = "播放器";
            this.TitleBarBackgroundColor = bgColor;
            this.TitleColor = textColor;//this.Text颜色
            this.BorderColor = borderColor;
            ChangeWindowSize();
            if (!DesignMode)
            {
                Core.Initialize();
            }
            _libVLC = new LibVLC();
            _mp = new MediaPlayer(_libVLC);
            videoView1.MediaPlayer = _mp;
            // 添加播放进度变化事件
            videoView1.MediaPlayer.PositionChanged += MediaPlayer_PositionChanged;
            // 添加播放结束事件
            videoView1.MediaPlayer.EndReached += MediaPlayer_EndReached;

            // 不在MouseDown事件中请求跳转，而是在MouseUp事件中执行跳转
            trackBar1.MouseDown += trackBar1_MouseDown;
            // The seek is applied only on MouseUp. MouseDown just sets isSeeking, and Scroll only
            // previews the time.
            trackBar1.MouseUp += trackBar1_MouseUp;
            trackBar1.Scroll += trackBar1_Scroll;
        }
        private void ChangeWindowSize()
        {
            // The bottom-docked panel is kept 40 pixels shorter than the form. For example, a
            // 400-pixel-high form gives a 360-pixel panel.
            this.panelBase.Height = this.Height - 40;
        }
        private void FrmVlcPlayer_SizeChanged(object sender, EventArgs e)
        {
            ChangeWindowSize();
        }
        public void StartPlay(string type, string url)
        {
            // Invoke blocks the calling thread until the UI work is done. Convert.ToInt32 throws
            // on a non-numeric type, and new Uri in LoadMediaInfo throws on a URL that is not
            // absolute.
            this.Invoke(new Action(() =>
            {
                this.Show();
                _model = new OpenChatFileInput { type = Convert.ToInt32(type), fileUrl = url };
                WinApi.RaiseExistProcess(this.Handle);//激活窗口到最前端
                var pluginsPath = Path.Combine(CommonUtils.GetApplicationDirectory(), "plugins");
                lblVideoTime.Text = "00:00:00/00:00:00";
                // is_playing is set and the button shows pause before playback starts, so the
                // first click pauses.
                is_playing = true;
                isPlaybackFinished = false;
                btnPlay.BackgroundImage = Properties.Resources.pause;

                LoadMediaInfo();
            }));
        }
        private void FrmVlcPlayer_Load(object sender, EventArgs e)
        {
            WinApi.RaiseExistProcess(this.Handle);//激活窗口到最前端
        }

        // 专用于加载和播放媒体的方法
        private void LoadMediaInfo()
        {
            // 如果已有媒体，先释放
            if (_media != null)
            {
                // The previous Media is disposed before it is replaced, so repeated StartPlay
                // calls do not keep old media alive.
                _media.Dispose();
                _media = null;
            }

            _media = new Media(_libVLC, new Uri(_model.fileUrl));
            _mp.Play(_media);
            isMediaLoaded = true;
            isPlaybackFinished = false;
        }

        private void MediaPlayer_PositionChanged(object sender, MediaPlayerPositionChangedEventArgs e)
        {
            try
            {
                // BeginInvoke does not block LibVLC's thread. The try only catches failures of
                // BeginInvoke itself, not exceptions thrown inside the lambda when it later runs.
                this.BeginInvoke(new Action(() =>
                {
                    if (isSeeking) return; // 用户正在拖动进度条，不更新
                    if (_mp != null && _media != null && _media.Duration > 0)
                    {
                        // Position runs from 0.0 to 1.0. For example, 0.427 × 100 = 42.7, which
                        // rounds to 43. The clamp keeps the value inside the track bar's 0–100
                        // range.
                        int progress = Convert.ToInt32(_mp.Position * 100);
                        trackBar1.Value = progress > 100 ? 100 : (progress < 0 ? 0 : progress);
                        lblVideoTime.Text = $"{GetTimeString(_mp.Time)}/{GetTimeString(_media.Duration)}  ";
                    }
                }));
            }
            catch (Exception)
            {
                // 更新进度出错，不影响播放继续
            }
        }

        // 处理播放结束
        private void MediaPlayer_EndReached(object sender, EventArgs e)
        {
            // Marks playback finished, so the next play click goes to RestartPlayback instead of a
            // plain resume.
            this.Invoke(new Action(() =>
            {
                is_playing = false;
                isPlaybackFinished = true;
                btnPlay.BackgroundImage = Properties.Resources.play;
                trackBar1.Value = 100;
                if (_media != null)
                    lblVideoTime.Text = $"{GetTimeString(_media.Duration)}/{GetTimeString(_media.Duration)}";
            }));
        }

        // 格式化时间显示
        private string GetTimeString(long val)
        {
            // Turns milliseconds into hh:mm:ss. For example, 3725000 → 3725 s → h 1, remainder 125
            // → m 2, s 5 → "01:02:05". Hours are not capped, so 100 hours prints "100".
            val = val / 1000;
            long h = val / 3600;
            val = val % 3600;
            long m = val / 60;
            long s = val % 60;
            return string.Format("{0:00}:{1:00}:{2:00}", h, m, s);
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            // Clicks before the first load, or after closing, do nothing. Otherwise the click
            // restarts, resumes or pauses depending on the two flags.
            if (!isMediaLoaded) return;
            if (!is_playing)
            {
                if (isPlaybackFinished)
                {
                    RestartPlayback();
                }
                else
                {
                    ResumePlayback();
                }
            }
            else
            {
                PausePlayback();
            }
        }

        // 从头开始播放
        private void RestartPlayback()
        {
            try
            {
                if (_media != null)
                {
                    // Stop followed by Play(_media) starts again from the beginning. If this
                    // throws, LoadMediaInfo rebuilds the Media from _model.fileUrl.
                    _mp.Stop();
                    _mp.Play(_media);
                    is_playing = true;
                    isPlaybackFinished = false;
                    btnPlay.BackgroundImage = Properties.Resources.pause;
                    trackBar1.Value = 0;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("重新开始播放失败: " + ex.Message);
                LoadMediaInfo();
            }
        }

        // 继续播放
        private void ResumePlayback()
        {
            btnPlay.BackgroundImage = Properties.Resources.pause;
            _mp.Play();
            is_playing = true;
        }
        // 暂停播放
        private void PausePlayback()
        {
            btnPlay.BackgroundImage = Properties.Resources.play;
            _mp.Pause();
            is_playing = false;
        }

        // 当用户按下进度条时，只标记状态，不执行跳转
        private void trackBar1_MouseDown(object sender, MouseEventArgs e)
        {
            isSeeking = true;
        }

        // 当用户释放进度条时执行跳转
        private void trackBar1_MouseUp(object sender, MouseEventArgs e)
        {
            if (_mp != null && _media != null && isMediaLoaded)
            {
                try
                {
                    // 直接使用TrackBar的值计算位置
                    float position = trackBar1.Value / 100f;

                    // 直接设置播放位置，不检查时间
                    _mp.Position = position;

                    // 如果接近结束，标记为已完成播放
                    if (trackBar1.Value >= 99)
                    {
                        // A drop at 99 or 100 counts as finished, so the button shows play and the
                        // next click restarts from the start.
                        isPlaybackFinished = true;
                        is_playing = false;
                        btnPlay.BackgroundImage = Properties.Resources.play; // 更新按钮为播放图标
                    }
                    else
                    {
                        isPlaybackFinished = false;
                    }

                    // 根据当前状态决定是否暂停(确保不会获取时间信息)
                    if (!is_playing && !isPlaybackFinished)
                    {
                        // If the player was paused before the drag, it stays paused after the
                        // jump.
                        _mp.SetPause(true);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("跳转进度失败: " + ex.Message);
                }
            }
            // Cleared on every release, even when no seek happened, so position updates start
            // again.
            isSeeking = false;
        }

        // 更新滑动条事件
        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            // 确保不调用任何可能自动加载媒体的方法
            if (_media != null && _media.Duration > 0)
            {
                // 使用TrackBar值而不是请求新的媒体状态
                long targetTime = (long)(_media.Duration * (trackBar1.Value / 100f));
                // Shows only a preview taken from the duration, without touching the player. For
                // example, a 200000 ms duration at value 25 gives 50000 ms, shown as "00:00:50".
                lblVideoTime.Text = $"{GetTimeString(targetTime)}/{GetTimeString(_media.Duration)}";
            }
        }

        /// <summary>
        /// The close is cancelled and the window only hidden, so the same instance, LibVLC and
        /// player can be reused by a later StartPlay. isMediaLoaded is cleared so play clicks are
        /// ignored until then.
        /// </summary>
        private void FrmVlcPlayer_FormClosing(object sender, FormClosingEventArgs e)
        {
            isMediaLoaded = false;
            _mp?.Stop();
            this.Hide();
            e.Cancel = true;
        }
        private void FrmVlcPlayer_FormClosed(object sender, FormClosedEventArgs e)
        {
            isMediaLoaded = false;
            _mp?.Stop();
            // Releases the native player, the LibVLC instance and the current media.
            _mp?.Dispose();
            _libVLC?.Dispose();
            _media?.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// trackBar1.Maximum is 100 to match the percent scale used by the position handlers.
        /// panelBase holds the video above a bottom strip with the play button, the track bar and
        /// the time label.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.trackBar1 = new TrackBar();
            this.panel2 = new Panel();
            this.lblVideoTime = new Label();
            this.btnPlay = new PictureBox();
            this.videoView1 = new VideoView();
            this.panelBase = new LPanel();
            this.panel3 = new Panel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnPlay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).BeginInit();
            this.panelBase.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // panel1
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.trackBar1);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 66);
            this.panel1.Margin = new Padding(2, 2, 2, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(546, 34);
            this.panel1.TabIndex = 0;
            // trackBar1
            this.trackBar1.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.trackBar1.Location = new Point(42, 8);
            this.trackBar1.Margin = new Padding(2, 2, 2, 2);
            this.trackBar1.Maximum = 100;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new Size(390, 45);
            this.trackBar1.TabIndex = 2;
            // panel2
            this.panel2.Controls.Add(this.lblVideoTime);
            this.panel2.Dock = DockStyle.Right;
            this.panel2.Location = new Point(436, 0);
            this.panel2.Margin = new Padding(2, 2, 2, 2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(110, 34);
            this.panel2.TabIndex = 1;
            // lblVideoTime
            this.lblVideoTime.AutoSize = true;
            this.lblVideoTime.Location = new Point(2, 10);
            this.lblVideoTime.Margin = new Padding(2, 0, 2, 0);
            this.lblVideoTime.Name = "lblVideoTime";
            this.lblVideoTime.Size = new Size(0, 12);
            this.lblVideoTime.TabIndex = 2;
            // btnPlay
            this.btnPlay.BackgroundImage = Properties.Resources.play;
            this.btnPlay.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnPlay.Location = new Point(2, 2);
            this.btnPlay.Margin = new Padding(4);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Padding = new Padding(2);
            this.btnPlay.Size = new Size(30, 30);
            this.btnPlay.TabIndex = 0;
            this.btnPlay.TabStop = false;
            this.btnPlay.Click += new EventHandler(this.btnPlay_Click);
            // videoView1
            this.videoView1.BackColor = Color.Black;
            this.videoView1.Dock = DockStyle.Fill;
            this.videoView1.Location = new Point(0, 0);
            this.videoView1.Margin = new Padding(2, 2, 2, 2);
            this.videoView1.MediaPlayer = null;
            this.videoView1.Name = "videoView1";
            this.videoView1.Size = new Size(546, 66);
            this.videoView1.TabIndex = 1;
            this.videoView1.Text = "videoView1";
            // panelBase
            this.panelBase.Controls.Add(this.videoView1);
            this.panelBase.Controls.Add(this.panel1);
            this.panelBase.Depth = 0;
            this.panelBase.Dock = DockStyle.Bottom;
            this.panelBase.Location = new Point(0, 164);
            this.panelBase.MouseState = MouseState.HOVER;
            this.panelBase.Name = "panelBase";
            this.panelBase.Size = new Size(546, 100);
            this.panelBase.TabIndex = 2;
            // panel3
            this.panel3.Controls.Add(this.btnPlay);
            this.panel3.Dock = DockStyle.Left;
            this.panel3.Location = new Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(37, 34);
            this.panel3.TabIndex = 3;
            // FrmVlcPlayer
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(546, 264);
            this.Controls.Add(this.panelBase);
            this.Margin = new Padding(2, 2, 2, 2);
            this.Name = "FrmVlcPlayer";
            this.Text = "播放器";
            this.FormClosing += new FormClosingEventHandler(this.FrmVlcPlayer_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.FrmVlcPlayer_FormClosed);
            this.Load += new EventHandler(this.FrmVlcPlayer_Load);
            this.SizeChanged += new EventHandler(this.FrmVlcPlayer_SizeChanged);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnPlay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).EndInit();
            this.panelBase.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
