/*
 * Keeps a reference-counted module lock, a growable list of exit callbacks and a list of
 * registered facets that are freed at exit. RetainInit passes a new object to ddo on first use and
 * counts callers in all; ReleaseInit calls ddr once that count returns to 0. _atexit_helper
 * appends a callback under the lock, growing the native block as needed, and stores begin and end
 * encoded. The facet helpers keep a list of 8-byte nodes headed by alp. ResolveFunctionPointer
 * turns a metadata token into a native entry point.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal partial class Module1
{
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockReady()
    {
        // Ready means ddq returns non-null.
        return ddq() != null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void RetainInit()
    {
        if (!IsLockReady())
        {
            // The first retain restarts the count at 0 before incrementing, so that caller leaves
            // it at 1.
            ddo(new object());
            all = 0;
        }
        all += 1;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ReleaseInit()
    {
        // The release that brings the count to 0 calls ddr.
        all -= 1;
        if (all == 0)
        {
            ddr();
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterLock()
    {
        Monitor.Enter(ddq());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitLock()
    {
        Monitor.Exit(ddq());
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool result = false;
        // Without a lock object, nothing is entered and false is returned; TryExitLock behaves the
        // same.
        if (IsLockReady())
        {
            EnterLock();
            result = true;
        }
        return result;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool result = false;
        if (IsLockReady())
        {
            ExitLock();
            result = true;
        }
        return result;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool RetainAndCheckInit()
    {
        RetainInit();
        return IsLockReady();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ReleaseInitRef()
    {
        ReleaseInit();
    }

    [SecurityCritical]
    internal static unsafe int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
    {
        delegate*<void> registered = null;
        // A null callback is refused with -1.
        if (func == null)
        {
            return -1;
        }
        if (TryEnterLock())
        {
            try
            {
                try
                {
                    // Entries are 4 bytes each, so the used byte span shifted right by 2 is the
                    // entry count.
                    delegate*<void>* begin = (delegate*<void>*)DecodePointer(*__ponexitbegin_e);
                    delegate*<void>* end = (delegate*<void>*)DecodePointer(*__ponexitend_e);
                    int used = (int)((byte*)end - (byte*)begin);
                    // Grows once the entry count reaches the recorded capacity: at 32 with 32
                    // entries, 31 < 32, so 128 bytes become 256 and capacity becomes 64. From 1024
                    // entries on, each step adds 512 entries, or 2048 bytes.
                    if (*__pexit_list_size - 1u < ((uint)used >> 2))
                    {
                        try
                        {
                            uint bytes = *__pexit_list_size * 4u;
                            uint growth = bytes < 2048u ? bytes : 2048u;
                            IntPtr memory = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(bytes + growth)));
                            // end is rebuilt from its byte offset, since the reallocation may move
                            // the block.
                            end = (delegate*<void>*)((byte*)memory.ToPointer() + used);
                            begin = (delegate*<void>*)memory.ToPointer();
                            uint count = *__pexit_list_size;
                            uint increment = 512u < count ? 512u : count;
                            *__pexit_list_size = count + increment;
                        }
                        catch (OutOfMemoryException)
                        {
                            // Fallback when the larger reallocation fails: grow by only 4 entries
                            // (16 bytes), which the recorded size then matches.
                            IntPtr memory = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(*__pexit_list_size * 4u + 16u)));
                            end = (delegate*<void>*)((byte*)memory.ToPointer() + ((byte*)end - (byte*)begin));
                            begin = (delegate*<void>*)memory.ToPointer();
                            *__pexit_list_size += 4u;
                        }
                    }
                    *end = func;
                    end++;
                    // Set only after the entry is stored, so it records success.
                    registered = func;
                    *__ponexitbegin_e = (delegate*<void>*)EncodePointer(begin);
                    *__ponexitend_e = (delegate*<void>*)EncodePointer(end);
                }
                catch (OutOfMemoryException)
                {
                }
            }
            finally
            {
                // Runs even when reallocation throws; registered then stays null and -1 is
                // returned.
                TryExitLock();
            }
            if (registered != null)
            {
                return 0;
            }
        }
        // -1 is also returned when no lock object exists.
        return -1;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        // Returns 1 only when the lock is ready.
        int result = 0;
        if (RetainAndCheckInit())
        {
            // 128 bytes hold 32 four-byte entries, matching the capacity of 32; begin equal to end
            // means the list is empty.
            IntPtr intPtr = Marshal.AllocHGlobal(128);
            ali = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            alm = ali;
            alj = 32u;
            result = 1;
        }
        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        // Unlike _initatexit_m, this returns 1 whether or not the lock is ready.
        if (RetainAndCheckInit())
        {
            IntPtr intPtr = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    /// <summary>
    /// Writes next at byte 0 and the facet at byte 4, filling the 8-byte node.
    /// </summary>
    internal static unsafe std._Fac_node* InitFacNode(std._Fac_node* node, std._Fac_node* next, std._Facet_base* facet)
    {
        *(std._Fac_node**)node = next;
        *(std._Facet_base**)((byte*)node + 4) = facet;
        return node;
    }

    internal static unsafe void TidyFacets(std._Fac_tidy_reg_t* registry)
    {
        // Pops each node from the head of alp, passes it to dec and frees its 8 bytes until the
        // list is empty.
        if (alp != null)
        {
            do
            {
                std._Fac_node* node = alp;
                alp = *(std._Fac_node**)alp;
                dec(node);
                delete(node, 8u);
            }
            while (alp != null);
        }
    }

    internal static unsafe void* DestroyFacNode(std._Fac_node* node, uint flags)
    {
        dec(node);
        // Bit 1 of flags also frees the node; the pointer is returned either way.
        if ((flags & 1u) != 0)
        {
            delete(node, 8u);
        }
        return node;
    }

    internal static unsafe void RegisterFacetCleanup()
    {
        // deg is registered through _atexit_m to run at module exit.
        _atexit_m((delegate*<void>)(&deg));
    }

    internal static unsafe void RegisterFacet(std._Facet_base* facet)
    {
        // The new node links to the current head and becomes the head; the finally frees it only
        // if setting its fields threw.
        std._Fac_node* node = (std._Fac_node*)@new(8u);
        bool constructed = false;
        std._Fac_node* result;
        try
        {
            if (node != null)
            {
                *(std._Fac_node**)node = alp;
                *(std._Facet_base**)((byte*)node + 4) = facet;
                result = node;
            }
            else
            {
                result = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(node, 8u);
            }
        }
        alp = result;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        // The pointer value is used as a metadata token in this assembly's module and resolved to
        // that method's native entry point.
        ModuleHandle module = GetThisModuleHandle();
        RuntimeMethodHandle handle = module.ResolveMethodHandle((int)(void*)methodToken);
        IntPtr intPtr = handle.GetFunctionPointer();
        return (delegate*<void*>)intPtr.ToPointer();
    }
}
