/*
 * Holds a total count plus an untyped downloads payload that callers must cast themselves.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.Models.Broker
{
    public class DbDataChangeInfoTotalNumOutput
    {
        public object downloads { get; set; }
        public long totalNum { get; set; }
    }
}
