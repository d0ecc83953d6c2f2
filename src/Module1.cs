/*
 * Works on raw native memory laid out as C++ runtime objects. It covers byte and C-string
 * primitives, character helpers, small-string and vector accessors, error-list appends, and two
 * near-identical JSON reader paths (Reader and OurReader) that scan numbers, skip tokens and turn
 * a text position into a line and column. All state is reached through fixed byte offsets from the
 * passed pointer, and both readers use the same layout: document start at offset 64, end at 68 and
 * scan position at 72. ScanNumber and ScanOurNumber move the scan position forward, while the
 * line-and-column routines read the start and end. Pointer fields sit 4 bytes apart, so every
 * layout here assumes 4-byte pointers.
 */
using System;

internal unsafe partial class Module1
{
    /// <summary>
    /// Returns _Where unchanged and ignores _Size; no memory is allocated, so the caller must
    /// supply storage large enough for the object it then builds there.
    /// </summary>
    internal static void* PlacementNew(uint _Size, void* _Where) => _Where;

    internal static void DestroyExceptionPtr(std.exception_ptr* d) => __ExceptionPtrDestroy(d);

    /// <summary>
    /// Copies _Rhs into d through the native copy routine and returns d so the assignment can be
    /// chained.
    /// </summary>
    internal static std.exception_ptr* AssignExceptionPtr(std.exception_ptr* d, std.exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy(d, _Rhs);
        return d;
    }

    internal static int GetMaxInt() => int.MaxValue;

    internal static double GetPositiveInfinity() => double.PositiveInfinity;

    /// <summary>
    /// Builds the NaN from a fixed 64-bit pattern with BitConverter rather than computing one, so
    /// every call returns exactly the same bits.
    /// </summary>
    internal static double GetQuietNaN() => BitConverter.Int64BitsToDouble(0x7FF8000000000000L);

    /// <summary>
    /// Compares _Count bytes as unsigned values and returns 0 when all of them match or _Count is
    /// 0; otherwise it returns 1 or -1 from the first differing pair. For "abc" against "abd" with
    /// count 3, the first two pairs match and 'c' &lt; 'd' gives -1.
    /// </summary>
    internal static int CompareMemory(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        int num = 0;
        sbyte* ptr2 = _First2;
        uint num2 = _Count;
        if (_Count != 0u)
        {
            byte b = *(byte*)_First1;
            byte b2 = *(byte*)_First2;
            // Keeps the distance between the two buffers so only ptr2 has to advance; ptr2 + num3
            // addresses the matching byte of _First1.
            int num3 = (int)(_First1 - _First2);
            while (b == b2)
            {
                // num2 counts the pairs still to compare, including the current one, so reaching 1
                // on a match means every pair matched.
                if (num2 == 1u)
                {
                    return num;
                }

                num2--;
                ptr2++;
                b = *(byte*)(ptr2 + num3);
                b2 = *(byte*)ptr2;
            }

            // Both bytes were read as byte, so values at or above 0x80 compare as larger than
            // ASCII letters, despite the sbyte parameter types.
            return b > b2 ? 1 : -1;
        }

        return num;
    }

    /// <summary>
    /// Counts bytes up to the first zero byte, which must exist; an empty string returns 0 without
    /// entering the loop.
    /// </summary>
    internal static uint GetStringLength(sbyte* _First)
    {
        sbyte* ptr = _First;
        if (*_First != 0)
        {
            do
            {
                ptr++;
            } while (*ptr != 0);
        }

        return (uint)(int)(ptr - _First);
    }

    internal static sbyte* MoveMemory(sbyte* _First1, sbyte* _First2, uint _Count) => (sbyte*)memmove(_First1, _First2, _Count);

    internal static void CopyChar(sbyte* _Left, sbyte* _Right) => *_Left = *_Right;

    internal static bool CharsEqual(sbyte* _Left, sbyte* _Right) => *_Left == *_Right;

    /// <summary>
    /// Keeps only the low 8 bits of the int, so 321 becomes 65.
    /// </summary>
    internal static sbyte ConvertIntToChar(int* _Meta) => (sbyte)(*_Meta);

    /// <summary>
    /// Reads the char as an unsigned byte, so 0xFF yields 255 and can never be confused with the -1
    /// that GetEofMeta returns.
    /// </summary>
    internal static int ReadCharAsInt(sbyte* _Ch) => (byte)(*_Ch);

    internal static bool IntsEqual(int* _Left, int* _Right) => *_Left == *_Right;

    /// <summary>
    /// Maps -1 to 0 and returns any other value unchanged, so the result is never -1.
    /// </summary>
    internal static int NormalizeEofMeta(int* _Meta)
    {
        int num2;
        int num = *_Meta;
        if (num == -1)
        {
            num2 = 0;
        }
        else
        {
            num2 = num;
        }

        return num2;
    }

    internal static int GetEofMeta() => -1;

    /// <summary>
    /// The body is empty, as are the other Release methods with no body, SwapContainerBase and
    /// InitIteratorBase; calling them changes nothing.
    /// </summary>
    internal static void ReleaseContainerBase(std._Container_base0* d)
    {
    }

    internal static void SwapContainerBase(std._Container_base0* d, std._Container_base0* _0)
    {
    }

    internal static void InitIteratorBase(std._Iterator_base0* d, void* _0)
    {
    }

    /// <summary>
    /// Clears the two pointer slots at offsets 0 and 4 and returns d; InitIteratorHeader does the
    /// same for iterators.
    /// </summary>
    internal static std._Container_proxy* InitContainerProxy(std._Container_proxy* d)
    {
        *(void**)d = null;
        *(void**)((byte*)d + 4) = null;
        return d;
    }

    internal static std._Container_base12* InitContainerHeader(std._Container_base12* d)
    {
        *(void**)d = null;
        return d;
    }

    /// <summary>
    /// Ignores the source and only clears d's first slot, so no link is copied from the right-hand
    /// object.
    /// </summary>
    internal static std._Container_base12* AssignContainerHeader(std._Container_base12* d, std._Container_base12* _)
    {
        *(void**)d = null;
        return d;
    }

    internal static std._Iterator_base12* InitIteratorHeader(std._Iterator_base12* d)
    {
        *(void**)d = null;
        *(void**)((byte*)d + 4) = null;
        return d;
    }

    internal static void ReleaseIteratorHeader(std._Iterator_base12* d)
    {
    }

    /// <summary>
    /// Copies the parent's first pointer into the iterator only when a parent is given; with null,
    /// the iterator keeps whatever its first slot already held.
    /// </summary>
    internal static void BindIteratorHeader(std._Iterator_base12* d, std._Container_base12* _Parent)
    {
        if (_Parent != null)
        {
            *(void**)d = *(void**)_Parent;
        }
    }

    internal static void ReleaseContainerHeader(std._Container_base12* d)
    {
    }

    internal static uint PassThroughCount(uint _Count) => _Count;

    internal static void* AllocateBytes(uint _Bytes) => @new(_Bytes);

    internal static uint PassThroughLength(uint _Len) => _Len;

    /// <summary>
    /// Returns d without reading the second argument, so nothing is copied.
    /// </summary>
    internal static std.ErrorCode* AssignErrorCondition(std.ErrorCode* d, std.ErrorCode* _0) => d;

    /// <summary>
    /// Writes four flag bytes, setting byte 0 and clearing bytes 1 to 3; SetSecondaryFeatures
    /// writes the identical pattern.
    /// </summary>
    internal static Json.Features* SetPrimaryFeatures(Json.Features* d)
    {
        byte* flags = (byte*)d;
        flags[0] = 1;
        flags[1] = 0;
        flags[2] = 0;
        flags[3] = 0;
        return d;
    }

    internal static Json.Features* SetSecondaryFeatures(Json.Features* d)
    {
        byte* flags = (byte*)d;
        flags[0] = 1;
        flags[1] = 0;
        flags[2] = 0;
        flags[3] = 0;
        return d;
    }

    /// <summary>
    /// Differs from the other two setters only in which flag is on: byte 1 is set and byte 0 is
    /// cleared.
    /// </summary>
    internal static Json.Features* SetTertiaryFeatures(Json.Features* d)
    {
        byte* flags = (byte*)d;
        flags[0] = 0;
        flags[1] = 1;
        flags[2] = 0;
        flags[3] = 0;
        return d;
    }

    /// <summary>
    /// Scans the half-open range [begin, end) for a line feed (10) or carriage return (13). An
    /// empty range, or begin at or past end, gives false. HasNewlineInRange is the same routine.
    /// </summary>
    internal static bool ContainsLineBreak(sbyte* begin, sbyte* end)
    {
        while (begin < end)
        {
            sbyte num = *begin;
            if (num == 10 || num == 13)
            {
                return true;
            }

            begin++;
        }

        return false;
    }

    /// <summary>
    /// When the flag byte at offset 108 is nonzero, keeps reading raw tokens while the token's
    /// first int, its type, equals 12, so such tokens never reach the caller. With the flag clear,
    /// exactly one raw token is read.
    /// </summary>
    internal static void ReadNextToken(Json.Reader* d, Json.Reader.Token* token)
    {
        if (*((byte*)d + 108) != 0)
        {
            do
            {
                ReadTokenRaw(d, token);
            } while (*(int*)token == 12);
        }
        else
        {
            ReadTokenRaw(d, token);
        }
    }

    /// <summary>
    /// Advances the scan position at offset 72 over an integer part, an optional '.' fraction and
    /// an optional e/E exponent with an optional sign, stopping before the first character that
    /// does not fit. Nothing is validated or returned. Any read past the end at offset 68 yields 0,
    /// which ends every loop. For example, "12.5e+3," leaves the position on the ','.
    /// </summary>
    internal static void ScanNumber(Json.Reader* d)
    {
        sbyte** currentSlot = (sbyte**)((byte*)d + 72);
        sbyte* end = *(sbyte**)((byte*)d + 68);
        sbyte* ptr = *currentSlot;
        // Seeding num with '0' makes the first loop run at least once.
        sbyte num = 48;
        while (num <= '9')
        {
            *currentSlot = ptr;
            sbyte num2;
            if (ptr >= end)
            {
                num2 = 0;
            }
            else
            {
                num2 = *ptr;
                ptr++;
            }

            num = num2;
            // Characters below '0' leave through this break, including bytes above 0x7F, which are
            // negative as sbyte; characters above '9' leave through the while test.
            if (num2 < 48)
            {
                break;
            }
        }

        // After a '.', the fraction loop runs only if the next character is at least '0';
        // otherwise the position stays just past the '.'.
        if (num == 46)
        {
            *currentSlot = ptr;
            sbyte num4;
            if (ptr >= end)
            {
                num4 = 0;
            }
            else
            {
                num4 = *ptr;
                ptr++;
            }

            num = num4;
            if (num4 >= 48)
            {
                while (num <= '9')
                {
                    *currentSlot = ptr;
                    sbyte num5;
                    if (ptr >= end)
                    {
                        num5 = 0;
                    }
                    else
                    {
                        num5 = *ptr;
                        ptr++;
                    }

                    num = num5;
                    if (num5 < 48)
                    {
                        break;
                    }
                }
            }
        }

        // 101 and 69 are 'e' and 'E'; a following '+' or '-' (43, 45) is consumed before the
        // exponent digits.
        if (num == 101 || num == 69)
        {
            *currentSlot = ptr;
            sbyte num6;
            if (ptr >= end)
            {
                num6 = 0;
            }
            else
            {
                num6 = *ptr;
                ptr++;
            }

            num = num6;
            if (num6 == 43 || num6 == 45)
            {
                *currentSlot = ptr;
                sbyte num7;
                if (ptr >= end)
                {
                    num7 = 0;
                }
                else
                {
                    num7 = *ptr;
                    ptr++;
                }

                num = num7;
            }

            if (num >= 48)
            {
                while (num <= '9')
                {
                    *currentSlot = ptr;
                    sbyte num8;
                    if (ptr >= end)
                    {
                        num8 = 0;
                    }
                    else
                    {
                        num8 = *ptr;
                        ptr++;
                    }

                    num = num8;
                    if (num8 < 48)
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys the stream-buffer member at offset 96 and then runs the base stream-buffer teardown
    /// on the same address, member part first and base part second.
    /// </summary>
    internal static void ReleaseReaderBuffer(std.ReaderBuffer* d)
    {
        std.ReaderBuffer* begin = (std.ReaderBuffer*)((byte*)d + 96);
        DestroyReaderStreamBuffer(begin);
        StreamBufDestroy((std.StorageBase2*)begin);
    }

    /// <summary>
    /// Destroys only the string at offset 12 and returns d; the memory of the object itself is not
    /// freed here.
    /// </summary>
    internal static Json.Reader.ErrorInfo* DestroyErrorInfo(Json.Reader.ErrorInfo* d)
    {
        DestroyString((std.NativeNarrowString*)((byte*)d + 12));
        return d;
    }

    /// <summary>
    /// Returns the Value pointer held in the slot that GetStackTop yields for the reader.
    /// </summary>
    internal static Json.Value* GetReaderValue(Json.Reader* d) => *GetStackTop((std.RefCounted*)d);

    /// <summary>
    /// Counts line breaks from the document start at offset 64 up to location and turns location
    /// into a 1-based line and column. CR, LF and the pair CR LF each count as one break, and ptr
    /// tracks where the current line begins. For "a\nbc" with location on 'c', one break is seen
    /// and ptr lands on 'b', so line is 2 and column is 3 - 2 + 1 = 2.
    /// </summary>
    internal static void ComputeLineColumn(Json.Reader* d, sbyte* location, int* line, int* column)
    {
        sbyte* current_ = *(sbyte**)((byte*)d + 64);
        sbyte* ptr = current_;
        *line = 0;
        if (current_ < location)
        {
            sbyte** endSlot = (sbyte**)((byte*)d + 68);
            while (current_ != *endSlot)
            {
                sbyte num = *current_;
                current_++;
                if (num == 13)
                {
                    // Swallows the LF of a CR LF pair so the pair adds one line, not two.
                    if (*current_ == 10)
                    {
                        current_++;
                    }

                    ptr = current_;
                    *line = *line + 1;
                }
                else if (num == 10)
                {
                    ptr = current_;
                    *line = *line + 1;
                }

                // The test follows the step, so a break that ends exactly at location still
                // counts, and the column then comes out as 1.
                if (current_ >= location)
                {
                    break;
                }
            }
        }

        *column = (int)(location - ptr) + 1;
        *line = *line + 1;
    }

    internal static void ReleaseIteratorStub(std.DequeStorage* d)
    {
    }

    internal static Json.Reader.StructuredError* DestroyStructuredError(Json.Reader.StructuredError* d)
    {
        DestroyString((std.NativeNarrowString*)((byte*)d + 8));
        return d;
    }

    /// <summary>
    /// True when the int at offset 36 is zero.
    /// </summary>
    internal static bool IsReaderAtEnd(Json.Reader* d) => *(int*)((byte*)d + 36) == 0;

    internal static bool HasNewlineInRange(sbyte* begin, sbyte* end)
    {
        while (begin < end)
        {
            sbyte num = *begin;
            if (num == 10 || num == 13)
            {
                return true;
            }

            begin++;
        }

        return false;
    }

    /// <summary>
    /// Runs the same loop as ReadNextToken over OurReader tokens, but the token type it skips is
    /// 15.
    /// </summary>
    internal static void ReadNextOurToken(Json.OurReader* d, Json.OurReader.Token* token)
    {
        if (*((byte*)d + 108) != 0)
        {
            do
            {
                ReadOurTokenRaw(d, token);
            } while (*(int*)token == 15);
        }
        else
        {
            ReadOurTokenRaw(d, token);
        }
    }

    /// <summary>
    /// With checkInf set and the current character 'I' (73), consumes only that one character and
    /// returns false, leaving the rest to the caller. Otherwise it scans a number exactly as
    /// ScanNumber does and returns true. When the position already equals end, the 'I' check is
    /// skipped.
    /// </summary>
    internal static bool ScanOurNumber(Json.OurReader* d, bool checkInf)
    {
        sbyte** currentSlot = (sbyte**)((byte*)d + 72);
        sbyte* end = *(sbyte**)((byte*)d + 68);
        sbyte* ptr = *currentSlot;
        if (checkInf && ptr != end && *ptr == 73)
        {
            *currentSlot = ptr + 1;
            return false;
        }

        sbyte num = 48;
        while (num <= '9')
        {
            *currentSlot = ptr;
            sbyte num2;
            if (ptr >= end)
            {
                num2 = 0;
            }
            else
            {
                num2 = *ptr;
                ptr++;
            }

            num = num2;
            if (num2 < 48)
            {
                break;
            }
        }

        if (num == 46)
        {
            *currentSlot = ptr;
            sbyte num4;
            if (ptr >= end)
            {
                num4 = 0;
            }
            else
            {
                num4 = *ptr;
                ptr++;
            }

            num = num4;
            if (num4 >= 48)
            {
                while (num <= '9')
                {
                    *currentSlot = ptr;
                    sbyte num5;
                    if (ptr >= end)
                    {
                        num5 = 0;
                    }
                    else
                    {
                        num5 = *ptr;
                        ptr++;
                    }

                    num = num5;
                    if (num5 < 48)
                    {
                        break;
                    }
                }
            }
        }

        if (num == 101 || num == 69)
        {
            *currentSlot = ptr;
            sbyte num6;
            if (ptr >= end)
            {
                num6 = 0;
            }
            else
            {
                num6 = *ptr;
                ptr++;
            }

            num = num6;
            if (num6 == 43 || num6 == 45)
            {
                *currentSlot = ptr;
                sbyte num7;
                if (ptr >= end)
                {
                    num7 = 0;
                }
                else
                {
                    num7 = *ptr;
                    ptr++;
                }

                num = num7;
            }

            if (num >= 48)
            {
                while (num <= '9')
                {
                    *currentSlot = ptr;
                    sbyte num8;
                    if (ptr >= end)
                    {
                        num8 = 0;
                    }
                    else
                    {
                        num8 = *ptr;
                        ptr++;
                    }

                    num = num8;
                    if (num8 < 48)
                    {
                        break;
                    }
                }
            }
        }

        return true;
    }

    internal static Json.OurReader.ErrorInfo* DestroyOurErrorInfo(Json.OurReader.ErrorInfo* d)
    {
        DestroyString((std.NativeNarrowString*)((byte*)d + 12));
        return d;
    }

    internal static Json.Value* GetOurReaderValue(Json.OurReader* d) => *GetStackTop((std.RefCounted*)d);

    /// <summary>
    /// Identical to ComputeLineColumn, applied to OurReader's fields at the same offsets.
    /// </summary>
    internal static void ComputeOurLineColumn(Json.OurReader* d, sbyte* location, int* line, int* column)
    {
        sbyte* current_ = *(sbyte**)((byte*)d + 64);
        sbyte* ptr = current_;
        *line = 0;
        if (current_ < location)
        {
            sbyte** endSlot = (sbyte**)((byte*)d + 68);
            while (current_ != *endSlot)
            {
                sbyte num = *current_;
                current_++;
                if (num == 13)
                {
                    if (*current_ == 10)
                    {
                        current_++;
                    }

                    ptr = current_;
                    *line = *line + 1;
                }
                else if (num == 10)
                {
                    ptr = current_;
                    *line = *line + 1;
                }

                if (current_ >= location)
                {
                    break;
                }
            }
        }

        *column = (int)(location - ptr) + 1;
        *line = *line + 1;
    }

    internal static void ReleaseSequenceCounter(std.DequeMap* d)
    {
    }

    internal static Json.OurReader.StructuredError* DestroyOurStructuredError(Json.OurReader.StructuredError* d)
    {
        DestroyString((std.NativeNarrowString*)((byte*)d + 8));
        return d;
    }

    internal static bool IsOurReaderAtEnd(Json.OurReader* d) => *(int*)((byte*)d + 36) == 0;

    /// <summary>
    /// Follows the same teardown pattern as ReleaseReaderBuffer, with the stream-buffer member at
    /// offset 80.
    /// </summary>
    internal static void DestroyErrorBuffer(std.ErrorBuffer* d)
    {
        std.ErrorBuffer* begin = (std.ErrorBuffer*)((byte*)d + 80);
        DestroyErrorStreamBuffer(begin);
        StreamBufDestroy((std.StorageBase2*)begin);
    }

    /// <summary>
    /// Two handles are equal when their first pointers are the same.
    /// </summary>
    internal static bool NodeHandlesEqual(std.FlagSet* d, std.FlagSet* _Right) => *(void**)d == *(void**)_Right;

    internal static std.FlagSet* ConvertNodeMapToHandle(std.StringSource* d, std.FlagSet* _Ptarg)
    {
        *(void**)_Ptarg = *(void**)d;
        return _Ptarg;
    }

    /// <summary>
    /// Zeroes both slots, then stores a freshly allocated head node in slot 0, while slot 4 stays
    /// zero; InitNodeMap follows the same steps.
    /// </summary>
    internal static std.HashSeed* InitHashSeed(std.HashSeed* d)
    {
        *(void**)d = null;
        *(void**)((byte*)d + 4) = null;
        *(void**)d = AllocateHeadNode((std.TreeRoot*)d);
        return d;
    }

    /// <summary>
    /// Compares only the int at offset 8 of each object; IteratorsDiffer does the same for its
    /// type.
    /// </summary>
    internal static bool SequenceCountersDiffer(std.DequeMap* d, std.DequeMap* _Right) => *(int*)((byte*)d + 8) != *(int*)((byte*)_Right + 8);

    internal static std.DequeMap* IncrementSequenceCounter(std.DequeMap* d)
    {
        *(int*)((byte*)d + 8) += 1;
        return d;
    }

    internal static void ClearVectorBuffer(std.ErrorDequeProxy* d) => ReleaseVectorBufferStorage(d);

    internal static uint GetVectorBufferSize(std.ErrorDequeProxy* d) => *(uint*)((byte*)d + 16);

    /// <summary>
    /// Calls the grow step until the size at offset 16 reaches _Newsize, then the shrink step until
    /// the size is no larger; each step must change that size or its loop never ends. If each grow
    /// step adds one element, going from size 2 to 5 takes three calls, and a target equal to the
    /// current size calls neither.
    /// </summary>
    internal static void ResizeVectorBuffer(std.ErrorDequeProxy* d, uint _Newsize)
    {
        uint* size = (uint*)((byte*)d + 16);
        if (*size < _Newsize)
        {
            do
            {
                GrowVectorBuffer(d);
            } while (*size < _Newsize);
        }

        if (_Newsize < *size)
        {
            do
            {
                ShrinkVectorBuffer(d);
            } while (_Newsize < *size);
        }
    }

    /// <summary>
    /// Zeroes the first five 4-byte words (20 bytes) before InitHashTable runs on the same memory.
    /// </summary>
    internal static std.ErrorDequeProxy* InitVectorBuffer(std.ErrorDequeProxy* d)
    {
        int* slots = (int*)d;
        slots[0] = 0;
        slots[1] = 0;
        slots[2] = 0;
        slots[3] = 0;
        slots[4] = 0;
        InitHashTable((std.HashTable*)d);
        return d;
    }

    internal static void PushBackOurError(std.ErrorDeque* d, Json.OurReader.StructuredError* _Val) => AppendOurError(d, _Val);

    /// <summary>
    /// Reads the last pointer at offset 4 and the capacity end at offset 8. With room left, it
    /// copy-constructs _Val in place at the last slot and advances last by 32 bytes, the element
    /// size. When last equals the end, the reallocating insert takes over instead.
    /// </summary>
    internal static void AppendOurError(std.ErrorDeque* d, Json.OurReader.StructuredError* _Val)
    {
        Json.OurReader.StructuredError* mylast = *(Json.OurReader.StructuredError**)((byte*)d + 4);
        int num;
        if (*(Json.OurReader.StructuredError**)((byte*)d + 8) == mylast)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }

        if (num != 0)
        {
            CopyOurStructuredError(mylast, _Val);
            *(byte**)((byte*)d + 4) += 32;
        }
        else
        {
            ReallocateAndInsertOurError(d, mylast, _Val);
        }
    }

    /// <summary>
    /// Skips the capacity check, so the caller must know room remains before calling.
    /// </summary>
    internal static void PushBackOurErrorUnchecked(std.ErrorDeque* d, Json.OurReader.StructuredError* _Val)
    {
        CopyOurStructuredError(*(Json.OurReader.StructuredError**)((byte*)d + 4), _Val);
        *(byte**)((byte*)d + 4) += 32;
    }

    internal static void ClearOurErrorVector(std.ErrorDeque* d) => TidyOurErrorVector(d);

    /// <summary>
    /// Takes the three pointers from _Right and then nulls them there, so the storage has a single
    /// owner and _Right is left as an empty list.
    /// </summary>
    internal static std.ErrorDeque* MoveOurErrorVectorFrom(std.ErrorDeque* d, std.ErrorDeque* _Right)
    {
        void** target = (void**)d;
        void** source = (void**)_Right;
        target[0] = source[0];
        target[1] = source[1];
        target[2] = source[2];
        source[0] = null;
        source[1] = null;
        source[2] = null;
        return d;
    }

    /// <summary>
    /// Sets all three pointers to null, giving an empty list with no storage.
    /// </summary>
    internal static std.ErrorDeque* InitOurErrorVector(std.ErrorDeque* d)
    {
        void** target = (void**)d;
        target[0] = null;
        target[1] = null;
        target[2] = null;
        return d;
    }

    internal static Json.CharReader* GetCharReaderFromHandle(std.CharReaderPtr* d) => *(Json.CharReader**)d;

    internal static bool IteratorsDiffer(std.DequeStorage* d, std.DequeStorage* _Right) => *(int*)((byte*)d + 8) != *(int*)((byte*)_Right + 8);

    internal static std.DequeStorage* IncrementIterator(std.DequeStorage* d)
    {
        *(int*)((byte*)d + 8) += 1;
        return d;
    }

    internal static void ClearValueVector(std.ValueVector* d) => DecrementRefCount((std.RefCounted*)d);

    internal static Json.Value** GetValueVectorData(std.ValueVector* d) => GetStackTop((std.RefCounted*)d);

    internal static uint GetValueVectorSize(std.ValueVector* d) => *(uint*)((byte*)d + 16);

    internal static bool IsValueVectorEmpty(std.ValueVector* d) => *(int*)((byte*)d + 16) == 0;

    internal static void PushBackValue(std.ValueVector* d, Json.Value** _Val) => StackPush((std.RefCounted*)d, _Val);

    /// <summary>
    /// Uses the same zero-then-init pattern as InitVectorBuffer, finishing with InitTreeTable.
    /// </summary>
    internal static std.ValueVector* InitValueVector(std.ValueVector* d)
    {
        int* slots = (int*)d;
        slots[0] = 0;
        slots[1] = 0;
        slots[2] = 0;
        slots[3] = 0;
        slots[4] = 0;
        InitTreeTable((std.TreeTable*)d);
        return d;
    }

    internal static void ClearReaderErrorVectorBase(std.SetStorage* d) => TidySetStorage(d);

    internal static uint GetReaderErrorVectorBaseSize(std.SetStorage* d) => *(uint*)((byte*)d + 16);

    /// <summary>
    /// Uses the same grow-then-shrink loop as ResizeVectorBuffer, on the size at offset 16.
    /// </summary>
    internal static void ResizeReaderErrorVectorBase(std.SetStorage* d, uint _Newsize)
    {
        uint* size = (uint*)((byte*)d + 16);
        if (*size < _Newsize)
        {
            do
            {
                GrowReaderErrorVectorBase(d);
            } while (*size < _Newsize);
        }

        if (_Newsize < *size)
        {
            do
            {
                ShrinkReaderErrorVectorBase(d);
            } while (_Newsize < *size);
        }
    }

    internal static std.SetStorage* InitReaderErrorVectorBase(std.SetStorage* d)
    {
        int* slots = (int*)d;
        slots[0] = 0;
        slots[1] = 0;
        slots[2] = 0;
        slots[3] = 0;
        slots[4] = 0;
        InitReaderHashTable((std.ReaderHashTable*)d);
        return d;
    }

    internal static void PushBackReaderError(std.ReaderErrorDeque* d, Json.Reader.StructuredError* _Val) => AppendReaderError(d, _Val);

    /// <summary>
    /// Mirrors AppendOurError for Reader errors, with 32-byte elements, last at offset 4 and end at
    /// offset 8.
    /// </summary>
    internal static void AppendReaderError(std.ReaderErrorDeque* d, Json.Reader.StructuredError* _Val)
    {
        Json.Reader.StructuredError* mylast = *(Json.Reader.StructuredError**)((byte*)d + 4);
        int num;
        if (*(Json.Reader.StructuredError**)((byte*)d + 8) == mylast)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }

        if (num != 0)
        {
            CopyStructuredError(mylast, _Val);
            *(byte**)((byte*)d + 4) += 32;
        }
        else
        {
            ReallocateAndInsertReaderError(d, mylast, _Val);
        }
    }

    /// <summary>
    /// Has no capacity check either, so room must already exist.
    /// </summary>
    internal static void PushBackReaderErrorUnchecked(std.ReaderErrorDeque* d, Json.Reader.StructuredError* _Val)
    {
        CopyStructuredError(*(Json.Reader.StructuredError**)((byte*)d + 4), _Val);
        *(byte**)((byte*)d + 4) += 32;
    }

    internal static void ClearReaderErrorVector(std.ReaderErrorDeque* d) => TidyReaderErrorVector(d);

    /// <summary>
    /// Transfers ownership the same way as MoveOurErrorVectorFrom.
    /// </summary>
    internal static std.ReaderErrorDeque* MoveReaderErrorVectorFrom(std.ReaderErrorDeque* d, std.ReaderErrorDeque* _Right)
    {
        void** target = (void**)d;
        void** source = (void**)_Right;
        target[0] = source[0];
        target[1] = source[1];
        target[2] = source[2];
        source[0] = null;
        source[1] = null;
        source[2] = null;
        return d;
    }

    internal static std.ReaderErrorDeque* InitReaderErrorVector(std.ReaderErrorDeque* d)
    {
        void** target = (void**)d;
        target[0] = null;
        target[1] = null;
        target[2] = null;
        return d;
    }

    /// <summary>
    /// Elements are 24 bytes, so index 2 lies 48 bytes past the data pointer; callers must pass
    /// _Pos below the count.
    /// </summary>
    internal static std.NativeNarrowString* GetStringAtIndex(std.EntryVector* d, uint _Pos) => (std.NativeNarrowString*)(*(byte**)d + (int)(_Pos * 24u));

    /// <summary>
    /// Divides the byte distance between the pointers at offsets 4 and 0 by 24, so a 72-byte span
    /// gives 3.
    /// </summary>
    internal static uint GetStringVectorCount(std.EntryVector* d) => (uint)((*(int*)((byte*)d + 4) - *(int*)d) / 24);

    internal static void ClearStringVector(std.EntryVector* d) => TidyStringVector(d);

    /// <summary>
    /// Locates each string's characters by its capacity at offset 20. When the capacity is below
    /// 16, the characters live inside the object itself; otherwise offset 0 holds a pointer to
    /// them.
    /// </summary>
    internal static int CompareStrings(std.NativeNarrowString* d, std.NativeNarrowString* _Right)
    {
        sbyte* ptr = (sbyte*)_Right;
        int num;
        if (16u > *(uint*)((byte*)_Right + 20))
        {
            num = 0;
        }
        else
        {
            num = 1;
        }

        if (num != 0)
        {
            ptr = *(sbyte**)_Right;
        }

        sbyte* ptr2 = (sbyte*)d;
        int num2;
        if (16u > *(uint*)((byte*)d + 20))
        {
            num2 = 0;
        }
        else
        {
            num2 = 1;
        }

        if (num2 != 0)
        {
            ptr2 = *(sbyte**)d;
        }

        // Passes d's characters and size first, so the sign of the result describes d relative to
        // _Right.
        return CompareCharSequences(ptr2, *(uint*)((byte*)d + 16), ptr, *(uint*)((byte*)_Right + 16));
    }

    internal static bool IsStringEmpty(std.NativeNarrowString* d) => *(int*)((byte*)d + 16) == 0;

    /// <summary>
    /// A new size that is smaller or equal only resets the length; a larger one appends _Newsize
    /// minus the old size copies of _Ch, so going from 3 to 5 appends two.
    /// </summary>
    internal static void ResizeString(std.NativeNarrowString* d, uint _Newsize, sbyte _Ch)
    {
        uint mysize = *(uint*)((byte*)d + 16);
        if (_Newsize <= mysize)
        {
            StringSetLength(d, _Newsize);
        }
        else
        {
            AppendChars(d, _Newsize - mysize, _Ch);
        }
    }

    internal static uint GetStringLength(std.NativeNarrowString* d) => *(uint*)((byte*)d + 16);

    internal static uint GetStringSize(std.NativeNarrowString* d) => *(uint*)((byte*)d + 16);

    /// <summary>
    /// GetStringData and the accessors below pick the character pointer with the same capacity test
    /// used in CompareStrings.
    /// </summary>
    internal static sbyte* GetStringData(std.NativeNarrowString* d)
    {
        var ptr = (sbyte*)d;
        int num;
        if (16u > *(uint*)((byte*)d + 20))
        {
            num = 0;
        }
        else
        {
            num = 1;
        }

        if (num != 0)
        {
            ptr = *(sbyte**)d;
        }

        return ptr;
    }

    internal static sbyte* GetStringBuffer(std.NativeNarrowString* d)
    {
        var ptr = (sbyte*)d;
        int num;
        if (16u > *(uint*)((byte*)d + 20))
        {
            num = 0;
        }
        else
        {
            num = 1;
        }

        if (num != 0)
        {
            ptr = *(sbyte**)d;
        }

        return ptr;
    }

    /// <summary>
    /// Adds _Off to the data pointer directly, so callers must keep it within the string.
    /// </summary>
    internal static sbyte* GetStringCharAt(std.NativeNarrowString* d, uint _Off)
    {
        sbyte* ptr = (sbyte*)d;
        int num;
        if (16u > *(uint*)((byte*)d + 20))
        {
            num = 0;
        }
        else
        {
            num = 1;
        }

        if (num != 0)
        {
            ptr = *(sbyte**)d;
        }

        return ptr + (int)_Off;
    }

    /// <summary>
    /// Writes data + size, the address one past the last character, into _PCount.
    /// </summary>
    internal static std.StringView* GetStringEnd(std.NativeNarrowString* d, std.StringView* _PCount)
    {
        sbyte* ptr = (sbyte*)d;
        int num;
        if (16u > *(uint*)((byte*)d + 20))
        {
            num = 0;
        }
        else
        {
            num = 1;
        }

        if (num != 0)
        {
            ptr = *(sbyte**)d;
        }

        *(sbyte**)_PCount = ptr + *(int*)((byte*)d + 16);
        return _PCount;
    }

    internal static std.StringView* GetStringBegin(std.NativeNarrowString* d, std.StringView* _PBegin)
    {
        sbyte* ptr = (sbyte*)d;
        int num;
        if (16u > *(uint*)((byte*)d + 20))
        {
            num = 0;
        }
        else
        {
            num = 1;
        }

        if (num != 0)
        {
            ptr = *(sbyte**)d;
        }

        *(sbyte**)_PBegin = ptr;
        return _PBegin;
    }

    internal static void ClearString(std.NativeNarrowString* d) => StringSetLength(d, 0u);

    /// <summary>
    /// Measures _Ptr up to its zero byte and hands that count to the overload that appends a
    /// counted range.
    /// </summary>
    internal static std.NativeNarrowString* AppendCString(std.NativeNarrowString* d, sbyte* _Ptr)
    {
        sbyte* ptr = _Ptr;
        if (*_Ptr != 0)
        {
            do
            {
                ptr++;
            } while (*ptr != 0);
        }

        var count = (int)(ptr - _Ptr);
        return AppendCString(d, _Ptr, (uint)count);
    }

    /// <summary>
    /// Passes _Right's size along with its data pointer instead of relying on a terminator.
    /// </summary>
    internal static std.NativeNarrowString* AppendString(std.NativeNarrowString* d, std.NativeNarrowString* _Right)
    {
        sbyte* ptr = (sbyte*)_Right;
        int num;
        if (16u > *(uint*)((byte*)_Right + 20))
        {
            num = 0;
        }
        else
        {
            num = 1;
        }

        if (num != 0)
        {
            ptr = *(sbyte**)_Right;
        }

        return AppendCString(d, ptr, *(uint*)((byte*)_Right + 16));
    }

    internal static std.NativeNarrowString* AppendChar(std.NativeNarrowString* d, sbyte _Ch)
    {
        StringPushBack(d, _Ch);
        return d;
    }

    internal static std.NativeNarrowString* AppendStringOperand(std.NativeNarrowString* d, std.NativeNarrowString* _Right) => AppendString(d, _Right);

    /// <summary>
    /// Skips self-assignment, so assigning a string to itself leaves it untouched.
    /// </summary>
    internal static std.NativeNarrowString* AssignString(std.NativeNarrowString* d, std.NativeNarrowString* _Right)
    {
        if (d != _Right)
        {
            sbyte* ptr = (sbyte*)_Right;
            int num;
            if (16u > *(uint*)((byte*)_Right + 20))
            {
                num = 0;
            }
            else
            {
                num = 1;
            }

            if (num != 0)
            {
                ptr = *(sbyte**)_Right;
            }

            StringAssignCString(d, ptr, *(uint*)((byte*)_Right + 16));
        }

        return d;
    }

    /// <summary>
    /// Steps the get position back by one when _Meta is -1, when _Meta matches the previous
    /// character, or when bit 2 of the int at offset 60 is clear; otherwise, or when there is no
    /// room to step back, it returns -1. On success the result is _Meta, or 0 when _Meta was -1, so
    /// it is never -1.
    /// </summary>
    internal static int UngetChar(std.StreamBuffer* d, int _Meta)
    {
        sbyte* _Ptr_container = StreamGetBase((std.StreamBufferBase*)d);
        // Requires a non-null position strictly past the value StreamGetLimit returns, so there is
        // a byte to step back onto.
        if (_Ptr_container != null && _Ptr_container > StreamGetLimit((std.StreamBufferBase*)d))
        {
            if (-1 == _Meta || (sbyte)_Meta == *(_Ptr_container - 1) || 0 == (*(int*)((byte*)d + 60) & 2))
            {
                StreamSetPosition((std.StreamBufferBase*)d, -1);
                // Writes only a real character back; for -1 the position just moves back over the
                // existing byte.
                if (-1 != _Meta)
                {
                    *StreamGetBase((std.StreamBufferBase*)d) = (sbyte)_Meta;
                }

                int num;
                if (_Meta == -1)
                {
                    num = 0;
                }
                else
                {
                    num = _Meta;
                }

                return num;
            }
        }

        return -1;
    }

    internal static std.Allocator* GetStreamHandleSelf(std.Allocator* d) => d;

    internal static void ReleaseStreamGuard(std.StringAllocator* d)
    {
    }

    internal static void ReleaseBufferGuard(std.RecordSlot* d)
    {
    }

    internal static void ReleaseLocaleGuard(std.SmallString* d)
    {
    }

    internal static Json.CharReader** CastRawSlotToCharReaderPtr(std.RawSlot* d) => (Json.CharReader**)d;

    internal static std.CharReaderAllocator* CastRawSlotToSlotBase(std.RawSlot* d) => (std.CharReaderAllocator*)d;

    /// <summary>
    /// Returns the address of the second pointer slot, 4 bytes in.
    /// </summary>
    internal static std.NativeNarrowString** GetSecondSlot(std.EntryAllocator* d)
    {
        var result = (std.NativeNarrowString**)((byte*)d + 4);
        return result;
    }

    internal static std.NativeNarrowString** GetFirstSlot(std.EntryAllocator* d) => (std.NativeNarrowString**)d;

    internal static std.NativeNarrowString** GetSlotListBase(std.EntryAllocator* d) => (std.NativeNarrowString**)d;

    /// <summary>
    /// Stores _Pnode in _Ptarg and does not read _Plist.
    /// </summary>
    internal static std.FlagSet* InitNodeHandleFromNode(std.FlagSet* _Ptarg, std.TreeNode* _Pnode, std.TreeNodePtr* _Plist)
    {
        *(std.TreeNode**)_Ptarg = _Pnode;
        return _Ptarg;
    }

    /// <summary>
    /// Follows the pointer stored at d and returns the address 8 bytes into that node;
    /// GetTreeSentinelLink does the same at 4 bytes.
    /// </summary>
    internal static std.TreeNode** GetTreeHeadLink(std.TreeNodePtr* d)
    {
        var result = (std.TreeNode**)(*(byte**)d + 8);
        return result;
    }

    internal static std.TreeNode** GetTreeRootNode(std.TreeNodePtr* d) => *(std.TreeNode***)d;

    internal static std.TreeNode** GetTreeSentinelLink(std.TreeNodePtr* d)
    {
        var result = (std.TreeNode**)(*(byte**)d + 4);
        return result;
    }

    internal static std.TreeNodePtr* CastTreeRootToHead(std.TreeRoot* d)
    {
        var result = (std.TreeNodePtr*)d;
        return result;
    }

    internal static std.StringComparer* CastTreeRootToBase(std.TreeRoot* d)
    {
        var result = (std.StringComparer*)d;
        return result;
    }

    /// <summary>
    /// Passes the pointer stored at offset 0 to EraseTreeNodes.
    /// </summary>
    internal static void ClearTreeRoot(std.TreeRoot* d) => EraseTreeNodes((std.TreeAllocator*)d, *(std.TreeNode**)d);

    /// <summary>
    /// The value lives 16 bytes into the node; d is not read.
    /// </summary>
    internal static std.NativeNarrowString* GetNodeValue(std.StringSource* d, std.TreeNode* _Pnode)
    {
        var result = (std.NativeNarrowString*)((byte*)_Pnode + 16);
        return result;
    }

    /// <summary>
    /// Stores in __Ptarg whatever node FindOrInsertNode returns for the key.
    /// </summary>
    internal static std.FlagSet* InsertKeyValue(std.StringSource* d, std.FlagSet* __Ptarg, std.NativeNarrowString* __Keyval)
    {
        *(std.TreeNode**)__Ptarg = FindOrInsertNode(d, __Keyval);
        return __Ptarg;
    }

    /// <summary>
    /// Takes the same steps as InitHashSeed; _Parg is not read.
    /// </summary>
    internal static std.StringSource* InitNodeMap(std.StringSource* d, std.StringComparer* _Parg)
    {
        *(void**)d = null;
        *(void**)((byte*)d + 4) = null;
        *(void**)d = AllocateHeadNode((std.TreeRoot*)d);
        return d;
    }
}
