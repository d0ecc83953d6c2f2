/*
 * Declares native C++ value types by byte size for interop, and their copy and destroy hooks pass
 * the raw pointers on to Module1 helpers, which do the work.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// An 8-byte value; copying goes through __ExceptionPtrCopy and destruction through
    /// __ExceptionPtrDestroy.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct exception_ptr
    {
        [SpecialName]
        public static unsafe void CopyFrom(exception_ptr* destination, exception_ptr* source)
        {
            Module1.__ExceptionPtrCopy(destination, source);
        }

        [SpecialName]
        public static unsafe void Destroy(exception_ptr* target)
        {
            Module1.__ExceptionPtrDestroy(target);
        }
    }

    [NativeCppClass]
    internal struct ErrorCode
    {
        [SpecialName]
        public static unsafe void CopyFrom(ErrorCode* destination, ErrorCode* source)
        {
        }
    }
}

namespace Json
{
    /// <summary>
    /// A 24-byte value whose CopyFrom passes both pointers to Module1.brw and whose Destroy passes
    /// its pointer to Module1.brx.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct Value
    {
        [SpecialName]
        public static unsafe void CopyFrom(Value* destination, Value* source)
        {
            Module1.brw(destination, source);
        }

        [SpecialName]
        public static unsafe void Destroy(Value* target)
        {
            Module1.brx(target);
        }
    }
}
