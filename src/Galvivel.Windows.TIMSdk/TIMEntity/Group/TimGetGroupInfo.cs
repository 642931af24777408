/*
 * Carries a list of group ids. The constructor creates the list empty, so ids can be added right
 * away without a null check.
 */
using System.Collections.Generic;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Group
{
    public class TimGetGroupInfo
    {
        public TimGetGroupInfo()
        {
            groupids = new List<string>();
        }

        public List<string> groupids { get; set; }
    }
}
