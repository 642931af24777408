/*
 * A request with no fields beyond the inherited productId and manageProductId.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.Models.ApiModels.AppClient
{
    public class ManageProductInput : BaseInputModel
    {
    }
}
