/*
 * Holds one red-dot flag for a view, user and version, with each value written as an XML attribute
 * so a record serializes to a single element.
 */
using System.Xml.Serialization;

namespace Galvivel.Windows.Contract.Models.LocalModel
{
    public class RedDotModel
    {
        [XmlAttribute("ViewName")]
        public string ViewName { get; set; }
        [XmlAttribute("UserId")]
        public string UserId { get; set; }
        [XmlAttribute("Version")]
        public string Version { get; set; }
        [XmlAttribute("IsShow")]
        public bool IsShow { get; set; }
    }
}
