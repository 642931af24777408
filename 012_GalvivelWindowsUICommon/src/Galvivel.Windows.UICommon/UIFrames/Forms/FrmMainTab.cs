namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// 标准版本多页签主窗体（不经登录，启动后按工具栏菜单每项一个页签，同 FrmMain）
    /// </summary>
    public class FrmMainTab : FrmMain
    {
    }
}
