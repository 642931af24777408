/*
 * Holds a numeric result code and its message, both set together by the single constructor and
 * still writable afterwards.
 */
namespace Galvivel.Windows.TIMSdk.TIMEntity
{
    public class DoTIMResult
    {
        public DoTIMResult(int code, string message)
        {
            Code = code;
            Message = message;
        }

        /// <summary>
        /// Code 错误代码
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string Message { get; set; }
    }
}
