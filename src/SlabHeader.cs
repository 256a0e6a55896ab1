/// <summary>
/// Heads every pool slot: it is the first field of Node and ConnectionPoint, so a pool reaches it
/// by casting the slot's pointer.
/// </summary>
public struct SlabHeader {
    public bool allocated;
    public int index;
    public int generation;
}
