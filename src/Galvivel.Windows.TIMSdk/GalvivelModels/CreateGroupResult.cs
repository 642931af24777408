namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	/// <summary>
	/// Carries only the id of the newly created group back to the caller.
	/// </summary>
	public class CreateGroupResult
	{
		/// <summary>
		/// 创建的群组 id
		/// </summary>
		public string groupId { get; set; }
	}
}
