/*
 * Tests a data source connection on request from the page. A local source is checked through
 * DbService, and a remote one through SyncManager using the connection string and provider sent by
 * the page. The outcome is returned as a WebApiResult. Exceptions raised during the test are
 * logged and turned into a failure result with an error code.
 */
using System;

using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Utils;
using Galvivel.Windows.Models.Database;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.TaskScheduler;
using Galvivel.Windows.TaskScheduler.Model;

using NLog;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    [BridgeProtocolApi("testConnectDataSource")]
    public class TestConnectDataSourceApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 执行方法
        /// </summary>
        /// <param name="input">协议数据</param>
        /// <param name="context">上下文</param>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // Parsing sits outside the try, so an exception here is not caught by this method.
            BridgeProtocol<ConnectModel> _args = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<ConnectModel>>(context.JsonString);
            WebApiResult<object> _result = null;
            try
            {
                if (_args != null && _args.args != null)
                {
                    if (_args.args.Data.dataSourceType == "local")
                    {
                        _result = DbService.GetInstance().TestConnectDataSource();
                    }
                    else
                    {
                        // A dataSourceType other than local or remote leaves _result null, giving
                        // a reply with no ServiceResult.
                        if (_args.args.Data.dataSourceType == "remote")
                        {
                            SyncApiResult<object> ret = SyncManager.Instance.TestConnectDataSource(_args.args.Data.dbStr, _args.args.Data.dbProvider);
                            // The SyncApiResult is copied field by field into the same
                            // WebApiResult shape the local branch returns.
                            _result = new WebApiResult<object>
                            {
                                InnerData = ret.InnerData,
                                Success = ret.Success,
                                Message = ret.Message
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + ex.StackTrace);

                var appConfig = ProductInfo.GetAppCodeConfig(AppBaseConfig.Instance.ClientType);
                // The error code is "WIN" plus the client's Abbr plus a fixed suffix. With Abbr
                // "X" it reads "WINX0004000007", and a null config leaves just "WIN0004000007".
                _result = new WebApiResult<object>
                {
                    ErrorCode = "WIN" + appConfig?.Abbr + "0004000007",
                    Success = false,
                    Message = "connect error:" + ex.Message
                };
            }

            return new ApiResult<object>
            {
                ServiceResult = _result
            };
        }
    }
}
