namespace Galvivel.Windows.Models.DbScheme
{
    /// <summary>
    /// The shape matches rows of sqlite_master. For an index, name is the index itself and tbl_name
    /// is the table it belongs to.
    /// </summary>
    public class TableNameEntity
    {
        /// <summary>
        /// 类型table view index
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 索引名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 表名称
        /// </summary>
        public string tbl_name { get; set; }
        /// <summary>
        /// 未知，应该是表id
        /// </summary>
        public int rootpage { get; set; }
    }
}
