/*
 * A live link notice entry: user id and name, createTime kept as a string, and an integer status.
 */
using Galvivel.Windows.Contract.Enums;

namespace Galvivel.Windows.Models.Broadcast.LiveLink
{
    public class NoticeLiveLinkDataViewModel
    {
        public string userId { get; set; }

        public string userName { get; set; }

        public string createTime { get; set; }

        public int status { get; set; }
    }
}
