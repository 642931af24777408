namespace Galvivel.Windows.Upgrade.Models
{
    /// <summary>
    /// 查询客户端升级信息的请求参数（/appClient/App/QueryAppClientUpdate 的 demand）
    /// </summary>
    public class ClientUpdateInput
    {
        /// <summary>
        /// 客户端类型（主程序传入的 ClientType）
        /// </summary>
        public string clientId { get; set; }

        /// <summary>
        /// appClientId
        /// </summary>
        public string appClientId { get; set; }
    }
}
