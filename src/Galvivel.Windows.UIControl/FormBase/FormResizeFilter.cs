using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galvivel.Windows.UIControl.FormBase
{
    /// <summary>
    /// 无边框窗体拖边缩放：在程序的消息循环里看鼠标消息，鼠标位于窗体边缘（即使在子控件上）时显示缩放光标，
    /// 按下左键后拖动改变窗体大小
    /// </summary>
    internal sealed class FormResizeFilter : IMessageFilter
    {
        #region 字段

        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;

        /// <summary>
        /// 边缘判定宽度（像素）
        /// </summary>
        private const int EdgeSize = 6;

        private readonly Form _form;
        private readonly Func<bool> _canResize;
        private AnchorStyles _edges = AnchorStyles.None;
        private Rectangle _startBounds;
        private Point _startCursor;

        #endregion

        #region 构造

        /// <summary>
        /// 创建缩放过滤器
        /// </summary>
        /// <param name="form">要缩放的窗体</param>
        /// <param name="canResize">当前是否允许缩放</param>
        public FormResizeFilter(Form form, Func<bool> canResize)
        {
            _form = form;
            _canResize = canResize;
        }

        #endregion

        #region 属性

        /// <summary>
        /// 是否正在拖边缩放
        /// </summary>
        public bool Resizing { get; private set; }

        #endregion

        #region 消息处理

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != WM_MOUSEMOVE && m.Msg != WM_LBUTTONDOWN && m.Msg != WM_LBUTTONUP)
            {
                return false;
            }
            if (Resizing)
            {
                return ContinueResize(m.Msg);
            }
            if (_form.IsDisposed || !_canResize() || !BelongsToForm(m.HWnd))
            {
                return false;
            }

            var edges = EdgesAt(_form.PointToClient(Cursor.Position));
            if (edges == AnchorStyles.None)
            {
                return false;
            }
            Cursor.Current = CursorFor(edges);
            if (m.Msg == WM_LBUTTONDOWN)
            {
                Resizing = true;
                _edges = edges;
                _startBounds = _form.Bounds;
                _startCursor = Cursor.Position;
                // 捕获鼠标，拖出窗体范围时仍能收到移动消息
                _form.Capture = true;
                return true;
            }
            return m.Msg == WM_MOUSEMOVE;
        }

        /// <summary>
        /// 缩放中：移动时改变大小，松开左键结束
        /// </summary>
        private bool ContinueResize(int msg)
        {
            if (msg == WM_LBUTTONUP || _form.IsDisposed)
            {
                Resizing = false;
                if (!_form.IsDisposed)
                {
                    _form.Capture = false;
                }
                return true;
            }
            if (msg != WM_MOUSEMOVE)
            {
                return true;
            }
            Cursor.Current = CursorFor(_edges);
            var dx = Cursor.Position.X - _startCursor.X;
            var dy = Cursor.Position.Y - _startCursor.Y;
            var min = _form.MinimumSize;
            var minWidth = Math.Max(min.Width, 120);
            var minHeight = Math.Max(min.Height, 60);
            var bounds = _startBounds;
            if ((_edges & AnchorStyles.Left) != 0)
            {
                var width = Math.Max(minWidth, _startBounds.Width - dx);
                bounds.X = _startBounds.Right - width;
                bounds.Width = width;
            }
            if ((_edges & AnchorStyles.Right) != 0)
            {
                bounds.Width = Math.Max(minWidth, _startBounds.Width + dx);
            }
            if ((_edges & AnchorStyles.Top) != 0)
            {
                var height = Math.Max(minHeight, _startBounds.Height - dy);
                bounds.Y = _startBounds.Bottom - height;
                bounds.Height = height;
            }
            if ((_edges & AnchorStyles.Bottom) != 0)
            {
                bounds.Height = Math.Max(minHeight, _startBounds.Height + dy);
            }
            _form.Bounds = bounds;
            return true;
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 消息所属的窗口是否为本窗体或其子控件
        /// </summary>
        private bool BelongsToForm(IntPtr hwnd)
        {
            var control = Control.FromHandle(hwnd);
            return control != null && (control == _form || control.FindForm() == _form);
        }

        /// <summary>
        /// 窗体坐标处于哪些边缘
        /// </summary>
        private AnchorStyles EdgesAt(Point point)
        {
            var size = _form.ClientSize;
            if (point.X < 0 || point.Y < 0 || point.X >= size.Width || point.Y >= size.Height)
            {
                return AnchorStyles.None;
            }
            var edges = AnchorStyles.None;
            if (point.X < EdgeSize) edges |= AnchorStyles.Left;
            if (point.X >= size.Width - EdgeSize) edges |= AnchorStyles.Right;
            if (point.Y < EdgeSize) edges |= AnchorStyles.Top;
            if (point.Y >= size.Height - EdgeSize) edges |= AnchorStyles.Bottom;
            return edges;
        }

        private static Cursor CursorFor(AnchorStyles edges)
        {
            var horizontal = (edges & (AnchorStyles.Left | AnchorStyles.Right)) != 0;
            var vertical = (edges & (AnchorStyles.Top | AnchorStyles.Bottom)) != 0;
            if (horizontal && vertical)
            {
                var nwse = edges == (AnchorStyles.Left | AnchorStyles.Top) || edges == (AnchorStyles.Right | AnchorStyles.Bottom);
                return nwse ? Cursors.SizeNWSE : Cursors.SizeNESW;
            }
            return horizontal ? Cursors.SizeWE : Cursors.SizeNS;
        }

        #endregion
    }
}
