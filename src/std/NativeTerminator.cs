/*
 * Four-byte native struct whose Terminate ignores both pointers and always calls
 * Module1.__std_terminate.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace std
{
  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size = 4)]
  internal struct NativeTerminator
  {
    public static unsafe void Terminate(NativeTerminator* first, NativeTerminator* last)
    {
      Module1.__std_terminate();
    }
  }
}
