namespace Galvivel.Windows.Models.Common
{
	/// <summary>
	/// Longitude and latitude as doubles; both read 0 when unset.
	/// </summary>
	public class GeographicalCoordinatesModel
	{
        /// <summary>
        /// 经度
        /// </summary>
        public double longitude { get; set; }

        /// <summary>
        /// 纬度
        /// </summary>
        public double latitude { get; set; }
	}
}
