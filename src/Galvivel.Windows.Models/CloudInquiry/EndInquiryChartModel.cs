/*
 * Wraps an event payload with a type code. The constructor sets data to an empty object, so data
 * starts non-null.
 */
namespace Galvivel.Windows.Models.CloudInquiry
{
    public class EndInquiryChartModel
    {
        public EndInquiryChartModel()
        {
            data = new object();
        }
        /// <summary>
        /// 通知类型
        /// </summary>
        public string typeCode { get; set; }

        /// <summary>
        /// 结束问诊事件
        /// </summary>
        public object data { get; set; }
    }
}
