namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Common
{
    /// <summary>
    /// 根据包场景获取资源包信息输入参数
    /// </summary>
    public class GetResourcePackageInfoInput
    {
        /// <summary>
        /// 资源包地址
        /// </summary>
        public string url { get; set; }
        /// <summary>
        /// 包场景编号
        /// </summary>
        public string software_id { get; set; }

        /// <summary>
        /// 包名称
        /// </summary>
        public string app_package_name { get; set; }
    }
}
