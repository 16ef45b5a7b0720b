/*
 * Generates a two-storey house from a seed, then draws it each frame by walking from the camera's
 * room through the open doors it can see. create seeds the shared Game1.random and uses one reused
 * BSPLeaf to build a west wing and an east wing on each floor, connecting each wing to a central
 * main hall. It then appends the two hall rooms, so the halls are the last two entries of rooms.
 * The coarse startCollisionGrid collects wall codes while building, is expanded into the finer
 * mainCollisionGrid, and is then reduced to 0/1 for path finding. indexRooms makes facing rooms
 * share Door objects and record each other's index; draw, drawPrimaryRoom, drawClosePrimaryRoom
 * and drawAdjacentRoom use those values as list positions while aiming the shared playerSight rays
 * and recursing through doorways. The two exit leaves, the searched-item icon buffer and two debug
 * views sit beside this pipeline.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;
using Microsoft.Xna.Framework.Input;

namespace ScaryHouse
{
    public class House
    {
        /// <summary>
        /// Whole house footprint in world units: create sets it to the three column widths summed
        /// and the wing height, each multiplied by Constants.PFGridScale, and getHouseBounds
        /// exposes it.
        /// </summary>
        private Rectangle houseBounds;
        /// <summary>
        /// Main hall rectangle. create sets it in coarse grid cells, and fillCollisionGridMainHall
        /// multiplies every field by Constants.PFGridScale at the end of createMainHall. Any code
        /// that indexes startCollisionGrid with it (connectMainHall, setMainHallDoorStartGrid and
        /// the wall loops) must therefore run before that scaling. create reassigns it on each
        /// build, so the scaling never compounds across builds.
        /// </summary>
        private Rectangle mainHallBounds;
        /// <summary>
        /// Wing rectangles in coarse grid cells. Both are square, colWidth by colWidth, and start
        /// at row 0; createWing uses them on both floors and they are never rescaled.
        /// </summary>
        private Rectangle westWingBounds;
        private Rectangle eastWingBounds;

        /// <summary>
        /// Eight connection slots, indexed wall + index * 4, where wall is 0 top, 1 right, 2
        /// bottom, 3 left and index picks one half of that wall. connectMainHall stores the coarse
        /// coordinate along the wall: X for the top and bottom walls, Y for the left and right
        /// walls. createMainHall marks those cells and rewrites each non-zero slot in world units
        /// before handing the array to the ground-floor hall Room. A value of 0 means no connection
        /// was made.
        /// </summary>
        private float[] mainHallGFDoors;
        /// <summary>
        /// Same slot layout as mainHallGFDoors; it is filled while BSPLeaf.floor is 1 and is given
        /// to the first-floor hall.
        /// </summary>
        private float[] mainHall1FDoors;
        public Rectangle mainHallGFStairs;

        /// <summary>
        /// Read-only view of houseBounds; it is only meaningful after create has run.
        /// </summary>
        public Rectangle getHouseBounds
        {
            get { return houseBounds; }
        }

        /// <summary>
        /// The single BSPLeaf reused for all four wings. create calls setUp before the ground-floor
        /// wings, then again with last argument 1 before the first-floor wings. connectMainHall
        /// reads the static BSPLeaf.floor to choose which door array to fill.
        /// </summary>
        BSPLeaf level = new BSPLeaf();
        /// <summary>
        /// All rooms in build order: ground-floor west and east wings, first-floor west and east
        /// wings, then the ground-floor and first-floor halls. The draw methods index this list
        /// directly with values from adjacentIndex, mainHallGFIndex, mainHall1FIndex and the
        /// camera's roomIndex, so those values must be list positions.
        /// </summary>
        public List<Room> rooms = new List<Room>();
        public Rectangle mainHall1FStairsFull;
        public Rectangle mainHall1FStairsRight;
        public Rectangle mainHall1FStairsLeft;
        /// <summary>
        /// The two leaves of the front door. createFrontDoor places them and locks both with lock
        /// 0, unlockDoor unlocks them together with the hall doors, and they are updated and drawn
        /// separately from the rooms.
        /// </summary>
        public Door[] exit = new Door[2];

        /// <summary>
        /// Coarse grid indexed [x, z, floor], one cell per PFGridScale world units. While building
        /// it holds wall codes: 0 open, 1 top wall, 2 right, 3 bottom, 4 left, 5 doorway marker,
        /// and 6 to 9 the corners top-right, top-left, bottom-right and bottom-left.
        /// createCollisionGrid reduces it to plain 0/1, and tidyPathFindGrid then edits it.
        /// </summary>
        public byte[,,] startCollisionGrid;
        /// <summary>
        /// Fine grid, Constants.collisionGridZoom times larger on each axis. createCollisionGrid
        /// writes each coarse cell into the 4 by 4 block starting at (i * 4, j * 4), using 1 for a
        /// blocked fine cell.
        /// </summary>
        public byte[,,] mainCollisionGrid;
        /// <summary>
        /// List positions of the two hall rooms, set in createMainHall. draw uses them to render
        /// the other hall floor, and tidyPathFindGrid reads the first-floor one.
        /// </summary>
        public int mainHallGFIndex;
        public int mainHall1FIndex;

        /// <summary>
        /// Carpet geometry, drawn together with the exit leaves in drawExit(technique).
        /// </summary>
        public RoomDecorVertex mainHallRedCarpet = new RoomDecorVertex();
        /// <summary>
        /// Number of storeys. It sets the third dimension of both collision grids, so only floor
        /// indices 0 and 1 are valid.
        /// </summary>
        private byte floors = 2;
        /// <summary>
        /// Camera X and Z with Y replaced by currentFloor * 300 + 150; this is the origin of every
        /// playerSight ray in draw. On floor 1 it is 450, the same height createMainHall gives the
        /// first-floor hall centre.
        /// </summary>
        private Vector3 standardisedPlayerPosition;
        /// <summary>
        /// Cleared at the start of draw and set once one hall floor has pulled in the other, so the
        /// recursive draw crosses between the two hall floors at most once per frame.
        /// </summary>
        private bool floorSwitch;

        private bool test = true;
        /// <summary>
        /// Chooses between the fine view and the coarse view in drawMap.
        /// </summary>
        private bool drawFineCollisionMap = false;
        int[] frontDoorPos = new int[4];

        /// <summary>
        /// Depth state with depth testing on, applied by drawRoomsInFrustum; draw applies Game1.dss
        /// instead.
        /// </summary>
        DepthStencilState bufferEnabled = new DepthStencilState { DepthBufferEnable = true };

        /// <summary>
        /// Fan of 25 rays shared by the whole recursive draw. draw resets their origins,
        /// drawPrimaryRoom and drawClosePrimaryRoom re-aim their directions across a doorway, and
        /// drawAdjacentRoom tests them against further doorways without re-aiming. Because the
        /// array is shared, after a deeper call the rays stay aimed at whichever doorway was aimed
        /// last.
        /// </summary>
        Ray[] playerSight = new Ray[25];
        /// <summary>
        /// Distance from a door centre inside which drawPrimaryRoom hands the neighbour to
        /// drawClosePrimaryRoom instead of aiming rays through that door.
        /// </summary>
        float closePrimaryDistance = 50;

        /// <summary>
        /// Six vertices forming the two triangles drawn by drawCollisionRect.
        /// </summary>
        VertexPositionColor[] collisionBoxVertices = new VertexPositionColor[6];
        /// <summary>
        /// Array copy of emptyItemsVerticesList that is handed to SearchButton.drawSearched. It is
        /// rebuilt with ToArray whenever the list changes, so the per-frame draw reads an array
        /// without copying.
        /// </summary>
        VertexPositionNormalTexture[] emptyItemsVertices = new VertexPositionNormalTexture[0];
        List<VertexPositionNormalTexture> emptyItemsVerticesList = new List<VertexPositionNormalTexture>();

        /// <summary>
        /// Creates both exit leaves and the two eight-slot door arrays so that create and
        /// createFrontDoor can fill them; rooms and both grids stay empty until create is called.
        /// </summary>
        public House()
        {
            exit[0] = new Door();
            exit[1] = new Door();
            mainHallGFDoors = new float[8];
            mainHall1FDoors = new float[8];
        }

        #region create
        /// <summary>
        /// Builds the whole house for a seed. dimensions is the coarse grid size: the main hall
        /// takes Constants.mainHallDimensions.X columns in the middle and each wing takes half of
        /// what remains. The order matters. The wings come before the hall because the hall needs
        /// the door slots and grid codes they leave, the collision grids come before indexing, and
        /// indexing comes before decoration.
        /// </summary>
        public void create(int seed, Point dimensions)
        {
            // Drops the search icons of items searched in a previous house.
            resetEmptyItemVertices();

            // Replacing the shared generator with one seeded here makes every later Game1.random
            // draw in this build follow from seed, so a given seed repeats the same sequence of
            // random choices.
            Game1.random = new Random(seed);
            startCollisionGrid = new byte[dimensions.X, dimensions.Y, floors];
            // The fine grid is Constants.collisionGridZoom times larger on both axes and has the
            // same two floors.
            mainCollisionGrid = new byte[startCollisionGrid.GetLength(0) * Constants.collisionGridZoom, startCollisionGrid.GetLength(1) * Constants.collisionGridZoom, floors];
            // Example: with dimensions.X of 40 and a hall 12 wide, colWidth is (40 - 12) / 2 = 14.
            // The west wing then takes columns 0 to 13, the hall 14 to 25 and the east wing 26 to
            // 39. Integer division drops an odd remainder, so with 41 the last column belongs to
            // no section.
            int colWidth = (dimensions.X - Constants.mainHallDimensions.X) / 2;

            westWingBounds = new Rectangle(0, 0, colWidth, colWidth);
            mainHallBounds = new Rectangle(colWidth, 0, Constants.mainHallDimensions.X, Constants.mainHallDimensions.Y);
            eastWingBounds = new Rectangle(mainHallBounds.Right, 0, colWidth, colWidth);
            // The house height is taken from the wing height colWidth, not from the hall's own
            // height.
            houseBounds = new Rectangle(0, 0,
                (westWingBounds.Width + mainHallBounds.Width + eastWingBounds.Width) * Constants.PFGridScale,
                westWingBounds.Height * Constants.PFGridScale);

            // Room.setStaticParameters is called before any room of this build is created.
            Room.setStaticParameters();
            // Emptying the list makes room positions start at 0 again, which roomCountPerWing and
            // the hall indices depend on.
            rooms.Clear();
            // The slots are in world units after the last build; a wing whose connections all
            // fail must find its slot at 0 again.
            Array.Clear(mainHallGFDoors, 0, mainHallGFDoors.Length);
            Array.Clear(mainHall1FDoors, 0, mainHall1FDoors.Length);
            // Holds the number of rooms already built when each wing starts: [0] ground-floor
            // west, [1] ground-floor east, [2] first-floor west, [3] first-floor east. The array
            // is passed to keys.setUp at the end of create.
            int[] roomCountPerWing = new int[4];

            //Ground Floor
            level.setUp(3, 6, 10, 0);
            roomCountPerWing[0] = 0;
            // West wings connect to wall 3, the hall's left side; east wings connect to wall 1,
            // its right side.
            createWing(westWingBounds, 3);
            // The count after the west wing is the list position of the ground-floor east wing's
            // first room.
            roomCountPerWing[1] = rooms.Count();

            createWing(eastWingBounds, 1);
            // Switching BSPLeaf to the first floor here, after both ground-floor wings and before
            // recording [2], is what sends the next wings' connections into mainHall1FDoors.
            level.setUp(4, 6, 10, 1);
            roomCountPerWing[2] = rooms.Count();

            //First Floor
            createWing(westWingBounds, 3);
            roomCountPerWing[3] = rooms.Count();
            createWing(eastWingBounds, 1);
            // The halls are appended after every wing, so they take the last two list positions.
            // createMainHall also converts the door slots and scales mainHallBounds, which must
            // wait until no more wings will use them.
            createMainHall();

            // createCollisionGrid reads the wall codes left by the wings and by
            // fillCollisionGridMainHall, then reduces startCollisionGrid to 0/1.
            createCollisionGrid();
            // indexRooms links facing doors and fills adjacentIndex before decorateRooms counts
            // doors.
            indexRooms();
            decorateRooms();
            tidyRoomCode();

            // Runs after normalisation, so its 0/1 writes are the final values.
            tidyPathFindGrid();

            // Keys and the enemy are set up only once the room list and its indices are complete.
            Game1.gameplay.keys.setUp(roomCountPerWing);
            Game1.gameplay.enemy.setRoomIndices();
        }

        /// <summary>
        /// Edits the coarse grid along the bottom edge of the first-floor hall. The hall's bounding
        /// rectangle is divided by PFGridScale to get grid cells.
        /// </summary>
        private void tidyPathFindGrid()
        {
            // posZ is the last row inside the hall.
            int posZ = rooms[mainHall1FIndex].boundingRect.Bottom / Constants.PFGridScale - 1;
            // The loop covers the columns strictly inside the hall's side walls. Example: a hall
            // spanning columns 14 to 25 has X / scale = 14 and Right / scale = 26, so posX runs
            // from 15 to 24.
            for (int posX = rooms[mainHall1FIndex].boundingRect.X / Constants.PFGridScale + 1;
                posX < rooms[mainHall1FIndex].boundingRect.Right / Constants.PFGridScale - 1; posX++)
            {
                // That last row is opened on the first floor.
                startCollisionGrid[posX, posZ, 1] = 0;
                // posZ + 1 is the first row below the hall; it is blocked on both floors, so the
                // grid needs at least one row below the first-floor hall.
                startCollisionGrid[posX, posZ + 1, 1] = 1;
                startCollisionGrid[posX, posZ + 1, 0] = 1;
                // On the ground floor the last row is opened only for columns further in. In the
                // example, posX must be greater than 17 and less than 22, so columns 18 to 21 are
                // opened.
                if (posX > rooms[mainHall1FIndex].boundingRect.X / Constants.PFGridScale + 3 &&
                    posX < rooms[mainHall1FIndex].boundingRect.Right / Constants.PFGridScale - 4)
                {
                    startCollisionGrid[posX, posZ, 0] = 0;
                }
            }
        }
        #endregion

        #region createMap
        // Used to unlock doos outside.
        public void unlockDoor(int LockIndex)
        {
            // Every slot of both door arrays in the two hall rooms gets unLock(LockIndex), whether
            // or not its present flag is set; both exit leaves follow. Rooms of any other type are
            // untouched.
            for (int i = 0; i < rooms.Count(); i++)
            {
                if (rooms[i].type == Room.Type.mainHallGF || rooms[i].type == Room.Type.mainHall1F)
                {
                    for (int j = 0; j < rooms[i].doors.Length; j++)
                    {
                        rooms[i].doors[j].unLock(LockIndex);
                        rooms[i].doors2[j].unLock(LockIndex);
                    }
                }
            }
            exit[0].unLock(LockIndex);
            exit[1].unLock(LockIndex);
        }

        /// <summary>
        /// Marks each recorded hall connection in the coarse grid, converts the slots to world
        /// units, then appends the two hall rooms and walls them in the grid.
        /// </summary>
        private void createMainHall()
        {
            #region Cleanup Outside Door Entrances in Start Position Grid
            for (int i = 0; i < mainHallGFDoors.Length; i++)
            {
                // A slot above 0 holds a connection. Its cell is marked with code 5 while the
                // value is still a grid coordinate, and only then converted: if PFGridScale were
                // 100, a slot of 18 would become 18 * 100 + 50 = 1850.
                if (mainHallGFDoors[i] > 0)
                {
                    setMainHallDoorStartGrid((int)mainHallGFDoors[i], i, 0);
                    mainHallGFDoors[i] *= Constants.PFGridScale;
                    mainHallGFDoors[i] += 50;
                }
                if (mainHall1FDoors[i] > 0)
                {
                    setMainHallDoorStartGrid((int)mainHall1FDoors[i], i, 1);
                    mainHall1FDoors[i] *= Constants.PFGridScale;
                    mainHall1FDoors[i] += 50;
                }
            }
            #endregion

            #region Create Main Hall Ground Floor

            // Ground-floor hall. Its index argument is rooms.Count(), which is its list position
            // once added. Its size and centre are the grid rectangle multiplied by PFGridScale,
            // with a centre height of 150.
            rooms.Add(new Room(0, rooms.Count(),
                new Vector3(mainHallBounds.Width * Constants.PFGridScale, Constants.roomHeightStandard, mainHallBounds.Height * Constants.PFGridScale),
                new Vector3((mainHallBounds.X + mainHallBounds.Width * 0.5f) * Constants.PFGridScale,
                    150, 
                    (mainHallBounds.Y + mainHallBounds.Height * 0.5f) * Constants.PFGridScale),
                mainHallGFDoors));
            rooms[rooms.Count() - 1].type = Room.Type.mainHallGF;
            // mainHallGFIndex records the position just filled.
            mainHallGFIndex = rooms.Count() - 1;

            #endregion

            #region Create Main Hall First Floor

            // First-floor hall. It is identical except for a centre height of 450, 300 above the
            // ground hall, which matches the currentFloor * 300 + 150 height used in draw.
            rooms.Add(new Room(1, rooms.Count(),
                new Vector3(mainHallBounds.Width * Constants.PFGridScale,
                    Constants.roomHeightStandard,
                    mainHallBounds.Height * Constants.PFGridScale),
                new Vector3((mainHallBounds.X + mainHallBounds.Width * 0.5f) * Constants.PFGridScale,
                    450,
                    (mainHallBounds.Y + mainHallBounds.Height * 0.5f) * Constants.PFGridScale),
                mainHall1FDoors));
            rooms[rooms.Count() - 1].type = Room.Type.mainHall1F;
            mainHall1FIndex = rooms.Count() - 1;
            #endregion

            // Runs last because it needs the code-5 markers just written, and it ends by scaling
            // mainHallBounds to world units.
            fillCollisionGridMainHall();
        }

        /// <summary>
        /// Tries up to 50 random points in one half of a hall wall, asking
        /// level.connectToSpecificRoom to link the current wing there. On the first success it
        /// stores the coordinate along the wall in slot wallOfMainHall + index * 4 of the array for
        /// BSPLeaf.floor, then returns. If all 50 attempts fail, the slot keeps the 0 that create
        /// cleared it to.
        /// </summary>
        private void connectMainHall(byte wallOfMainHall, byte index)
        {
            #region Check that doors are far away from main hall corners
            // Points stay offset cells away from both ends of the wall and from its midpoint.
            // Random.Next excludes its upper bound and throws when the lower bound exceeds the
            // upper, so each half wall must be at least 2 * offset cells long: the hall must be at
            // least 12 cells wide or tall.
            int offset = 3;
            #endregion
            // The break statements inside the cases leave only the switch, so a failed attempt
            // moves on to the next of the 50 tries.
            for (int i = 0; i < 50; i++)
            {
                Point posOnWall = new Point();
                switch (wallOfMainHall)
                {
                    //Top Wall
                    case 0:
                        // Example: for a hall from column 10 with width 20, Center.X is 20. Index
                        // 0 draws from Next(13, 17), giving 13 to 16; index 1 draws from Next(23,
                        // 27), giving 23 to 26. On the top wall, index 0 is therefore the left
                        // half.
                        posOnWall.X = index == 0 ?
                            Game1.random.Next(mainHallBounds.Center.X - mainHallBounds.Width / 2 + offset,
                                mainHallBounds.Center.X - offset) :
                            Game1.random.Next(mainHallBounds.Center.X + offset,
                                mainHallBounds.Center.X + mainHallBounds.Width / 2 - offset);
                        // Top-wall points sit on the hall's first row.
                        posOnWall.Y = mainHallBounds.Y;
                        if (level.connectToSpecificRoom(wallOfMainHall, posOnWall))
                        {
                            // Both floors use the same coordinate scheme; only the target array
                            // differs.
                            switch (BSPLeaf.floor)
                            {
                                case 0:
                                    mainHallGFDoors[wallOfMainHall + index * 4] = posOnWall.X;
                                    break;
                                case 1:
                                    mainHall1FDoors[wallOfMainHall + index * 4] = posOnWall.X;
                                    break;
                            }
                            return;
                        }
                        break;
                    //Right Wall
                    case 1:
                        // Right-wall points use mainHallBounds.Right, the first column past the
                        // hall, as X. Index 0 picks the upper half, the smaller Y values.
                        posOnWall.X = mainHallBounds.Right;
                        posOnWall.Y = index == 0 ?
                            Game1.random.Next(mainHallBounds.Center.Y - mainHallBounds.Height / 2 + offset,
                                mainHallBounds.Center.Y - offset) :
                            Game1.random.Next(mainHallBounds.Center.Y + offset,
                                mainHallBounds.Center.Y + mainHallBounds.Height / 2 - offset);
                        if (level.connectToSpecificRoom(wallOfMainHall, posOnWall))
                        {
                            switch (BSPLeaf.floor)
                            {
                                case 0:
                                    mainHallGFDoors[wallOfMainHall + index * 4] = posOnWall.Y;
                                    break;
                                case 1:
                                    mainHall1FDoors[wallOfMainHall + index * 4] = posOnWall.Y;
                                    break;
                            }
                            return;
                        }
                        break;
                    //Bottom Wall
                    case 2:
                        // On the bottom wall the halves swap: index 0 is the right half and index
                        // 1 the left.
                        posOnWall.X = index == 0 ?
                            Game1.random.Next(mainHallBounds.Center.X + offset,
                                mainHallBounds.Center.X + mainHallBounds.Width / 2 - offset) :
                            Game1.random.Next(mainHallBounds.Center.X - mainHallBounds.Width / 2 + offset,
                                mainHallBounds.Center.X - offset);
                        if (level.connectToSpecificRoom(wallOfMainHall, posOnWall))
                        {
                            switch (BSPLeaf.floor)
                            {
                                case 0:
                                    mainHallGFDoors[wallOfMainHall + index * 4] = posOnWall.X;
                                    break;
                                case 1:
                                    mainHall1FDoors[wallOfMainHall + index * 4] = posOnWall.X;
                                    break;
                            }
                            return;
                        }
                        break;
                    //Left Wall
                    case 3:
                        posOnWall.X = mainHallBounds.X;
                        // On the left wall index 0 is the lower half, the larger Y values. Walking
                        // the walls clockwise from the top-left corner, the index 0 half therefore
                        // always comes first on each wall.
                        posOnWall.Y = index == 0 ?
                            Game1.random.Next(mainHallBounds.Center.Y + offset,
                                mainHallBounds.Center.Y + mainHallBounds.Height / 2 - offset) :
                            Game1.random.Next(mainHallBounds.Center.Y - mainHallBounds.Height / 2 + offset,
                                mainHallBounds.Center.Y - offset);
                        if (level.connectToSpecificRoom(wallOfMainHall, posOnWall))
                        {
                            switch (BSPLeaf.floor)
                            {
                                case 0:
                                    mainHallGFDoors[wallOfMainHall + index * 4] = posOnWall.Y;
                                    break;
                                case 1:
                                    mainHall1FDoors[wallOfMainHall + index * 4] = posOnWall.Y;
                                    break;
                            }
                            return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Writes doorway marker 5 into the coarse grid for one slot. Slots 0, 2, 4 and 6 mark row
        /// Bottom - 1 at column position, slots 1 and 5 mark column Right - 1 at row position, and
        /// every other slot marks column X at row position. fillCollisionGridMainHall turns marked
        /// wall cells into open cells, and createCollisionGrid clears any marker still left.
        /// </summary>
        private void setMainHallDoorStartGrid(int position, int i, int floor)
        {
            if (i == 0 || i == 4)
            {
                startCollisionGrid[position, (mainHallBounds.Bottom - 1), floor] = 5;
            }
            else if (i == 1 || i == 5)
            {
                startCollisionGrid[(mainHallBounds.Right - 1), position, floor] = 5;
            }
            else if (i == 2 || i == 6)
            {
                startCollisionGrid[position, (mainHallBounds.Bottom - 1), floor] = 5;
            }
            else
            {
                startCollisionGrid[mainHallBounds.X, position, floor] = 5;
            }
        }

        /// <summary>
        /// Adds the hall's outer walls on every floor. Each boundary cell's new code is combined
        /// with the code the wings already left there, and doorway cells are left open.
        /// </summary>
        private void fillCollisionGridMainHall()
        {
            // Sets the walls of the main hall.
            for (int f = 0; f < startCollisionGrid.GetLength(2); f++)
            {
                #region Set Wall Values
                // Top and Bottom
                for (int i = mainHallBounds.X; i < mainHallBounds.Right; i++)
                {
                    // Top
                    if (startCollisionGrid[i, mainHallBounds.Y, f] != 5)
                    {
                        // Top row: an empty cell becomes 1, a right-wall 2 becomes corner 6, and a
                        // left-wall 4 becomes corner 7; any other code is kept. A marker 5 becomes
                        // 0 so the doorway can be walked through.
                        if (startCollisionGrid[i, mainHallBounds.Y, f] == 0)
                            startCollisionGrid[i, mainHallBounds.Y, f] = 1;
                        else if (startCollisionGrid[i, mainHallBounds.Y, f] == 2)
                            startCollisionGrid[i, mainHallBounds.Y, f] = 6;
                        else if (startCollisionGrid[i, mainHallBounds.Y, f] == 4)
                            startCollisionGrid[i, mainHallBounds.Y, f] = 7;
                    }
                    else
                        startCollisionGrid[i, mainHallBounds.Y, f] = 0;
                    // Bottom
                    if (startCollisionGrid[i, mainHallBounds.Bottom - 1, f] != 5)
                    {
                        // The bottom row works the same way, with 0 becoming 3, 2 becoming corner
                        // 8 and 4 becoming corner 9.
                        if (startCollisionGrid[i, mainHallBounds.Bottom - 1, f] == 0)
                            startCollisionGrid[i, mainHallBounds.Bottom - 1, f] = 3;
                        else if (startCollisionGrid[i, mainHallBounds.Bottom - 1, f] == 2)
                            startCollisionGrid[i, mainHallBounds.Bottom - 1, f] = 8;
                        else if (startCollisionGrid[i, mainHallBounds.Bottom - 1, f] == 4)
                            startCollisionGrid[i, mainHallBounds.Bottom - 1, f] = 9;
                    }
                    else
                        startCollisionGrid[i, mainHallBounds.Bottom - 1, f] = 0;
                }
                // Left and Right
                for (int i = mainHallBounds.Y; i < mainHallBounds.Bottom; i++)
                {
                    // Left
                    if (startCollisionGrid[mainHallBounds.X, i, f] != 5)
                    {
                        // The side columns run after both rows, so corners combine. The top-left
                        // cell first becomes 1 in the top pass, and this left pass turns that 1
                        // into 7; a bottom 3 in the same column becomes 9.
                        if (startCollisionGrid[mainHallBounds.X, i, f] == 0)
                            startCollisionGrid[mainHallBounds.X, i, f] = 4;
                        else if (startCollisionGrid[mainHallBounds.X, i, f] == 1)
                            startCollisionGrid[mainHallBounds.X, i, f] = 7;
                        else if (startCollisionGrid[mainHallBounds.X, i, f] == 3)
                            startCollisionGrid[mainHallBounds.X, i, f] = 9;
                    }
                    else
                        startCollisionGrid[mainHallBounds.X, i, f] = 0;
                    // Right
                    if (startCollisionGrid[mainHallBounds.Right - 1, i, f] != 5)
                    {
                        // Right column: 0 becomes 2, a top 1 becomes 6, and a bottom 3 becomes 8.
                        if (startCollisionGrid[mainHallBounds.Right - 1, i, f] == 0)
                            startCollisionGrid[mainHallBounds.Right - 1, i, f] = 2;
                        else if (startCollisionGrid[mainHallBounds.Right - 1, i, f] == 1)
                            startCollisionGrid[mainHallBounds.Right - 1, i, f] = 6;
                        else if (startCollisionGrid[mainHallBounds.Right - 1, i, f] == 3)
                            startCollisionGrid[mainHallBounds.Right - 1, i, f] = 8;
                    }
                    else
                        startCollisionGrid[mainHallBounds.Right - 1, i, f] = 0;
                }
                #endregion
            }
            #region Multiply by 100 and set width/height as opposed to right/bottom
            // From here on mainHallBounds is in world units. All four fields are scaled, so Right
            // and Bottom scale with them.
            mainHallBounds.X *= Constants.PFGridScale;
            mainHallBounds.Y *= Constants.PFGridScale;
            mainHallBounds.Width *= Constants.PFGridScale;
            mainHallBounds.Height *= Constants.PFGridScale;
            #endregion
        }

        /// <summary>
        /// Builds one wing on the floor BSPLeaf is set to. It partitions bounds into rooms,
        /// connects them, makes up to two connections to the given hall wall, writes the wing's
        /// walls into startCollisionGrid and appends its Room objects to rooms.
        /// </summary>
        private void createWing(Rectangle bounds, byte mainHallWall)
        {
            int oldRoomCount = rooms.Count();

            level.create(0, bounds);
            level.connectRooms();

            // Two attempts per wing, one per half of the wall, fill slots wall and wall + 4.
            connectMainHall(mainHallWall, 0);
            connectMainHall(mainHallWall, 1);
            level.fillRoughCollisionGrid(startCollisionGrid);
            level.createRooms(rooms);
        }

        public Vector3 getRandomStartingPoint()
        {
            // Returns the centre of a room chosen uniformly from all rooms, halls included;
            // Random.Next excludes its upper bound, so every list position is possible. With an
            // empty list, as before create, Next returns 0 and the list indexer throws.
            return rooms[Game1.random.Next(0, rooms.Count())].centre;
        }

        /// <summary>
        /// Pairs every door with the door on the facing wall of another room. Walls are 0 top, 1
        /// right, 2 bottom, 3 left, and they pair 0 with 2 and 1 with 3. Two doors match when their
        /// centres are less than 5 world units apart. A room can have two doors per wall (doors
        /// with doorCentre, doors2 with door2Centre), and each is checked against both of the
        /// candidate's.
        /// </summary>
        private void indexRooms()
        {
            for (int i = 0; i < rooms.Count(); i++)
            {
                #region Door 0
                // A candidate is examined only when its first door on the opposite wall is
                // present. The second door on a wall is examined only when the first exists, and a
                // missing first door sets both adjacent entries to -1.
                if (rooms[i].door1Present[0])
                {
                    int j = 0;
                    for (; j < rooms.Count(); j++)
                    {
                        if (i != j && rooms[j].door1Present[2])
                        {
                            if (Vector3.Distance(rooms[i].doorCentre[0], rooms[j].doorCentre[2]) < 5)
                            {
                                // For walls 0 and 1 the neighbour takes this room's Door object,
                                // so both rooms hold one instance and opening it from either side
                                // opens both. Example: if room A's top door centre and room B's
                                // bottom door centre are both at (1500, 0, 1000), the distance is
                                // 0. A.adjacentIndex[0] then becomes B.index and B.doors[2]
                                // becomes A.doors[0].
                                rooms[i].adjacentIndex[0] = rooms[j].index;
                                rooms[j].doors[2] = rooms[i].doors[0];
                                break;
                            }
                            else if (Vector3.Distance(rooms[i].doorCentre[0], rooms[j].door2Centre[2]) < 5)
                            {
                                rooms[i].adjacentIndex[0] = rooms[j].index;
                                rooms[j].doors2[2] = rooms[i].doors[0];
                                break;
                            }
                        }
                    }
                    if (rooms[i].door2Present[0])
                    {
                        int k = 0;
                        for (; k < rooms.Count(); k++)
                        {
                            if (i != k && rooms[k].door1Present[2])
                            {
                                if (Vector3.Distance(rooms[i].door2Centre[0], rooms[k].doorCentre[2]) < 5)
                                {
                                    rooms[i].adjacentIndex2[0] = rooms[k].index;
                                    rooms[k].doors[2] = rooms[i].doors2[0];
                                    break;
                                }
                                else if (Vector3.Distance(rooms[i].door2Centre[0], rooms[k].door2Centre[2]) < 5)
                                {
                                    rooms[i].adjacentIndex2[0] = rooms[k].index;
                                    rooms[k].doors2[2] = rooms[i].doors2[0];
                                    break;
                                }
                            }
                        }
                    }
                    else
                        rooms[i].adjacentIndex2[0] = -1;
                }
                else
                {
                    // -1 marks a wall without a door; the draw methods check the present flags
                    // before reading adjacentIndex.
                    rooms[i].adjacentIndex[0] = -1;
                    rooms[i].adjacentIndex2[0] = -1;
                }
                #endregion
                #region Door 1
                if (rooms[i].door1Present[1])
                {
                    int j = 0;
                    for (; j < rooms.Count(); j++)
                    {
                        if (i != j && rooms[j].door1Present[3])
                        {
                            if (Vector3.Distance(rooms[i].doorCentre[1], rooms[j].doorCentre[3]) < 5)
                            {
                                rooms[i].adjacentIndex[1] = rooms[j].index;
                                rooms[j].doors[3] = rooms[i].doors[1];
                                break;
                            }
                            else if (Vector3.Distance(rooms[i].doorCentre[1], rooms[j].door2Centre[3]) < 5)
                            {
                                rooms[i].adjacentIndex[1] = rooms[j].index;
                                rooms[j].doors2[3] = rooms[i].doors[1];
                                break;
                            }
                        }
                    }
                    if (rooms[i].door2Present[1])
                    {
                        int k = 0;
                        for (; k < rooms.Count(); k++)
                        {
                            if (i != k && rooms[k].door1Present[3])
                            {
                                if (Vector3.Distance(rooms[i].door2Centre[1], rooms[k].doorCentre[3]) < 5)
                                {
                                    rooms[i].adjacentIndex2[1] = rooms[k].index;
                                    rooms[k].doors[3] = rooms[i].doors2[1];
                                    break;
                                }
                                else if (Vector3.Distance(rooms[i].door2Centre[1], rooms[k].door2Centre[3]) < 5)
                                {
                                    rooms[i].adjacentIndex2[1] = rooms[k].index;
                                    rooms[k].doors2[3] = rooms[i].doors2[1];
                                    break;
                                }
                            }
                        }
                    }
                    else
                        rooms[i].adjacentIndex2[1] = -1;
                }
                else
                {
                    rooms[i].adjacentIndex[1] = -1;
                    rooms[i].adjacentIndex2[1] = -1;
                }
                #endregion
                #region Door 2
                if (rooms[i].door1Present[2])
                {
                    int j = 0;
                    for (; j < rooms.Count(); j++)
                    {
                        if (i != j && rooms[j].door1Present[0])
                        {
                            if (Vector3.Distance(rooms[i].doorCentre[2], rooms[j].doorCentre[0]) < 5)
                            {
                                rooms[i].adjacentIndex[2] = rooms[j].index;
                                // For walls 2 and 3 the copy runs the other way, and this room
                                // takes the neighbour's wall 0 or 1 Door. Slots on walls 0 and 1
                                // are never overwritten in this method, so whichever room the
                                // outer loop reaches first, the shared instance is always the one
                                // from the room whose wall 0 or 1 holds the door.
                                rooms[i].doors[2] = rooms[j].doors[0];
                                break;
                            }
                            else if (Vector3.Distance(rooms[i].doorCentre[2], rooms[j].door2Centre[0]) < 5)
                            {
                                rooms[i].adjacentIndex[2] = rooms[j].index;
                                rooms[i].doors[2] = rooms[j].doors2[0];
                                break;
                            }
                        }
                    }
                    if (rooms[i].door2Present[2])
                    {
                        int k = 0;
                        for (; k < rooms.Count(); k++)
                        {
                            if (i != k && rooms[k].door1Present[0])
                            {
                                if (Vector3.Distance(rooms[i].door2Centre[2], rooms[k].doorCentre[0]) < 5)
                                {
                                    rooms[i].adjacentIndex2[2] = rooms[k].index;
                                    rooms[i].doors2[2] = rooms[k].doors[0];
                                    break;
                                }
                                else if (Vector3.Distance(rooms[i].door2Centre[2], rooms[k].door2Centre[0]) < 5)
                                {
                                    rooms[i].adjacentIndex2[2] = rooms[k].index;
                                    rooms[i].doors2[2] = rooms[k].doors2[0];
                                    break;
                                }
                            }
                        }
                    }
                    else
                        rooms[i].adjacentIndex2[2] = -1;
                }
                else
                {
                    rooms[i].adjacentIndex[2] = -1;
                    rooms[i].adjacentIndex2[2] = -1;
                }
                #endregion
                #region Door 3
                if (rooms[i].door1Present[3])
                {
                    int j = 0;
                    for (; j < rooms.Count(); j++)
                    {
                        if (i != j && rooms[j].door1Present[1])
                        {
                            if (Vector3.Distance(rooms[i].doorCentre[3], rooms[j].doorCentre[1]) < 5)
                            {
                                rooms[i].adjacentIndex[3] = rooms[j].index;
                                rooms[i].doors[3] = rooms[j].doors[1];
                                break;
                            }
                            else if (Vector3.Distance(rooms[i].doorCentre[3], rooms[j].door2Centre[1]) < 5)
                            {
                                rooms[i].adjacentIndex[3] = rooms[j].index;
                                rooms[i].doors[3] = rooms[j].doors2[1];
                                break;
                            }
                        }
                    }
                    if (rooms[i].door2Present[3])
                    {
                        int k = 0;
                        for (; k < rooms.Count(); k++)
                        {
                            if (i != k && rooms[k].door1Present[1])
                            {
                                if (Vector3.Distance(rooms[i].door2Centre[3], rooms[k].doorCentre[1]) < 5)
                                {
                                    rooms[i].adjacentIndex2[3] = rooms[k].index;
                                    rooms[i].doors2[3] = rooms[k].doors[1];
                                    break;
                                }
                                else if (Vector3.Distance(rooms[i].door2Centre[3], rooms[k].door2Centre[1]) < 5)
                                {
                                    rooms[i].adjacentIndex2[3] = rooms[k].index;
                                    rooms[i].doors2[3] = rooms[k].doors2[1];
                                    break;
                                }
                            }
                        }
                    }
                    else
                        rooms[i].adjacentIndex2[3] = -1;
                }
                else
                {
                    rooms[i].adjacentIndex[3] = -1;
                    rooms[i].adjacentIndex2[3] = -1;
                }
                #endregion
            }
        }

        private void decorateRooms()
        {
            // Room.resetStaticParameters is called once, then three passes run over all rooms,
            // each finished for every room before the next starts: count doors, allocate a room
            // type, then decorate.
            Room.resetStaticParameters();
            for (int i = 0; i < rooms.Count(); i++)
            {
                rooms[i].countDoors();
            }
            for (int i = 0; i < rooms.Count(); i++)
            {
                rooms[i].allocateRoomType();
            }
            for (int i = 0; i < rooms.Count(); i++)
            {
                rooms[i].decorateRoom();
            }
        }

        private void tidyRoomCode()
        {
            // Calls tidy on each room once decoration is complete.
            for (int i = 0; i < rooms.Count(); i++)
            {
                rooms[i].tidy();
            }

        }

        //param: wallIndex = 0/1/2/3 (top,right,bottom,left)
        // centre = mainHallCentre().
        public void createFrontDoor(byte wallIndex, Vector3 centre, Vector3 dimensions)
        {
            // Places the two leaves 50 units either side of the centre of the chosen hall wall,
            // 100 apart, at height 0. exit[0] is passed true and exit[1] false, and both are
            // locked with lock 0, which unlockDoor(0) releases. Example: wall 0 with centre (2000,
            // 150, 1000) and dimensions.Z of 1000 puts the leaves at (1950, 0, 500) and (2050, 0,
            // 500).
            switch (wallIndex)
            {
                case 0:
                    exit[0].setUp(wallIndex, new Vector3(centre.X - 50, 0, centre.Z - dimensions.Z / 2), true);
                    exit[0].setLockedDoor(0);
                    exit[1].setUp(wallIndex, new Vector3(centre.X + 50, 0, centre.Z - dimensions.Z / 2), false);
                    exit[1].setLockedDoor(0);
                    break;
                case 1:
                    exit[0].setUp(wallIndex, new Vector3(centre.X + dimensions.X / 2, 0, centre.Z - 50), true);
                    exit[0].setLockedDoor(0);
                    exit[1].setUp(wallIndex, new Vector3(centre.X + dimensions.X / 2, 0, centre.Z + 50), false);
                    exit[1].setLockedDoor(0);
                    break;
                case 2:
                    // Walls 2 and 3 pass orientation 0 and 1 to setUp, the same values as walls 0
                    // and 1, so opposite walls share an orientation and only the position changes.
                    exit[0].setUp(0, new Vector3(centre.X - 50, 0, centre.Z + dimensions.Z / 2), true);
                    exit[0].setLockedDoor(0);
                    exit[1].setUp(0, new Vector3(centre.X + 50, 0, centre.Z + dimensions.Z / 2), false);
                    exit[1].setLockedDoor(0);
                    break;
                case 3:
                    exit[0].setUp(1, new Vector3(centre.X - dimensions.X / 2, 0, centre.Z - 50), true);
                    exit[0].setLockedDoor(0);
                    exit[1].setUp(1, new Vector3(centre.X - dimensions.X / 2, 0, centre.Z + 50), false);
                    exit[1].setLockedDoor(0);
                    break;
            }
        }

        #region createCollisionGrid
        /// <summary>
        /// Clears doorway markers, expands the coarse wall codes into the fine grid, reduces the
        /// coarse grid to 0/1, and then lets the doors on walls 0 and 1 of every room adjust the
        /// grids. The expansion needs the distinct coarse codes, so normalisation has to come after
        /// it.
        /// </summary>
        private void createCollisionGrid()
        {
            #region Clear Start Position Grid
            for (int i = 0; i < startCollisionGrid.GetLength(0); i++)
            {
                for (int j = 0; j < startCollisionGrid.GetLength(1); j++)
                {
                    for (int k = 0; k < startCollisionGrid.GetLength(2); k++)
                    {
                        // Any code 5 still present becomes open.
                        if (startCollisionGrid[i, j, k] == 5)
                        {
                            startCollisionGrid[i, j, k] = 0;
                        }
                    }
                }
            }
            #endregion
            #region Fill in Main Collision Grid
            for (int i = 0; i < startCollisionGrid.GetLength(0); i++)
            {
                for (int j = 0; j < startCollisionGrid.GetLength(1); j++)
                {
                    for (int k = 0; k < startCollisionGrid.GetLength(2); k++)
                    {
                        // Each coarse cell (i, j) maps to the fine block from (i * 4, j * 4) to (i
                        // * 4 + 3, j * 4 + 3) on the same floor. ii runs along x and jj along z,
                        // so a top wall is the block's first jj row and a right wall is its last
                        // ii column. A code without a case leaves the block as it is.
                        switch (startCollisionGrid[i, j, k])
                        {
                            // 0 == empty
                            case (0):
                                // Code 0 clears all 16 fine cells.
                                for (int ii = i * 4; ii < i * 4 + 4; ii++)
                                {
                                    for (int jj = j * 4; jj < j * 4 + 4; jj++)
                                    {
                                        mainCollisionGrid[ii, jj, k] = 0;
                                    }
                                }
                                break;

                            // 1 == filled
                            case (1):
                                for (int ii = i * 4; ii < i * 4 + 4; ii++)
                                {
                                    for (int jj = j * 4; jj < j * 4 + 4; jj++)
                                    {
                                        // Code 1 blocks only the block's first row, where jj
                                        // equals j * 4, and clears the rest.
                                        if (jj == j * 4)
                                            mainCollisionGrid[ii, jj, k] = 1;
                                        else
                                            mainCollisionGrid[ii, jj, k] = 0;
                                    }
                                }
                                break;

                            case (2)://Right
                                for (int ii = i * 4; ii < i * 4 + 4; ii++)
                                {
                                    for (int jj = j * 4; jj < j * 4 + 4; jj++)
                                    {
                                        // Code 2 blocks the block's last column, ii equal to i * 4
                                        // + 3.
                                        if (ii == i * 4 + 3)
                                            mainCollisionGrid[ii, jj, k] = 1;
                                        else
                                            mainCollisionGrid[ii, jj, k] = 0;
                                    }
                                }
                                break;
                            case (3)://Bottom
                                for (int ii = i * 4; ii < i * 4 + 4; ii++)
                                {
                                    for (int jj = j * 4; jj < j * 4 + 4; jj++)
                                    {
                                        // Code 3 blocks the block's last row, jj equal to j * 4 +
                                        // 3.
                                        if (jj == j * 4 + 3)
                                            mainCollisionGrid[ii, jj, k] = 1;
                                        else
                                            mainCollisionGrid[ii, jj, k] = 0;
                                    }
                                }
                                break;
                            case (4)://Left
                                for (int ii = i * 4; ii < i * 4 + 4; ii++)
                                {
                                    for (int jj = j * 4; jj < j * 4 + 4; jj++)
                                    {
                                        if (ii == i * 4)
                                            mainCollisionGrid[ii, jj, k] = 1;
                                        else
                                            mainCollisionGrid[ii, jj, k] = 0;
                                    }
                                }
                                break;
                            case (6)://RIGHT-EDGE
                                for (int ii = i * 4; ii < i * 4 + 4; ii++)
                                {
                                    for (int jj = j * 4; jj < j * 4 + 4; jj++)
                                    {
                                        // Corner codes block one row and one column. Example: code
                                        // 6 at coarse (2, 3) covers fine x 8 to 11 and z 12 to 15;
                                        // it blocks row z = 12 and column x = 11, which is 7 of
                                        // the 16 cells.
                                        if (jj == j * 4 || ii == i * 4 + 3)
                                        {
                                            mainCollisionGrid[ii, jj, k] = 1;
                                        }
                                        else
                                            mainCollisionGrid[ii, jj, k] = 0;
                                    }
                                }
                                break;
                            case (7)://TOP-EDGE
                                for (int ii = i * 4; ii < i * 4 + 4; ii++)
                                {
                                    for (int jj = j * 4; jj < j * 4 + 4; jj++)
                                    {
                                        if (jj == j * 4 || ii == i * 4)
                                        {
                                            mainCollisionGrid[ii, jj, k] = 1;
                                        }
                                        else
                                            mainCollisionGrid[ii, jj, k] = 0;
                                    }
                                }
                                break;
                            case (8)://BOTTOM-EDGE
                                for (int ii = i * 4; ii < i * 4 + 4; ii++)
                                {
                                    for (int jj = j * 4; jj < j * 4 + 4; jj++)
                                    {
                                        if (jj == j * 4 + 3 || ii == i * 4 + 3)
                                        {
                                            mainCollisionGrid[ii, jj, k] = 1;
                                        }
                                        else
                                            mainCollisionGrid[ii, jj, k] = 0;
                                    }
                                }
                                break;
                            case (9)://LEFT-EDGE
                                for (int ii = i * 4; ii < i * 4 + 4; ii++)
                                {
                                    for (int jj = j * 4; jj < j * 4 + 4; jj++)
                                    {
                                        if (jj == j * 4 + 3 || ii == i * 4)
                                        {
                                            mainCollisionGrid[ii, jj, k] = 1;
                                        }
                                        else
                                            mainCollisionGrid[ii, jj, k] = 0;
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            #endregion
            #region Normalise Start Collision Grid
            for (int i = 0; i < startCollisionGrid.GetLength(0); i++)
            {
                for (int j = 0; j < startCollisionGrid.GetLength(1); j++)
                {
                    for (int k = 0; k < startCollisionGrid.GetLength(2); k++)
                    {
                        // From here any wall or corner code counts as 1, blocked, in the coarse
                        // grid.
                        if (startCollisionGrid[i, j, k] != 0)
                            startCollisionGrid[i, j, k] = 1;
                    }
                }
            }
            #endregion
            #region Update Door Collisions
            for (int i = 0; i < rooms.Count(); i++)
            {
                // Only doors on walls 0 and 1 are updated. indexRooms, which runs next, overwrites
                // the matching wall 2 and 3 slots with these same Door objects.
                if (rooms[i].door1Present[0])
                    rooms[i].doors[0].updateCollisionGrid();
                if (rooms[i].door1Present[1])
                    rooms[i].doors[1].updateCollisionGrid();
                if (rooms[i].door2Present[0])
                    rooms[i].doors2[0].updateCollisionGrid();
                if (rooms[i].door2Present[1])
                    rooms[i].doors2[1].updateCollisionGrid();
            }
            #endregion
        }
        #endregion
        #endregion

        #region Update
        public void update(GameTime gt)
        {
            // Advances every room and then both exit leaves with the frame's GameTime.
            for (int i = 0; i < rooms.Count(); i++)
            {
                rooms[i].update(gt);
            }
            exit[0].updateExit(gt);
            exit[1].updateExit(gt);
        }
        #endregion

        #region Draw
        public void drawRoomsInFrustum(string technique)
        {
            // Draws every room whose bounding box meets a frustum. The technique name ShadowMap
            // selects the torch frustum, and any other name selects the camera frustum.
            Game1.graphics.GraphicsDevice.DepthStencilState = bufferEnabled;
            Game1.graphics.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
            for (int i = 0; i < rooms.Count(); i++)
            {
                // First check is if the rooms bounding box is within the camera's view frustrum.
                if (rooms[i].boundingBox.Intersects
                    (technique == "ShadowMap" ? Game1.gameplay.camera.torchFrustum : Game1.gameplay.camera.cameraFrustum))
                {
                    rooms[i].draw(technique);
                }
                else if (rooms[i].type == Room.Type.mainHallGF &&
                    rooms[Game1.gameplay.camera.roomIndex].type == Room.Type.mainHall1F)
                {
                    // When the ground-floor hall lies outside the frustum but the camera is in the
                    // first-floor hall, the ground hall's first decor model is still drawn with
                    // the technique.
                    rooms[i].roomDecorModel[0].draw(technique);
                }
            }
        }

        public void draw(string technique)
        {
            Game1.graphics.GraphicsDevice.DepthStencilState = Game1.dss;
            Game1.graphics.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
            // Resetting the flag here lets this frame cross between the hall floors once.
            floorSwitch = false;
            // Example: on floor 1 the ray origin Y is 1 * 300 + 150 = 450, whatever the camera's
            // own height.
            standardisedPlayerPosition = new Vector3(Game1.gameplay.camera.position.X,
                Game1.gameplay.camera.currentFloor * 300 + 150,
                Game1.gameplay.camera.position.Z);
            for (int i = 0; i < playerSight.Length; i++)
            {
                playerSight[i].Position = standardisedPlayerPosition;
            }

            // The camera's room is drawn first. At this point the rays have fresh origins, but
            // their directions are whatever the previous frame left.
            rooms[Game1.gameplay.camera.roomIndex].draw(technique, playerSight);
            drawPrimaryRoom(technique, Game1.gameplay.camera.roomIndex);
            
            // In either hall, the other hall floor is also drawn as a primary room. floorSwitch is
            // set first so that neighbours reached from it cannot pull in a hall floor again.
            if (rooms[Game1.gameplay.camera.roomIndex].type == Room.Type.mainHallGF)
            {
                floorSwitch = true;
                rooms[mainHall1FIndex].draw(technique, playerSight);
                drawPrimaryRoom(technique, mainHall1FIndex);
            }
            else if (rooms[Game1.gameplay.camera.roomIndex].type == Room.Type.mainHall1F)
            {
                floorSwitch = true;
                rooms[mainHallGFIndex].draw(technique, playerSight);
                drawPrimaryRoom(technique, mainHallGFIndex);
            }

            // Search icons go last, after all room geometry.
            drawEmptyItemIcons(technique);
        }

        private void drawPrimaryRoom(string technique, int roomIndex)
        {
            // Looks through each of up to eight doors, doors and doors2 on walls 0 to 3. A door is
            // followed only when it is present, open and its doorway sphere lies inside the camera
            // frustum. The wall passed on is the neighbour's wall facing back: 0 gives 2, 1 gives
            // 3, 2 gives 0, 3 gives 1.
            if (rooms[roomIndex].door1Present[0])
            {
                if (rooms[roomIndex].doors[0].isOpen())
                {
                    if (Game1.gameplay.camera.cameraFrustum.Intersects(rooms[roomIndex].doors[0].doorwaySphere))
                    {
                        Vector3 rayTarget = rooms[roomIndex].doorCentre[0];
                        // Within closePrimaryDistance of the door centre the rays are not aimed
                        // through this door. drawClosePrimaryRoom draws the neighbour and aims the
                        // rays at that room's onward doors instead.
                        if (Vector3.Distance(rayTarget, Game1.gameplay.camera.position) < closePrimaryDistance)
                        {
                            drawClosePrimaryRoom(technique, rooms[roomIndex].adjacentIndex[0], 2);
                        }
                        else
                        {
                            // Spreads the fan across 100 units of the doorway along X for walls 0
                            // and 2. 100 / 25 is integer 4, so the targets run from centre X - 50
                            // to centre X + 46 in steps of 4, each ray aimed from
                            // standardisedPlayerPosition.
                            float startPoint = rooms[roomIndex].doorCentre[0].X - 50;
                            for (int i = 0; i < playerSight.Length; i++)
                            {
                                rayTarget.X = startPoint + i * (100 / playerSight.Length);
                                playerSight[i].Direction = rayTarget - standardisedPlayerPosition;
                                playerSight[i].Direction.Normalize();
                            }
                            drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex[0], 2);
                        }
                    }
                }
            }
            if (rooms[roomIndex].door2Present[0])
            {
                if (rooms[roomIndex].doors2[0].isOpen())
                {
                    if (Game1.gameplay.camera.cameraFrustum.Intersects(rooms[roomIndex].doors2[0].doorwaySphere))
                    {
                        Vector3 rayTarget = rooms[roomIndex].door2Centre[0];
                        if (Vector3.Distance(rayTarget, Game1.gameplay.camera.position) < closePrimaryDistance)
                        {
                            drawClosePrimaryRoom(technique, rooms[roomIndex].adjacentIndex2[0], 2);
                        }
                        else
                        {
                            float startPoint = rooms[roomIndex].door2Centre[0].X - 50;
                            for (int i = 0; i < playerSight.Length; i++)
                            {
                                rayTarget.X = startPoint + i * (100 / playerSight.Length);
                                playerSight[i].Direction = rayTarget - standardisedPlayerPosition;
                                playerSight[i].Direction.Normalize();
                            }
                            drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex2[0], 2);
                        }
                        
                    }
                }
            }
            if (rooms[roomIndex].door1Present[1])
            {
                if (rooms[roomIndex].doors[1].isOpen())
                {
                    if (Game1.gameplay.camera.cameraFrustum.Intersects(rooms[roomIndex].doors[1].doorwaySphere))
                    {
                        Vector3 rayTarget = rooms[roomIndex].doorCentre[1];
                        if (Vector3.Distance(rayTarget, Game1.gameplay.camera.position) < closePrimaryDistance)
                        {
                            drawClosePrimaryRoom(technique, rooms[roomIndex].adjacentIndex[1], 3);
                        }
                        else
                        {
                            // For walls 1 and 3 the fan is spread along Z instead of X.
                            float startPoint = rooms[roomIndex].doorCentre[1].Z - 50;
                            for (int i = 0; i < playerSight.Length; i++)
                            {
                                rayTarget.Z = startPoint + i * (100 / playerSight.Length);
                                playerSight[i].Direction = rayTarget - standardisedPlayerPosition;
                                playerSight[i].Direction.Normalize();
                            }
                            drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex[1], 3);
                        }
                    }
                }
            }
            if (rooms[roomIndex].door2Present[1])
            {
                if (rooms[roomIndex].doors2[1].isOpen())
                {
                    if (Game1.gameplay.camera.cameraFrustum.Intersects(rooms[roomIndex].doors2[1].doorwaySphere))
                    {
                        Vector3 rayTarget = rooms[roomIndex].door2Centre[1];
                        if (Vector3.Distance(rayTarget, Game1.gameplay.camera.position) < closePrimaryDistance)
                        {
                            drawClosePrimaryRoom(technique, rooms[roomIndex].adjacentIndex2[1], 3);
                        }
                        else
                        {
                            float startPoint = rooms[roomIndex].door2Centre[1].Z - 50;
                            for (int i = 0; i < playerSight.Length; i++)
                            {
                                rayTarget.Z = startPoint + i * (100 / playerSight.Length);
                                playerSight[i].Direction = rayTarget - standardisedPlayerPosition;
                                playerSight[i].Direction.Normalize();
                            }
                            drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex2[1], 3);
                        }
                    }
                }
            }
            if (rooms[roomIndex].door1Present[2])
            {
                if (rooms[roomIndex].doors[2].isOpen())
                {
                    if (Game1.gameplay.camera.cameraFrustum.Intersects(rooms[roomIndex].doors[2].doorwaySphere))
                    {
                        Vector3 rayTarget = rooms[roomIndex].doorCentre[2];
                        if (Vector3.Distance(rayTarget, Game1.gameplay.camera.position) < closePrimaryDistance)
                        {
                            drawClosePrimaryRoom(technique, rooms[roomIndex].adjacentIndex[2], 0);
                        }
                        else
                        {
                            float startPoint = rooms[roomIndex].doorCentre[2].X - 50;
                            for (int i = 0; i < playerSight.Length; i++)
                            {
                                rayTarget.X = startPoint + i * (100 / playerSight.Length);
                                playerSight[i].Direction = rayTarget - standardisedPlayerPosition;
                                playerSight[i].Direction.Normalize();
                            }
                            drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex[2], 0);
                        }
                    }
                }
            }
            if (rooms[roomIndex].door2Present[2])
            {
                if (rooms[roomIndex].doors2[2].isOpen())
                {
                    if (Game1.gameplay.camera.cameraFrustum.Intersects(rooms[roomIndex].doors2[2].doorwaySphere))
                    {
                        Vector3 rayTarget = rooms[roomIndex].door2Centre[2];
                        if (Vector3.Distance(rayTarget, Game1.gameplay.camera.position) < closePrimaryDistance)
                        {
                            drawClosePrimaryRoom(technique, rooms[roomIndex].adjacentIndex2[2], 0);
                        }
                        else
                        {
                            float startPoint = rooms[roomIndex].door2Centre[2].X - 50;
                            for (int i = 0; i < playerSight.Length; i++)
                            {
                                rayTarget.X = startPoint + i * (100 / playerSight.Length);
                                playerSight[i].Direction = rayTarget - standardisedPlayerPosition;
                                playerSight[i].Direction.Normalize();
                            }
                            drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex2[2], 0);
                        }
                    }
                }
            }
            if (rooms[roomIndex].door1Present[3])
            {
                if (rooms[roomIndex].doors[3].isOpen())
                {
                    if (Game1.gameplay.camera.cameraFrustum.Intersects(rooms[roomIndex].doors[3].doorwaySphere))
                    {
                        Vector3 rayTarget = rooms[roomIndex].doorCentre[3];
                        if (Vector3.Distance(rayTarget, Game1.gameplay.camera.position) < closePrimaryDistance)
                        {
                            drawClosePrimaryRoom(technique, rooms[roomIndex].adjacentIndex[3], 1);
                        }
                        else
                        {
                            float startPoint = rooms[roomIndex].doorCentre[3].Z - 50;
                            for (int i = 0; i < playerSight.Length; i++)
                            {
                                rayTarget.Z = startPoint + i * (100 / playerSight.Length);
                                playerSight[i].Direction = rayTarget - standardisedPlayerPosition;
                                playerSight[i].Direction.Normalize();
                            }
                            drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex[3], 1);
                        }
                    }
                }
            }
            if (rooms[roomIndex].door2Present[3])
            {
                if (rooms[roomIndex].doors2[3].isOpen())
                {
                    if (Game1.gameplay.camera.cameraFrustum.Intersects(rooms[roomIndex].doors2[3].doorwaySphere))
                    {
                        Vector3 rayTarget = rooms[roomIndex].door2Centre[3];
                        if (Vector3.Distance(rayTarget, Game1.gameplay.camera.position) < closePrimaryDistance)
                        {
                            drawClosePrimaryRoom(technique, rooms[roomIndex].adjacentIndex2[3], 1);
                        }
                        else
                        {
                            float startPoint = rooms[roomIndex].door2Centre[3].Z - 50;
                            for (int i = 0; i < playerSight.Length; i++)
                            {
                                rayTarget.Z = startPoint + i * (100 / playerSight.Length);
                                playerSight[i].Direction = rayTarget - standardisedPlayerPosition;
                                playerSight[i].Direction.Normalize();
                            }
                            drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex2[3], 1);
                        }
                    }
                }
            }
        }

        private void drawClosePrimaryRoom(string technique, int roomIndex, int doorViewed)
        {
            // Draws a neighbour the camera stands close to, using the rays as they are, then
            // follows that neighbour's open doors except the one on wall doorViewed, through which
            // it was entered. These doors only need to be open and inside the camera frustum;
            // there is no distance test at this level.
            rooms[roomIndex].draw(technique, playerSight);

            // If the neighbour is a hall and no floor switch has happened yet, the other hall
            // floor is drawn with the flipped wall index; for example, doorViewed 3 becomes 1.
            if (!floorSwitch)
            {
                if (rooms[roomIndex].type == Room.Type.mainHallGF)
                {
                    floorSwitch = true;
                    drawAdjacentRoom(technique, mainHall1FIndex, doorViewed < 2 ?
                        doorViewed + 2 : doorViewed - 2);
                }
                else if (rooms[roomIndex].type == Room.Type.mainHall1F)
                {
                    floorSwitch = true;
                    drawAdjacentRoom(technique, mainHallGFIndex, doorViewed < 2 ?
                        doorViewed + 2 : doorViewed - 2);
                }
            }

            // Example: a neighbour entered through wall 2 follows its doors on walls 0, 1 and 3.
            if (doorViewed != 0)
            {
                if (rooms[roomIndex].door1Present[0])
                {
                    if (rooms[roomIndex].doors[0].isOpen())
                    {
                        if (Game1.gameplay.camera.cameraFrustum.Intersects(rooms[roomIndex].doors[0].doorwaySphere))
                        {
                            Vector3 rayTarget = rooms[roomIndex].doorCentre[0];
                            float startPoint = rooms[roomIndex].doorCentre[0].X - 50;
                            for (int i = 0; i < playerSight.Length; i++)
                            {
                                // Each followed door gets the rays re-aimed across it before
                                // drawAdjacentRoom is called.
                                rayTarget.X = startPoint + i * (100 / playerSight.Length);
                                playerSight[i].Direction = rayTarget - standardisedPlayerPosition;
                                playerSight[i].Direction.Normalize();
                            }
                            drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex[0], 2);
                        }
                    }
                }
                if (rooms[roomIndex].door2Present[0])
                {
                    if (rooms[roomIndex].doors2[0].isOpen())
                    {
                        if (Game1.gameplay.camera.cameraFrustum.Intersects(rooms[roomIndex].doors2[0].doorwaySphere))
                        {
                            Vector3 rayTarget = rooms[roomIndex].door2Centre[0];
                            float startPoint = rooms[roomIndex].door2Centre[0].X - 50;
                            for (int i = 0; i < playerSight.Length; i++)
                            {
                                rayTarget.X = startPoint + i * (100 / playerSight.Length);
                                playerSight[i].Direction = rayTarget - standardisedPlayerPosition;
                                playerSight[i].Direction.Normalize();
                            }
                            drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex2[0], 2);
                        }
                    }
                }
            }
            if (doorViewed != 1)
            {
                if (rooms[roomIndex].door1Present[1])
                {
                    if (rooms[roomIndex].doors[1].isOpen())
                    {
                        if (Game1.gameplay.camera.cameraFrustum.Intersects(rooms[roomIndex].doors[1].doorwaySphere))
                        {
                            Vector3 rayTarget = rooms[roomIndex].doorCentre[1];
                            float startPoint = rooms[roomIndex].doorCentre[1].Z - 50;
                            for (int i = 0; i < playerSight.Length; i++)
                            {
                                rayTarget.Z = startPoint + i * (100 / playerSight.Length);
                                playerSight[i].Direction = rayTarget - standardisedPlayerPosition;
                                playerSight[i].Direction.Normalize();
                            }
                            drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex[1], 3);
                        }
                    }
                }
                if (rooms[roomIndex].door2Present[1])
                {
                    if (rooms[roomIndex].doors2[1].isOpen())
                    {
                        if (Game1.gameplay.camera.cameraFrustum.Intersects(rooms[roomIndex].doors2[1].doorwaySphere))
                        {
                            Vector3 rayTarget = rooms[roomIndex].door2Centre[1];
                            float startPoint = rooms[roomIndex].door2Centre[1].Z - 50;
                            for (int i = 0; i < playerSight.Length; i++)
                            {
                                rayTarget.Z = startPoint + i * (100 / playerSight.Length);
                                playerSight[i].Direction = rayTarget - standardisedPlayerPosition;
                                playerSight[i].Direction.Normalize();
                            }
                            drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex2[1], 3);
                        }
                    }
                }
            }
            if (doorViewed != 2)
            {
                if (rooms[roomIndex].door1Present[2])
                {
                    if (rooms[roomIndex].doors[2].isOpen())
                    {
                        if (Game1.gameplay.camera.cameraFrustum.Intersects(rooms[roomIndex].doors[2].doorwaySphere))
                        {
                            Vector3 rayTarget = rooms[roomIndex].doorCentre[2];
                            float startPoint = rooms[roomIndex].doorCentre[2].X - 50;
                            for (int i = 0; i < playerSight.Length; i++)
                            {
                                rayTarget.X = startPoint + i * (100 / playerSight.Length);
                                playerSight[i].Direction = rayTarget - standardisedPlayerPosition;
                                playerSight[i].Direction.Normalize();
                            }
                            drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex[2], 0);
                        }
                    }
                }
                if (rooms[roomIndex].door2Present[2])
                {
                    if (rooms[roomIndex].doors2[2].isOpen())
                    {
                        if (Game1.gameplay.camera.cameraFrustum.Intersects(rooms[roomIndex].doors2[2].doorwaySphere))
                        {
                            Vector3 rayTarget = rooms[roomIndex].door2Centre[2];
                            float startPoint = rooms[roomIndex].door2Centre[2].X - 50;
                            for (int i = 0; i < playerSight.Length; i++)
                            {
                                rayTarget.X = startPoint + i * (100 / playerSight.Length);
                                playerSight[i].Direction = rayTarget - standardisedPlayerPosition;
                                playerSight[i].Direction.Normalize();
                            }
                            drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex2[2], 0);
                        }
                    }
                }
            }
            if (doorViewed != 3)
            {
                if (rooms[roomIndex].door1Present[3])
                {
                    if (rooms[roomIndex].doors[3].isOpen())
                    {
                        if (Game1.gameplay.camera.cameraFrustum.Intersects(rooms[roomIndex].doors[3].doorwaySphere))
                        {
                            Vector3 rayTarget = rooms[roomIndex].doorCentre[3];
                            float startPoint = rooms[roomIndex].doorCentre[3].Z - 50;
                            for (int i = 0; i < playerSight.Length; i++)
                            {
                                rayTarget.Z = startPoint + i * (100 / playerSight.Length);
                                playerSight[i].Direction = rayTarget - standardisedPlayerPosition;
                                playerSight[i].Direction.Normalize();
                            }
                            drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex[3], 1);
                        }
                    }
                }
                if (rooms[roomIndex].door2Present[3])
                {
                    if (rooms[roomIndex].doors2[3].isOpen())
                    {
                        if (Game1.gameplay.camera.cameraFrustum.Intersects(rooms[roomIndex].doors2[3].doorwaySphere))
                        {
                            Vector3 rayTarget = rooms[roomIndex].door2Centre[3];
                            float startPoint = rooms[roomIndex].door2Centre[3].Z - 50;
                            for (int i = 0; i < playerSight.Length; i++)
                            {
                                rayTarget.Z = startPoint + i * (100 / playerSight.Length);
                                playerSight[i].Direction = rayTarget - standardisedPlayerPosition;
                                playerSight[i].Direction.Normalize();
                            }
                            drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex2[3], 1);
                        }
                    }
                }
            }
        }

        private void drawAdjacentRoom(string technique, int roomIndex, int doorViewed)
        {
            // Draws a room, then recurses into each neighbour seen through it. For each wall other
            // than doorViewed, a present, open door is followed when any of the 25 rays intersects
            // its doorwaySphere. The neighbour receives the facing wall as its doorViewed.
            rooms[roomIndex].draw(technique, playerSight);
            // Doors connected to primary room
            for (int i = 0; i < rooms[roomIndex].doors.Length; i++)
            {
                if (i != doorViewed)
                {
                    if (rooms[roomIndex].door1Present[i])
                    {
                        if (rooms[roomIndex].doors[i].isOpen())
                        {
                            for (int j = 0; j < playerSight.Length; j++)
                            {
                                // The rays are not re-aimed here, so every further doorway is
                                // judged by the fan aimed at the last doorway. The break stops at
                                // the first hit, so each door is followed at most once per call.
                                if (playerSight[j].Intersects(rooms[roomIndex].doors[i].doorwaySphere).HasValue)
                                {
                                    drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex[i], i < 2 ? i + 2 : i - 2);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < rooms[roomIndex].doors2.Length; i++)
            {
                if (i != doorViewed)
                {
                    if (rooms[roomIndex].door2Present[i])
                    {
                        if (rooms[roomIndex].doors2[i].isOpen())
                        {
                            for (int j = 0; j < playerSight.Length; j++)
                            {
                                if (playerSight[j].Intersects(rooms[roomIndex].doors2[i].doorwaySphere).HasValue)
                                {
                                    drawAdjacentRoom(technique, rooms[roomIndex].adjacentIndex2[i], i < 2 ? i + 2 : i - 2);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Reaching a hall floor through doors also pulls in the other hall floor, once per
            // frame, after this room's doors.
            if (!floorSwitch)
            {
                if (rooms[roomIndex].type == Room.Type.mainHallGF)
                {
                    floorSwitch = true;
                    drawAdjacentRoom(technique, mainHall1FIndex, doorViewed < 2 ? doorViewed + 2 : doorViewed - 2);
                }
                else if (rooms[roomIndex].type == Room.Type.mainHall1F)
                {
                    floorSwitch = true;
                    drawAdjacentRoom(technique, mainHallGFIndex, doorViewed < 2 ? doorViewed + 2 : doorViewed - 2);
                }
            }
        }

        private bool inFOV(int i)
        {
            // Compares the flat XZ direction from the camera to a room centre with the view
            // direction (sin yaw, -cos yaw); yaw 0 looks down -Z. The absolute value lets points
            // behind the camera pass too, so the result is true within about 75.5 degrees (the
            // inverse cosine of 0.25) of the forward or backward axis.
            Vector2 dir = new Vector2(rooms[i].centre.X, rooms[i].centre.Z) -
                new Vector2(Game1.gameplay.camera.position.X, Game1.gameplay.camera.position.Z);
            dir.Normalize();
            Vector2 viewDir = new Vector2((float)Math.Sin(Game1.gameplay.camera.rotation.Y), -((float)Math.Cos(Game1.gameplay.camera.rotation.Y)));
            return Math.Abs(Vector2.Dot(dir, viewDir)) > 0.25f;
        }

        private bool inFOV(float targetX, float targetZ)
        {
            // Same test for a point given by X and Z, with a tighter threshold: 0.5 allows 60
            // degrees either side of the view axis.
            Vector2 dir = new Vector2(targetX, targetZ) -
                new Vector2(Game1.gameplay.camera.position.X, Game1.gameplay.camera.position.Z);
            dir.Normalize();
            Vector2 viewDir = new Vector2((float)Math.Sin(Game1.gameplay.camera.rotation.Y), -((float)Math.Cos(Game1.gameplay.camera.rotation.Y)));
            return Math.Abs(Vector2.Dot(dir, viewDir)) > 0.5f;
        }


        // Draws the front door if necessary.
        public void drawExit()
        {
            // Both leaves use the overload without a technique name.
            exit[0].drawFrontDoor();
            exit[1].drawFrontDoor();
        }

        public void drawExit(string technique)
        {
            // The technique overload draws both leaves and then the hall carpet with the same
            // technique.
            exit[0].drawFrontDoor(technique);
            exit[1].drawFrontDoor(technique);
            //Main Hall Red Carpet
            mainHallRedCarpet.drawCarpet(technique);
        }
        #endregion

        #region DrawMaps
        private void drawMap()
        {
            // Draws a flat debug map of the camera's current floor: one 5-pixel square per blocked
            // cell and a red square for the camera.
            if (drawFineCollisionMap)
            {
                // The fine view is anchored at the top-left of the screen, and the camera marker
                // divides its X and Z by 5.
                Game1.spriteBatch.Begin();
                for (int i = 0; i < mainCollisionGrid.GetLength(0); i++)
                {
                    for (int j = 0; j < mainCollisionGrid.GetLength(1); j++)
                    {
                        if (mainCollisionGrid[i, j, Game1.gameplay.camera.currentFloor] == 1)
                        {
                            Game1.spriteBatch.Draw(Game1.tex, new Rectangle(i * 5, j * 5, 5, 5), Color.Black);
                        }
                    }
                }
                Game1.spriteBatch.Draw(Game1.tex, new Rectangle((int)Game1.gameplay.camera.position.X / 5, (int)Game1.gameplay.camera.position.Z / 5, 5, 5), Color.Red);
                Game1.spriteBatch.End();
            }
            else
            {
                Game1.spriteBatch.Begin();
                // The coarse view is centred on the viewport. With a 1280-pixel-wide viewport and
                // a 40-column grid, centreX is 640 - 20 * 5 = 540. The camera marker divides its X
                // and Z by 20.
                int centreX = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - (startCollisionGrid.GetLength(0) / 2) * 5;
                int centreY = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.Y - (startCollisionGrid.GetLength(1) / 2) * 5;
                for (int i = 0; i < startCollisionGrid.GetLength(0); i++)
                {
                    for (int j = 0; j < startCollisionGrid.GetLength(1); j++)
                    {
                        // Cells are compared with 1, which matches every wall only after
                        // createCollisionGrid has normalised the grid.
                        if (startCollisionGrid[i, j, Game1.gameplay.camera.currentFloor] == 1)
                        {
                            Game1.spriteBatch.Draw(Game1.tex, new Rectangle((centreX + i * 5), (centreY + j * 5), 5, 5),
                                Color.Black);
                        }
                    }
                }
                Game1.spriteBatch.Draw(Game1.tex, new Rectangle(centreX + (int)Game1.gameplay.camera.position.X / 20,
                    centreY + (int)Game1.gameplay.camera.position.Z / 20, 5, 5), Color.Red);
                Game1.spriteBatch.End();
            }
        }

        private void drawCollisionRect()
        {
            // For each first-floor hall, draws an untextured white quad 600 wide, from x -300 to
            // 300 and z 800 to 1000 at local height -100. It is translated to the room centre and
            // uses the camera's view and projection.
            for (int i = 0; i < rooms.Count(); i++)
            {
                if (rooms[i].type == Room.Type.mainHall1F)
                {
                    // Two triangles from six vertices, drawn as a TriangleList with a primitive
                    // count of 2.
                    collisionBoxVertices[0] = new VertexPositionColor(new Vector3(-300, -100, 1000), Color.White);
                    collisionBoxVertices[1] = new VertexPositionColor(new Vector3(-300, -100, 800), Color.White);
                    collisionBoxVertices[2] = new VertexPositionColor(new Vector3(300, -100, 1000), Color.White);

                    collisionBoxVertices[3] = new VertexPositionColor(new Vector3(300, -100, 1000), Color.White);
                    collisionBoxVertices[4] = new VertexPositionColor(new Vector3(-300, -100, 800), Color.White);
                    collisionBoxVertices[5] = new VertexPositionColor(new Vector3(300, -100, 800), Color.White);

                    Game1.basicEffect.TextureEnabled = false;
                    Game1.basicEffect.View = Game1.gameplay.camera.view;
                    Game1.basicEffect.Projection = Game1.gameplay.camera.projection;
                    Game1.basicEffect.World = Matrix.CreateTranslation(rooms[i].centre);

                    foreach (EffectPass pass in Game1.basicEffect.CurrentTechnique.Passes)
                    {
                        pass.Apply();
                        Game1.graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, collisionBoxVertices, 0, 2);
                    }
                }
            }
        }
        #endregion

        #region DrawItems
        private void resetEmptyItemVertices()
        {
            // Empties both the list and its array copy; create calls this first so icons from a
            // previous house are not drawn.
            emptyItemsVerticesList.Clear();
            emptyItemsVertices = emptyItemsVerticesList.ToArray();
        }
        public void addSearchedItem(int roomIndex, int itemIndex)
        {
            // Appends the search-icon vertices of one decor item to the list through ref, then
            // rebuilds the array so the next draw includes it; each call copies the whole list.
            // roomIndex and itemIndex must be valid positions in rooms and roomDecorModel.
            rooms[roomIndex].roomDecorModel[itemIndex].getSearchIconVertices(ref emptyItemsVerticesList);
            emptyItemsVertices = emptyItemsVerticesList.ToArray();
        }
        private void drawEmptyItemIcons(string technique)
        {
            // Skips the draw call while no item has been searched.
            if (emptyItemsVertices.Length > 0)
            {
                SearchButton.drawSearched(technique, emptyItemsVertices);
            }
        }
        #endregion
    }
}
