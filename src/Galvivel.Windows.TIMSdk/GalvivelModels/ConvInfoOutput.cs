/*
 * Holds a list of ConvInfo entries, created empty so callers can add to it without a null check.
 */
using Galvivel.Windows.TIMSdk.TIMEntity.Message;
using System.Collections.Generic;

namespace Galvivel.Windows.TIMSdk.GalvivelModels
{
	public class ConvInfoOutput
	{
		public List<ConvInfo> list { get; set; }

		public ConvInfoOutput()
		{
			list = new List<ConvInfo>();
		}
	}
}
