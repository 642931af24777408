/*
 * Pairs a record id with its update time, both kept as strings.
 */
namespace Galvivel.Windows.Models.Common
{
    public class CheckUpdateOrInsertModel
    {
        public string id { get; set; }
        public string update_time { get; set; }
    }
}
