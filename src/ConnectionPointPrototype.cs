/// <summary>
/// Describes one point to create: pipe size, connection kind, fluid type.
/// </summary>
public class ConnectionPointPrototype {
    public PipeType pipeType;
    public ConnectionPointType connectionType;
    public FluidPrototypeId staticItemType;
}
