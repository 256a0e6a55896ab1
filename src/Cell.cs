/// <summary>
/// A maze cell; it stores only its right and bottom walls, and a cleared cell has both closed.
/// </summary>
public struct Cell {
    public bool visited;
    public bool openRight;
    public bool openBottom;
}
