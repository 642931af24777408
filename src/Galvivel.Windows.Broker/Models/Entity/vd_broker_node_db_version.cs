using Galvivel.DataAccess.Entities;
using System;

namespace Galvivel.Windows.Broker.Models.Entity
{
    /// <summary>
    /// 数据库版本记录表
    /// </summary>
    [Table("vd_broker_node_db_version", "数据库版本信息")]
    public class vd_broker_node_db_version
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public string id { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? create_time { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? update_time { get; set; }

        /// <summary>
        /// 是否删除
        /// </summary>
        public int is_del { get; set; }

        /// <summary>
        /// 驿站数据库
        /// </summary>
        public string node_db { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public string version_no { get; set; }

        /// <summary>
        /// 版本排序
        /// </summary>
        public long version_sort { get; set; }

        /// <summary>
        /// 是否当前版本
        /// </summary>
        public int is_current_version { get; set; }

        /// <summary>
        /// 是否需应用发布
        /// </summary>
        public int is_need_application_update { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 基线数据列表
        /// </summary>
        public string base_version_datalist { get; set; }

        /// <summary>
        /// 结构变更数据
        /// </summary>
        public string structure_dtos { get; set; }

        /// <summary>
        /// 更新日志数据
        /// </summary>
        public string updateinfo_dtos { get; set; }

        /// <summary>
        /// 是否更新成功
        /// </summary>
        public int is_update_success { get; set; }

        /// <summary>
        /// 是否基线版数据
        /// </summary>
        public int is_base_version { get; set; }
    }

}
