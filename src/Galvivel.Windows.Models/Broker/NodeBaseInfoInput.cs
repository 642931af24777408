/*
 * Single-field request holding the node id to query.
 */
namespace Galvivel.Windows.Models.Broker
{
    public class NodeBaseInfoInput
    {
        public string nodeId { get; set; }


    }
}
