/*
 * Startup splash form that loads configuration and resources before the main program continues,
 * reporting the outcome through DialogResult. The constructor subscribes to process-change events,
 * which update the status text. Load sets DPI info and schedules a disk-space check after the form
 * is shown. It then either restores an offline configuration from the local database or starts a
 * background task. That task configures the system, for one client type initializes and syncs a
 * broker, and saves the configuration for later offline use. Work done off the UI thread reaches
 * the form only through Invoke, BeginInvoke or the dispatcher. Failures either restart the
 * application or return Cancel.
 */
using Galvivel.Common.Helper;
using Galvivel.Windows.AppBusiness.General;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Broker;
using Galvivel.Windows.Broker.Models.DTO;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Winform;
using Galvivel.Windows.Logger;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.NetRequest;
using Galvivel.Windows.Service.Database;
using Galvivel.Windows.SystemLog;
using Galvivel.Windows.UICommon.Resources;
using Galvivel.Windows.UICommon.UIFrames.Common;
using Galvivel.Windows.UIControl;
using Galvivel.Windows.UIControl.Controls;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Trace = System.Diagnostics.Trace;

namespace Galvivel.Windows.UICommon.UIFrames.Forms
{
    public class FrmStartup : LForm
    {
        /// <summary>
        /// Chooses the config call, the window layout and which post-login steps
        /// DowloadResourceAsync runs.
        /// </summary>
        private AppClientType _clientType;

        private Dispatcher _dispatcher;

        private IContainer components = null;
        private LPanel panel1;
        private LPanel panel2;
        private LLabel lblMessage;
        private CircleLoadingControl _loadingControl;

        /// <summary>
        /// 启动程序
        /// </summary>
        /// <param name="appClientType"></param>
        public FrmStartup(AppClientType appClientType)
        {
            InitializeComponent();
            //双缓冲
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            // Built on this form; OnProcessChanged routes every status update through it so
            // progress events can come from the background loading task.
            _dispatcher = new Dispatcher(this);
            Icon = ResourceHelper.GetIcon("logo");
            panel1.BackgroundImage = ResourceHelper.GetImage("img-startup-background");
            panel1.BackgroundImageLayout = ImageLayout.Stretch;
            lblMessage.ForeColor = Color.White;
            _clientType = appClientType;
            // Reading Handle creates the window handle here, before the form is shown.
            WinApi.RaiseExistProcess(Handle);
            // Removing before adding keeps this instance subscribed only once.
            EventHelper.ProcessChanged -= OnProcessChanged;
            EventHelper.ProcessChanged += OnProcessChanged;
        }

        private void OnProcessChanged(string process)
        {
            _dispatcher.Invoke(() =>
            {
                lblMessage.Text = process;
                // The loading control mirrors the text only while visible, which is the CZbrowser
                // layout where the label is hidden.
                if (_loadingControl != null && _loadingControl.Visible)
                {
                    _loadingControl.ProgressText = process;
                }
            });
        }

        /// <summary>
        /// 启动窗体初始化
        /// </summary>
        private void FrmStartup_Load(object sender, EventArgs e)
        {
            // Runs before anything else in Load, so screen info is set before the layout below is
            // sized.
            AppBusiness.General.LoginBusiness.InintScreenInfoOnLaunch(Handle); //设置DPI

            // 窗口显示后异步检查磁盘空间
            this.Shown += async (s, args) =>
            {
                await Task.Delay(100); // 稍微延迟确保UI已完全渲染
                CheckDiskSpace(); // 检查磁盘空间
            };


            // Only CZbrowser gets a 1024×768 window and shows the loading control instead of the
            // message label.
            if (_clientType == AppClientType.CZbrowser) //完整版
            {
                Height = 768;
                Width = 1024;

                if (_loadingControl == null)
                {
                    _loadingControl = new CircleLoadingControl();
                    _loadingControl.Location = new Point(
                       (Width - _loadingControl.Width) / 2,
                       (Height - _loadingControl.Height) / 2
                   );
                    Controls.Add(_loadingControl);
                    _loadingControl.BringToFront();
                }
                _loadingControl.ProgressText = "正在加载资源...";
                lblMessage.Visible = false;
                _loadingControl.Visible = true;

            }
            // Runs inside Load; on the offline path DialogResult may already be OK before the form
            // is ever shown.
            ContinueLoadingProcess();
        }

        //离线登录或在线加载资源
        private void ContinueLoadingProcess()
        {
            // Offline mode relies on the configuration that DowloadResourceAsync saved with
            // SaveOfflineData during an earlier online start.
            if (AppBaseConfig.Instance.OfflineLogin) //离线模式
            {
                //离线模式使用数据库数据
                var data = DbService.GetInstance().QueryOfflineData();
                var offlineConfig = ConvertUtil.DeserializeJsonToObject<AppBaseConfig>(data);
                if (offlineConfig != null)
                {
                    AppBaseConfig.SetOfflineInstance(offlineConfig);
                    //离线模式下 App更新的配置需要序列化后使用，否则会有一个类型转换错误。
                    var appResourceInfo = JsonConvert.DeserializeObject<UserWebAppUpdateSettingModel>(JsonConvert.SerializeObject(AppBaseConfig.Instance.AppResourceInfo));
                    AppBaseConfig.Instance.AppResourceInfo = appResourceInfo;
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBoxEx.Show(this, "首次登录需要连外网，请连外网后重新启动。如果还无法登录，请断开专网后再试！", "温馨提示", MessageBoxButtons.OK);
                    // With no saved configuration there is nothing to run on, so the process exits
                    // with code 0 after the warning.
                    Environment.Exit(0);
                }
            }
            else
            {
                // Runs on the thread pool without awaiting; DowloadResourceAsync catches its own
                // exceptions and marshals every form change back with Invoke. The websocket is
                // created while that task is still running.
                Task.Run(DowloadResourceAsync); //线程提前执行
                if (AppBaseConfig.Instance.UseWebsocket)
                {
                    WebSocketService.Instance.CreateWebSocket();
                }
            }

        }

        /// <summary>
        /// 检查磁盘空间并显示提示
        /// </summary>
        private void CheckDiskSpace()
        {
            try
            {
                // 获取当前应用程序所在磁盘的可用空间
                double freeSpaceGB = Galvivel.Common.Helper.ComputerDeviceInfo.GetDiskSpace(AppDomain.CurrentDomain.BaseDirectory);

                if (freeSpaceGB < 500)
                {
                    // 使用 BeginInvoke 来避免在非UI线程中调用UI操作
                    this.BeginInvoke(new Action(() =>
                    {
                        MessageBoxEx.Show(this,
                            "避免使用过程中出现不稳定或数据错误，建议您清理设备存储空间后再使用。",
                            "存储空间严重不足",
                            MessageBoxButtons.OK
                            );
                    }));
                }
                else if (freeSpaceGB < 800)
                {
                    // 使用 BeginInvoke 来避免在非UI线程中调用UI操作
                    this.BeginInvoke(new Action(() =>
                    {
                        MessageBoxEx.Show(this,
                            "可能会影响APP正常使用，建议您及时删除设备上不常用的应用或文件。",
                            "存储空间不足",
                            MessageBoxButtons.OK
                            );
                    }));
                }
                if(freeSpaceGB < 800)
                {
                    SystemLog.LogHelper.UploadLog(new LogViewModel(
                        level: GalvivelLogLevel.Error,
                        errCode: LogViewModel.ErrorCode_LoginInitializationFail,
                        errMsg: string.Format("磁盘空间不足，程序路径：{0}，大小：{1}M", AppDomain.CurrentDomain.BaseDirectory, freeSpaceGB),
                        eventName: "FrmStartup.CheckDiskSpace"));
                }

            }
            catch (Exception ex)
            {
                // Errors are only traced; a failed check never blocks startup.
                Trace.WriteLine("检查磁盘空间时出错: " + ex.Message);
            }
        }

        //线程下载资源的文件，加载系统
        private async Task DowloadResourceAsync()
        {
            try
            {
                // KSbrowser uses DoConfig, every other type uses DoConfigAfterLogin; Item1 is
                // success and Item2 the error text shown below.
                var result = _clientType == AppClientType.KSbrowser ? LoginBusiness.DoConfig() : LoginBusiness.DoConfigAfterLogin();  //登录后配置系统
                if (result.Item1)
                {
                    if (_clientType == AppClientType.CZbrowser)
                    {
                        // The organization device id is an MD5 of device id plus organization id,
                        // so each device–organization pair gets its own identity for the broker.
                        var identityNumber = EncriptUtil.GetMD5String(AppBaseConfig.Instance.DeviceId + AppBaseConfig.Instance.DoctorInfo.staffCaOrganizeId);
                        AppBaseConfig.Instance.OrganizeDeviceId = identityNumber;
                        var orgId = AppBaseConfig.Instance.DoctorInfo.staffCaOrganizeId;
                        var dbPath = string.Empty;
                        // The database lives under DbFiles in a folder per organization; the Test
                        // environment adds a test_ prefix, so test and production data never share
                        // a file.
                        if (AppBaseConfig.Instance.Environment == SystemEnvironmentName.Test)
                        {
                            dbPath = System.IO.Path.Combine(CommonUtils.GetApplicationDirectory(), "DbFiles", AppBaseConfig.Instance.DoctorInfo.staffCaOrganizeId, "test_org_institution_" + AppBaseConfig.Instance.DoctorInfo.staffCaOrganizeId + "_enc.db");
                        }
                        else
                        {
                            dbPath = System.IO.Path.Combine(CommonUtils.GetApplicationDirectory(), "DbFiles", AppBaseConfig.Instance.DoctorInfo.staffCaOrganizeId, "org_institution_" + AppBaseConfig.Instance.DoctorInfo.staffCaOrganizeId + "_enc.db");
                        }
                        var brokerManager = OptimizedBrokerManager.GetInstance();
                        // InitAsync and StartAsync must succeed in that order; either failure
                        // shows the message, sets Cancel, restarts the app and stops here.
                        var initRes = await brokerManager.InitAsync(identityNumber, orgId, AppBaseConfig.Instance.GatewayUrl, dbPath);
                        if (!initRes.Success)
                        {
                            Invoke(new Action(() =>
                            {
                                MessageBoxEx.Show(this, "系统初始化出错：" + initRes.Message
                                            + "，系统将重新启动！", "温馨提示");
                                DialogResult = DialogResult.Cancel;
                                LoginBusiness.RestartApp();
                            }));
                            return;
                        }
                        var startRes = await brokerManager.StartAsync();
                        if (!startRes.Success)
                        {
                            Invoke(new Action(() =>
                            {
                                MessageBoxEx.Show(this, "系统初始化出错：" + startRes.Message
                                        + "，系统将重新启动！", "温馨提示");
                                DialogResult = DialogResult.Cancel;
                                LoginBusiness.RestartApp();
                            }));
                            return;
                        }
                        // A failed sync is not treated as an error; loading continues and only
                        // success is logged.
                        var res = await brokerManager.TriggerSyncAsync();
                        if (res.Success)
                        {
                            GalvivelLogger.WriteLineAsync("手动同步成功");
                        }
                        // This saved snapshot is what ContinueLoadingProcess deserializes on a
                        // later offline start.
                        var data = ConvertUtil.SerializeObject(AppBaseConfig.Instance);
                        DbService.GetInstance().SaveOfflineData(data);//数据存入单机数据库
                    }
                    else if (_clientType == AppClientType.CZCmebrowser || _clientType == AppClientType.CZCmebrowserStandAlone || _clientType == AppClientType.CloudConsultingRoom)
                    {
                        var data = ConvertUtil.SerializeObject(AppBaseConfig.Instance);
                        DbService.GetInstance().SaveOfflineData(data);//数据存入单机数据库
                    }
                    Invoke(new Action(() =>
                     {
                         DialogResult = DialogResult.OK;
                     }));
                }
                else
                {
                    Invoke(new Action(() =>
                    {
                        // This sleep runs inside Invoke, so the UI thread is blocked for 2 seconds
                        // before the error message appears.
                        Thread.Sleep(2000);
                        MessageBoxEx.Show(this, "初始化出错：" + result.Item2
                                + "，系统将重新启动！", "温馨提示");
                        DialogResult = DialogResult.Cancel;
                        LoginBusiness.RestartApp();
                    }));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message.ToString());
                // An unexpected exception only sets Cancel, with no message or restart, leaving
                // the next step to the form's caller.
                Invoke(new Action(() =>
                 {
                     DialogResult = DialogResult.Cancel;
                 }));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: panel2 holds the hidden loading control and the top-docked status label
        /// over the stretched background in panel1, and Load is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmStartup));
            this.panel1 = new LPanel();
            this.panel2 = new LPanel();
            this._loadingControl = new CircleLoadingControl();
            this.lblMessage = new LLabel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Depth = 0;
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.MouseState = UIControl.Common.MouseState.HOVER;
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(930, 523);
            this.panel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.Transparent;
            this.panel2.Controls.Add(this._loadingControl);
            this.panel2.Controls.Add(this.lblMessage);
            this.panel2.Depth = 0;
            this.panel2.Location = new Point(12, 357);
            this.panel2.MouseState = UIControl.Common.MouseState.HOVER;
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(906, 130);
            this.panel2.TabIndex = 3;
            // 
            // _loadingControl
            // 
            this._loadingControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._loadingControl.BackColor = SystemColors.Control;
            this._loadingControl.Location = new Point(0, 19);
            this._loadingControl.MainColor = Color.FromArgb(80, 200, 240);
            this._loadingControl.Name = "_loadingControl";
            this._loadingControl.ProgressText = "加载中...";
            this._loadingControl.Size = new Size(906, 111);
            this._loadingControl.TabIndex = 4;
            this._loadingControl.Text = "circleLoadingControl1";
            this._loadingControl.Visible = false;
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = Color.Transparent;
            this.lblMessage.Depth = 0;
            this.lblMessage.Dock = DockStyle.Top;
            this.lblMessage.Font = new Font("HarmonyOS Sans SC", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblMessage.ForeColor = Color.FromArgb(64, 64, 64);
            this.lblMessage.ForeColorDisabled = Color.Empty;
            this.lblMessage.Location = new Point(0, 0);
            this.lblMessage.MouseState = UIControl.Common.MouseState.HOVER;
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(906, 21);
            this.lblMessage.TabIndex = 3;
            this.lblMessage.Text = "资源加载中，请稍等";
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // FrmStartup
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = (Image)resources.GetObject("$this.BackgroundImage");
            this.ClientSize = new Size(930, 523);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmStartup";
            this.RoundCorners = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TitleBarHeight = 100;
            this.TitleColor = Color.DarkBlue;
            this.Load += new EventHandler(this.FrmStartup_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
