/*
 * The login input holds the Cc credentials plus node and device ids; the output returns a node id
 * and a token.
 */
namespace Galvivel.Windows.Broker.Models.DTO
{
    public class CcLoginParamInput
    {
        public string ccPwd { get; set; }
        public string ccUserName { get; set; }
        public string nodeId { get; set; }
        public string deviceId { get; set; }
    }
    public class CcLoginResultOutput
    {
        public string nodeId { get; set; }
        public string token { get; set; }
    }
}
