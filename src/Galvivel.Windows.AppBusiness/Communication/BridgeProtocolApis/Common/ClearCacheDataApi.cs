/*
 * Deletes the userInfo.json file kept in the application directory, if there is one, and answers
 * with a blank result.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using System.IO;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("clearCacheData")]
    public class ClearCacheDataApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                string userInfoPath = Path.Combine(CommonUtils.GetApplicationDirectory(), "userInfo.json");
                if (System.IO.File.Exists(userInfoPath))
                {
                    System.IO.File.Delete(userInfoPath);
                }
            }
            catch (System.Exception ex)
            {
                // A delete error, such as a locked file or missing permission, is only logged, so
                // the caller gets the same blank result whether or not the delete worked.
                NLogHelper.Error(ex.Message + ex.StackTrace);
            }
            return new ApiResult<object>();
        }
    }
}
