/*
 * Holds a location result: a success flag (true by default), a message, a longitude and a
 * latitude.
 */
namespace Galvivel.Windows.Common.Utils
{
    public class Coordinates
    {
        public bool Success { get; set; } = true;
        public string Message { get; set; }
        public double longitude { get; set; }
        public double latitude { get; set; }
    }
}
