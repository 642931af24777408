/*
 * Lists camera devices and the selected device id; the constructor starts the list empty rather
 * than null.
 */
using System.Collections.Generic;

namespace Galvivel.Windows.Models.Broadcast
{
    public class CurrentCameraDeviceViewModel
    {
        public CurrentCameraDeviceViewModel()
        {
            list = new List<DeviceViewModel>();
        }

        public List<DeviceViewModel> list { get; set; }

        public string currentDevicesId { get; set; }

    }
}
