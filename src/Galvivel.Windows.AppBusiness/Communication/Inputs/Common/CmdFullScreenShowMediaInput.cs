/*
 * Full-screen media input: a type string, a decimal backgroundAlpha and a list of source strings.
 */
using System.Collections.Generic;

namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Common
{
    public class CmdFullScreenShowMediaInput
    {
        public string type { get; set; }
        public decimal backgroundAlpha { get; set; }

        public List<string> source { get; set; }
    }
}
