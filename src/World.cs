/*
 * Owns the pipe network's storage: a pool for nodes, a pool for connection points, the shared
 * dirty flag and research state, and three shared lists. get asserts that a handle resolves.
 * tryGet returns null for the null handle or a freed slot. free lets the slot be reused and leaves
 * old handles stale.
 */
using System.Collections.Generic;

public unsafe class World {
    public readonly SlabPool<Node, NodeHandle> nodes = new SlabPool<Node, NodeHandle>();
    public readonly SlabPool<ConnectionPoint, ConnectionPointHandle> connectionPoints = new SlabPool<ConnectionPoint, ConnectionPointHandle>();
    public readonly WorldData data = new WorldData();

    public readonly List<int> scratchIntList1 = new List<int>();
    public readonly List<int> scratchIntList2 = new List<int>();
    /// <summary>
    /// After one update of a producer-pipe-consumer chain, the tests count four entries here for
    /// its two links.
    /// </summary>
    public readonly List<ConnectionPair> directedConnections = new List<ConnectionPair>();

    public Node* get(NodeHandle handle) {
        return nodes.get(handle);
    }

    public Node* tryGet(NodeHandle handle) {
        return nodes.tryGet(handle);
    }

    public void free(NodeHandle handle) {
        nodes.free(handle);
    }

    public ConnectionPoint* get(ConnectionPointHandle handle) {
        return connectionPoints.get(handle);
    }

    public ConnectionPoint* tryGet(ConnectionPointHandle handle) {
        return connectionPoints.tryGet(handle);
    }

    public void free(ConnectionPointHandle handle) {
        connectionPoints.free(handle);
    }
}
