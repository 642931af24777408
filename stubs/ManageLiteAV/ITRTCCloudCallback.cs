// STAND-IN for Tencent TRTC/LiteAV (ManageLiteAV.dll): the cloud-room callback interface. Implemented by 012
// PCFrmBroadcast.cs (FrmBroadcast : LForm, ITRTCCloudCallback), so it declares exactly the 60 methods FrmBroadcast
// implements, with the same signatures (onSpeedTestResult is also implemented explicitly there). The stand-in cloud
// (ITRTCCloud.cs) calls them on its background callback thread.
using System;

namespace ManageLiteAV
{
    /// <summary>
    /// Declares the callbacks that ITRTCCloud posts to its registered objects on one background
    /// thread, where a callback that throws is written to Console.Error and the rest still run.
    /// That cloud raises only onError, enter, exit and remote enter/leave, role switch, stream
    /// availability, first video frame, mic and camera ready, screen capture start/stop and mix
    /// transcoding; it never invokes the other methods.
    /// </summary>
    public interface ITRTCCloudCallback
    {
        void onError(TXLiteAVError errCode, string errMsg, IntPtr arg);
        void onWarning(TXLiteAVWarning warningCode, string warningMsg, IntPtr arg);

        void onEnterRoom(int result);
        void onExitRoom(int reason);
        void onSwitchRole(TXLiteAVError errCode, string errMsg);
        void onSwitchRoom(TXLiteAVError errCode, string errMsg);
        void onConnectOtherRoom(string userId, TXLiteAVError errCode, string errMsg);
        void onDisconnectOtherRoom(TXLiteAVError errCode, string errMsg);
        void onRemoteUserEnterRoom(string userId);
        void onRemoteUserLeaveRoom(string userId, int reason);
        void onUserVideoAvailable(string userId, bool available);
        void onUserSubStreamAvailable(string userId, bool available);
        void onUserAudioAvailable(string userId, bool available);
        void onFirstVideoFrame(string userId, TRTCVideoStreamType streamType, int width, int height);
        void onFirstAudioFrame(string userId);
        void onSendFirstLocalVideoFrame(TRTCVideoStreamType streamType);
        void onSendFirstLocalAudioFrame();
        void onRemoteVideoStatusUpdated(string userId, TRTCVideoStreamType streamType, TRTCAVStatusType status, TRTCAVStatusChangeReason reason, IntPtr extrainfo);
        void onUserEnter(string userId);
        void onUserExit(string userId, int reason);

        void onNetworkQuality(TRTCQualityInfo localQuality, TRTCQualityInfo[] remoteQuality, uint remoteQualityCount);
        void onStatistics(TRTCStatistics statis);
        void onConnectionLost();
        void onTryToReconnect();
        void onConnectionRecovery();
        void onSpeedTest(TRTCSpeedTestResult currentResult, uint finishedCount, uint totalCount);
        void onSpeedTestResult(TRTCSpeedTestResult result);

        void onCameraDidReady();
        void onMicDidReady();
        void onUserVoiceVolume(TRTCVolumeInfo[] userVolumes, uint userVolumesCount, uint totalVolume);
        void onDeviceChange(string deviceId, TXMediaDeviceType type, TRTCDeviceState state);
        void onAudioDeviceCaptureVolumeChanged(uint volume, bool muted);
        void onAudioDevicePlayoutVolumeChanged(uint volume, bool muted);
        void onTestMicVolume(uint volume);
        void onTestSpeakerVolume(uint volume);

        void onRecvCustomCmdMsg(string userId, int cmdID, uint seq, byte[] msg, uint msgSize);
        void onMissCustomCmdMsg(string userId, int cmdId, int errCode, int missed);
        void onRecvSEIMsg(string userId, byte[] message, uint msgSize);

        void onStartPublishing(int errCode, string errMsg);
        void onStopPublishing(int errCode, string errMsg);
        void onStartPublishCDNStream(int errCode, string errMsg);
        void onStopPublishCDNStream(int errCode, string errMsg);
        void onSetMixTranscodingConfig(int errCode, string errMsg);
        void onStartPublishMediaStream(string taskId, int code, string message, IntPtr extraInfo);
        void onUpdatePublishMediaStream(string taskId, int code, string message, IntPtr extraInfo);
        void onStopPublishMediaStream(string taskId, int code, string message, IntPtr extraInfo);
        void onCdnStreamStateChanged(string cdnUrl, int status, int code, string msg, IntPtr extraInfo);

        void onScreenCaptureStarted();
        void onScreenCapturePaused(int reason);
        void onScreenCaptureResumed(int reason);
        void onScreenCaptureStoped(int reason);
        void onScreenCaptureCovered();

        void onLocalRecordBegin(int errCode, string storagePath);
        void onLocalRecording(int duration, string storagePath);
        void onLocalRecordComplete(int errCode, string storagePath);
        void onSnapshotComplete(string userId, TRTCVideoStreamType streamType, byte[] data, uint length, uint width, uint height, TRTCVideoPixelFormat format);

        void onAudioEffectFinished(int effectId, int code);
        void onPlayBGMBegin(TXLiteAVError errCode);
        void onPlayBGMProgress(uint progressMS, uint durationMS);
        void onPlayBGMComplete(TXLiteAVError errCode);
    }
}
