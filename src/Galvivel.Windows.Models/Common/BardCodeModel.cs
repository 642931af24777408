/*
 * Single-property holder for a code string, with no other logic.
 */
namespace Galvivel.Windows.Models.Common
{
	public class BardCodeModel
	{

        public string code { get; set; }
	}
}
