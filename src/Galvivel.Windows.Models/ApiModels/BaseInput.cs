/*
 * Holds the product identifiers shared by every request model that derives from it.
 */
namespace Galvivel.Windows.Models.ApiModels
{
    public class BaseInputModel
    {
        public string productId { get; set; }

        public string manageProductId { get; set; }
    }
}
