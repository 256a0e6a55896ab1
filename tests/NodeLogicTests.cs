/*
 * Exercises the pipe network. It covers the rules addNode and connect enforce, unlinking and
 * removing nodes, and what updateIfNeeded computes for satisfaction, consumption, fluid and
 * distance along chains and through a converter. Each test builds a fresh World, and
 * SystemHolderTests reuses the two static helpers.
 */
using System;
using System.Collections.Generic;
using Xunit;

public unsafe class NodeLogicTests {
    /// <summary>
    /// Builds one prototype per (type, fluid) pair; the pipe type stays at its default, Small.
    /// </summary>
    public static NodeHandle addNode(World world, params (ConnectionPointType type, FluidPrototypeId fluid)[] points) {
        var prototypes = new List<ConnectionPointPrototype>();
        foreach (var (type, fluid) in points) {
            prototypes.Add(new ConnectionPointPrototype() { connectionType = type, staticItemType = fluid });
        }
        return NodeLogic.addNode(world, prototypes);
    }

    /// <summary>
    /// Resolves point i of a node with get, so it throws if either handle no longer resolves.
    /// </summary>
    public static ConnectionPoint* point(World world, NodeHandle node, int i) {
        return world.get(world.get(node)->getConnectionPoint(i));
    }

    static readonly (ConnectionPointType, FluidPrototypeId) pipePoint = (ConnectionPointType.IntermediateConnection, FluidPrototypeId.None);

    [Fact]
    public void editingANetwork() {
        var world = new World();
        // These are refused: no points, an intermediate point sharing a node with an input or an
        // output, an intermediate point with a fluid, and a default prototype whose type is
        // Reserved0. The converter below shows that inputs and outputs may share a node.
        Assert.Throws<Exception>(() => NodeLogic.addNode(world, new List<ConnectionPointPrototype>()));
        Assert.Throws<Exception>(() => addNode(world, pipePoint, (ConnectionPointType.Input, FluidPrototypeId.Gel)));
        Assert.Throws<Exception>(() => addNode(world, (ConnectionPointType.Output, FluidPrototypeId.Gel), pipePoint));
        Assert.Throws<Exception>(() => addNode(world, (ConnectionPointType.IntermediateConnection, FluidPrototypeId.Gel)));
        Assert.Throws<Exception>(() => NodeLogic.addNode(world, new List<ConnectionPointPrototype>() { new ConnectionPointPrototype() }));

        var producer = addNode(world, (ConnectionPointType.Output, FluidPrototypeId.Gel));
        var pipe = addNode(world, pipePoint, pipePoint);
        var largePipe = NodeLogic.addNode(world, new List<ConnectionPointPrototype>() {
            new ConnectionPointPrototype() { connectionType = ConnectionPointType.IntermediateConnection, pipeType = PipeType.Large },
        });
        var output = world.get(producer)->getConnectionPoint(0);
        var pipeEnd = world.get(pipe)->getConnectionPoint(0);

        // connect takes point pointers here and handles further down, and it links the two points
        // to each other.
        NodeLogic.connect(world, point(world, producer, 0), point(world, pipe, 0));
        Assert.Equal(pipeEnd, world.get(output)->connectedTo);
        Assert.Equal(output, world.get(pipeEnd)->connectedTo);
        // Each of these throws. The first two involve an end that is already linked. The third
        // joins a small pipe end to a large one.
        Assert.Throws<Exception>(() => NodeLogic.connect(world, world.get(pipe)->getConnectionPoint(1), output));
        Assert.Throws<Exception>(() => NodeLogic.connect(world, pipeEnd, world.get(pipe)->getConnectionPoint(1)));
        Assert.Throws<Exception>(() => NodeLogic.connect(world, world.get(pipe)->getConnectionPoint(1), world.get(largePipe)->getConnectionPoint(0)));

        // Disconnecting from one side clears both ends, so neither connectedTo resolves
        // afterwards.
        NodeLogic.disconnect(world, output);
        Assert.True(world.tryGet(world.get(output)->connectedTo) == null);
        Assert.True(world.tryGet(world.get(pipeEnd)->connectedTo) == null);

        NodeLogic.connect(world, output, pipeEnd);
        // Removing a node frees it and its points, and its neighbour's link stops resolving.
        NodeLogic.removeNode(world, pipe);
        Assert.True(world.tryGet(pipe) == null);
        Assert.True(world.tryGet(pipeEnd) == null);
        Assert.True(world.tryGet(world.get(output)->connectedTo) == null);

        // The new node may take a freed slot, but the generation bump keeps the old handle stale,
        // and the cleared slot leaves its one point unlinked.
        var reused = addNode(world, pipePoint);
        Assert.True(world.tryGet(pipe) == null);
        Assert.Equal(1, world.get(reused)->connectionPointCount);
        Assert.True(world.tryGet(point(world, reused, 0)->connectedTo) == null);
    }

    [Fact]
    public void aProducerSuppliesAConsumerThroughAPipe() {
        var world = new World();
        var producer = addNode(world, (ConnectionPointType.Output, FluidPrototypeId.Chunks));
        var pipe = addNode(world, pipePoint, pipePoint);
        var consumer = addNode(world, (ConnectionPointType.Input, FluidPrototypeId.Chunks));
        NodeLogic.connect(world, world.get(producer)->getConnectionPoint(0), world.get(pipe)->getConnectionPoint(0));
        NodeLogic.connect(world, world.get(pipe)->getConnectionPoint(1), world.get(consumer)->getConnectionPoint(0));

        // One update marks every point on the chain, with distance counted from the producer's
        // output, 0, up to the consumer's input, 3. It also yields four directed connections and
        // clears the dirty flag.
        NodeLogic.updateIfNeeded(world);

        var chain = new[] { point(world, producer, 0), point(world, pipe, 0), point(world, pipe, 1), point(world, consumer, 0) };
        for (int i = 0; i < chain.Length; i++) {
            Assert.True(chain[i]->satisfied);
            Assert.True(chain[i]->consuming);
            Assert.Equal(FluidPrototypeId.Chunks, chain[i]->currentItemType);
            Assert.Equal(i, chain[i]->distanceFromProducer);
        }
        Assert.Equal(4, world.directedConnections.Count);
        Assert.False(world.data.dirty);
    }

    [Fact]
    public void supplyAndConsumptionFollowFluidsAndConverters() {
        var world = new World();
        var producer = addNode(world, (ConnectionPointType.Output, FluidPrototypeId.Chunks));
        var gelConsumer = addNode(world, (ConnectionPointType.Input, FluidPrototypeId.Gel));
        NodeLogic.connect(world, point(world, producer, 0), point(world, gelConsumer, 0));
        NodeLogic.updateIfNeeded(world);
        Assert.True(point(world, producer, 0)->satisfied);
        // The producer's output is satisfied but not consuming, because the Gel input cannot take
        // Chunks and stays unsatisfied.
        Assert.False(point(world, producer, 0)->consuming);
        Assert.False(point(world, gelConsumer, 0)->satisfied);

        NodeLogic.disconnect(world, world.get(producer)->getConnectionPoint(0));
        var converter = addNode(world, (ConnectionPointType.Input, FluidPrototypeId.Chunks), (ConnectionPointType.Output, FluidPrototypeId.Gel));
        NodeLogic.connect(world, point(world, producer, 0), point(world, converter, 0));
        NodeLogic.updateIfNeeded(world);
        // The converter's Chunks input is satisfied but does not consume until its Gel output
        // feeds something. The output is satisfied once its node is.
        Assert.True(point(world, converter, 0)->satisfied);
        Assert.False(point(world, converter, 0)->consuming);
        Assert.True(point(world, converter, 1)->satisfied);

        NodeLogic.connect(world, point(world, converter, 1), point(world, gelConsumer, 0));
        NodeLogic.updateIfNeeded(world);
        Assert.True(point(world, gelConsumer, 0)->satisfied);
        // Distance restarts at the converter's output, so the Gel input sits at 1, and consumption
        // propagates back through the converter to the producer.
        Assert.Equal(1, point(world, gelConsumer, 0)->distanceFromProducer);
        Assert.True(point(world, converter, 0)->consuming);
        Assert.True(point(world, producer, 0)->consuming);

        // A direct field change leaves dirty unset, so the update skips it. Setting dirty makes
        // the recompute restore satisfied.
        point(world, gelConsumer, 0)->satisfied = false;
        NodeLogic.updateIfNeeded(world);
        Assert.False(point(world, gelConsumer, 0)->satisfied);
        world.data.dirty = true;
        NodeLogic.updateIfNeeded(world);
        Assert.True(point(world, gelConsumer, 0)->satisfied);
    }
}
