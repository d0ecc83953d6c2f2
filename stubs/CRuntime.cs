// Stand-in for the C runtime routines that the module's native half links: freeing what the native
// side allocated and ending the process.
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Frees a block of the native heap; null is a no-op. The size is that of the allocation.
    /// </summary>
    internal static void delete(void* block, uint size)
    {
        if (block != null)
        {
            Marshal.FreeHGlobal((IntPtr)block);
        }
    }

    internal static void __std_terminate()
    {
        Environment.FailFast("std::terminate");
    }
}
