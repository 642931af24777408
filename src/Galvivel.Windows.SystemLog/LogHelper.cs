/*
 * Builds the headers and endpoint URL for the two log kinds and hands the serialized models to
 * LogApiService.PostAsync, ignoring the text it returns.
 */
using System;
using System.Collections.Generic;
using Galvivel.Windows.BaseModel;
using NLog;
using Newtonsoft.Json;
using System.Threading.Tasks;
namespace Galvivel.Windows.SystemLog
{
    public class LogHelper
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        public static async Task UploadLog(LogViewModel model)
        {
            // Both uploads send protocol-version 2.0, but only error logs carry the access token,
            // and only when login info with a non-empty token exists.
            var headers = new Dictionary<string, string>() { { "protocol-version", "2.0" } };
            if (AppBaseConfig.Instance.LoginInfo != null && !string.IsNullOrEmpty(AppBaseConfig.Instance.LoginInfo.token))
            {
                headers.Add("access-token", AppBaseConfig.Instance.LoginInfo.token);
            }
            var url = AppBaseConfig.Instance.LogUrl + "/log/sendAppErrorLog";
            // A record whose request URL is this error endpoint is not sent, so failures reported
            // about the log upload itself are not posted back to it.
            if (model.reqUrl != url)
            {
                await LogApiService.PostAsync(url, JsonConvert.SerializeObject(model), headers);
            }
        }
        public static async Task UploadOperlogLog(AppLogViewModel model)
        {
            var headers = new Dictionary<string, string>() { { "protocol-version", "2.0" } };
            var url = AppBaseConfig.Instance.LogUrl + "/log/sendAppOperlogLog";
            await LogApiService.PostAsync(url, JsonConvert.SerializeObject(model), headers);
        }
    }
}
