/*
 * Copies the text of a native std::basic_string into a managed string by reading fixed byte
 * offsets: inline data or a pointer at 0, the length at 16 and the capacity at 20. A capacity at
 * or above the inline buffer's size means the text sits behind the pointer.
 */
using System;
using System.Text;

internal class StringConverter
{
    public static unsafe string ToCSharpString(std.NativeWideString* src)
    {
        char* data = (char*)src;
        // For wide strings the threshold is 8, and new string(char*) reads up to the first NUL.
        if (*(uint*)((byte*)src + 20) >= 8u)
        {
            data = *(char**)src;
        }
        return new string(data);
    }

    public static unsafe string ToCSharpString(std.NativeNarrowString* src, uint codePage)
    {
        uint length = *(uint*)((byte*)src + 16);
        if (length == 0u)
        {
            return "";
        }
        byte[] bytes = new byte[(int)length];
        for (uint i = 0u; i < length; i++)
        {
            sbyte* data = (sbyte*)src;
            // For narrow strings the threshold is 16; length 5 with capacity 15 is read inline.
            if (*(uint*)((byte*)src + 20) >= 16u)
            {
                data = *(sbyte**)src;
            }
            bytes[(int)i] = (byte)data[i];
        }
        // Code page 0 maps to ASCII, 65000 to UTF-7 and 65001 to UTF-8; any other value throws.
        switch (codePage)
        {
            case 0u:
                return Encoding.ASCII.GetString(bytes);
            case 65000u:
                return Encoding.UTF7.GetString(bytes);
            case 65001u:
                return Encoding.UTF8.GetString(bytes);
            default:
                throw new Exception("编码转换未实现");
        }
    }
}
