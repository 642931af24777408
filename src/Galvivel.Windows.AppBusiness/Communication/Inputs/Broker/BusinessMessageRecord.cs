using Galvivel.Windows.BaseModel;
using Newtonsoft.Json;

namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Broker
{
    /// <summary>
    /// Property names are used as JSON keys as written, snake_case included, since nothing renames
    /// them.
    /// </summary>
    public class BusinessMessageRecord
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
        public string business_msg_record_type { get; set; }

        /// <summary>
        /// 业务数据，该字段既适配病人，也适配费用，病人就是病人ID，费用就是业务数据汇总ID
        /// </summary>
        public string business_data_id { get; set; }

        /// <summary>
        /// An int, so an absent key reads as 0.
        /// </summary>
        public int flag { get; set; }

        /// <summary>
        /// 消息数据
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 当前操作的机构编号，格式 16 位
        /// </summary>
        public string ca_organize_id { get; set; }
    }
}
