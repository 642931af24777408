namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Common
{
    /// <summary>
    /// code is a string, so compare it as text, not as a number.
    /// </summary>
    public class VerifyHumanResult
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// JSON字符串格式:非必须给出,透传危险等级值（暂时无明确值返回，后续可能会增加）
        /// </summary>
        public string form { get; set; }
        /// <summary>
        /// 请求唯一id
        /// </summary>
        public string requestId { get; set; }
        /// <summary>
        /// 完成凭证，用于服务端二次检验使用
        /// </summary>
        public string token { get; set; }
    }
}
