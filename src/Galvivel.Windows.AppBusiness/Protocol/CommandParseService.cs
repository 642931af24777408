/*
 * Dispatches bridge commands from the web page to handler classes. The static constructor scans
 * the executing assembly once for IBridgeProtocol types carrying BridgeProtocolApiAttribute and
 * maps each attribute name to its type. CanParseCommand turns the raw JSON into a BridgeProtocol.
 * ParseCommand then looks up input.command, creates a fresh handler, runs it, and can upload an
 * operation log in the background. An unknown command gets an ApiResult with Flag false rather
 * than an exception.
 */
using Galvivel.Windows.Models;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms.VisualStyles;
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Helper;
using Galvivel.Windows.SystemLog;
using NLog;

namespace Galvivel.Windows.AppBusiness.Protocol
{
    /// <summary>
    /// 命令解析工具类
    /// </summary>
    public class CommandParseService
    {
        protected static ILogger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Command name to handler type; filled only in the static constructor and only read
        /// afterwards.
        /// </summary>
        private static readonly Dictionary<string, Type> DicBridgeProtocolApi;
        /// <summary>
        /// Commands whose execution never produces an operation log upload.
        /// </summary>
        private static readonly List<string> excludeOperateLogList;

        static CommandParseService()
        {
            DicBridgeProtocolApi = new Dictionary<string, Type>();
            excludeOperateLogList = new List<string>()
            {
                "reportBehavior",
                "getCache",
                "setCache"
            };
            // Only types in the assembly that holds this class are scanned.
            var nameSpace = Assembly.GetExecutingAssembly();
            foreach (var type in nameSpace.GetTypes())
            {
                if (typeof(IBridgeProtocol).IsAssignableFrom(type))
                {
                    var q = type.GetCustomAttributes(typeof(BridgeProtocolApiAttribute), true)
                                .OfType<BridgeProtocolApiAttribute>();

                    var attributes = q as BridgeProtocolApiAttribute[] ?? q.ToArray();
                    if (attributes.Any())
                    {
                        foreach (var item in attributes)
                        {
                            // When two types claim the same name, the one GetTypes returns first
                            // keeps it and later ones are skipped. A type carrying several
                            // attributes registers under each name.
                            if (!DicBridgeProtocolApi.ContainsKey(item.Name))
                                DicBridgeProtocolApi.Add(item.Name, type);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 判断是否能解析该命令
        /// </summary>
        /// <param name="command"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        public static bool CanParseCommand(string command, out BridgeProtocol input)
        {
            // input is preset so the catch block has an object to read sn from. The method returns
            // false only when deserialization throws, after logging the raw text locally and
            // uploading it.
            input = new BridgeProtocol();
            try
            {
                input = ConvertUtil.DeserializeJsonToObject<BridgeProtocol>(command);
                return true;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + " -- " + command);
                LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.Debug, "0003000001", ex.Message + " -- " + command, input?.sn, "协议解析", ""));
                return false;
            }
        }

        private static IBridgeProtocol GetBridgeProtocolApi(string command)
        {
            if (DicBridgeProtocolApi.TryGetValue(command, out Type type))
            {
                if (type.FullName != null)
                {
                    // A new instance is built per call, so handler fields carry no state between
                    // commands; CreateInstance needs a public parameterless constructor.
                    return type.Assembly.CreateInstance(type.FullName) as IBridgeProtocol;
                }
            }
            return null;
        }

        /// <summary>
        /// 解析命令
        /// </summary>
        /// <param name="input"></param>
        /// <param name="context"></param>
        /// <returns>返回结果必须处理字符串后对花括号转义</returns>
        public static object ParseCommand(BridgeProtocol input, BridgeProtocolContext context)
        {
            var api = GetBridgeProtocolApi(input.command);
            if (api != null)
            {
                Trace.WriteLine(input.command);
                // The Unix millisecond timestamps bracket only Execute and are taken on the
                // calling thread before the log task starts.
                var startTime = DateTime.Now.ConvertToUnixMillisecondTimestamp<long>();
                var result = api.Execute(input, context);
                var endTime = DateTime.Now.ConvertToUnixMillisecondTimestamp<long>();
                if (AppBaseConfig.Instance.IsEnableReportOperateLog && !excludeOperateLogList.Contains(input.command))
                {
                    // The upload runs on a background task so the reply to the page is not
                    // delayed; exceptions inside it are only logged.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            string h5PackageName = string.Empty;
                            string h5Ver = string.Empty;
                            string[] url = context.Browser.GetUrl().Split('/');
                            if (url.Length > 4)
                            {
                                h5PackageName = url[3];
                                h5Ver = url[4];
                            }

                            var config = ProductInfo.GetAppCodeConfig(AppBaseConfig.Instance.ClientType);
                            LogHelper.UploadOperlogLog(new AppLogViewModel()
                            {
                                command = input.command,
                                startTime = startTime,
                                endTime = endTime,
                                executeData = context.JsonString,
                                resultData = result.ToJson(),
                                sid = string.IsNullOrEmpty(input.sn) ? CommonUtils.GetHeaderSid() : input.sn,
                                h5PackageName = h5PackageName,
                                h5Ver = h5Ver,
                                appVer = AppBaseConfig.Instance.Version,
                                sourceName = config?.SourceName
                            });
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex);
                        }
                    });
                }

                return result;
            }
            else
            {
                // An unregistered command is answered rather than thrown, so the page still
                // receives a result object.
                return new ApiResult<string>()
                {
                    Flag = false,
                    Message = "未实现该接口"
                };
            }
        }
    }
}
