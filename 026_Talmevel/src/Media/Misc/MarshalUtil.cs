/*
 * Reads a struct from a byte array by pinning the array so the garbage collector cannot move it,
 * then unpins it in finally.
 */
using System.Runtime.InteropServices;

namespace Talmevel.Media.Misc
{
	public static class MarshalUtil
	{
		public static T ByteArrayToStructure<T>(byte[] bytes) where T : struct
		{
			T structure;
			GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
			try
			{
				structure = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
			}
			finally
			{
				handle.Free();
			}
			return structure;
		}
	}
}
