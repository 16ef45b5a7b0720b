using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ScaryHouse
{
    //used for a list of all the open and closed nodes.
    public struct RoomNode
    {
        /// <summary>
        /// RoomNode is a struct, so a copy read out of a list has to be written back after it is
        /// changed, or the change is lost.
        /// </summary>
        public int index;
        public int parentIndex;
        public int g;//actual distance from the start.
        public int h;//estimated distance to the goal.
        public int f;//g+h

        /// <summary>
        /// This is the start node. It is its own parent, which is what ends path reconstruction,
        /// and all its costs are zero.
        /// </summary>
        public RoomNode(int index)
        {
            this.index = index;
            this.parentIndex = index;
            this.g = 0;
            this.h = 0;
            this.f = 0;
        }
        /// <summary>
        /// f is fixed here as G + H. The h value stays the same for the node's whole life.
        /// </summary>
        public RoomNode(int index, RoomNode Parent, int G, int H)
        {
            this.index = index;
            this.parentIndex = Parent.index;
            this.g = G;
            this.h = H;
            this.f = this.g + this.h;
        }
        /// <summary>
        /// Only the parent and g move when a cheaper route is found; h is kept, so f changes by the
        /// same amount as g.
        /// </summary>
        public void changeParent(RoomNode Parent, int G)
        {
            this.parentIndex = Parent.index;
            this.g = G;
            this.f = this.g + this.h;
        }
    }
    /// <summary>
    /// Open, closed and path live on the instance, so one instance runs one search at a time. Any
    /// begin or instant call throws away a search still in progress.
    /// </summary>
    public class RoomPathFinder
    {
        List<RoomNode> open = new List<RoomNode>();
        List<RoomNode> closed = new List<RoomNode>();

        /// <summary>
        /// Room indices from goal to start: goal first, start last. Empty when no route was found.
        /// </summary>
        public List<int> path = new List<int>();
        
        /// <summary>
        /// Static, so every RoomPathFinder shares it and setUp on any instance replaces the rooms
        /// for all of them. It must be set before any search.
        /// </summary>
        static List<Room> rooms;

        /// <summary>
        /// start, goal, clicks and maxClicks are only read by the staggered searches. The instant
        /// searches take start and goal as parameters that hide these fields.
        /// </summary>
        int start, goal, clicks, maxClicks, floor;

        #region setup
        public void setUp(List<Room> roomList)
        {
            rooms = roomList;
        }
        
        #endregion

        #region pathfinding

        /// <summary>
        /// Does at most 2000 expansions. If the open list empties first, the remaining passes do
        /// nothing and path stays empty.
        /// </summary>
        public void findPathInstant(int start, int goal, int Floor)
        {
            floor = Floor;

            //Clear all the nodes.
            open.Clear();
            closed.Clear();
            path.Clear();

            //start from the start.
            open.Add(new RoomNode(start));

            //find the path with A*
            for (int c = 0; c < 2000; c++)
            {
                //find node in the open list with the lowest f.
                int lowestIndex = 0;

                if (open.Count > 0)
                {
                    int lowestF = open[lowestIndex].f;

                    if (open.Count > 1)
                    {
                        for (int i = 1; i < open.Count; i++)
                        {
                            // The strict < keeps the earliest-added node among equal f values, so
                            // ties go in insertion order.
                            if (open[i].f < lowestF)
                            {
                                lowestF = open[i].f;
                                lowestIndex = i;
                            }
                        }
                    }
                
                    //add it to the closed list
                    closed.Add(open[lowestIndex]);
                    //remove it from the open list
                    open.RemoveAt(lowestIndex);

                    //if it is the goal, find the path.
                    if (closed.Last().index == goal)
                    {
                        // Rebuild the route by following parentIndex back from the goal. It stops
                        // once the start, whose parent is itself, has been appended.
                        int pathIndex = goal;
                        while (true)
                        {
                            // Each room is in closed at most once, because processAdjacentNode
                            // never reopens a closed room or adds a room twice to open. Removing
                            // each entry once it is used shortens later scans.
                            for (int d = closed.Count - 1; d >= 0; d--)
                            {
                                if (closed[d].index == pathIndex)
                                {
                                    path.Add(closed[d].index);
                                    pathIndex = closed[d].parentIndex;
                                    closed.RemoveAt(d);

                                    //if the last element was the start
                                    if (path.Last() == start)
                                    {
                                        return;
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    //search adjacent nodes.
                    for (int n = 0; n < rooms[closed.Last().index].door1Present.Length; n++)
                    {
                        //first adjacency
                        if (rooms[closed.Last().index].adjacentIndex[n] >= 0)//if the adjacent index is not -1...
                        {

                            // door1Present.Length sets how many slots are read, so adjacentIndex
                            // and adjacentIndex2 must be at least that long. A negative entry
                            // means no link.
                            processAdjacentNode(rooms[closed.Last().index].adjacentIndex[n], goal, floor);

                        }

                        //second adjacency
                        if (rooms[closed.Last().index].adjacentIndex2[n] >= 0)
                        {

                            processAdjacentNode(rooms[closed.Last().index].adjacentIndex2[n], goal, floor);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets up a search that updateFindPathStaggered carries out in pieces. Clicks is the
        /// number of expansions per update call and MaxClicks is the budget over all calls.
        /// </summary>
        public void beginFindPathStaggered(int Start, int Goal, int Clicks, int MaxClicks, int Floor)
        {
            //reset random variables
            floor = Floor;

            //Clear all the nodes.
            open.Clear();
            closed.Clear();
            path.Clear();

            start = Start;
            goal = Goal;
            clicks = Clicks;
            maxClicks = MaxClicks;

            //Start from the start.
            open.Add(new RoomNode(start));
        }
        /// <summary>
        /// Returns true when finished: the route was found and path is filled, the open list ran
        /// empty, or the budget is spent with path empty. False means call again later.
        /// </summary>
        public bool updateFindPathStaggered()
        {
            for (int c = 0; c < clicks; c++)
            {
                // The budget is counted down before the expansion, so a MaxClicks of N allows only
                // N - 1 expansions.
                maxClicks--;

                if (maxClicks <= 0)//if the max amount of nodes to go through is reached.
                {
                    return true;
                }

                //find node in the open list with the lowest f.
                int lowestIndex = 0;

                if (open.Count > 0)
                {
                    int lowestF = open[lowestIndex].f;

                    if (open.Count > 1)
                    {
                        for (int i = 1; i < open.Count; i++)
                        {
                            if (open[i].f < lowestF)
                            {
                                lowestF = open[i].f;
                                lowestIndex = i;
                            }
                        }
                    }

                    //add it to the closed list
                    closed.Add(open[lowestIndex]);
                    //remove it from the open list
                    open.RemoveAt(lowestIndex);

                    //if it is the goal, find the path.
                    if (closed.Last().index == goal)
                    { 
                        int pathIndex = goal;
                        while (true)
                        {
                            for (int d = closed.Count - 1; d >= 0; d--)
                            {
                                if (closed[d].index == pathIndex)
                                {
                                    path.Add(closed[d].index);
                                    pathIndex = closed[d].parentIndex;
                                    closed.RemoveAt(d);

                                    //if the last element was the start
                                    if (path.Last() == start)
                                    {
                                        return true;
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    //search adjacent nodes.
                    for (int n = 0; n < rooms[closed.Last().index].door1Present.Length; n++)
                    {
                        //first adjacency
                        if (rooms[closed.Last().index].adjacentIndex[n] >= 0)//if the adjacent index is not -1...
                        {
                            
                            processAdjacentNode(rooms[closed.Last().index].adjacentIndex[n], goal, floor);
                            
                        }

                        //second adjacency
                        if (rooms[closed.Last().index].adjacentIndex2[n] >= 0)
                        {
                            
                            processAdjacentNode(rooms[closed.Last().index].adjacentIndex2[n], goal, floor);
                            
                        }
                    }
                }
                else//if the path cannot be found.
                {
                    // Every reachable room was closed without reaching the goal, so path stays
                    // empty.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same as findPath but does not ever take the path from start to goal.
        /// </summary>
        public void findAlternatePathInstant(int start, int goal, int Floor)
        {
            floor = Floor;

            //Clear all the nodes.
            open.Clear();
            closed.Clear();
            path.Clear();

            //start from the start.
            open.Add(new RoomNode(start));

            //find the path with A*
            for (int c = 0; c < 2000; c++)
            {
                //find node in the open list with the lowest f.
                int lowestIndex = 0;

                if (open.Count > 0)
                {
                    int lowestF = open[lowestIndex].f;

                    if (open.Count > 1)
                    {
                        for (int i = 1; i < open.Count; i++)
                        {
                            if (open[i].f < lowestF)
                            {
                                lowestF = open[i].f;
                                lowestIndex = i;
                            }
                        }
                    }

                    //add it to the closed list
                    closed.Add(open[lowestIndex]);
                    //remove it from the open list
                    open.RemoveAt(lowestIndex);

                    //if it is the goal, find the path.
                    if (closed.Last().index == goal)
                    {
                        int pathIndex = goal;
                        while (true)
                        {
                            for (int d = closed.Count - 1; d >= 0; d--)
                            {
                                if (closed[d].index == pathIndex)
                                {
                                    path.Add(closed[d].index);
                                    pathIndex = closed[d].parentIndex;
                                    closed.RemoveAt(d);

                                    //if the last element was the start
                                    if (path.Last() == start)
                                    {
                                        return;
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    //search adjacent nodes.
                    for (int n = 0; n < rooms[closed.Last().index].door1Present.Length; n++)
                    {
                        //first adjacency
                        if (rooms[closed.Last().index].adjacentIndex[n] >= 0)//if the adjacent index is not -1...
                        {
                            // A link is skipped only when it touches both start and goal, which is
                            // the direct start-goal link in either direction. With start 2 and
                            // goal 5, links 2-5 and 5-2 are skipped and 2-3 is kept. The current
                            // room is checked through its own index field.
                            if ((rooms[closed.Last().index].index != start && rooms[closed.Last().index].adjacentIndex[n] != start) || (rooms[closed.Last().index].index != goal && rooms[closed.Last().index].adjacentIndex[n] != goal))
                            {
                                processAdjacentNode(rooms[closed.Last().index].adjacentIndex[n], goal, floor);
                            }
                        }

                        //second adjacency
                        if (rooms[closed.Last().index].adjacentIndex2[n] >= 0)
                        {
                            if ((rooms[closed.Last().index].index != start && rooms[closed.Last().index].adjacentIndex2[n] != start) || (rooms[closed.Last().index].index != goal && rooms[closed.Last().index].adjacentIndex2[n] != goal))
                            {
                                processAdjacentNode(rooms[closed.Last().index].adjacentIndex2[n], goal, floor);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same setup as beginFindPathStaggered; run it with updateAlternateFindPathStaggered.
        /// </summary>
        public void beginFindAlternatePathStaggered(int Start, int Goal, int Clicks, int MaxClicks, int Floor)
        {
            //reset random variables
            floor = Floor;

            //Clear all the nodes.
            open.Clear();
            closed.Clear();
            path.Clear();

            start = Start;
            goal = Goal;
            clicks = Clicks;
            maxClicks = MaxClicks;

            //Start from the start.
            open.Add(new RoomNode(start));
        }
        /// <summary>
        /// Same return rules as updateFindPathStaggered, but the direct link between start and goal
        /// is never used.
        /// </summary>
        public bool updateAlternateFindPathStaggered()
        {
            for (int c = 0; c < clicks; c++)
            {
                maxClicks--;

                if (maxClicks <= 0)//if the max amount of nodes to go through is reached.
                {
                    return true;
                }

                //find node in the open list with the lowest f.
                int lowestIndex = 0;

                if (open.Count > 0)
                {
                    int lowestF = open[lowestIndex].f;

                    if (open.Count > 1)
                    {
                        for (int i = 1; i < open.Count; i++)
                        {
                            if (open[i].f < lowestF)
                            {
                                lowestF = open[i].f;
                                lowestIndex = i;
                            }
                        }
                    }

                    //add it to the closed list
                    closed.Add(open[lowestIndex]);
                    //remove it from the open list
                    open.RemoveAt(lowestIndex);

                    //if it is the goal, find the path.
                    if (closed.Last().index == goal)
                    {
                        int pathIndex = goal;
                        while (true)
                        {
                            for (int d = closed.Count - 1; d >= 0; d--)
                            {
                                if (closed[d].index == pathIndex)
                                {
                                    path.Add(closed[d].index);
                                    pathIndex = closed[d].parentIndex;
                                    closed.RemoveAt(d);

                                    //if the last element was the start
                                    if (path.Last() == start)
                                    {
                                        return true;
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    //search adjacent nodes.
                    for (int n = 0; n < rooms[closed.Last().index].door1Present.Length; n++)
                    {
                        //first adjacency
                        if (rooms[closed.Last().index].adjacentIndex[n] >= 0)//if the adjacent index is not -1...
                        {
                            if ((rooms[closed.Last().index].index != start && rooms[closed.Last().index].adjacentIndex[n] != start) || (rooms[closed.Last().index].index != goal && rooms[closed.Last().index].adjacentIndex[n] != goal))
                            {
                                processAdjacentNode(rooms[closed.Last().index].adjacentIndex[n], goal, floor);
                            }
                        }

                        //second adjacency
                        if (rooms[closed.Last().index].adjacentIndex2[n] >= 0)
                        {
                            if ((rooms[closed.Last().index].index != start && rooms[closed.Last().index].adjacentIndex2[n] != start) || (rooms[closed.Last().index].index != goal && rooms[closed.Last().index].adjacentIndex2[n] != goal))
                            {
                                processAdjacentNode(rooms[closed.Last().index].adjacentIndex2[n], goal, floor);
                            }
                        }
                    }
                }
                else//if the path cannot be found.
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Every link costs 10 whatever the room sizes; only h depends on the room positions.
        /// </summary>
        private void processAdjacentNode(int index, int goal, int floor)
        {
            //dont search any nodes that have already been closed.
            for (int d = 0; d < closed.Count; d++)
            {
                // A closed room is never reopened, so its first closing is final.
                if (closed[d].index == index)
                {
                    return;
                }
            }

            int g1 = closed.Last().g + 10;

            for (int d = 0; d < open.Count; d++)
            {
                if (index == open[d].index)
                {
                    // A room already in open is only changed when this route is cheaper.
                    if (open[d].g > g1)
                    {
                        // open[d] returns a copy of the struct, so the changed node has to be
                        // stored back into the list.
                        RoomNode node = open[d];
                        node.changeParent(closed.Last(), g1);
                        open[d] = node;
                    }
                    // Return in both cases so a room never appears twice in open.
                    return;
                }
            }
            //add it to the open list
            open.Add(new RoomNode(index, closed.Last(), g1, calculateManhattanDistance(rooms[index].boundingRect.Center, rooms[goal].boundingRect.Center)));
        }

        private int calculateManhattanDistance(Point start, Point goal)
        {
            int a = Math.Abs(start.X - goal.X);
            int b = Math.Abs(start.Y - goal.Y);

            // Scaled by 10 to match the link cost. Centers (2,3) and (5,7) give (3 + 4) * 10 = 70.
            return (a + b) * 10;
        }
        #endregion

    }
}
