/*
 * Copies a managed byte array into a newly allocated unmanaged block and returns its pointer.
 */
using System;

namespace Galvivel.Windows.TIMSdk.Util
{
    public static class ByteExtension
    {

        public static IntPtr BytesToStruct(this Byte[] bytes) {
            int size = bytes.Length;
            // The caller owns this block and must release it with Marshal.FreeHGlobal.
            IntPtr buff = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);            
            System.Runtime.InteropServices.Marshal.Copy(bytes, 0,(IntPtr)buff, size);
            return buff;
        }
    }
}
