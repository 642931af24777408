/*
 * Extends Elem with a location: a description string plus longitude and latitude as doubles, each
 * bound to its JSON key.
 */
using Newtonsoft.Json;

namespace Galvivel.Windows.TIMSdk.TIMEntity.Message.Elem
{
    public class LocationElem : Elem
    {
        [JsonProperty("location_elem_desc")]
        public string Location_Elem_Desc { get; set; }

        [JsonProperty("location_elem_longitude")]
        public double Location_Elem_Longitude { get; set; }

        [JsonProperty("location_elem_latitude")]
        public double Location_Elem_Latitude { get; set; }
    }
}
