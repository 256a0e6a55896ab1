/*
 * Checks the maze that generate builds. Every cell must be reachable from the corner at (0, 0)
 * through open walls. getOpen must report each shared wall the same from both sides, and the left
 * and top borders as closed.
 */
using System.Collections.Generic;
using Xunit;

public class LevelGeneratorSystemTests {
    /// <summary>
    /// Sizes run from a single cell to narrow, tall grids and the default 12 by 8.
    /// </summary>
    [Theory]
    [InlineData(1, 1)]
    [InlineData(3, 7)]
    [InlineData(3, 24)]
    [InlineData(12, 8)]
    public void everyCellIsReachableFromTheStart(int width, int height) {
        var level = new LevelGeneratorSystem();
        level.generate(width, height);
        Assert.Equal(width, level.width);
        Assert.Equal(height, level.height);

        // A depth-first flood fill through open walls counts each cell once, when it is first
        // reached, so the count equals the number of reachable cells.
        var reached = new bool[width, height];
        var toVisit = new Stack<(int x, int y)>();
        toVisit.Push((0, 0));
        reached[0, 0] = true;
        int count = 1;
        while (toVisit.Count > 0) {
            var (x, y) = toVisit.Pop();
            foreach (var (direction, u, v) in new[] { (Direction.Up, x, y - 1), (Direction.Down, x, y + 1), (Direction.Left, x - 1, y), (Direction.Right, x + 1, y) }) {
                if (u >= 0 && u < width && v >= 0 && v < height && !reached[u, v] && level.getOpen(x, y, direction)) {
                    reached[u, v] = true;
                    count++;
                    toVisit.Push((u, v));
                }
            }
        }
        Assert.Equal(width * height, count);
    }

    [Fact]
    public void getOpenAgreesFromBothSidesOfAWallAndEdgesAreClosed() {
        var level = new LevelGeneratorSystem();
        level.generate(9, 6);
        for (int y = 0; y < 6; y++) {
            for (int x = 0; x < 9; x++) {
                if (x + 1 < 9) {
                    // Each inner wall is read from both of the cells that share it.
                    Assert.Equal(level.getOpen(x, y, Direction.Right), level.getOpen(x + 1, y, Direction.Left));
                }
                if (y + 1 < 6) {
                    Assert.Equal(level.getOpen(x, y, Direction.Down), level.getOpen(x, y + 1, Direction.Up));
                }
            }
            Assert.False(level.getOpen(0, y, Direction.Left));
        }
        for (int x = 0; x < 9; x++) {
            Assert.False(level.getOpen(x, 0, Direction.Up));
        }
    }
}
