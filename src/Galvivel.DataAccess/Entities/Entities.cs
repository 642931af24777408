/*
 * Defines the metadata SqlClient reads when it builds SQL. CustomDbParameter name/value pairs
 * become Dapper parameters, Table names an entity's table, and Column marks its primary key.
 * DatabaseType picks which connection class is created.
 */
using System;

namespace Galvivel.DataAccess.Entities
{
    /// <summary>
    /// 数据库参数，参数名可带或不带 '@'
    /// </summary>
    public class CustomDbParameter
    {
        public CustomDbParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// 实体对应的表
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string name, string description = "")
        {
            Name = name;
            Description = description;
        }

        public string Name { get; }

        public string Description { get; }
    }

    /// <summary>
    /// 列属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        /// <summary>
        /// SqlClient.GetEntity and Update use the first property with this set to true as the key,
        /// and throw if no property has it.
        /// </summary>
        public bool IsPrimaryKey { get; set; }
    }
}

namespace Galvivel.DataAccess.Enum
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DatabaseType
    {
        Sqlite,
        MySql
    }
}
