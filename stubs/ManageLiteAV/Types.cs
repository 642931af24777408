// STAND-IN for Tencent TRTC/LiteAV (ManageLiteAV.dll): the enums, parameter classes and structs of the TRTC surface.
// Callers: 012 PCFrmBroadcast.cs and FrmScreenShare.cs, and the client's DataManager (videoEncParams, qosParams,
// GetRenderParams, AudioQuality, beautyStyle...). Only the members the client names are declared; values follow the SDK.
// Types that the client only receives as callback parameters are declared empty.
using System;

namespace ManageLiteAV
{
    public enum TRTCAppScene { TRTCAppSceneLIVE = 1 }

    public enum TRTCRoleType { TRTCRoleAnchor = 20, TRTCRoleAudience = 21 }

    /// <summary>
    /// The SDK also defines the small stream with value 1. It is left out here, so only the big (0)
    /// and sub (2) streams can be named against this stub.
    /// </summary>
    public enum TRTCVideoStreamType { TRTCVideoStreamTypeBig = 0, TRTCVideoStreamTypeSub = 2 }

    public enum TRTCAudioQuality { TRTCAudioQualitySpeech = 1, TRTCAudioQualityDefault = 2, TRTCAudioQualityMusic = 3 }

    public enum TRTCVideoResolution
    {
        TRTCVideoResolution_480_480 = 7,
        TRTCVideoResolution_480_360 = 60,
        TRTCVideoResolution_640_480 = 62,
        TRTCVideoResolution_960_720 = 64,
        TRTCVideoResolution_640_360 = 108,
        TRTCVideoResolution_960_540 = 110,
        TRTCVideoResolution_1280_720 = 112,
        TRTCVideoResolution_1920_1080 = 114,
    }

    public enum TRTCVideoResolutionMode { TRTCVideoResolutionModeLandscape = 0, TRTCVideoResolutionModePortrait = 1 }

    public enum TRTCVideoQosPreference { TRTCVideoQosPreferenceSmooth = 1, TRTCVideoQosPreferenceClear = 2 }

    public enum TRTCQosControlMode { TRTCQosControlModeClient = 0, TRTCQosControlModeServer = 1 }

    public enum TRTCVideoFillMode { TRTCVideoFillMode_Fill = 0, TRTCVideoFillMode_Fit = 1 }

    public enum TRTCVideoRotation { TRTCVideoRotation0 = 0, TRTCVideoRotation90 = 1, TRTCVideoRotation180 = 2, TRTCVideoRotation270 = 3 }

    public enum TRTCVideoMirrorType { TRTCVideoMirrorType_Auto = 0, TRTCVideoMirrorType_Enable = 1, TRTCVideoMirrorType_Disable = 2 }

    /// <summary>The H5 page names the style; PCFrmBroadcast Enum.Parse-s it.</summary>
    public enum TRTCBeautyStyle { TRTCBeautyStyleSmooth = 0, TRTCBeautyStyleNature = 1 }

    public enum TXMediaDeviceType { TXMediaDeviceTypeMic = 0, TXMediaDeviceTypeSpeaker = 1, TXMediaDeviceTypeCamera = 2 }

    public enum TRTCScreenCaptureSourceType { TRTCScreenCaptureSourceTypeScreen = 1 }

    public enum TXLiteAVError
    {
        ERR_NULL = 0,
        ERR_CAMERA_START_FAIL = -1301,
        ERR_MIC_START_FAIL = -1302,
        ERR_SCREEN_CAPTURE_START_FAIL = -1308,
        ERR_SPEAKER_START_FAIL = -1321,
        ERR_SCREEN_CAPTURE_STOPPED = -7001,
        ERR_SERVER_CENTER_INVALID_PARAMETER_SUB_VIDEO = -100022,
        ERR_SERVER_CENTER_ANOTHER_USER_PUSH_SUB_VIDEO = -102015,
        ERR_SERVER_CENTER_NO_PRIVILEDGE_PUSH_SUB_VIDEO = -102016,
    }

    public enum TXLiteAVWarning
    {
        WARNING_CAMERA_DEVICE_EMPTY = 1111,
        WARNING_MICROPHONE_DEVICE_EMPTY = 1112,
        WARNING_SPEAKER_DEVICE_EMPTY = 1201,
    }

    // Callback-parameter-only types: the client never reads their members.
    public enum TRTCAVStatusType { }
    public enum TRTCAVStatusChangeReason { }
    public enum TRTCDeviceState { }
    public enum TRTCVideoPixelFormat { }
    public class TRTCQualityInfo { }
    public class TRTCStatistics { }
    public class TRTCSpeedTestResult { }
    public class TRTCVolumeInfo { }

    /// <summary>Only ever passed as null (setMixTranscodingConfig(null)).</summary>
    public class TRTCTranscodingConfig { }

    /// <summary>Only ever passed as null (setLogCallback(null)).</summary>
    public interface ITRTCLogCallback { }

    public class TRTCScreenCaptureProperty { }

    /// <summary>Referenced by 013's V2TXLiveScreenCaptureSourceInfo; nobody reads it.</summary>
    public class V2TXLiveImage { }

    public class TRTCParams
    {
        public uint sdkAppId;
        public uint roomId;
        public string strRoomId = "";
        public string userId = "";
        public string userSig = "";
        public string privateMapKey = "";
        public string businessInfo = "";
        public TRTCRoleType role = TRTCRoleType.TRTCRoleAnchor;
    }

    public class TRTCVideoEncParam
    {
        public TRTCVideoResolution videoResolution = TRTCVideoResolution.TRTCVideoResolution_640_360;
        public TRTCVideoResolutionMode resMode = TRTCVideoResolutionMode.TRTCVideoResolutionModeLandscape;
        public uint videoFps = 15;
        public uint videoBitrate = 550;
    }

    public class TRTCNetworkQosParam
    {
        public TRTCVideoQosPreference preference = TRTCVideoQosPreference.TRTCVideoQosPreferenceClear;
        public TRTCQosControlMode controlMode = TRTCQosControlMode.TRTCQosControlModeServer;
    }

    /// <summary>Built by the client's DataManager.GetRenderParams() from videoRotation, videoFillMode and isLocalVideoMirror.</summary>
    public class TRTCRenderParams
    {
        public TRTCVideoRotation rotation = TRTCVideoRotation.TRTCVideoRotation0;
        public TRTCVideoFillMode fillMode = TRTCVideoFillMode.TRTCVideoFillMode_Fit;
        public TRTCVideoMirrorType mirrorType = TRTCVideoMirrorType.TRTCVideoMirrorType_Auto;
    }

    public class TRTCImageBuffer
    {
        public byte[] buffer;
        public uint length;
        public uint width;
        public uint height;
    }

    public class TRTCScreenCaptureSourceInfo
    {
        public TRTCScreenCaptureSourceType type;
        public IntPtr sourceId;
        public string sourceName;
        public TRTCImageBuffer thumbBGRA = new TRTCImageBuffer();
        public TRTCImageBuffer iconBGRA = new TRTCImageBuffer();
    }

    public struct SIZE { public int cx, cy; }

    public struct RECT { public int left, top, right, bottom; }
}
