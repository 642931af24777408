using System.Windows.Forms;

namespace Galvivel.Windows.Upgrade
{
    /// <summary>
    /// 升级窗体的背景面板：双缓冲（切换进度背景图不闪烁），背景图拉伸铺满
    /// </summary>
    public class GalvivelPanel : Panel
    {
        public GalvivelPanel()
        {
            // Double buffering keeps each background swap from flickering while progress images
            // change.
            DoubleBuffered = true;
            BackgroundImageLayout = ImageLayout.Stretch;
        }
    }
}
