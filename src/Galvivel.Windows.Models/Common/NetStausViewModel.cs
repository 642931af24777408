/*
 * View model exposing one integer status value and nothing else.
 */
namespace Galvivel.Windows.Models.Common
{
	public class NetStausViewModel
	{
        public int status { get; set; }
    }
}
