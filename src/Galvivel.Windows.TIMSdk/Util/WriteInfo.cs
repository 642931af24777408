/*
 * Write has an empty body, so calling it with any string has no effect.
 */
namespace Galvivel.Windows.TIMSdk.Util
{
    public static class WriteInfo
    {
        public static void Write(string info) {
        }
    }
}
