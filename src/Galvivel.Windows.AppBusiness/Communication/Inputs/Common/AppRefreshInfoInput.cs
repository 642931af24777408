/*
 * Input that carries a single string value, type.
 */
namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Common
{
    public class AppRefreshInfoInput
    {
        public string type { get; set; }
    }
}
