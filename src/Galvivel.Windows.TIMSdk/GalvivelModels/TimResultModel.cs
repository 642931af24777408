/*
 * Carries a result code, its description and a command id for callbacks.
 */
namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	public class TimResultModel
	{
		public uint code { get; set; }
		public string desc { get; set; }
		public int commandId { get; set; }
	}
}
