/*
 * Holds one row of table metadata: object type, name, table name and root page.
 */
namespace Galvivel.Windows.Service.Database
{
    public class TableNameEntity
    {
        public string type { get; set; }
        public string name { get; set; }
        public string tbl_name { get; set; }
        public int rootpage { get; set; }
    }
}
