/*
 * Checks that Awake makes the holder current and creates the world, the item catalogue and a level
 * of levelWidth. Update then computes the network, so a directly linked Sludge producer and
 * consumer end up satisfied and consuming.
 */
using Xunit;

/// <summary>
/// Runs in the same collection as the tooltip tests, so the shared static instances are never set
/// by both at once.
/// </summary>
[Collection("SystemHolder")]
public unsafe class SystemHolderTests {
    [Fact]
    public void awakeStartsTheGameAndUpdateComputesTheNetwork() {
        var holder = new SystemHolder();
        holder.Awake();
        Assert.Same(holder, SystemHolder.instance);
        Assert.NotNull(holder.world);
        Assert.NotNull(InventoryItemPrototypes.instance);
        Assert.Equal(holder.levelWidth, holder.levelGenerator.width);

        var producer = NodeLogicTests.addNode(holder.world, (ConnectionPointType.Output, FluidPrototypeId.Sludge));
        var consumer = NodeLogicTests.addNode(holder.world, (ConnectionPointType.Input, FluidPrototypeId.Sludge));
        NodeLogic.connect(holder.world, NodeLogicTests.point(holder.world, producer, 0), NodeLogicTests.point(holder.world, consumer, 0));
        holder.Update();
        Assert.True(NodeLogicTests.point(holder.world, consumer, 0)->satisfied);
        Assert.True(NodeLogicTests.point(holder.world, producer, 0)->consuming);
    }
}
