/*
 * Drives the game scripts outside Unity. It calls SystemHolder's Awake and Update by hand, links a
 * producer, a two-ended pipe and a consumer into a chain, and prints each connection point's
 * computed state. It then fills an Obtainium tooltip with recipe and mod shown and prints each
 * line.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UIElements;

/// <summary>
/// Plays Unity's part, and that of the game's other scripts, for SystemHolder.
/// </summary>
public static class Example {
    static List<ConnectionPointPrototype> points(params ConnectionPointType[] types) {
        var prototypes = new List<ConnectionPointPrototype>();
        foreach (var type in types) {
            // Intermediate points get None because the tests expect addNode to throw for an
            // intermediate point carrying a fluid. Both ends carry Chunks so that they match.
            var fluid = type == ConnectionPointType.IntermediateConnection ? FluidPrototypeId.None : FluidPrototypeId.Chunks;
            prototypes.Add(new ConnectionPointPrototype() { connectionType = type, staticItemType = fluid });
        }
        return prototypes;
    }

    public static unsafe void Main() {
        var holder = new SystemHolder();
        holder.Awake();
        var world = holder.world;

        var producer = NodeLogic.addNode(world, points(ConnectionPointType.Output));
        var pipe = NodeLogic.addNode(world, points(ConnectionPointType.IntermediateConnection, ConnectionPointType.IntermediateConnection));
        var consumer = NodeLogic.addNode(world, points(ConnectionPointType.Input));
        NodeLogic.connect(world, world.get(producer)->getConnectionPoint(0), world.get(pipe)->getConnectionPoint(0));
        NodeLogic.connect(world, world.get(pipe)->getConnectionPoint(1), world.get(consumer)->getConnectionPoint(0));
        // Both links exist before this call, so the one recompute sees the whole chain.
        holder.Update();

        foreach (var (name, node) in new[] { ("producer", producer), ("pipe", pipe), ("consumer", consumer) }) {
            for (int i = 0; i < world.get(node)->connectionPointCount; i++) {
                var point = world.get(world.get(node)->getConnectionPoint(i));
                // For such a chain the tests expect every point satisfied, consuming and holding
                // Chunks, with distances 0 to 3 from the producer's output to the consumer's
                // input.
                Console.WriteLine($"{name} point {i}: satisfied {point->satisfied}, consuming {point->consuming}, {point->currentItemType}, distance {point->distanceFromProducer}");
            }
        }
        Console.WriteLine();

        var tooltip = new TooltipElement();
        InventoryItemPrototypes.instance.addItemTooltip(tooltip, InventoryItemPrototypeId.Obtainium, includeRecipe: true, includeMod: true);
        foreach (var label in tooltip.Children()) {
            Console.WriteLine(((Label)label).text);
        }
    }
}
