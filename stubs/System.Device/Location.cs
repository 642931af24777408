// STAND-IN for System.Device.Location (.NET Framework's location sensor API; Mono has no System.Device). There is no
// location sensor here: the watcher starts and its position stays unknown, as on a Windows machine without one.
// Caller: 002 GeolocationHelper.GetLocation (new GeoCoordinateWatcher(), PositionChanged, Start(), Position.Location,
// Stop(), Dispose(), GeoCoordinate.IsUnknown/Latitude/Longitude).
using System;

namespace System.Device.Location
{
    /// <summary>A latitude/longitude; Unknown when there is no fix.</summary>
    public class GeoCoordinate
    {
        public static readonly GeoCoordinate Unknown = new GeoCoordinate(double.NaN, double.NaN);

        /// <summary>
        /// There is no range check here. .NET's GeoCoordinate throws ArgumentOutOfRangeException
        /// for a latitude outside -90..90 or a longitude outside -180..180.
        /// </summary>
        public GeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
        public bool IsUnknown => double.IsNaN(Latitude) || double.IsNaN(Longitude);
    }

    /// <summary>A located value with its time.</summary>
    public class GeoPosition<T>
    {
        public GeoPosition(DateTimeOffset timestamp, T location)
        {
            Timestamp = timestamp;
            Location = location;
        }

        public DateTimeOffset Timestamp { get; }
        public T Location { get; }
    }

    public class GeoPositionChangedEventArgs<T> : EventArgs
    {
        public GeoPositionChangedEventArgs(GeoPosition<T> position)
        {
            Position = position;
        }

        public GeoPosition<T> Position { get; }
    }

    /// <summary>The location sensor (none here: the position stays unknown and PositionChanged never fires).</summary>
    public class GeoCoordinateWatcher : IDisposable
    {
        public event EventHandler<GeoPositionChangedEventArgs<GeoCoordinate>> PositionChanged;

        public GeoPosition<GeoCoordinate> Position { get; } = new GeoPosition<GeoCoordinate>(DateTimeOffset.MinValue, GeoCoordinate.Unknown);

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public void Dispose()
        {
        }
    }
}
