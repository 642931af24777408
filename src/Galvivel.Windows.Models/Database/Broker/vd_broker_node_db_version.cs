using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Galvivel.Windows.Models.Database.Broker
{
    /// <summary>
    /// Local row for one node DB version, with int 0/1 flags rather than bools. structure_dtos and
    /// updateinfo_dtos hold JSON lists of NodeDbStructureDTO and NodeDbUpdateInfoDTO, so renaming
    /// fields in those DTOs changes what stored rows deserialize to. base_version_datalist is
    /// comma-separated, so an id in it cannot contain a comma.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("vd_broker_node_db_version")]
    public class vdBrokerNodeDbVersionEntity
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Key]
        public string id { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime create_time { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime update_time { get; set; }

        /// <summary>
        /// 是否删除，1:表示删除，0表示未删
        /// </summary>
        public int is_del { get; set; }

        /// <summary>
        /// 节点db
        /// </summary>
        public string node_db { get; set; }

        /// <summary>
        /// 版本编号
        /// </summary>
        public string version_no { get; set; }

        /// <summary>
        /// 版本排序，开发递增
        /// </summary>
        public int version_sort { get; set; }

        /// <summary>
        /// 是否为当前版本，1表示是，0表示否
        /// </summary>
        public int is_current_version { get; set; }

        /// <summary>
        /// 是否需要发布应用更新，1表示是，0表示否
        /// </summary>
        public int is_need_application_update { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 执行版本是否更新成功，1表示是，0表示否
        /// </summary>
        public int is_update_success { get; set; }

        /// <summary>
        /// 是否为基础数据版本，如果是不需要上报表数据，1表示是，0表示否
        /// </summary>
        public int is_base_version { get; set; }

        /// <summary>
        /// 基础数据版本数据列表，多个以逗号分开为UUID
        /// </summary>
        public string base_version_datalist { get; set; }

        /// <summary>
        /// 表结构修改sql-json,为结构化原型数据 Galvivel.Windows.Models.Broker.NodeDbStructureDTO列表
        /// </summary>
        public string structure_dtos { get; set; }

        /// <summary>
        /// 版本数据修改sql-josn,为结构化原型数据 Galvivel.Windows.Models.Broker.NodeDbUpdateInfoDTO列表
        /// </summary>
        public string updateinfo_dtos { get; set; }
    }
}
