/// <summary>
/// The reserved values come first, so that a prototype whose type was never set is refused.
/// </summary>
public enum ConnectionPointType {
    Reserved0,
    Reserved1,
    Input,
    Output,
    IntermediateConnection,
}
