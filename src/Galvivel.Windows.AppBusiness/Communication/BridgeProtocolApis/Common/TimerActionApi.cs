/*
 * Lets the page query, start or stop the sync scheduler held by SyncManager.Instance. The action
 * name is parsed from the request JSON into the nested TimerActionModel and dispatched through a
 * switch. The outcome is reported with Flag, Message and an optional payload. Any exception is
 * logged and reported as Flag false with its message.
 */
using System;

using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.TaskScheduler;

using NLog;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    /// <summary>
    /// 定时器执行协议
    /// </summary>
    [BridgeProtocolApi("timerAction")]
    public class TimerActionApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 执行方法
        /// </summary>
        /// <param name="input">协议数据</param>
        /// <param name="context">上下文</param>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            try
            {
                #region 解析参数
                BridgeProtocol<TimerActionModel> _args = ConvertUtil.DeserializeJsonToObject<BridgeProtocol<TimerActionModel>>(context.JsonString);

                string errmsg = "";
                object innerData = null;
                // A missing body is the only validation failure; it gives Flag false with the
                // message below.
                if (_args.args.Data == null)
                {
                    errmsg = "参数不能为空！";
                }
                else
                {
                    switch (_args.args.Data.action)
                    {
                        case "query":
                            // Only query produces a payload, for example { isStart = true } while
                            // the scheduler runs. Start and stop return null InnerData.
                            innerData = new { isStart = SyncManager.Instance.IsRunning };
                            break;
                        case "start":
                            SyncManager.Instance.Run();
                            break;
                        case "stop":
                            SyncManager.Instance.Shutdown();
                            break;
                        // Unknown actions, including a null action, do nothing yet still reply
                        // with Flag true and an empty message.
                        default: break;
                    }
                }
                #endregion

                return new ApiResult<object>
                {
                    Flag = string.IsNullOrEmpty(errmsg),
                    Message = errmsg,
                    ServiceResult = new WebApiResult<object>()
                    {
                        InnerData = innerData
                    }
                };
            }
            catch (Exception ex)
            {
                // Failures in parsing, Run or Shutdown land here and are reported with Flag false.
                logger.Error(ex.Message + ex.StackTrace);
                return new ApiResult<object>
                {
                    Flag = false,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// 定时器方法名称
        /// </summary>
        private class TimerActionModel
        {
            /// <summary>
            /// Holds the requested action, which is matched case-sensitively against query, start
            /// and stop.
            /// </summary>
            public string action { set; get; }
        }
    }
}
