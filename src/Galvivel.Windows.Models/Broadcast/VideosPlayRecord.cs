/*
 * Records a video play by video id, app client and product.
 */
namespace Galvivel.Windows.Models.Broadcast
{
    public class VideosPlayRecord
    {
    
        public string videoId { get; set; }  
        public string appClientId { get; set; }
        public string productId { get; set; }
    }
}
