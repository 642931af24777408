/*
 * Request with a name and a description. regenerate defaults to true unless set otherwise.
 */
namespace Galvivel.Windows.Models.Common
{
    public class WorkIdInputcs
    {
        public bool regenerate { get; set; } = true;
        public string description { get; set; }
        public string name { get; set; }
    }
}
