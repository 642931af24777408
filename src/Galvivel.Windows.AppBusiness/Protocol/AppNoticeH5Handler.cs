/*
 * Pushes app-side events into one embedded browser page. Each instance subscribes to static events
 * on EventHelper and AppEvent, wraps each event payload in a BridgeProtocol request under a fixed
 * command name, and sends it through AppCallWebV2 on its own browser. The constructor does the
 * subscribing. ReleaseEvent must be called before the handler is dropped, because the static
 * events otherwise keep the instance and its browser reachable. Prescription-change notices can
 * also play a sound file, guarded by one flag shared across all instances.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.CefBrowser;
using Galvivel.Windows.Models.CloudConsultingRoom.AppNoticeWeb;
using Galvivel.Windows.Models.Common;
using Galvivel.Windows.Models.Event;
using Newtonsoft.Json;
using NLog;
using System;
using System.Diagnostics;
using System.IO;
using System.Media;

namespace Galvivel.Windows.AppBusiness.Protocol
{
    /// <summary>
    /// 主动通知H5
    /// </summary>
    public class AppNoticeH5Handler
    {
        /// <summary>
        /// Target page for the notices this instance forwards; every handler method below calls
        /// AppCallWebV2 on it.
        /// </summary>
        private readonly ChromiumWebBrowser _browser;

        /// <summary>
        /// Id of the window this handler belongs to; only window status events carrying the same id
        /// are forwarded to the page.
        /// </summary>
        private readonly long _contextBrowerId;

        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        // 音频是否播放完成
        private static bool _playFinished = true; // 多个页面同时收到通知时只播放一次

        /// <summary>
        /// With registerEvent false the page is subscribed only to network status changes; the
        /// other four events are attached only when it is true. Subscription happens during
        /// construction, so forwarding starts immediately.
        /// </summary>
        public AppNoticeH5Handler(ChromiumWebBrowser browser, long jsId, bool registerEvent = true)
        {
            _browser = browser;
            _contextBrowerId = jsId;

            RegisterNoticeEvent(registerEvent);
        }

        /// <summary>
        /// 注销所有事件
        /// </summary>
        internal void ReleaseEvent()
        {
            // Detaches every handler RegisterNoticeEvent may have attached, including the four
            // skipped when registerEvent was false; removing a handler that was never added does
            // nothing for a C# event, so this works for both constructor modes.
            EventHelper.ReceiveWebBaseDataChanged -= OnReceiveWebBaseDataChanged;
            EventHelper.DataChangeNotice -= OnDataChangeNotice;
            EventHelper.NetStatusChanged -= OnNetStatusChanged;
            EventHelper.WindowStatusChange -= OnWindowStatusChange;
            AppEvent.AppNoticeH5ServerMessage -= OnServerMessageNotice;
        }

        private void RegisterNoticeEvent(bool registerEvent)
        {
            if (registerEvent)
            {
                // Removing before adding leaves at most one subscription of this instance's
                // handler, so registering twice does not deliver each event to the page twice.
                EventHelper.ReceiveWebBaseDataChanged -= OnReceiveWebBaseDataChanged;
                EventHelper.ReceiveWebBaseDataChanged += OnReceiveWebBaseDataChanged;
            }

            if (registerEvent)
            {
                EventHelper.DataChangeNotice -= OnDataChangeNotice;
                EventHelper.DataChangeNotice += OnDataChangeNotice;
            }

            if (registerEvent)
            {
                EventHelper.WindowStatusChange -= OnWindowStatusChange;
                EventHelper.WindowStatusChange += OnWindowStatusChange;
            }

            if (registerEvent)
            {
                AppEvent.AppNoticeH5ServerMessage -= OnServerMessageNotice;
                AppEvent.AppNoticeH5ServerMessage += OnServerMessageNotice;
            }

            // Network status is subscribed regardless of registerEvent, so every instance forwards
            // netStatusChanged.
            EventHelper.NetStatusChanged -= OnNetStatusChanged;
            EventHelper.NetStatusChanged += OnNetStatusChanged;
        }
        #region 主动通知H5
        /// <summary>
        /// 窗口状态变化
        /// </summary>
        /// <param name="formJsId"></param>
        /// <param name="status"></param>
        private void OnWindowStatusChange(long formJsId, string status)
        {
            // Window status events reach all handlers, and this check drops those meant for other
            // windows; a handler built with jsId 5 ignores an event whose formJsId is 7.
            if (_contextBrowerId == formJsId)
            {
                // This request and the server message request set version 3.0; the other notices
                // leave version unset.
                var request = new BridgeProtocol<object>
                {
                    command = "appNoticeWindowStatusChange",
                    version = "3.0",
                    args = new BridgeProtocolArgs<BaseConfig, object>
                    {
                        Data = new
                        {
                            status = status
                        }
                    }
                };
                _browser.AppCallWebV2(request);
            }
        }

        /// <summary>
        /// Forwards the server payload unchanged as the data of appSendDataToH5, with no window
        /// filtering, so every subscribed page receives it.
        /// </summary>
        private void OnServerMessageNotice(object obj)
        {
            var request = new BridgeProtocol<object>
            {
                command = "appSendDataToH5",
                version = "3.0",
                args = new BridgeProtocolArgs<BaseConfig, object>
                {
                    Data = obj
                }
            };
            _browser.AppCallWebV2(request);
        }

        /// <summary>
        /// Wraps the scanned value in a BardCodeModel under scanGunCode and also writes the raw
        /// value to trace output.
        /// </summary>
        private void OnBarCodeEvent(string value)
        {
            var request = new BridgeProtocol<BardCodeModel>
            {
                command = "scanGunCode",
                args = new BridgeProtocolArgs<BaseConfig, BardCodeModel>
                {
                    Data = new BardCodeModel()
                    {
                        code = value
                    }
                }
            };
            _browser.AppCallWebV2(request);
            Trace.WriteLine(value);
        }

        /// <summary>
        /// 网络状态监控通知H5
        /// </summary>
        /// <param name="obj"></param>
        private void OnNetStatusChanged(NetStausViewModel obj)
        {
            var request = new BridgeProtocol<NetStausViewModel>
            {
                command = "netStatusChanged",
                args = new BridgeProtocolArgs<BaseConfig, NetStausViewModel>
                {
                    Data = obj
                }
            };
            _browser.AppCallWebV2(request);
        }

        /// <summary>
        /// 转发H5给App的基础数据变化
        /// </summary>
        /// <param name="data"></param>
        private void OnReceiveWebBaseDataChanged(object data)
        {
            var request = new BridgeProtocol<object>
            {
                command = "appNoticeBaseDataChanged",
                args = new BridgeProtocolArgs<BaseConfig, object>
                {
                    Data = data
                }
            };
            _browser.AppCallWebV2(request);
        }

        /// <summary>
        /// 处方信息变更通知
        /// </summary>
        /// <param name="model"></param>
        private void OnDataChangeNotice(DataChangeNoticeModel model, string voiceFile)
        {
            var request = new BridgeProtocol<DataChangeNoticeModel>
            {
                command = "dataChangeNotice",
                args = new BridgeProtocolArgs<BaseConfig, DataChangeNoticeModel>
                {
                    Data = model
                }
            };
            // The page is notified before any sound plays; a null or empty voiceFile means notify
            // only.
            _browser.AppCallWebV2(request);
            if (!string.IsNullOrEmpty(voiceFile))
            {
                PlayPrescriptionVoice(voiceFile);
            }
        }
        #endregion
        /// <summary>
        /// 播放处方语音
        /// </summary>
        private void PlayPrescriptionVoice(string musicPath)
        {
            try
            {
                // _playFinished is static and shared by all instances. The first call clears it,
                // starts asynchronous playback with SoundPlayer.Play, and then blocks this thread
                // for 1500 ms before finally resets the flag. Calls from other pages in that
                // window return here, so the sound plays once. A missing file or PlayAudioVoice
                // turned off skips playback, and the flag is reset at once.
                if (!_playFinished || string.IsNullOrEmpty(musicPath))
                {
                    return;
                }

                _playFinished = false;

                if (File.Exists(musicPath) && AppBaseConfig.Instance.PlayAudioVoice)
                {
                    var musicPlayer = new SoundPlayer(musicPath);
                    musicPlayer.Play();
                    System.Threading.Thread.Sleep(1500);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message + ex.StackTrace);
                _playFinished = true;
            }
            finally
            {
                _playFinished = true;
            }
        }
    }
}
