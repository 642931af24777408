using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.Common;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.Service.Network;
using Galvivel.Windows.Service.Speech;
using Galvivel.Windows.WebResourceManage;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// 网络检测、H5资源包下载、语音识别
    /// </summary>
    public class ServiceTests : IDisposable
    {
        private readonly AppBaseConfig config = TestConfig.Services();

        public void Dispose()
        {
            config.LoginInfo = null;
            EventHelper.NetStatusChanged = null;
        }

        private void Login()
        {
            var login = CommonApi.SmsDoLogin(AppClientType.CloudConsultingRoom, "13800000002", "Galvivel@123", "", 1);
            config.LoginInfo = new LoginInfoModel { id = login.InnerData.id, token = login.InnerData.token };
        }

        [Fact]
        public void NetStatusService_FailedPingTurnsOfflineAndRaisesChange()
        {
            // App.config 中的检测地址无法解析
            var changes = new BlockingCollection<NetStausViewModel>();
            EventHelper.NetStatusChanged = s => changes.Add(s);
            config.IsOnline = true;
            var service = NetStatusService.GetInstance();
            service.Start();
            try
            {
                Assert.True(changes.TryTake(out var status, 20000));
                Assert.Equal(0, status.status);
                Assert.False(service.IsConnected);
                Assert.False(config.IsOnline);
            }
            finally
            {
                service.Stop();
            }
        }

        [Fact]
        public void WebResourceManager_DownloadsNewPackages_SkipsCurrentOnes_AndLoadsOneLazily()
        {
            config.noTokenClient = new List<string> { "CloudConsultingRoom" };
            var manager = WebResourceManager.GetInstance(CommonApi.RecordOssFileDownloadBehavior);
            var versions = Path.Combine(CommonUtils.GetApplicationDirectory(), "Versions");
            if (Directory.Exists(versions)) Directory.Delete(versions, true);

            Assert.True(manager.DownloadWebAppVersion("CloudConsultingRoom"));
            var workbench = manager.AppResourceInfo.webApps.Single(w => w.app_package_name == "workbench");
            Assert.True(workbench.is_downloaded);
            Assert.Equal("http://galvivel.app/workbench", workbench.local_path);
            Assert.True(File.Exists(Path.Combine(versions, "workbench", "1.0.0", "index.html")));
            Assert.Equal(FileUtil.GetFileMd5(Path.Combine(versions, "Zip", "workbench", "1.0.0.zip")), workbench.file_hash_code);
            Assert.Contains(DbService.GetInstance().GetLocalVersions(), v => v.software_id == "wa-workbench" && v.version == "1.0.0");

            // 已是当前版本：不再下载
            var zip = Path.Combine(versions, "Zip", "chat", "1.0.0.zip");
            File.SetLastWriteTime(zip, new DateTime(2020, 1, 1));
            Assert.True(manager.DownloadWebAppVersion("CloudConsultingRoom"));
            Assert.Equal(new DateTime(2020, 1, 1), File.GetLastWriteTime(zip));

            // 按需：打开 AppHostUrl 下的页面时下载（解压）该包
            Directory.Delete(Path.Combine(versions, "chat"), true);
            config.AppResourceInfo = manager.AppResourceInfo;
            manager.AppResourceInfo.webApps.Single(w => w.app_package_name == "chat").is_downloaded = false;
            Assert.True(manager.DownloadSingleResource("http://galvivel.app/chat/1.0.0/index.html"));
            Assert.True(File.Exists(Path.Combine(versions, "chat", "1.0.0", "index.html")));
        }

        [Fact]
        public void SpeechService_PostsRecordingAndReturnsText()
        {
            Login();
            config.SpeechToken = null;
            var pcm = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("n") + ".pcm");
            File.WriteAllBytes(pcm, new byte[32000]);

            var result = new SpeechService().RecognizerText(pcm).Result;

            Assert.True(result.Success, result.Message);
            Assert.Contains("32000", result.InnerData);
            Assert.False(File.Exists(pcm));
        }
    }
}
