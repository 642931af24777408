namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    /// <summary>
    /// 下拉框选项（显示 name，取值 value）
    /// </summary>
    public class Item
    {
        public string value { get; set; }

        public string name { get; set; }
    }
}
