/*
 * Beauty filter settings: an on flag, a style name, and unsigned white and ruddiness levels.
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class SetBeautyStyleSetting
    {

        public bool isOpen { get; set; }

        public string beautyStyle { get; set; }

        public uint white { get; set; }

        public uint ruddiness { get; set; }

    }
}
