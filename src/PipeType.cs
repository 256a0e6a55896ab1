/// <summary>
/// Pipe sizes; Small is the default, so unset prototypes make small pipes.
/// </summary>
public enum PipeType {
    Small,
    Large,
}
