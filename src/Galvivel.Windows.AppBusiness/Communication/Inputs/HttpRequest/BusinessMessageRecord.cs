/*
 * Request body with a list of business message records. Each record maps its snake_case properties
 * to camelCase JSON names and leaves flag and create_time out of the JSON. It exposes create_time
 * instead as msgCreateTime, in Unix milliseconds. The records list starts empty, so callers can
 * add to it straight away.
 */
using Galvivel.Windows.Models;
using Galvivel.Windows.BaseModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Galvivel.Windows.AppBusiness.Communication.Inputs.HttpRequest
{
    public class BusinessMessageRecordInput
    {
        /// <summary>
        /// 初始化列表
        /// </summary>
        public BusinessMessageRecordInput()
        {
            records = new List<BusinessMessageRecordDetails>();
        }

        public List<BusinessMessageRecordDetails> records { get; set; }
    }

    /// <summary>
    /// 业务消息详情
    /// </summary>
    public class BusinessMessageRecordDetails
    {
        /// <summary>
        /// 主键ID
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        /// 业务消息记录类型
        /// </summary>
        [JsonProperty("businessMsgRecordType")]
        public string business_msg_record_type { get; set; }

        /// <summary>
        /// 业务数据，该字段既适配病人，也适配费用，病人就是病人ID，费用就是业务数据汇总ID
        /// </summary>
        [JsonProperty("businessDataId")]
        public string business_data_id { get; set; }

        /// <summary>
        /// 是否来自药店，0否1是
        /// </summary>
        [JsonIgnore]
        public int flag { get; set; }

        /// <summary>
        /// 消息数据
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 当前操作的机构编号，格式 16 位
        /// </summary>
        [JsonProperty("caOrganizeId")]
        public string ca_organize_id { get; set; }
        /// <summary>
        /// Sent as isDel; unlike flag and create_time, it stays in the JSON.
        /// </summary>
        [JsonProperty("isDel")]
        public int is_del { get; set; }

        /// <summary>
        /// 创建时间，后端为了按时执行使用该字段，前端来说is_del有什么区别，打印的时候使用该字段
        /// </summary>
        [JsonIgnore]
        public DateTime create_time { get; set; }

        /// <summary>
        /// 消息发送时间
        /// </summary>
        public long msgCreateTime
        {
            get
            {
                // The property is read-only and computed on every read, so it is written out on
                // serialization and any incoming msgCreateTime is ignored.
                return ModelUtils.ConvertToUnixMillisecondTimestamp<long>(create_time);
            }
        }
    }
}
