/*
 * Low-level helpers that work on raw 32-bit native layouts: an ordered tree map keyed by
 * Json.Value.CZString, and several three-pointer vectors holding Json.PathArgument elements,
 * pointers to them, and narrow strings. Every container is reached through byte offsets. Vectors
 * keep begin at 0, last at 4 and end-of-storage at 8. The map keeps its head node pointer at 0 and
 * an int element count at 4. Iterators hold a single node or element pointer, so comparing,
 * advancing and dereferencing them comes down to pointer reads and fixed strides of 4, 24, 32 or
 * 48 bytes. Append helpers test last against end-of-storage and either construct in place and bump
 * last, or pass the insertion point to a reallocating routine.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorsDiffer(std.ConstTreeIterator* self, std.ConstTreeIterator* _Right)
    {
        // Only the stored node pointers are compared, never the keys or values inside the nodes,
        // so two iterators differ exactly when they sit on different nodes.
        return (*(void**)self == *(void**)_Right ? 1 : 0) == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorsEqual(std.ConstTreeIterator* self, std.ConstTreeIterator* _Right)
    {
        // Equality is identity of the current node pointer, the single field a tree iterator
        // carries.
        return *(void**)self == *(void**)_Right;
    }

    internal static unsafe std.ConstTreeIterator* AdvanceConstIterator(std.ConstTreeIterator* self)
    {
        // The iterator's only field is the node pointer, so it can be passed as a TreeNodeBase and
        // stepped in place by IncrementTreeNodeBase. The same object is returned so calls can be
        // chained.
        IncrementTreeNodeBase((std.TreeNodeBase*)self);
        return self;
    }

    internal static unsafe std.ConstTreeIterator* RetreatConstIterator(std.ConstTreeIterator* self)
    {
        // Steps the node pointer backwards in place through DecrementTreeNodeBase, mirroring
        // AdvanceConstIterator.
        DecrementTreeNodeBase((std.TreeNodeBase*)self);
        return self;
    }

    internal static unsafe std.MappedValue* GetConstIteratorValue(std.ConstTreeIterator* self)
    {
        // A node's payload starts 16 bytes in, after the link pointers and flag bytes.
        // FindLowerBoundNode and GetNodeKey read the key from that same offset.
        return (std.MappedValue*)(*(byte**)self + 16);
    }

    internal static unsafe std.TreeIterator2* AdvanceIterator(std.TreeIterator2* self)
    {
        IncrementTreeNodeBase((std.TreeNodeBase*)self);
        return self;
    }

    internal static unsafe std.TreeIterator2* RetreatIterator(std.TreeIterator2* self)
    {
        DecrementTreeNodeBase((std.TreeNodeBase*)self);
        return self;
    }

    /// <summary>
    /// Same payload offset as the const iterator. The returned pointer aliases the node, so writes
    /// through it change the stored map entry.
    /// </summary>
    internal static unsafe std.MappedValue* GetIteratorValue(std.TreeIterator2* self)
    {
        return (std.MappedValue*)(*(byte**)self + 16);
    }

    /// <summary>
    /// Identical computation to GetIteratorValue: the node pointer plus 16.
    /// </summary>
    internal static unsafe std.MappedValue* GetIteratorNodeValue(std.TreeIterator2* self)
    {
        return (std.MappedValue*)(*(byte**)self + 16);
    }

    /// <summary>
    /// Clears the node pointer, leaving an iterator that refers to no node until it is assigned.
    /// </summary>
    internal static unsafe std.TreeIterator2* ResetIterator(std.TreeIterator2* self)
    {
        *(void**)self = null;
        return self;
    }

    /// <summary>
    /// Stores the lower-bound node for the key. When every key in the map is less than _Keyval,
    /// this is the head node, the same pointer GetMapHead yields.
    /// </summary>
    internal static unsafe std.TreeIterator2* FindIteratorByKey(std.TreeMap* self, std.TreeIterator2* result, Json.Value.CZString* _Keyval)
    {
        *(std.TreeNode2**)result = FindLowerBoundNode(self, _Keyval);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsMapEmpty(std.TreeMap* self)
    {
        // The element count lives as an int at offset 4 of the map header. A zero count means
        // empty.
        return (*(int*)((byte*)self + 4) == 0 ? 1 : 0) != 0;
    }

    internal static unsafe uint GetMapSize(std.TreeMap* self)
    {
        // The stored int is reinterpreted as unsigned without any range check.
        return (uint)*(int*)((byte*)self + 4);
    }

    /// <summary>
    /// Copies the head node pointer into the iterator. This is the node FindLowerBoundNode returns
    /// when no key qualifies.
    /// </summary>
    internal static unsafe std.TreeIterator2* GetMapHead(std.TreeMap* self, std.TreeIterator2* result)
    {
        *(void**)result = *(void**)self;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SegmentIteratorsDiffer(std.SegmentIterator* self, std.SegmentIterator* _Right)
    {
        // Segment cursors differ only when their element pointers differ.
        return (*(void**)self == *(void**)_Right ? 1 : 0) == 0;
    }

    internal static unsafe std.SegmentIterator* AdvanceSegmentIterator(std.SegmentIterator* self)
    {
        *(byte**)self = *(byte**)self + 32;
        return self;
    }

    internal static unsafe Json.PathArgument* GetSegmentPathArgument(std.SegmentIterator* self)
    {
        // The cursor is the element pointer itself, so dereferencing is a plain read.
        return *(Json.PathArgument**)self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PointerIteratorsEqual(std.PointerIterator* self, std.PointerIterator* _Right)
    {
        // Pointer iterators compare by the slot address they hold, not by the PathArgument they
        // point to.
        return *(void**)self == *(void**)_Right;
    }

    internal static unsafe Json.PathArgument** GetPointerIteratorTarget(std.PointerIterator* self)
    {
        // Returns the slot address, one pointer-sized cell in the pointer vector.
        return *(Json.PathArgument***)self;
    }

    /// <summary>
    /// The cursor is taken from the last pointer at offset 4, one past the final constructed
    /// element.
    /// </summary>
    internal static unsafe std.SegmentIterator* GetDequeFinishCursor(std.PathArgumentDeque* self, std.SegmentIterator* result)
    {
        *(void**)result = *(void**)((byte*)self + 4);
        return result;
    }

    /// <summary>
    /// The cursor is taken from the begin pointer at offset 0.
    /// </summary>
    internal static unsafe std.SegmentIterator* GetDequeStartCursor(std.PathArgumentDeque* self, std.SegmentIterator* result)
    {
        *(void**)result = *(void**)self;
        return result;
    }

    internal static unsafe void PushBackDeque(std.PathArgumentDeque* self, Json.PathArgument* _Val)
    {
        InsertIntoDeque(self, _Val);
    }

    /// <summary>
    /// Room remains only while last (offset 4) is below end-of-storage (offset 8). When full,
    /// ReallocateAndEmplacePathArgument receives last as the insertion point. Otherwise
    /// EmplaceBackPathArgument constructs the new element there.
    /// </summary>
    internal static unsafe void InsertIntoDeque(std.PathArgumentDeque* self, Json.PathArgument* value)
    {
        Json.PathArgument* last;
        last = *(Json.PathArgument**)((byte*)self + 4);
        int hasRoom;
        if (*(Json.PathArgument**)((byte*)self + 8) == last)
        {
            hasRoom = 0;
        }
        else
        {
            hasRoom = 1;
        }

        if (hasRoom != 0)
        {
            EmplaceBackPathArgument(self, value);
        }
        else
        {
            ReallocateAndEmplacePathArgument(self, last, value);
        }
    }

    internal static unsafe void AppendToDeque(std.PathArgumentDeque* self, Json.PathArgument* _Val)
    {
        AppendDequeElement(self, _Val);
    }

    /// <summary>
    /// Uses the same room test as InsertIntoDeque, but builds the element inline. Last moves
    /// forward by 32 only after ConstructPathArgument has run, so the new slot is counted only once
    /// it holds an element.
    /// </summary>
    internal static unsafe void AppendDequeElement(std.PathArgumentDeque* self, Json.PathArgument* value)
    {
        Json.PathArgument* last;
        last = *(Json.PathArgument**)((byte*)self + 4);
        int hasRoom;
        if (*(Json.PathArgument**)((byte*)self + 8) == last)
        {
            hasRoom = 0;
        }
        else
        {
            hasRoom = 1;
        }

        if (hasRoom != 0)
        {
            ConstructPathArgument(last, value);
            *(byte**)((byte*)self + 4) = *(byte**)((byte*)self + 4) + 32;
        }
        else
        {
            ReallocateAndAppendPathArgument(self, last, value);
        }
    }

    /// <summary>
    /// There is no capacity check here. The caller must already know that last is below
    /// end-of-storage, otherwise the element is built past the buffer.
    /// </summary>
    internal static unsafe void EmplaceBackDequeElement(std.PathArgumentDeque* self, Json.PathArgument* value)
    {
        ConstructPathArgument(*(Json.PathArgument**)((byte*)self + 4), value);
        *(byte**)((byte*)self + 4) = *(byte**)((byte*)self + 4) + 32;
    }

    internal static unsafe void ReleaseDequeMap(std.PathArgumentDeque* self)
    {
        // Hands the whole buffer to TidyPathArgumentStorage.
        TidyPathArgumentStorage(self);
    }

    /// <summary>
    /// Nulls begin, last and end-of-storage without freeing anything, so any buffer held before is
    /// no longer referenced by this header.
    /// </summary>
    internal static unsafe std.PathArgumentDeque* ClearDequeHeader(std.PathArgumentDeque* self)
    {
        *(void**)self = null;
        *(void**)((byte*)self + 4) = null;
        *(void**)((byte*)self + 8) = null;
        return self;
    }

    internal static unsafe std.PointerIterator* GetPointerVectorEnd(std.PathArgumentPointerVector* self, std.PointerIterator* result)
    {
        *(void**)result = *(void**)((byte*)self + 4);
        return result;
    }

    internal static unsafe std.PointerIterator* GetPointerVectorBegin(std.PathArgumentPointerVector* self, std.PointerIterator* result)
    {
        *(void**)result = *(void**)self;
        return result;
    }

    /// <summary>
    /// Capacity in pointer slots is (end-of-storage - begin) / 4. With a 40-byte buffer the
    /// capacity is 10, so a request for 10 does nothing and a request for 11 reallocates. Requests
    /// above 1073741823, the largest count whose 4-byte size fits in 32 bits, go to
    /// ThrowLengthError first.
    /// </summary>
    internal static unsafe void ReservePointerVector(std.PathArgumentPointerVector* self, uint _Newcapacity)
    {
        if (_Newcapacity > (uint)((*(byte**)((byte*)self + 8) - *(byte**)self) >> 2))
        {
            if (_Newcapacity > 1073741823U)
            {
                ThrowLengthError();
            }

            ReallocatePointerVector(self, _Newcapacity);
        }
    }

    internal static unsafe void AppendPointerVector(std.PathArgumentPointerVector* self, Json.PathArgument** _Val)
    {
        // Delegates to PushBackPointer, which owns the room check and growth.
        PushBackPointer(self, _Val);
    }

    internal static unsafe void ReleasePointerVector(std.PathArgumentPointerVector* self)
    {
        // Releases storage through TidyPointerVector.
        TidyPointerVector(self);
    }

    internal static unsafe std.PathArgumentPointerVector* InitPointerVector(std.PathArgumentPointerVector* self)
    {
        *(void**)self = null;
        *(void**)((byte*)self + 4) = null;
        *(void**)((byte*)self + 8) = null;
        return self;
    }

    /// <summary>
    /// Clears the head pointer and count, then stores the node from BuyHeadNode as the head. The
    /// count therefore starts at zero with a head node already in place.
    /// </summary>
    internal static unsafe std.ValueMap* InitValueMap(std.ValueMap* self)
    {
        *(void**)self = null;
        *(int*)((byte*)self + 4) = 0;
        *(std.TreeNode2**)self = BuyHeadNode((std.NodeAllocatorBase*)self);
        return self;
    }

    internal static unsafe void ReserveEntryVector(std.EntryVector* self, uint _Newcapacity)
    {
        // Capacity here counts 24-byte entries. 178956970 is the largest count whose size fits in
        // a uint: 178956970 × 24 = 4294967280.
        if (_Newcapacity > (uint)((*(byte**)((byte*)self + 8) - *(byte**)self) / 24))
        {
            if (_Newcapacity > 178956970U)
            {
                ThrowEntryLengthError();
            }

            ReallocateEntryVector(self, _Newcapacity);
        }
    }

    internal static unsafe void AppendEntryVector(std.EntryVector* self, std.NativeNarrowString* _Val)
    {
        InsertEntryVector(self, _Val);
    }

    /// <summary>
    /// Uses the same room test as InsertIntoDeque, with 24-byte NativeNarrowString elements. When
    /// full, ReallocateAndEmplaceEntry receives last as the insertion position.
    /// </summary>
    internal static unsafe void InsertEntryVector(std.EntryVector* self, std.NativeNarrowString* value)
    {
        std.NativeNarrowString* last;
        last = *(std.NativeNarrowString**)((byte*)self + 4);
        int hasRoom;
        if (*(std.NativeNarrowString**)((byte*)self + 8) == last)
        {
            hasRoom = 0;
        }
        else
        {
            hasRoom = 1;
        }

        if (hasRoom != 0)
        {
            ConstructNarrowString(last, value);
            *(byte**)((byte*)self + 4) = *(byte**)((byte*)self + 4) + 24;
        }
        else
        {
            ReallocateAndEmplaceEntry(self, last, value);
        }
    }

    /// <summary>
    /// Has no room check. Last is advanced by one 24-byte entry only after ConstructNarrowString
    /// has built it.
    /// </summary>
    internal static unsafe void EmplaceBackEntry(std.EntryVector* self, std.NativeNarrowString* value)
    {
        ConstructNarrowString(*(std.NativeNarrowString**)((byte*)self + 4), value);
        *(byte**)((byte*)self + 4) = *(byte**)((byte*)self + 4) + 24;
    }

    /// <summary>
    /// Takes over the source's three pointers and then nulls them. Afterwards only self refers to
    /// the buffer, and the source reads as a vector with no storage.
    /// </summary>
    internal static unsafe std.EntryVector* MoveEntryVector(std.EntryVector* self, std.EntryVector* _Right)
    {
        *(void**)self = *(void**)_Right;
        *(void**)((byte*)self + 4) = *(void**)((byte*)_Right + 4);
        *(void**)((byte*)self + 8) = *(void**)((byte*)_Right + 8);
        *(void**)_Right = null;
        *(void**)((byte*)_Right + 4) = null;
        *(void**)((byte*)_Right + 8) = null;
        return self;
    }

    internal static unsafe std.EntryVector* InitEntryVector(std.EntryVector* self)
    {
        *(void**)self = null;
        *(void**)((byte*)self + 4) = null;
        *(void**)((byte*)self + 8) = null;
        return self;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe std.MappedValue* IdentityMappedValue(std.MappedValue* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Zeroes the three pointer-sized fields.
    /// </summary>
    internal static unsafe std.EntryAllocator* InitAllocator(std.EntryAllocator* self)
    {
        *(void**)self = null;
        *(void**)((byte*)self + 4) = null;
        *(void**)((byte*)self + 8) = null;
        return self;
    }

    internal static unsafe std.ConstTreeIterator* ResetConstIterator(std.ConstTreeIterator* self)
    {
        *(void**)self = null;
        return self;
    }

    /// <summary>
    /// _Plist is not stored. The iterator is nothing more than the node pointer.
    /// </summary>
    internal static unsafe std.TreeIterator2* InitIteratorFromNode(std.TreeIterator2* self, std.TreeNode2* _Pnode, std.TreeHead* _Plist)
    {
        *(std.TreeNode2**)self = _Pnode;
        return self;
    }

    internal static unsafe std.TreeNode2** GetTreeHeadRightSlot(std.TreeHead* self)
    {
        // Address of the slot 8 bytes into the head node, the field FindLowerBoundNode follows to
        // go right.
        return (std.TreeNode2**)(*(byte**)self + 8);
    }

    internal static unsafe std.TreeNode2** GetTreeHeadRoot(std.TreeHead* self)
    {
        // Reads the head node pointer at offset 0 and returns it as the address of that node's
        // first slot, the field FindLowerBoundNode follows to go left.
        return *(std.TreeNode2***)self;
    }

    internal static unsafe std.TreeNode2** GetTreeHeadLeftSlot(std.TreeHead* self)
    {
        // Address of the slot 4 bytes into the head node, where FindLowerBoundNode starts its
        // descent.
        return (std.TreeNode2**)(*(byte**)self + 4);
    }

    /// <summary>
    /// Returns self untouched. _Al is not read, and no state is copied.
    /// </summary>
    internal static unsafe std.NodeAllocator* CopyNodeAllocator(std.NodeAllocator* self, std.NodeAllocator* _Al)
    {
        return self;
    }

    /// <summary>
    /// The node allocator base, tree head, node allocator and key comparer all start at the same
    /// address, so these views are plain pointer casts.
    /// </summary>
    internal static unsafe std.TreeHead* AsTreeHead(std.NodeAllocatorBase* self)
    {
        return (std.TreeHead*)self;
    }

    internal static unsafe std.TreeHead* AsTreeHeadAlias(std.NodeAllocatorBase* self)
    {
        return (std.TreeHead*)self;
    }

    internal static unsafe std.NodeAllocator* AsNodeAllocator(std.NodeAllocatorBase* self)
    {
        return (std.NodeAllocator*)self;
    }

    internal static unsafe std.KeyComparer* AsKeyComparer(std.NodeAllocatorBase* self)
    {
        return (std.KeyComparer*)self;
    }

    internal static unsafe void DestroyTreeNodes(std.NodeAllocatorBase* self)
    {
        // Frees only the node held at offset 0, the head, through DeallocateTreeNode. No other
        // node is visited here.
        DeallocateTreeNode((std.NodeAllocator*)self, *(std.TreeNode2**)self);
    }

    internal static unsafe Json.Value.CZString* GetNodeKey(std.TreeMap* self, std.TreeNode2* _Pnode)
    {
        // The key is the first member of the payload at offset 16. The map pointer is not used.
        return (Json.Value.CZString*)((byte*)_Pnode + 16);
    }

    internal static unsafe std.MapNodeWrapper* EmplaceMapNode(std.TreeMap* self, std.MapNodeWrapper* result, Json.Value.CZString* _Keyval)
    {
        // Delegates to EmplaceMapNodeCore, which fills result.
        EmplaceMapNodeCore(self, result, _Keyval);
        return result;
    }

    /// <summary>
    /// Performs the same three steps as InitValueMap. _Parg is not stored, and key comparisons in
    /// this file call CZStringLess directly.
    /// </summary>
    internal static unsafe std.TreeMap* InitTreeMap(std.TreeMap* self, std.KeyComparer* _Parg)
    {
        *(void**)self = null;
        *(int*)((byte*)self + 4) = 0;
        *(std.TreeNode2**)self = BuyHeadNode((std.NodeAllocatorBase*)self);
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SegmentIteratorsEqual(std.SegmentIterator* self, std.SegmentIterator* _Right)
    {
        // Equal when both cursors hold the same element pointer.
        return *(void**)self == *(void**)_Right;
    }

    /// <summary>
    /// Only the element pointer is stored. _Pvector is ignored.
    /// </summary>
    internal static unsafe std.SegmentIterator* SetSegmentCursor(std.SegmentIterator* self, Json.PathArgument* _Parg, std._Container_base0* _Pvector)
    {
        *(Json.PathArgument**)self = _Parg;
        return self;
    }

    /// <summary>
    /// Address of the last field at offset 4.
    /// </summary>
    internal static unsafe Json.PathArgument** GetVectorEndSlot(std.PathArgumentVector* self)
    {
        return (Json.PathArgument**)((byte*)self + 4);
    }

    internal static unsafe Json.PathArgument** GetVectorEndSlotAlt(std.PathArgumentVector* self)
    {
        return (Json.PathArgument**)((byte*)self + 4);
    }

    internal static unsafe Json.PathArgument** GetVectorBeginSlot(std.PathArgumentVector* self)
    {
        // Address of the begin field at offset 0.
        return (Json.PathArgument**)self;
    }

    /// <summary>
    /// The vector and its base views share one address.
    /// </summary>
    internal static unsafe std.VectorBase2* AsVectorBase(std.PathArgumentVector* self)
    {
        return (std.VectorBase2*)self;
    }

    internal static unsafe std.DequeBase* AsVectorStorage(std.PathArgumentVector* self)
    {
        return (std.DequeBase*)self;
    }

    /// <summary>
    /// Zeroes begin, last and end-of-storage, giving a vector with no buffer.
    /// </summary>
    internal static unsafe std.PathArgumentVector* InitPathVector(std.PathArgumentVector* self)
    {
        *(void**)self = null;
        *(void**)((byte*)self + 4) = null;
        *(void**)((byte*)self + 8) = null;
        return self;
    }

    internal static unsafe void AssignPointerIterator(std.PointerIterator* self, std.PointerIterator* _Right)
    {
    }

    internal static unsafe std.PointerIterator* AdvancePointerIterator(std.PointerIterator* self)
    {
        *(byte**)self = *(byte**)self + 4;
        return self;
    }

    internal static unsafe std.PointerIterator* SetPointerIteratorTarget(std.PointerIterator* self, Json.PathArgument** _Parg, std._Container_base0* _Pvector)
    {
        *(Json.PathArgument***)self = _Parg;
        return self;
    }

    internal static unsafe Json.PathArgument*** GetNestedVectorEndSlot(std.NestedVector* self)
    {
        // Address of the nested vector's last field at offset 4.
        return (Json.PathArgument***)((byte*)self + 4);
    }

    internal static unsafe Json.PathArgument*** GetNestedVectorEndSlotAlt(std.NestedVector* self)
    {
        return (Json.PathArgument***)((byte*)self + 4);
    }

    internal static unsafe Json.PathArgument*** GetNestedVectorBeginSlot(std.NestedVector* self)
    {
        // Address of the nested vector's begin field at offset 0.
        return (Json.PathArgument***)self;
    }

    internal static unsafe std.VectorStorage* AsNestedVectorBase(std.NestedVector* self)
    {
        return (std.VectorStorage*)self;
    }

    internal static unsafe std.PointerAllocator* AsNestedVectorStorage(std.NestedVector* self)
    {
        return (std.PointerAllocator*)self;
    }

    /// <summary>
    /// Zeroes all three pointer fields of the nested vector.
    /// </summary>
    internal static unsafe std.NestedVector* InitNestedVector(std.NestedVector* self)
    {
        *(void**)self = null;
        *(void**)((byte*)self + 4) = null;
        *(void**)((byte*)self + 8) = null;
        return self;
    }

    internal static unsafe void AppendDequeRange(std.PathArgumentDeque* self, Json.PathArgument* first, Json.PathArgument* last)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDequeEmpty(std.PathArgumentDeque* self)
    {
        int result;
        if (*(void**)((byte*)self + 8) == *(void**)((byte*)self + 4))
        {
            result = 0;
        }
        else
        {
            result = 1;
        }

        return result != 0;
    }

    internal static unsafe void AppendPointerRange(std.PathArgumentPointerVector* self, Json.PathArgument** first, Json.PathArgument** last)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPointerVectorEmpty(std.PathArgumentPointerVector* self)
    {
        int result;
        if (*(void**)((byte*)self + 8) == *(void**)((byte*)self + 4))
        {
            result = 0;
        }
        else
        {
            result = 1;
        }

        return result != 0;
    }

    internal static unsafe uint GetPointerVectorSize(std.PathArgumentPointerVector* self)
    {
        // Counts 4-byte slots between begin and offset 8 (end-of-storage). This is the same
        // capacity figure ReservePointerVector compares against, not the used count at offset 4
        // that GetPointerVectorCount reports.
        return (uint)((*(byte**)((byte*)self + 8) - *(byte**)self) >> 2);
    }

    internal static unsafe uint GetPointerVectorMaxSize(std.PathArgumentPointerVector* self)
    {
        // The largest pointer count whose byte size fits in 32 bits, matching the limit in
        // ReservePointerVector and AllocatePointerArray.
        return 1073741823U;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareKeys(std.KeyComparer* self, Json.Value.CZString* _Left, Json.Value.CZString* _Right)
    {
        // self is ignored. The ordering comes entirely from CZStringLess.
        return CZStringLess(_Left, _Right);
    }

    internal static unsafe void AppendEntryRange(std.EntryVector* self, std.NativeNarrowString* first, std.NativeNarrowString* last)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEntryVectorEmpty(std.EntryVector* self)
    {
        int result;
        if (*(void**)((byte*)self + 8) == *(void**)((byte*)self + 4))
        {
            result = 0;
        }
        else
        {
            result = 1;
        }

        return result != 0;
    }

    internal static unsafe uint GetEntryVectorMaxSize(std.EntryVector* self)
    {
        // Matches the 24-byte entry limit used by ReserveEntryVector and AllocateEntryArray.
        return 178956970U;
    }

    /// <summary>
    /// Transfers the buffer the same way MoveEntryVector does. The tag is unused and nothing is
    /// returned.
    /// </summary>
    internal static unsafe void MoveEntryVectorWithTag(std.EntryVector* self, std.EntryVector* _Right, std.AllocatorTag tag)
    {
        *(void**)self = *(void**)_Right;
        *(void**)((byte*)self + 4) = *(void**)((byte*)_Right + 4);
        *(void**)((byte*)self + 8) = *(void**)((byte*)_Right + 8);
        *(void**)_Right = null;
        *(void**)((byte*)_Right + 4) = null;
        *(void**)((byte*)_Right + 8) = null;
    }

    internal static unsafe uint GetEntryAllocatorMaxSize(std.EntryAllocatorBase* allocator)
    {
        // Same 24-byte limit, independent of the allocator passed.
        return 178956970U;
    }

    internal static unsafe std.EntryAllocatorBase* AsEntryAllocator(std.EntryAllocator* self)
    {
        return (std.EntryAllocatorBase*)self;
    }

    internal static unsafe void AssignAllocator(std.EntryAllocator* self, std.EntryAllocator* _Right)
    {
    }

    /// <summary>
    /// Node vector base, node base, tree head and allocator views all alias one address.
    /// </summary>
    internal static unsafe std.NodeBase* AsNodeVectorBase(std.NodeVectorBase* self)
    {
        return (std.NodeBase*)self;
    }

    internal static unsafe std.NodeBase* AsNodeVectorBaseAlt(std.NodeVectorBase* self)
    {
        return (std.NodeBase*)self;
    }

    internal static unsafe std.KeyComparer* AsNodeVectorStorage(std.NodeVectorBase* self)
    {
        return (std.KeyComparer*)self;
    }

    internal static unsafe std.TreeHead* AsTreeHeadFromNodeBase(std.NodeBase* self)
    {
        return (std.TreeHead*)self;
    }

    internal static unsafe std.TreeHead* AsTreeHeadFromNodeBaseAlt(std.NodeBase* self)
    {
        return (std.TreeHead*)self;
    }

    internal static unsafe std.NodeAllocator* AsNodeAllocatorFromBase(std.NodeBase* self)
    {
        return (std.NodeAllocator*)self;
    }

    internal static unsafe std.TreeNodeBase* ResetTreeNodeBase(std.TreeNodeBase* self)
    {
        *(void**)self = null;
        return self;
    }

    /// <summary>
    /// Const counterpart of InitIteratorFromNode. _Plist is likewise not stored.
    /// </summary>
    internal static unsafe std.ConstTreeIterator* InitConstIteratorFromNode(std.ConstTreeIterator* self, std.TreeNode2* _Pnode, std.TreeHead* _Plist)
    {
        *(std.TreeNode2**)self = _Pnode;
        return self;
    }

    internal static unsafe std.NodeAllocator* AsNodeAllocatorAlt(std.NodeAllocatorBase* self)
    {
        return (std.NodeAllocator*)self;
    }

    internal static unsafe void DestroyTreeNode(std.NodeAllocatorBase* self, std.TreeNode2* _Pnode)
    {
        // Frees just the given node through DeallocateTreeNode.
        DeallocateTreeNode((std.NodeAllocator*)self, _Pnode);
    }

    /// <summary>
    /// Same sequence as InitTreeMap: null the head, zero the count, then buy the head node. _Parg
    /// is unused.
    /// </summary>
    internal static unsafe std.NodeAllocatorBase* InitNodeAllocator(std.NodeAllocatorBase* self, std.KeyComparer* _Parg)
    {
        *(void**)self = null;
        *(int*)((byte*)self + 4) = 0;
        *(std.TreeNode2**)self = BuyHeadNode(self);
        return self;
    }

    internal static unsafe Json.Value.CZString* CastToKeyValue(std.TreeMap* self, std.MappedValue* _Val)
    {
        // The key sits at offset 0 of the mapped value, so the value pointer doubles as a key
        // pointer.
        return (Json.Value.CZString*)_Val;
    }

    internal static unsafe std.VectorBase2* AsRecordBase(std.RecordBase* self)
    {
        return (std.VectorBase2*)self;
    }

    internal static unsafe std.DequeBase* AsRecordStorage(std.RecordBase* self)
    {
        return (std.DequeBase*)self;
    }

    internal static unsafe void AssignSegmentIterator(std.SegmentIterator* self, std.SegmentIterator* _Right)
    {
    }

    internal static unsafe Json.PathArgument** GetVectorCapacitySlot(std.PathArgumentVector* self)
    {
        // Address of the end-of-storage field at offset 8.
        return (Json.PathArgument**)((byte*)self + 8);
    }

    internal static unsafe Json.PathArgument** GetVectorCapacitySlotAlt(std.PathArgumentVector* self)
    {
        return (Json.PathArgument**)((byte*)self + 8);
    }

    internal static unsafe Json.PathArgument** AsVectorSlots(std.PathArgumentVector* self)
    {
        // Treats the vector header as its begin slot.
        return (Json.PathArgument**)self;
    }

    internal static unsafe std.VectorBase2* AsVectorStorageAlt(std.PathArgumentVector* self)
    {
        return (std.VectorBase2*)self;
    }

    internal static unsafe void ReleaseVectorSlots(std.PathArgumentVector* self)
    {
    }

    internal static unsafe std.VectorStorage* AsStorageBase(std.StorageBase* self)
    {
        return (std.VectorStorage*)self;
    }

    internal static unsafe std.PointerAllocator* AsStorageAlt(std.StorageBase* self)
    {
        return (std.PointerAllocator*)self;
    }

    internal static unsafe uint GetMaxPointerCount(std.PointerAllocator* allocator)
    {
        return 1073741823U;
    }

    internal static unsafe Json.PathArgument*** GetNestedVectorCapacitySlot(std.NestedVector* self)
    {
        // Address of the nested vector's end-of-storage field at offset 8.
        return (Json.PathArgument***)((byte*)self + 8);
    }

    internal static unsafe Json.PathArgument*** GetNestedVectorCapacitySlotAlt(std.NestedVector* self)
    {
        return (Json.PathArgument***)((byte*)self + 8);
    }

    internal static unsafe Json.PathArgument*** AsNestedVectorSlots(std.NestedVector* self)
    {
        return (Json.PathArgument***)self;
    }

    internal static unsafe std.VectorStorage* AsNestedVectorStorageAlt(std.NestedVector* self)
    {
        return (std.VectorStorage*)self;
    }

    internal static unsafe std.PointerAllocator* AsNestedVectorBaseAlt(std.NestedVector* self)
    {
        return (std.PointerAllocator*)self;
    }

    internal static unsafe void ReleaseNestedVectorSlots(std.NestedVector* self)
    {
    }

    internal static unsafe uint GetDequeSegmentCount(std.PathArgumentDeque* self)
    {
        // Capacity in 32-byte elements: (end-of-storage - begin) >> 5. A 320-byte buffer gives 10.
        return (uint)((*(byte**)((byte*)self + 8) - *(byte**)self) >> 5);
    }

    internal static unsafe void ClearPointerRange(std.PathArgumentPointerVector* self, Json.PathArgument** _First, Json.PathArgument** _Last)
    {
    }

    internal static unsafe void MovePointerRange(std.PathArgumentPointerVector* self, Json.PathArgument** _First, Json.PathArgument** _Last, Json.PathArgument** _Dest)
    {
        // Passes the vector itself as the allocator argument. The move itself is a byte copy in
        // MovePointerElements.
        MovePointerElements(_First, _Last, _Dest, (std.PointerAllocator*)self);
    }

    internal static unsafe uint GetPointerVectorCount(std.PathArgumentPointerVector* self)
    {
        // Used count: (last - begin) / 4.
        return (uint)((*(byte**)((byte*)self + 4) - *(byte**)self) >> 2);
    }

    internal static unsafe Json.PathArgument** AllocatePointerArray(std.PointerAllocator* self, uint _Count)
    {
        // For counts above the limit the shift wraps, so the check below replaces the result with
        // uint.MaxValue instead of requesting a wrapped, too-small size.
        uint bytes = _Count << 2;
        if (_Count > 1073741823U)
        {
            bytes = uint.MaxValue;
        }

        void* block;
        // Blocks of 4096 bytes or more go to AllocateAligned, smaller nonzero blocks to @new, and
        // zero yields null without allocating. For example, 1000 pointers is 4000 bytes through
        // @new, while 1024 pointers is 4096 bytes through AllocateAligned.
        if (bytes >= 4096U)
        {
            block = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            block = @new(bytes);
        }
        else
        {
            block = null;
        }

        return (Json.PathArgument**)block;
    }

    internal static unsafe void MoveEntryRange(std.EntryVector* self, std.NativeNarrowString* _First, std.NativeNarrowString* _Last, std.NativeNarrowString* _Dest)
    {
        // Casts self to the entry allocator base and leaves the work to MoveNarrowStrings.
        MoveNarrowStrings(_First, _Last, _Dest, (std.EntryAllocatorBase*)self);
    }

    internal static unsafe std.NativeNarrowString* AllocateEntryArray(std.EntryAllocatorBase* self, uint _Count)
    {
        // A count of 178956971 would wrap to 8 bytes, which is why counts above the limit are
        // clamped to uint.MaxValue below.
        uint bytes = _Count * 24U;
        if (_Count > 178956970U)
        {
            bytes = uint.MaxValue;
        }

        void* block;
        // Uses the same size tiers as AllocatePointerArray: 4096 bytes or more aligned, nonzero
        // through @new, zero as null.
        if (bytes >= 4096U)
        {
            block = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            block = @new(bytes);
        }
        else
        {
            block = null;
        }

        return (std.NativeNarrowString*)block;
    }

    internal static unsafe std.EntryAllocatorBase* AsEntryAllocatorHolder(std.EntryAllocatorHolder* self)
    {
        return (std.EntryAllocatorBase*)self;
    }

    internal static unsafe std.NodeAllocator* AsNodeAllocatorAltBase(std.NodeBase* self)
    {
        return (std.NodeAllocator*)self;
    }

    internal static unsafe std.TreeNodeBase* InitTreeNodeBase(std.TreeNodeBase* self, std.TreeNode2* _Pnode, std.TreeHead* _Plist)
    {
        *(std.TreeNode2**)self = _Pnode;
        return self;
    }

    /// <summary>
    /// Stores a fresh head node without touching the count field.
    /// </summary>
    internal static unsafe void InitTreeNodeAllocator(std.NodeAllocatorBase* self)
    {
        *(std.TreeNode2**)self = BuyHeadNode(self);
    }

    internal static unsafe std.VectorBase2* AsRecordBaseAlt(std.RecordBase* self)
    {
        return (std.VectorBase2*)self;
    }

    internal static unsafe std.VectorStorage* AsStorageBaseAlt(std.StorageBase* self)
    {
        return (std.VectorStorage*)self;
    }

    internal static unsafe std.PointerAllocator* AsStorageAltView(std.StorageBase* self)
    {
        return (std.PointerAllocator*)self;
    }

    internal static unsafe void MovePointerRangeTagged(std.PathArgumentPointerVector* self, Json.PathArgument** _First, Json.PathArgument** _Last, Json.PathArgument** _Dest, std.AllocatorTag tag)
    {
        MovePointerElements(_First, _Last, _Dest, (std.PointerAllocator*)self);
    }

    internal static unsafe void MoveEntryRangeTagged(std.EntryVector* self, std.NativeNarrowString* _First, std.NativeNarrowString* _Last, std.NativeNarrowString* _Dest, std.AllocatorTag tag)
    {
        MoveNarrowStrings(_First, _Last, _Dest, (std.EntryAllocatorBase*)self);
    }

    internal static unsafe std.TreeNode2* AllocateTreeNodes(std.NodeAllocator* self, uint _Count)
    {
        // Tree nodes are 48 bytes. 89478485 × 48 = 4294967280 is the last size that fits, and
        // 89478486 would wrap to 32 bytes.
        uint bytes = _Count * 48U;
        if (_Count > 89478485U)
        {
            bytes = uint.MaxValue;
        }

        void* block;
        // Uses the same size tiers as the other allocators: 2 nodes is 96 bytes through @new, and
        // 86 nodes is 4128 bytes through AllocateAligned.
        if (bytes >= 4096U)
        {
            block = AllocateAligned(bytes);
        }
        else if (bytes != 0U)
        {
            block = @new(bytes);
        }
        else
        {
            block = null;
        }

        return (std.TreeNode2*)block;
    }

    internal static unsafe void SwapInts(int* _Left, int* _Right)
    {
        // Three-step swap through a temporary. The two pointers may refer to the same int.
        int _Tmp = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp;
    }

    internal static unsafe void SwapBytePointers(sbyte** _Left, sbyte** _Right)
    {
        sbyte* _Tmp = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp;
    }

    internal static unsafe void SwapUints(uint* _Left, uint* _Right)
    {
        uint _Tmp = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp;
    }

    internal static unsafe uint* MaxUintPointer2(uint* _Left, uint* _Right)
    {
        uint* v;
        if (*_Right >= *_Left)
        {
            v = _Left;
        }
        else
        {
            v = _Right;
        }

        return v;
    }

    internal static unsafe void SwapCommentInfoPointers(Json.Value.CommentInfo** _Left, Json.Value.CommentInfo** _Right)
    {
        Json.Value.CommentInfo* _Tmp = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp;
    }

    /// <summary>
    /// Both bounds are inclusive, with min and max converted to double. NaN fails both comparisons
    /// and yields false. 2147483647.5 against int.MaxValue also yields false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInRangeInt(double value, int min, int max)
    {
        int v;
        if (value >= min && value <= max)
        {
            v = 1;
        }
        else
        {
            v = 0;
        }

        return v != 0;
    }

    /// <summary>
    /// Same inclusive test with an unsigned upper bound converted to double.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInRangeUint(double value, int min, uint max)
    {
        int v;
        if (value >= min && value <= max)
        {
            v = 1;
        }
        else
        {
            v = 0;
        }

        return v != 0;
    }

    /// <summary>
    /// Same inclusive test with 64-bit signed bounds.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInRangeLong(double value, long min, long max)
    {
        int v;
        if (value >= min && value <= max)
        {
            v = 1;
        }
        else
        {
            v = 0;
        }

        return v != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInRangeUlong(double value, int min, ulong max)
    {
        int v;
        if (value >= min && value <= max)
        {
            v = 1;
        }
        else
        {
            v = 0;
        }

        return v != 0;
    }

    internal static unsafe std.TreeIterator2* InsertMapAtPosition(std.TreeMap* self, std.TreeIterator2* result, std.TreeIterator2 _Where)
    {
        // Mutable and const tree iterators share the one-pointer layout, so the bytes are
        // reinterpreted rather than converted.
        std.ConstTreeIterator _Where2 = *(std.ConstTreeIterator*)&_Where;
        InsertMapAtConstPosition(self, result, _Where2);
        return result;
    }

    internal static unsafe std.TreeIterator2* EmplaceMapAtPosition(std.ValueMap* self, std.TreeIterator2* result, std.ConstTreeIterator _Where, std.MappedValue* _Val)
    {
        std.ConstTreeIterator _Where2 = _Where;
        // BuyMapNode builds a node holding _Val. InsertMapNodeAt then receives the copy stored at
        // node+16 together with the node, and links it near the _Where hint.
        std.TreeNode2* node = BuyMapNode((std.NodeAllocatorBase*)self, _Val);
        std.MappedValue* val = (std.MappedValue*)((byte*)node + 16);
        InsertMapNodeAt((std.TreeMap*)self, result, _Where2, val, node);
        return result;
    }

    internal static unsafe Json.Value* IdentityValue(Json.Value* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Lower-bound search: returns the first node whose key is not less than _Keyval, or the head
    /// when there is none. In a tree with root 5, left child 3 and right child 8, searching for 6
    /// goes right from 5, finds 8 not less and records it, goes left into a nil node, and returns
    /// 8.
    /// </summary>
    internal static unsafe std.TreeNode2* FindLowerBoundNode(std.TreeMap* self, Json.Value.CZString* _Keyval)
    {
        // The head is the starting answer, so a descent that never turns left returns the head.
        std.TreeNode2* bound = *(std.TreeNode2**)self;
        std.TreeNode2* node = *(std.TreeNode2**)((byte*)bound + 4);
        // A nonzero byte at offset 13 marks a nil sentinel and ends the descent.
        while (*((sbyte*)node + 13) == 0)
        {
            if (CZStringLess((Json.Value.CZString*)((byte*)node + 16), _Keyval))
            {
                // The node's key is smaller, so the answer lies in the subtree at offset 8.
                node = *(std.TreeNode2**)((byte*)node + 8);
            }
            else
            {
                // This node qualifies. Record it, then look for a smaller qualifying key through
                // the subtree at offset 0.
                bound = node;
                node = *(std.TreeNode2**)node;
            }
        }

        return bound;
    }

    internal static unsafe std.TreeHead* IdentityTreeHead(std.TreeHead* _Val)
    {
        return _Val;
    }

    internal static unsafe std.VectorBase2* IdentityVectorBase(std.VectorBase2* _Val)
    {
        return _Val;
    }

    internal static unsafe Json.PathArgument* IdentityPathArgument(Json.PathArgument* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Json.PathArgument* IdentityPathArgumentAlt(Json.PathArgument* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Json.PathArgument* IdentityPathArgumentPtr(Json.PathArgument* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe Json.PathArgument* IdentityPathArgumentRef(Json.PathArgument* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.VectorStorage* IdentityStorage(std.VectorStorage* _Val)
    {
        return _Val;
    }

    internal static unsafe Json.PathArgument** IdentityPathArgumentSlot(Json.PathArgument** _Arg)
    {
        return _Arg;
    }

    internal static unsafe Json.PathArgument** IdentityPathArgumentSlotAlt(Json.PathArgument** _Arg)
    {
        return _Arg;
    }

    internal static unsafe Json.PathArgument** IdentityPathArgumentSlotPtr(Json.PathArgument** _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Copies the pointer value into the slot. No PathArgument is copied.
    /// </summary>
    internal static unsafe void AssignPathSlot(std.PointerAllocator* allocator, Json.PathArgument** _Ptr, Json.PathArgument** value)
    {
        *_Ptr = *value;
    }

    internal static unsafe std.MapEntryRef* EmplaceMapEntry(std.ValueMap* self, std.MapEntryRef* result, Json.Value.CZString* _Keyval)
    {
        // TryEmplaceMapEntry fills result.
        TryEmplaceMapEntry(self, result, _Keyval);
        return result;
    }

    internal static unsafe void ConstructEntry(std.EntryAllocatorBase* allocator, std.NativeNarrowString* _Ptr, std.NativeNarrowString* value)
    {
        // The allocator argument is unused. Construction happens at _Ptr.
        ConstructNarrowString(_Ptr, value);
    }

    internal static unsafe std.EntryAllocatorBase* IdentityEntryAllocator(std.EntryAllocatorBase* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// _Al is not read. The three fields are zeroed exactly as in InitAllocator.
    /// </summary>
    internal static unsafe std.EntryAllocator* InitAllocatorWith(std.EntryAllocator* self, std.EntryAllocatorBase* _Al)
    {
        *(void**)self = null;
        *(void**)((byte*)self + 4) = null;
        *(void**)((byte*)self + 8) = null;
        return self;
    }

    internal static unsafe std.EntryVector* IdentityEntryVector(std.EntryVector* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.MappedValue* IdentityMappedValueAlt(std.MappedValue* _Val)
    {
        return _Val;
    }

    internal static unsafe std.EntryAllocatorHolder* InitEntryAllocatorHolder(std.EntryAllocatorHolder* self, std._Zero_then_variadic_args_t tag)
    {
        *(void**)self = null;
        *(void**)((byte*)self + 4) = null;
        *(void**)((byte*)self + 8) = null;
        return self;
    }

    internal static unsafe void DeallocateTreeNode(std.NodeAllocator* _Al, std.TreeNode2* _Ptr)
    {
        // The size passed is 48, one node, matching the stride AllocateTreeNodes uses.
        delete(_Ptr, 48U);
    }

    internal static unsafe std.RecordBase* InitRecordBase(std.RecordBase* self, std._Zero_then_variadic_args_t tag)
    {
        *(void**)self = null;
        *(void**)((byte*)self + 4) = null;
        *(void**)((byte*)self + 8) = null;
        return self;
    }

    internal static unsafe std.StorageBase* InitStorageBase(std.StorageBase* self, std._Zero_then_variadic_args_t tag)
    {
        *(void**)self = null;
        *(void**)((byte*)self + 4) = null;
        *(void**)((byte*)self + 8) = null;
        return self;
    }

    /// <summary>
    /// Unlike InitTreeMap, no head node is bought here. The head stays null, the count stays zero,
    /// and the tag and argument parameters are unused.
    /// </summary>
    internal static unsafe std.NodeVectorBase* InitNodeVectorBase(std.NodeVectorBase* self, std._One_then_variadic_args_t tag, std.KeyComparer* _Val1, std._Zero_then_variadic_args_t* _Val2)
    {
        *(void**)self = null;
        *(int*)((byte*)self + 4) = 0;
        return self;
    }

    internal static unsafe Json.Value.CZString* CastToCZString(std.MappedValue* _Val)
    {
        return (Json.Value.CZString*)_Val;
    }

    internal static unsafe void DeallocatePointerRange(Json.PathArgument** _First, Json.PathArgument** _Last, std.PointerAllocator* _Al)
    {
    }

    internal static uint GetEntryAllocationBytes(uint _Count)
    {
        // Applies the same clamp as AllocateEntryArray without allocating. For example, 2 gives
        // 48, and 178956971 gives uint.MaxValue instead of the wrapped value 8.
        uint bytes = _Count * 24U;
        uint result;
        if (_Count <= 178956970U)
        {
            result = bytes;
        }
        else
        {
            result = uint.MaxValue;
        }

        return result;
    }

    internal static unsafe Json.PathArgument** MovePointerElements(Json.PathArgument** _First, Json.PathArgument** _Last, Json.PathArgument** _Dest, std.PointerAllocator* _Al)
    {
        // The byte distance between the two slot pointers. For 3 pointers this is 12.
        uint num = (uint)((byte*)_Last - (byte*)_First);
        // memmove handles overlapping ranges, so elements can be shifted within the same buffer.
        memmove(_Dest, _First, num);
        // Returns one past the last written slot, for example _Dest + 12 bytes after moving 3
        // pointers.
        return (Json.PathArgument**)((byte*)_Dest + num);
    }

    internal static unsafe int GetNestedVectorDistance(Json.PathArgument*** _First, Json.PathArgument*** _Last)
    {
        // Dereferences both arguments and divides the byte distance by 4. The result is signed and
        // negative if _Last's pointer precedes _First's.
        return (int)((*(byte**)_Last - *(byte**)_First) >> 2);
    }

    internal static unsafe int GetEntryDistance(std.NativeNarrowString** _First, std.NativeNarrowString** _Last)
    {
        // Byte distance divided by the 24-byte entry size. For example, 72 bytes gives 3.
        return (int)((*(byte**)_Last - *(byte**)_First) / 24);
    }

    internal static unsafe std.TreeNode2** IdentityTreeNodeSlot(std.TreeNode2** _Val)
    {
        return _Val;
    }

    internal static unsafe void AssignTreeNodeSlot(std.NodeAllocator* allocator, std.TreeNode2** _Ptr, std.TreeNode2** value)
    {
        *_Ptr = *value;
    }

    internal static uint GetTreeNodeAllocationBytes(uint _Count)
    {
        // Node counterpart of GetEntryAllocationBytes: 48 bytes per node, clamped to uint.MaxValue
        // above 89478485.
        uint bytes = _Count * 48U;
        uint result;
        if (_Count <= 89478485U)
        {
            result = bytes;
        }
        else
        {
            result = uint.MaxValue;
        }

        return result;
    }

    internal static unsafe std.HeVector* InitHeVector(std.HeVector* self)
    {
        *(void**)self = null;
        *(void**)((byte*)self + 4) = null;
        *(void**)((byte*)self + 8) = null;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareMapKeys(std.TreeMap* self, Json.Value.CZString* _Left, Json.Value.CZString* _Right)
    {
        // The map pointer is ignored. CZStringLess decides the order.
        return CZStringLess(_Left, _Right);
    }

    internal static unsafe std.KeyComparer* IdentityKeyComparer(std.TreeMap* self, std.KeyComparer* result)
    {
        return result;
    }

    internal static unsafe std.ConstTreeIterator* GetMapHeadConst(std.TreeMap* self, std.ConstTreeIterator* result)
    {
        *(void**)result = *(void**)self;
        return result;
    }

    internal static unsafe std.VectorBase2* InitVectorBase(std.VectorBase2* self)
    {
        *(void**)self = null;
        *(void**)((byte*)self + 4) = null;
        *(void**)((byte*)self + 8) = null;
        return self;
    }

    internal static unsafe std.VectorStorage* InitStorage(std.VectorStorage* self)
    {
        *(void**)self = null;
        *(void**)((byte*)self + 4) = null;
        *(void**)((byte*)self + 8) = null;
        return self;
    }

    /// <summary>
    /// Computes the capacity to grow to from the current capacity k in 32-byte elements. When
    /// adding k/2 would pass 134217727, the largest 32-byte count below 2^32 bytes, _Newsize is
    /// returned unchanged. Otherwise the larger of k + k/2 and _Newsize is returned. With k = 10
    /// the candidate is 15, so a request for 12 gets 15 and a request for 20 gets 20.
    /// </summary>
    internal static unsafe uint GetDequeGrowthSize(std.PathArgumentDeque* self, uint _Newsize)
    {
        uint k = (uint)((*(byte**)((byte*)self + 8) - *(byte**)self) >> 5);
        if (k > 134217727U - (k >> 1))
        {
            return _Newsize;
        }

        uint v = k >> 1;
        uint v2 = v + k;
        uint result;
        if (v2 >= _Newsize)
        {
            result = v2;
        }
        else
        {
            result = _Newsize;
        }

        return result;
    }

    internal static unsafe void MoveDequeElements(std.PathArgumentDeque* self, Json.PathArgument* _First, Json.PathArgument* _Last, Json.PathArgument* _Dest)
    {
        // Passes self as the deque base to MovePathArguments, which performs the element moves.
        MovePathArguments(_First, _Last, _Dest, (std.DequeBase*)self);
    }
}
