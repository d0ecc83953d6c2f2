// Stand-ins for the native declarations of the module's C++ half that this version's code uses:
// the feedback file information and the native narrow and wide strings (32-bit layouts, 24 bytes:
// the data or a pointer to it at 0, the length at 16, the capacity at 20, as StringConverter reads them).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 1698)]
public struct MFileInfo
{
}

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct NativeNarrowString
    {
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct NativeWideString
    {
    }
}
