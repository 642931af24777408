/*
 * Carries one operation log record that LogHelper.UploadOperlogLog serializes with Json.NET and
 * posts, so each property name, in its lowercase spelling, becomes a JSON field name.
 */
namespace Galvivel.Windows.SystemLog
{
	public class AppLogViewModel
	{
		public string sourceName { get; set; }
		public string deviceModel { get; set; }
		public string command { get; set; }
		public string appVer { get; set; }
		public string h5PackageName { get; set; }
		public string h5Ver { get; set; }
		public string remark { get; set; }
		public string deviceId { get; set; }
		public long startTime { get; set; }
		public long endTime { get; set; }
		public string sysVer { get; set; }
		public string mac { get; set; }
		public string dataOwnerOrgId { get; set; }
		public string executeData { get; set; }
		public string resultData { get; set; }
		public string sid { get; set; }
		/// <summary>
		/// Defaults to "windows", so every record reports that source type unless a caller
		/// overwrites it.
		/// </summary>
		public string sourceType { get; set; } = "windows";
	}
}
