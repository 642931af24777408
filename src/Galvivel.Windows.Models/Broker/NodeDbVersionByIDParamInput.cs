/*
 * Defines the request and response shapes for querying node database versions. A request lists
 * items, and each item names a node database and a version order. A version DTO then nests base
 * data files, column-structure entries and ordered update points, and each update point holds DDL
 * lists for databases, tables, columns, foreign keys and indexes. NodeDbVersionStructureOutput and
 * NodeDbVersionStructure carry the same seven string fields. None of the classes copy, sort or
 * validate data, and every list stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Galvivel.Windows.Models.Broker
{
    /// <summary>
    /// 根据ID获取数据库版本明细入参:任意字段必须有，如传节点数据库版本ID，则不需要传版本顺序
    /// </summary>
    public class NodeDbVersionParamInput
    {
        /// <summary>
        /// 获取节点指定version列表
        /// </summary>
        public List<NodeDbVersionParamItem> items { get; set; }
    }
    /// <summary>
    /// 根据ID获取数据库版本明细参数实体
    /// </summary>
    public class NodeDbVersionParamItem
    {
        /// <summary>
        /// 节点db id
        /// </summary>
        public string nodeDbId { get; set; }
        /// <summary>
        /// 节点DB版本顺序
        /// </summary>
        public long versionSort { get; set; }


    }

    /// <summary>
    /// 根据ID获取数据库版本明细参数实体
    /// </summary>
    public class NodeDbVersionByIDParamItem
    {
        /// <summary>
        /// 节点db id
        /// </summary>
        public string nodeDbId { get; set; }
        /// <summary>
        /// 节点DB版本顺序
        /// </summary>
        public long versionSort { get; set; }

        /// <summary>
        /// versionIds adds an explicit list of version ids to the nodeDbId and versionSort fields
        /// it shares with NodeDbVersionParamItem.
        /// </summary>
        public List<string> versionIds { get; set; }
    }

    /// <summary>
    /// 节点数据库版本DTO
    /// </summary>
    public class NodeDbVersionDTO
    {
       
        /// <summary>
        /// 基础数据版本数据列表
        /// </summary>
        public List<NodeDbVersionBaseVersionData> baseVersionDataList { get; set; }

        /// <summary>
        /// createTime and updateTime are non-nullable DateTime here, so an unset value stays
        /// DateTime.MinValue.
        /// </summary>
        public DateTime createTime { get; set; }

        /// <summary>
        /// dataGenerateFlag, isCurrentVersion and releaseFlag are int?, so an absent value stays
        /// null. By contrast, isBaseVersion, isDel and isNeedApplicationUpdate default to 0.
        /// </summary>
        public int? dataGenerateFlag { get; set; }
        public int isBaseVersion { get; set; }
        public string id { get; set; }
        public int? isCurrentVersion { get; set; }
        public int isDel { get; set; }
        public int isNeedApplicationUpdate { get; set; }

        /// <summary>
        /// 节点数据库表结构改变信息集合
        /// </summary>
        public List<NodeDbStructureDTO> structureDTOS { get; set; }

        /// <summary>
        /// 节点数据库信息id
        /// </summary>
        public string nodeDb { get; set; }
        public int? releaseFlag { get; set; }
        public string remark { get; set; }
        public DateTime updateTime { get; set; }
        public string versionNo { get; set; }
        /// <summary>
        /// versionSort is an int here but a long in the request items, so a sort value beyond the
        /// Int32 range cannot be held in this DTO.
        /// </summary>
        public int versionSort { get; set; }
        /// <summary>
        /// 更新点信息集合
        /// </summary>
        public List<NodeDbUpdateInfoDTO> updateInfoDTOS { get; set; }
    }

    /// <summary>
    /// 基础数据版本数据列表
    /// </summary>
    public class NodeDbVersionBaseVersionData
    {
        /// <summary>
        /// Timestamps in this class are strings, unlike the DateTime fields in NodeDbVersionDTO, so
        /// their format is whatever the source supplied.
        /// </summary>
        public string createTime { get; set; }
        public string dataFileUrl { get; set; }

        /// <summary>
        /// 数据版本
        /// </summary>
        public long dataVersion { get; set; }

        /// <summary>
        /// 数据库名称
        /// </summary>
        public string dbName { get; set; }

        /// <summary>
        /// 文件排序
        /// </summary>
        public int fileOrderNo { get; set; }

        public string id { get; set; }
        public int isDel { get; set; }

        /// <summary>
        /// 节点DB版本ID
        /// </summary>
        public string nodeDbVersion { get; set; }
        public string remark { get; set; }

        /// <summary>
        /// 表名
        /// </summary>
        public string tableName { get; set; }
        public string updateTime { get; set; }
    }

    /// <summary>
    /// 节点数据库版本结构DTO
    /// </summary>
    public class NodeDbStructureDTO
    {
        /// <summary>
        /// Each entry describes one column of one table in a node database version. Its type, key,
        /// charset, collation and comments are kept as raw strings.
        /// </summary>
        public string columnCharacterName { get; set; }
        public string columnCollationName { get; set; }
        public string columnComment { get; set; }
        public string columnKey { get; set; }
        public string columnName { get; set; }
        public string columnType { get; set; }
        public DateTime createTime { get; set; }
        public string id { get; set; }
        public int isDel { get; set; }

        /// <summary>
        /// 节点数据库版本
        /// </summary>
        public string nodeDbVersion { get; set; }
        public string remark { get; set; }
        public string tableComment { get; set; }

        /// <summary>
        /// 表名
        /// </summary>
        public string tableName { get; set; }
        public DateTime updateTime { get; set; }



    }

    /// <summary>
    /// 节点数据库版本数据更新点信息DTO
    /// </summary>
    public class NodeDbUpdateInfoDTO
    {
        /// <summary>
        /// Every field here is nullable or a reference type, so any field left unset stays null
        /// rather than zero. NodeDbVersionEquality treats two update points as equal when their id
        /// strings match.
        /// </summary>
        public DateTime? createTime { get; set; }

        /// <summary>
        /// 是否执行 1表示执行，0表示不执行
        /// </summary>
        public int? executionFlag { get; set; }

        /// <summary>
        /// 执行对象 1:数据库2:表3:字段外键索引
        /// </summary>
        public string executionObject { get; set; }

        /// <summary>
        /// 执行顺序
        /// </summary>
        public int? executionOrder { get; set; }

        /// <summary>
        /// 主键
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 字段集合
        /// </summary>
        public List<DDL.NodeDbUpdateInfoColumn> columns { get; set; }

        /// <summary>
        /// 数据库集合
        /// </summary>
        public List<DDL.NodeDbUpdateInfoDatabase> databases { get; set; }

        /// <summary>
        /// 外键集合
        /// </summary>
        public List<DDL.NodeDbUpdateInfoForeignKey> foreignKeys { get; set; }

        /// <summary>
        /// 索引集合
        /// </summary>
        public List<DDL.NodeDbUpdateInfoIndex> indexes { get; set; }

        /// <summary>
        /// 是否删除:1表示删除，0表示为删除
        /// </summary>
        public int? isDel { get; set; }

        /// <summary>
        /// 节点DB版本表ID
        /// </summary>
        public string nodeDbVersion { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 表集合
        /// </summary>
        public List<DDL.NodeDbUpdateInfoTableDTO> tables { get; set; }

        public DateTime? updateTime { get; set; }

        /// <summary>
        /// 版本编号
        /// sheet中维度ID
        /// </summary>
        public string versionNo { get; set; }
    }

    /// <summary>
    /// 根据ID获取数据库版本明细输出
    /// </summary>
    public class NodeDbVersionParamOutput
    {
    }

    /// <summary>
    /// 查询数据库结构表结构入参
    /// </summary>
    public class NodeDbVersionStructureInput
    {
        /// <summary>
        /// The structure query takes a single version id string.
        /// </summary>
        public string nodeDbVersionId { get; set; }
    }

    /// <summary>
    /// 查询数据库结构表结构出参
    /// </summary>
    public class NodeDbVersionStructureOutput
    {
        /// <summary>
        /// Mirrors the column fields of NodeDbStructureDTO without ids, flags or timestamps, giving
        /// one flat row per table column.
        /// </summary>
        public string columnCharacterName { get; set; }
        public string columnCollationName { get; set; }
        public string columnComment { get; set; }
        public string columnKey { get; set; }
        public string columnName { get; set; }
        public string columnType { get; set; }
        public string tableName { get; set; }
    }

    public class NodeDbVersionStructure
    {
        /// <summary>
        /// Has the same seven string fields as NodeDbVersionStructureOutput, so values can be
        /// copied field by field between the two.
        /// </summary>
        public string columnCharacterName { get; set; }
        public string columnCollationName { get; set; }
        public string columnComment { get; set; }
        public string columnKey { get; set; }
        public string columnName { get; set; }
        public string columnType { get; set; }
        public string tableName { get; set; }
    }
}
