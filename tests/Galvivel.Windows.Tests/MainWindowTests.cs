/*
 * Runs FrmMain and the windows it opens on a dedicated UI thread through UiThread, while the test
 * thread acts as the browser side: it calls page commands with RunPageCall and reads replies from
 * the appCallWebV2 scripts the client executed. The constructor logs the doctor account in through
 * CommonApi, initialises the IM SDK when needed and runs the post-login configuration. Every test
 * that shows a main form raises afterLoginDone, the number of push-configuration queries the
 * gateway should have seen once that form's background work has finished. Dispose waits for that
 * count before closing forms and clearing login, so late requests do not run with a cleared token.
 * Message boxes raised on the UI thread are answered with ui.Answer and their texts queued in
 * ui.Dialogs.
 */
using Galvivel.Windows.AppBusiness.General;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.Common;
using Galvivel.Windows.NetRequest;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.TIMSdk;
using Galvivel.Windows.UICommon.UIFrames.Controls;
using Galvivel.Windows.UICommon.UIFrames.Forms;
using Galvivel.Windows.UIControl;
using Galvivel.Windows.UIControl.Controls;
using ManageLiteAV;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// 主窗体 FrmMain 与它打开的子窗口：登录后的主窗体在界面线程上运行，页面命令从测试线程（如同浏览器线程）经桥接进来
    /// </summary>
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own instance, so TestConfig.Services() and a new UiThread are created
        /// per test.
        /// </summary>
        private readonly AppBaseConfig config = TestConfig.Services();
        private readonly GatewayHost gateway = GatewayHost.Shared;
        /// <summary>
        /// ui.Run executes a lambda on the UI thread and returns its result; forms created there
        /// belong to that thread, so later reads of their controls also go through ui.Run.
        /// </summary>
        private readonly UiThread ui = new UiThread();
        /// <summary>
        /// The form opened by OpenMain or a start-up test; Dispose unhooks its closing handler
        /// before disposing it.
        /// </summary>
        private FrmMain main;
        /// <summary>主窗体加载时启动的登录后线程都跑完时，网关上查推送配置（它的最后一个请求）的次数</summary>
        private int afterLoginDone;

        public MainWindowTests()
        {
            // Emptied here; the start-up tests fill it with their own client ids before calling
            // DoConfig.
            config.noTokenClient = new List<string>();
            // The IM SDK is initialised only if its login status is not 1 and must return code 0;
            // Dispose uninitialises it.
            if (NativeTIm.TIMGetLoginStatus() != 1) Assert.Equal(0, TImSdkService.GetInstance.InitTImSdk(1400000001).Code);
            // 医生端（程序的默认启动）：登录后配置取资源包、用户、工具栏与机构
            config.ClientType = AppClientType.Doctor;
            Login();
            // The baseline is the gateway's count of push-configuration queries before any main
            // form opens; each started main form adds one expected query.
            afterLoginDone = gateway.Calls("QueryAppMessageTypeSettingAndChannel");
            var configured = LoginBusiness.DoConfigAfterLogin();
            // configured.Item2 is the message the assertion reports when configuration fails.
            Assert.True(configured.Item1, configured.Item2);
        }

        public void Dispose()
        {
            // The order matters: wait for the post-login work, tear down forms on the UI thread,
            // then clear login and the IM SDK.
            WaitAfterLogin();
            ui.Run(() =>
            {
                // 收起测试中打开的窗体，不走主窗体的退出登录（确认后结束进程）
                if (main != null) main.FormClosing -= (FormClosingEventHandler)Delegate.CreateDelegate(typeof(FormClosingEventHandler), main, "FrmMain_FormClosing");
                // Forms are disposed on the UI thread that created them; ToList copies OpenForms
                // because disposing removes entries.
                foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
            });
            ui.Dispose();
            config.LoginInfo = null;
            TImSdkService.GetInstance.UnInitTImSdk();
        }

        /// <summary>
        /// 等登录后线程跑完，再清登录或重新登录：否则它余下的请求带着失效的 token，在后台线程上弹框（Mono 下两个线程同时操作界面会崩溃）；
        /// 未登录的启动里它本就会弹框，由界面线程的定时器在它自己的线程上应答
        /// </summary>
        private void WaitAfterLogin() => SpinWait.SpinUntil(() => gateway.Calls("QueryAppMessageTypeSettingAndChannel") >= afterLoginDone, 5000);

        private void Login()
        {
            // Logs the fixed doctor account in through the API and keeps its id and token;
            // TimUserSig is cleared so no signature from an earlier login remains.
            var login = CommonApi.SmsDoLogin(config.ClientType, "13800000001", "Galvivel@123", "", 1);
            config.LoginInfo = new LoginInfoModel { id = login.InnerData.id, token = login.InnerData.token };
            config.SystemConfigs.TimUserSig = null;
        }

        /// <summary>程序的做法：登录、启动界面之后打开主窗体</summary>
        private FrmMain OpenMain()
        {
            // The form is created and shown on the UI thread; afterLoginDone goes up there because
            // showing FrmMain starts post-login work that ends with one more push-configuration
            // query.
            main = ui.Run(() =>
            {
                var form = new FrmMain();
                form.Show();
                afterLoginDone++;
                return form;
            });
            return main;
        }

        /// <summary>
        /// Reads a private instance field from the object's runtime type; private fields declared
        /// on a base class are not found this way, and an unknown name makes GetField return null
        /// and the call throw.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        /// <summary>
        /// Snapshot of the open forms of type T, taken on the UI thread.
        /// </summary>
        private List<T> Open<T>() where T : Form => ui.Run(() => Application.OpenForms.OfType<T>().ToList());

        /// <summary>
        /// Depth-first search: a direct child browser wins, otherwise each child is searched in
        /// control order; returns null when there is none.
        /// </summary>
        private static ChromiumWebBrowser BrowserOf(Control owner) =>
            owner.Controls.OfType<ChromiumWebBrowser>().FirstOrDefault() ?? owner.Controls.Cast<Control>().Select(BrowserOf).FirstOrDefault(b => b != null);

        /// <summary>客户端发给某个页面的消息（appCallWebV2 的参数）</summary>
        private static List<JObject> Messages(ChromiumWebBrowser browser) => browser.ExecutedScripts
            .Where(s => s.StartsWith("appCallWebV2("))
            .Select(s => JObject.Parse(JsonConvert.DeserializeObject<string>(s.Substring(13, s.Length - 14)))).ToList();

        /// <summary>某个窗体里的页面调用一个命令（在调用线程上，如同浏览器线程），返回应答</summary>
        private static JObject PageCall(ChromiumWebBrowser browser, string command, object data)
        {
            // Replies come back as appCallWebV2 scripts carrying the same sn, so a fresh sn picks
            // out this call's reply; Single throws if the reply is missing or appears twice.
            var sn = Guid.NewGuid().ToString("n");
            // The envelope is serialized twice, so webCallAppV2 receives it as one JavaScript
            // string argument.
            browser.RunPageCall("GalvivelJsApi.webCallAppV2(" + JsonConvert.SerializeObject(JsonConvert.SerializeObject(new { version = "2.0", command, sn, args = new { config = new { }, data } })) + ")");
            return Messages(browser).Single(m => (string)m["sn"] == sn);
        }

        /// <summary>
        /// Location of the payload in a reply: args.data.serviceResult.InnerData.
        /// </summary>
        private static JToken Inner(JObject reply) => reply["args"]["data"]["serviceResult"]["InnerData"];

        /// <summary>
        /// The doctor main form has one menu item and one tab per toolbar entry, switching tabs
        /// tells both pages their new status, closing asks to confirm logout, and a close for
        /// application exit asks nothing.
        /// </summary>
        [Fact]
        public void MainWindow_OneTabPerToolbarMenu_SwitchesTabsTellingPages_AndExitAsksFirst()
        {
            OpenMain();
            // Opening the form registers it as config.MainForm.
            Assert.Same(main, config.MainForm);
            var menu = Field<LMenu>(main, "menuList");
            var tabs = Field<LTabControl>(main, "pageList");
            Assert.Equal(new[] { "工作台", "消息" }, ui.Run(() => Enumerable.Range(0, menu.Items.Count).Select(i => menu.Items[i].Text).ToArray()));
            var pages = ui.Run(() => tabs.TabPages.Cast<TabPage>().Select(BrowserOf).ToArray());
            // Each tab holds a browser on the versioned index page of its package; the calling URL
            // is taken from the chat package.
            Assert.Collection(pages, p => Assert.EndsWith("/workbench/1.0.0/index.html", p.Address), p => Assert.EndsWith("/chat/1.0.0/index.html", p.Address));
            Assert.EndsWith("/chat/1.0.0/index.html#/main/call", config.CallingH5Url);

            // 点菜单第二项：切到第二个页签，第二个页面收到 active、第一个收到 inactive
            ui.Run(() => typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(menu, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, menu.ItemHeight + menu.ItemHeight / 2, 0) }));
            // The click above lands at y = ItemHeight + ItemHeight / 2, the middle of the second
            // row (with ItemHeight 40, y = 60), so tab index 1 is selected.
            Assert.Equal(1, ui.Run(() => tabs.SelectedIndex));
            // A page's status is the one in the last appNoticeWindowStatusChange message it
            // received.
            string Status(ChromiumWebBrowser page) => (string)Messages(page).Last(m => (string)m["command"] == "appNoticeWindowStatusChange")["args"]["data"]["status"];
            Assert.Equal(("inactive", "active"), (Status(pages[0]), Status(pages[1])));

            // 关闭先确认退出登录：取消则主窗体留着
            ui.Answer = "Cancel";
            // With the answer set to Cancel, closing shows the logout question and the form stays
            // visible.
            ui.Run(() => main.Close());
            Assert.Equal("确定退出登录？", ui.Dialogs.Take());
            Assert.True(ui.Run(() => main.Visible));
            // 重启（Application.Restart 关闭各窗体）不问退出登录
            ui.Run(() => FormHelper.Call(main, "FrmMain_FormClosing", main, new FormClosingEventArgs(CloseReason.ApplicationExitCall, false)));
            // FrmMain_FormClosing is called directly with CloseReason.ApplicationExitCall, and no
            // message box is raised for that reason.
            Assert.Empty(ui.Dialogs);
        }

        /// <summary>
        /// The tab start-up for the KSbrowser client, without login, configures through DoConfig
        /// and opens FrmMainTab with the same two menu items.
        /// </summary>
        [Fact]
        public void TabStart_WithoutLogin_FrmMainTabHasOneTabPerToolbarMenuOfTheClient()
        {
            // 程序的 Tab 启动：不登录，启动界面按客户端（KSbrowser）配置，再打开 FrmMainTab
            config.LoginInfo = null;
            config.SiderBarForms = null;
            config.ClientType = AppClientType.KSbrowser;
            config.noTokenClient = new List<string> { "KSbrowser", config.AppClientId };
            config.ProductManager.Remove("KSbrowser");
            var configured = LoginBusiness.DoConfig();
            Assert.True(configured.Item1, configured.Item2);
            main = ui.Run(() =>
            {
                var form = new FrmMainTab();
                form.Show();
                afterLoginDone++;
                return form;
            });
            // menuList is declared on FrmMain, so it is read through typeof(FrmMain); Field<T>
            // would search only FrmMainTab's own fields.
            var menu = (LMenu)typeof(FrmMain).GetField("menuList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
            Assert.Equal(new[] { "工作台", "消息" }, ui.Run(() => Enumerable.Range(0, menu.Items.Count).Select(i => menu.Items[i].Text).ToArray()));
        }

        /// <summary>
        /// FrmMainBrowser's browser starts right below the title bar LForm draws and ends at the
        /// bottom of the client area.
        /// </summary>
        [Fact]
        public void BrowserStart_FrmMainBrowserKeepsItsPageBelowTheTitleBar()
        {
            // 程序的 Browser 启动打开 FrmMainBrowser：页面不盖住 LForm 画的标题栏（关闭、最小化按钮）
            var form = ui.Run(() =>
            {
                var f = new FrmMainBrowser();
                f.Show();
                return f;
            });
            var page = ui.Run(() => BrowserOf(form).Bounds);
            // Top must equal TitleBarHeight and Bottom the client height, so the page fills
            // exactly the client area below the title bar.
            Assert.Equal((form.TitleBarHeight, form.ClientSize.Height), (page.Top, page.Bottom));
        }

        /// <summary>
        /// Insurance start-up opens the JiLin insurance package for the insurance client, and a
        /// different area opens its own package.
        /// </summary>
        [Fact]
        public void InsuranceStart_FrmInsuranceMainOpensTheH5PackageOfTheInsuranceArea()
        {
            // 程序的 Insurance 启动：医保库登录（区域吉林）后，启动界面按医保客户端（1000008）取资源包，再打开 FrmInsuranceMain
            _ = new InsuranceTests();
            config.LoginInfo = null;
            config.ClientType = (AppClientType)1000008;
            config.noTokenClient = new List<string> { "1000008", config.AppClientId };
            config.ProductManager.Remove("1000008");
            var configured = LoginBusiness.DoConfig();
            Assert.True(configured.Item1, configured.Item2);
            var insuranceMain = ui.Run(() =>
            {
                var form = new FrmInsuranceMain();
                form.Show();
                afterLoginDone++;
                return form;
            });
            Assert.EndsWith("/medical-insurance-jilin/1.0.0/index.html", ui.Run(() => BrowserOf(insuranceMain).Address));

            // 设为另一区域（广西）的医保客户端打开该区域的包
            var setting = MedicalInsurance.MedicalInsurance.InsuranceContext.Instance.InsuranceSetting;
            // The area is switched on the live setting and restored in finally, so later tests
            // keep the original area.
            var area = setting.Area;
            setting.Area = MedicalInsurance.MedicalInsurance.InsuranceArea.GuangXi;
            try
            {
                var guangXi = ui.Run(() =>
                {
                    var form = new FrmInsuranceMain();
                    form.Show();
                    return form;
                });
                Assert.EndsWith("/medical-insurance-guangxi/1.0.0/index.html", ui.Run(() => BrowserOf(guangXi).Address));
            }
            finally
            {
                setting.Area = area;
            }
        }

        /// <summary>
        /// A one-second silent WAV uploaded to the gateway's file service and opened as a chat file
        /// plays in FrmVlcPlayer to its end, which fills the progress bar.
        /// </summary>
        [Fact]
        public void ChatAudio_OpensTheVlcPlayerWhichPlaysTheFileToItsEnd()
        {
            OpenMain();
            // 一秒静音的 WAV（8 kHz、16 位、单声道）放到文件服务上
            var wav = new MemoryStream();
            // leaveOpen is true so the stream stays readable after the writer is disposed.
            using (var writer = new BinaryWriter(wav, Encoding.ASCII, true))
            {
                // The RIFF size is 36 + 16000: the file length minus the 8-byte RIFF header, that
                // is the 4-byte WAVE tag, the 24-byte fmt chunk and the 8-byte data header, plus
                // 16000 data bytes.
                writer.Write(Encoding.ASCII.GetBytes("RIFF")); writer.Write(36 + 16000); writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                // fmt chunk: length 16, format 1 (PCM), 1 channel, 8000 samples per second, byte
                // rate 8000 × 2 = 16000, block align 2, 16 bits per sample.
                writer.Write(16); writer.Write((short)1); writer.Write((short)1); writer.Write(8000); writer.Write(16000); writer.Write((short)2); writer.Write((short)16);
                // 16000 zero bytes are 8000 16-bit samples, one second at 8000 Hz.
                writer.Write(Encoding.ASCII.GetBytes("data")); writer.Write(16000); writer.Write(new byte[16000]);
            }
            // A fresh name per run, so no file from an earlier run on the shared gateway is picked
            // up.
            var url = gateway.Url + "/files/oss/chat/voice-" + Guid.NewGuid().ToString("n") + ".wav";
            // PUT stores the bytes at the URL that openChatFile receives.
            using (var client = new WebClient()) client.UploadData(url, "PUT", wav.ToArray());
            using (var page = new BridgePage())
            {
                // type 2 with this URL is what opens FrmVlcPlayer, as the next assertion requires.
                page.Call("openChatFile", new { type = 2, fileUrl = url });
                var player = Assert.Single(Open<FrmVlcPlayer>());
                // libvlc 放完（本机没有声卡，声音不出）：EndReached 把进度条拉满
                ui.WaitUntil(() => Field<bool>(player, "isPlaybackFinished"), 15000);
                Assert.Equal(100, ui.Run(() => Field<TrackBar>(player, "trackBar1").Value));
            }
        }

        /// <summary>
        /// Switching to another organisation asks for confirmation, writes the new clinic, triggers
        /// a restart and makes the account's current organisation the new one; choosing the current
        /// organisation does nothing, and closing afterwards neither asks nor exits.
        /// </summary>
        [Fact]
        public void OrganisationSwitch_ConfirmedChangesOrganisationLogsOutAndRestartsWithoutExitPrompt()
        {
            var restarts = 0;
            // AppRestart is replaced by a counter so the test can count restarts.
            AppEvent.AppRestart = () => restarts++;
            var userInfoFile = Path.Combine(CommonUtils.GetApplicationDirectory(), "userInfo.json");
            // 有多个机构的云诊室医生可切换机构
            config.ClientType = AppClientType.CloudConsultingRoom;
            OpenMain();
            // The post-login requests are waited for before the organisation menu is read.
            WaitAfterLogin();
            var orgs = ui.Run(() => Field<ContextMenuStrip>(main, "contextMenu").Items.Cast<ToolStripMenuItem>().ToList());
            // The two organisations are listed with the current one checked.
            Assert.Equal(new[] { ("城东社区卫生服务中心", true), ("城西大药房", false) }, orgs.Select(o => (o.Text, o.Checked)));
            // Choose invokes the protected ToolStrip.OnItemClicked on the context menu, which
            // raises its ItemClicked event for the given item.
            void Choose(ToolStripItem item) => ui.Run(() => typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Field<ContextMenuStrip>(main, "contextMenu"), new object[] { new ToolStripItemClickedEventArgs(item) }));
            try
            {
                // 当前机构：什么都不做
                Choose(orgs[0]);
                Assert.Empty(ui.Dialogs);

                Choose(orgs[1]);
                Assert.Equal("是否确定要切换机构？", ui.Dialogs.Take());
                // Confirming the switch leads to exactly one restart and records the new clinic in
                // userInfo.json.
                Assert.Equal(1, restarts);
                Assert.Equal("城西大药房", (string)JObject.Parse(File.ReadAllText(userInfoFile))["Clinic"]);
                // 重新登录后是新机构
                Login();
                // A fresh login reports org002 as the staff organisation.
                Assert.Equal("org002", CommonApi.QueryYgjCurrentLoginHumanInfoByToken().InnerData.staffCaOrganizeId);

                // 重启不经过退出登录：关闭主窗体不再询问、不结束进程
                ui.Run(() => main.Close());
                // After the restart path the form closes and is disposed without any question.
                Assert.True(ui.Run(() => main.IsDisposed));
                Assert.Empty(ui.Dialogs);
            }
            finally
            {
                // Removes the counter, logs in again and switches the account back to org001 and
                // o001, so other tests see the first organisation as current.
                AppEvent.AppRestart = null;
                Login();
                CommonApi.ChangeYgjStaffOrganize(new Models.CloudConsultingRoom.Organize.ChangeDoctorOrganizeInput { caOrganizeId = "org001", organizeId = "o001", token = config.LoginInfo.token });
            }
        }

        /// <summary>
        /// Page commands open sub-windows: one reused FrmNewPage, a LRTC main window, window
        /// picking, the control bar, a chat file download and full-screen images.
        /// </summary>
        [Fact]
        public void PageOpensSubWindows_PageWindowOnce_LrtcWindowShareWindowPickAndControlBar_ChatFile_FullScreenImage()
        {
            OpenMain();
            using (var page = new BridgePage())
            {
                // 没有 config 的普通页面：打开一个新窗口；再打开同类窗口时用已开的那个
                var url = "http://galvivel.app/workbench/1.0.0/index.html#/rx";
                // cmdAppOpenUrl without config opens FrmNewPage with the given title and URL; a
                // second call reuses that window, and the window stays listed in WindowsManager
                // until it closes.
                Assert.True((bool)Inner(page.Call("cmdAppOpenUrl", new { url, title = "处方单" })));
                var newPage = Assert.Single(Open<FrmNewPage>());
                Assert.Equal(("处方单", url), ui.Run(() => (newPage.Text, BrowserOf(newPage).Address)));
                page.Call("cmdAppOpenUrl", new { url = url + "2", title = "处方单2" });
                Assert.Same(newPage, Assert.Single(Open<FrmNewPage>()));
                Assert.Contains(newPage, WindowsManager.Instance.WindowList);
                ui.Run(() => newPage.Close());
                Assert.DoesNotContain(newPage, WindowsManager.Instance.WindowList);

                // 会议主窗口：只开它，不再落到普通页面
                var lrtcUrl = "http://galvivel.app/workbench/1.0.0/index.html#/lrtc";
                // cmdLrtcOpenMainWindow opens only FrmLrtcMainWindow and no FrmNewPage.
                page.Call("cmdLrtcOpenMainWindow", new { url = lrtcUrl });
                var lrtc = Assert.Single(Open<FrmLrtcMainWindow>());
                Assert.Empty(Open<FrmNewPage>());
                Assert.Equal(lrtcUrl, ui.Run(() => BrowserOf(lrtc).Address));
                // 关掉再开：只由新开的窗口应答
                ui.Run(() => lrtc.Close());
                // After the first window is closed, the command opens a new one and exactly one is
                // open.
                page.Call("cmdLrtcOpenMainWindow", new { url = lrtcUrl });
                lrtc = Assert.Single(Open<FrmLrtcMainWindow>());

                // 会议页面选共享窗口：弹出窗口选择，选中主窗体，页面拿到它的句柄
                var picked = Task.Run(() => PageCall(ui.Run(() => BrowserOf(lrtc)), "cmdLrtcSelectShareWindow", new { }));
                ui.WaitUntil(() => Application.OpenForms.OfType<FrmLtrcWindowSelector>().Any(f => f.Visible));
                ui.Run(() =>
                {
                    var selector = Application.OpenForms.OfType<FrmLtrcWindowSelector>().Single();
                    var list = (ListBox)selector.Controls["listWindows"];
                    // The list items are form objects, so main can be selected directly.
                    list.SelectedItem = main;
                    ((Button)selector.Controls["btnOk"]).PerformClick();
                });
                Assert.True(picked.Wait(10000));
                // Item2 of the reply is the chosen window's handle as a decimal string.
                Assert.Equal(ui.Run(() => main.Handle).ToString(), (string)Inner(picked.Result)["Item2"]);

                // 会议浮动工具条：圆角显示；开摄像头、麦克风，停止共享关闭工具条
                var bar = ui.Run(() =>
                {
                    var form = new FrmLrtcControlBar();
                    form.Show();
                    return form;
                });
                // A non-null Region means the rounded shape has been applied.
                ui.WaitUntil(() => bar.Region != null);
                ui.Run(() => Field<Button>(bar, "btnCamera").PerformClick());
                ui.Run(() => Field<Button>(bar, "btnMicrophone").PerformClick());
                // Each button shows a message box naming the enabled device and changes its text
                // to the matching turn-off action.
                Assert.Equal(new[] { "摄像头 已启用", "麦克风 已启用" }, new[] { ui.Dialogs.Take(), ui.Dialogs.Take() });
                Assert.Equal(("关闭摄像头", "关闭麦克风"), ui.Run(() => (Field<Button>(bar, "btnCamera").Text, Field<Button>(bar, "btnMicrophone").Text)));
                ui.Run(() => Field<Button>(bar, "btnStopShare").PerformClick());
                // Stop share disposes the bar.
                Assert.True(ui.Run(() => bar.IsDisposed));

                // 聊天文件（非音视频）：下载到 我的文档/ImFiles
                var name = "chat-" + Guid.NewGuid().ToString("n") + ".txt";
                using (var client = new WebClient()) client.UploadData(gateway.Url + "/files/oss/chat/" + name, "PUT", Encoding.UTF8.GetBytes("化验单"));
                // This chat file is downloaded to ImFiles under the user's Personal folder,
                // keeping its name.
                page.Call("openChatFile", new { type = 4, fileUrl = gateway.Url + "/files/oss/chat/" + name });
                var saved = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ImFiles", name);
                // 下载在后台线程进行，界面线程不等它：等文件写完
                string text = null;
                // ReadAllText throws an IOException while the file is missing or still locked, so
                // it is retried until it succeeds.
                ui.WaitUntil(() => { try { text = File.ReadAllText(saved); return true; } catch (IOException) { return false; } });
                Assert.Equal("化验单", text);
                File.Delete(saved);
            }

            // 主窗体页面全屏看图（JPEG 照片）：遮罩上显示图片，点遮罩关闭
            var tab = ui.Run(() => BrowserOf(Field<LTabControl>(main, "pageList").TabPages[0]));
            // The page asks for a full-screen view of one 400×300 JPEG with a red centre.
            PageCall(tab, "cmdFullScreenShowMedia", new { type = "image", backgroundAlpha = 0.6, source = new[] { Image24(System.Drawing.Color.Red, System.Drawing.Imaging.ImageFormat.Jpeg, 400, 300) } });
            ui.WaitUntil(() => Picture() != null);
            // The picture box holds the image at its original size.
            Assert.Equal(new System.Drawing.Size(400, 300), ui.Run(() => Picture().Image.Size));
            // 屏幕上是这张图（红色），不是空白
            ui.WaitUntil(() => Shows(Picture(), p => p.R > 200 && p.G < 60 && p.B < 60), 5000);
            // A click on the mask, the owner of the picture's form, closes both the picture window
            // and the mask, so the open-form count drops by 2.
            var opened = ui.Run(() => Application.OpenForms.Count);
            ui.Run(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Picture().FindForm().Owner, new object[] { EventArgs.Empty }));
            ui.WaitUntil(() => Picture() == null && Application.OpenForms.Count == opened - 2);
        }

        /// <summary>全屏看图窗口里显示着图片的图片框</summary>
        private static PictureBox Picture() => Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<PictureBox>()).FirstOrDefault(p => p.Image != null);

        /// <summary>白底上一个色块的 24 位图片（照片、不透明 PNG 的格式），页面传来的 data URI</summary>
        private static string Image24(System.Drawing.Color color, System.Drawing.Imaging.ImageFormat format, int width, int height)
        {
            // For 400×300 the block is drawn at (100, 75) with size 200×150, a quarter in from
            // each side, on white; the MIME type is the lower-case format name, e.g. image/jpeg or
            // image/png.
            using (var image = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            using (var stream = new MemoryStream())
            {
                using (var g = System.Drawing.Graphics.FromImage(image))
                using (var brush = new System.Drawing.SolidBrush(color))
                {
                    g.Clear(System.Drawing.Color.White);
                    g.FillRectangle(brush, width / 4, height / 4, width / 2, height / 2);
                }
                image.Save(stream, format);
                return $"data:image/{format.ToString().ToLower()};base64," + Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>屏幕上看图窗口里图片框可见的部分有这种颜色（Mono 下没有窗口管理器时，图片框偶尔停在窗口缩小前的尺寸，中心落在窗口外）</summary>
        private static bool Shows(PictureBox picture, Func<System.Drawing.Color, bool> match)
        {
            // Only the part of the picture box inside its form's bounds is captured, so a box
            // larger than its window is not sampled outside it.
            var box = System.Drawing.Rectangle.Intersect(picture.RectangleToScreen(picture.ClientRectangle), picture.FindForm().Bounds);
            using (var shot = new System.Drawing.Bitmap(box.Width, box.Height))
            {
                using (var g = System.Drawing.Graphics.FromImage(shot)) g.CopyFromScreen(box.Location, System.Drawing.Point.Empty, box.Size);
                // Every fourth pixel in each direction is tested, and the first match returns
                // true.
                for (var y = 0; y < box.Height; y += 4)
                    for (var x = 0; x < box.Width; x += 4)
                        if (match(shot.GetPixel(x, y))) return true;
                return false;
            }
        }

        /// <summary>
        /// With two images, the point at the centre of the 下一张 button hits the button rather than
        /// the picture and its window is enabled for input; next shows the second, blue image, and
        /// previous grows the window back to the first image.
        /// </summary>
        [Fact]
        public void FullScreenImages_NextButtonAboveThePictureShowsTheSecondImage()
        {
            OpenMain();
            var tab = ui.Run(() => BrowserOf(Field<LTabControl>(main, "pageList").TabPages[0]));
            var images = new[] { Image24(System.Drawing.Color.Red, System.Drawing.Imaging.ImageFormat.Jpeg, 400, 300), Image24(System.Drawing.Color.Blue, System.Drawing.Imaging.ImageFormat.Png, 320, 200) };
            PageCall(tab, "cmdFullScreenShowMedia", new { type = "image", backgroundAlpha = 0.6, source = images });
            ui.WaitUntil(() => Picture() != null);
            // 用户在 下一张 的位置点到的是它，不是压在上面的图片；它的窗体收得到鼠标（Mono 的窗口系统里是启用的）
            var (next, enabled) = ui.Run(() =>
            {
                // The dialog is the picture box's parent, which also holds the navigation buttons.
                var dialog = Picture().Parent;
                var button = dialog.Controls.OfType<Button>().Single(b => b.Text == "下一张");
                // XplatUI is an internal class of the Windows Forms assembly in use; its IsEnabled
                // is reached through reflection and called with the dialog's handle.
                var isEnabled = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("IsEnabled", BindingFlags.NonPublic | BindingFlags.Static);
                // GetChildAtPoint at the button centre returns the topmost child there, so a
                // picture stacked above the button would be returned instead.
                return (dialog.GetChildAtPoint(new System.Drawing.Point(button.Left + button.Width / 2, button.Top + button.Height / 2)), (bool)isEnabled.Invoke(null, new object[] { dialog.Handle }));
            });
            Assert.Equal(("下一张", true), (next?.Text, enabled));
            ui.Run(() => ((Button)next).PerformClick());
            Assert.Equal(new System.Drawing.Size(320, 200), ui.Run(() => Picture().Image.Size));
            ui.WaitUntil(() => Shows(Picture(), p => p.B > 200 && p.R < 60 && p.G < 60), 5000);
            // 回到大一些的第一张：窗体随图片放大回去，不停在小图的尺寸
            ui.Run(() => Picture().Parent.Controls.OfType<Button>().Single(b => b.Text == "上一张").PerformClick());
            // The dialog is back at 400×300 after going back from the 320×200 image.
            Assert.Equal(new System.Drawing.Size(400, 300), ui.Run(() => Picture().Parent.Size));
        }

        /// <summary>另一账号发来的自定义消息，经 IM 替身送达</summary>
        private static void CustomFrom(string sender, string desc, string data) =>
            ImInbox.Send(new { sender, message_elem_array = new[] { new { elem_type = 3, custom_elem_data = data, custom_elem_desc = desc, custom_elem_ext = "" } } });

        /// <summary>
        /// IM custom messages open the inquiry window and feed its prescription page, the close
        /// status ends it, and a platform video call opens the calling window.
        /// </summary>
        [Fact]
        public void ImMessagesOpenInquiryAndCallingWindows_InquiryAcceptsAndEndsWithPrescription()
        {
            TimHandler.Instance.Init();
            OpenMain();
            // AppLoginTime is set ten seconds in the past, before any message this test sends.
            config.AppLoginTime = DateTimeOffset.Now.ToUnixTimeSeconds() - 10;
            const string ask = "{\"data\":{\"senderImUserId\":\"pharmacy-im\",\"senderHumanId\":\"h2\",\"senderHumanName\":\"李药师\",\"roomId\":\"room-1\",\"roomName\":\"问诊室\",\"senderCompanyName\":\"城西大药房\"}}";
            CustomFrom("pharmacy-im", "YUNWENZHEN.IM_PHARMACY_ASK_DOCTOR", ask);
            ui.WaitUntil(() => Application.OpenForms.OfType<FrmCloudConsultInquiry>().Any());
            var inquiry = Assert.Single(Open<FrmCloudConsultInquiry>());
            // The same ask is sent again; the single-window assertion further down checks it did
            // not open a second inquiry window.
            CustomFrom("pharmacy-im", "YUNWENZHEN.IM_PHARMACY_ASK_DOCTOR", ask);
            var prescription = ui.Run(() => Field<ChromiumWebBrowser>(inquiry, "prescriptionBrowser"));
            var video = ui.Run(() => Field<ChromiumWebBrowser>(inquiry, "videoBrowser"));
            // The prescription browser opens the consult page; the video browser's URL carries the
            // room id and name from the message.
            Assert.EndsWith("/cloud-consult/1.0.0/index.html#/admin/video/consult", prescription.Address);
            Assert.Contains("/galvivel-activity/1.0.0/index.html#/admin/lrtc/sfuRoom?", video.Address);
            Assert.Contains("&id=room-1&roomName=问诊室", video.Address);

            // 申请会诊的消息交给处方页面
            CustomFrom("pharmacy-im", "YUNWENZHEN.IM_PHARMACY_ASSOCIATE_DOCTOR", "{}");
            // The associate message reaches the prescription page as cmdNotifyInquiryData with
            // type associateDoctor.
            ui.WaitUntil(() => Messages(prescription).Any(m => (string)m["command"] == "cmdNotifyInquiryData" && (string)m["args"]["data"]["type"] == "associateDoctor"));
            Assert.Same(inquiry, Assert.Single(Open<FrmCloudConsultInquiry>())); // 重复的问诊请求（先送达）不另开窗口

            // 视频页面报告接通（34）：处方页面收到接通状态；报告结束并开方（33）：挂断并关闭窗口
            PageCall(video, "cmdLrtcH5NotifyApp", new { type = "callStatus", data = new { callStatus = "34" } });
            // Status 34 from the video page is passed on to the prescription page as
            // cloudConsultStatus.
            Assert.Contains(Messages(prescription), m => (string)m["command"] == "cmdNotifyInquiryData" && (string)m["args"]["data"]["type"] == "cloudConsultStatus" && (string)m["args"]["data"]["data"]["status"] == "34");
            PageCall(video, "cmdLrtcH5NotifyApp", new { type = "callStatus", data = new { callStatus = "33" } });
            // Status 33 makes the client tell the video page to close the room; the inquiry window
            // is then disposed and removed from WindowsManager.
            Assert.Contains(Messages(video), m => (string)m["command"] == "cmdLrtcAppNotifyH5" && (string)m["args"]["data"]["type"] == "closeRoom");
            ui.WaitUntil(() => inquiry.IsDisposed);
            Assert.DoesNotContain(inquiry, WindowsManager.Instance.WindowList);

            // 平台发来的视频来电：打开来电窗口，页面为聊天应用的呼叫页
            CustomFrom("platform-im", "", "{\"call_type\":1,\"actionType\":1,\"type\":\"videoCall\",\"roomId\":\"r1\"}");
            ui.WaitUntil(() => Application.OpenForms.OfType<FrmCallingWindow>().Any());
            var calling = Assert.Single(Open<FrmCallingWindow>());
            // The calling window is titled 音视频通话 and loads config.CallingH5Url.
            Assert.Equal(("音视频通话", config.CallingH5Url), ui.Run(() => (calling.Text, BrowserOf(calling).Address)));
        }

        /// <summary>直播间里的另一位观众：记下 TRTC 替身给它的回调</summary>
        private sealed class Audience : RealProxy
        {
            /// <summary>
            /// Each callback is recorded as Name(args) using the default string form of the input
            /// arguments, e.g. onUserVideoAvailable(u1,True).
            /// </summary>
            public readonly BlockingCollection<string> Seen = new BlockingCollection<string>();

            /// <summary>
            /// Built for ITRTCCloudCallback, so GetTransparentProxy can be cast to that interface.
            /// </summary>
            public Audience() : base(typeof(ITRTCCloudCallback)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Seen.Add(call.MethodName + "(" + string.Join(",", call.InArgs) + ")");
                // Every callback gets a null return value and no out arguments, so every method is
                // treated as void.
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }

            /// <summary>
            /// Consumes recorded callbacks in order until one equals call, discarding those that do
            /// not match. All waits share one 10 s deadline, and Math.Max keeps the remaining
            /// timeout from going negative, since TryTake rejects negative values other than -1.
            /// </summary>
            public void Expect(string call)
            {
                var end = DateTime.Now.AddSeconds(10);
                while (Seen.TryTake(out var seen, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds)))
                {
                    if (seen == call) return;
                }
                throw new TimeoutException("the audience never saw " + call);
            }
        }

        /// <summary>
        /// The anchor enters a TRTC room watched by a second client as audience, mutes and unmutes,
        /// switches devices, shares the screen and leaves, and entering and leaving are reported to
        /// the gateway.
        /// </summary>
        [Fact]
        public void LiveRoom_AnchorEntersOnTrtc_PageMutesSwitchesDevicesSharesScreenAndLeaves()
        {
            OpenMain();
            // The anchor's TRTC user id is the logged-in user's id.
            var anchor = config.UserInfo.id;
            var audience = new Audience();
            var other = new ITRTCCloud();
            other.addCallback((ITRTCCloudCallback)audience.GetTransparentProxy());
            var watcher = new TRTCParams { roomId = 1001, userId = "audience-1", role = TRTCRoleType.TRTCRoleAudience };
            // The second client enters room 1001 as audience, so its callbacks show what the
            // anchor publishes.
            other.enterRoom(ref watcher, TRTCAppScene.TRTCAppSceneLIVE);
            // Reports reads state.json from the gateway's state folder and keeps only the reports
            // whose path ends with ReportUserEnterLeaveRoom.
            JArray Reports() => new JArray(((JArray)JObject.Parse(File.ReadAllText(Path.Combine(gateway.StateDir, "state.json")))["Reports"]).Where(r => ((string)r["path"]).EndsWith("ReportUserEnterLeaveRoom")));
            // The count before entering is the baseline for the check after leaving.
            var reports = Reports().Count;
            try
            {
                using (var page = new BridgePage())
                {
                    page.Call("cmdAppOpenUrl", new { url = "http://galvivel.app/workbench/1.0.0/index.html#/live", title = "直播间", config = new { type = "anchor", id = "1001", roomId = 1001, avChatRoomId = "@TGS#live1001", roomOwner = anchor } });
                    var live = Assert.Single(Open<FrmBroadcast>());
                    Assert.Equal("直播间", ui.Run(() => live.Text));
                    // 主播进房：观众看到主播与其画面、声音
                    audience.Expect("onRemoteUserEnterRoom(" + anchor + ")");
                    audience.Expect("onUserVideoAvailable(" + anchor + ",True)");
                    audience.Expect("onUserAudioAvailable(" + anchor + ",True)");
                    // Entering is reported with broadcastInfoId 1001 and type 1.
                    Assert.Equal(("1001", 1), ((string)Reports().Last()["demand"]["broadcastInfoId"], (int)Reports().Last()["demand"]["type"]));

                    // 页面关掉声音（mute=false 为关）、画面，再打开声音
                    page.Call("muteLocalAudio", new { mute = false });
                    audience.Expect("onUserAudioAvailable(" + anchor + ",False)");
                    page.Call("muteLocalVideo", new { mute = false });
                    audience.Expect("onUserVideoAvailable(" + anchor + ",False)");
                    page.Call("muteLocalAudio", new { mute = true });
                    audience.Expect("onUserAudioAvailable(" + anchor + ",True)");

                    // 切换摄像头、麦克风，调麦克风音量
                    var cameras = Inner(page.Call("cmdLiveCameraDevicesList"));
                    // Two cameras are listed, and the first is current before switching.
                    Assert.Equal(("Stand-in Camera", 2), ((string)cameras["currentDevicesId"], ((JArray)cameras["list"]).Count));
                    // type 1 selects the camera and type 0 the microphone, as the lists read back
                    // below confirm.
                    page.Call("cmdLiveDevicesSelected", new { type = 1, currentDevicesId = "Stand-in Camera 2" });
                    page.Call("cmdLiveDevicesSelected", new { type = 0, currentDevicesId = "Stand-in Microphone 2" });
                    page.Call("cmdCurrentAudioVolume", new { volume = 40 });
                    Assert.Equal("Stand-in Camera 2", (string)Inner(page.Call("cmdLiveCameraDevicesList"))["currentDevicesId"]);
                    var mics = Inner(page.Call("cmdLiveAudioDevicesList"));
                    Assert.Equal(("Stand-in Microphone 2", 40), ((string)mics["currentDevicesId"], (int)mics["volumeNumber"]));

                    // 共享屏幕：选屏窗口选中显示器后观众看到辅流；停止共享时页面收到共享已关
                    var share = Task.Run(() => page.Call("cmdOnShareScreen", new { isOpen = true }));
                    ui.WaitUntil(() => Application.OpenForms.OfType<FrmScreenShare>().Any(f => f.Visible));
                    ui.Run(() =>
                    {
                        var picker = Application.OpenForms.OfType<FrmScreenShare>().Single();
                        Assert.Equal("显示器-1", Field<ListView>(picker, "screenListView").SelectedItems[0].Text);
                        Field<Button>(picker, "btnOK").PerformClick();
                    });
                    // The share call must return within 10 s after the picker's OK.
                    Assert.True(share.Wait(10000));
                    audience.Expect("onUserSubStreamAvailable(" + anchor + ",True)");
                    page.Call("cmdOnShareScreen", new { isOpen = false });
                    audience.Expect("onUserSubStreamAvailable(" + anchor + ",False)");
                    var browser = ui.Run(() => Field<ChromiumWebBrowser>(live, "browser"));
                    // After sharing stops, the page has received cmdAppLiveBroadcastSettings with
                    // isScreenOpen false.
                    Assert.Contains(Messages(browser), m => (string)m["command"] == "cmdAppLiveBroadcastSettings" && (bool?)m["args"]["data"]["serviceResult"]["InnerData"]["isScreenOpen"] == false);

                    // 离开直播间：观众看到主播离开，上报离开
                    ui.Run(() => live.Close());
                    audience.Expect("onRemoteUserLeaveRoom(" + anchor + ",0)");
                    // Two new reports since the baseline, entering and leaving, the last one with
                    // type 2.
                    Assert.Equal((reports + 2, 2), (Reports().Count, (int)Reports().Last()["demand"]["type"]));
                    Assert.Empty(Open<FrmBroadcast>());
                }
            }
            finally
            {
                // The audience client leaves the room even when an assertion failed.
                other.exitRoom();
            }
        }

        /// <summary>
        /// An appMsg pushed over the websocket shows an LAdvancedMessage on the main form, in front
        /// of the pages.
        /// </summary>
        [Fact]
        public void ServerAppMsgOverWebsocket_ShowsAdvancedMessageOnMainWindow()
        {
            // 高级消息的设置由主窗体加载时的登录后设置取来
            config.AdvancedMessageSettings = null;
            OpenMain();
            // Waits up to 10 s for the post-login work to fill AdvancedMessageSettings.
            Assert.True(SpinWait.SpinUntil(() => config.AdvancedMessageSettings != null, 10000));
            config.UseWebsocket = true;
            config.WebSocketUrl = gateway.Url.Replace("http://", "ws://") + "/ws";
            WebSocketService.Instance.CreateWebSocket();
            try
            {
                // SpinUntil's result is not checked; a connection that never opens shows up as the
                // message never appearing.
                SpinWait.SpinUntil(() => WebSocketService.Instance.IsConnected, 10000);
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    // The gateway's push endpoint passes this JSON to the connected websocket
                    // client.
                    client.UploadString(gateway.Url + "/stub/push", "{\"type\":\"appMsg\",\"data\":{\"msgType\":\"1\",\"msgContent\":\"今晚停诊\",\"msgPriority\":\"1\"}}");
                }
                LAdvancedMessage Shown() => main.Controls.OfType<LAdvancedMessage>().FirstOrDefault(c => c.Visible);
                ui.WaitUntil(() => Shown() != null);
                // MessageText and TypeCode come from msgContent and msgType.
                Assert.Equal(("今晚停诊", "1"), ui.Run(() => (Shown().MessageText, Shown().TypeCode)));
                // 在主窗体的最前面，不被页面挡住
                Assert.Equal(0, ui.Run(() => main.Controls.GetChildIndex(Shown())));
            }
            finally
            {
                // The socket is closed and UseWebsocket reset in finally, even when an assertion
                // failed.
                WebSocketService.Instance.CloseWebSocket();
                config.UseWebsocket = false;
            }
        }
    }
}
