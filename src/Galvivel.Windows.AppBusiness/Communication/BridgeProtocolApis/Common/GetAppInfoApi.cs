/*
 * Answers getAppInfo with the web-app resource settings held in AppBaseConfig, preferring the
 * current product's copy when one is registered.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel.Models;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.BaseModel.Logger;
using Galvivel.Windows.Models;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    /// <summary>
    /// 获取信息
    /// </summary>
    [BridgeProtocolApi("getAppInfo")]
    public class GetAppInfoApi : IBridgeProtocol<UserWebAppUpdateSettingModel>
    {
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="input"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override ApiResult<UserWebAppUpdateSettingModel> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // If the global AppResourceInfo is not a UserWebAppUpdateSettingModel, appInfo is
            // null, the product lookup below is skipped and null is returned.
            UserWebAppUpdateSettingModel appInfo =
                AppBaseConfig.Instance.AppResourceInfo as UserWebAppUpdateSettingModel;
            
            // A null CurrentProductID is looked up as an empty key; when the id is found but the
            // entry is not a PortalProduct, the ?. yields null and that null replaces the global
            // settings.
            if(appInfo!=null&&AppBaseConfig.Instance.ProductManager!=null&&AppBaseConfig.Instance.ProductManager.ContainsKey(AppBaseConfig.Instance.CurrentProductID??""))
            {
                appInfo = (AppBaseConfig.Instance.ProductManager[AppBaseConfig.Instance.CurrentProductID] as
                    PortalProduct)?.AppResourceInfo;
            }
            return new ApiResult<UserWebAppUpdateSettingModel>
            {
                ServiceResult = new WebApiResult<UserWebAppUpdateSettingModel>
                {
                    InnerData = appInfo
                }
            };
        }
    }
}
