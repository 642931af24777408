/*
 * Update-check request naming the client and app client on top of the product ids.
 */
namespace Galvivel.Windows.Models.ApiModels.Update
{
    public class ClientUpdateInput : BaseInputModel
    {
        public string clientId { get; set; }
        public string appClientId { get; set; }
    }
}
