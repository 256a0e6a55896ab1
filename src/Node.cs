/// <summary>
/// A pool-held node with up to eight connection points. Each point is kept as a handle's index and
/// generation in two fixed arrays, so the struct stays unmanaged for the pool. addConnectionPoint
/// appends and asserts once eight are held. getConnectionPoint expects i below
/// connectionPointCount. isIntermediateNode reports false for a node with no points.
/// </summary>
public unsafe struct Node {
    public const int MAX_CONNECTION_POINTS = 8;

    public SlabHeader slabHeader;
    public bool satisfied;
    public bool bucketFilling;
    public bool bucketDraining;
    public int connectionPointCount;
    fixed int connectionPointIndices[MAX_CONNECTION_POINTS];
    fixed int connectionPointGenerations[MAX_CONNECTION_POINTS];

    public void addConnectionPoint(ConnectionPointHandle handle) {
        SUtil.ReleaseAssert(connectionPointCount < MAX_CONNECTION_POINTS, "too many connection points");
        connectionPointIndices[connectionPointCount] = handle.index;
        connectionPointGenerations[connectionPointCount] = handle.generation;
        connectionPointCount++;
    }

    public ConnectionPointHandle getConnectionPoint(int i) {
        return ConnectionPointHandle.create(connectionPointIndices[i], connectionPointGenerations[i]);
    }

    /// <summary>
    /// addNode keeps a node's points all of one kind, so the first point tells.
    /// </summary>
    public bool isIntermediateNode(World world) {
        return connectionPointCount > 0 && world.get(getConnectionPoint(0))->connectionType == ConnectionPointType.IntermediateConnection;
    }
}
