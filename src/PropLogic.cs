public static class PropLogic {
    /// <summary>
    /// An output supplies once its node is satisfied.
    /// </summary>
    public static unsafe bool outputPointSatisfied(World world, Node* node, ConnectionPoint* connection) {
        return node->satisfied;
    }
}
