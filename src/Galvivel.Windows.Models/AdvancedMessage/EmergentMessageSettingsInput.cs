/*
 * Requests advanced message settings by adding a product code to the productId and manageProductId
 * inherited from BaseInputModel.
 */
using Galvivel.Windows.Models.ApiModels;

namespace Galvivel.Windows.Models.AdvancedMessage
{
    public class AdvancedMessageSettingsInput : BaseInputModel
    {

        public AdvancedMessageSettingsInput()
        {

        }
        /// <summary>
        /// 高级消息产品编码
        /// </summary>
        public string appManageProductId { get; set; }

    }
}
