/// <summary>
/// Names a node's pool slot. The default value is the null handle: allocated slots start at
/// generation 1, so it never resolves.
/// </summary>
public readonly struct NodeHandle : ISlabHandle<NodeHandle> {
    public int index { get; init; }
    public int generation { get; init; }

    public static NodeHandle create(int index, int generation) {
        return new NodeHandle() { index = index, generation = generation };
    }
}
