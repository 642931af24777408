/*
 * Base class for bridge command handlers with a typed result. Subclasses implement DoExecute.
 * Execute, the IBridgeProtocol entry point, calls it and turns any exception into an
 * ApiResult<object> with Flag false, the exception message, and the code WIN plus client
 * abbreviation plus 0003000002. Before returning, it uploads the message and stack trace as a
 * debug log.
 */
using System;
using System.Diagnostics;
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.SystemLog;
using NLog;

namespace Galvivel.Windows.AppBusiness.Protocol
{
    public abstract class IBridgeProtocol<IResult> : IBridgeProtocol
    {
        protected ILogger logger = LogManager.GetCurrentClassLogger();

        public abstract ApiResult<IResult> DoExecute(BridgeProtocol input, BridgeProtocolContext context);

        public object Execute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                return DoExecute(input, context);
            }
            catch (Exception ex)
            {
                var config = ProductInfo.GetAppCodeConfig(AppBaseConfig.Instance.ClientType);
                LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.Debug, "0003000002", ex.Message + ex.StackTrace, input?.sn, "协议执行", ""));
                return new ApiResult<object>()
                {
                    Flag = false,
                    Code = "WIN" + config?.Abbr + "0003000002",
                    Message = ex.Message
                };
            }
        }
    }
}
