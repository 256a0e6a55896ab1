/// <summary>
/// Holds two connection point handles as an ordered pair, from and to.
/// </summary>
public struct ConnectionPair {
    public ConnectionPointHandle from;
    public ConnectionPointHandle to;

    public ConnectionPair(World world, ConnectionPointHandle from, ConnectionPointHandle to) {
        this.from = from;
        this.to = to;
    }
}
