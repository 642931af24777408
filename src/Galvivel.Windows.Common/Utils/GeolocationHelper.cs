/*
 * Takes a one-shot reading of the device position through System.Device.Location. A lazily created
 * shared instance is handed out under a lock. Each GetLocation call builds a fresh watcher, lets
 * it run for one second, reads whatever position it has, then detaches the handler and disposes
 * the watcher. When no fix arrives within that second, the result reports failure with a message.
 */
using System.Device.Location;
using System.Threading;

namespace Galvivel.Windows.Common.Utils
{
    public class GeolocationHelper
    {
        private static readonly object Locker = new object();
        private static GeolocationHelper _uniqueInstance;
        /// <summary>
        /// Replaced on every GetLocation call; it holds no reading between calls.
        /// </summary>
        private GeoCoordinateWatcher watcher;

        private GeolocationHelper()
        {
        }

        public static GeolocationHelper GetInstance()
        {
            lock (Locker)
            {
                if (_uniqueInstance == null)
                {
                    _uniqueInstance = new GeolocationHelper();
                }
            }
            return _uniqueInstance;
        }

        public Coordinates GetLocation()
        {
            var ret = new Coordinates { Success = false, Message = "未知的经纬度" };
            watcher = new GeoCoordinateWatcher();
            watcher.PositionChanged += watcher_PositionChanged;
            watcher.Start();
            // Blocks the calling thread for one second to give the watcher time to get a fix; a
            // slower source leaves the location unknown.
            Thread.Sleep(1000);
            GeoCoordinate coord = watcher.Position.Location;
            watcher.PositionChanged -= watcher_PositionChanged;
            watcher.Stop();
            watcher.Dispose();

            // With no fix, ret keeps Success false, its message, and zero coordinates.
            if (!coord.IsUnknown)
            {
                ret.Success = true;
                ret.Message = "";
                ret.latitude = coord.Latitude;
                ret.longitude = coord.Longitude;
            }
            return ret;
        }

        private void watcher_PositionChanged(object sender, GeoPositionChangedEventArgs<GeoCoordinate> e)
        {
            // Only logs each update to the console; the result is read from watcher.Position
            // instead.
            System.Console.WriteLine("Latitude: {0}, Longitude {1}", e.Position.Location.Latitude, e.Position.Location.Longitude);
        }
    }
}
