/*
 * Converts between managed strings and zero-terminated UTF-8 buffers in native memory under the
 * ICustomMarshaler contract. The runtime gets the shared instance from GetInstance and calls
 * MarshalManagedToNative, which allocates an HGlobal buffer. It later hands that buffer to
 * CleanUpNativeData, which frees it. The reverse direction reads bytes up to the first zero.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Galvivel.Windows.Common
{
    public class UTF8Marshaler : ICustomMarshaler
    {
        private static readonly UTF8Marshaler instance =
          new UTF8Marshaler();

        public void CleanUpManagedData(object managedObj)
        {
        }

        public void CleanUpNativeData(IntPtr pNativeData)
        {
            Marshal.FreeHGlobal(pNativeData);
        }

        public int GetNativeDataSize()
        {
            // -1 reports no fixed native size, since the buffer length depends on each string.
            return -1;
        }

        public IntPtr MarshalManagedToNative(object managedObj)
        {
            if (managedObj == null)
            {
                return IntPtr.Zero;
            }
            if (!(managedObj is string))
            {
                throw new InvalidOperationException();
            }
            byte[] utf8 = Encoding.UTF8.GetBytes(managedObj as string);
            // One extra byte holds the terminating zero, so "héllo", which encodes to 6 bytes,
            // gets 7 allocated.
            IntPtr mem = Marshal.AllocHGlobal((utf8.Length + 1));
            Marshal.Copy(utf8, 0, mem, utf8.Length);
            Marshal.WriteByte(mem, utf8.Length, 0);
            return mem;
        }

        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }
            List<byte> byteList = new List<byte>();

            int offset = 0;
            // The length is unknown up front, so bytes are collected one by one until the
            // terminating zero, which is left out of the decoded string.
            while (true)
            {
                byte val = Marshal.ReadByte(pNativeData, offset);
                if (val == 0)
                {
                    break;
                }
                byteList.Add(val);
                offset++;
            }
            return Encoding.UTF8.GetString(byteList.ToArray(), 0,
              byteList.Count);
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            return instance;
        }
    }
}
