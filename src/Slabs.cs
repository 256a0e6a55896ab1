using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Slots kept in fixed-size slabs of unmanaged memory, so a slot's pointer stays valid while more
/// slots are added.
/// </summary>
public unsafe class Slabs<T> where T : unmanaged {
    const int slotsPerSlab = 64;
    readonly List<IntPtr> slabs = new List<IntPtr>();
    public int size;

    ~Slabs() {
        foreach (var slab in slabs) {
            NativeMemory.Free((void*)slab);
        }
    }

    public T* get(int index) {
        return (T*)slabs[index / slotsPerSlab] + index % slotsPerSlab;
    }

    public int add() {
        if (size % slotsPerSlab == 0) {
            slabs.Add((IntPtr)NativeMemory.AllocZeroed(slotsPerSlab, (nuint)sizeof(T)));
        }
        return size++;
    }
}
