/*
 * Handlers for bridge commands sent by web pages inside inquiry and call windows, each bound to
 * its command name by the BridgeProtocolApi attribute. Each DoExecute deserializes
 * context.JsonString into a typed BridgeProtocol envelope and reads its args.Data. It then raises
 * static EventHelper delegates or opens windows through AppBaseConfig.Instance.MainForm. Handlers
 * that report an outcome place it in ServiceResult.InnerData. The others return an empty
 * ApiResult.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.BaseModel.GalvivelWindows;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.CloudInquiry;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.Service.Apis;
using Galvivel.Windows.WebResourceManage;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Inquiry
{
    [BridgeProtocolApi("cmdDoctorAskOver")]
    public class CmdDoctorAskOverApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // Both events are raised through null-conditional calls, so a missing handler is
            // skipped silently; the window-close event fires before the end-inquiry event.
            EventHelper.CloseInquiryWindow?.Invoke("21");
            EventHelper.EndInquiry?.Invoke(true, "");
            return new ApiResult<object>();
        }
    }

    [BridgeProtocolApi("cmdSendCloudInquiryVideoCall")]
    public class CmdSendCloudInquiryVideoCallApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var parseInput = context.JsonString.DeserializeJsonToObject<BridgeProtocol<InquiryModel>>();  // 1.解析host传入的参数
            return new ApiResult<object>();
        }

        /// <summary>
        /// For videoCallType "1", this returns a deep copy made by a JSON serialize/deserialize
        /// round trip, so the caller's model is left unchanged. In the copy, conversationId takes
        /// the userId value and typeCode becomes "21". Any other type returns the same instance.
        /// </summary>
        private InquiryChatImModel Parse(InquiryChatImModel model)
        {
            if (model.data.videoCallType == "1")  // 音频
            {
                var clone = Newtonsoft.Json.JsonConvert.DeserializeObject<InquiryChatImModel>(Newtonsoft.Json.JsonConvert.SerializeObject(model));
                clone.data.conversationId = model.data.userId;
                clone.typeCode = "21";
                return clone;
            }

            return model;
        }
    }

    /// <summary>
    /// 处理会话窗口内的h5页面视频会诊状态变动
    /// </summary>
    [BridgeProtocolApi("cmdLrtcH5NotifyApp")]
    public class CmdLrtcH5NotifyAppApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // The payload is read as dynamic, so every member lookup below is resolved at run
            // time. The null-conditional chain turns a missing args, Data, type or data into null.
            dynamic jsonData = context.JsonString.DeserializeJsonToObject<BridgeProtocol<Object>>()?.args?.Data;
            // Only payloads whose type is exactly "callStatus" (ordinal, case-sensitive) are
            // forwarded; all others still get an empty result.
            if (jsonData != null && "callStatus".Equals(jsonData?.type?.ToString()))
            {
                EventHelper.LrtcCallStatus?.Invoke(jsonData?.data?.callStatus?.ToString(),
                    jsonData?.data?.message?.ToString());
            }

            return new ApiResult<object>();
        }
    }
    
    /// <summary>
    /// 处理会话窗口内的h5页面发起新窗口
    /// </summary>
    [BridgeProtocolApi("cmdLrtcOpenMainWindow")]
    public class CmdLrtcOpenMainWindowApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var parse = context.JsonString.DeserializeJsonToObject<BridgeProtocol<OpenWindowArgs>>();
            bool downloadResult = true;
            if (parse.args.Data is { } args)
            {
                // The page sends the url percent-encoded, so it is unescaped before download; for
                // example, "%2F" becomes "/".
                string url = Uri.UnescapeDataString(args.url);  
                downloadResult =  WebResourceManager.GetInstance(CommonApi.RecordOssFileDownloadBehavior)
                    .DownloadSingleResource(url);
            }
            // downloadResult starts as true, so when Data is present the window opens only if the
            // download succeeded. Whatever windowKind the page sent is overwritten.
            if (downloadResult && parse.args.Data is{} argsNew)
            {
                argsNew.windowKind = "lrtcMainWindow";
                AppBaseConfig.Instance.MainForm.OpenSubWindow(argsNew);
            }
            // The download outcome is returned to the page, and it is true when no Data was sent.
            return new ApiResult<object>()
            {
                ServiceResult = new WebApiResult<object>()
                {
                    InnerData = downloadResult
                }
            };
        }
    }

    [BridgeProtocolApi("cmdLrtcSelectShareWindow")]
    public class CmdLrtcSelectShareWindowApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var parse = context.JsonString.DeserializeJsonToObject<BridgeProtocol<object>>();
           // hwnd stays zero when the browser has no Tag, the owner form is null, or no
           // SelectShareWindow handler is attached.
           nint hwnd = IntPtr.Zero;
           if (context is { })
           {
               if (context.Browser?.Tag is { })
               {
                   // Tag is cast directly, so any Tag that is not a GalvivelJsApi throws
                   // InvalidCastException.
                   var form = ((GalvivelJsApi)context.Browser.Tag)?.ownerForm;
                   if (form is { } && EventHelper.SelectShareWindow != null) 
                   {
                       // Reading .Result blocks this thread until the selection task completes.
                       hwnd = EventHelper.SelectShareWindow.Invoke(form).Result;
                   }
               }
           }

            // InnerData is a tuple of the fixed string "1" and the handle as decimal text, which
            // is "0" when nothing was chosen.
            return new ApiResult<object>()
            {
                ServiceResult = new WebApiResult<object>()
                {
                    InnerData = ("1", hwnd.ToString())
                }
            };
        }
    }
}
