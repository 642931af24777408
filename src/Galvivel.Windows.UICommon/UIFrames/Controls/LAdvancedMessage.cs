/*
 * A WinForms user control that shows a message with an icon in one of three layouts chosen by
 * DisplayStyle: a full-fill cover, a centred rounded panel at 80% of the parent's size, or a
 * 60-pixel bottom banner whose label scrolls left on a timer. Setting DisplayStyle, MsgType or
 * TypeCode rebuilds the layout through UpdateLayout, which detaches the shared icon and text box
 * and re-adds them for the current style. TypeCode also picks MsgType, and through it the icon,
 * plus the border colour from its first letter. ShowMessage and HideMessage toggle visibility,
 * z-order and the scroll timer, while parent resize events keep the banner pinned to the parent's
 * bottom edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Galvivel.Windows.UICommon.UIFrames.Controls
{
    public class LAdvancedMessage : UserControl
    {
        private DisplayStyleType _displayStyle;
        private string _messageText = "";
        /// <summary>
        /// Used for both the rounded panel outline and the banner's top line; it is replaced each
        /// time TypeCode is set.
        /// </summary>
        private Color _borderColor = Color.White; // 默认白色
        /// <summary>
        /// Shared by the scrolling label and replaced by TextSize; the starting size of 19 is the
        /// same value TextSize gives for "3".
        /// </summary>
        private Font _font = new Font("宋体", 19);

        //声明元素
        private PictureBox iconPictureBox;
        private TextBox contentTextBox;
        private Panel roundedPanel;
        private Panel bottomPanel;

        private MsgType _msgType;//消息类型
        /// <summary>
        /// Holds the raw string last given to TextSize; the initial "3" agrees with the initial
        /// 19-point font without the setter having run.
        /// </summary>
        private string _textSize = "3";
        private string _typeCode ="";
        /// <summary>
        /// Stays false until the end of the constructor, so UpdateLayout returns early for any call
        /// made before then, including the one in the constructor itself.
        /// </summary>
        private bool _isInitialized = false;

        private System.ComponentModel.IContainer components;

        public LAdvancedMessage()
        {
            // With these styles the control paints itself, buffered, in one pass; OnPaint draws
            // the banner's top line on top of that.
            this.SetStyle(ControlStyles.UserPaint |
                         ControlStyles.AllPaintingInWmPaint |
                         ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();
            InitializeComponents();
            UpdateLayout();
          
           _isInitialized = true;
           // The control stays hidden until ShowMessage is called.
           this.Visible = false; // 初始隐藏
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        // 控件初始化
        private void InitializeComponents()
        {
            // 初始化公共元素
            iconPictureBox = new PictureBox
            {
                SizeMode = PictureBoxSizeMode.Zoom,
                Size = new Size(32, 32), // 默认大小
                Location = new Point(10, 10),
                Visible = true
            };

            // Read-only, multiline and borderless, so it reads as plain text. Its BackColor is
            // copied once here and kept in step afterwards by OnBackColorChanged.
            contentTextBox = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                BorderStyle = BorderStyle.None,
                BackColor = this.BackColor,
                ScrollBars = ScrollBars.Vertical,
                Visible = true
            };

            // 初始化圆角面板组件
            roundedPanel = new Panel
            {
                BackColor = this.BackColor,
                Visible = false,
                AutoScroll = true
            };
            // On every paint the handler both clips the panel to the rounded shape and draws its
            // border.
            roundedPanel.Paint += RoundedPanel_Paint;

            // 初始化底楞通知栏组件
            bottomPanel = new Panel
            {
                BackColor = this.BackColor,
                Height = 60,
                Visible = false,
                AutoScroll = true,
                Dock = DockStyle.Bottom
            };

            // 添加初始化
            bottomPanel = new Panel
            {
                BackColor = this.BackColor,
                Height = 60,
                Visible = false,
                AutoScroll = true,
                Dock = DockStyle.Bottom
            };

            // AutoSize makes the label's Width follow the text length, which ScrollTimer_Tick uses
            // to tell when the text has scrolled out of view.
            scrollingLabel = new Label
            {
                AutoSize = true,
                TextAlign = ContentAlignment.MiddleLeft,
                BackColor = Color.Transparent,
                ForeColor = this.ForeColor,
                Font = _font
            };

            // 初始化滚动定时器
            scrollTimer = new Timer
            {
                Interval = 20
            };
            // A 20 ms interval with a 4-pixel step per tick moves the text about 200 pixels per
            // second.
            scrollTimer.Tick += ScrollTimer_Tick;

            // Only the two panels are attached here; the Setup methods attach the icon and the
            // text box later.
            this.Controls.Add(roundedPanel);
            this.Controls.Add(bottomPanel);
        }

        // 公共方法：显示消息并确保自身在父容器最前
        public void ShowMessage(bool autoBringToFront = true)
        {
            // 检查是否有父容器
            if (this.Parent != null & autoBringToFront)
            {
                // 将自己移到父容器子控件列表的开头（最前端）
                this.Parent.Controls.SetChildIndex(this, 0);
            }

            // 显示自己
            this.Visible = true;
            // 确保滚动条正常工作
            if (this._displayStyle == DisplayStyleType.Toast && this.scrollTimer != null)
            {
                // For the banner style the timer is restarted on each show, after HideMessage has
                // stopped it.
                scrollTimer.Start();
            }
            // 确保样式已应用
            this.UpdateLayout();

            // 强制刷新确保立即显示
            Refresh();
        }
        // 公共方法：隐藏消息并移到其他控件后面
        public void HideMessage(bool keepInParent = true)
        {
            // 确保在UI线程执行
            if (InvokeRequired)
            {
                // Invoke blocks until the same call has run on the UI thread; the early return
                // keeps the body from also running on the calling thread.
                Invoke(new Action(() => HideMessage(keepInParent)));
                return;
            }

            // 1. 隐藏自己
            Visible = false;

            // 2. 停止任何动画或定时器
            if (scrollTimer != null)
            {
                scrollTimer.Stop();
            }

            // 3. 可选：从父容器移除（如果需要）
            if (!keepInParent && Parent != null)
            {
                // Removing the control from its parent also raises OnParentChanged.
                Parent.Controls.Remove(this);
            }
        }


        // 更新布局和样式
        private void UpdateLayout()
        {
            if (!_isInitialized)
            {
                return;
            }
            SuspendLayout();

            // 清除所有动态添加的控件
            roundedPanel.Visible = false;
            bottomPanel.Visible = false;

            // A control can have only one parent, so the icon and text box are first detached from
            // whichever container the previous style used. The Setup method chosen below then adds
            // them again.
            roundedPanel.Controls.Clear();
            bottomPanel.Controls.Clear();
            Controls.Remove(iconPictureBox);
            Controls.Remove(contentTextBox);

            // 根据显示样式设置控件
            switch (_displayStyle)
            {
                // Screen: the control fills its parent and holds the icon and text box directly.
                case DisplayStyleType.Screen:
                    SetupFullCover();
                    break;

                // Dialog: the content sits inside the centred rounded panel.
                case DisplayStyleType.Dialog:
                    SetupRoundedPanel();
                    break;

                // Toast: a 60-pixel banner along the parent's bottom edge with scrolling text.
                case DisplayStyleType.Toast:
                    SetupBottomBanner();
                    // 如果有父容器，立即调整位置
                    if (Parent != null)
                    {
                        UpdateBottomBannerPosition();
                    }
                    break;
            }

            ResumeLayout(true);
            Invalidate();
        }

        // 重写Dispose方法
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is not in the components container, so it is disposed here by hand.
                scrollTimer?.Dispose();
            }
            base.Dispose(disposing);
        }
        
        // 全屏遮罩样式
        private void SetupFullCover()
        {
            // Filling the parent sets the size. The text box at x = 50 with width Width - 60
            // leaves a 10-pixel right margin, and its four-side anchor lets it follow later
            // resizes.
            Dock = DockStyle.Fill;
            // 图标在左边
            iconPictureBox.Location = new Point(10, 10);   

            // 消息在右边，向右偏移60px
            contentTextBox.Location = new Point(50, 10);
            contentTextBox.Size = new Size(Width - 60, Height - 20);
            contentTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom |
                                  AnchorStyles.Left | AnchorStyles.Right;

            Controls.Add(iconPictureBox);
            Controls.Add(contentTextBox);
        }
        // 圆角面板样式
        private void SetupRoundedPanel()
        {
            // Takes the parent's size, or keeps its own if there is no parent. Example: a 1000x600
            // parent gives an 800x480 panel at (100, 60) and a 740x440 text box inside it.
            Dock = DockStyle.None;
            // 填满父容器
            Size = Parent?.Size ?? Size;

            // 设置圆角面板大小
            roundedPanel.Size = new Size((int)(Width * 0.8), (int)(Height * 0.8));
            roundedPanel.Location = new Point(
                (Width - roundedPanel.Width) / 2,
                (Height - roundedPanel.Height) / 2);
            roundedPanel.Visible = true;

            // 图标在左边
            iconPictureBox.Location = new Point(10, 10);

            contentTextBox.Size = new Size(roundedPanel.Width - 60, roundedPanel.Height - 40);
            contentTextBox.Location = new Point(50, 10);

            roundedPanel.Controls.Add(iconPictureBox);
            roundedPanel.Controls.Add(contentTextBox);
            // 确保面板在最前
            roundedPanel.BringToFront();
        }
        // 标题栏样
        private void SetupBottomBanner()
        {
            // Stops any running scroll and rewinds its position before the banner is rebuilt; the
            // timer is started again at the end of this method.
            scrollTimer?.Stop();
            scrollPosition = 0;

            Dock = DockStyle.None;
            Height = 60;
            // 设置底部通知栏大小
            bottomPanel.Visible = true;

            bottomPanel.Controls.Clear();

            // 创建带内部填充的面板
            var contentPanel = new Panel
            {
                Size = new Size(60, 60),
                Location = new Point(0, 0),
                BackColor = this.BackColor, // 关键：设置背景色
                Controls = { iconPictureBox },
                Padding = new Padding(10, 10, 10, 10)
            };

            // 设置图标大小
            iconPictureBox.Size = new Size(40, 40);
            iconPictureBox.BackColor = this.BackColor;
            // The 60x60 holder with 10-pixel padding takes the icon through its initializer, so
            // the 40x40 icon sits in the banner's left square.
            bottomPanel.Controls.Add(contentPanel);

            // 如果有父容器，立即调整位置和宽度
            if (Parent != null)
            {
                UpdateBottomBannerPosition();
            }

            bottomPanel.AutoScroll = false;
            bottomPanel.Controls.Add(scrollingLabel);
            // 确保底部面板填满整个控件宽度
            bottomPanel.Dock = DockStyle.None;
            bottomPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            // The banner is as wide as the control and 60 pixels high. Since Height was set to 60,
            // the location below comes out as y = 0.
            bottomPanel.Size = new Size(Width, 60);
            bottomPanel.Location = new Point(0, Height - 60);
            // 设置滚动标签
            scrollingLabel.Location = new Point(bottomPanel.Width - 50, 10);
            scrollTimer.Start();
        }
        // 超长文本滚动效果
        private int scrollPosition;
        private Label scrollingLabel;
        private Timer scrollTimer;
        /// <summary>
        /// Each tick moves the label 4 pixels left and wraps it once its right edge passes x = 100.
        /// Example: with an 800-pixel banner and a 300-pixel label, at scrollPosition -202 the
        /// right edge is at 98, so scrollPosition is reset to 750.
        /// </summary>
        private void ScrollTimer_Tick(object sender, EventArgs e)
        {
            if (!DesignMode && _displayStyle == DisplayStyleType.Toast)
            {
                // 向左滚动
                scrollPosition = scrollPosition - 4;
                scrollingLabel.Location = new Point(scrollPosition, scrollingLabel.Top);

                // 当文字完全滚出视图时重置位置
                if (scrollPosition + scrollingLabel.Width < 100) //100是面板宽度(60)+右边距(40)
                    scrollPosition = bottomPanel.Width - 50;
            }
        }

        // 添加ParentChanged事件处理
        protected override void OnParentChanged(EventArgs e)
        {
            // Removing the handler before adding it keeps at most one subscription on the current
            // parent, even if this runs more than once for the same parent.
            base.OnParentChanged(e);
            // 移除之前可能注册的事件处理器（避免重复添加）
            if (Parent != null)
                Parent.SizeChanged -= ParentSizeChangedHandler;
            if (Parent != null)
            {
                // 注册新的事件处理器
                Parent.SizeChanged += ParentSizeChangedHandler;
                // 立即更新位置
                UpdateBottomBannerPosition();
            }
        }
        // 公共事件处理器方法
        private void ParentSizeChangedHandler(object sender, EventArgs e)
        {
            UpdateBottomBannerPosition();
        }

        //圆角框绘制事件处理
        private void RoundedPanel_Paint(object sender, PaintEventArgs e)
        {
            // The radius of 15 is used as the size of each corner arc's bounding box, so the
            // visible corner radius is half of it.
            using (GraphicsPath path = CreateRoundedRectangle(roundedPanel.ClientRectangle, 15))
            using (Pen pen = new Pen(_borderColor, 2)) // 使用当前边框色
            {
                // Setting Region clips the panel's corners, so anything outside the rounded path
                // is not shown.
                roundedPanel.Region = new Region(path);
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                e.Graphics.DrawPath(pen, path);
            }
        }
        
        // 更新底部警告条位置
        private void UpdateBottomBannerPosition()
        {
            // Only the banner style follows the parent; for the other styles this does nothing.
            if (Parent == null || _displayStyle != DisplayStyleType.Toast)
                return;
            // 设置宽度为父容器宽度
            Width = Parent.Width;
            // Pins the banner to the bottom: a 600-pixel-high parent with the 60-pixel banner
            // gives y = 540.
            Location = new Point(0, Parent.Height - Height);
            // 确保在最上层
            BringToFront();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_displayStyle == DisplayStyleType.Toast)
            {
                // 绘制3D边框（标题栏）
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                // 使用边框色和立体效果
                using (Pen pen = new Pen(ControlPaint.Dark(_borderColor, 0.2f), 6))
                {
                    // A 6-pixel pen centred on y = 3 paints a band from y = 0 to y = 6 across the
                    // top, in the border colour darkened by 0.2.
                    e.Graphics.DrawLine(pen, 0, 3, Width, 3);
                }
            }
        }

        // 创建圆角矩形路径
        private GraphicsPath CreateRoundedRectangle(Rectangle rect, int radius)
        {
            GraphicsPath path = new GraphicsPath();
            // The four arcs run clockwise from the top-left corner; each AddArc joins to the
            // previous end with a straight side, and CloseFigure adds the final left side.
            path.AddArc(rect.X, rect.Y, radius, radius, 180, 90);
            path.AddArc(rect.Right - radius, rect.Y, radius, radius, 270, 90);
            path.AddArc(rect.Right - radius, rect.Bottom - radius, radius, radius, 0, 90);
            path.AddArc(rect.X, rect.Bottom - radius, radius, radius, 90, 90);
            path.CloseFigure();
            return path;
        }
        

        #region 公开属性
        // 显示样式属性
        public DisplayStyleType DisplayStyle
        {
            get => _displayStyle;
            set
            {
                _displayStyle = value;
                // Every change of style rebuilds the children for the new layout.
                UpdateLayout();
                Invalidate(); // 强制重绘
            }
        }
       
        //消息类型属性
        public MsgType MsgType 
        {
            get => _msgType;
            set
            {
                _msgType = value;

                // Only ALT and MSG have their own images; every other value falls through to the
                // wrn image.
                if (_msgType == MsgType.ALT)
                {
                    iconPictureBox.Image = Properties.Resources.alt; // 预警图标
                }
                else if ( _msgType == MsgType.MSG)
                {
                    iconPictureBox.Image = Properties.Resources.msg; // 消息图标
                }
                else
                {
                    iconPictureBox.Image = Properties.Resources.wrn; // 其他类型使用警告图标
                }
                UpdateLayout();
            }
        }
        //失败类型大类
        public string TypeCode
        {
            get => _typeCode;
            set
            {
                //首字母判断
                _typeCode = value;
                //默认color是预警
                string hexBorderColor = "#1e9db6";
                // Only the first character counts, and the match is case-sensitive. W, A and M
                // each set a type and colour; any other letter gives ALT with the default colour,
                // which has the same string as A. A null or empty code leaves MsgType unchanged
                // but still resets the colour to the default.
                if (!string.IsNullOrEmpty(value))
                {
                    string firstChar = value.Substring(0, 1);
                    switch (firstChar)
                    {
                        case "W":
                            this.MsgType = MsgType.WRN;
                            hexBorderColor = "#1677e1";
                            break;
                        case "A":
                            this.MsgType = MsgType.ALT;
                            hexBorderColor = "#1e9db6";
                            break;
                        case "M":
                            this.MsgType = MsgType.MSG;
                            hexBorderColor = "#7eb813";
                            break;
                        default:
                            this.MsgType = MsgType.ALT;
                            break;
                    }
                }
                // FromHtml reads the '#rrggbb' form used by the strings above.
                _borderColor = ColorTranslator.FromHtml(hexBorderColor);
                // When a letter is matched, the MsgType setter has already run UpdateLayout once,
                // so the layout is rebuilt twice.
                UpdateLayout();
            }
        }
        // 消息文本属性
        public string MessageText
        {
            get => _messageText;
            set
            {
                _messageText = value;
                // Both targets are checked for null; the label receives the text too, so the
                // banner scrolls the same message.
                if (contentTextBox != null)
                    contentTextBox.Text = value;
                if (scrollingLabel != null)
                    scrollingLabel.Text = value;
            }
        }
 
        //文字大小属性
        public string TextSize
        {
            get => _textSize;
            set
            {
                _textSize = value;
                int fontSize;
                // Maps "1" to "5" to 15 to 23 points in steps of 2, so "4" gives 21. Any other
                // string, including null, falls back to 19.
                switch (_textSize)
                {
                    case "1":
                        fontSize = 15;
                        break;
                    case "2":
                        fontSize = 17;
                        break;
                    case "3":
                        fontSize = 19;
                        break;
                    case "4":
                        fontSize = 21;
                        break;
                    case "5":
                        fontSize = 23;
                        break;
                    default:
                        fontSize = 19;
                        break;
                }
                _font = new System.Drawing.Font("宋体", fontSize); // 更新字体
                // Only the fonts change here; the layout is not rebuilt, so sizes set by the Setup
                // methods stay as they are.
                scrollingLabel.Font = _font;
                contentTextBox.Font = _font;
            }
        }
        #endregion
        
        // 填充色需要与父原色一致
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // The child panels copied BackColor only when they were created, so each change is
            // pushed to them here. The banner's icon holder picks the new colour up only when
            // SetupBottomBanner runs again.
            contentTextBox.BackColor = this.BackColor;
            roundedPanel.BackColor = this.BackColor;
            bottomPanel.BackColor = this.BackColor;
        }
       
    }
}
