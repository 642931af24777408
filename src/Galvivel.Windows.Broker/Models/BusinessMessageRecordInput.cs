/*
 * Wraps a list of business-message record details for a single report request.
 */
using System.Collections.Generic;

namespace Galvivel.Windows.Broker.Models
{
    /// <summary>
    /// 业务消息记录上报
    /// </summary>
    public class BusinessMessageRecordInput
    {
        public List<BusinessMessageRecordDetails> records { get; set; }
    }
}
