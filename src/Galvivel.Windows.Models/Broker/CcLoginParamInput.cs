namespace Galvivel.Windows.Models.Broker
{
    /// <summary>
    /// Cloud login request: node id, cloud account, cloud password and device id travel together.
    /// </summary>
    public class CcLoginParamInput
    {
        /// <summary>
        /// 节点ID
        /// </summary>
        public string nodeId { get; set; }

        /// <summary>
        /// 云端账号
        /// </summary>
        public string ccUserName { get; set; }

        /// <summary>
        /// 云端密码
        /// </summary>
        public string ccPwd { get; set; }

        /// <summary>
        /// 设备唯一id
        /// </summary>
        public string deviceId { get; set; }
    }
}
