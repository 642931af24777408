namespace Galvivel.Windows.TIMSdk.TIMEnum
{
	/// <summary>
	///  Android 会话自定义离线推送选项清单
	///  kTIMAndroidOfflinePushNotifyMode_Normal: 默认离线推送内容
	///  kTIMAndroidOfflinePushNotifyMode_Custom: 自定义离线推送内容
	///  注意：iOS 离线推送内容已通过 sendMessage offlinePushInfo 透出
	/// </summary>
	public enum TIMAndroidOfflinePushNotifyMode
	{
		/// <summary>
		/// Values are explicit, so reordering the members does not change what 0 and 1 mean.
		/// </summary>
		kTIMAndroidOfflinePushNotifyMode_Normal = 0,
		kTIMAndroidOfflinePushNotifyMode_Custom = 1,
	}
}
