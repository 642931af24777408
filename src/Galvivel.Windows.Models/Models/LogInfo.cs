/*
 * One log row with a long id, a free-text level string, the message and its DateTime creation
 * time.
 */
using System;
namespace Galvivel.Windows.Models.Models
{
    public class LogInfo
    {
        /// <summary>
        /// 主键
        /// </summary>
        public long id { get; set; }
        public string log_level { get; set; }
        public string message { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime create_time { get; set; }
    }
}
