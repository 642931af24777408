/*
 * One media device as an id and display name pair.
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class DeviceViewModel
    {
        public string deviceId { get; set; }

        public string  deviceName { get; set; }
        
    }
}
