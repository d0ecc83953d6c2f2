/*
 * Supplies the low-level helpers that the JSON value containers and writers call through raw
 * pointers. These cover element counts and size limits for arrays of 32-byte path arguments,
 * 24-byte strings and 4-byte pointers, 1.5x capacity growth, node emplacement and pair comparison
 * for the tree map, text fixes for formatted numbers, and the output steps of three styled
 * writers. Every helper reads its object at fixed byte offsets that assume 4-byte pointers and
 * ints, so methods share fields only through those offsets. The writers either collect a string
 * into a vector of 24-byte strings when a flag bit is set or send it on to their buffer or stream.
 * WriteDocument drives one full pass by setting the stream, running the write steps in a fixed
 * order and then resetting the stream pointer.
 */
using System.Runtime.InteropServices;
using Json;
using std;

internal partial class Module1
{
    /// <summary>
    /// Hands the range and destination to cfi, with the deque viewed as its DequeBase, and returns
    /// whatever pointer cfi returns.
    /// </summary>
    internal static unsafe PathArgument* CopyRangeToNodes(PathArgumentDeque* d, PathArgument* _First, PathArgument* _Last, PathArgument* _Dest)
    {
        return cfi(_First, _Last, _Dest, (DequeBase*)d);
    }

    /// <summary>
    /// Returns a fixed limit whatever the deque. 134217727 is the largest count whose size in
    /// 32-byte elements, 4294967264 bytes, still fits in a uint, which is the same bound
    /// AllocateNodes checks.
    /// </summary>
    internal static unsafe uint MaxSize(PathArgumentDeque* d)
    {
        return 134217727U;
    }

    /// <summary>
    /// Counts 32-byte elements as the byte gap between the second and first pointer fields shifted
    /// right by 5. For example, a gap of 96 bytes gives 3.
    /// </summary>
    internal static unsafe uint Count(PathArgumentDeque* d)
    {
        return (uint)(*(int*)((nint)d + 4) - *(int*)d >> 5);
    }

    internal static unsafe PathArgument* AllocateNodes(DequeBase* d, uint _Count)
    {
        uint size = _Count * 32U;
        void* ptr;
        // The test is on the count, not the product, because past 134217727 the multiplication by
        // 32 wraps around and size could look small. Such counts instead force the size to
        // uint.MaxValue before blo is called.
        if (134217727U < _Count)
        {
            size = 4294967295U;
        }
        else
        {
            if (size < 4096U)
            {
                if (size != 0U)
                {
                    ptr = @new(size);
                }
                else
                {
                    ptr = null;
                }

                return (PathArgument*)ptr;
            }
        }

        ptr = blo(size);
        return (PathArgument*)ptr;
    }

    internal static unsafe DequeBase* AsAllocator(DequeBase* d)
    {
        return d;
    }

    /// <summary>
    /// Capacity is the distance from the first pointer to the end-of-storage pointer at offset 8,
    /// in 4-byte slots. The result is 1.5 times that, raised to _Newsize when smaller. For example,
    /// capacity 10 with a request of 11 gives 15, and capacity 0 gives the requested size.
    /// </summary>
    internal static unsafe uint GrowCapacity(PathArgumentPointerVector* d, uint _Newsize)
    {
        uint num = (uint)(*(int*)((nint)d + 8) - *(int*)d >> 2);
        // Written as a subtraction so the test itself cannot overflow. If growing by half would
        // pass 1073741823 slots, the largest count whose 4-byte total fits in a uint, only the
        // requested size is returned.
        if (num > 1073741823U - (num >> 1))
        {
            return _Newsize;
        }
        else
        {
            uint num2 = (num >> 1) + num;
            return num2 < _Newsize ? _Newsize : num2;
        }
    }

    /// <summary>
    /// Forwards to MovePointerElements with the vector viewed as its pointer allocator and returns
    /// its result.
    /// </summary>
    internal static unsafe PathArgument** CopyRangePointers(PathArgumentPointerVector* d, PathArgument** _First, PathArgument** _Last, PathArgument** _Dest)
    {
        return MovePointerElements(_First, _Last, _Dest, (PointerAllocator*)d);
    }

    internal static unsafe PointerAllocator* AsValueAllocator(PointerAllocator* d)
    {
        return d;
    }

    /// <summary>
    /// Same 1.5x growth as GrowCapacity, for 24-byte elements: the byte span up to offset 8 is
    /// divided by 24. The limit 178956970 is the largest count whose 24-byte total fits in a uint.
    /// Capacity 4 with a request of 5 gives 6.
    /// </summary>
    internal static unsafe uint GrowCapacityEs(EntryVector* d, uint _Newsize)
    {
        uint num = (uint)((*(int*)((nint)d + 8) - *(int*)d) / 24);
        if (num > 178956970U - (num >> 1))
        {
            return _Newsize;
        }
        else
        {
            uint num2 = (num >> 1) + num;
            return num2 < _Newsize ? _Newsize : num2;
        }
    }

    /// <summary>
    /// Hands the string range to cco with the vector viewed as its entry allocator and returns
    /// cco's result.
    /// </summary>
    internal static unsafe NativeNarrowString* CopyRangeDt(EntryVector* d, NativeNarrowString* _First, NativeNarrowString* _Last, NativeNarrowString* _Dest)
    {
        return cco(_First, _Last, _Dest, (EntryAllocatorBase*)d);
    }

    internal static unsafe EntryAllocatorBase* AsHolderAllocator(EntryAllocatorBase* d)
    {
        return d;
    }

    /// <summary>
    /// Reports the byte at offset 4 of the sentry as a bool, where any nonzero value counts as
    /// true. The attribute marshals the result as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSentryGood(OutputStream.sentry* d)
    {
        return *(byte*)((nint)d + 4) != 0;
    }

    internal static unsafe KeyComparer* AsNodeHeader(NodeAllocatorBase* d)
    {
        return (KeyComparer*)(void*)d;
    }

    /// <summary>
    /// Ignores its argument and returns the same 134217727 limit as MaxSize.
    /// </summary>
    internal static unsafe uint MaxSizeNs(DequeBase* _0)
    {
        return 134217727U;
    }

    internal static unsafe DequeBase* AsNsAllocator(PathArgumentVector* d)
    {
        return (DequeBase*)(void*)d;
    }

    /// <summary>
    /// Makes the same cfi call as CopyRangeToNodes but discards the returned pointer.
    /// </summary>
    internal static unsafe void CopyRangeVoid(PathArgumentDeque* d, PathArgument* _First, PathArgument* _Last, PathArgument* _Dest, AllocatorTag _6)
    {
        cfi(_First, _Last, _Dest, (DequeBase*)d);
    }

    internal static unsafe KeyComparer* AsNodeWrapper(NodeVectorBase* d)
    {
        return (KeyComparer*)(void*)d;
    }

    internal static unsafe DequeBase* AsNyAllocator(RecordBase* d)
    {
        return (DequeBase*)(void*)d;
    }

    internal static unsafe int* AsIntPtr(int* _Arg)
    {
        return _Arg;
    }

    internal static unsafe sbyte** AsSbytePtrPtr(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe uint* AsUintPtr(uint* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Value.ValueHolder* AsValueHolderPtr(Value.ValueHolder* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Value.CommentInfo** AsCommentInfoPtrPtr(Value.CommentInfo** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Builds a default MapComparer and passes both full ranges to cfq. The prefix form below
    /// passes only the start of the second range, together with a MapComparerView.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EqualRanges(ConstTreeIterator _First1, ConstTreeIterator _Last1, ConstTreeIterator _First2, ConstTreeIterator _Last2)
    {
        MapComparer i = default(MapComparer);
        return cfq(_First1, _Last1, _First2, _Last2, i);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EqualRangesPrefix(ConstTreeIterator _First1, ConstTreeIterator _Last1, ConstTreeIterator _First2)
    {
        MapComparerView i = default(MapComparerView);
        return cfs(_First1, _Last1, _First2, i);
    }

    internal static unsafe Value.CZString* AsCZStringPtr(Value.CZString* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Value* AsValuePtr(Value* _Arg)
    {
        return _Arg;
    }

    internal static unsafe MappedValue* AsPairNodePtr(MappedValue* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Builds a node from _Val with cfv, then gives cfw the insertion hint, the node's pair (16
    /// bytes into the node) and the node itself. The caller's _Tuple pointer is returned unchanged,
    /// so the result is whatever cfw leaves in it.
    /// </summary>
    internal static unsafe TreeIterator2* EmplaceNode(TreeMap* d, TreeIterator2* _Tuple, ConstTreeIterator _Where, MappedValue* _Val)
    {
        TreeNode2* @this;
        @this = cfv((NodeAllocatorBase*)d, _Val);
        cfw(d, _Tuple, _Where, (MappedValue*)((nint)@this + 16), @this);
        return _Tuple;
    }

    internal static unsafe NodeAllocator* AsNmPtr(NodeAllocator* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Zeroes both header words, then overwrites the first with the node pointer that cah returns
    /// for this header. This order leaves the second word zero.
    /// </summary>
    internal static unsafe NodeAllocatorBase* InitNodeHeader(NodeAllocatorBase* d, KeyComparer* _Parg, NodeAllocator* _Al)
    {
        *(int*)d = 0;
        *(int*)((nint)d + 4) = 0;
        *(TreeNode2**)d = cah(d);
        return d;
    }

    internal static unsafe EntryAllocatorBase* AsHfPtr(EntryAllocatorBase* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Clears the three pointer words at offsets 0, 4 and 8 so the holder starts with an empty
    /// range.
    /// </summary>
    internal static unsafe EntryAllocatorHolder* InitFromValue(EntryAllocatorHolder* d, _One_then_variadic_args_t _0, EntryAllocatorBase* _Val1)
    {
        *(int*)d = 0;
        *(int*)((nint)d + 4) = 0;
        *(int*)((nint)d + 8) = 0;
        return d;
    }

    internal static unsafe void NoOpNodePtr(NodeAllocator* _0, TreeNode2** _Ptr)
    {
    }

    internal static unsafe KeyComparer* AsNoPtr(KeyComparer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Clears the two words at offsets 0 and 4. The tag argument only selects this overload.
    /// </summary>
    internal static unsafe NodeBase* InitZeroed(NodeBase* d, _Zero_then_variadic_args_t _0)
    {
        *(int*)d = 0;
        *(int*)((nint)d + 4) = 0;
        return d;
    }

    internal static unsafe void NoOpIteratorPair(PathArgument** _0, PathArgument** _1, PointerAllocator* _2, AllocatorTag _3)
    {
    }

    internal static unsafe PathArgument** AsPathArgPtrPtr(PathArgument** _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Counts 4-byte pointers between the two iterators as the byte difference shifted right by 2.
    /// For example, 12 bytes apart gives 3.
    /// </summary>
    internal static unsafe int DistanceBetween(PathArgument*** _First, PathArgument*** _Last, random_access_iterator_tag _2)
    {
        return (int)((nint)(*_Last) - (nint)(*_First) >> 2);
    }

    internal static unsafe PathArgument** AsIteratorCopy(PathArgument** _Src, int _1)
    {
        return _Src;
    }

    internal static unsafe _Really_trivial_ptr_iterator_tag* AsIteratorTag(_Really_trivial_ptr_iterator_tag* d, PathArgument*** _0, PathArgument*** _1)
    {
        return d;
    }

    /// <summary>
    /// Copies the pointer range as raw bytes with memmove, which also handles a destination that
    /// overlaps the source. Returns the destination advanced by the same byte count: three pointers
    /// copy 12 bytes and the result is _Dest plus 12. An empty range copies nothing and returns
    /// _Dest.
    /// </summary>
    internal static unsafe PathArgument** CopyMemoryRange(PathArgument** _First, PathArgument** _Last, PathArgument** _Dest, PointerAllocator* _3, _Really_trivial_ptr_iterator_tag _4, AllocatorTag _5)
    {
        uint num = (uint)(int)((nint)(void*)_Last - (nint)(void*)_First);
        memmove(_Dest, _First, num);
        return (PathArgument**)((int)num + (nint)(void*)_Dest);
    }

    internal static unsafe void SetIterator(PathArgument*** _It, PathArgument** _UIt)
    {
        *_It = _UIt;
    }

    internal static unsafe NativeNarrowString* AsDtPtr(NativeNarrowString* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Counts 24-byte strings as the byte difference divided by 24. For example, 72 bytes gives 3.
    /// </summary>
    internal static unsafe int DistanceDt(NativeNarrowString** _First, NativeNarrowString** _Last, random_access_iterator_tag _2)
    {
        return (int)((nint)(*_Last) - (nint)(*_First)) / 24;
    }

    internal static unsafe NativeNarrowString* AsDtCopy(NativeNarrowString* _Src, int _1)
    {
        return _Src;
    }

    internal static unsafe void SetDtIterator(NativeNarrowString** _It, NativeNarrowString* _UIt)
    {
        *_It = _UIt;
    }

    internal static unsafe TreeNode2** AsNjPtrPtr(TreeNode2** _Arg)
    {
        return _Arg;
    }

    internal static unsafe TreeHead* AsNkPtr(TreeHead* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Counts 32-byte elements by shifting the byte difference right by 5. DistancePathArgs uses
    /// the same formula.
    /// </summary>
    internal static unsafe int DistanceNodes(PathArgument** _First, PathArgument** _Last)
    {
        return (int)((nint)(*_Last) - (nint)(*_First) >> 5);
    }

    /// <summary>
    /// Copies the pointer at offset 4 into offset 0 and returns it, so both fields then hold the
    /// same position.
    /// </summary>
    internal static unsafe NativeNarrowString* CopyBeginPointer(DtRangeHolder* d)
    {
        NativeNarrowString* num = *(NativeNarrowString**)((nint)d + 4);
        *(NativeNarrowString**)d = num;
        return num;
    }

    /// <summary>
    /// Sets both the start and the current position to _Dest and keeps the allocator at offset 8.
    /// PushBackDt then moves the current position one 24-byte string at a time.
    /// </summary>
    internal static unsafe DtRangeHolder* InitRangeAllocator(DtRangeHolder* d, NativeNarrowString* _Dest, EntryAllocatorBase* _Al_)
    {
        *(NativeNarrowString**)d = _Dest;
        *(NativeNarrowString**)((nint)d + 4) = _Dest;
        *(EntryAllocatorBase**)((nint)d + 8) = _Al_;
        return d;
    }

    internal static unsafe TreeHead* InitNkZero(TreeHead* d)
    {
        *(int*)d = 0;
        *(int*)((nint)d + 4) = 0;
        return d;
    }

    internal static unsafe NodeAllocator* AsNmView(NodeAllocator* d)
    {
        return d;
    }

    /// <summary>
    /// Copies only the first word of the iterator, the word that GetNodeValue treats as a node
    /// address.
    /// </summary>
    internal static unsafe TreeNodeBase* AssignFromIter(TreeNodeBase* d, ConstTreeIterator* _It)
    {
        *(int*)d = *(int*)_It;
        return d;
    }

    /// <summary>
    /// Same one-word copy as AssignFromIter; the distance tag only selects the overload.
    /// </summary>
    internal static unsafe TreeNodeBase* AssignFromIterDistance(TreeNodeBase* d, ConstTreeIterator* _It, _Distance_unknown _3)
    {
        *(int*)d = *(int*)_It;
        return d;
    }

    internal static unsafe Value.CZString* AsCZStringKey(Value.CZString* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Stores only the key pointer in the holder's first word, so the key must outlive the holder.
    /// </summary>
    internal static unsafe PairKeyHolder* StoreKeyPtr(PairKeyHolder* d, Value.CZString* _1st)
    {
        *(Value.CZString**)d = _1st;
        return d;
    }

    internal static unsafe ErrorCode* AsEcPtr(ErrorCode* d)
    {
        return d;
    }

    /// <summary>
    /// Takes the same two steps as EmplaceNode, except that chm builds the node from the piecewise
    /// tag, the key holder and the error code rather than from an existing pair.
    /// </summary>
    internal static unsafe TreeIterator2* EmplaceWithKey(TreeMap* d, TreeIterator2* _Tuple, ConstTreeIterator _Where, piecewise_construct_t* _Args1, PairKeyHolder* _Args2, ErrorCode* _Args3)
    {
        TreeNode2* @this;
        @this = chm((NodeAllocatorBase*)d, _Args1, _Args2, _Args3);
        cfw(d, _Tuple, _Where, (MappedValue*)((nint)@this + 16), @this);
        return _Tuple;
    }

    /// <summary>
    /// Zeroes the two words at offsets 0 and 4, leaving the object with null contents whatever
    /// arguments are given.
    /// </summary>
    internal static unsafe NodeVectorBase* InitOneThenVariadic(NodeVectorBase* d, _One_then_variadic_args_t _0, KeyComparer* _Val1, _One_then_variadic_args_t* _Vals3, NodeAllocator* __2)
    {
        _One_then_variadic_args_t val = *_Vals3;
        *(int*)d = 0;
        *(int*)((nint)d + 4) = 0;
        return d;
    }

    internal static unsafe TreeIterator2* AsMsPtr(TreeIterator2* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Byte-wise pointer range copy identical to CopyMemoryRange, without the tag arguments. The
    /// end of the written range is returned.
    /// </summary>
    internal static unsafe PathArgument** CopyRangeBytes(PathArgument** _First, PathArgument** _Last, PathArgument** _Dest)
    {
        uint num = (uint)(int)((nint)(void*)_Last - (nint)(void*)_First);
        memmove(_Dest, _First, num);
        return (PathArgument**)((int)num + (nint)(void*)_Dest);
    }

    /// <summary>
    /// Passes the current position at offset 4 and the source string to dib, then moves the
    /// position forward by one 24-byte string. No capacity is checked, so the destination must
    /// already have room.
    /// </summary>
    internal static unsafe void PushBackDt(DtRangeHolder* d, NativeNarrowString* @this)
    {
        dib(*(NativeNarrowString**)((nint)d + 4), @this);
        *(int*)((nint)d + 4) = *(int*)((nint)d + 4) + 24;
    }

    internal static unsafe PathArgument* AsPathArgCopy(PathArgument* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe int DistancePathArgs(PathArgument** _First, PathArgument** _Last, random_access_iterator_tag _2)
    {
        return (int)((nint)(*_Last) - (nint)(*_First) >> 5);
    }

    internal static unsafe PathArgument* AsPathArgIterator(PathArgument* _Src, int _1)
    {
        return _Src;
    }

    internal static unsafe void SetPathArgIterator(PathArgument** _It, PathArgument* _UIt)
    {
        *_It = _UIt;
    }

    /// <summary>
    /// Same as CopyBeginPointer, applied to the path-argument range holder.
    /// </summary>
    internal static unsafe PathArgument* CopyBeginPathArg(PathArgRangeHolder* d)
    {
        PathArgument* num = *(PathArgument**)((nint)d + 4);
        *(PathArgument**)d = num;
        return num;
    }

    /// <summary>
    /// Path-argument form of InitRangeAllocator: the start and current position both point at
    /// _Dest, and the allocator sits at offset 8.
    /// </summary>
    internal static unsafe PathArgRangeHolder* InitPathArgRange(PathArgRangeHolder* d, PathArgument* _Dest, DequeBase* _Al_)
    {
        *(PathArgument**)d = _Dest;
        *(PathArgument**)((nint)d + 4) = _Dest;
        *(DequeBase**)((nint)d + 8) = _Al_;
        return d;
    }

    internal static unsafe TreeNodeBase* CopyIterValue(ConstTreeIterator* d, TreeNodeBase* _Where)
    {
        *(int*)_Where = *(int*)d;
        return _Where;
    }

    /// <summary>
    /// Hands the node to DeallocateTreeNode, with d viewed as a NodeAllocator.
    /// </summary>
    internal static unsafe void LinkNode(NodeAllocatorBase* d, TreeNode2* _Pnode)
    {
        DeallocateTreeNode((NodeAllocator*)d, _Pnode);
    }

    internal static unsafe ConstTreeIterator* AsMnPtr(ConstTreeIterator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void NoOpRangePair(ConstTreeIterator* _First, ConstTreeIterator* _Last)
    {
    }

    internal static MapComparer PassThroughMv(MapComparer _Val)
    {
        return _Val;
    }

    internal static MapComparerView PassThroughMw(MapComparerView _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Passes the target pointer and the second pointer to chs.
    /// </summary>
    internal static unsafe void ConstructAtPointer(NodeAllocator* _0, MappedValue* _Ptr, MappedValue* _Count)
    {
        chs(_Ptr, _Count);
    }

    internal static unsafe PairKeyHolder* InitCZStringKey(PairKeyHolder* d, Value.CZString* _This_arg)
    {
        *(Value.CZString**)d = _This_arg;
        return d;
    }

    internal static unsafe piecewise_construct_t* AsPiecewiseTag(piecewise_construct_t* _Arg)
    {
        return _Arg;
    }

    internal static unsafe PairKeyHolder* AsOgPtr(PairKeyHolder* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ErrorCode* AsExactPairPtr(ErrorCode* _Arg)
    {
        return _Arg;
    }

    internal static unsafe TreeIterator2* AsMsView(TreeIterator2* _Arg)
    {
        return _Arg;
    }

    internal static unsafe _One_then_variadic_args_t* AsOneThenVariadicPtr(_One_then_variadic_args_t* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NodeBase* InitOneThenVariadicNm(NodeBase* d, _One_then_variadic_args_t _0, NodeAllocator* _Val1)
    {
        *(int*)d = 0;
        *(int*)((nint)d + 4) = 0;
        return d;
    }

    /// <summary>
    /// Builds the copy through the same cfv call that EmplaceNode uses; the two tag arguments only
    /// choose this overload.
    /// </summary>
    internal static unsafe TreeNode2* CopyConstructNode(TreeMap* d, MappedValue* _2nd, TreeMap._Copy_tag _3, CompilerTag _4)
    {
        return cfv((NodeAllocatorBase*)d, _2nd);
    }

    /// <summary>
    /// Two iterators differ when their first words, the node addresses, differ; nothing else is
    /// compared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualIter(TreeNodeBase* d, TreeNodeBase* _Right)
    {
        return (*(int*)d == *(int*)_Right ? (byte)1 : (byte)0) == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualIter(TreeNodeBase* d, TreeNodeBase* _Right)
    {
        return *(int*)d == *(int*)_Right;
    }

    /// <summary>
    /// A node's stored pair starts 16 bytes into the node, the same offset EmplaceNode and
    /// EmplaceWithKey pass to cfw.
    /// </summary>
    internal static unsafe MappedValue* GetNodeValue(TreeNodeBase* d)
    {
        return (MappedValue*)(*(int*)d + 16);
    }

    /// <summary>
    /// Returns a fixed constant whatever the map. HashSeedNm returns the same value for an
    /// allocator.
    /// </summary>
    internal static unsafe uint HashSeed(TreeMap* _1)
    {
        return 89478485U;
    }

    internal static unsafe uint HashSeedNm(NodeAllocator* _0)
    {
        return 89478485U;
    }

    internal static unsafe void NoOpCopyPair(ConstTreeIterator* _0, ConstTreeIterator* _1, CompilerTag _2)
    {
    }

    /// <summary>
    /// Forwards both pairs to EqualKeyValuePairs without reading the comparer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualPairView(MapComparer* d, MappedValue* left, MappedValue* right)
    {
        return EqualKeyValuePairs(left, right);
    }

    internal static unsafe TreeNode2* PassThroughNode(TreeMap* d, TreeNode2* _Cmt, MappedValue* _1st)
    {
        return _Cmt;
    }

    internal static unsafe PairKeyHolder* InitCZStringExact(PairKeyHolder* d, _Exact_args_t _0, Value.CZString* _This_arg)
    {
        *(Value.CZString**)d = _This_arg;
        return d;
    }

    /// <summary>
    /// Treats each pair as a CZString key at offset 0 followed by a Value at offset 8. The keys are
    /// tested with brq in both orders. The Value parts are compared with bsg only when the reversed
    /// brq call returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualKeyValuePairs(MappedValue* left, MappedValue* right)
    {
        bool result;
        if (!brq((Value.CZString*)left, (Value.CZString*)right))
        {
            result = (byte)(brq((Value.CZString*)right, (Value.CZString*)left) || !bsg((Value*)((nint)left + 8), (Value*)((nint)right + 8)) ? 0 : 1) != 0;
        }
        else
        {
            result = true;
        }

        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualPairMw(MapComparerView* _0, MappedValue* left, MappedValue* right)
    {
        return EqualPairValues(left, right);
    }

    internal static unsafe ErrorCode* AsExactArgsPtr(ErrorCode* d, _Exact_args_t _5)
    {
        return d;
    }

    internal static unsafe CZStringHolder* InitOiFromCZString(CZStringHolder* d, Value.CZString* _1st)
    {
        *(Value.CZString**)d = _1st;
        return d;
    }

    /// <summary>
    /// Pairs match when brr accepts the keys and bsk accepts the Values at offset 8. The &amp;&amp;
    /// skips the Value comparison once the keys fail.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualPairValues(MappedValue* left, MappedValue* right)
    {
        return brr((Value.CZString*)left, (Value.CZString*)right) && bsk((Value*)((nint)left + 8), (Value*)((nint)right + 8));
    }

    internal static unsafe PairKeyHolder* AsOgView(PairKeyHolder* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reads back the key pointer that InitCZStringKey, InitCZStringExact or StoreKeyPtr placed at
    /// offset 0.
    /// </summary>
    internal static unsafe Value.CZString* GetCZStringKey(PairKeyHolder* _Tuple)
    {
        return *(Value.CZString**)_Tuple;
    }

    internal static unsafe sbyte* strchr(sbyte* _String, int _Ch)
    {
        return dlm(_String, _Ch);
    }

    /// <summary>
    /// Rewrites every comma (code 44) in [begin, end) to a period (code 46) and leaves other bytes
    /// alone. The first test leaves an empty range untouched.
    /// </summary>
    internal static unsafe void ReplaceCommaWithDot(sbyte* begin, sbyte* end)
    {
        if ((nuint)(nint)begin < (nuint)(nint)end)
        {
            while (true)
            {
                if (*begin == 44)
                {
                    *begin = 46;
                }

                begin = (sbyte*)((nint)begin + 1);
                if ((nuint)(nint)begin >= (nuint)(nint)end)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Walks back from the last byte while it is '0' (code 48). Each such zero is overwritten with
    /// a NUL unless the byte before it is '.' (code 46), so one zero directly after the point
    /// survives. For "1.500" the last two zeros become NUL, giving "1.5"; "2.0" is left as it is.
    /// </summary>
    internal static unsafe void TrimTrailingZeros(sbyte* begin, sbyte* end)
    {
        sbyte* ptr = (sbyte*)((nint)end - 1);
        // The byte at begin is never examined or changed, so the first character is always kept.
        if ((nuint)(nint)begin < (nuint)(nint)ptr)
        {
            while (*ptr == 48)
            {
                sbyte* ptr2 = (sbyte*)((nint)ptr - 1);
                if (*ptr2 != 46)
                {
                    *ptr = 0;
                }

                ptr = ptr2;
                if ((nuint)(nint)begin >= (nuint)(nint)ptr)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Scans exactly n bytes from s, so the text need not be NUL-terminated. With n of 0 it returns
    /// false without reading anything.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NeedsEscaping(sbyte* s, uint n)
    {
        sbyte* ptr = (sbyte*)((nint)s + (int)n);
        for (sbyte* ptr2 = s; (nuint)(nint)ptr2 < (nuint)(nint)ptr; ptr2 = (sbyte*)((nint)ptr2 + 1))
        {
            sbyte b = *ptr2;
            // A backslash (92) or double quote (34) ends the scan at once with true.
            if (b == 92 || b == 34)
            {
                return true;
            }

            if (b < 32 || (byte)b < 128)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Sets the flag byte at offset 28 to 1. EnableFlagB and EnableFlagC set the neighbouring bytes
    /// 29 and 30 the same way.
    /// </summary>
    internal static unsafe void EnableFlagA(FastWriter* d)
    {
        *(byte*)((nint)d + 28) = 1;
    }

    internal static unsafe void EnableFlagB(FastWriter* d)
    {
        *(byte*)((nint)d + 29) = 1;
    }

    internal static unsafe void EnableFlagC(FastWriter* d)
    {
        *(byte*)((nint)d + 30) = 1;
    }

    /// <summary>
    /// When the byte at offset 72 is nonzero, the value is collected in the string vector at offset
    /// 4. Otherwise it is passed with the buffer string at offset 16 to auk.
    /// </summary>
    internal static unsafe void WriteValueStyled(StyledWriter* d, NativeNarrowString* value)
    {
        if (*(byte*)((nint)d + 72) != 0)
        {
            PushBackElement((EntryVector*)((nint)d + 4), value);
            return;
        }

        auk((NativeNarrowString*)((nint)d + 16), value);
    }

    /// <summary>
    /// Works on the buffer string at offset 16, whose length is at offset 32 and capacity at offset
    /// 36. If the buffer ends in a space, nothing is added, not even the indent. Otherwise ayx is
    /// given the newline code 10 unless the buffer already ends in one, and then auk is given the
    /// indent string at offset 40. An empty buffer skips straight to the indent.
    /// </summary>
    internal static unsafe void WriteNewlineIfNeeded(StyledWriter* d)
    {
        if (*(int*)((nint)d + 32) != 0)
        {
            uint num = (uint)(*(int*)((nint)d + 32));
            SmallString* ptr = (SmallString*)((nint)d + 16);
            sbyte* ptr2 = (sbyte*)(void*)ptr;
            // Short-string layout: below a capacity of 16 the characters sit inline at the start
            // of the string object; otherwise the first word points to them.
            if (16U <= *(uint*)((nint)ptr + 20))
            {
                ptr2 = *(sbyte**)ptr;
            }

            // Reads the last byte, at index length minus 1. The outer nonzero-length check keeps
            // this from reading before the buffer.
            sbyte last = *(sbyte*)((nint)(int)num + (nint)(void*)ptr2 - 1);
            if (last == 32)
            {
                return;
            }

            if (last != 10)
            {
                ayx((NativeNarrowString*)((nint)d + 16), 10);
            }
        }

        auk((NativeNarrowString*)((nint)d + 16), (NativeNarrowString*)((nint)d + 40));
    }

    internal static unsafe void WriteLineValue(StyledWriter* d, NativeNarrowString* value)
    {
        WriteNewlineIfNeeded(d);
        auk((NativeNarrowString*)((nint)d + 16), value);
    }

    /// <summary>
    /// Shortens the indent string at offset 40 by the step stored at offset 68. The target is its
    /// current length, read at offset 56, minus that step, so length 6 with step 3 becomes length
    /// 3.
    /// </summary>
    internal static unsafe void WriteIndent(StyledWriter* d)
    {
        uint num = (uint)(*(int*)((nint)d + 56) - *(int*)((nint)d + 68));
        NativeNarrowString* ptr = (NativeNarrowString*)((nint)d + 40);
        uint num3 = *(uint*)((nint)ptr + 16);
        if (num <= num3)
        {
            StringSetLength(ptr, num);
            return;
        }

        auk(ptr, num - num3, (sbyte)0);
    }

    /// <summary>
    /// True when buj reports a comment in any of the three placements. The checks stop at the first
    /// hit, in the order before, same line, after.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasComments(StyledWriter* d, Value* value)
    {
        return (byte)(buj(value, CommentPlacement.commentBefore) || buj(value, CommentPlacement.commentAfterOnSameLine) || buj(value, CommentPlacement.commentAfter) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Bit 0 of the flag byte at offset 68 diverts the value into the string vector at the start of
    /// the writer. Otherwise the value goes to the output stream whose pointer is stored at offset
    /// 12.
    /// </summary>
    internal static unsafe void WriteStreamValue(StyledStreamWriter* d, NativeNarrowString* value)
    {
        if ((*(byte*)((nint)d + 68) & 1) != 0)
        {
            PushBackElement((EntryVector*)d, value);
            return;
        }

        cnw(*(OutputStream**)((nint)d + 12), value);
    }

    /// <summary>
    /// Passes the newline code 10 through cal on the stream at offset 12, then the indent string at
    /// offset 16 through cnw, in that order.
    /// </summary>
    internal static unsafe void WriteNewlineStream(StyledStreamWriter* d)
    {
        cnw(cal(*(OutputStream**)((nint)d + 12), 10), (NativeNarrowString*)((nint)d + 16));
    }

    /// <summary>
    /// Bit 1 of the flags at offset 68 suppresses the newline-and-indent step for one call only.
    /// The bit is tested first, the value is written, and then mask 253 clears the bit, so the next
    /// call starts on a new line.
    /// </summary>
    internal static unsafe void WriteValueWithComment(StyledStreamWriter* d, NativeNarrowString* value)
    {
        if ((*(byte*)((nint)d + 68) & 2) == 0)
        {
            cnw(cal(*(OutputStream**)((nint)d + 12), 10), (NativeNarrowString*)((nint)d + 16));
        }

        cnw(*(OutputStream**)((nint)d + 12), value);
        *(byte*)((nint)d + 68) = (byte)(*(byte*)((nint)d + 68) & 253);
    }

    /// <summary>
    /// Passes the indent string at offset 16 and the string at offset 44 to auk.
    /// </summary>
    internal static unsafe void WriteSuffix(StyledStreamWriter* d)
    {
        auk((NativeNarrowString*)((nint)d + 16), (NativeNarrowString*)((nint)d + 44));
    }

    /// <summary>
    /// Stream form of WriteIndent: the indent string is at offset 16 with its length at offset 32,
    /// and the step at offset 60 is subtracted from that length.
    /// </summary>
    internal static unsafe void WriteIndentStream(StyledStreamWriter* d)
    {
        uint num = (uint)(*(int*)((nint)d + 32) - *(int*)((nint)d + 60));
        NativeNarrowString* ptr = (NativeNarrowString*)((nint)d + 16);
        uint num3 = *(uint*)((nint)ptr + 16);
        if (num <= num3)
        {
            StringSetLength(ptr, num);
            return;
        }

        auk(ptr, num - num3, (sbyte)0);
    }

    /// <summary>
    /// Same three-placement check as HasComments, stopping at the first placement buj reports.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasCommentsStream(StyledStreamWriter* d, Value* value)
    {
        return (byte)(buj(value, CommentPlacement.commentBefore) || buj(value, CommentPlacement.commentAfterOnSameLine) || buj(value, CommentPlacement.commentAfter) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Writes root to sout in one pass. The stream pointer is stored first because every write step
    /// reads it from offset 4. The flags at offset 148 are reduced to bit 1 alone, which clears bit
    /// 0 so values reach the stream, and the indent string at offset 20 is emptied. After the cla
    /// call the stream pointer is reset to 0, and the method returns 0 on every path.
    /// </summary>
    internal static unsafe int WriteDocument(BuiltStyledStreamWriter* d, Value* root, OutputStream* sout)
    {
        *(OutputStream**)((nint)d + 4) = sout;
        *(byte*)((nint)d + 148) = (byte)((*(byte*)((nint)d + 148) & 252) | 2);
        StringSetLength((NativeNarrowString*)((nint)d + 20), 0U);
        cla(d, root);
        // A newline is written only if cla cleared bit 1. The bit is then set again so that cks
        // and clb start from the same state.
        if ((*(byte*)((nint)d + 148) & 2) == 0)
        {
            WriteNewlineBuilt(d);
        }

        *(byte*)((nint)d + 148) = (byte)(*(byte*)((nint)d + 148) | 2);
        cks(d, root);
        clb(d, root);
        // The string at offset 124 is written last, after all three root steps.
        cnw(*(OutputStream**)((nint)d + 4), (NativeNarrowString*)((nint)d + 124));
        *(int*)((nint)d + 4) = 0;
        return 0;
    }

    /// <summary>
    /// Bit 0 of the flags at offset 148 collects the value in the string vector at offset 8.
    /// Otherwise the value is written to the stream at offset 4, which WriteDocument sets for the
    /// length of a write.
    /// </summary>
    internal static unsafe void WriteBuiltValue(BuiltStyledStreamWriter* d, NativeNarrowString* value)
    {
        if ((*(byte*)((nint)d + 148) & 1) != 0)
        {
            PushBackElement((EntryVector*)((nint)d + 8), value);
            return;
        }

        cnw(*(OutputStream**)((nint)d + 4), value);
    }

    /// <summary>
    /// Writes a newline and the indent string at offset 20 only when the step at offset 64 is
    /// nonzero. With a zero step no newline is written here.
    /// </summary>
    internal static unsafe void WriteNewlineBuilt(BuiltStyledStreamWriter* d)
    {
        if (*(int*)((nint)d + 64) != 0)
        {
            cnw(cal(*(OutputStream**)((nint)d + 4), 10), (NativeNarrowString*)((nint)d + 20));
        }
    }

    /// <summary>
    /// Like WriteValueWithComment, bit 1 at offset 148 skips one newline and is cleared once the
    /// value is written. The newline itself also depends on the step that WriteNewlineBuilt checks.
    /// </summary>
    internal static unsafe void WriteBuiltWithComment(BuiltStyledStreamWriter* d, NativeNarrowString* value)
    {
        if ((*(byte*)((nint)d + 148) & 2) == 0)
        {
            WriteNewlineBuilt(d);
        }

        cnw(*(OutputStream**)((nint)d + 4), value);
        *(byte*)((nint)d + 148) = (byte)(*(byte*)((nint)d + 148) & 253);
    }

    internal static unsafe void WriteSuffixBuilt(BuiltStyledStreamWriter* d)
    {
        auk((NativeNarrowString*)((nint)d + 20), (NativeNarrowString*)((nint)d + 48));
    }

    /// <summary>
    /// Built-writer form of WriteIndent: the indent string is at offset 20, its length at 36 and
    /// the step at 64. For example, length 8 with step 4 leaves 4.
    /// </summary>
    internal static unsafe void WriteIndentBuilt(BuiltStyledStreamWriter* d)
    {
        uint num = (uint)(*(int*)((nint)d + 36) - *(int*)((nint)d + 64));
        NativeNarrowString* ptr = (NativeNarrowString*)((nint)d + 20);
        uint num3 = *(uint*)((nint)ptr + 16);
        if (num <= num3)
        {
            StringSetLength(ptr, num);
            return;
        }

        auk(ptr, num - num3, (sbyte)0);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasCommentsValue(Value* value)
    {
        return (byte)(buj(value, CommentPlacement.commentBefore) || buj(value, CommentPlacement.commentAfterOnSameLine) || buj(value, CommentPlacement.commentAfter) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Reads the StreamWriter pointer held in the holder's first word.
    /// </summary>
    internal static unsafe StreamWriter* GetStreamWriter(StreamWriterHolder* d)
    {
        return *(StreamWriter**)d;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualAt(PmIterator* d, PmIterator* _Right)
    {
        return *(int*)d == *(int*)_Right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualAt(PmIterator* d, PmIterator* _Right)
    {
        return (*(int*)d == *(int*)_Right ? (byte)1 : (byte)0) == 0;
    }

    /// <summary>
    /// Moves the iterator forward one 24-byte string; AdvancePm does the same for the other
    /// iterator type.
    /// </summary>
    internal static unsafe PnIterator* AdvancePointer(PnIterator* d)
    {
        *(int*)d = *(int*)d + 24;
        return d;
    }

    internal static unsafe NativeNarrowString* GetPointerValue(PnIterator* d)
    {
        return *(NativeNarrowString**)d;
    }

    /// <summary>
    /// A vector is empty when its first and last pointers, at offsets 0 and 4, are equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEmptyRange(EntryVector* d)
    {
        return *(int*)d == *(int*)((nint)d + 4);
    }

    internal static unsafe PnIterator* GetRangeEnd(EntryVector* d, PnIterator* _Where)
    {
        *(int*)_Where = *(int*)((nint)d + 4);
        return _Where;
    }

    internal static unsafe PnIterator* GetRangeBegin(EntryVector* d, PnIterator* _Where)
    {
        *(int*)_Where = *(int*)d;
        return _Where;
    }

    internal static unsafe void PushBackRange(EntryVector* d, NativeNarrowString* value)
    {
        PushBackElement(d, value);
    }

    /// <summary>
    /// Compares the last pointer at offset 4 with the end of storage at offset 8. With room left,
    /// auo gets the slot and the value, and the last pointer advances by one 24-byte element. When
    /// the two pointers are equal the vector is full, and coc takes the insertion instead.
    /// </summary>
    internal static unsafe void PushBackElement(EntryVector* d, NativeNarrowString* value)
    {
        uint num = *(uint*)((nint)d + 4);
        if (*(int*)((nint)d + 8) != (int)num)
        {
            auo(num, value);
            *(int*)((nint)d + 4) = *(int*)((nint)d + 4) + 24;
            return;
        }

        coc(d, num, value);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualBg(StringView* d, StringView* _Right)
    {
        return (*(int*)d == *(int*)_Right ? (byte)1 : (byte)0) == 0;
    }

    /// <summary>
    /// Advances the view's pointer by one byte; OffsetBg moves it by any signed amount.
    /// </summary>
    internal static unsafe StringView* IncrementBg(StringView* d)
    {
        *(int*)d = *(int*)d + 1;
        return d;
    }

    internal static unsafe sbyte* DereferenceBg(StringView* d)
    {
        return *(sbyte**)d;
    }

    /// <summary>
    /// Finds the length by scanning to the terminating NUL, then passes the pointer and byte count
    /// to StringAssignCString. For "abc" the scan stops 3 bytes in; an empty string gives 0 without
    /// entering the loop.
    /// </summary>
    internal static unsafe NativeNarrowString* AssignFromCString(NativeNarrowString* d, sbyte* _Ptr_arg)
    {
        sbyte* ptr = _Ptr_arg;
        if (*_Ptr_arg != 0)
        {
            do
            {
                ptr = (sbyte*)((nint)ptr + 1);
            }
            while (*ptr != 0);
        }

        uint num = (uint)((int)((nint)ptr - (nint)_Ptr_arg));
        return StringAssignCString(d, _Ptr_arg, num);
    }

    internal static unsafe void DisposeFv(StringBase* d)
    {
    }

    internal static unsafe void DisposeFz(StringHolder* d)
    {
    }

    internal static unsafe void DisposeGd(StringStorage* d)
    {
    }

    internal static unsafe StreamWriter** AsStreamWriterPtrPtr(StreamWriterPtrHolder* d)
    {
        return (StreamWriter**)(void*)d;
    }

    internal static unsafe PpIterator* AsPpPtr(StreamWriterPtrHolder* d)
    {
        return (PpIterator*)(void*)d;
    }

    internal static unsafe StreamWriter* GetStreamWriterFromOx(StreamWriterHolder* d)
    {
        return *(StreamWriter**)d;
    }

    internal static unsafe void NoOpPmAssign(PmIterator* d, PmIterator* _Right)
    {
    }

    internal static unsafe PmIterator* AdvancePm(PmIterator* d)
    {
        *(int*)d = *(int*)d + 24;
        return d;
    }

    internal static unsafe NativeNarrowString* GetPmValue(PmIterator* d)
    {
        return *(NativeNarrowString**)d;
    }

    /// <summary>
    /// Stores _Parg as the iterator's position. SetPmPointer does the same for the other iterator
    /// type.
    /// </summary>
    internal static unsafe PnIterator* SetPnPointer(PnIterator* d, NativeNarrowString* _Parg, _Container_base0* _Pvector)
    {
        *(NativeNarrowString**)d = _Parg;
        return d;
    }

    internal static unsafe void NoOpBxty(StringStorage.StringBufferType* _Bx)
    {
    }

    /// <summary>
    /// Wide-character form of the short-string rule: with a capacity at offset 20 below 8, the
    /// characters are inline at the start of the object; otherwise its first word points to them.
    /// </summary>
    internal static unsafe char* GetCString(StringStorage* d)
    {
        char* ptr = (char*)(void*)d;
        if (8U <= *(uint*)((nint)d + 20))
        {
            ptr = *(char**)d;
        }

        return ptr;
    }

    internal static unsafe StringStorage* AsGdPtr(StringBase* d)
    {
        return (StringStorage*)(void*)d;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualBg(StringView* d, StringView* _Right)
    {
        return *(int*)d == *(int*)_Right;
    }

    internal static unsafe StringView* OffsetBg(StringView* d, int _Off)
    {
        *(int*)d = *(int*)d + _Off;
        return d;
    }

    internal static unsafe StreamWriter** AsStreamWriterPtrPt(PtHolder* d)
    {
        return (StreamWriter**)(void*)d;
    }

    internal static unsafe PpIterator* AsPpPtrPt(PtHolder* d)
    {
        return (PpIterator*)(void*)d;
    }

    internal static unsafe PmIterator* SetPmPointer(PmIterator* d, NativeNarrowString* _Parg, _Container_base0* _Pvector)
    {
        *(NativeNarrowString**)d = _Parg;
        return d;
    }

    internal static unsafe StringStorage* AsGdPtrFz(StringHolder* d)
    {
        return (StringStorage*)(void*)d;
    }
}
