/// <summary>
/// One end of a node, held in a pool slot. It records its owner and its index there, its fixed
/// fluid, the point it links to, and the flow state the network update fills in. setStaticItemType
/// marks the world dirty to force a recompute.
/// </summary>
public struct ConnectionPoint {
    public SlabHeader slabHeader;
    public PipeType pipeType;
    public ConnectionPointType connectionType;
    public FluidPrototypeId staticItemType { get; private set; }
    public NodeHandle owner;
    public int indexInOwner;
    public ConnectionPointHandle connectedTo;
    public FluidPrototypeId currentItemType;
    public short distanceFromProducer;
    public bool satisfied;
    public bool consuming;

    public void setStaticItemType(World world, FluidPrototypeId type) {
        staticItemType = type;
        world.data.dirty = true;
    }

    public ConnectionPointHandle getHandleToSelf() {
        return ConnectionPointHandle.create(slabHeader.index, slabHeader.generation);
    }
}
