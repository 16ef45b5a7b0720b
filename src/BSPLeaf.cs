/*
 * Builds a floor plan by cutting a grid rectangle in two again and again, and the leaves of the
 * resulting tree become rooms. Each piece stops splitting when it is too small, too deep or
 * randomly left whole. The working order is setUp (fills the static limits and floor shared by
 * every node), create on the root, connectRooms, fillRoughCollisionGrid, then createRooms.
 * createRooms must come last because it rewrites leaf areas and door coordinates in scaled units,
 * while the other methods read them as grid cells. Doors are stored only on leaves, as one
 * coordinate per wall. pushDoor and removeDoor pass a request down to the leaf that owns that
 * stretch of wall, and connectToSpecificRoom looks for a leaf lying on a given edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace ScaryHouse
{
    public class BSPLeaf
    {
        /// <summary>
        /// Cell rectangle this node covers. The two children tile it exactly, with the second child
        /// starting on the first one's exclusive Right or Bottom.
        /// </summary>
        private Rectangle area;
        /// <summary>
        /// True when child 0 sits above child 1, false when child 0 sits left of child 1. It only
        /// matters while children exist, since create may flip it and then return as a leaf.
        /// </summary>
        private bool horizontalSplit;
        /// <summary>
        /// Static limits shared by every node of every tree, so setUp on any instance changes them
        /// for all of them.
        /// </summary>
        private static int minLevel;
        private static int maxLevel;
        private static int maxSplitOffset;
        /// <summary>
        /// Smallest width and depth, in cells, that either part of a split may have; a cut leaving
        /// a smaller part is rejected.
        /// </summary>
        private static int minRoomWidth = 5;
        private static int minRoomDepth = 5;
        /// <summary>
        /// Either both entries are null, making a leaf, or both are set; every method tests only
        /// entry 0 to tell the two apart.
        /// </summary>
        private BSPLeaf[] childLeaves = new BSPLeaf[2];
        private int level;

        /// 0 = no door
        private float[] doorPositions = new float[4];

        /// <summary>
        /// Used as the room's vertical slot and as the third index of the collision grid. Because
        /// it is static, the last setUp decides the floor for every node.
        /// </summary>
        public static int floor;

        public BSPLeaf()
        {
        }

        /// <summary>
        /// Must run before create, which reads these limits; Floor is read again later by
        /// createRooms and fillRoughCollisionGrid.
        /// </summary>
        public void setUp(int MinLevel, int MaxLevel, int MaxSplitOffset, int Floor)
        {
            minLevel = MinLevel;
            maxLevel = MaxLevel;
            maxSplitOffset = MaxSplitOffset;
            floor = Floor;
        }

        /// <summary>
        /// Cuts along the longer side first and falls back to the other side if either part would
        /// be under the minimum size. If both cuts fail, the node stays a leaf.
        /// </summary>
        public void create(int Level, Rectangle Area)
        {
            level = Level;
            area = Area;

            // Nodes at maxLevel or deeper always stay leaves.
            if (level < maxLevel)
            {
                // From minLevel on, each node has a one-in-three chance to stay whole, because
                // Next(0, 3) returns 0, 1 or 2, so leaf depth is not fixed.
                if (level >= minLevel
                    && Game1.random.Next(0, 3) == 0) return;

                // Next excludes its upper bound, so with maxSplitOffset 20 the fraction runs from
                // 0.30 to 0.69. The first part therefore gets 30 to 69 percent of the cut side,
                // truncated by the int cast.
                float splitOffset = Game1.random.Next(50 - maxSplitOffset, 50 + maxSplitOffset) / 100f;

                // Tall areas are cut across their height, and wide or square ones across their
                // width. Example: 20x12 is cut vertically, and at offset 0.4 the parts are 8 and
                // 12 wide.
                horizontalSplit = area.Width < area.Height;
                if (horizontalSplit)
                {
                    //horizontal split
                    Rectangle a = new Rectangle(area.X, area.Y, area.Width, (int)(area.Height * splitOffset));
                    // The second part takes the remainder, so the two heights add up to
                    // area.Height exactly despite truncation.
                    Rectangle b = new Rectangle(area.X, a.Bottom,
                        area.Width, area.Height - a.Height);

                    // Example: an 8x12 area cut at 0.4 gives a top part 4 high, under
                    // minRoomDepth, so the vertical cut is tried. That cut gives a part 3 wide, so
                    // the node stays a leaf.
                    if (a.Width < minRoomWidth || b.Width < minRoomWidth
                        || a.Height < minRoomDepth || b.Height < minRoomDepth)
                    {
                        horizontalSplit = false;

                        //vertical split
                        Rectangle c = new Rectangle(area.X, area.Y, (int)(area.Width * splitOffset), area.Height);
                        Rectangle d = new Rectangle(c.Right, area.Y, area.Width - c.Width, area.Height);

                        if (c.Width < minRoomWidth || d.Width < minRoomWidth
                            || c.Height < minRoomDepth || d.Height < minRoomDepth) return;

                        // Children are created only after a valid cut, which keeps childLeaves
                        // both null or both set.
                        childLeaves[0] = new BSPLeaf();
                        childLeaves[1] = new BSPLeaf();
                        childLeaves[0].create(level + 1, c);
                        childLeaves[1].create(level + 1, d);
                    }
                    else
                    {
                        childLeaves[0] = new BSPLeaf();
                        childLeaves[1] = new BSPLeaf();
                        childLeaves[0].create(level + 1, a);
                        childLeaves[1].create(level + 1, b);
                    }
                }
                else
                {
                    //vertical split
                    Rectangle a = new Rectangle(area.X, area.Y, (int)(area.Width * splitOffset), area.Height);
                    Rectangle b = new Rectangle(a.Right, area.Y, area.Width - a.Width, area.Height);

                    // Mirror of the fallback above: a vertical cut that is too narrow is retried
                    // as a horizontal cut before the node gives up.
                    if (a.Width < minRoomWidth || b.Width < minRoomWidth
                        || a.Height < minRoomDepth || b.Height < minRoomDepth)
                    {
                        horizontalSplit = true;

                        //horizontal split
                        Rectangle c = new Rectangle(area.X, area.Y, area.Width, (int)(area.Height * splitOffset));
                        Rectangle d = new Rectangle(area.X, c.Bottom,
                            area.Width, area.Height - c.Height);

                        if (c.Width < minRoomWidth || d.Width < minRoomWidth
                            || c.Height < minRoomDepth || d.Height < minRoomDepth) return;

                        childLeaves[0] = new BSPLeaf();
                        childLeaves[1] = new BSPLeaf();
                        childLeaves[0].create(level + 1, c);
                        childLeaves[1].create(level + 1, d);
                    }
                    else
                    {
                        childLeaves[0] = new BSPLeaf();
                        childLeaves[1] = new BSPLeaf();
                        childLeaves[0].create(level + 1, a);
                        childLeaves[1].create(level + 1, b);
                    }
                }
            }
        }

        /// <summary>
        /// Works bottom-up: each half is connected internally first, then one door is placed
        /// through the wall between the two halves. A door needs a leaf on each side to accept the
        /// same point. Up to 50 random points are tried, and if none fits, the halves get no door
        /// from this node.
        /// </summary>
        public void connectRooms()
        {
            if (childLeaves[0] != null)
            {
                childLeaves[0].connectRooms();
                childLeaves[1].connectRooms();

                if (horizontalSplit)
                {
                    for (int i = 0; i < 50; i++)
                    {
                        // Random.Next excludes its upper bound, so X ranges over area.X ..
                        // Right-2. The door row is the first row of the lower half
                        // (childLeaves[0].area.Bottom equals childLeaves[1].area.Y).
                        Point DoorCoordinates = new Point(Game1.random.Next(childLeaves[0].area.X, childLeaves[0].area.Right - 1),
                            childLeaves[0].area.Bottom);

                        // The upper half stores the door on its bottom wall (2) and the lower half
                        // on its top wall (0). If the lower side refuses the point, the upper
                        // side's door is taken back so no one-sided door remains.
                        if (childLeaves[0].pushDoor(2, DoorCoordinates))
                        {
                            if (childLeaves[1].pushDoor(0, DoorCoordinates))
                            {
                                break;
                            }
                            childLeaves[0].removeDoor(2, DoorCoordinates);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 50; i++)
                    {
                        // The point lies on the first column of the right half, with Y drawn from
                        // the left half's area.Y up to Bottom - 2.
                        Point DoorCoordinates = new Point(childLeaves[0].area.Right,
                            Game1.random.Next(childLeaves[0].area.Y, childLeaves[0].area.Bottom - 1));

                        // The left half stores the door on its right wall (1) and the right half
                        // on its left wall (3), with the same undo if the second step fails.
                        if (childLeaves[0].pushDoor(1, DoorCoordinates))
                        {
                            if (childLeaves[1].pushDoor(3, DoorCoordinates))
                            {
                                break;
                            }
                            childLeaves[0].removeDoor(1, DoorCoordinates);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches the leaves depth-first, child 0 first, for one whose edge lies on
        /// DoorCoordinates facing the given wall of another room, and records a door on the
        /// opposite wall. The first leaf that accepts wins; false means no leaf fits.
        /// </summary>
        public bool connectToSpecificRoom(byte wallIndexOfConnectingRoom, Point DoorCoordinates)
        {
            if (childLeaves[0] != null)
            {
                if (childLeaves[0].connectToSpecificRoom(wallIndexOfConnectingRoom, DoorCoordinates)) return true;
                if (childLeaves[1].connectToSpecificRoom(wallIndexOfConnectingRoom, DoorCoordinates)) return true;
                return false;
            }


            // Each wall of the other room maps to the opposite wall here: 0 to 2, 1 to 3, 2 to 0
            // and 3 to 1. The point must lie exactly on that edge line and more than one cell in
            // from both ends.
            switch (wallIndexOfConnectingRoom)
            {
                case 0:
                    // Bottom is exclusive, so this matches the row just below this leaf. Example:
                    // with area X 10, width 8, Y 0 and height 6, the point (14, 6) is accepted and
                    // (11, 6) is not.
                    if (DoorCoordinates.Y == area.Bottom
                        && DoorCoordinates.X > area.X + 1 && DoorCoordinates.X < area.Right - 1)
                    {
                        doorPositions[2] = DoorCoordinates.X;
                        return true;
                    }
                    return false;
                case 1:
                    if (DoorCoordinates.X == area.X
                        && DoorCoordinates.Y > area.Y + 1 && DoorCoordinates.Y < area.Bottom - 1)
                    {
                        doorPositions[3] = DoorCoordinates.Y;
                        return true;
                    }
                    return false;
                case 2:
                    if (DoorCoordinates.Y == area.Y
                        && DoorCoordinates.X > area.X + 1 && DoorCoordinates.X < area.Right - 1)
                    {
                        doorPositions[0] = DoorCoordinates.X;
                        return true;
                    }
                    return false;
                case 3:
                    if (DoorCoordinates.X == area.Right
                        && DoorCoordinates.Y > area.Y + 1 && DoorCoordinates.Y < area.Bottom - 1)
                    {
                        doorPositions[1] = DoorCoordinates.Y;
                        return true;
                    }
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Unlike connectToSpecificRoom, this never compares the point with the edge line; it only
        /// routes by position along the wall, so callers pass a point on this node's own wall. It
        /// returns false for wall values above 3 or when the leaf refuses the position.
        /// </summary>
        private bool pushDoor(byte wall, Point position)
        {
            if (childLeaves[0] != null)
            {
                // The top wall belongs to child 0 and the bottom wall to child 1 when the children
                // are stacked. The left wall belongs to child 0 and the right wall to child 1 when
                // they sit side by side. Along the cut, the point picks whichever child's margined
                // range contains it.
                switch (wall)
                {
                    case 0:
                        if (horizontalSplit)
                            return childLeaves[0].pushDoor(wall, position);

                        // Positions in the first two cells of childLeaves[1] fall through to it and
                        // are rejected there by its own range check.
                        if (position.X > childLeaves[0].area.X + 1 && position.X < childLeaves[0].area.Right - 1)
                            return childLeaves[0].pushDoor(wall, position);
                        return childLeaves[1].pushDoor(wall, position);
                    case 1:
                        if (horizontalSplit)
                        {
                            // A point in child 0's last cell also falls to child 1 and is refused
                            // there, so no door lands right beside an inner corner.
                            if (position.Y > childLeaves[0].area.Y + 1 && position.Y < childLeaves[0].area.Bottom - 1)
                                return childLeaves[0].pushDoor(wall, position);
                            return childLeaves[1].pushDoor(wall, position);
                        }
                        return childLeaves[1].pushDoor(wall, position);
                    case 2:
                        if (horizontalSplit)
                            return childLeaves[1].pushDoor(wall, position);

                        if (position.X > childLeaves[0].area.X + 1 && position.X < childLeaves[0].area.Right - 1)
                            return childLeaves[0].pushDoor(wall, position);
                        return childLeaves[1].pushDoor(wall, position);
                    case 3:
                        if (horizontalSplit)
                        {
                            if (position.Y > childLeaves[0].area.Y + 1 && position.Y < childLeaves[0].area.Bottom - 1)
                                return childLeaves[0].pushDoor(wall, position);
                            return childLeaves[1].pushDoor(wall, position);
                        }
                        return childLeaves[0].pushDoor(wall, position);
                }
                return false;
            }

            switch (wall)
            {
                case 0:
                    // Example: area X 10 with width 8 accepts X from 12 to 16, refusing the two
                    // cells at each end.
                    if (position.X > area.X + 1 && position.X < area.Right - 1)
                    {
                        doorPositions[wall] = position.X;
                        return true;
                    }
                    return false;
                case 1:
                    if (position.Y > area.Y + 1 && position.Y < area.Bottom - 1)
                    {
                        doorPositions[wall] = position.Y;
                        return true;
                    }
                    return false;
                case 2:
                    if (position.X > area.X + 1 && position.X < area.Right - 1)
                    {
                        doorPositions[wall] = position.X;
                        return true;
                    }
                    return false;
                case 3:
                    if (position.Y > area.Y + 1 && position.Y < area.Bottom - 1)
                    {
                        doorPositions[wall] = position.Y;
                        return true;
                    }
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Uses the same routing as pushDoor, so it reaches the leaf that accepted the door at this
        /// position. connectRooms calls it only for walls 1 and 2, where that leaf's entry is reset
        /// to 0.
        /// </summary>
        private void removeDoor(byte wall, Point position)
        {
            if (childLeaves[0] != null)
            {
                switch (wall)
                {
                    case 0:
                        if (horizontalSplit)
                            childLeaves[0].removeDoor(wall, position);
                        else
                        {
                            if (position.X > childLeaves[0].area.X + 1 && position.X < childLeaves[0].area.Right - 1)
                                childLeaves[0].removeDoor(wall, position);
                            else
                                childLeaves[1].removeDoor(wall, position);
                        }
                        break;
                    case 1:
                        if (horizontalSplit)
                        {
                            if (position.Y > childLeaves[0].area.Y + 1 && position.Y < childLeaves[0].area.Bottom - 1)
                                childLeaves[0].removeDoor(wall, position);
                            else
                                childLeaves[1].removeDoor(wall, position);
                        }
                        else
                            childLeaves[1].removeDoor(wall, position);
                        break;
                    case 2:
                        if (horizontalSplit)
                            childLeaves[1].removeDoor(wall, position);
                        else
                        {
                            if (position.X > childLeaves[0].area.X + 1 && position.X < childLeaves[0].area.Right - 1)
                                childLeaves[0].removeDoor(wall, position);
                            else
                                childLeaves[1].removeDoor(wall, position);
                        }
                        break;
                    case 3:
                        if (horizontalSplit)
                        {
                            if (position.Y > childLeaves[0].area.Y + 1 && position.Y < childLeaves[0].area.Bottom - 1)
                                childLeaves[0].removeDoor(wall, position);
                            else
                                childLeaves[1].removeDoor(wall, position);
                        }
                        else
                            childLeaves[0].removeDoor(wall, position);
                        break;
                }
            }
            else
            {
                switch (wall)
                {
                    case 0:
                        if (position.X > area.X + 1 && position.X < area.Right - 1)
                            doorPositions[wall] = 0;
                        break;
                    case 1:
                        if (position.Y > area.Y + 1 && position.Y < area.Bottom - 1)
                            doorPositions[wall] = 0;
                        break;
                    case 2:
                        if (position.X > area.X + 1 && position.X < area.Right - 1)
                            doorPositions[wall] = 0;
                        break;
                    case 3:
                        if (position.Y > area.Y + 1 && position.Y < area.Bottom - 1)
                            doorPositions[wall] = position.Y;
                        break;
                }
            }
        }

        /// <summary>
        /// Leaves add their rooms depth-first, child 0 before child 1, and each passes the list
        /// count before adding as the second Room argument.
        /// </summary>
        public void createRooms(List<Room> roomsList)
        {
            if (childLeaves[0] == null)
            {
                // Overwrites area here and doorPositions below in place, after which they are no
                // longer cell values. The grid methods must therefore run first, and a second call
                // would scale the values again.
                area = new Rectangle(area.X * Constants.PFGridScale, area.Y * Constants.PFGridScale,
                    area.Width * Constants.PFGridScale, area.Height * Constants.PFGridScale);

                for (int i = 0; i < doorPositions.Length; i++)
                {
                    doorPositions[i] *= Constants.PFGridScale;
                    // Zero stays zero and keeps meaning no door; a door at cell 14 becomes 14 *
                    // PFGridScale + 50.
                    if (doorPositions[i] > 0)
                        doorPositions[i] += 50;
                }

                // The room is area width by standard height by area height. Its centre is the
                // middle of the area, at 300 * (floor + 0.5) vertically, for example 450 on floor
                // 1.
                roomsList.Add(new Room(floor, roomsList.Count(),
                    new Vector3(area.Width, Constants.roomHeightStandard, area.Height),
                    new Vector3(area.X + area.Width * 0.5f,
                        300 * (floor + 0.5f),
                        area.Y + area.Height * 0.5f),
                    doorPositions));
            }
            else
            {
                childLeaves[0].createRooms(roomsList);
                childLeaves[1].createRooms(roomsList);
            }
        }

        /// <summary>
        /// Every node, not only leaves, draws its outline after its children have drawn theirs.
        /// Doors that children already stamped survive because cells holding 5 are skipped.
        /// </summary>
        public void fillRoughCollisionGrid(byte[,,] startCollisionGrid)
        {
            if (childLeaves[0] != null)
            {
                childLeaves[0].fillRoughCollisionGrid(startCollisionGrid);
                childLeaves[1].fillRoughCollisionGrid(startCollisionGrid);
            }

            // On the top row 0 becomes 1, and 2 or 4 from a side column becomes 6 or 7. On the
            // bottom row 0 becomes 3, 2 becomes 8 and 4 becomes 9. The column loop uses matching
            // pairs, so the result does not depend on order. On a fresh grid the top-left corner
            // goes 0, 1, 7, the top-right 0, 1, 6, the bottom-left 0, 3, 9 and the bottom-right 0,
            // 3, 8.
            for (int i = area.X; i < area.Right; i++)
            {
                if (startCollisionGrid[i, area.Y, floor] != 5)
                {
                    if (startCollisionGrid[i, area.Y, floor] == 0)
                        startCollisionGrid[i, area.Y, floor] = 1;
                    else if (startCollisionGrid[i, area.Y, floor] == 2)
                        startCollisionGrid[i, area.Y, floor] = 6;
                    else if (startCollisionGrid[i, area.Y, floor] == 4)
                        startCollisionGrid[i, area.Y, floor] = 7;
                }

                if (startCollisionGrid[i, area.Bottom - 1, floor] != 5)
                {
                    if (startCollisionGrid[i, area.Bottom - 1, floor] == 0)
                        startCollisionGrid[i, area.Bottom - 1, floor] = 3;
                    else if (startCollisionGrid[i, area.Bottom - 1, floor] == 2)
                        startCollisionGrid[i, area.Bottom - 1, floor] = 8;
                    else if (startCollisionGrid[i, area.Bottom - 1, floor] == 4)
                        startCollisionGrid[i, area.Bottom - 1, floor] = 9;
                }
            }

            // Any value not listed in a branch, such as an edge value already set from the same
            // side, is left as it is.
            for (int j = area.Y; j < area.Bottom; j++)
            {
                if (startCollisionGrid[area.X, j, floor] != 5)
                {
                    if (startCollisionGrid[area.X, j, floor] == 0)
                        startCollisionGrid[area.X, j, floor] = 4;
                    else if (startCollisionGrid[area.X, j, floor] == 1)
                        startCollisionGrid[area.X, j, floor] = 7;
                    else if (startCollisionGrid[area.X, j, floor] == 3)
                        startCollisionGrid[area.X, j, floor] = 9;
                }

                if (startCollisionGrid[area.Right - 1, j, floor] != 5)
                {
                    if (startCollisionGrid[area.Right - 1, j, floor] == 0)
                        startCollisionGrid[area.Right - 1, j, floor] = 2;
                    else if (startCollisionGrid[area.Right - 1, j, floor] == 1)
                        startCollisionGrid[area.Right - 1, j, floor] = 6;
                    else if (startCollisionGrid[area.Right - 1, j, floor] == 3)
                        startCollisionGrid[area.Right - 1, j, floor] = 8;
                }
            }

            // Doors are stamped last as 5, and only leaves hold door values. For a door from
            // connectRooms, the upper leaf writes its row Bottom - 1 and the lower leaf writes its
            // first row, so both wall rows open at one X.
            if (doorPositions[3] > 0)
                startCollisionGrid[area.X, (int)doorPositions[3], floor] = 5;

            if (doorPositions[0] > 0)
                startCollisionGrid[(int)doorPositions[0], area.Y, floor] = 5;

            if (doorPositions[1] > 0)
                startCollisionGrid[area.Right - 1, (int)doorPositions[1], floor] = 5;

            if (doorPositions[2] > 0)
                startCollisionGrid[(int)doorPositions[2], area.Bottom - 1, floor] = 5;
        }
    }
}
