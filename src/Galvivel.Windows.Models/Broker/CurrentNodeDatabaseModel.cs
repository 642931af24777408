/*
 * Groups a node id, an access token and the node's database version id as plain strings.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Galvivel.Windows.Models.Broker
{
    public class CurrentNodeDatabaseModel
    {
        public string nodeId { get; set; }
        public string token { get; set; }
        public string nodeDbVersion { get; set; }    
    }
}
