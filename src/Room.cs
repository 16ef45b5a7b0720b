/*
 * Builds and holds the geometry of one room of the house: an axis-aligned box given by its centre
 * and full size, with triangle lists for the ceiling, the floor and each of the four walls. The
 * constructor makes the room's bounds and a Door object for every wall slot. It then builds the
 * ceiling and the floor, and then each wall, choosing from the door positions a plain wall, a wall
 * with one opening or a wall with two. Static members load the shared textures and the BasicEffect
 * once, and set up house-wide state before a house's rooms are made. The ground-floor main hall
 * replaces the plain floor and ceiling with split versions, hands a carpet quad to the house and
 * places its stairs, pillars, arch and front door.
 */
using System;
using System.Collections.Generic;



using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Input;

namespace ScaryHouse
{
    public partial class Room
    {
        #region Core
        /// <summary>
        /// Storey number; the constructor also copies it into doorFrameIndex.
        /// </summary>
        public int floor;
        public int index;
        /// <summary>
        /// Full extents of the room along X, Y and Z, not half-extents. Y also sets the texture
        /// repeat length on the ceiling and the main hall floor.
        /// </summary>
        public Vector3 dimensions;
        /// <summary>
        /// World-space centre of the box; every vertex is placed as centre plus or minus half of
        /// dimensions.
        /// </summary>
        public Vector3 centre;
        public Type type;
        /// <summary>The floor plan in world units (X and Z), used to find which room a point is in.</summary>
        public Rectangle boundingRect;
        /// <summary>
        /// Spans centre ± dimensions/2 on all three axes, so unlike boundingRect it also covers
        /// height.
        /// </summary>
        public BoundingBox boundingBox;

        /// <summary>
        /// Per wall (0 north/-Z, 1 east/+X, 2 south/+Z, 3 west/-X): the first and second door, the
        /// room behind each (-1 for none), their centres and whether they are there. Walls 2 and 3
        /// get the neighbour's Door objects from House.indexRooms.
        /// </summary>
        public Door[] doors = new Door[4];
        public Door[] doors2 = new Door[4];
        public int[] adjacentIndex = new int[4];
        public int[] adjacentIndex2 = new int[4];
        public Vector3[] doorCentre = new Vector3[4];
        public Vector3[] door2Centre = new Vector3[4];
        public bool[] door1Present = new bool[4];
        public bool[] door2Present = new bool[4];
        public int doorCount;
        int misc;
        bool northDoor, eastDoor, hasExit;

        public List<RoomDecorModel> roomDecorModel = new List<RoomDecorModel>();
        RoomDecorVertex roomDecorVertex = new RoomDecorVertex();

        static BasicEffect effect;

        /// <summary>Triangle counts: 0 ceiling, 1 floor, 2 to 5 the walls 0 to 3.</summary>
        int[] surfacePrimitives = new int[6];
        /// <summary>
        /// doorFrameIndex is set from the floor number in the constructor, and the byte cast keeps
        /// only the low 8 bits of it.
        /// </summary>
        byte ceilingIndex, floorIndex, wallIndex, doorFrameIndex;

        VertexPositionNormalTexture[] ceilingVertices, floorVertices, wallVertices, doorFrameVertices;
        VertexPositionNormalTexture[] northWallVertices, eastWallVertices, southWallVertices, westWallVertices;
        VertexPositionNormalTexture[] northDoorFrameVertices, eastDoorFrameVertices, southDoorFrameVertices, westDoorFrameVertices;
        /// <summary>
        /// Scratch arrays for the per-wall builders; they are not tied to one wall.
        /// </summary>
        VertexPositionNormalTexture[] tempWallVertices, tempDoorFrameVertices;

        /// <summary>
        /// doorPositions holds a world coordinate along each wall, 0 for no door: slots 0 to 3 the
        /// first door of walls 0 to 3, and (main halls, 8 slots) slots 4 to 7 a second door, right
        /// of the first seen from inside. The walls are built north, east, south, west; the main
        /// halls rebuild some surfaces in decorateRoom.
        /// </summary>
        public Room(int floor, int index, Vector3 dimensions, Vector3 centre, float[] doorPositions)
        {
            this.floor = floor;
            this.index = index;
            this.dimensions = dimensions;
            this.centre = centre;
            // The casts to int truncate toward zero, so a room with odd or fractional extents gets
            // a rectangle up to one unit off its true edges.
            boundingRect = new Rectangle((int)(centre.X - dimensions.X * 0.5f), (int)(centre.Z - dimensions.Z * 0.5f), (int)dimensions.X, (int)dimensions.Z);
            boundingBox = new BoundingBox(centre - dimensions * 0.5f, centre + dimensions * 0.5f);
            // Every room on the same storey gets the same value here.
            doorFrameIndex = (byte)floor;

            // A Door object is made for all eight slots even on walls without openings, so code
            // reading doors or doors2 never meets null for this room's own walls.
            for (int i = 0; i < 4; i++)
            {
                doors[i] = new Door();
                doors2[i] = new Door();
            }

            createCeiling();
            createFloor();
            // Walls are built in index order 0 to 3.
            for (byte wall = 0; wall < 4; wall++)
            {
                float door1 = doorPositions[wall];
                // A 4-slot array never has a second door, so door2 is 0. For example,
                // doorPositions {0, 120, 0, 0} makes wall 1 a wall with one door at 120, and walls
                // 0, 2 and 3 plain walls.
                float door2 = doorPositions.Length > wall + 4 ? doorPositions[wall + 4] : 0;
                // Any value not above 0 counts as no door. If only the second slot is set,
                // Math.Max passes that position to the single-door builder.
                if (door1 > 0 && door2 > 0) createWallWith2Doors(wall, door1, door2);
                else if (door1 > 0 || door2 > 0) createWallWithDoor(wall, Math.Max(door1, door2));
                else createWall(wall);
            }
        }

        /// <summary>A flat ceiling 1 unit below the top, like the walls' tops.</summary>
        private void createCeiling()
        {
            surfacePrimitives[0] = 2;
            // The ceiling sits 1 unit below the box top, so it stays just under anything placed at
            // the exact top face.
            float y = centre.Y + dimensions.Y * 0.5f - 1;
            float left = centre.X - dimensions.X * 0.5f, right = centre.X + dimensions.X * 0.5f;
            float back = centre.Z - dimensions.Z * 0.5f, front = centre.Z + dimensions.Z * 0.5f;
            // UVs are world length divided by room height, so the texture repeats once every
            // dimensions.Y units. A room 800 wide and 400 high gets u running from 0 to 2.
            Vector2 uvFront = new Vector2(0, dimensions.Z / dimensions.Y), uvRight = new Vector2(dimensions.X / dimensions.Y, 0);
            // Two triangles covering the whole footprint, sharing the left-front and right-back
            // corners, with every normal pointing down.
            ceilingVertices = new VertexPositionNormalTexture[]
            {
                new VertexPositionNormalTexture(new Vector3(left, y, back), Vector3.Down, Vector2.Zero),
                new VertexPositionNormalTexture(new Vector3(left, y, front), Vector3.Down, uvFront),
                new VertexPositionNormalTexture(new Vector3(right, y, back), Vector3.Down, uvRight),
                new VertexPositionNormalTexture(new Vector3(right, y, back), Vector3.Down, uvRight),
                new VertexPositionNormalTexture(new Vector3(left, y, front), Vector3.Down, uvFront),
                new VertexPositionNormalTexture(new Vector3(right, y, front), Vector3.Down, uvFront + uvRight),
            };
        }

        /// <summary>
        /// Needs Game1.graphics.GraphicsDevice to exist already for the BasicEffect. It loads one
        /// ceiling texture, and as many floor, wall and door-frame textures as the static arrays
        /// have slots, from assets numbered from 1.
        /// </summary>
        public static void loadContent(ContentManager Content)
        {
            ceilingTextures[0] = Content.Load<Texture2D>("ceiling1");
            for (int i = 0; i < floorTextures.Length; i++) floorTextures[i] = Content.Load<Texture2D>("floor" + (i + 1));
            for (int i = 0; i < wallTextures.Length; i++) wallTextures[i] = Content.Load<Texture2D>("wall" + (i + 1));
            for (int i = 0; i < doorFrames.Length; i++) doorFrames[i] = Content.Load<Texture2D>("doorFrame" + (i + 1));
            effect = new BasicEffect(Game1.graphics.GraphicsDevice);
        }

        /// <summary>Before a house's rooms are built: door texture slot and the unique rooms' order.</summary>
        public static void setStaticParameters()
        {
            Door.setStaticParameters();
            // Reorders groundFloorUniqueRoomOrder in place, so each house gets a new order of
            // unique ground-floor rooms.
            Game1.shuffleArray(ref groundFloorUniqueRoomOrder);
        }

        /// <summary>Before a house's rooms get their types: no unique room given out yet.</summary>
        public static void resetStaticParameters()
        {
            // Clearing both the array and the index lets the next house hand out unique rooms from
            // the start again.
            Array.Clear(groundFloorUniqueRooms, 0, groundFloorUniqueRooms.Length);
            groundFloorUniqueRoomIndex = 0;
        }
        #endregion

        #region Main hall
        private void createMainHallGroundFloor()
        {
            // redCarpetWidth is the width of each plain floor strip along the -X and +X walls.
            // redCarpetLength is the depth of the plain strip at the +Z end between them. The rest
            // goes to the carpet.
            float redCarpetWidth = 560, redCarpetLength = 480;

            // This floor and the ceiling below overwrite the arrays and triangle counts built by
            // the constructor, so each count must match its new array (6 triangles, 18 vertices; 8
            // triangles, 24 vertices).
            surfacePrimitives[1] = 6;

            floorVertices = new VertexPositionNormalTexture[6 * 3];

            // The first strip's u runs from 0 to 560/dimensions.Y; with a height of 400 that is 0
            // to 1.4.
            float tx = 0, tz = redCarpetWidth / dimensions.Y;

            floorVertices[0] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2, 0, centre.Z + dimensions.Z / 2), Vector3.Up, new Vector2(tx, 0));
            floorVertices[1] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2, 0, centre.Z - dimensions.Z / 2), Vector3.Up, new Vector2(tx, dimensions.Z / dimensions.Y));
            floorVertices[2] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + redCarpetWidth, 0, centre.Z + dimensions.Z / 2), Vector3.Up, new Vector2(tz, 0));

            floorVertices[3] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + redCarpetWidth, 0, centre.Z + dimensions.Z / 2), Vector3.Up, new Vector2(tz, 0));
            floorVertices[4] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2, 0, centre.Z - dimensions.Z / 2), Vector3.Up, new Vector2(tx, dimensions.Z / dimensions.Y));
            floorVertices[5] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + redCarpetWidth, 0, centre.Z - dimensions.Z / 2), Vector3.Up, new Vector2(tz, dimensions.Z / dimensions.Y));

            // The next strip starts at the fractional part of the last u, so the tiling carries on
            // across the seam. With height 400, tx becomes 0.4 and tz becomes 0.4 + (dimensions.X
            // − 1120)/400.
            tx = tz % 1;
            tz = tx + (dimensions.X - redCarpetWidth * 2) / dimensions.Y;

            // Middle strip: between the two side strips, from the +Z edge back redCarpetLength
            // units.
            floorVertices[6] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + redCarpetWidth, 0, centre.Z + dimensions.Z / 2), Vector3.Up, new Vector2(tx, 0));
            floorVertices[7] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + redCarpetWidth, 0, centre.Z + dimensions.Z / 2 - redCarpetLength), Vector3.Up, new Vector2(tx, redCarpetLength / dimensions.Y));
            floorVertices[8] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - redCarpetWidth, 0, centre.Z + dimensions.Z / 2), Vector3.Up, new Vector2(tz, 0));

            floorVertices[9] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - redCarpetWidth, 0, centre.Z + dimensions.Z / 2), Vector3.Up, new Vector2(tz, 0));
            floorVertices[10] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + redCarpetWidth, 0, centre.Z + dimensions.Z / 2 - redCarpetLength), Vector3.Up, new Vector2(tx, redCarpetLength / dimensions.Y));
            floorVertices[11] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - redCarpetWidth, 0, centre.Z + dimensions.Z / 2 - redCarpetLength), Vector3.Up, new Vector2(tz, redCarpetLength / dimensions.Y));

            // The same carry-over of the fractional u for the +X strip.
            tx = tz % 1;
            tz = tx + redCarpetWidth / dimensions.Y;

            floorVertices[12] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - redCarpetWidth, 0, centre.Z + dimensions.Z / 2), Vector3.Up, new Vector2(tx, 0));
            floorVertices[13] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - redCarpetWidth, 0, centre.Z - dimensions.Z / 2), Vector3.Up, new Vector2(tx, dimensions.Z / dimensions.Y));
            floorVertices[14] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2, 0, centre.Z + dimensions.Z / 2), Vector3.Up, new Vector2(tz, 0));

            floorVertices[15] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2, 0, centre.Z + dimensions.Z / 2), Vector3.Up, new Vector2(tz, 0));
            floorVertices[16] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - redCarpetWidth, 0, centre.Z - dimensions.Z / 2), Vector3.Up, new Vector2(tx, dimensions.Z / dimensions.Y));
            floorVertices[17] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2, 0, centre.Z - dimensions.Z / 2), Vector3.Up, new Vector2(tz, dimensions.Z / dimensions.Y));

            // Carpet quad covering the middle from the -Z edge up to the middle strip. Its UVs
            // start at 0 rather than following the floor's tiling.
            VertexPositionNormalTexture[] vertices = new VertexPositionNormalTexture[6];

            vertices[0] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + redCarpetWidth, 0, centre.Z + dimensions.Z / 2 - redCarpetLength), Vector3.Up, new Vector2(0, 0));
            vertices[1] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + redCarpetWidth, 0, centre.Z - dimensions.Z / 2), Vector3.Up, new Vector2(0, (dimensions.Z - redCarpetLength) / dimensions.Y));
            vertices[2] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - redCarpetWidth, 0, centre.Z + dimensions.Z / 2 - redCarpetLength), Vector3.Up, new Vector2((dimensions.X - redCarpetWidth * 2) / dimensions.Y, 0));

            vertices[3] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - redCarpetWidth, 0, centre.Z + dimensions.Z / 2 - redCarpetLength), Vector3.Up, new Vector2((dimensions.X - redCarpetWidth * 2) / dimensions.Y, 0));
            vertices[4] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + redCarpetWidth, 0, centre.Z - dimensions.Z / 2), Vector3.Up, new Vector2(0, (dimensions.Z - redCarpetLength) / dimensions.Y));
            vertices[5] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - redCarpetWidth, 0, centre.Z - dimensions.Z / 2), Vector3.Up, new Vector2((dimensions.X - redCarpetWidth * 2) / dimensions.Y, (dimensions.Z - redCarpetLength) / dimensions.Y));

            // The carpet vertices go only to the house's mainHallRedCarpet; they are not part of
            // floorVertices.
            Game1.gameplay.house.mainHallRedCarpet.createMainHallCarpet(vertices);

            // Ceiling pieces: a strip 300 wide along each side wall covering the full depth. Next
            // to each strip is a 151-wide piece (300 to 451 from the wall) covering only the 200
            // units at the +Z end. No ceiling triangles cover the rest of the middle.
            float ceilingLowLengthstart = 300;
            float ceilingLowLengthend   = ceilingLowLengthstart + 151;

            float ceilingLength = 200;

            surfacePrimitives[0] = 8;

            ceilingVertices = new VertexPositionNormalTexture[8 * 3];

            tx = 0;
            // u for the left strip runs from 0 at the -X wall to 300/dimensions.Y.
            float ty = ceilingLowLengthstart / dimensions.Y;

            ceilingVertices[0] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2, centre.Y + dimensions.Y / 2 - 1, centre.Z - dimensions.Z / 2), Vector3.Down, new Vector2(tx, 0));
            ceilingVertices[1] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2), Vector3.Down, new Vector2(tx, dimensions.Z / dimensions.Y));
            ceilingVertices[2] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + ceilingLowLengthstart, centre.Y + dimensions.Y / 2 - 1, centre.Z - dimensions.Z / 2), Vector3.Down, new Vector2(ty, 0));

            ceilingVertices[3] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + ceilingLowLengthstart, centre.Y + dimensions.Y / 2 - 1, centre.Z - dimensions.Z / 2), Vector3.Down, new Vector2(ty, 0));
            ceilingVertices[4] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2), Vector3.Down, new Vector2(tx, dimensions.Z / dimensions.Y));
            ceilingVertices[5] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + ceilingLowLengthstart, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2), Vector3.Down, new Vector2(ty, dimensions.Z / dimensions.Y));

            // The inner left piece continues from the fractional u of the strip beside it, as on
            // the floor.
            tx = ty % 1;
            ty = tx + (ceilingLowLengthend - ceilingLowLengthstart) / dimensions.Y;

            ceilingVertices[6] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + ceilingLowLengthstart, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2 - ceilingLength), Vector3.Down, new Vector2(tx, 0));
            ceilingVertices[7] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + ceilingLowLengthstart, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2), Vector3.Down, new Vector2(tx, ceilingLength / dimensions.Y));
            ceilingVertices[8] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + ceilingLowLengthend, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2 - ceilingLength), Vector3.Down, new Vector2(ty, 0));

            ceilingVertices[9] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + ceilingLowLengthend, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2 - ceilingLength), Vector3.Down, new Vector2(ty, 0));
            ceilingVertices[10] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + ceilingLowLengthstart, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2), Vector3.Down, new Vector2(tx, ceilingLength / dimensions.Y));
            ceilingVertices[11] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2 + ceilingLowLengthend, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2), Vector3.Down, new Vector2(ty, ceilingLength / dimensions.Y));

            // The right side mirrors the left: u is 0 at the +X wall and grows toward the middle.
            tx = 0;
            ty = ceilingLowLengthstart / dimensions.Y;

            ceilingVertices[12] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - ceilingLowLengthstart, centre.Y + dimensions.Y / 2 - 1, centre.Z - dimensions.Z / 2), Vector3.Down, new Vector2(ty, 0));
            ceilingVertices[13] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - ceilingLowLengthstart, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2), Vector3.Down, new Vector2(ty, dimensions.Z / dimensions.Y));
            ceilingVertices[14] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2, centre.Y + dimensions.Y / 2 - 1, centre.Z - dimensions.Z / 2), Vector3.Down, new Vector2(tx, 0));

            ceilingVertices[15] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2, centre.Y + dimensions.Y / 2 - 1, centre.Z - dimensions.Z / 2), Vector3.Down, new Vector2(tx, 0));
            ceilingVertices[16] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - ceilingLowLengthstart, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2), Vector3.Down, new Vector2(ty, dimensions.Z / dimensions.Y));
            ceilingVertices[17] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2), Vector3.Down, new Vector2(tx, dimensions.Z / dimensions.Y));

            // The inner right piece starts at x = right − 300 with the fractional part of
            // 300/dimensions.Y. Given texture wrapping, that matches the neighbouring strip's
            // edge, which has the whole value.
            tx = ty % 1;
            ty = tx + (ceilingLowLengthend - ceilingLowLengthstart) / dimensions.Y;

            ceilingVertices[18] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - ceilingLowLengthend, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2 - ceilingLength), Vector3.Down, new Vector2(ty, 0));
            ceilingVertices[19] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - ceilingLowLengthend, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2), Vector3.Down, new Vector2(ty, ceilingLength / dimensions.Y));
            ceilingVertices[20] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - ceilingLowLengthstart, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2 - ceilingLength), Vector3.Down, new Vector2(tx, 0));

            ceilingVertices[21] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - ceilingLowLengthstart, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2 - ceilingLength), Vector3.Down, new Vector2(tx, 0));
            ceilingVertices[22] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - ceilingLowLengthend, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2), Vector3.Down, new Vector2(ty, ceilingLength / dimensions.Y));
            ceilingVertices[23] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2 - ceilingLowLengthstart, centre.Y + dimensions.Y / 2 - 1, centre.Z + dimensions.Z / 2), Vector3.Down, new Vector2(tx, ceilingLength / dimensions.Y));

            // Stairs sit on the centre line, 26% of the room's depth toward +Z from the centre,
            // with no rotation.
            addDecorModel(RoomDecorModel.Type.stairsAndRails, new Vector3 (centre.X, centre.Y, centre.Z + dimensions.Z * 0.26f),0);
            // Fixed offsets, not scaled with the room: 300 wide centred on centre.X, from centre.Z
            // + 525 to centre.Z + 800 in world X/Z.
            Game1.gameplay.house.mainHallGFStairs = new Rectangle((int)(centre.X - 150), (int)(centre.Z + 525), 300, 275);

            // The two pillar models stand at the inner edges of the full-depth ceiling strips, 300
            // in from each side wall, turned a quarter turn.
            addDecorModel(RoomDecorModel.Type.pillars, new Vector3(centre.X - dimensions.X / 2 + ceilingLowLengthstart, centre.Y, centre.Z), MathHelper.PiOver2);
            addDecorModel(RoomDecorModel.Type.pillars, new Vector3(centre.X + dimensions.X / 2 - ceilingLowLengthstart, centre.Y, centre.Z), MathHelper.PiOver2);
            // The arch sits at the middle of the -Z wall, turned a quarter turn the other way.
            addDecorModel(RoomDecorModel.Type.arch, new Vector3(centre.X, centre.Y, centre.Z - dimensions.Z * 0.5f), -MathHelper.PiOver2);
            // Builds the front door on wall 0, the -Z wall, where the arch was just placed.
            createFrontDoor(0);
        }

        #endregion
    }
}
