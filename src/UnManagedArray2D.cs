using System.Runtime.InteropServices;

/// <summary>
/// A width x height grid stored row by row outside the garbage collector, so items are reached
/// through stable pointers.
/// </summary>
public unsafe class UnManagedArray2D<T> where T : unmanaged {
    readonly T* items;
    public readonly int width;
    public readonly int height;

    public UnManagedArray2D(int width, int height) {
        this.width = width;
        this.height = height;
        items = (T*)NativeMemory.Alloc((nuint)(width * height), (nuint)sizeof(T));
    }

    ~UnManagedArray2D() {
        NativeMemory.Free(items);
    }

    public void zeroMemory() {
        NativeMemory.Clear(items, (nuint)(width * height * sizeof(T)));
    }

    public T* get(int x, int y) {
        return items + y * width + x;
    }

    public bool isPointValid(int x, int y) {
        return x >= 0 && x < width && y >= 0 && y < height;
    }
}
