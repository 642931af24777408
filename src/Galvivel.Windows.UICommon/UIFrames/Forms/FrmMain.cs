/*
 * Main window shown after login. It builds a left menu where each item maps to a hidden-tab page
 * that hosts an embedded Chromium browser, all built from the toolbar and web-app settings held in
 * AppBaseConfig. The constructor applies theme colours and hooks application-wide events: file
 * save, portrait refresh, advanced messages, full-window media and IM kick-off. FrmMain_Load then
 * registers the form as the main form, loads the avatar and menus, and starts post-login settings
 * on a background thread. Selecting a menu item moves pageList to the same index and tells each
 * page's JS API whether it is active, while organization switching unhooks the logout prompt
 * before restarting.
 */
using Galvivel.Windows.AppBusiness.General;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.BaseModel.Models;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Winform;
using Galvivel.Windows.Contract.Models.LocalModel;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.Models.AdvancedMessage;
using Galvivel.Windows.Models.CloudConsultingRoom.Organize;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.Models.HttpInput.ResourcePackage;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.Service.Network;
using Galvivel.Windows.UICommon.Resources;
using Galvivel.Windows.UICommon.Models;
using Galvivel.Windows.UICommon.UIFrames.Common;
using Galvivel.Windows.UICommon.UIFrames.Controls;
using Galvivel.Windows.UIControl.Controls;
using Galvivel.Windows.WebResourceManage;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Galvivel.Windows.SystemLog;
using GalvivelLogLevel = Galvivel.Windows.SystemLog.GalvivelLogLevel;
using SystemLogHelper = Galvivel.Windows.SystemLog.LogHelper;
using Galvivel.Windows.UICommon.UIFrames.Forms;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    public partial class FrmMain : Galvivel.Windows.UIControl.LForm, IWindowApi, IWindowUseBrower
    {
        private ToastDialog _toastDialog = null;
        /// <summary>
        /// Bound to this form. OnRefreshPortrait uses it so that ShowHeadIcon runs through the
        /// form's dispatcher rather than directly on the caller's thread.
        /// </summary>
        private Common.Dispatcher _dispatcher = null;
        private LWebBrowserVlcPlayer player;
        /// <summary>
        /// Only CreateOrganizationsMenus creates this menu, and Load calls it only for
        /// MedicalInsurance and CloudConsultingRoom clients. picMore_Click shows it for exactly
        /// those two client types, so the two client-type checks must stay in step.
        /// </summary>
        private ContextMenuStrip contextMenu = null;
        /// <summary>
        /// 最后收到活动状态变化的时间
        /// </summary>
        private DateTime _lastActiveTime = DateTime.Now;
        /// <summary>
        /// 最后收到IM被其他端登录的时间
        /// </summary>
        private DateTime _lastOnTimKickedOffline = DateTime.MinValue;
        /// <summary>
        /// 主界面页面的Web打开哪些App需要切换WebApp
        /// </summary>
        private string _pageWebAppName = "youyang";
        /// <summary>
        /// The constructor only themes the form and wires events. Menus and browsers are built
        /// later in FrmMain_Load, once AppBaseConfig holds the login data.
        /// </summary>
        public FrmMain()
        {
            // Must run first, because every later line sets properties on controls that the
            // designer code creates.
            InitializeComponent();
            _toastDialog = new ToastDialog();
            _dispatcher = new Common.Dispatcher(this);
            this.Text = AppBaseConfig.Instance.AppName;
            this.Icon = ResourceHelper.GetIcon("logo");
            // Colours are read by resource key. The title bar background also becomes the
            // selected-menu colour further down, and the title colour becomes the selected-text
            // colour.
            var titleBarBackgroundColor = ResourceHelper.GetColor("color-titlebar-background");
            var titleColor = ResourceHelper.GetColor("color-title");
            var borderColor = ResourceHelper.GetColor("color-form-border");
            var menuBackgroundColor = ResourceHelper.GetColor("color-main-menu-background");
            var menuShowIcon = ResourceHelper.GetString("setting-main-menu-showicon");
            this.TitleBarBackgroundColor = titleBarBackgroundColor;
            this.TitleColor = titleColor;
            this.BorderColor = borderColor;
            // Matches the designer's 1280x800 client size. ChangeWindowSize derives panelBase's
            // height from this form's Height.
            this.MinimumSize = new Size(1280, 800);

            this.menuList.ItemColor = menuBackgroundColor;
            this.menuList.TextColor = Color.Gray;
            this.menuList.SelectedColor = titleBarBackgroundColor;
            // ICU clients replace the selected-item colour with a fixed dark grey (50,50,50)
            // instead of the title bar colour.
            if (AppBaseConfig.Instance.ClientType == AppClientType.ICU)
            {
                this.menuList.SelectedColor = Color.FromArgb(50, 50, 50);
            }
            this.menuList.SelectedTextColor = titleColor;
            this.menuList.OnItemClick += menuList_OnItemClick;
            // Only the exact string "1" turns icons on. Null, empty or any other value keeps the
            // designer's ShowIcon=false and 50-pixel rows; with icons, rows grow to 80 pixels.
            if (!string.IsNullOrEmpty(menuShowIcon) && menuShowIcon == "1")
            {
                this.menuList.ShowIcon = true;
                this.menuList.ItemHeight = 80;
            }

            this.menuList.BackColor = menuBackgroundColor;
            this.panelLeft.BackColor = menuBackgroundColor;
            // Called once here so that panelBase height and address bar visibility are right
            // before the first SizeChanged event arrives.
            ChangeWindowSize();
            // SaveFile, RefreshPortrait and AppAdvancedMessage are assigned, which replaces any
            // handler set earlier. FullWindowShowMedia is added with +=, so each constructed
            // FrmMain stays subscribed.
            EventHelper.SaveFile = OnSaveFile;
            EventHelper.RefreshPortrait = OnRefreshPortrait;
            AppEvent.AppAdvancedMessage = OnAdvancedMessage;
            EventHelper.FullWindowShowMedia += OnFullWindowShowMedia;
            // 被踢了，重复绑定先移除，再添加
            EventHelper.TimKickedOffline -= OnTimKickedOffline;
            EventHelper.TimKickedOffline += OnTimKickedOffline;
            // Cloud consulting room clients hide the avatar panel. The window is titled
            // "organizeName(shopName)" from the organization whose caOrganizeId matches the
            // doctor's, and the title bar gets the user name, logout button and icon.
            if (AppBaseConfig.Instance.ClientType == AppClientType.CloudConsultingRoom)
            {
                //云诊室
                this.panel1.Visible = false;
                var org = AppBaseConfig.Instance.Organizations.Find(o => o.caOrganizeId == AppBaseConfig.Instance.DoctorInfo.doctorCaOrganizeId);
                if (org != null)
                {
                    this.Text = org.caOrganizeName + "(" + org.shopName + ")";
                }
                this.UserName = AppBaseConfig.Instance.UserInfo.name;
                this.ShowLogout = true;
                this.ShowIcon = true;
            }
            else if (AppBaseConfig.Instance.ClientType == AppClientType.ICUScreen)
            {
                // ICU screen clients hide the whole left column. Tabs are still built in Load, but
                // there is no visible menu to switch them.
                this.panelLeft.Visible = false;
            }
        }

        /// <summary>
        /// Debounces kick notices. The dialog path runs only when more than 15 seconds have passed
        /// since the previous notice, and the timestamp is refreshed on every call, suppressed ones
        /// included. Example: notices at t=0, 10 and 20 s act only at t=0, because each later gap
        /// is 10 s.
        /// </summary>
        private void OnTimKickedOffline()
        {
            if (DateTime.Now.Subtract(_lastOnTimKickedOffline).TotalSeconds > 15)
            {
                Action action = new Action(() =>
                {
                    try
                    {
                        // Short-circuit order matters. The message box appears only while the
                        // selected menu text contains "聊天". Selection then returns to the first
                        // item only after OK, and only if the current index is above 0.
                        if (menuList?.SelectedItem?.Text?.Contains("聊天") == true &&
                         MessageBoxEx.Show("您的IM账号在其它设备登录，暂时无法使用该功能！", "提示", MessageBoxButtons.OK) == DialogResult.OK
                         && menuList.SelectedIndex > 0)
                        {
                            menuList.SelectedIndex = 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }
                    
                });
                // The event may arrive off the UI thread. BeginInvoke queues the dialog on the
                // form's thread without blocking the caller.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(action);
                }
                else
                {
                    action();
                }
            }
            _lastOnTimKickedOffline = DateTime.Now;
        }

        /// <summary>
        /// Acts only when the event targets this form and the call comes from another thread. The
        /// full-window viewer is then created on the form's thread, with the decimal alpha narrowed
        /// to float. Any other call returns without showing anything.
        /// </summary>
        private void OnFullWindowShowMedia(Form form, string type, decimal backgroundAlpha, List<string> source)
        {
            if (form == this && form != null && form.InvokeRequired)
            {
                form.BeginInvoke(new Action(() =>
                {
                    FullWindowImage fullWindowImage = new FullWindowImage();
                    fullWindowImage.Show(this, (float)backgroundAlpha, source);
                }));
            }
        }

        /// <summary>
        /// Delegates to LoginBusiness, passing this form as the owner together with the file name
        /// and its source flag.
        /// </summary>
        private void OnSaveFile(string fileName, bool fromUrl)
        {
            LoginBusiness.OnSaveFile(this, fileName, fromUrl);
        }

        /// <summary>
        /// Nothing is shown unless the advanced message settings are present. The settings entry is
        /// found by message type, and the control is built on the UI thread through Invoke, which
        /// blocks the caller until that work is done. Exceptions are only traced.
        /// </summary>
        private void OnAdvancedMessage(string msgType, string msgContent, string msgPriority)
        {
            try
            {
                var outmodel = AppBaseConfig.Instance.AdvancedMessageSettings as AdvancedMessageSettingsResultModel;
                if (outmodel != null)
                {
                    Invoke(new System.Action(() =>
                    {
                        var setting = outmodel.messageTypeSettingList.Find(x => x.typeCode == msgType);
                        if (setting != null)
                        {
                            // displayType "1" gives a toast, "2" a message box, and any other
                            // value an alert. The colours are parsed from HTML colour strings such
                            // as "#RRGGBB".
                            var control = new LAdvancedMessage()
                            {
                                DisplayStyle = setting.displayType == "1" ? DisplayStyleType.Toast : (setting.displayType == "2" ? DisplayStyleType.MessageBox : DisplayStyleType.Alert),
                                MessageText = msgContent,
                                BackColor = ColorTranslator.FromHtml(setting.backgroundColor),
                                ForeColor = ColorTranslator.FromHtml(setting.textColor),
                                TextSize = setting.textSize,
                                TypeCode = setting.typeCode
                            };
                            Controls.Add(control);
                            control.ShowMessage(true);
                            // The hide is scheduled after displaySecond seconds; for example, 5
                            // gives Task.Delay(5000). The continuation runs on the default task
                            // scheduler, not through Invoke.
                            Task.Delay(setting.displaySecond * 1000).ContinueWith(t =>
                            {
                                control.HideMessage(true);
                            });
                        }
                        else
                        {
                            // A message type with no settings entry falls back to a plain message
                            // box showing only the content.
                            MessageBoxEx.Show(msgContent);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Reloads the user info from the server. UserInfo is replaced only when the response
        /// succeeds, but the avatar is redrawn in every case, so a failed request redraws from the
        /// old info.
        /// </summary>
        private void OnRefreshPortrait()
        {
            try
            {
                var response = CommonApi.GetUserInfo(AppBaseConfig.Instance.ClientType);
                if (response != null && response.Success)
                {
                    AppBaseConfig.Instance.UserInfo = response.InnerData;
                }

                _dispatcher.Invoke(() =>
                {
                    ShowHeadIcon();
                });
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        #region Event

        /// <summary>
        /// Order in Load: RaiseExistProcess gets the window handle, the form is registered as
        /// MainForm, and the login time is stored in Unix seconds. Then the avatar and menus load,
        /// and the organization menu is built for two client types. Post-login settings run on a
        /// separate thread so Load does not wait for them, and finally a "login" behavior record is
        /// saved.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            WinApi.RaiseExistProcess(this.Handle);
            AppBaseConfig.Instance.MainForm = this;
            AppBaseConfig.Instance.AppLoginTime = DateTimeOffset.Now.ToUnixTimeSeconds();
            ShowHeadIcon();
            LoadToolbars();
            if (AppBaseConfig.Instance.ClientType == AppClientType.MedicalInsurance || AppBaseConfig.Instance.ClientType == AppClientType.CloudConsultingRoom)
            {
                CreateOrganizationsMenus();
            }
            Thread loginSettingThread = new Thread(new ThreadStart(LoginBusiness.DoAfterLoginSettings));
            loginSettingThread.Start();
            DbService.GetInstance().SaveLoginBehaviorReport("login");
        }

        /// <summary>
        /// Develop mode reserves 60 pixels above panelBase and shows the URL bar; otherwise it
        /// reserves 40 and hides the bar. Example: Height 800 gives panelBase 740 in develop mode
        /// and 760 otherwise.
        /// </summary>
        private void ChangeWindowSize()
        {
            if (AppBaseConfig.Instance.IsDevelopMode)
            {
                this.panelBase.Height = this.Height - 60;
                this.panelAddress.Visible = true;
                return;
            }
            this.panelBase.Height = this.Height - 40;
            this.panelAddress.Visible = false;
        }

        private void FrmMain_SizeChanged(object sender, EventArgs e)
        {
            ChangeWindowSize();
        }

        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A confirmation Cancel keeps the form open. OK stops the network status service and
            // then calls ExitApp.
            if (e.CloseReason == CloseReason.ApplicationExitCall) return; // 重启（Application.Restart）不走退出登录
            if (MessageBoxEx.Show("确定退出登录？", "温馨提示", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            {
                e.Cancel = true;
                return;
            }
            NetStatusService.GetInstance().Stop();
            LoginBusiness.ExitApp();
        }

        /// <summary>
        /// Records a "switchBack" behavior on every activation. _lastActiveTime starts at
        /// construction time and is updated only on activation, so IM relogin happens only when two
        /// activations are more than a minute apart. Example: activations at 0:00 and 0:50 skip the
        /// relogin; the next one at 2:00 triggers it.
        /// </summary>
        private void FrmMain_Activated(object sender, EventArgs e)
        {
            Trace.WriteLine("Activated");
            DbService.GetInstance().SaveLoginBehaviorReport("switchBack");
            if (DateTime.Now.Subtract(_lastActiveTime).TotalMinutes > 1)
            {
                //上次活动时间超过1分钟，说明是从其他界面回来，此时重登入IM
                LoginBusiness.TimRelogin();
            }
            _lastActiveTime = DateTime.Now;
        }

        /// <summary>
        /// Mirror of Activated, recording "switchFront" without touching _lastActiveTime.
        /// </summary>
        private void FrmMain_Deactivate(object sender, EventArgs e)
        {
            Trace.WriteLine("Deactivate");
            DbService.GetInstance().SaveLoginBehaviorReport("switchFront");
        }

        /// <summary>
        /// 显示登入用户的头像
        /// </summary>
        private void ShowHeadIcon()
        {
            // With a portrait URL, the image is downloaded synchronously with WebRequest and shown
            // as a head avatar. If that throws, the avatar falls back to the first character of
            // the name, when there is one. Without a portrait, the name initial is used directly.
            // With neither, the designer's avatar is left as is.
            if (AppBaseConfig.Instance.UserInfo != null)
            {
                if (!string.IsNullOrEmpty(AppBaseConfig.Instance.UserInfo.portrait))
                {
                    try
                    {
                        this.lAvatar1.Type = Galvivel.Windows.UIControl.Controls.LAvatar.AvatarType.Head;
                        var img = Image.FromStream(WebRequest.Create(AppBaseConfig.Instance.UserInfo?.portrait).GetResponse().GetResponseStream());
                        this.lAvatar1.Image = img;
                    }
                    catch (Exception ex)
                    {
                        if (!string.IsNullOrEmpty(AppBaseConfig.Instance.UserInfo.name))
                        {
                            this.lAvatar1.Type = Galvivel.Windows.UIControl.Controls.LAvatar.AvatarType.Text;
                            this.lAvatar1.DisplayText = AppBaseConfig.Instance.UserInfo?.name.Substring(0, 1);
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(AppBaseConfig.Instance.UserInfo?.name))
                {
                    this.lAvatar1.Type = Galvivel.Windows.UIControl.Controls.LAvatar.AvatarType.Text;
                    this.lAvatar1.DisplayText = AppBaseConfig.Instance.UserInfo?.name.Substring(0, 1);
                }
            }
        }

        /// <summary>
        /// Shared click handler wired by the designer to menuList and panel1. The clicked control
        /// is handed to UploadAPPBehavior.
        /// </summary>
        private void Behavior_Click(object sender, System.EventArgs e)
        {
            LoginBusiness.UploadAPPBehavior(sender);
        }

        /// <summary>
        /// Returns false only when a "聊天" or "直播" item is clicked and TimRelogin fails; what false
        /// does is decided by LMenu. Any other clicked item updates _pageWebAppName: "优波" selects
        /// "youbo" and every other text selects "youyang", which picMore_Click reads for patient
        /// clients.
        /// </summary>
        private bool menuList_OnItemClick(object sender, EventArgs e, LMenuItem menu)
        {
            if (sender != null)
            {

                if (menu != null)
                {
                    if (menu.Text == "聊天" || menu.Text == "直播")
                    {
                        //检查IM是否已登录
                        if (!LoginBusiness.TimRelogin())
                        {
                            return false;
                        }
                    }
                    if (menu.Text == "优波")
                    {
                        _pageWebAppName = "youbo";
                    }
                    else
                    {
                        _pageWebAppName = "youyang";
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// ItemIndex was set in LoadToolbars to the tab's position, so pageList follows the menu
        /// directly. Every tab whose first control is a browser tagged with GalvivelJsApi then gets
        /// WindowStatusChange: "active" for the tab at that index and "inactive" for the rest. Any
        /// exception ends the loop silently.
        /// </summary>
        private void menuList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender != null)
            {
                var menu = ((LMenu)sender).SelectedItem;
                if (menu != null)
                {
                    var index = menu.ItemIndex;
                    this.pageList.SelectedIndex = index;
                    try
                    {
                        if (this.pageList?.TabPages?.Count > 0)
                        {
                            var inx = 0;
                            foreach (TabPage item in this.pageList?.TabPages)
                            {
                                if (item?.Controls[0] is ChromiumWebBrowser browser)
                                {
                                    if (browser.Tag is GalvivelJsApi galvivelJsApi)
                                    {
                                        EventHelper.WindowStatusChange.Invoke(galvivelJsApi.FromJsId, inx == index ? "active" : "inactive");
                                    }
                                }
                                inx++;
                            }

                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
        }


        /// <summary>
        /// For MedicalInsurance and CloudConsultingRoom clients this shows the organization menu at
        /// the cursor. Otherwise it opens the first sidebar entry's web app in a modal FrmNewPage.
        /// Behavior is uploaded after either branch.
        /// </summary>
        private void picMore_Click(object sender, EventArgs e)
        {
            if (AppBaseConfig.Instance.ClientType == AppClientType.MedicalInsurance || AppBaseConfig.Instance.ClientType == AppClientType.CloudConsultingRoom)
            {
                this.contextMenu.Show(Cursor.Position);
            }
            else if (AppBaseConfig.Instance.SiderBarForms != null && AppBaseConfig.Instance.AppResourceInfo != null)
            {
                var returnData = AppBaseConfig.Instance.SiderBarForms as AppDomainToolbarModel;
                var appResourceInfo = AppBaseConfig.Instance.AppResourceInfo as UserWebAppUpdateSettingModel;
                if (returnData.siderbars.Count > 0)
                {
                    var sideBar = returnData.siderbars[0];
                    var appInfo = appResourceInfo.webApps.FirstOrDefault(d => d.software_id == sideBar.web_app_id);
                    if (appInfo != null)
                    {
                        string url = "";
                        string webAppUrlCheckVersion = "";
                        // Path.Combine joins with a backslash, which is then turned into "/".
                        // Example: webapp_url "base", version "1.2", url_path "bar.html" gives
                        // "base\1.2\bar.html", then "base/1.2/bar.html". The local branch keeps
                        // its backslashes in url.
                        if (appInfo.using_online_url)
                        {
                            url = Path.Combine(appInfo.webapp_url, appInfo.version).TrimEnd('\\') + @"\" + sideBar.url_path;
                            url = url.Replace(@"\", "/");
                            webAppUrlCheckVersion = Path.Combine(appInfo.webapp_url, appInfo.version).TrimEnd('\\').Replace(@"\", "/");
                        }
                        else
                        {
                            url = Path.Combine(appInfo.local_path, appInfo.version).TrimEnd('\\') + @"\" + sideBar.url_path;
                            webAppUrlCheckVersion = Path.Combine(appInfo.local_path, appInfo.version).TrimEnd('\\').Replace(@"\", "/");
                        }

                        //#区分医生端还是患者端
                        if (AppBaseConfig.Instance.ClientType == AppClientType.Patient && (!string.IsNullOrEmpty(url)))
                        {
                            if (this._pageWebAppName == "youyang")
                            {
                                url = webAppUrlCheckVersion + @"/index.html#/oxygentherapybar?appName=oxygentherapy";
                            }
                            else if (this._pageWebAppName == "youbo")
                            {
                                //优播
                                url = webAppUrlCheckVersion + @"/index.html#/spm-bar?appName=spm";
                            }

                        }
                        var topForm = new FrmNewPage(AppBaseConfig.Instance.ClientType, AppBaseConfig.Instance.AppName, url);
                        topForm.ShowDialog();
                    }
                }
            }

            LoginBusiness.UploadAPPBehavior(sender);
        }


        /// <summary>
        /// Rebuilds the menu and tabs from scratch. Each form whose bottombar.web_app_id matches a
        /// web app gets one tab with a browser and one menu item, in the same order. Forms with no
        /// matching app are skipped without using up an index, so ItemIndex always equals the tab's
        /// position in pageList.
        /// </summary>
        private void LoadToolbars()
        {
            //登录后菜单要求
            try
            {
                menuList.Items.Clear();
                this.pageList.TabPages.Clear();
                if (AppBaseConfig.Instance.AppResourceInfo != null)
                {
                    int index = 0;
                    var returnData = AppBaseConfig.Instance.SiderBarForms as AppDomainToolbarModel;
                    var appResourceInfo = AppBaseConfig.Instance.AppResourceInfo as UserWebAppUpdateSettingModel;
                    for (int i = 0; i < returnData.forms.Count; i++)
                    {
                        var formInfo = returnData.forms[i];
                        var btnInfo = returnData.forms[i].bottombar;
                        var appInfo = appResourceInfo.webApps.FirstOrDefault(d => d.software_id == btnInfo.web_app_id);
                        if (appInfo != null)
                        {
                            string url = appInfo.local_path;
                            if (appInfo.using_online_url)
                            {
                                // Online apps load from webapp_url with trailing "/" trimmed plus
                                // url_path, with no version segment. The menu item's UrlPath still
                                // uses local_path/version, and only this branch sets Code.
                                url = appInfo.webapp_url.TrimEnd('/') + "/" + btnInfo.url_path;

                                url = url.Replace(@"\", "/");
                                var tabPage = new TabPage();
                                var browser = new ChromiumWebBrowser(url, isDevelopMode: AppBaseConfig.Instance.IsDevelopMode);
                                browser.SetDefaultErrorPage();  //#网页错误自定义内容
                                var galvivelJsApi = new GalvivelJsApi(browser, this);
                                // Legacy binding is enabled and the API object is registered under
                                // "GalvivelJsApi" before the browser goes into the tab, so page
                                // scripts can reach it by that name.
                                browser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
                                browser.JavascriptObjectRepository.Register("GalvivelJsApi", galvivelJsApi, isAsync: true, options: CefSharp.BindingOptions.DefaultBinder);
                                tabPage.Controls.Add(browser);

                                this.pageList.TabPages.Add(tabPage);
                                var item = new LMenuItem()
                                {
                                    Text = btnInfo.name,
                                    HighLightIconBrush = formInfo.bottombar.icon_hover,
                                    NormalIconBrush = formInfo.bottombar.icon,
                                    UrlPath = appInfo.local_path + "/" + appInfo.version + "/" + formInfo.bottombar.url_path,
                                    ItemIndex = index,
                                    Tag = formInfo.bottombar.web_app_id,
                                    Code = appInfo.app_package_name
                                };
                                menuList.Items.Add(item);
                            }
                            else
                            {
                                var tabPage = new TabPage();
                                // Local apps load local_path/version/url_path, and only this
                                // branch sets the browser's docking and layout explicitly.
                                url = url + @"/" + appInfo.version + @"/" + btnInfo.url_path;

                                var browser = new ChromiumWebBrowser(url, isDevelopMode: AppBaseConfig.Instance.IsDevelopMode);
                                browser.SetDefaultErrorPage();  //#网页错误自定义内容
                                var galvivelJsApi = new GalvivelJsApi(browser, this);
                                browser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
                                browser.JavascriptObjectRepository.Register("GalvivelJsApi", galvivelJsApi, isAsync: true, options: CefSharp.BindingOptions.DefaultBinder);
                                browser.Dock = DockStyle.Fill;
                                browser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                                browser.Location = new Point(0, 0);
                                browser.Margin = new Padding(0);
                                tabPage.Controls.Add(browser);

                                this.pageList.TabPages.Add(tabPage);
                                var item = new LMenuItem()
                                {
                                    Text = btnInfo.name,
                                    HighLightIconBrush = formInfo.bottombar.icon_hover,
                                    NormalIconBrush = formInfo.bottombar.icon,
                                    UrlPath = appInfo.local_path + "/" + appInfo.version + "/" + formInfo.bottombar.url_path,
                                    ItemIndex = index,
                                    Tag = formInfo.bottombar.web_app_id
                                };
                                menuList.Items.Add(item);
                            }

                            // For the chat app, the query string after the last "?" in url_path is
                            // carried over to the call page. Example: "index.html#/x?a=1" gives
                            // tempStr "?a=1" and CallingH5Url ".../index.html#/main/call?a=1".
                            // With no "?", no suffix is added.
                            if (appInfo.app_package_name == "chat")
                            {
                                var tempStr = !string.IsNullOrEmpty(btnInfo.url_path) && btnInfo.url_path.LastIndexOf("?") >= 0
                                    ? btnInfo.url_path.Substring(btnInfo.url_path.LastIndexOf("?")) : string.Empty;
                                AppBaseConfig.Instance.CallingH5Url = appInfo.local_path + "/" + appInfo.version + "/" + "index.html#/main/call" + tempStr;
                            }
                            index += 1;
                        }
                    }
                }
                // Selects the first item whenever at least one item was added. An empty result
                // leaves the menu with no selection.
                if (this.menuList.Items.Count > 0)
                {
                    this.menuList.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                // Any failure while building menus is uploaded as a menu-load error with its
                // message and stack trace; it is not rethrown.
                SystemLogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.ERROR, LogViewModel.ErrorCode_MainLoadMenuFail, $"主界面加载菜单出错{ex.Message}{ex.StackTrace}", "FrmMain.LoadToolbars", "", ""));
            }
        }

        #endregion

        /// <summary>
        /// Opens the sub-window with this form as its owner, as the IWindowApi member.
        /// </summary>
        public void OpenSubWindow(OpenWindowArgs args)
        {
            SubWindowManager.OpenSubWindow(this, args);
        }

        /// <summary>
        /// Disposes the browser held as the first control of each tab. One exception ends the loop
        /// and is swallowed.
        /// </summary>
        public void CloseWindow()
        {
            try
            {
                if (this.pageList?.TabPages?.Count > 0)
                {
                    foreach (TabPage item in this.pageList?.TabPages)
                    {
                        if (item?.Controls[0] is ChromiumWebBrowser browser)
                        {
                            browser.Dispose();
                            browser = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }



        /// <summary>
        /// Adds one context-menu item per organization, tagged with its caOrganizeId and checked if
        /// it is the current login organization. The "more" picture is visible only with two or
        /// more organizations, so zero or one hides it and the menu is never shown.
        /// </summary>
        private void CreateOrganizationsMenus()
        {
            this.contextMenu = new ContextMenuStrip();
            this.contextMenu.ItemClicked += ContextMenu_ItemClicked;
            var orgList = new List<LoginUserOrganizeModel>();
            if (AppBaseConfig.Instance.Organizations != null && AppBaseConfig.Instance.Organizations.Count > 0)
            {
                orgList.AddRange(AppBaseConfig.Instance.Organizations);
            }
            if (orgList.Count > 1)
            {
                foreach (var org in orgList)
                {
                    var toolItem = new ToolStripMenuItem(org.caOrganizeName);
                    toolItem.Tag = org.caOrganizeId;
                    toolItem.Checked = org.IsCurrentLoginOrganize;
                    this.contextMenu.Items.Add(toolItem);
                }
                this.pictureBox1.Visible = true;
            }
            else
            {
                this.pictureBox1.Visible = false;
            }
        }

        /// <summary>
        /// Clicking the staff's own organization does nothing, and Cancel on the confirmation does
        /// nothing. Otherwise the picture is disabled during the switch, and after
        /// ChangeYgjStaffOrganize the clinic name is saved to userInfo.json only on success. Login
        /// loss, the FormClosing unhook and AppRestart follow in all cases.
        /// </summary>
        private void ContextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            var orgId = e.ClickedItem.Tag.ToString();
            if (AppBaseConfig.Instance.DoctorInfo != null)
            {
                var staffOrgId = AppBaseConfig.Instance.DoctorInfo.staffCaOrganizeId;
                if (orgId == staffOrgId)
                {
                    return;
                }
            }
            if (MessageBoxEx.Show("是否确定要切换机构？", "温馨提示", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            {
                return;
            }
            this.pictureBox1.Enabled = false;
            var model = AppBaseConfig.Instance.Organizations.Find(o => o.caOrganizeId == orgId);
            if (model != null)
            {
                var changeInput = new ChangeDoctorOrganizeInput()
                {
                    caOrganizeId = model.caOrganizeId,
                    organizeId = model.organizeId,
                    doctorId = AppBaseConfig.Instance.DoctorInfo?.caDoctorId,
                    token = AppBaseConfig.Instance.LoginInfo.token
                };
                var result = CommonApi.ChangeYgjStaffOrganize(changeInput);
                if (result.Success)
                {
                    var userInfo = CommonUtils.ReadConfig<SuperDogInfoModel>("userInfo.json");
                    if (userInfo != null)
                    {
                        userInfo.Clinic = model.caOrganizeName;
                        CommonUtils.SaveConfig<SuperDogInfoModel>("userInfo.json", userInfo);
                    }
                    else
                    {
                        // A missing userInfo.json gets a new model holding only the clinic name,
                        // which the next line saves.
                        userInfo = new SuperDogInfoModel()
                        {
                            Clinic = model.caOrganizeName
                        };
                    }
                    CommonUtils.SaveConfig<SuperDogInfoModel>("userInfo.json", userInfo);
                }

                CommonApi.LoseUserLogin();
                // 重启不走退出登录（确认后结束本进程，新进程就起不来）
                this.FormClosing -= FrmMain_FormClosing;
                AppEvent.AppRestart?.Invoke();
            }
            // Re-enabled afterward, including when the organization id had no matching entry.
            this.pictureBox1.Enabled = true;

        }

        /// <summary>
        /// Empty handler, wired by the designer to the avatar's Click event.
        /// </summary>
        private void lAvatar1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Enter in the develop-mode address bar loads the text into the selected tab's browser.
        /// Empty text loads nothing. The key is marked handled in both cases, and load errors are
        /// only traced.
        /// </summary>
        private void textUrl_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                if (!string.IsNullOrEmpty(this.textUrl.Text))
                {
                    try
                    {
                        if (this.pageList?.SelectedTab?.Controls[0] is ChromiumWebBrowser browser)
                        {
                            browser.Load(this.textUrl.Text);
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex);
                    }
                }
                e.Handled = true;
            }
        }
    }
}
