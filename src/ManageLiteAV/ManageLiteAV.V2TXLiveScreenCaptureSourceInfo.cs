/*
 * Plain data holder describing one capture candidate: its kind, native pointer id, name, thumbnail
 * and icon images, and minimized-window and main-screen flags.
 */
using System;

namespace ManageLiteAV
{
    public class V2TXLiveScreenCaptureSourceInfo
    {
		public V2TXLiveScreenCaptureSourceType sourceType;
		public System.IntPtr sourceId;
		public string sourceName;
		public V2TXLiveImage thumbBGRA;
		public V2TXLiveImage iconBGRA;
		public bool isMinimizeWindow;
		public bool isMainScreen;
    }
}
