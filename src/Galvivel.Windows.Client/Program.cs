/*
 * Entry point of the desktop client. It reads the form type and the other client settings from
 * App.config appSettings and hands them to ApplicationBase.StartUp, passing the configuration step
 * as a callback.
 */
using Galvivel.Windows.AppCommon;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.ClientBase;
using System;
using System.Configuration;
using System.Linq;

namespace Galvivel.Windows.Client
{
    internal static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：按 App.config 的设置填好 AppBaseConfig 后启动
        /// </summary>
        [STAThread]
        private static void Main()
        {
            var settings = ConfigurationManager.AppSettings;
            // A missing FormType falls back to Normal; a name that is not in the enum makes
            // Enum.Parse throw.
            var formType = (FormTypeEnum)Enum.Parse(typeof(FormTypeEnum), settings["FormType"] ?? nameof(FormTypeEnum.Normal));
            // 启动时先用程序名检查是否已在运行（ApplicationBase 的单实例互斥量也用它），要在 StartUp 之前设好
            AppBaseConfig.Instance.ExeName = "Galvivel.Windows.Client.exe";
            // The callback fills AppBaseConfig.Instance from the settings captured above.
            ApplicationBase.StartUp(() =>
            {
                var config = AppBaseConfig.Instance;
                // ClientType, InnerVersion and ImAppKey have no fallback, so a missing or
                // malformed value throws from Enum.Parse, int.Parse or uint.Parse.
                config.ClientType = (AppClientType)Enum.Parse(typeof(AppClientType), settings["ClientType"]);
                config.AppClientId = settings["AppClientId"];
                config.AppName = settings["AppName"];
                config.WebAppName = settings["WebAppName"];
                config.Namespace = typeof(Program).Namespace;
                config.Version = settings["Version"];
                config.InnerVersion = int.Parse(settings["InnerVersion"]);
                config.UserAgent = settings["UserAgent"];
                // A missing SystemEnvironment falls back to Production.
                config.Environment = (SystemEnvironmentName)Enum.Parse(typeof(SystemEnvironmentName), settings["SystemEnvironment"] ?? nameof(SystemEnvironmentName.Production));
                config.GatewayUrl = settings["GatewayUrl"];
                config.LogUrl = settings["LogUrl"];
                config.WebSocketUrl = settings["WebSocketUrl"];
                config.AppHostUrl = settings["AppHostUrl"];
                config.CallingH5Url = settings["CallingH5Url"];
                config.RegisterUrl = settings["RegisterUrl"];
                config.CompanyName = settings["CompanyName"];
                // Only the exact value "1" enables develop mode; "true" does not.
                config.IsDevelopMode = settings["IsDevelopMode"] == "1";
                config.SystemConfigs.ImAppKey = uint.Parse(settings["ImAppKey"]);
                // The value is split on commas with empty entries dropped, so "a,,b" gives [a, b],
                // and a missing setting gives an empty list.
                config.noTokenClient = (settings["NoTokenClient"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }, formType);
        }
    }
}
