/*
 * Describes one database connection entry with its connection string, provider, client id and a
 * remote flag.
 */
namespace Galvivel.Windows.Models.Models
{
    public class ConnItem
    {
        public string id { get; set; }
        public string client_id { get; set; }
        public bool is_remote { get; set; }
        public string db_connstr { get; set; }
        public string db_provider { get; set; }
    }
}
