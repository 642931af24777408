/*
 * Requests app client information by client type, along with the inherited product ids.
 */
namespace Galvivel.Windows.Models.ApiModels.AppClient
{
    public class AppClientInfoInput : BaseInputModel
    {
        public string clientType { get; set; }
    }
}
