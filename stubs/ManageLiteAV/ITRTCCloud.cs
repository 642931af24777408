// STAND-IN for Tencent TRTC/LiteAV (ManageLiteAV.dll): the cloud room (ITRTCCloud). No media travels: a process-wide
// in-memory registry of rooms (keyed by roomId, or strRoomId when roomId is 0) tells the clouds in the same room about
// each other, and every callback is invoked on one background thread, in order, as the SDK does.
// Callers: 012 PCFrmBroadcast.cs and FrmScreenShare.cs (through the client's DataManager.GetInstance().trtcCloud), and
// the client's DataManager/BroadcastService (getTRTCShareInstance / destroyTRTCShareInstance).
//
// Room rules (TRTCAppSceneLIVE): only anchors are seen by the others. A cloud that enters, or switches to anchor, is
// announced with onRemoteUserEnterRoom and then onUserVideoAvailable / onUserAudioAvailable / onUserSubStreamAvailable
// (true) for what it publishes: video = startLocalPreview and not muteLocalVideo; audio = startLocalAudio and not
// muteLocalAudio; sub stream = startScreenCapture. Changes of these are reported as they happen; on exitRoom
// (reason 0), switch to audience (reason 3) or being replaced by the same userId entering elsewhere (reason 2), the
// streams go false and then onRemoteUserLeaveRoom follows. The cloud itself gets onEnterRoom(elapsed ms > 0) after a
// join latency (JoinLatencyMs, as over a network: FrmBroadcast enters from its constructor and Invokes on its window in
// onEnterRoom), onExitRoom(0) (1 when replaced), onSwitchRole(ERR_NULL), onMicDidReady, onCameraDidReady,
// onScreenCaptureStarted/Stoped(0), onFirstVideoFrame (startRemoteView of an available stream), onSetMixTranscodingConfig(0).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace ManageLiteAV
{
    public class ITRTCCloud
    {
        const int Visible = 1, Video = 2, Audio = 4, Sub = 8;
        const int JoinLatencyMs = 200;

        static readonly object Gate = new object();
        static readonly Dictionary<string, List<ITRTCCloud>> Rooms = new Dictionary<string, List<ITRTCCloud>>();
        static readonly BlockingCollection<Action> Pending = new BlockingCollection<Action>();
        static ITRTCCloud shared;

        static ITRTCCloud()
        {
            new Thread(() =>
            {
                foreach (var action in Pending.GetConsumingEnumerable()) action();
            }) { IsBackground = true, Name = "TRTC stand-in callbacks" }.Start();
        }

        /// <summary>The process's cloud, created on first use (the client's DataManager.trtcCloud).</summary>
        public static ITRTCCloud getTRTCShareInstance()
        {
            lock (Gate) return shared ?? (shared = new ITRTCCloud());
        }

        /// <summary>Leaves the room if in one (the others are told; no onExitRoom) and drops the shared cloud and its callbacks.</summary>
        public static void destroyTRTCShareInstance()
        {
            lock (Gate)
            {
                if (shared == null) return;
                shared.Update(c => c.Leave(), 0);
                lock (shared.callbacks) shared.callbacks.Clear();
                shared = null;
            }
        }

        readonly List<ITRTCCloudCallback> callbacks = new List<ITRTCCloudCallback>();
        readonly ITXDeviceManager deviceManager = new ITXDeviceManager();
        readonly ITXAudioEffectManager audioEffectManager = new ITXAudioEffectManager();
        string room, userId = "";
        TRTCRoleType role = TRTCRoleType.TRTCRoleAnchor;
        bool audioOn, audioMuted, previewOn, videoMuted, screenOn;

        /// <summary>Stand-in only (the SDK hands out its clouds through getTRTCShareInstance): another participant, e.g. for tests.</summary>
        public ITRTCCloud() { }

        public string getSDKVersion() => "11.0.0.0 (ManageLiteAV stand-in)";

        public ITXDeviceManager getDeviceManager() => deviceManager;

        public ITXAudioEffectManager getAudioEffectManager() => audioEffectManager;

        public void addCallback(ITRTCCloudCallback callback)
        {
            lock (callbacks) if (callback != null && !callbacks.Contains(callback)) callbacks.Add(callback);
        }

        public void removeCallback(ITRTCCloudCallback callback)
        {
            lock (callbacks) callbacks.Remove(callback);
        }

        /// <summary>Accepted; the stand-in writes no SDK log.</summary>
        public void setLogCallback(ITRTCLogCallback callback) { }

        public void enterRoom(ref TRTCParams param, TRTCAppScene scene)
        {
            var key = param == null ? null : param.roomId != 0 ? param.roomId.ToString() : param.strRoomId;
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(param.userId))
            {
                Post(cb => cb.onEnterRoom(-3316)); // ERR_ENTER_ROOM_PARAM_NULL
                return;
            }
            var clock = Stopwatch.StartNew();
            var p = param;
            lock (Gate)
            {
                if (room != null) Update(c => c.Leave(), 0);
                foreach (var same in Peers(key).Where(c => c.userId == p.userId).ToList())
                {
                    same.Update(c => c.Leave(), 2);
                    same.Post(cb => cb.onExitRoom(1)); // kicked: the same user entered elsewhere
                }
                Update(c => { c.room = key; c.userId = p.userId; c.role = p.role; }, 0);
                Post(cb => cb.onEnterRoom(Math.Max(1, (int)clock.ElapsedMilliseconds)), JoinLatencyMs);
                foreach (var peer in Peers(key)) Tell(this, peer.userId, 0, peer.Published(), 0);
            }
        }

        public void exitRoom()
        {
            lock (Gate)
            {
                Update(c => c.Leave(), 0);
                Post(cb => cb.onExitRoom(0));
            }
        }

        public void switchRole(TRTCRoleType role)
        {
            lock (Gate)
            {
                Update(c => c.role = role, 3);
                Post(cb => cb.onSwitchRole(TXLiteAVError.ERR_NULL, ""));
            }
        }

        public void startLocalAudio(TRTCAudioQuality quality)
        {
            lock (Gate)
            {
                if (!audioOn) Post(cb => cb.onMicDidReady());
                Update(c => c.audioOn = true, 0);
            }
        }

        public void stopLocalAudio() { lock (Gate) Update(c => c.audioOn = false, 0); }

        public void muteLocalAudio(bool mute) { lock (Gate) Update(c => c.audioMuted = mute, 0); }

        public void startLocalPreview(IntPtr rendHwnd)
        {
            lock (Gate)
            {
                if (!previewOn) Post(cb => cb.onCameraDidReady());
                Update(c => c.previewOn = true, 0);
            }
        }

        public void stopLocalPreview() { lock (Gate) Update(c => c.previewOn = false, 0); }

        /// <summary>Mutes the camera stream (TRTCVideoStreamTypeBig); other stream types are ignored.</summary>
        public void muteLocalVideo(TRTCVideoStreamType streamType, bool mute)
        {
            if (streamType == TRTCVideoStreamType.TRTCVideoStreamTypeBig) lock (Gate) Update(c => c.videoMuted = mute, 0);
        }

        /// <summary>Nothing is drawn; onFirstVideoFrame follows when that user publishes that stream.</summary>
        public void startRemoteView(string userId, TRTCVideoStreamType streamType, IntPtr rendHwnd)
        {
            lock (Gate)
            {
                var bit = streamType == TRTCVideoStreamType.TRTCVideoStreamTypeSub ? Sub : Video;
                if (Peers(room).Any(c => c.userId == userId && (c.Published() & bit) != 0))
                    Post(cb => cb.onFirstVideoFrame(userId, streamType, 640, 360));
            }
        }

        public void stopRemoteView(string userId, TRTCVideoStreamType streamType) { }

        public void stopAllRemoteView() { }

        /// <summary>Refused with onError(ERR_SERVER_CENTER_ANOTHER_USER_PUSH_SUB_VIDEO) while another user in the room shares a screen.</summary>
        public void startScreenCapture(IntPtr rendHwnd, TRTCVideoStreamType streamType, TRTCVideoEncParam param)
        {
            lock (Gate)
            {
                if (Peers(room).Any(c => (c.Published() & Sub) != 0))
                {
                    Post(cb => cb.onError(TXLiteAVError.ERR_SERVER_CENTER_ANOTHER_USER_PUSH_SUB_VIDEO, "another user is sharing a screen", IntPtr.Zero));
                    return;
                }
                if (!screenOn) Post(cb => cb.onScreenCaptureStarted());
                Update(c => c.screenOn = true, 0);
            }
        }

        public void stopScreenCapture()
        {
            lock (Gate)
            {
                if (!screenOn) return;
                Update(c => c.screenOn = false, 0);
                Post(cb => cb.onScreenCaptureStoped(0));
            }
        }

        /// <summary>One source, the screen "Screen1", with a thumbnail of thumbSize.</summary>
        public ITRTCScreenCaptureSourceList getScreenCaptureSources(ref SIZE thumbSize, ref SIZE iconSize) =>
            new ITRTCScreenCaptureSourceList(thumbSize);

        public void selectScreenCaptureTarget(ref TRTCScreenCaptureSourceInfo source, ref RECT captureRect, ref TRTCScreenCaptureProperty property) { }

        public void setMixTranscodingConfig(TRTCTranscodingConfig config) => Post(cb => cb.onSetMixTranscodingConfig(0, ""));

        // Encoder, quality, rendering and effect settings: accepted; there is no encoder or renderer here.
        public void setVideoEncoderParam(ref TRTCVideoEncParam param) { }
        public void setNetworkQosParam(ref TRTCNetworkQosParam param) { }
        public void setLocalRenderParams(ref TRTCRenderParams param) { }
        public void setVideoEncoderMirror(bool mirror) { }
        public void enableSmallVideoStream(bool enable, ref TRTCVideoEncParam smallVideoEncParam) { }
        public void setBeautyStyle(TRTCBeautyStyle style, uint beauty, uint white, uint ruddiness) { }
        public void callExperimentalAPI(string jsonStr) { }
        public void stopSystemAudioLoopback() { }
        public void enableCustomVideoCapture(TRTCVideoStreamType streamType, bool enable) { }
        public void enableCustomAudioCapture(bool enable) { }

        // ---- room registry (callers hold Gate) ----

        void Leave()
        {
            room = null;
            audioOn = previewOn = screenOn = false; // exitRoom releases the devices, as the SDK does
        }

        int Published()
        {
            if (room == null || role != TRTCRoleType.TRTCRoleAnchor) return 0;
            return Visible | (previewOn && !videoMuted ? Video : 0) | (audioOn && !audioMuted ? Audio : 0) | (screenOn ? Sub : 0);
        }

        IEnumerable<ITRTCCloud> Peers(string key) =>
            key != null && Rooms.TryGetValue(key, out var members) ? members.Where(c => c != this).ToList() : Enumerable.Empty<ITRTCCloud>();

        /// <summary>Applies a change of this cloud's state, moves it in the registry and tells the others in its room what they now see.</summary>
        void Update(Action<ITRTCCloud> change, int leaveReason)
        {
            var oldRoom = room;
            var before = Published();
            change(this);
            var after = Published();
            if (oldRoom != room)
            {
                if (oldRoom != null && Rooms.TryGetValue(oldRoom, out var old) && old.Remove(this) && old.Count == 0) Rooms.Remove(oldRoom);
                if (room != null)
                {
                    if (!Rooms.TryGetValue(room, out var members)) Rooms[room] = members = new List<ITRTCCloud>();
                    members.Add(this);
                }
            }
            foreach (var peer in Peers(room ?? oldRoom)) Tell(peer, userId, before, after, leaveReason);
        }

        /// <summary>Tells receiver that user went from published state before to after.</summary>
        static void Tell(ITRTCCloud receiver, string user, int before, int after, int leaveReason)
        {
            if ((after & Visible) != 0 && (before & Visible) == 0) receiver.Post(cb => cb.onRemoteUserEnterRoom(user));
            var changed = before ^ after;
            if ((changed & Video) != 0) { var on = (after & Video) != 0; receiver.Post(cb => cb.onUserVideoAvailable(user, on)); }
            if ((changed & Audio) != 0) { var on = (after & Audio) != 0; receiver.Post(cb => cb.onUserAudioAvailable(user, on)); }
            if ((changed & Sub) != 0) { var on = (after & Sub) != 0; receiver.Post(cb => cb.onUserSubStreamAvailable(user, on)); }
            if ((before & Visible) != 0 && (after & Visible) == 0) receiver.Post(cb => cb.onRemoteUserLeaveRoom(user, leaveReason));
        }

        /// <summary>Queues a call to this cloud's callbacks (those registered when it runs) on the callback thread,
        /// optionally holding the thread (and so every later callback, keeping the order) for delayMs first.</summary>
        void Post(Action<ITRTCCloudCallback> call, int delayMs = 0)
        {
            Pending.Add(() =>
            {
                if (delayMs > 0) Thread.Sleep(delayMs);
                ITRTCCloudCallback[] targets;
                lock (callbacks) targets = callbacks.ToArray();
                foreach (var cb in targets)
                {
                    try { call(cb); }
                    catch (Exception e) { Console.Error.WriteLine("[ManageLiteAV stand-in] a callback threw: " + e); }
                }
            });
        }
    }
}
