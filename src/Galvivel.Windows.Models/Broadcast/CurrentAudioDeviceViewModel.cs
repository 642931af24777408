/*
 * Lists the available audio devices along with the selected device id, whether audio is open, and
 * the volume; the constructor starts the list empty rather than null.
 */
using System.Collections.Generic;

namespace Galvivel.Windows.Models.Broadcast
{
    public class CurrentAudioDeviceViewModel
    {

        public CurrentAudioDeviceViewModel()
        {
            list = new List<DeviceViewModel>();
        }

        public List<DeviceViewModel> list { get; set; }

        public string currentDevicesId { get; set; }

        public bool isOpenAudio { get; set; }

        public int  volumeNumber { get; set; }

    }
}
