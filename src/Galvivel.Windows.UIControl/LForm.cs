using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using Galvivel.Windows.UIControl.Common.FontManage;
using Galvivel.Windows.UIControl.Common.Helper;
using Galvivel.Windows.UIControl.FormBase;

namespace Galvivel.Windows.UIControl
{
    /// <summary>
    /// 窗体基类：无系统边框，自绘标题栏（背景色或背景图、图标、标题、用户名、退出登录及最小化/最大化/关闭按钮）和细边框；
    /// 拖动标题栏移动窗体，双击标题栏最大化，可圆角、可拖边缩放。
    /// 标题栏画在窗体客户区顶部 <see cref="TitleBarHeight"/> 像素内，内容控件自行避开这一区域。
    /// 若把 FormBorderStyle 改回系统边框，则只用系统标题栏，不再自绘。
    /// </summary>
    public class LForm : Form
    {
        #region 字段

        private const int ButtonWidth = 46;
        private const int MaxButtonHeight = 40;
        private const int CornerRadius = 8;
        private const int IconSize = 20;

        private readonly List<TitleBarButton> _buttons = new List<TitleBarButton>();
        private readonly FormResizeFilter _resizeFilter;

        private int _titleBarHeight = 40;
        private Image _titleBarBackgroundImage;
        private Color _titleBarBackgroundColor = Color.FromArgb(0, 120, 215);
        private Color _titleColor = Color.White;
        private Color _borderColor = Color.FromArgb(0, 120, 215);
        private Color _buttonColor = Color.White;
        private bool _roundCorners;
        private bool _sizable = true;
        private bool _showLogout;
        private string _userName;

        private bool _maximized;
        private Rectangle _restoreBounds;
        private bool _dragging;
        private Point _dragOffset;
        private TitleBarButton _pressedButton;

        #endregion

        #region 构造

        /// <summary>
        /// 创建窗体
        /// </summary>
        public LForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            // 窗体本身不开双缓冲：Mono 下双缓冲的窗体会丢掉圆角区域；子控件各自双缓冲
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            _resizeFilter = new FormResizeFilter(this, () => CanResize);
            UpdateButtons();
        }

        #endregion

        #region 属性

        /// <summary>
        /// 标题栏高度，0 表示不显示标题栏
        /// </summary>
        public int TitleBarHeight
        {
            get => _titleBarHeight;
            set { _titleBarHeight = Math.Max(0, value); UpdateButtons(); Invalidate(); }
        }

        /// <summary>
        /// 标题栏背景图（拉伸铺满标题栏）；设置后标题栏只显示图片和按钮，不再画图标和标题文字
        /// </summary>
        public Image TitleBarBackgroundImage
        {
            get => _titleBarBackgroundImage;
            set { _titleBarBackgroundImage = value; Invalidate(); }
        }

        /// <summary>
        /// 标题栏背景色
        /// </summary>
        public Color TitleBarBackgroundColor
        {
            get => _titleBarBackgroundColor;
            set { _titleBarBackgroundColor = value; Invalidate(); }
        }

        /// <summary>
        /// 标题文字颜色
        /// </summary>
        public Color TitleColor
        {
            get => _titleColor;
            set { _titleColor = value; Invalidate(); }
        }

        /// <summary>
        /// 窗体边框颜色，为空或透明时不画边框
        /// </summary>
        public Color BorderColor
        {
            get => _borderColor;
            set { _borderColor = value; Invalidate(); }
        }

        /// <summary>
        /// 标题栏按钮（最小化、最大化、关闭、退出登录）的颜色
        /// </summary>
        public Color ButtonColor
        {
            get => _buttonColor;
            set { _buttonColor = value; Invalidate(); }
        }

        /// <summary>
        /// 是否圆角（最大化时不圆角）
        /// </summary>
        public bool RoundCorners
        {
            get => _roundCorners;
            set { _roundCorners = value; UpdateRegion(); Invalidate(); }
        }

        /// <summary>
        /// 是否可改变大小：为 true 且允许最大化时，可拖边缩放、可最大化
        /// </summary>
        public bool Sizable
        {
            get => _sizable;
            set { _sizable = value; UpdateButtons(); Invalidate(); }
        }

        /// <summary>
        /// 是否在标题栏显示用户名和“退出登录”按钮（点击后关闭窗体，由窗体的关闭事件决定是否退出）
        /// </summary>
        public bool ShowLogout
        {
            get => _showLogout;
            set { _showLogout = value; UpdateButtons(); Invalidate(); }
        }

        /// <summary>
        /// 标题栏上显示的用户名
        /// </summary>
        public string UserName
        {
            get => _userName;
            set { _userName = value; Invalidate(); }
        }

        /// <summary>
        /// 是否自绘标题栏和边框（无系统边框时）
        /// </summary>
        private bool CustomFrame => FormBorderStyle == FormBorderStyle.None;

        /// <summary>
        /// 是否可最大化
        /// </summary>
        private bool CanMaximize => CustomFrame && _sizable && MaximizeBox;

        /// <summary>
        /// 是否处于最大化（标题栏按钮或双击标题栏最大化，或 WindowState 为最大化）
        /// </summary>
        private bool IsMaximized => _maximized || WindowState == FormWindowState.Maximized;

        /// <summary>
        /// 当前是否可拖边缩放
        /// </summary>
        private bool CanResize => CanMaximize && WindowState == FormWindowState.Normal && !_maximized && !_dragging;

        /// <summary>
        /// 标题栏中放图标、标题和按钮的那一行的高度
        /// </summary>
        private int CaptionHeight => Math.Min(_titleBarHeight, MaxButtonHeight);

        /// <summary>
        /// 标题栏文字字体
        /// </summary>
        private static Font CaptionFont => FontManager.GetFont(14F, FontStyle.Regular);

        #endregion

        #region 窗口状态

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Application.AddMessageFilter(_resizeFilter);
            UpdateButtons();
            UpdateRegion();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdateRegion();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            Application.RemoveMessageFilter(_resizeFilter);
            base.OnHandleDestroyed(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateButtons();
            UpdateRegion();
            Invalidate();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate(new Rectangle(0, 0, Width, _titleBarHeight));
        }

        protected override void OnStyleChanged(EventArgs e)
        {
            base.OnStyleChanged(e);
            UpdateButtons();
            UpdateRegion();
        }

        /// <summary>
        /// 最大化与还原：最大化时占满所在屏幕的工作区（不盖住任务栏），还原时回到原来的位置和大小。
        /// 由窗体自己改位置大小，不依赖窗口管理器
        /// </summary>
        private void ToggleMaximize()
        {
            if (WindowState == FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Normal;
                return;
            }
            if (_maximized)
            {
                _maximized = false;
                Bounds = _restoreBounds;
            }
            else
            {
                _restoreBounds = Bounds;
                _maximized = true;
                Bounds = Screen.FromControl(this).WorkingArea;
            }
            UpdateRegion();
            Invalidate();
        }

        /// <summary>
        /// 圆角时用圆角路径作为窗体区域（最大化或有系统边框时取消）
        /// </summary>
        private void UpdateRegion()
        {
            if (!IsHandleCreated)
            {
                return;
            }
            var old = Region;
            if (_roundCorners && CustomFrame && !IsMaximized && Width > 0 && Height > 0)
            {
                using (var path = DrawHelper.CreateRoundedRectangle(new RectangleF(0, 0, Width, Height), CornerRadius))
                {
                    Region = new Region(path);
                }
            }
            else if (old != null)
            {
                Region = null;
            }
            else
            {
                return;
            }
            old?.Dispose();
        }

        #endregion

        #region 标题栏按钮

        /// <summary>
        /// 按当前设置重新排列标题栏按钮（从右往左：关闭、最大化、最小化、退出登录）
        /// </summary>
        private void UpdateButtons()
        {
            _buttons.Clear();
            if (!CustomFrame || _titleBarHeight <= 0)
            {
                return;
            }
            var right = Width;
            var height = CaptionHeight;
            if (ControlBox)
            {
                right = AddButton(TitleBarButtonKind.Close, right, ButtonWidth, height);
                if (CanMaximize)
                {
                    right = AddButton(TitleBarButtonKind.Maximize, right, ButtonWidth, height);
                }
                if (MinimizeBox)
                {
                    right = AddButton(TitleBarButtonKind.Minimize, right, ButtonWidth, height);
                }
            }
            if (_showLogout)
            {
                AddButton(TitleBarButtonKind.Logout, right, TextRenderer.MeasureText("退出登录", CaptionFont).Width + 20, height);
            }
        }

        private int AddButton(TitleBarButtonKind kind, int right, int width, int height)
        {
            _buttons.Add(new TitleBarButton(kind) { Bounds = new Rectangle(right - width, 0, width, height) });
            return right - width;
        }

        private TitleBarButton ButtonAt(Point point)
        {
            return _buttons.FirstOrDefault(b => b.Bounds.Contains(point));
        }

        private void PerformButton(TitleBarButtonKind kind)
        {
            switch (kind)
            {
                case TitleBarButtonKind.Close:
                case TitleBarButtonKind.Logout:
                    Close();
                    break;
                case TitleBarButtonKind.Maximize:
                    ToggleMaximize();
                    break;
                case TitleBarButtonKind.Minimize:
                    WindowState = FormWindowState.Minimized;
                    break;
            }
        }

        #endregion

        #region 鼠标

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!CustomFrame || e.Button != MouseButtons.Left)
            {
                return;
            }
            var button = ButtonAt(e.Location);
            if (button != null)
            {
                _pressedButton = button;
                button.Pressed = true;
                Invalidate(button.Bounds);
                return;
            }
            if (e.Y >= _titleBarHeight)
            {
                return;
            }
            if (e.Clicks >= 2)
            {
                if (CanMaximize)
                {
                    ToggleMaximize();
                }
                return;
            }
            if (WindowState == FormWindowState.Normal && !_maximized)
            {
                _dragging = true;
                _dragOffset = new Point(Cursor.Position.X - Left, Cursor.Position.Y - Top);
                Capture = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragging)
            {
                Location = new Point(Cursor.Position.X - _dragOffset.X, Cursor.Position.Y - _dragOffset.Y);
                return;
            }
            UpdateHover(e.Location);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_dragging)
            {
                _dragging = false;
                Capture = false;
            }
            var pressed = _pressedButton;
            if (pressed == null)
            {
                return;
            }
            _pressedButton = null;
            pressed.Pressed = false;
            Invalidate(pressed.Bounds);
            if (pressed.Bounds.Contains(e.Location))
            {
                PerformButton(pressed.Kind);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            UpdateHover(new Point(-1, -1));
        }

        private void UpdateHover(Point point)
        {
            foreach (var button in _buttons)
            {
                var hover = button.Bounds.Contains(point);
                if (button.Hover != hover)
                {
                    button.Hover = hover;
                    Invalidate(button.Bounds);
                }
            }
        }

        #endregion

        #region 绘制

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!CustomFrame)
            {
                return;
            }
            var g = e.Graphics;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            if (_titleBarHeight > 0)
            {
                PaintTitleBar(g);
            }
            PaintBorder(g);
        }

        /// <summary>
        /// 标题栏：背景、图标、标题、用户名和按钮
        /// </summary>
        private void PaintTitleBar(Graphics g)
        {
            var bar = new Rectangle(0, 0, Width, _titleBarHeight);
            if (_titleBarBackgroundImage != null)
            {
                g.DrawImage(_titleBarBackgroundImage, bar);
            }
            else
            {
                using (var brush = new SolidBrush(_titleBarBackgroundColor))
                {
                    g.FillRectangle(brush, bar);
                }

                var left = 12;
                var caption = CaptionHeight;
                if (ShowIcon && Icon != null && caption >= IconSize)
                {
                    g.DrawIcon(Icon, new Rectangle(left, (caption - IconSize) / 2, IconSize, IconSize));
                    left += IconSize + 8;
                }
                var buttonsLeft = _buttons.Count > 0 ? _buttons.Min(b => b.Bounds.Left) : Width;
                if (_showLogout && !string.IsNullOrEmpty(_userName))
                {
                    var nameWidth = TextRenderer.MeasureText(_userName, CaptionFont).Width + 8;
                    var nameBounds = new Rectangle(buttonsLeft - nameWidth, 0, nameWidth, caption);
                    TextRenderer.DrawText(g, _userName, CaptionFont, nameBounds, _titleColor,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.Right | TextFormatFlags.NoPrefix);
                    buttonsLeft = nameBounds.Left;
                }
                if (!string.IsNullOrEmpty(Text))
                {
                    var titleBounds = new Rectangle(left, 0, Math.Max(0, buttonsLeft - left - 8), caption);
                    TextRenderer.DrawText(g, Text, CaptionFont, titleBounds, _titleColor,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis);
                }
            }

            var maximized = IsMaximized;
            foreach (var button in _buttons)
            {
                button.Draw(g, _buttonColor, CaptionFont, maximized);
            }
        }

        /// <summary>
        /// 细边框（圆角时沿圆角画）
        /// </summary>
        private void PaintBorder(Graphics g)
        {
            if (!DrawHelper.IsVisible(_borderColor) || IsMaximized)
            {
                return;
            }
            using (var pen = new Pen(_borderColor, 1F))
            {
                if (_roundCorners)
                {
                    var smoothing = g.SmoothingMode;
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    using (var path = DrawHelper.CreateRoundedRectangle(new RectangleF(0.5F, 0.5F, Width - 1.5F, Height - 1.5F), CornerRadius))
                    {
                        g.DrawPath(pen, path);
                    }
                    g.SmoothingMode = smoothing;
                }
                else
                {
                    g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }
        }

        #endregion
    }
}
