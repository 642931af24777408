/*
 * Builds the update-setting endpoint URLs by appending fixed paths to a settable BaseUrl, read at
 * each access.
 */
namespace Galvivel.Windows.WebResourceManage
{
    public static class WebResourceApiUrl
    {
        public static string BaseUrl { get; set; }
        public static string GetUserWebAppUpdateSetting => BaseUrl + "/appClient/App/QueryUserWebAppUpdateSettingFromAppV2";
        public static string GetUserWebAppUpdateSettingV2 => BaseUrl + "/appClient/App/QueryUserWebAppUpdateSettingV2";
    }
}
