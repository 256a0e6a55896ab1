/// <summary>
/// Names a connection point's pool slot. The default value is the null handle: allocated slots
/// start at generation 1, so it never resolves.
/// </summary>
public readonly struct ConnectionPointHandle : ISlabHandle<ConnectionPointHandle> {
    public static readonly ConnectionPointHandle Null = default;

    public int index { get; init; }
    public int generation { get; init; }

    public static ConnectionPointHandle create(int index, int generation) {
        return new ConnectionPointHandle() { index = index, generation = generation };
    }
}
