namespace Galvivel.Windows.Models.Broker
{
    /// <summary>
    /// Login reply pairing the node id with the token the back end issued.
    /// </summary>
    public class CcLoginResultOutput
    {
        /// <summary>
        /// 节点ID
        /// </summary>
        public string nodeId { get; set; }

        /// <summary>
        /// 后端生成的token
        /// </summary>
        public string token { get; set; }
    }
}
