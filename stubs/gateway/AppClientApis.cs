// STAND-IN (gateway): the /appClient/... endpoints (client info and update, menus, message settings, module
// rights, QR login urls, H5 package settings, install/update reports, broadcast room and short-video data).
using Newtonsoft.Json.Linq;

namespace Galvivel.Gateway.Stub
{
    public partial class Gateway
    {
        /// <summary>按客户端类型取数据，没有则取 default</summary>
        private JToken ForClient(string file, string clientType)
        {
            var data = Store.Data<JObject>(file);
            return (clientType != null ? data[clientType] : null) ?? data["default"];
        }

        private object Report(Call call)
        {
            lock (Store.Sync)
            {
                Store.State.Reports.Add(new JObject { ["path"] = call.Path, ["time"] = DateTime.Now, ["demand"] = call.Demand });
            }
            Store.Save();
            return true;
        }

        private void RegisterAppClient()
        {
            Route("/appClient/App/QueryAppClientInfo", false, c =>
            {
                var info = (JObject)ForClient("appClients.json", c.S("clientType")).DeepClone();
                info.Remove("update");
                return info;
            });
            Route("/appClient/App/QueryAppClientUpdate", false, c =>
            {
                var update = (JObject)ForClient("appClients.json", c.S("clientId"))["update"].DeepClone();
                update["app_file_url"] = BaseUrl + "/files/upgrade/";
                return update;
            });
            Route("/appClient/App/QueryServerUnixTimestamp", false, c => DateTimeOffset.Now.ToUnixTimeMilliseconds());
            Route("/appClient/App/QueryToolbarMenus", true, c => ForClient("toolbars.json", c.S("clientId")));
            // 门户（不登录的客户端）的工具栏
            Route("/appClient/Portal/QueryPortalToolbarMenus", false, c => ForClient("toolbars.json", c.S("clientId")));
            // 门户（不登录的客户端）启动后也查询高级推送配置
            Route("/appClient/App/QueryAppMessageTypeSettingAndChannel", false, c => Store.Data<JObject>("messageSettings.json"));
            Route("/appClient/App/QueryThirdModulePurview", true, c => ForClient("thirdModules.json", c.S("appType")));
            Route("/appClient/App/QueryQrcodeLoginUrl", false, c => new[] { new { code = "galvivel", name = "扫码登录", loginUrl = BaseUrl + "/files/qrlogin/index.html" } });
            Route("/appClient/App/QueryUserWebAppUpdateSettingFromAppV2", false, WebAppUpdateSetting);
            Route("/appClient/App/QueryUserWebAppUpdateSettingV2", true, WebAppUpdateSetting);
            foreach (var report in new[] { "SaveClientInstallInfo", "SaveOrganizationClientInstallInfo", "SaveUserUpdateInfo", "SaveOrganizationResourceUpdateInfo" })
            {
                Route("/appClient/App/" + report, !report.StartsWith("SaveOrganization"), Report);
            }

            Route("/appClient/Broadcast/QueryBroadcastUserSig", true, c => UserSig((string)c.Account["id"]));
            Route("/appClient/Broadcast/AllowAudienceEnterRoomFromApp", true, c =>
                Store.Data<JObject>("broadcastRooms.json")[c.S("id") ?? ""] ?? throw new BizException("404", "直播间不存在"));
            Route("/appClient/Broadcast/ReportUserEnterLeaveRoom", true, Report);
            Route("/appClient/Broadcast/QueryShortVideosPlayList", true, c => Store.Data<JArray>("shortVideos.json"));
            Route("/appClient/Broadcast/SaveShortVideosPlayRecord", true, c =>
            {
                lock (Store.Sync)
                {
                    Store.State.PlayRecords.Add(new JObject { ["userId"] = c.Account["id"], ["videoId"] = c.S("videoId"), ["playTime"] = DateTime.Now });
                }
                Store.Save();
                return true;
            });
            Route("/appClient/Broadcast/QueryShortVideosMorePlayRecord", true, c =>
            {
                var since = (DateTime?)c.D["playTime"] ?? DateTime.MinValue;
                var videos = Store.Data<JArray>("shortVideos.json");
                lock (Store.Sync)
                {
                    return Store.State.PlayRecords
                        .Where(r => (string)r["userId"] == (string)c.Account["id"] && (DateTime)r["playTime"] >= since)
                        .Select(r =>
                        {
                            var video = (JObject)videos.FirstOrDefault(v => (string)v["videoId"] == (string)r["videoId"])?.DeepClone() ?? new JObject { ["videoId"] = r["videoId"] };
                            video["playTime"] = r["playTime"];
                            video["status"] = 1;
                            return video;
                        }).ToList();
                }
            });
        }

        /// <summary>
        /// H5资源包更新配置：data/webApps.json 中的包，zip地址与MD5取自文件服务
        /// </summary>
        private object WebAppUpdateSetting(Call call)
        {
            var webApps = new JArray();
            foreach (JObject app in ForClient("webApps.json", call.S("clientId")))
            {
                var item = (JObject)app.DeepClone();
                var package = (string)item["app_package_name"];
                var version = (string)item["version"];
                item["zip_path"] = PackageUrl(package, version);
                item["file_hash_code"] = PackageMd5(package, version);
                webApps.Add(item);
            }
            return new JObject
            {
                ["webApps"] = webApps,
                ["clientInfo"] = new JObject { ["ip"] = call.RemoteIp, ["token"] = call.Token },
                ["customSettings"] = Store.Data<JObject>("customSettings.json")
            };
        }
    }
}
