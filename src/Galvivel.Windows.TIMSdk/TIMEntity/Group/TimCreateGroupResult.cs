/*
 * Holds the id of a created group, under a JSON key equal to the property name.
 */
namespace Galvivel.Windows.TIMSdk.TIMEntity.Group
{
    public class TimCreateGroupResult
    {
        public string create_group_result_groupid { get; set; }
    }
}
