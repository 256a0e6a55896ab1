/// <summary>
/// What a pool needs of a handle type: the slot it names, at which generation, and a way to make
/// one.
/// </summary>
public interface ISlabHandle<THandle> where THandle : ISlabHandle<THandle> {
    int index { get; }
    int generation { get; }
    static abstract THandle create(int index, int generation);
}
