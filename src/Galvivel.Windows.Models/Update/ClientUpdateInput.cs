namespace Galvivel.Windows.Models.Update
{
    /// <summary>
    /// Neither id has a default, so both stay null until set.
    /// </summary>
    public class ClientUpdateInput
    {
        /// <summary>
        /// 安装更新后上报客户端数据
        /// </summary>
        public string clientId { get; set; }

        /// <summary>
        /// appClientId
        /// </summary>
        public string appClientId { get; set; }

    }
}
