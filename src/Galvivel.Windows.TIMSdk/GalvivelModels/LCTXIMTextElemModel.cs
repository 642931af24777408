/*
 * Carries the content of a text message element; text stays null until set.
 */
namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	public class LCTXIMTextElemModel
	{
		public string text { get; set; }
	}
}
