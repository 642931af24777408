/*
 * Numbers the resource kinds a download can target, from 0 to 3, each with a Description text; an
 * unset field defaults to kTIMDownload_VideoThumb, value 0.
 */
using System.ComponentModel;

namespace Galvivel.Windows.TIMSdk.TIMEnum
{
	/// <summary>
	/// 下载的资源类型
	/// kTIMDownload_VideoThumb：消息中的视频缩略图
	/// kTIMDownload_File：消息中的文件
	/// kTIMDownload_Video：消息中的视频
	/// kTIMDownload_Sound：消息中的声音
	/// </summary>
	public enum TIMDownloadType
	{
		[Description("视频缩略图")]
		kTIMDownload_VideoThumb = 0,
		[Description("文件")]
		kTIMDownload_File = 1,
		[Description("视频")]
		kTIMDownload_Video = 2,
		[Description("声音")]
		kTIMDownload_Sound = 3
	}
}
