using System.Collections.Generic;
using System.Drawing;

namespace Galvivel.Windows.UICommon.Properties
{
    /// <summary>
    /// 界面库的图片资源。原图不在仓库中：每个名称是一张空白的占位图（尺寸为按钮、图标的常用大小）
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// One bitmap per property name, created on first use; locked because properties may be
        /// read from any thread.
        /// </summary>
        private static readonly Dictionary<string, Bitmap> images = new Dictionary<string, Bitmap>();

        /// <summary>
        /// The first call for a name fixes its size; later calls return the same Bitmap whatever
        /// width and height are passed. Every caller gets that shared instance, so disposing it
        /// breaks all other users.
        /// </summary>
        private static Bitmap Placeholder(string name, int width = 32, int height = 32)
        {
            lock (images)
            {
                if (!images.TryGetValue(name, out var image))
                {
                    images[name] = image = new Bitmap(width, height);
                }
                return image;
            }
        }

        public static Bitmap play => Placeholder(nameof(play));
        public static Bitmap pause => Placeholder(nameof(pause));
        public static Bitmap fast_forward => Placeholder(nameof(fast_forward));
        public static Bitmap fast_backward => Placeholder(nameof(fast_backward));
        public static Bitmap lrtc_mic_enabled => Placeholder(nameof(lrtc_mic_enabled));
        public static Bitmap lrtc_mic_disabled => Placeholder(nameof(lrtc_mic_disabled));
        public static Bitmap lrtc_camera_enabled => Placeholder(nameof(lrtc_camera_enabled));
        public static Bitmap lrtc_camera_disabled => Placeholder(nameof(lrtc_camera_disabled));
        public static Bitmap lrtc_mark_enabled => Placeholder(nameof(lrtc_mark_enabled));
        public static Bitmap lrtc_start_share => Placeholder(nameof(lrtc_start_share));
        public static Bitmap lrtc_stop_share => Placeholder(nameof(lrtc_stop_share));
        public static Bitmap alt => Placeholder(nameof(alt));
        public static Bitmap msg => Placeholder(nameof(msg));
        public static Bitmap wrn => Placeholder(nameof(wrn));
        public static Bitmap shopping_cart => Placeholder(nameof(shopping_cart));
        public static Bitmap img_qrbutton => Placeholder(nameof(img_qrbutton));
        public static Bitmap img_main_more => Placeholder(nameof(img_main_more));
        /// <summary>
        /// Background images use larger sizes than the 32x32 icon default.
        /// </summary>
        public static Bitmap img_login_header => Placeholder(nameof(img_login_header), 360, 120);
        public static Bitmap img_update_background => Placeholder(nameof(img_update_background), 480, 320);
        public static Bitmap img_login_ReverseTimeCapsule => Placeholder(nameof(img_login_ReverseTimeCapsule), 800, 520);
        public static Bitmap startup_yunguanjia => Placeholder(nameof(startup_yunguanjia), 480, 320);
        public static Bitmap login_bg => Placeholder(nameof(login_bg), 800, 520);
        public static Bitmap CloudRoomLoginBottom => Placeholder(nameof(CloudRoomLoginBottom), 400, 60);
        public static Bitmap CloudRoomICO => Placeholder(nameof(CloudRoomICO));
    }
}
