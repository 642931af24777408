/*
 * Carries an application type along with the inherited product identifiers.
 */
namespace Galvivel.Windows.Models.ApiModels.AppClient
{
    public class AppTypeInput : BaseInputModel
    {
        public string appType { get; set; }
    }
}
