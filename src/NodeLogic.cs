/*
 * Maintains a graph of nodes whose connection points link in pairs, and recomputes which points
 * are supplied and which are drawn from. addNode, removeNode, connect and disconnect change the
 * graph held in the world and set its dirty flag. updateIfNeeded does nothing until that flag is
 * set; it then resets every live node, runs a satisfied pass and a consuming pass, each repeated
 * until a sweep changes nothing, and rebuilds the world's directed connection list. A link is
 * stored on both points, each holding the other's handle, and connect and disconnect update both
 * sides together.
 */
using System;
using System.Collections.Generic;

public static class NodeLogic {
    public static int BUCKET_MAX = 6;
    /// <summary>
    /// Creates one connection point per prototype in list order, so indexInOwner matches the
    /// position in the list. A node's points must be all intermediate or all non-intermediate, and
    /// intermediate points may not carry a static item type. These checks run only after the point
    /// has been allocated and attached.
    /// </summary>
    public static unsafe NodeHandle addNode(World world, List<ConnectionPointPrototype> connections) {
        if (connections.Count == 0) {
            throw new Exception("empty node is not allowed");
        }

        NodeHandle nodeHandle = world.nodes.allocate();
        Node* node = world.get(nodeHandle);

        for (int i = 0; i < connections.Count; i++) {
			var connection = connections[i];

			SUtil.ReleaseAssert(connection.connectionType != ConnectionPointType.Reserved0 && connection.connectionType != ConnectionPointType.Reserved1);

			ConnectionPointHandle connectionHandle = world.connectionPoints.allocate();
            ConnectionPoint *connectionPoint = world.get(connectionHandle);
            connectionPoint->pipeType = connection.pipeType;
            connectionPoint->connectionType = connection.connectionType;
            connectionPoint->setStaticItemType(world, connection.staticItemType);

			connectionPoint->owner = nodeHandle;
            connectionPoint->indexInOwner = i;
            node->addConnectionPoint(connectionHandle);

            // Point 0 sets the kind for the whole node. For example, an Input followed by an
            // IntermediateConnection throws on the second point.
            if (connections[0].connectionType == ConnectionPointType.IntermediateConnection &&
                connection.connectionType != ConnectionPointType.IntermediateConnection) {
                throw new Exception("intermediate + non intermediate connections can't be mixed");
            }

            if (connections[0].connectionType != ConnectionPointType.IntermediateConnection &&
               connection.connectionType == ConnectionPointType.IntermediateConnection) {
                throw new Exception("intermediate + non intermediate connections can't be mixed");
            }

            if (connection.connectionType == ConnectionPointType.IntermediateConnection && connection.staticItemType != FluidPrototypeId.None) {
                throw new Exception("intermediate connections are not allowed to have static types");
            }
		}

        world.data.dirty = true;

        return nodeHandle;
    }

    /// <summary>
    /// Disconnecting each point first clears its partner's back link, so no point on another node
    /// keeps a handle to a point freed here.
    /// </summary>
    public static unsafe void removeNode(World world, NodeHandle nodeHandle) {
        Node *node = world.get(nodeHandle);

		for (int i = 0; i < node->connectionPointCount; i++) {
			var connectionHandle = node->getConnectionPoint(i);
			disconnect(world, connectionHandle);
            world.free(connectionHandle);
		}

        world.free(nodeHandle);

        world.data.dirty = true;
    }

    public static unsafe void connect(World world, ConnectionPointHandle aHandle, ConnectionPointHandle bHandle) {

        // Logically conenctions are between connection points, but we always need the owner
        // of the connection points (nodes), so I just made the conenctions a property of
        // connection points.

        ConnectionPoint *a = world.get(aHandle);
        ConnectionPoint *b = world.get(bHandle);

        // Both points must have no partner; an existing link has to be removed with disconnect
        // before relinking.
        if (world.tryGet(a->connectedTo) != null) {
            throw new Exception("a is already connected");
        }
        if (world.tryGet(b->connectedTo) != null) {
            throw new Exception("b is already connected");
        }

        // Points with different pipe types fail this assertion even when neither is connected yet.
        SUtil.ReleaseAssert(a->pipeType == b->pipeType, "Trying to connect points with different pipe types");

        // Both directions are written so either end can find the other.
        a->connectedTo = bHandle;
        b->connectedTo = aHandle;

        world.data.dirty = true;
    }

    public static unsafe void connect(World world, ConnectionPoint *a, ConnectionPoint *b) {
        // Converts the pointers to handles and takes the handle path, so the same checks apply.
        connect(world, a->getHandleToSelf(), b->getHandleToSelf());
    }

    public static unsafe void disconnect(World world, ConnectionPointHandle a) {
        disconnect(world, world.tryGet(a));
    }

    /// <summary>
    /// Clears the partner's link first, while a-&gt;connectedTo still names it, then this point's
    /// own link. The world is marked dirty even if the point had no partner.
    /// </summary>
    public static unsafe void disconnect(World world, ConnectionPoint *a) {
		if (world.tryGet(a->connectedTo) != null) {
			world.tryGet(a->connectedTo)->connectedTo = ConnectionPointHandle.Null;
		}

		a->connectedTo = ConnectionPointHandle.Null;
        world.data.dirty = true;
    }
    /// <summary>
    /// For every live node and point, recomputes whether it is supplied (satisfied, with an item
    /// type and a hop count from the producing output) and whether it is drawn from (consuming).
    /// Within one call both flags only change from false to true, so each repeat-until-stable loop
    /// ends.
    /// </summary>
    public static unsafe void updateIfNeeded(World world) {
        if (!world.data.dirty) {
            return;
        }

        // These lists are scratch storage owned by the world, so nothing else may use them during
        // this call. Both start with the slab index of every live node.
        List<int> unsatisfiedNodes = world.scratchIntList1;
        List<int> unconnectedNodes = world.scratchIntList2;

        unsatisfiedNodes.Clear();
        unconnectedNodes.Clear();

        // Freed slab slots are skipped here, and the later sweeps never see them because only
        // these indices are queued.
        for (int i = 0; i < world.nodes.slabs.size; i++) {
            var node = world.nodes.slabs.get(i);
            if (node->slabHeader.allocated) {
                node->satisfied = false;
                node->bucketFilling = false;
                node->bucketDraining = false;

                for (int c = 0; c < node->connectionPointCount; c++) {
                    var connectionHandle = node->getConnectionPoint(c);
                    var connection = world.get(connectionHandle);
                    connection->currentItemType = FluidPrototypeId.None;
                    // Int16.MaxValue marks a point not yet reached from any output.
                    connection->distanceFromProducer = Int16.MaxValue;
                    connection->satisfied = false;
                    connection->consuming = false;
                }

                unsatisfiedNodes.Add(i);
                unconnectedNodes.Add(i);
            }
        }

        // satisfied
        {
            bool changed = true;
            while (changed) {
                changed = false;
                // i only advances when the node stays in the list, because Remove shifts the next
                // entry into position i.
                for (int i = 0; i < unsatisfiedNodes.Count;) {
                    int nodeIndex = unsatisfiedNodes[i];

                    var node = world.nodes.slabs.get(nodeIndex);

                    for (int c = 0; c < node->connectionPointCount; c++) {
                        var connectionHandle = node->getConnectionPoint(c);
                        var connection = world.get(connectionHandle);

                        if (connection->satisfied) {
                            continue;
                        }

                        switch (connection->connectionType) {
                            case ConnectionPointType.Output: {
                                    // Output points are satisfied according to PropLogic's verdict
                                    // on the producing node, and they start the hop count at 0.
                                    if (!PropLogic.outputPointSatisfied(world, node, connection)) {
                                        continue;
                                    }
                                    connection->currentItemType = connection->staticItemType;
                                    connection->satisfied = true;
                                    connection->distanceFromProducer = 0;
                                    changed = true;
                                }
                                break;
                            case ConnectionPointType.IntermediateConnection: {
                                    // Walks a chain of intermediate points. Each step copies the
                                    // type and distance+1 from a satisfied partner, or failing
                                    // that from any satisfied point on the same node; in the
                                    // second case it continues to the partner if that is
                                    // intermediate too. Example: an output at distance 0 feeds
                                    // pipe point p1, which gets 1. Its sibling p2 then gets 2 from
                                    // p1, and an input linked to p2 gets 3.
                                    ConnectionPoint *previousMember = null;
                                    ConnectionPoint *member = connection;
                                    while (member != null) {
                                        previousMember = member;
                                        member = null;
                                        var connectedTo = world.tryGet(previousMember->connectedTo);
                                        if (connectedTo != null && connectedTo->satisfied) {
                                            previousMember->currentItemType = world.get(previousMember->connectedTo)->currentItemType;
                                            previousMember->satisfied = true;
                                            previousMember->distanceFromProducer = (short)(world.get(previousMember->connectedTo)->distanceFromProducer + 1);
                                            changed = true;
                                        }
                                        if (!previousMember->satisfied) {

                                            var previousMemberOwner = world.get(previousMember->owner);

                                            for (int k = 0; k < previousMemberOwner->connectionPointCount; k++) {
                                                var otherConnectionHandle = previousMemberOwner->getConnectionPoint(k);
                                                var otherConnection = world.get(otherConnectionHandle);

                                                // The first satisfied point in index order supplies
                                                // the type, so on a node with several satisfied
                                                // points the lowest index wins.
                                                if (otherConnection->satisfied) {
                                                    previousMember->currentItemType = otherConnection->currentItemType;
                                                    previousMember->satisfied = true;
                                                    previousMember->distanceFromProducer = (short)(otherConnection->distanceFromProducer + 1);
                                                    changed = true;

                                                    if (connectedTo != null && connectedTo->connectionType == ConnectionPointType.IntermediateConnection) {
                                                        member = connectedTo;
                                                        break;
                                                    } else {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case ConnectionPointType.Input: {
                                    // An input is satisfied only by a satisfied partner carrying
                                    // exactly its static type. A matching but still unsatisfied
                                    // partner makes it wait for a later sweep.
                                    if (world.tryGet(connection->connectedTo) != null && world.get(connection->connectedTo)->currentItemType == connection->staticItemType && world.get(connection->connectedTo)->satisfied) {
                                        // This input is taking from a pipe that can supply it, so it can't/doesn't want to take from elsewhere
                                        connection->currentItemType = connection->staticItemType;
                                        connection->satisfied = true;
                                        connection->distanceFromProducer = (short)(world.get(connection->connectedTo)->distanceFromProducer + 1);
                                        changed = true;
                                    }
                                }
                                break;
                        }
                    }

                    // A node found satisfied on an earlier sweep is dropped here. One marked
                    // satisfied further down stays in the list until the next sweep, which setting
                    // changed guarantees.
                    if (node->satisfied) {
                        unsatisfiedNodes.Remove(nodeIndex);
                    } else {
                        i += 1;
                        if (node->isIntermediateNode(world)) {
                            // for intermediate nodes we only need one point to have a filter/recipe

                            for (int k = 0; k < node->connectionPointCount; k++) {
                                var connectionHandle = node->getConnectionPoint(k);
                                if (world.get(connectionHandle)->satisfied) {
                                    node->satisfied = true;
                                    changed = true;
                                    break;
                                }
                            }
                        } else {
                            // Non-intermediate nodes need every Input point satisfied. A node with
                            // no inputs becomes satisfied on its first sweep.
                            bool allInputsSatisfied = true;
                            for (int k = 0; k < node->connectionPointCount; k++) {
                                var connectionHandle = node->getConnectionPoint(k);
                                var connection = world.get(connectionHandle);
                                if (connection->connectionType == ConnectionPointType.Input && !connection->satisfied) {
                                    allInputsSatisfied = false;
                                    break;
                                }
                            }
                            if (allInputsSatisfied) {
                                node->satisfied = true;
                                changed = true;
                            }
                        }
                    }
                }
            }
        }

        // consuming
        {
            bool changed = true;
            while (changed) {
                changed = false;
                // Unlike the satisfied pass, nodes are never dropped from this list, so every live
                // node is rescanned on each sweep.
                for (int j = 0; j < unconnectedNodes.Count; j++) {
                    int nodeIndex = unconnectedNodes[j];
                    var node = world.nodes.slabs.get(nodeIndex);

                    for (int c = 0; c < node->connectionPointCount; c++) {
                        var connectionHandle = node->getConnectionPoint(c);
                        var connection = world.get(connectionHandle);

                        if (connection->consuming) {
                            continue;
                        }

                        switch (connection->connectionType) {
                            case ConnectionPointType.Output: {
                                    // An output consumes only when it is satisfied and its partner
                                    // consumes, so consumption spreads back from consumers toward
                                    // producers.
                                    if (!connection->satisfied) {
                                        continue;
                                    }
                                    if (world.tryGet(connection->connectedTo) == null) {
                                        continue;
                                    }
                                    if (!world.get(connection->connectedTo)->consuming) {
                                        continue;
                                    }
                                    connection->consuming = true;
                                    changed = true;
                                }
                                break;
                            case ConnectionPointType.Input: {
                                    if (!connection->satisfied) {
                                        continue;
                                    }

                                    // don't connect to a pipe that is delivering to us
                                    bool connectToParentPipe = false;
                                    var owner = world.tryGet(connection->owner);
                                    // The input is held back while any Output on its own node is
                                    // not yet consuming. A satisfied input consumes once every
                                    // output of its node consumes, or at once if the node has
                                    // none. Example: if a node's only output is unlinked, its
                                    // inputs never consume.
                                    for (int k = 0; k < owner->connectionPointCount; k++) {
                                        var parentConnectionHandle = owner->getConnectionPoint(k);
                                        var parentConnection = world.get(parentConnectionHandle);

                                        if (parentConnection->connectionType == ConnectionPointType.Output && !parentConnection->consuming) {
                                            connectToParentPipe = true;
                                            break;
                                        }
                                    }

                                    if (connectToParentPipe) {
                                        continue;
                                    }

                                    connection->consuming = true;
                                    changed = true;
                                }
                                break;
                            case ConnectionPointType.IntermediateConnection: {
                                    // Same chain walk as in the satisfied pass, but spreading
                                    // consuming from a consuming partner or sibling. It does not
                                    // require the point itself to be satisfied.
                                    ConnectionPoint *previousMember = null;
                                    ConnectionPoint *member = connection;
                                    while (member != null) {
                                        previousMember = member;
                                        member = null;
                                        var connectedTo = world.tryGet(previousMember->connectedTo);
                                        if (connectedTo != null && connectedTo->consuming) {
                                            previousMember->consuming = true;
                                            changed = true;
                                        }
                                        if (!previousMember->consuming) {
                                            var previousMemberOwner = world.get(previousMember->owner);

                                            for (int k = 0; k < previousMemberOwner->connectionPointCount; k++) {
                                                var otherConnectionHandle = previousMemberOwner->getConnectionPoint(k);
                                                var otherConnection = world.get(otherConnectionHandle);

                                                if (otherConnection->consuming) {
                                                    previousMember->consuming = true;
                                                    changed = true;
                                                    if (connectedTo != null && connectedTo->connectionType == ConnectionPointType.IntermediateConnection) {
                                                        member = connectedTo;
                                                        break;
                                                    } else {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            default:
                                // Any other point type stays non-consuming.
                                continue;
                        }
                    }
                }
            }
        }

        // The list is rebuilt on every update that runs, whether or not any link changed.
        recalculateDirectedConnectionList(world);

        // Clearing the flag last means later calls return early until the graph changes again.
        world.data.dirty = false;
    }

    /// <summary>
    /// Rebuilds the world's pair list from the stored links. A link between points on two live
    /// nodes appears twice, once from each end, because both points store it.
    /// </summary>
    public static unsafe void recalculateDirectedConnectionList(World world) {
        world.directedConnections.Clear();
        for (int i = 0; i < world.nodes.slabs.size; i++) {
            Node *node = world.nodes.slabs.get(i);
            if (node->slabHeader.allocated) {
                for (int c = 0; c < node->connectionPointCount; c++) {
                    var connectionHandle = node->getConnectionPoint(c);
                    var connection = world.get(connectionHandle);
                    if(world.tryGet(connection->connectedTo) != null) {
                        world.directedConnections.Add(new ConnectionPair(world, connectionHandle, connection->connectedTo));
                    }
                }
            }
        }
    }
}
