namespace Galvivel.Windows.UICommon.UIFrames.Controls
{
    /// <summary>
    /// 高级消息的显示样式：全屏、对话框、滚动提示条
    /// </summary>
    public enum DisplayStyleType
    {
        Screen,
        Dialog,
        Toast,
        /// <summary>
        /// Aliases share a value: MessageBox equals Dialog and Alert equals Screen, so one switch
        /// cannot have cases for both names.
        /// </summary>
        MessageBox = Dialog,
        Alert = Screen
    }

    /// <summary>
    /// 高级消息类型（类型编码首字母）：W 警告、A 预警、M 消息
    /// </summary>
    public enum MsgType
    {
        WRN,
        ALT,
        MSG
    }
}
