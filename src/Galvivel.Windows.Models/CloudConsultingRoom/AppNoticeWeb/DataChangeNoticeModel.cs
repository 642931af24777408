/*
 * Notice payload carrying a single integer type code and nothing else.
 */
namespace Galvivel.Windows.Models.CloudConsultingRoom.AppNoticeWeb
{
    public class DataChangeNoticeModel
    {
        public int type { get; set; }
    }
}
