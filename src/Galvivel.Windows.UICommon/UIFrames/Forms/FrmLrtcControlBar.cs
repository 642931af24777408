/*
 * Implements a borderless, always-on-top toolbar of five icon buttons that sits centred at the top
 * of a screen's working area and can slide up into a thin strip. Mouse enter and leave events,
 * from the form and from every nested child, drive isMouseOver, and a 500 ms delay timer collapses
 * the bar once the pointer has gone. The slide is a 10 ms animation timer whose Tag ("expand" or
 * "collapse") picks the direction. Each tick moves contentOffset by 3 pixels and shifts every
 * top-level control up by that offset. Dragging by the top strip can move the bar to another
 * monitor, and the bar snaps to the top centre or to a side edge when released near it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
public class FrmLrtcControlBar : Form
{
    #region Constants
    private void InitializeComponent()
    {
      this.components = (System.ComponentModel.IContainer)(new System.ComponentModel.Container());
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(800, 450);
      this.Text = "FrmLrtcControlBar";
    }
    /// <summary>
    /// Full height of the bar when expanded. Collapsing hides NormalHeight - CollapsedHeight = 70
    /// pixels of content above the window.
    /// </summary>
    private const int NormalHeight = 80;
    private const int CollapsedHeight = 10;
    private const int DefaultWidth = 400;
    /// <summary>
    /// Pixels moved per animation tick. With the 10 ms interval, a full 70-pixel slide takes 24
    /// ticks, because the last step is clamped.
    /// </summary>
    private const int AnimationStep = 3;
    private const int AnimationInterval = 10;
    /// <summary>
    /// Distance in pixels within which CheckScreenEdge snaps a dragged bar to the top or to a side
    /// edge.
    /// </summary>
    private const int EdgeDetectionRange = 20;
    private const int TriggerAreaHeight = 10;
    private const int CornerRadius = 8;
    private const int TopMargin = 2;
    /// <summary>
    /// Milliseconds the bar stays expanded after the first Shown before it auto-collapses.
    /// </summary>
    private const int InitialShowDuration = 5000;
    private const int IconSize = 32;
    private const int IconTextSpacing = 4;
    private const int GWL_EXSTYLE = -20;
    private const int WS_EX_LAYERED = 0x80000;
    private const int LWA_ALPHA = 0x2;
    #endregion

    #region Fields
    private bool isDragging;
    /// <summary>
    /// Client coordinates of the press that started the drag. Each MouseMove offsets the window by
    /// the pointer's distance from this point.
    /// </summary>
    private Point dragStartPoint;
    private Timer animationTimer;
    private Timer collapseDelayTimer;
    private Timer initialShowTimer;
    /// <summary>
    /// Monitor whose working area is used for positioning and snapping. CheckScreenChange updates
    /// it while dragging.
    /// </summary>
    private Screen currentScreen;
    private bool isMouseOver;
    /// <summary>
    /// Starts true, so the first MouseEnter can expand the bar before the Shown handler has set the
    /// real state.
    /// </summary>
    private bool isCollapsed = true;
    /// <summary>
    /// Number of pixels of content hidden above the client area, from 0 (expanded) to 70
    /// (collapsed). Every top-level control's Top is kept at -contentOffset.
    /// </summary>
    private int contentOffset;
    private bool isInitialized;
    private bool isFirstShow = true;
    private bool isCameraEnabled;
    private bool isMicrophoneEnabled;
    private Button btnMark;
    private Button btnStartShare;
    private Button btnStopShare;
    private Button btnCamera;
    private Button btnMicrophone;
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// 是否启用自动隐藏
    /// </summary>
    public bool AutoHideEnabled { get; set; } = true;
    #endregion

    #region Constructor
    /// <summary>
    /// Sets up a borderless, topmost window with no taskbar entry. It places the window
    /// horizontally centred at the top of the primary working area. For example, a 1920-wide area
    /// starting at 0 gives X = (1920 - 400) / 2 = 760 and Y = Top + 2.
    /// </summary>
    public FrmLrtcControlBar()
    {
        InitializeComponent();
        // 初始化窗口属性
        this.FormBorderStyle = FormBorderStyle.None;
        this.TopMost = true;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.Manual;
        this.BackColor = Color.Black;
        this.DoubleBuffered = true;

        // 初始化当前屏幕和位置
        currentScreen = Screen.PrimaryScreen;
        this.Width = DefaultWidth;
        this.Location = new Point(
            currentScreen.WorkingArea.Left + (currentScreen.WorkingArea.Width - DefaultWidth) / 2,
            currentScreen.WorkingArea.Top + TopMargin
        );

        InitializeControls();
        InitializeTimers();

        // 确保窗口显示完成后才执行初始化
        this.Shown += (s, e) => {
            if (!isInitialized)
            {
                isInitialized = true;

                if (AutoHideEnabled)
                {
                    // 第一次显示时
                    if (isFirstShow)
                    {
                        isFirstShow = false; // 标记为已显示过
                        this.Height = NormalHeight;
                        contentOffset = 0;
                        isCollapsed = false;

                        // 设置5秒后自动收回
                        initialShowTimer = new Timer { Interval = InitialShowDuration };
                        initialShowTimer.Tick += (sender, args) => {
                            initialShowTimer.Stop();
                            initialShowTimer.Dispose();
                            this.CollapseToolbar();
                        };
                        initialShowTimer.Start();
                    }
                    else
                    {
                        // 非第一次显示时直接设为收起状态
                        this.Height = CollapsedHeight;
                        // Collapsed state: 70 pixels hidden, leaving only the 10-pixel strip.
                        contentOffset = NormalHeight - CollapsedHeight;
                        isCollapsed = true;
                    }
                }
                else
                {
                    this.Height = NormalHeight;
                    contentOffset = 0;
                    isCollapsed = false;
                }

                UpdateRegion();
                // Applies the chosen offset to the content panel so it matches the window height
                // set above.
                foreach (Control ctrl in this.Controls)
                {
                    ctrl.Top = -contentOffset;
                }
            }
        };
    }
    #endregion

    #region Initialization
    /// <summary>
    /// Draws the image onto a new 32×32 bitmap with bicubic interpolation. The caller owns the
    /// returned Bitmap.
    /// </summary>
    private Image ResizeIcon(Image originalIcon)
    {
        Bitmap resizedIcon = new Bitmap(IconSize, IconSize);
        using (Graphics g = Graphics.FromImage(resizedIcon))
        {
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.DrawImage(originalIcon, 0, 0, IconSize, IconSize);
        }
        return resizedIcon;
    }

    /// <summary>
    /// Builds the five buttons in equal 20% columns of a TableLayoutPanel that fills the form. The
    /// form-level handlers are wired before the hover handlers are attached recursively, so the
    /// nested buttons inside the panel are reached too.
    /// </summary>
    private void InitializeControls()
    {
        Image markIcon = ResizeIcon(Galvivel.Windows.UICommon.Properties.Resources.lrtc_mark_enabled);
        Image startShareIcon = ResizeIcon(Galvivel.Windows.UICommon.Properties.Resources.lrtc_start_share);
        Image stopShareIcon = ResizeIcon(Galvivel.Windows.UICommon.Properties.Resources.lrtc_stop_share);
        Image cameraDisabledIcon = ResizeIcon(Galvivel.Windows.UICommon.Properties.Resources.lrtc_camera_disabled);
        Image cameraEnabledIcon = ResizeIcon(Galvivel.Windows.UICommon.Properties.Resources.lrtc_camera_enabled);
        Image micDisabledIcon = ResizeIcon(Galvivel.Windows.UICommon.Properties.Resources.lrtc_mic_disabled);
        Image micEnabledIcon = ResizeIcon(Galvivel.Windows.UICommon.Properties.Resources.lrtc_mic_enabled);

        btnMark = CreateIconButton("标注", markIcon);
        btnStartShare = CreateIconButton("新共享", startShareIcon);
        btnStopShare = CreateIconButton("停止共享", stopShareIcon);
        btnCamera = CreateIconButton("打开摄像头", cameraDisabledIcon);
        btnMicrophone = CreateIconButton("打开麦克风", micDisabledIcon);

        btnMark.Click += (s, e) => MessageBox.Show("标注功能被点击");
        btnStartShare.Click += (s, e) => MessageBox.Show("新共享功能被点击");
        // The stop-share button closes the form, which triggers the timer cleanup in
        // OnFormClosing.
        btnStopShare.Click += (s, e) => this.Close();
        btnCamera.Click += BtnCamera_Click;
        btnMicrophone.Click += BtnMicrophone_Click;

        TableLayoutPanel mainPanel = new TableLayoutPanel
        {
            Dock = DockStyle.Fill,
            RowCount = 1,
            ColumnCount = 5,
            BorderStyle = BorderStyle.None,
            BackColor = Color.Transparent,
            CellBorderStyle = TableLayoutPanelCellBorderStyle.None
        };

        mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
        mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
        mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
        mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
        mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
        mainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));

        mainPanel.Controls.Add(btnMark, 0, 0);
        mainPanel.Controls.Add(btnStartShare, 1, 0);
        mainPanel.Controls.Add(btnStopShare, 2, 0);
        mainPanel.Controls.Add(btnCamera, 3, 0);
        mainPanel.Controls.Add(btnMicrophone, 4, 0);
        this.Controls.Add(mainPanel);

        this.MouseDown += new MouseEventHandler(ToolbarForm_MouseDown);
        this.MouseMove += new MouseEventHandler(ToolbarForm_MouseMove);
        this.MouseUp += new MouseEventHandler(ToolbarForm_MouseUp);
        this.MouseEnter += new EventHandler(ToolbarForm_MouseEnter);
        this.MouseLeave += new EventHandler(ToolbarForm_MouseLeave);
        AttachMouseEventsToAllControls(this);
    }

/// <summary>
/// Creates a flat button with the icon above the label. The Tag also holds the icon that is
/// currently shown. Hover, press and release set the background to 60 or 80 grey, and leaving
/// clears it; DoubleBufferedButton paints that colour itself.
/// </summary>
private DoubleBufferedButton CreateIconButton(string text, Image icon)
{
    DoubleBufferedButton button = new DoubleBufferedButton
    {
        Dock = DockStyle.Fill,
        BackColor = Color.Transparent,
        ForeColor = Color.White,
        Text = text,
        Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular),
        Margin = new Padding(1, 8, 1, 1),
        TextAlign = ContentAlignment.BottomCenter,
        ImageAlign = ContentAlignment.TopCenter,
        TextImageRelation = TextImageRelation.ImageAboveText,
        TabStop = false
        
    };

    button.Image = icon;
    button.ImageAlign = ContentAlignment.TopCenter;
    button.TextImageRelation = TextImageRelation.ImageAboveText;
    button.Tag = icon;

    button.MouseEnter += (sender, e) => { button.BackColor = Color.FromArgb(60, 60, 60); };
    button.MouseLeave += (sender, e) => { button.BackColor = Color.Transparent; };
    button.MouseDown += (sender, e) => { button.BackColor = Color.FromArgb(80, 80, 80); };
    button.MouseUp += (sender, e) => { button.BackColor = Color.FromArgb(60, 60, 60); };

    return button;
}

    /// <summary>
    /// Flips the camera flag and builds fresh resized icons on each click. It then swaps the image,
    /// tag and label to match the new state and reports the state in a message box.
    /// </summary>
    private void BtnCamera_Click(object sender, EventArgs e)
    {
        isCameraEnabled = !isCameraEnabled;
        Image cameraDisabledIcon = ResizeIcon(Galvivel.Windows.UICommon.Properties.Resources.lrtc_camera_disabled);
        Image cameraEnabledIcon = ResizeIcon(Galvivel.Windows.UICommon.Properties.Resources.lrtc_camera_enabled);

        if (isCameraEnabled)
        {
            btnCamera.Image = cameraEnabledIcon;
            btnCamera.Tag = cameraEnabledIcon;
            btnCamera.Text = "关闭摄像头";
        }
        else
        {
            btnCamera.Image = cameraDisabledIcon;
            btnCamera.Tag = cameraDisabledIcon;
            btnCamera.Text = "打开摄像头";
        }
        MessageBox.Show($"摄像头 {(isCameraEnabled ? "已启用" : "已禁用")}");
    }

    /// <summary>
    /// Same toggle pattern as the camera button, applied to the microphone flag, icon and label.
    /// </summary>
    private void BtnMicrophone_Click(object sender, EventArgs e)
    {
        isMicrophoneEnabled = !isMicrophoneEnabled;
        Image micDisabledIcon = ResizeIcon(Galvivel.Windows.UICommon.Properties.Resources.lrtc_mic_disabled);
        Image micEnabledIcon = ResizeIcon(Galvivel.Windows.UICommon.Properties.Resources.lrtc_mic_enabled);

        if (isMicrophoneEnabled)
        {
            btnMicrophone.Image = micEnabledIcon;
            btnMicrophone.Tag = micEnabledIcon;
            btnMicrophone.Text = "关闭麦克风";
        }
        else
        {
            btnMicrophone.Image = micDisabledIcon;
            btnMicrophone.Tag = micDisabledIcon;
            btnMicrophone.Text = "打开麦克风";
        }
        MessageBox.Show($"麦克风 {(isMicrophoneEnabled ? "已启用" : "已禁用")}");
    }

    /// <summary>
    /// Recursively forwards each descendant's MouseEnter and MouseLeave to the form's handlers.
    /// Without this, moving onto a button would count as leaving the form. Moving between buttons
    /// fires a leave and then an enter, and the enter stops any delay the leave started.
    /// </summary>
    private void AttachMouseEventsToAllControls(Control container)
    {
        foreach (Control ctrl in container.Controls)
        {
            ctrl.MouseEnter += (s, ev) => this.ToolbarForm_MouseEnter(s, ev);
            ctrl.MouseLeave += (s, ev) => this.ToolbarForm_MouseLeave(s, ev);
            AttachMouseEventsToAllControls(ctrl);
        }
    }

    private void InitializeTimers()
    {
        animationTimer = new Timer { Interval = AnimationInterval };
        animationTimer.Tick += AnimationTimer_Tick;

        // One-shot 500 ms delay. It collapses only if the pointer is still away, no drag is in
        // progress and auto-hide is on, then stops itself in every case.
        collapseDelayTimer = new Timer { Interval = 500 };
        collapseDelayTimer.Tick += (s, e) => {
            if (!isMouseOver && !isDragging && AutoHideEnabled)
            {
                CollapseToolbar();
            }
            collapseDelayTimer.Stop();
        };
    }
    #endregion

    #region Toolbar Logic
    private void ForceCollapse()
    {
        if (!AutoHideEnabled) return;
        this.Height = CollapsedHeight;
        this.Top = currentScreen.WorkingArea.Top + TopMargin;
        contentOffset = NormalHeight - CollapsedHeight;
        isCollapsed = true;

        foreach (Control ctrl in this.Controls)
        {
            ctrl.Top = -contentOffset;
        }

        UpdateRegion();
    }

    /// <summary>
    /// Clips the window to a rounded rectangle matching its current size. The native region handle
    /// is released once the managed Region has been built from it. The previous Region is disposed
    /// only after the new one has been assigned.
    /// </summary>
    private void UpdateRegion()
    {
        var hrgn = Galvivel.Windows.Common.WinApi.CreateRoundRectRgn(0, 0, this.Width, this.Height, 8, 8);
        var region = Region.FromHrgn(hrgn);
        region.ReleaseHrgn(hrgn);
        var oldRegion = this.Region;
        this.Region = region;
        oldRegion?.Dispose();
    }

    /// <summary>
    /// Cancels any pending collapse. It expands when the pointer is in the top 10 pixels or the bar
    /// is already expanded; in the second case ExpandToolbar does nothing.
    /// </summary>
    private void ToolbarForm_MouseEnter(object sender, EventArgs e)
    {
        isMouseOver = true;
        collapseDelayTimer.Stop();
        if (this.PointToClient(Cursor.Position).Y <= CollapsedHeight || !isCollapsed)
        {
            ExpandToolbar();
        }
    }

    /// <summary>
    /// Leaving for a point still inside the top strip (full width, 10 pixels high) does not count
    /// as leaving. Otherwise the bar is marked as not hovered and, if expanded, the collapse delay
    /// starts.
    /// </summary>
    private void ToolbarForm_MouseLeave(object sender, EventArgs e)
    {
        if (!AutoHideEnabled) return;
        Point clientPos = this.PointToClient(Cursor.Position);
        Rectangle bounds = new Rectangle(0, 0, this.Width, CollapsedHeight);
        if (!bounds.Contains(clientPos))
        {
            isMouseOver = false;
            if (!isCollapsed)
            {
                collapseDelayTimer.Start();
            }
        }
    }

    /// <summary>
    /// The isCollapsed flag is flipped at once, before the animation runs, so repeated calls while
    /// sliding do not restart it.
    /// </summary>
    private void ExpandToolbar()
    {
        if (isCollapsed)
        {
            isCollapsed = false;
            animationTimer.Tag = "expand";
            animationTimer.Start();
        }
    }

    /// <summary>
    /// Refuses to collapse while a drag is active or when auto-hide is off.
    /// </summary>
    private void CollapseToolbar()
    {
        if (!AutoHideEnabled) return;
        if (!isCollapsed && !isDragging)
        {
            isCollapsed = true;
            animationTimer.Tag = "collapse";
            animationTimer.Start();
        }
    }

    /// <summary>
    /// Steps contentOffset toward 0 or 70 by 3 and keeps Height = 80 - contentOffset. The region is
    /// refreshed on every tick, including the final one.
    /// </summary>
    private void AnimationTimer_Tick(object sender, EventArgs e)
    {
        string action = animationTimer.Tag as string;

        if (action == "expand")
        {
            if (contentOffset > 0)
            {
                // Example: 70 → 67 → … → 1, then Math.Max clamps -2 to 0, after which the next
                // tick takes the finishing branch.
                contentOffset = Math.Max(0, contentOffset - AnimationStep);
                this.Height = NormalHeight - contentOffset;
                var workingArea = currentScreen.WorkingArea;
                // Height is 80 - contentOffset here, so this sets Top to the working-area top + 2
                // - contentOffset.
                this.Top = workingArea.Top + TopMargin - (NormalHeight - this.Height);
                foreach (Control ctrl in this.Controls)
                {
                    ctrl.Top = -contentOffset;
                }
            }
            else
            {
                this.Height = NormalHeight;
                var workingArea = currentScreen.WorkingArea;
                this.Top = workingArea.Top + TopMargin;
                animationTimer.Stop();
            }
        }
        else if (action == "collapse")
        {
            if (contentOffset < NormalHeight - CollapsedHeight)
            {
                // Example: 0 → 3 → … → 69, then Math.Min clamps 72 to 70.
                contentOffset = Math.Min(NormalHeight - CollapsedHeight, contentOffset + AnimationStep);
                this.Height = NormalHeight - contentOffset;
                var workingArea = currentScreen.WorkingArea;
                this.Top = workingArea.Top + TopMargin - (NormalHeight - this.Height);
                foreach (Control ctrl in this.Controls)
                {
                    ctrl.Top = -contentOffset;
                }
            }
            else
            {
                this.Height = CollapsedHeight;
                var workingArea = currentScreen.WorkingArea;
                this.Top = workingArea.Top + TopMargin;
                animationTimer.Stop();
            }
        }
        UpdateRegion();
    }
    #endregion

    #region Dragging Logic
    private void ToolbarForm_MouseDown(object sender, MouseEventArgs e)
    {
        // A drag can only start from the top 10 pixels, the same strip that stays visible when
        // collapsed. Capture keeps mouse moves coming to the form while the pointer is outside it.
        if (e.Button == MouseButtons.Left && e.Y <= CollapsedHeight)
        {
            isDragging = true;
            dragStartPoint = new Point(e.X, e.Y);
            this.Capture = true;
        }
    }

    private void ToolbarForm_MouseMove(object sender, MouseEventArgs e)
    {
        if (isDragging)
        {
            // Moves the window by the pointer's offset from the grab point, which keeps the grab
            // point under the cursor.
            Point newPoint = this.Location;
            newPoint.X += (e.X - dragStartPoint.X);
            newPoint.Y += (e.Y - dragStartPoint.Y);

            // The screen is updated first, so the snapping that follows uses the monitor the bar
            // is now over.
            CheckScreenChange(ref newPoint);
            CheckScreenEdge(ref newPoint);

            this.Location = newPoint;
        }
    }

    private void ToolbarForm_MouseUp(object sender, EventArgs e)
    {
        if (isDragging)
        {
            isDragging = false;
            this.Capture = false;

            // Snaps once more on release, using the final position.
            Point newPoint = this.Location;
            CheckScreenEdge(ref newPoint);
            this.Location = newPoint;
        }
    }

    /// <summary>
    /// Switches currentScreen to the first screen whose working area contains the window's centre.
    /// If no screen contains it, the current one is kept.
    /// </summary>
    private void CheckScreenChange(ref Point location)
    {
        foreach (Screen screen in Screen.AllScreens)
        {
            if (screen.WorkingArea.Contains(new Point(location.X + this.Width / 2, location.Y + this.Height / 2)))
            {
                if (screen != currentScreen)
                {
                    currentScreen = screen;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Snapping follows a priority order: top first, then left, then right. For example, with Top =
    /// 0, a Y of 15 is within 20 of 2, so the bar moves to Y = 2 and is centred horizontally.
    /// Otherwise an X within 20 of the left or right edge is pulled flush to that edge.
    /// </summary>
    private void CheckScreenEdge(ref Point location)
    {
        if (Math.Abs(location.Y - (currentScreen.WorkingArea.Top + TopMargin)) < EdgeDetectionRange)
        {
            location.Y = currentScreen.WorkingArea.Top + TopMargin;
            location.X = currentScreen.WorkingArea.Left + (currentScreen.WorkingArea.Width - this.Width) / 2;
        }
        else if (Math.Abs(location.X - currentScreen.WorkingArea.Left) < EdgeDetectionRange)
        {
            location.X = currentScreen.WorkingArea.Left;
        }
        else if (Math.Abs(location.X + this.Width - currentScreen.WorkingArea.Right) < EdgeDetectionRange)
        {
            location.X = currentScreen.WorkingArea.Right - this.Width;
        }
    }
    #endregion

    #region Painting and Window Styling
    /// <summary>
    /// Draws a 1-pixel grey outline made of four corner arcs. While fully collapsed, it also draws
    /// a grey grip line at Y = 5 across the middle half of the strip; for a width of 400 that runs
    /// from 100 to 300.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        using (GraphicsPath path = new GraphicsPath())
        {
            path.AddArc(0, 0, CornerRadius, CornerRadius, 180, 90);
            path.AddArc(this.Width - CornerRadius, 0, CornerRadius, CornerRadius, 270, 90);
            path.AddArc(this.Width - CornerRadius, this.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
            path.AddArc(0, this.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
            path.CloseFigure();

            using (Pen borderPen = new Pen(Color.FromArgb(80, 80, 80), 1))
            {
                e.Graphics.DrawPath(borderPen, path);
            }
        }

        if (isCollapsed && this.Height <= CollapsedHeight)
        {
            int dashedLineY = 5;
            using (Pen dashedPen = new Pen(Color.Gray, 1))
            {
                e.Graphics.DrawLine(dashedPen, this.Width / 4, dashedLineY, this.Width * 3 / 4, dashedLineY);
            }
        }
    }

    /// <summary>
    /// Stops and disposes all three timers before the base closing logic, so no tick fires on a
    /// closing form.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        animationTimer?.Stop();
        animationTimer?.Dispose();
        collapseDelayTimer?.Stop();
        collapseDelayTimer?.Dispose();
        initialShowTimer?.Stop();
        initialShowTimer?.Dispose();
        base.OnFormClosing(e);
    }

    [System.Runtime.InteropServices.DllImport("Gdi32.dll")]
    private static extern IntPtr CreateRoundRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse);

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern bool SetLayeredWindowAttributes(IntPtr hwnd, uint crKey, byte bAlpha, uint dwFlags);

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams cp = base.CreateParams;
            cp.ExStyle |= 0x02000000; // WS_EX_COMPOSITED: reduces flickering
            return cp;
        }
    }
    #endregion

    #region Designer Code
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion
}

/// <summary>
/// Flat, double-buffered button that paints its own background. The flat-style hover and pressed
/// colours are transparent, so only BackColor, as set by its owner, shows.
/// </summary>
public class DoubleBufferedButton : Button
{
    public DoubleBufferedButton()
    {
        this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        this.FlatStyle = FlatStyle.Flat;

        // 设置按钮样式
        this.FlatAppearance.BorderSize = 0;
        this.FlatAppearance.BorderColor = Color.Black;
        this.FlatAppearance.MouseDownBackColor = Color.Transparent;
        this.FlatAppearance.MouseOverBackColor = Color.Transparent;
        this.FlatAppearance.CheckedBackColor = Color.Transparent;

        // 确保无蓝色选框
        this.BackColor = Color.Transparent;
        this.TabStop = false;
    }

    protected override void OnPaint(PaintEventArgs pevent)
    {
        base.OnPaint(pevent);
        if (this.Focused)
        {
            this.Invalidate();
        }
    }

    /// <summary>
    /// Always false, so no focus rectangle is drawn.
    /// </summary>
    protected override bool ShowFocusCues
    {
        get { return false; }
    }

    /// <summary>
    /// Skips the background fill entirely when BackColor is transparent, letting the parent show
    /// through. Any other colour fills the whole client rectangle.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs pevent)
    {
        if (this.BackColor != Color.Transparent)
        {
            using (SolidBrush brush = new SolidBrush(this.BackColor))
            {
                pevent.Graphics.FillRectangle(brush, this.ClientRectangle);
            }
        }
    }
}
}
