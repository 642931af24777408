using ManageLiteAV;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Common.Trtc
{
    /// <summary>
    /// 一路视频画面：本地画面交给 TRTC 预览，远端画面交给 TRTC 拉流显示
    /// </summary>
    public class TXLiteAVVideoView : Panel
    {
        /// <summary>
        /// Static list shared by every view, so RemoveAllRegEngine can reach every bound view. It
        /// is locked on each access.
        /// </summary>
        private static readonly List<TXLiteAVVideoView> RegViews = new List<TXLiteAVVideoView>();
        private string userId;
        private TRTCVideoStreamType streamType;
        private bool isLocal;
        private ITRTCCloud cloud;

        public TXLiteAVVideoView(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public TRTCVideoFillMode RenderMode { get; private set; }

        /// <summary>
        /// 绑定到某用户的某路画面
        /// </summary>
        public void RegEngine(string userId, TRTCVideoStreamType streamType, ITRTCCloud cloud, bool isLocal = false)
        {
            this.userId = userId;
            this.streamType = streamType;
            this.isLocal = isLocal;
            this.cloud = cloud;
            if (!isLocal)
            {
                // Reading Handle creates the window handle if it does not exist yet. TRTC renders
                // into that window.
                cloud.startRemoteView(userId, streamType, Handle);
            }
            else
            {
                cloud.startLocalPreview(Handle);
            }
            // Calling RegEngine again on a registered view adds a second entry. Each RemoveEngine
            // drops one.
            lock (RegViews) RegViews.Add(this);
            Invalidate();
        }

        /// <summary>
        /// 解除绑定
        /// </summary>
        public void RemoveEngine(ITRTCCloud cloud)
        {
            // A null userId means the view is unbound, so no stop call is made. It is still
            // removed from the list.
            if (!isLocal && userId != null)
            {
                cloud.stopRemoteView(userId, streamType);
            }
            else if (isLocal && userId != null)
            {
                cloud.stopLocalPreview();
            }
            lock (RegViews) RegViews.Remove(this);
            // Clearing userId stops the label from painting and makes a repeat call skip the SDK.
            userId = null;
        }

        public void SetRenderMode(TRTCVideoFillMode mode)
        {
            RenderMode = mode;
        }

        /// <summary>
        /// 解除全部画面的绑定（退出房间时）
        /// </summary>
        public static void RemoveAllRegEngine()
        {
            TXLiteAVVideoView[] views;
            // Snapshot taken because RemoveEngine locks and edits the list while the loop runs.
            lock (RegViews) views = RegViews.ToArray();
            foreach (var view in views)
            {
                // Each view is unbound with the cloud it was registered with.
                view.RemoveEngine(view.cloud);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (userId != null)
            {
                TextRenderer.DrawText(e.Graphics, $"{userId} ({(isLocal ? "本地" : "远端")})", Font, ClientRectangle, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
