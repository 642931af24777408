using Galvivel.DataAccess.Entities;
using System;

namespace Galvivel.Windows.Broker.Models.Entity
{
    /// <summary>
    /// 数据库备份上报记录表
    /// </summary>
    [Table("backup_database_record", "数据库备份上报记录表")]
    public class backup_database_record
    {
        /// <summary>
        /// The explicit empty constructor keeps a public parameterless constructor on this entity.
        /// If another constructor is added and this one is removed, the class no longer has one.
        /// </summary>
        public backup_database_record()
        {

        }

        [Column(IsPrimaryKey = true)]
        public string id { get; set; }

        /// <summary>
        /// Both timestamps are nullable, so a row can exist without them, and readers must handle
        /// null.
        /// </summary>
        public DateTime? create_time { get; set; }

        public DateTime? update_time { get; set; }

        public int report_type { get; set; }

        public string zip_file_path { get; set; }
        public string oss_file_path { get; set; }
    }
    /// <summary>
    /// 方法执行顺序实体
    /// </summary>
    [Table("broker_execute_method_sql", "方法执行sql的记录")]
    public class broker_execute_method_sql
    {
        /// <summary>
        /// Kept parameterless for the same reason as the other entity classes here.
        /// </summary>
        public broker_execute_method_sql()
        {

        }
        /// <summary>
        /// 列名：id 列描述：自增key
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public string id { get; set; }

        /// <summary>
        /// 列名：method_id 列描述：original_consume_msg表的method_key
        /// </summary>
        public string method_id { get; set; }

        /// <summary>
        /// The statement text and its parameters are stored in separate string columns. Read both
        /// to run the statement.
        /// </summary>
        public string execute_sql { get; set; }
        /// <summary>
        /// 执行sql的参数
        /// </summary>
        public string sql_params { get; set; }

        /// <summary>
        /// 列名：sql_type 列描述： sql的操作类型
        /// </summary>
        public string sql_type { get; set; }

        public int show_order { get; set; }

        /// <summary>
        /// This flag is a long, the same type as is_del on the other entities. Keep it long so the
        /// deletion flag has one type across tables.
        /// </summary>
        public long is_del { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public  DateTime? create_time { get; set; }
      
    }

    /// <summary>
    /// 业务消息暂存记录
    /// </summary>
    [Table("business_msg_record", "业务消息暂存记录")]
    public class business_msg_record
    {
        /// <summary>
        /// Kept parameterless for the same reason as the other entity classes here.
        /// </summary>
        public business_msg_record()
        {

        }

        [Column(IsPrimaryKey = true)]
        public string id { get; set; }

        public string remark { get; set; }
        

        /// <summary>
        /// 省厅传过来的业务类型
        /// </summary>
        public string business_msg_record_type { get; set; }

        /// <summary>
        /// 接收省厅传过来的业务ID
        /// </summary>
        public string business_data_id { get; set; }

        /// <summary>
        /// 接收省厅传过来的去重ID
        /// </summary>
        public string msg { get; set; }
        public int flag { get; set; }

        public string ca_organize_id { get; set; }

        /// <summary>
        /// Nullable, so code reading these times must handle rows that carry none.
        /// </summary>
        public DateTime? create_time { get; set; }

        public DateTime? update_time { get; set; }

        /// <summary>
        /// A long, like is_del on vd_broker_node, where the documented values are 1 for deleted and
        /// 0 for live.
        /// </summary>
        public long is_del { get; set; }
    }

    /// <summary>
    /// 本地数据库数据最大版本
    /// </summary>
    [Table("local_node_data_version", "本地数据库数据最大版本")]
    public class local_node_data_version
    {
        /// <summary>
        /// The version here is an int, the same type as data_version on change-info rows, so the
        /// two compare without conversion.
        /// </summary>
        public local_node_data_version()
        {

        }

        /// <summary>
        /// 节点ID
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public string id { get; set; }
        /// <summary>
        /// 节点数据库版本
        /// </summary>
        public int dataVersion { get; set; }
    }

    /// <summary>
    /// 节点信息
    /// </summary>
    [Table("vd_broker_node", "节点信息")]
    public class vd_broker_node
    {
        /// <summary>
        /// Kept parameterless for the same reason as the other entity classes here.
        /// </summary>
        public vd_broker_node()
        {

        }

        /// <summary>
        /// 自增key
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public string id { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? create_time { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? update_time { get; set; }

        /// <summary>
        /// 是否删除。1：已删除 0：未删除
        /// </summary>
        public long is_del { get; set; }

        /// <summary>
        /// 节点编号
        /// </summary>
        public string node_no { get; set; }

        /// <summary>
        /// 节点名称
        /// </summary>
        public string node_name { get; set; }

        /// <summary>
        /// 节点CC帐号
        /// </summary>
        public string node_cc_account { get; set; }

        /// <summary>
        /// 节点CC帐号密码
        /// </summary>
        public string node_cc_pwd { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 是否中心节点。1：是 2：否
        /// </summary>
        public int is_center { get; set; }

        /// <summary>
        /// 设备唯一标识。主板mac地址或者mac地址列表
        /// </summary>
        public string device_unique_id { get; set; }
    }

    /// <summary>
    /// 节点数据库信息
    /// </summary>
    [Table("vd_broker_node_db", "节点数据库信息")]
    public class vd_broker_node_db
    {
        /// <summary>
        /// Kept parameterless for the same reason as the other entity classes here.
        /// </summary>
        public vd_broker_node_db()
        {

        }

        /// <summary>
        /// 自增key
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public string id { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? create_time { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? update_time { get; set; }

        /// <summary>
        /// 删除标记。1：已删除 0：未删除
        /// </summary>
        public long is_del { get; set; }

        /// <summary>
        /// 存放数据库的机构
        /// </summary>
        public string data_owner_org { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 中医服数据库名称
        /// </summary>
        public string name { get; set; }
    }

    /// <summary>
    /// 数据变更信息
    /// </summary>
    [Table("vd_broker_node_db_data_change_info", "数据变更信息")]
    public class vd_broker_node_db_data_change_info
    {
        /// <summary>
        /// Kept parameterless for the same reason as the other entity classes here.
        /// </summary>
        public vd_broker_node_db_data_change_info()
        {

        }

        /// <summary>
        /// 变更信息ID
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public string id { get; set; }

        /// <summary>
        /// 执行日期
        /// </summary>
        public DateTime? execution_time { get; set; }

        /// <summary>
        /// 变更表
        /// </summary>
        public string table_name { get; set; }

        /// <summary>
        /// 节点数据库版本ID
        /// </summary>
        public string node_db_version { get; set; }

        /// <summary>
        /// 节点ID
        /// </summary>
        public string node { get; set; }

        /// <summary>
        /// 新建时间
        /// </summary>
        public DateTime? create_time { get; set; }

        /// <summary>
        /// 变更信息记录文件的ID
        /// </summary>
        public string change_data_info { get; set; }

        /// <summary>
        /// 是否删除。1：已删除 0：未删除
        /// </summary>
        public long is_del { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? update_time { get; set; }
        /// <summary>
        /// 上报标志。1：已上报服务器成功，2：未上报/上报失败
        /// </summary>
        public int report_flag { get; set; }

        /// <summary>
        /// 节点数据库版本
        /// </summary>
        public int data_version { get; set; }
        /// <summary>
        /// 变更类型 1:正常增量
        /// </summary>

        public int change_type { get; set; }
        /// <summary>
        /// 重试次数
        /// </summary>
        public object retry_times { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string error_msg { get; set; }

        /// <summary>
        /// 变更信息记录文件
        /// </summary>
        public string zip_file_path { get; set; }
        /// <summary>
        /// 变更信息记录包transaction_id
        /// </summary>
        public string transaction_id { get; set; }
    }
}
