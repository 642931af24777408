/*
 * Holds one row of column metadata: position, name, declared type, not-null flag, default value
 * and primary-key flag.
 */
namespace Galvivel.Windows.Service.Database
{
    public class ColumnNameEntity
    {
        public int cid { get; set; }
        public string name { get; set; }
        public string type { get; set; }
        public int notnull { get; set; }
        public string dflt_value { get; set; }
        public int pk { get; set; }
    }
}
