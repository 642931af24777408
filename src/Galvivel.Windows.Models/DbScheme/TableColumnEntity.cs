namespace Galvivel.Windows.Models.DbScheme
{
    public class TableColumnEntity
    {
        /// <summary>
        /// 字段顺序索引
        /// </summary>
        public int cid { get; set; }
        /// <summary>
        /// 字段名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 字段类型 integer varchar
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 不允许为null，0：允许，1：不允许
        /// </summary>
        public int notnull { get; set; }
        /// <summary>
        /// 默认值
        /// </summary>
        public object dflt_value { get; set; }
        /// <summary>
        /// 0非主键，1主键
        /// </summary>
        public int pk { get; set; }
    }
}
