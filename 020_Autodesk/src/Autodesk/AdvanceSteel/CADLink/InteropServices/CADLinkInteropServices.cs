/*
 * Converts between managed strings and null-terminated UTF-16 buffers. ManagedString reads a
 * native buffer, and NativeBuffer copies a string through temporary global memory into a new
 * native array that it returns to the caller.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.CADLink.InteropServices
{
  public static class CADLinkInteropServices
  {
    public static unsafe string ManagedString(char* wzNativeBuffer)
    {
      string str;

      str = Marshal.PtrToStringUni((IntPtr)wzNativeBuffer);
      return (str);
    }

    public static unsafe char* NativeBuffer(string strManagedString) 
    {
      char* result;
      void* tp;
      IntPtr ptr;
      UInt64 size;
      UInt64 size_1;
      IntPtr oldPtr;

      ptr = Marshal.StringToHGlobalUni(strManagedString);
      tp = ptr.ToPointer();
      // Counts at most 32767 characters, so a longer string is cut to that length; for "C:\a" size
      // is 4, and the buffer below gets 5 chars, or 10 bytes.
      size = (UInt64)NativeRuntime.wcsnlen((char*)tp, 32767uL);
      size_1 = (UInt64)size + 1uL;
      // Requests two bytes per char; if doubling could overflow, the maximum value is requested
      // instead, so the size cannot wrap to a small number.
      result = (char*)NativeRuntime.NewArray(size_1 <= 9223372036854775807uL ? size_1 * 2uL : 18446744073709551615uL);
      for (UInt64 i = 0uL; i < size; i++)
        result[i] = ((char*)tp)[i];
      result[size] = '\0';
      oldPtr = new IntPtr(tp);
      // Frees the temporary global copy; the caller receives the separately allocated array.
      Marshal.FreeHGlobal(oldPtr);
      return (result);
    }
  }
}
