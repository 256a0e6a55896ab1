using System.Collections.Generic;

/// <summary>
/// A pool of slots that reuses freed ones; each slot starts with a SlabHeader.
/// </summary>
public unsafe class SlabPool<T, THandle> where T : unmanaged where THandle : ISlabHandle<THandle> {
    public readonly Slabs<T> slabs = new Slabs<T>();
    readonly Stack<int> freeSlots = new Stack<int>();

    /// <summary>
    /// The slot comes back cleared, one generation above its last use, so handles to that use no
    /// longer resolve.
    /// </summary>
    public THandle allocate() {
        int index = freeSlots.Count > 0 ? freeSlots.Pop() : slabs.add();
        T* slot = slabs.get(index);
        var header = (SlabHeader*)slot;
        int generation = header->generation + 1;
        *slot = default;
        header->allocated = true;
        header->index = index;
        header->generation = generation;
        return THandle.create(index, generation);
    }

    /// <summary>
    /// Null for the null handle and for a handle to a freed or reused slot.
    /// </summary>
    public T* tryGet(THandle handle) {
        if (handle.index >= slabs.size) {
            return null;
        }
        T* slot = slabs.get(handle.index);
        var header = (SlabHeader*)slot;
        if (!header->allocated || header->generation != handle.generation) {
            return null;
        }
        return slot;
    }

    public T* get(THandle handle) {
        T* slot = tryGet(handle);
        SUtil.ReleaseAssert(slot != null, "handle does not resolve");
        return slot;
    }

    public void free(THandle handle) {
        ((SlabHeader*)get(handle))->allocated = false;
        freeSlots.Push(handle.index);
    }
}
