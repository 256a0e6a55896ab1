/*
 * Generates a grid maze by a recursive depth-first walk from the top-left cell, prints it to the
 * console, then opens extra walls at random to create loops. Each cell stores only its right and
 * bottom walls, so a left or up passage lives on the neighbor to the left or above; setOpen and
 * getOpen translate between the two. The random generator has a fixed seed, so the same width and
 * height always yield the same maze.
 */
using System;
using UnityEngine;

public class LevelGeneratorSystem {
    UnManagedArray2D<Cell> map;

    public int width {
        get {
            return map.width;
        }
    }
    public int height {
        get {
            return map.height;
        }
    }

    public unsafe void generate(int width, int height) {
        map = new UnManagedArray2D<Cell>(width, height);
        // The walk and the wall count below rely on each cell starting unvisited with both walls
        // closed.
        map.zeroMemory();

        // One seeded generator drives both the walk and the loop pass, so results repeat for equal
        // sizes.
        var random = new System.Random(12345);

        var directions = new Direction [] {
            Direction.Up,
            Direction.Down,
            Direction.Left,
            Direction.Right
        };

        // Marks (x, y) visited, then tries its four neighbors in random order, opening the wall
        // toward each unvisited one and recursing into it. This builds a spanning tree: before
        // loops are added, each cell is reachable from (0, 0) by exactly one path.
        void run(int x, int y) {
            map.get(x,y)->visited = true;
            // Each call shuffles a copy of its own, so deeper calls can't reorder the directions
            // this loop is still walking.
            var shuffledDirections = (Direction[])directions.Clone();
            SUtil.shuffle(shuffledDirections, random);
            foreach(var direction in shuffledDirections) {
                int u = x;
                int v = y;

                switch(direction) {
                    case Direction.Up:
                        v -= 1;
                        break;
                    case Direction.Down:
                        v += 1;
                        break;
                    case Direction.Right:
                        u += 1;
                        break;
                    case Direction.Left:
                        u -= 1;
                        break;
                }

                // Bounds are checked first, so setOpen is only called toward a neighbor inside the
                // grid, and its Left and Up throws are never reached from here.
                if (map.isPointValid(u,v) && !map.get(u,v)->visited) {
                    setOpen(x, y, direction, true);
                    run(u, v);
                }
            }
        }
        run(0, 0);

        // Printed before loops are added, so the console shows only the tree maze.
        draw();

        // Add loops
        int numWalls = 0;
		// Only cells outside the last row and column are counted, the same range the random picks
		// below use. Bottom walls in the last column and right walls in the last row are therefore
		// never counted or opened.
		for (int y = 0; y < map.height - 1; y++) {
            for (int x = 0; x < map.width - 1; x++) {
                var cell = map.get(x, y);
                if (!cell->openBottom) {
                    numWalls++;
                }
                if (!cell->openRight) {
                    numWalls++;
                }
            }
		}
        // knock down 30% of the remaining walls at random
        var loops = (int)(numWalls * 0.3f);
        int removed = 0;
        while (removed < loops) {
            int x = random.Next(map.width - 1);
            int y = random.Next(map.height - 1);
            bool right = random.Next(2) == 0;
            var cell = map.get(x, y);
            if (right) {
                if (cell->openRight) {
                    // Already-open walls are skipped without counting, so each success opens a new
                    // wall. The loop ends because loops never exceeds the number of closed walls
                    // in range.
                    continue;
                }
                cell->openRight = true;
            } else {
                if (cell->openBottom) {
                    continue;
                }
                cell->openBottom = true;
            }
            removed++;
        }
    }
    unsafe void setOpen(int x, int y, Direction direction, bool value) {
        switch (direction) {
            case Direction.Right:
                map.get(x, y)->openRight = value;
                break;
            case Direction.Down:
                map.get(x, y)->openBottom = value;
                break;
            case Direction.Left:
                if (!map.isPointValid(x-1,y)) {
                    throw new System.Exception();
                }
                map.get(x-1,y)->openRight = value;
                break;
            case Direction.Up:
                if (!map.isPointValid(x,y-1)) {
                    throw new System.Exception();
                }
                map.get(x,y-1)->openBottom = value;
                break;
        }
    }

    /// <summary>
    /// Each grid row prints two text lines: a space per cell followed by its right wall, then its
    /// bottom wall followed by a corner. A '#' marks a closed wall.
    /// </summary>
    public unsafe void draw() {
        for(int y = 0; y < map.height; y++) {
            for(int x = 0; x < map.width; x++) {
                System.Console.Write(' ');
                System.Console.Write(map.get(x,y)->openRight ? ' ' : '#');
            }
            System.Console.WriteLine();
            for(int x = 0; x < map.width; x++) {
                System.Console.Write(map.get(x,y)->openBottom ? ' ' : '#');
                System.Console.Write('#');
            }
            System.Console.WriteLine();
        }
        System.Console.WriteLine();
    }

    /// <summary>
    /// Left and Up read the neighbor's flag and report closed at the grid edge. Right and Down read
    /// the cell's own flag, which stays false on the right and bottom borders because neither pass
    /// opens them.
    /// </summary>
    public unsafe bool getOpen(int x, int y, Direction direction) {
        switch (direction) {
            case Direction.Right:
                return map.get(x, y)->openRight;
            case Direction.Down:
                return map.get(x, y)->openBottom;
            case Direction.Left:
				if (!map.isPointValid(x - 1, y)) {
					return false;
				}
				return map.get(x - 1,y)->openRight;
            case Direction.Up:
				if (!map.isPointValid(x, y - 1)) {
					return false;
				}
				return map.get(x,y - 1)->openBottom;
        }
        throw new System.Exception();
    }
}
