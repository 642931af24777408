using System;
using System.Drawing;

namespace Galvivel.Windows.UIControl
{
    /// <summary>
    /// 透明输入框：不填充背景、透出上层控件（文本框本身取上层控件的背景色），文字颜色取 ForeColor，默认只画底部细线
    /// </summary>
    public class LTransparentTextbox : LInputBox
    {
        #region 构造

        /// <summary>
        /// 创建透明输入框
        /// </summary>
        public LTransparentTextbox()
        {
            // Stays transparent so the parent control shows through.
            BoxBackColor = Color.Transparent;
            BorderType = TextBoxBorderType.BottomLine;
            TextColor = ForeColor;
        }

        #endregion

        #region 配色

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            // Keeps the text colour following ForeColor after construction too, including a
            // ForeColor inherited from the parent.
            TextColor = ForeColor;
        }

        #endregion
    }
}
