// STAND-IN for Tencent TRTC/LiteAV (ManageLiteAV.dll): device manager, device lists, audio-effect manager, network proxy
// and the screen-capture source list. There are no cameras, microphones or screens to capture here: the camera and
// microphone lists hold two stand-in devices each ("Stand-in Camera", id "camera-0", and "Stand-in Camera 2", id
// "camera-1", ...), so that a device can be switched, the speaker list one, and there is one screen ("Screen1");
// selections, volumes and mute flags are kept in memory. Callers: 012 PCFrmBroadcast.cs (getDevicesList,
// getCurrentDevice, current-device volume and mute, setCurrentDevice, audio effects, ITXNetworkProxy) and
// FrmScreenShare.cs (getScreenCaptureSources).
using System;
using System.Collections.Generic;

namespace ManageLiteAV
{
    public sealed class ITXDeviceManager
    {
        // per type: { name, pid } of each device
        static readonly Dictionary<TXMediaDeviceType, string[][]> Devices = new Dictionary<TXMediaDeviceType, string[][]>
        {
            { TXMediaDeviceType.TXMediaDeviceTypeCamera, new[] { new[] { "Stand-in Camera", "camera-0" }, new[] { "Stand-in Camera 2", "camera-1" } } },
            { TXMediaDeviceType.TXMediaDeviceTypeMic, new[] { new[] { "Stand-in Microphone", "mic-0" }, new[] { "Stand-in Microphone 2", "mic-1" } } },
            { TXMediaDeviceType.TXMediaDeviceTypeSpeaker, new[] { new[] { "Stand-in Speaker", "speaker-0" } } },
        };

        readonly object gate = new object();
        readonly Dictionary<TXMediaDeviceType, string[]> current = new Dictionary<TXMediaDeviceType, string[]>();
        readonly Dictionary<TXMediaDeviceType, uint> volume = new Dictionary<TXMediaDeviceType, uint>();
        readonly Dictionary<TXMediaDeviceType, bool> mute = new Dictionary<TXMediaDeviceType, bool>();

        internal ITXDeviceManager() { }

        public ITRTCDeviceCollection getDevicesList(TXMediaDeviceType type) =>
            new ITRTCDeviceCollection(Devices.TryGetValue(type, out var list) ? list : new string[0][]);

        /// <summary>The device last set with setCurrentDevice, else the first one; null for a type without devices.</summary>
        public ITRTCDeviceInfo getCurrentDevice(TXMediaDeviceType type)
        {
            if (!Devices.TryGetValue(type, out var list) || list.Length == 0) return null;
            lock (gate) return new ITRTCDeviceInfo(current.TryGetValue(type, out var d) ? d[0] : list[0][0]);
        }

        /// <summary>0 on success, -1 when no device of that type has this id.</summary>
        public int setCurrentDevice(TXMediaDeviceType type, string deviceId)
        {
            if (!Devices.TryGetValue(type, out var list)) return -1;
            foreach (var d in list)
                if (d[1] == deviceId) { lock (gate) current[type] = d; return 0; }
            return -1;
        }

        public uint getCurrentDeviceVolume(TXMediaDeviceType type)
        {
            lock (gate) return volume.TryGetValue(type, out var v) ? v : 100u;
        }

        public int setCurrentDeviceVolume(TXMediaDeviceType type, uint value)
        {
            lock (gate) volume[type] = Math.Min(value, 100u);
            return 0;
        }

        public bool getCurrentDeviceMute(TXMediaDeviceType type)
        {
            lock (gate) return mute.TryGetValue(type, out var m) && m;
        }

        public int setCurrentDeviceMute(TXMediaDeviceType type, bool value)
        {
            lock (gate) mute[type] = value;
            return 0;
        }
    }

    public sealed class ITRTCDeviceCollection
    {
        readonly string[][] devices; // name, pid

        internal ITRTCDeviceCollection(string[][] devices) { this.devices = devices; }

        public uint getCount() => (uint)devices.Length;
        public string getDeviceName(uint index) => index < devices.Length ? devices[index][0] : "";
        public string getDevicePID(uint index) => index < devices.Length ? devices[index][1] : "";
    }

    public sealed class ITRTCDeviceInfo
    {
        readonly string name;

        internal ITRTCDeviceInfo(string name) { this.name = name; }

        public string getDeviceName() => name;
    }

    public class AudioMusicParam
    {
        public int id;
        public string path;
        public int loopCount;

        public AudioMusicParam(int id, string path)
        {
            this.id = id;
            this.path = path;
        }
    }

    /// <summary>Nothing is played here: the manager only remembers which music ids are "playing"; the other settings are accepted.</summary>
    public sealed class ITXAudioEffectManager
    {
        readonly HashSet<int> playing = new HashSet<int>();

        internal ITXAudioEffectManager() { }

        public void startPlayMusic(AudioMusicParam musicParam)
        {
            if (musicParam != null) lock (playing) playing.Add(musicParam.id);
        }

        public void stopPlayMusic(int id) { lock (playing) playing.Remove(id); }

        public void setAllMusicVolume(int volume) { }

        public void setMusicSpeedRate(int id, float speedRate) { }

        public void setMusicPitch(int id, float pitch) { }
    }

    /// <summary>There is no proxy to go through: a well-formed setting is accepted (0), an empty host or port 0 refused (-1).</summary>
    public sealed class ITXNetworkProxy
    {
        ITXNetworkProxy() { }

        public static ITXNetworkProxy createTXNetworkProxy() => new ITXNetworkProxy();

        public static void destroyTXNetworkProxy(ITXNetworkProxy proxy) { }

        public int setSocks5Proxy(string host, ushort port, string username, string password) =>
            string.IsNullOrEmpty(host) || port == 0 ? -1 : 0;
    }

    public sealed class ITRTCScreenCaptureSourceList
    {
        readonly List<TRTCScreenCaptureSourceInfo> sources = new List<TRTCScreenCaptureSourceInfo>();

        /// <summary>One source, the screen "Screen1" (FrmScreenShare shows it as 显示器-1), with a grey BGRA thumbnail.</summary>
        internal ITRTCScreenCaptureSourceList(SIZE thumb)
        {
            int w = Math.Max(0, thumb.cx), h = Math.Max(0, thumb.cy);
            var pixels = new byte[w * h * 4];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = (i % 4 == 3) ? (byte)0xFF : (byte)0x60;
            sources.Add(new TRTCScreenCaptureSourceInfo
            {
                type = TRTCScreenCaptureSourceType.TRTCScreenCaptureSourceTypeScreen,
                sourceId = new IntPtr(1),
                sourceName = "Screen1",
                thumbBGRA = new TRTCImageBuffer { buffer = pixels, length = (uint)pixels.Length, width = (uint)w, height = (uint)h },
                iconBGRA = new TRTCImageBuffer { buffer = new byte[0] },
            });
        }

        public uint getCount() { lock (sources) return (uint)sources.Count; }

        public TRTCScreenCaptureSourceInfo getSourceInfo(uint index)
        {
            lock (sources) return index < sources.Count ? sources[(int)index] : new TRTCScreenCaptureSourceInfo { sourceName = "" };
        }

        public void release() { lock (sources) sources.Clear(); }
    }
}
