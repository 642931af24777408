/*
 * Selects a push device by an integer type and the chosen device id.
 */
namespace Galvivel.Windows.Models.Broadcast
{
    /// <summary>
    /// 视频推流设备选择参数
    /// </summary>
    public class LiveDevicesSelectedSetting
    {
        public int  type{ get; set; }

        public string currentDevicesId { get; set; }
    }
}
