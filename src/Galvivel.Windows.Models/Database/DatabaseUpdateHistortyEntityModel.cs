/*
 * Holds a row id, an int version number, a status and a create_time kept as a long instead of a
 * DateTime.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Galvivel.Windows.Models.Database
{
    public class DatabaseUpdateHistortyEntity
    {
        public string id { get; set; }
        /// <summary>
        /// 版本号
        /// </summary>
        public int version_no { get; set; }
        public long create_time { get; set; }
        /// <summary>
        ///  1:成功 0：失败
        /// </summary>
        public int status { get; set; }
    }
}
