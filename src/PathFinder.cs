/*
 * Finds a route across one floor of a three-dimensional byte grid with an A* search, where a cell
 * is passable when its byte is 0. Three ways to run it share one open list, one closed list and
 * one path. findPathInstant runs the whole bounded search in one call. setUpFindPathSeparateThread
 * stores the inputs and findPathSeparateThread then searches, with busy as the flag to poll.
 * beginFindPathStaggered seeds a search and updateFindPathStaggered spreads its expansions over
 * many calls. Each expansion moves the cheapest open node to the closed list and hands its
 * neighbours to processAdjacentNode, and starting any mode clears the lists of a search in
 * progress.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ScaryHouse
{
    /// <summary>
    /// One search cell and the cost data kept for it. It is a value type, so a Node read from a
    /// list is a copy and changes to it must be written back.
    /// </summary>
    public struct Node
    {
        /// <summary>
        /// Grid X and Y of the cell; the floor index is not stored here.
        /// </summary>
        public Point coordinates;
        /// <summary>
        /// Coordinates of the node this one was reached from. Path rebuilding follows this chain
        /// back, and it ends at the start node, whose parent is itself.
        /// </summary>
        public Point parentCoordinates;
        /// <summary>
        /// g is the cost so far (10 per straight step, 14 per diagonal), h is the estimate to the
        /// goal and f = g + h orders the open list.
        /// </summary>
        public int g, h, f;

        /// <summary>
        /// Builds the start node with zero costs. The parent is set to the node's own coordinates,
        /// which is how path rebuilding knows it has reached the start.
        /// </summary>
        public Node(Point Coordinates)
        {
            coordinates = Coordinates;
            parentCoordinates = coordinates;
            g = 0;
            h = 0;
            f = 0;
        }
        /// <summary>
        /// Builds a neighbour node reached from Parent, with f set to G + H.
        /// </summary>
        public Node(Point Coordinates, Node Parent, int G, int H)
        {
            coordinates = Coordinates;
            parentCoordinates = Parent.coordinates;
            g = G;
            h = H;
            f = g + h;
        }
        /// <summary>
        /// Re-parents a node when a cheaper route to it is found, keeping h and recomputing f from
        /// the new g.
        /// </summary>
        public void changeParent(Node Parent, int G)
        {
            parentCoordinates = Parent.coordinates;
            g = G;
            f = g + h;
        }
    }

    /// <summary>
    /// Holds the search state between calls, which the staggered mode needs because it resumes from
    /// the stored lists on each update.
    /// </summary>
    public class PathFinder
    {
        /// <summary>
        /// Candidates not yet expanded. They are searched by linear scan for the lowest f, so the
        /// cost of each pass grows with the list size.
        /// </summary>
        List<Node> open = new List<Node>();
        /// <summary>
        /// Expanded nodes in order of expansion. Its last entry is always the node currently being
        /// expanded, because neighbours are only ever added to open.
        /// </summary>
        List<Node> closed = new List<Node>();
        /// <summary>
        /// Result route, filled goal first and ending with the start, and empty when no route was
        /// found.
        /// </summary>
        public List<Point> path = new List<Point>();

        /// <summary>
        /// Indexed as [X, Y, floor]; only the given floor is read.
        /// </summary>
        byte[,,] map;
        /// <summary>
        /// Inclusive bounds: X limits are in areaX.X..areaX.Y and Y limits are in areaY.X..areaY.Y.
        /// Cells outside are treated like walls.
        /// </summary>
        Point areaX, areaY;

        Point start, goal;

        /// <summary>
        /// Number of expansions done by each call to updateFindPathStaggered.
        /// </summary>
        int clicks;
        /// <summary>
        /// Remaining expansion budget for the whole staggered search, decremented once per
        /// attempted expansion.
        /// </summary>
        int maxClicks;
        int floor;

        /// <summary>
        /// Set by findPathSeparateThread; path is only complete to read once this is false again.
        /// </summary>
        public bool busy = false;

        #region seperate instance

        /// <summary>
        /// This only stores the inputs and clears the lists. It must run before
        /// findPathSeparateThread, which reads start, goal, map, floor and the area from these
        /// fields. XArea and YArea each hold an inclusive min in X and max in Y.
        /// </summary>
        public void setUpFindPathSeparateThread(Point start, Point goal, byte[,,] map, int Floor, Point XArea, Point YArea)
        {
            floor = Floor;
            open.Clear();
            closed.Clear();
            path.Clear();
            areaX = XArea;
            areaY = YArea;
            this.start = start;
            this.goal = goal;
            this.map = map;
        }

        /// <summary>
        /// This runs a bounded search using the state stored by setUpFindPathSeparateThread. The
        /// result is left in path, goal first, and stays empty if no route is found within the
        /// limit.
        /// </summary>
        public void findPathSeparateThread()
        {
            // busy is true while the search runs and is set back to false on every exit. Callers
            // set it too before starting the thread, so a poll before this line does not read an
            // unfinished path.
            busy = true;
            // Restricts the search thread to hardware thread 3 through XNA's SetProcessorAffinity.
            System.Threading.Thread.CurrentThread.SetProcessorAffinity(new int[] { 3 });
            // The start node has parent equal to itself, so it ends the rebuilding loop.
            open.Add(new Node(start));
            // Constants.pathFindMaxPasses caps the expansions. If it runs out before the goal is
            // closed, path stays empty.
            for (int expansion = 0; expansion < Constants.pathFindMaxPasses; expansion++)
            {
                // Picks the open node with the lowest f. The strict < keeps the earliest entry on
                // ties, for example f values 52, 48, 48 give index 1.
                int nodeIndex = 0;
                if (open.Count > 0)
                {
                    int nodeF = open[nodeIndex].f;
                    if (open.Count > 1)
                    {
                        for (int i = 1; i < open.Count; i++)
                        {
                            if (open[i].f < nodeF)
                            {
                                nodeF = open[i].f;
                                nodeIndex = i;
                            }
                        }
                    }

                    // Adding to closed before removing from open keeps the chosen node as
                    // closed.Last(), which processAdjacentNode uses as the parent.
                    closed.Add(open[nodeIndex]);
                    open.RemoveAt(nodeIndex);

                    // The goal test comes when a node is closed, not when it is added to open, so
                    // the route found is the one with the lowest f known at that moment.
                    if (closed.Last().coordinates == goal)
                    {
                        // Walks parent links from the goal, scanning closed from newest to oldest
                        // for each link. Each found entry is removed so later scans are shorter,
                        // and the loop ends once the start is appended.
                        Point targetCoord = goal;
                        while (true)
                        {
                            for (int i = closed.Count - 1; i >= 0; i--)
                            {
                                if (closed[i].coordinates == targetCoord)
                                {
                                    path.Add(closed[i].coordinates);
                                    targetCoord = closed[i].parentCoordinates;
                                    closed.RemoveAt(i);
                                    if (path.Last() == start)
                                    {
                                        busy = false;
                                        return;
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    ///////////
                    bool topLeft = true;
                    // Each diagonal neighbour is only tried when both straight neighbours it
                    // touches are inside the area and passable, so the route never cuts a wall
                    // corner. processAdjacentNode returns true for cells already in open or
                    // closed, so only walls and the area edge block a diagonal.
                    bool topRight = true;

                    bool bottomLeft = true;
                    bool bottomRight = true;

                    // The straight cell above (Y - 1) opens the two upper diagonals.
                    if (!processAdjacentNode(new Point(closed.Last().coordinates.X, closed.Last().coordinates.Y - 1), goal, map, floor))
                    {
                        topLeft = false;
                        topRight = false;
                    }

                    if (!processAdjacentNode(new Point(closed.Last().coordinates.X, closed.Last().coordinates.Y + 1), goal, map, floor))
                    {
                        bottomLeft = false;
                        bottomRight = false;
                    }

                    if (!processAdjacentNode(new Point(closed.Last().coordinates.X - 1, closed.Last().coordinates.Y), goal, map, floor))
                    {
                        topLeft = false;
                        bottomLeft = false;
                    }

                    if (!processAdjacentNode(new Point(closed.Last().coordinates.X + 1, closed.Last().coordinates.Y), goal, map, floor))
                    {
                        topRight = false;
                        bottomRight = false;
                    }

                    // Diagonals are processed after all four straight cells, so their blocking
                    // flags are final.
                    if (topLeft)
                        processAdjacentNode(new Point(closed.Last().coordinates.X - 1, closed.Last().coordinates.Y - 1), goal, map, floor);
                    if (topRight)
                        processAdjacentNode(new Point(closed.Last().coordinates.X + 1, closed.Last().coordinates.Y - 1), goal, map, floor);

                    if (bottomLeft)
                        processAdjacentNode(new Point(closed.Last().coordinates.X - 1, closed.Last().coordinates.Y + 1), goal, map, floor);
                    if (bottomRight)
                        processAdjacentNode(new Point(closed.Last().coordinates.X + 1, closed.Last().coordinates.Y + 1), goal, map, floor);
                    /////////
                }
                else
                {   // if no nodes left, exit the functio
                    // An empty open list means every reachable cell was expanded without closing
                    // the goal, so path stays empty.
                    busy = false;
                    return;
                }
            }
            // Reached when the pass limit runs out; path is empty here.
            busy = false;
        }
        #endregion

        #region instant
        /// <summary>
        /// Same search as findPathSeparateThread, run to completion on the calling thread. The
        /// search area is the whole map, and start and goal are taken from the parameters instead
        /// of the fields.
        /// </summary>
        public void findPathInstant(Point start, Point goal, byte[,,] map, int Floor)
        {
            floor = Floor;
            open.Clear();
            closed.Clear();
            path.Clear();
            // Full map bounds: with a map of width 40, areaX becomes (0, 39).
            areaX = new Point(0, map.GetLength(0) - 1);
            areaY = new Point(0, map.GetLength(1) - 1);
            open.Add(new Node(start));
            for (int expansion = 0; expansion < Constants.pathFindMaxPasses; expansion++)
            {
                int nodeIndex = 0;
                if (open.Count > 0)
                {
                    int nodeF = open[nodeIndex].f;
                    if (open.Count > 1)
                    {
                        for (int i = 1; i < open.Count; i++)
                        {
                            if (open[i].f < nodeF)
                            {
                                nodeF = open[i].f;
                                nodeIndex = i;
                            }
                        }
                    }

                    closed.Add(open[nodeIndex]);
                    open.RemoveAt(nodeIndex);

                    if (closed.Last().coordinates == goal)
                    {
                        Point targetCoord = goal;
                        while (true)
                        {
                            for (int i = closed.Count - 1; i >= 0; i--)
                            {
                                if (closed[i].coordinates == targetCoord)
                                {
                                    path.Add(closed[i].coordinates);
                                    targetCoord = closed[i].parentCoordinates;
                                    closed.RemoveAt(i);
                                    if (path.Last() == start)
                                    { 
                                        return; 
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    ///////////
                    bool topLeft = true;
                    bool topRight = true;

                    bool bottomLeft = true;
                    bool bottomRight = true;

                    if (!processAdjacentNode(new Point(closed.Last().coordinates.X, closed.Last().coordinates.Y - 1), goal, map, floor))
                    {
                        topLeft = false;
                        topRight = false;
                    }

                    if (!processAdjacentNode(new Point(closed.Last().coordinates.X, closed.Last().coordinates.Y + 1), goal, map, floor))
                    {
                        bottomLeft = false;
                        bottomRight = false;
                    }

                    if (!processAdjacentNode(new Point(closed.Last().coordinates.X - 1, closed.Last().coordinates.Y), goal, map, floor))
                    {
                        topLeft = false;
                        bottomLeft = false;
                    }

                    if (!processAdjacentNode(new Point(closed.Last().coordinates.X + 1, closed.Last().coordinates.Y), goal, map, floor))
                    {
                        topRight = false;
                        bottomRight = false;
                    }

                    if (topLeft)
                        processAdjacentNode(new Point(closed.Last().coordinates.X - 1, closed.Last().coordinates.Y - 1), goal, map, floor);
                    if (topRight)
                        processAdjacentNode(new Point(closed.Last().coordinates.X + 1, closed.Last().coordinates.Y - 1), goal, map, floor);

                    if (bottomLeft)
                        processAdjacentNode(new Point(closed.Last().coordinates.X - 1, closed.Last().coordinates.Y + 1), goal, map, floor);
                    if (bottomRight)
                        processAdjacentNode(new Point(closed.Last().coordinates.X + 1, closed.Last().coordinates.Y + 1), goal, map, floor);
                    /////////
                }
                else
                {   // if no nodes left, exit the functio
                    return;
                }
            }
        }

        /// <summary>
        /// Same as the other findPathInstant, but limited to the given inclusive X and Y bounds. If
        /// start lies outside them, its neighbours can still be reached from it.
        /// </summary>
        public void findPathInstant(Point start, Point goal, byte[,,] map, int Floor, Point XArea, Point YArea)
        {
            floor = Floor;
            open.Clear();
            closed.Clear();
            path.Clear();
            areaX = XArea;
            areaY = YArea;
            open.Add(new Node(start));
            for (int expansion = 0; expansion < Constants.pathFindMaxPasses; expansion++)
            {
                int nodeIndex = 0;
                if (open.Count > 0)
                {
                    int nodeF = open[nodeIndex].f;
                    if (open.Count > 1)
                    {
                        for (int i = 1; i < open.Count; i++)
                        {
                            if (open[i].f < nodeF)
                            {
                                nodeF = open[i].f;
                                nodeIndex = i;
                            }
                        }
                    }

                    closed.Add(open[nodeIndex]);
                    open.RemoveAt(nodeIndex);

                    if (closed.Last().coordinates == goal)
                    {
                        Point targetCoord = goal;
                        while (true)
                        {
                            for (int i = closed.Count - 1; i >= 0; i--)
                            {
                                if (closed[i].coordinates == targetCoord)
                                {
                                    path.Add(closed[i].coordinates);
                                    targetCoord = closed[i].parentCoordinates;
                                    closed.RemoveAt(i);
                                    if (path.Last() == start)
                                    {
                                        return;
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    ///////////
                    bool topLeft = true;
                    bool topRight = true;

                    bool bottomLeft = true;
                    bool bottomRight = true;

                    if (!processAdjacentNode(new Point(closed.Last().coordinates.X, closed.Last().coordinates.Y - 1), goal, map, floor))
                    {
                        topLeft = false;
                        topRight = false;
                    }

                    if (!processAdjacentNode(new Point(closed.Last().coordinates.X, closed.Last().coordinates.Y + 1), goal, map, floor))
                    {
                        bottomLeft = false;
                        bottomRight = false;
                    }

                    if (!processAdjacentNode(new Point(closed.Last().coordinates.X - 1, closed.Last().coordinates.Y), goal, map, floor))
                    {
                        topLeft = false;
                        bottomLeft = false;
                    }

                    if (!processAdjacentNode(new Point(closed.Last().coordinates.X + 1, closed.Last().coordinates.Y), goal, map, floor))
                    {
                        topRight = false;
                        bottomRight = false;
                    }

                    if (topLeft)
                        processAdjacentNode(new Point(closed.Last().coordinates.X - 1, closed.Last().coordinates.Y - 1), goal, map, floor);
                    if (topRight)
                        processAdjacentNode(new Point(closed.Last().coordinates.X + 1, closed.Last().coordinates.Y - 1), goal, map, floor);

                    if (bottomLeft)
                        processAdjacentNode(new Point(closed.Last().coordinates.X - 1, closed.Last().coordinates.Y + 1), goal, map, floor);
                    if (bottomRight)
                        processAdjacentNode(new Point(closed.Last().coordinates.X + 1, closed.Last().coordinates.Y + 1), goal, map, floor);
                    /////////
                }
                else
                {   // if no nodes left, exit the functio
                    return;
                }
            }
        }
        #endregion

        #region staggered
        /// <summary>
        /// Resets the lists and stores the inputs for a staggered search over the whole map. The
        /// first expansion happens in the next updateFindPathStaggered call.
        /// </summary>
        public void beginFindPathStaggered(Point Start, Point Goal, byte[,,] Map, int Clicks, int MaxClicks, int Floor)
        {
            floor = Floor;
            open.Clear();
            closed.Clear();
            path.Clear();
            start = Start;
            goal = Goal;
            map = Map;
            areaX = new Point(0, map.GetLength(0) - 1);
            areaY = new Point(0, map.GetLength(1) - 1);
            clicks = Clicks;
            maxClicks = MaxClicks;
            open.Add(new Node(start));
        }

        /// <summary>
        /// Same as the other beginFindPathStaggered, with the search limited to the given inclusive
        /// bounds.
        /// </summary>
        public void beginFindPathStaggered(Point Start, Point Goal, byte[,,] Map, int Clicks, int MaxClicks, int Floor, Point XArea, Point YArea)
        {
            floor = Floor;
            open.Clear();
            closed.Clear();
            path.Clear();
            start = Start;
            goal = Goal;
            map = Map;
            areaX = XArea;
            areaY = YArea;
            clicks = Clicks;
            maxClicks = MaxClicks;
            open.Add(new Node(start));
        }

        /// <returns> bool indicating of the overall process is complete </returns>
        public bool updateFindPathStaggered()
        {
            // Does up to clicks expansions in this call. Calling this without a prior begin call
            // works on whatever state the lists hold.
            for (int n = 0; n < clicks; n++)
            {
                // The budget is decremented before expanding, so MaxClicks of 5 allows 4
                // expansions: the fifth decrement reaches 0 and returns.
                maxClicks--;
                // Running out of budget reports completion with path left empty, the same as an
                // unreachable goal.
                if (maxClicks <= 0)
                {
                    return true;
                }
                int nodeIndex = 0;
                if (open.Count > 0)
                {
                    int nodeF = open[nodeIndex].f;
                    if (open.Count > 1)
                    {
                        for (int i = 1; i < open.Count; i++)
                        {
                            if (open[i].f < nodeF)
                            {
                                nodeF = open[i].f;
                                nodeIndex = i;
                            }
                        }
                    }

                    closed.Add(open[nodeIndex]);
                    open.RemoveAt(nodeIndex);

                    // The goal test and rebuilding are the same as in findPathInstant; here a
                    // completed route returns true.
                    if (closed.Last().coordinates == goal)
                    {
                        Point targetCoord = goal;
                        while (true)
                        {
                            for (int i = closed.Count - 1; i >= 0; i--)
                            {
                                if (closed[i].coordinates == targetCoord)
                                {
                                    path.Add(closed[i].coordinates);
                                    targetCoord = closed[i].parentCoordinates;
                                    closed.RemoveAt(i);
                                    if (path.Last() == start)
                                    {
                                        return true;
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    ///////////
                    bool topLeft = true;
                    bool topRight = true;

                    bool bottomLeft = true;
                    bool bottomRight = true;

                    if (!processAdjacentNode(new Point(closed.Last().coordinates.X, closed.Last().coordinates.Y - 1), goal, map, floor))
                    {
                        topLeft = false;
                        topRight = false;
                    }

                    if (!processAdjacentNode(new Point(closed.Last().coordinates.X, closed.Last().coordinates.Y + 1), goal, map, floor))
                    {
                        bottomLeft = false;
                        bottomRight = false;
                    }

                    if (!processAdjacentNode(new Point(closed.Last().coordinates.X - 1, closed.Last().coordinates.Y), goal, map, floor))
                    {
                        topLeft = false;
                        bottomLeft = false;
                    }

                    if (!processAdjacentNode(new Point(closed.Last().coordinates.X + 1, closed.Last().coordinates.Y), goal, map, floor))
                    {
                        topRight = false;
                        bottomRight = false;
                    }

                    if (topLeft)
                        processAdjacentNode(new Point(closed.Last().coordinates.X - 1, closed.Last().coordinates.Y - 1), goal, map, floor);
                    if (topRight)
                        processAdjacentNode(new Point(closed.Last().coordinates.X + 1, closed.Last().coordinates.Y - 1), goal, map, floor);

                    if (bottomLeft)
                        processAdjacentNode(new Point(closed.Last().coordinates.X - 1, closed.Last().coordinates.Y + 1), goal, map, floor);
                    if (bottomRight)
                        processAdjacentNode(new Point(closed.Last().coordinates.X + 1, closed.Last().coordinates.Y + 1), goal, map, floor);
                    /////////
                }
                else
                {   // if no nodes left, exit the functio
                    return true;
                }
            }
            // False means the search is still running and the caller should call again on a later
            // update.
            return false;
        }
        #endregion

        /// <returns> bool indicating if the node is inside the area and walkable </returns>
        bool processAdjacentNode(Point nodeCoordinates, Point goal, byte[,,] map, int floor)
        {
            // Checks one neighbour of closed.Last(). It returns false only for a cell outside the
            // area or with a nonzero map byte, and that result decides whether the diagonals are
            // tried.
            int X = nodeCoordinates.X;
            int Y = nodeCoordinates.Y;
            // Bounds are checked before indexing the map, so cells past the map edge are never
            // read when the area lies within the map.
            if (X >= areaX.X && X <= areaX.Y && Y >= areaY.X && Y <= areaY.Y)
            {
                if (map[X, Y, floor] == 0)
                {
                    // Linear scan, so each neighbour check costs time in proportion to the number
                    // of expanded nodes.
                    for (int i = 0; i < closed.Count; i++)
                    {
                        if (X == closed[i].coordinates.X && Y == closed[i].coordinates.Y)
                        {
                            return true;    // skip if already in closed list
                        }
                    }

                    // A step that changes both X and Y is diagonal and costs 14, otherwise 10. For
                    // example, a parent with g 20 gives a diagonal neighbour g 34 and a straight
                    // one g 30.
                    int nodeG = closed.Last().g + (X != closed.Last().coordinates.X && Y != closed.Last().coordinates.Y ? 14 : 10);

                    for (int i = 0; i < open.Count; i++)
                    {
                        if (X == open[i].coordinates.X && Y == open[i].coordinates.Y)
                        {
                            // A cheaper route re-parents the open node; an equal or higher cost
                            // leaves it as it is.
                            if (open[i].g > nodeG)
                            {
                                // The copy is changed and stored back, because Node is a struct
                                // and changing open[i] directly would only change a temporary.
                                Node node = open[i];
                                node.changeParent(closed.Last(), nodeG);
                                open[i] = node;
                            }
                            return true;    // already in open list
                        }
                    }

                    // h is the grid distance with diagonal steps, scaled by 10 so it is in the
                    // same units as the step costs.
                    open.Add(new Node(new Point(X, Y), closed.Last(), nodeG, calculateDiagonalDistance(new Point(X, Y), goal)));
                    return true;
                }
                else
                {
                    // Nonzero map bytes block the cell, and this false also disables the diagonals
                    // next to it.
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Heuristic h in the same 10/14 units as g, always zero or more and zero only at the goal.
        /// </summary>
        int calculateDiagonalDistance(Point start, Point goal)
        {
            int distanceX = Math.Abs(start.X - goal.X);
            int distanceY = Math.Abs(start.Y - goal.Y);
            // Diagonal steps cost 14, so the shorter axis is covered diagonally: from (2,3) to
            // (5,7) the estimate is (3 + 4) * 10 - 3 * 6 = 52, never more than the real cost.
            return (distanceX + distanceY) * 10 - Math.Min(distanceX, distanceY) * 6;
        }
    }
}
