/*
 * Describes one sync task: its time, description, direction, enable flag and int interval. It also
 * holds SQL strings for the pre, final and update steps, plus children_string.
 */
namespace Galvivel.Windows.Models.Models
{
    public class SyncItem
    {
        public string id { get; set; }
        public string name { get; set; }
        public string sync_time { get; set; }
        public string desc { get; set; }
        public string sync_direction { get; set; }
        public bool is_enable { get; set; }
        public int interval { get; set; }
        public string pre_sql { get; set; }
        public string final_sql { get; set; }
        public string update_sql { get; set; }
        public string children_string { get; set; }
    }
}
