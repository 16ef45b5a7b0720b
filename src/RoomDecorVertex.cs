/*
 * Builds one vertex buffer of randomly placed decoration for a single room and draws it with the
 * shared game effect. create first marks which of the room's four walls lie on the house boundary,
 * then clears the vertex list and runs a routine chosen by room type. That routine appends
 * pictures, wall lights, lamps, books or console tables through shared add helpers, and create
 * then uploads the list to a new GPU buffer. Placement draws on Game1.random, so each create call
 * can give a different layout. loadContent must run before drawing, and create or
 * createMainHallCarpet must run before draw or drawCarpet, which read the buffer.
 */
#region using statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
#endregion

namespace ScaryHouse
{
    public partial class RoomDecorVertex
    {
        // vertex
        static Texture2D tex;
        /// <summary>
        /// Loaded from "floor3" and bound only by drawCarpet; draw uses tex instead.
        /// </summary>
        static Texture2D redCarpet;
        /// <summary>
        /// Null until create or createMainHallCarpet runs; draw and drawCarpet read its VertexCount
        /// without a null check.
        /// </summary>
        VertexBuffer vertexBuffer;
        /// <summary>
        /// Every add helper appends triangles here; create clears it and copies it into
        /// vertexBuffer.
        /// </summary>
        List<VertexPositionNormalTexture> vertexDataList = new List<VertexPositionNormalTexture>();

        /// <summary>
        /// Static, so one load serves every instance; both textures are passed to the effect on
        /// each draw.
        /// </summary>
        public static void loadContent(ContentManager Content)
        {
            redCarpet = Content.Load<Texture2D>("floor3");
            tex = Content.Load<Texture2D>("vertexModelTex1");
        }

        public RoomDecorVertex()
        { }

        public void create(Room room)
        {
            // outsideWall must be filled before the type routines run, because decorateBed,
            // dressingRoom and addRoomPictures read it to skip walls on the house boundary.
            determineOutsideWalls(room);
            // The list is an instance field, so without this a second create on the same object
            // would stack new decor on top of the old.
            vertexDataList.Clear();

            switch (room.type)
            {
                case Room.Type.mainHallGF:
                    mainHallGroundFloor(room);
                    break;
                case Room.Type.mainHall1F:
                    mainHallFloor1(room);
                    break;
                case Room.Type.bedroom:
                    bedroom(room);
                    break;
                case Room.Type.dressingroom:
                    dressingRoom(room);
                    break;
                // Bathrooms and downstairs toilets get no type-specific decor but still receive
                // the ceiling light, switch and windows below.
                case Room.Type.bathroom:
                    break;
                case Room.Type.downStairsToilet:
                    break;
                case Room.Type.office:
                    office(room);
                    break;
                case Room.Type.hallWay:
                    hallway(room);
                    break;
                case Room.Type.livingRoom:
                    livingRoom(room);
                    break;
                case Room.Type.storeRoom:
                    storeRoom(room);
                    break;
                case Room.Type.kitchen:
                    kitchen(room);
                    break;
                case Room.Type.diningRoom:
                    diningRoom(room);
                    break;
            }

            // Neither main hall floor gets the common ceiling light, light switch or windows.
            if (room.type != Room.Type.mainHallGF && room.type != Room.Type.mainHall1F)
            {
                // Hangs 146 units above the room centre.
                addCeilingLight(Matrix.CreateTranslation(new Vector3(room.centre.X, room.centre.Y + 146, room.centre.Z)), 4.0f);
                addLightSwitch(room);
                addWindows(room);
            }
            

            // create a vertex buffer, fill it with the triangle's vertices, and
            // prepare it to be drawn
            if (vertexBuffer != null) vertexBuffer.Dispose();
            // Sized exactly to the list; draw later treats every three consecutive vertices as one
            // triangle.
            vertexBuffer = new VertexBuffer(Game1.graphics.GraphicsDevice, VertexPositionNormalTexture.VertexDeclaration,
                vertexDataList.Count, BufferUsage.None);
            vertexBuffer.SetData(vertexDataList.ToArray());
        }

        /// <summary>
        /// Indices are 0 = min Z, 1 = max X, 2 = max Z, 3 = min X, matching the north, east, south
        /// and west flags of addRoomPictures. The house bounds rectangle stores world Z in its Y
        /// axis. The test uses exact float equality, so a wall counts as outside only when the room
        /// edge lands exactly on the boundary.
        /// </summary>
        void determineOutsideWalls(Room room)
        {
            outsideWall[0] = (room.centre.Z - room.dimensions.Z * 0.5f == Game1.gameplay.house.getHouseBounds.Y);
            outsideWall[1] = (room.centre.X + room.dimensions.X * 0.5f == Game1.gameplay.house.getHouseBounds.Right);
            outsideWall[2] = (room.centre.Z + room.dimensions.Z * 0.5f == Game1.gameplay.house.getHouseBounds.Bottom);
            outsideWall[3] = (room.centre.X - room.dimensions.X * 0.5f == Game1.gameplay.house.getHouseBounds.X);
            
        }

        /// <summary>
        /// Sets the named technique and all shared effect parameters each call, because
        /// Game1.effect is shared and other drawers may have changed it.
        /// </summary>
        public void draw(string technique)
        {
            // An empty buffer is skipped, but the buffer itself must already exist.
            if (vertexBuffer.VertexCount > 0)
            {
                Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
                // XNA uses row vectors, so view times projection applies view first.
                Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
                Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
                Game1.effect.Parameters["xWorld"].SetValue(Matrix.Identity);
                Game1.effect.Parameters["xTexture"].SetValue(tex);
                Game1.effect.Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
                Game1.effect.Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
                Game1.effect.Parameters["xAmbient"].SetValue(Constants.ambientLight);
                Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
                Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);

                Game1.graphics.GraphicsDevice.SetVertexBuffer(vertexBuffer);
                foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    // Draws VertexCount / 3 triangles; a single book of 36 vertices, for example,
                    // gives 12.
                    Game1.graphics.GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, vertexBuffer.VertexCount / 3);
                }
            }
        }

        /// <summary>
        /// Same as draw except that the bound texture is redCarpet, so it renders whatever the
        /// buffer holds, including data from createMainHallCarpet, with the floor3 texture.
        /// </summary>
        public void drawCarpet(string technique)
        {
            if (vertexBuffer.VertexCount > 0)
            {
                Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
                Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
                Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
                Game1.effect.Parameters["xWorld"].SetValue(Matrix.Identity);
                Game1.effect.Parameters["xTexture"].SetValue(redCarpet);
                Game1.effect.Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
                Game1.effect.Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
                Game1.effect.Parameters["xAmbient"].SetValue(Constants.ambientLight);
                Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
                Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);

                Game1.graphics.GraphicsDevice.SetVertexBuffer(vertexBuffer);
                foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    Game1.graphics.GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, vertexBuffer.VertexCount / 3);
                }
            }
        }

        public void debug(Room room)
        {
            if (room.type == Room.Type.mainHallGF && room.index == Game1.gameplay.camera.roomIndex)
            {
            }
        }

        /// <summary>
        /// Replaces the buffer with the caller's array and bypasses vertexDataList, so any decor
        /// built by create on this instance is no longer drawn; a later create replaces the carpet
        /// in turn.
        /// </summary>
        public void createMainHallCarpet(VertexPositionNormalTexture[] VertexData)
        {
            if (vertexBuffer != null) vertexBuffer.Dispose();
            vertexBuffer = new VertexBuffer(Game1.graphics.GraphicsDevice, VertexPositionNormalTexture.VertexDeclaration,
                VertexData.Length, BufferUsage.None);
            vertexBuffer.SetData(VertexData);
        }

        /// <summary>
        /// Pictures go on the east and west walls only.
        /// </summary>
        void mainHallGroundFloor(Room room)
        {
            addRoomPictures(room, false, true, false, true);
            addWallLightsAroundAllDoors(room);
            // One large frame, 120 to 149 wide and 150 to 199 tall, centred on the south wall at
            // height 350 and 5 units in from it; the Pi yaw turns it to face back into the room.
            addFrame(new Vector3(Game1.random.Next(120, 150), Game1.random.Next(150, 200), 0), 5, Matrix.CreateRotationY(MathHelper.Pi) *
                Matrix.CreateTranslation(new Vector3(room.centre.X, 350, room.centre.Z + room.dimensions.Z * 0.5f - 5)));
            addWallLight(Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(
                new Vector3(room.centre.X - 100, 350, room.centre.Z + room.dimensions.Z * 0.5f - 22.5f)), 2);
            addWallLight(Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(
                new Vector3(room.centre.X + 100, 350, room.centre.Z + room.dimensions.Z * 0.5f - 22.5f)), 2);
            
            // Lights sit 150 units to either side of the two house exits at height 180; because
            // both matrices are translations, the offset is simply added to the exit centre.
            addWallLight(Matrix.CreateTranslation(new Vector3(-150, 180, 22.5f)) * Matrix.CreateTranslation(Game1.gameplay.house.exit[0].getCentre), 2);
            addWallLight(Matrix.CreateTranslation(new Vector3(150, 180, 22.5f)) * Matrix.CreateTranslation(Game1.gameplay.house.exit[1].getCentre), 2);

            // Local offset applied before the yaw, so each table ends up 45 units along the wall
            // direction from the wall midpoint and 37.5 units up.
            Vector3 pos = new Vector3(0, 37.5f, -45);
            Vector3 roomPos = new Vector3(room.centre.X - room.dimensions.X * 0.5f, 0, room.centre.Z);
            // With row vectors the offset is applied first, then the rotation, then the move to
            // the wall midpoint at roomPos.
            addConsoleTable(Matrix.CreateTranslation(pos) * Matrix.CreateRotationY(-Constants.PIOVER2) *
                Matrix.CreateTranslation(roomPos), 1.5f);
            // The same table is also recorded on the room as a decor model at the wall midpoint
            // with the matching yaw.
            room.addDecorModel(RoomDecorModel.Type.consoleTable, roomPos, -Constants.PIOVER2);

            roomPos = new Vector3(room.centre.X + room.dimensions.X * 0.5f, 0, room.centre.Z);
            addConsoleTable(Matrix.CreateTranslation(pos) * Matrix.CreateRotationY(Constants.PIOVER2) *
                Matrix.CreateTranslation(roomPos), 1.5f);
            room.addDecorModel(RoomDecorModel.Type.consoleTable, roomPos, Constants.PIOVER2);
        }

        /// <summary>
        /// Upper hall: east and west wall pictures, door lights and a chandelier 150 units above
        /// the centre.
        /// </summary>
        void mainHallFloor1(Room room)
        {
            addRoomPictures(room, false, true, false, true);
            addWallLightsAroundAllDoors(room);
            addChandelier(Matrix.CreateTranslation(room.centre.X, room.centre.Y + 150, room.centre.Z), 5f);
        }

        /// <summary>
        /// Walks the room's existing decor models and hangs extra pieces off each bed or bed
        /// cabinet in that model's own frame.
        /// </summary>
        void bedroom(Room room)
        {
            for (int i = 0; i < room.roomDecorModel.Count(); i++)
            {
                switch (room.roomDecorModel[i].type)
                {
                    case RoomDecorModel.Type.bed1:
                        decorateBed(room, room.roomDecorModel[i]);
                        break;
                    case RoomDecorModel.Type.bed2:
                        decorateBed(room, room.roomDecorModel[i]);
                        break;
                    case RoomDecorModel.Type.bed3:
                        decorateBed(room, room.roomDecorModel[i]);
                        break;
                    case RoomDecorModel.Type.bedCabinet1:
                        // A 1 in 4 chance per cabinet; the lamp sits 63 units up, 5 to 15 across
                        // and -20 to -9 deep in the cabinet's frame, since Next excludes its upper
                        // bound.
                        if (Game1.random.Next(0,4) == 0)
                            addLamp(Matrix.CreateTranslation(new Vector3(Game1.random.Next(5, 16), 148 - 85, Game1.random.Next(-20, -8))) * 
                                room.roomDecorModel[i].getWorld, 2f);
                        break;
                    case RoomDecorModel.Type.bedCabinet2:
                        if (Game1.random.Next(0, 4) == 0)
                            addLamp(Matrix.CreateTranslation(new Vector3(Game1.random.Next(5, 16), 148 - 85, Game1.random.Next(-20, -8))) * 
                                room.roomDecorModel[i].getWorld, 2f);
                        break;
                    case RoomDecorModel.Type.bedCabinet3:
                        if (Game1.random.Next(0, 4) == 0)
                            addLamp(Matrix.CreateTranslation(new Vector3(Game1.random.Next(5, 16), 148 - 85, Game1.random.Next(-20, -8))) * 
                                room.roomDecorModel[i].getWorld, 2f);
                        break;
                }
            }
        }

        /// <summary>
        /// The picture goes on whichever wall the bed is nearest to, with a 1 in 4 chance.
        /// </summary>
        void decorateBed(Room room, RoomDecorModel model)
        {
            if (Game1.random.Next(0,4) == 0)
                addSinglePicture(room, getWall(room, model.position));
            // The coin flip is drawn before the wall test, so it uses a random number even when
            // the wall turns out to be outside.
            if (Game1.random.Next(0, 2) == 0 && !outsideWall[getWall(room, model.position)])
            {
                // Two lights 100 units either side of the bed, 150 up and 101.5 behind it, yawed
                // by Pi so they face the same way as the bed.
                addWallLight(Matrix.CreateTranslation(new Vector3(-100, 150, -101.5f)) *
                    Matrix.CreateRotationY(MathHelper.Pi) * model.getWorld, 2);
                addWallLight(Matrix.CreateTranslation(new Vector3(100, 150, -101.5f)) *
                    Matrix.CreateRotationY(MathHelper.Pi) * model.getWorld, 2);
            }
        }

        /// <summary>
        /// Returns the index of the wall plane nearest to modelPos, using the same numbering as
        /// outsideWall. Example: room centre (0,0,0), size X 400 and Z 600, model at (150,0,-250)
        /// gives distances 50, 50, 550 and 350, so the result is 0.
        /// </summary>
        int getWall(Room room, Vector3 modelPos)
        {
            float[] wall = new float[4];
            wall[0] = Math.Abs(room.centre.Z - room.dimensions.Z * 0.5f - modelPos.Z);
            wall[1] = Math.Abs(room.centre.X + room.dimensions.X * 0.5f - modelPos.X);
            wall[2] = Math.Abs(room.centre.Z + room.dimensions.Z * 0.5f - modelPos.Z);
            wall[3] = Math.Abs(room.centre.X - room.dimensions.X * 0.5f - modelPos.X);
            // Ties go to the lower index, which is why the example above returns 0 rather than 1.
            if (wall[0] <= wall[1] && wall[0] <= wall[2] && wall[0] <= wall[3])
            { return 0; }
            else if (wall[1] <= wall[0] && wall[1] <= wall[2] && wall[1] <= wall[3])
            { return 1; }
            else if (wall[2] <= wall[0] && wall[2] <= wall[1] && wall[2] <= wall[3])
            { return 2; }
            else
            { return 3; }
        }

        /// <summary>
        /// Each dresser that is not against an outside wall gets two lights 75 units to either side
        /// at height 135.
        /// </summary>
        void dressingRoom(Room room)
        {
            for (int i = 0; i < room.roomDecorModel.Count(); i++)
            {
                switch (room.roomDecorModel[i].type)
                {
                    case RoomDecorModel.Type.dresser:
                        if (!outsideWall[getWall(room, room.roomDecorModel[i].position)])
                        {
                            addWallLight(Matrix.CreateTranslation(new Vector3(-75, 135, 3.5f)) *
                            Matrix.CreateRotationY(MathHelper.Pi) * room.roomDecorModel[i].getWorld, 2);
                            addWallLight(Matrix.CreateTranslation(new Vector3(75, 135, 3.5f)) *
                            Matrix.CreateRotationY(MathHelper.Pi) * room.roomDecorModel[i].getWorld, 2);
                        }
                        break; 
                }
            }
        }

        /// <summary>
        /// Desks get books, possibly a picture on their nearest wall, and a lamp; bookcases get
        /// filled with books.
        /// </summary>
        void office(Room room)
        {
            int wall = 0;
            for (int i = 0; i < room.roomDecorModel.Count(); i++)
            {
                switch (room.roomDecorModel[i].type)
                {
                    case RoomDecorModel.Type.officeDesk1:
                        placeBooksOnDesk(room.roomDecorModel[i]);
                        wall = getWall(room, room.roomDecorModel[i].position);
                        if (Game1.random.Next(0, 4) == 0)
                            addSinglePicture(room, wall);
                        // Next(0, 1) always returns 0, so every desk receives a lamp placed 77 up,
                        // -70 to -1 across and 5 to 10 deep in the desk's frame.
                        if (Game1.random.Next(0, 1) == 0)
                            addLamp(Matrix.CreateTranslation(new Vector3(Game1.random.Next(-70, 0), 77, Game1.random.Next(5, 11))) *
                                room.roomDecorModel[i].getWorld, 2f);
                        break;
                    case RoomDecorModel.Type.bookCase1:
                        fillBookCase(room.roomDecorModel[i]);
                        break;
                }
            }     
        }

        /// <summary>
        /// Stacks books in one pile at a random spot on the desk top (height 77), each with its own
        /// random size and twist.
        /// </summary>
        void placeBooksOnDesk(RoomDecorModel officeDesk)
        {
            Vector3 dim = new Vector3(Game1.random.Next(15, 21), Game1.random.Next(15, 30), Game1.random.Next(2, 6));
            Vector3 pos = new Vector3(Game1.random.Next(-62, 0), 77, Game1.random.Next(31, 56));

            // The bound is redrawn on each check, so the pile keeps growing only while i stays
            // below a fresh 0 to 3 draw; it is not one fixed count.
            for (int i = 0; i < Game1.random.Next(0, 4); i++)
            {
                // Rotating -90 degrees about X lays the book flat, a yaw of up to plus or minus 1
                // radian twists it, and lifting by half its thickness rests it on pos.Y.
                addCube(dim, Matrix.CreateRotationX(-Constants.PIOVER2) * Matrix.CreateRotationY(Game1.random.Next(-100, 101) * 0.01f) *
                    Matrix.CreateTranslation(new Vector3(pos.X, dim.Z * 0.5f + pos.Y, pos.Z)) * officeDesk.getWorld);
                // addCube is followed by texturing its last 36 vertices, six faces of six vertices
                // each, so these two calls must stay together.
                setBookUVs(vertexDataList.Count - 36);

                // Raising pos.Y by the thickness puts the next book on top of this one.
                pos.Y += dim.Z * 1f;
                dim = new Vector3(Game1.random.Next(10, 21), Game1.random.Next(15, 30), Game1.random.Next(2, 6));
            }
        }

        /// <summary>
        /// Lines three shelves with upright books packed side by side across the shelf's local X
        /// range of -50 to 50.5. Now and then a book is left out and a small gap added.
        /// </summary>
        void fillBookCase(RoomDecorModel bookCase)
        {
            // Shelf heights are 152, 119 and 88, each 22.5 units back in the bookcase frame.
            Vector3[] fill = new Vector3[3] 
            {new Vector3(0, 185 - 33, -22.5f), new Vector3(0, 185 - 66, -22.5f), new Vector3(0, 185 - 97, -22.5f)};

            Vector3 dim;
            Vector3 previousDim;
            for (int j = 0; j < 3; j++)
            {
                Vector3 pos = fill[j];
                float z = 0;

                dim = new Vector3(Game1.random.Next(10, 21), Game1.random.Next(15, 30), Game1.random.Next(2, 6));
                // z is the book's centre along the shelf, so starting at -50 plus half the
                // thickness puts the first book's edge at -50.
                z = -50 + dim.Z * 0.5f;

                for (int i = 0; i < 30; i++)
                {
                    // if book comes out
                    if (Game1.random.Next(0, 50) != 0)
                    {
                        // The -90 degree yaw turns the book's width into shelf depth, and lifting
                        // by half its height stands it on the shelf.
                        addCube(dim, Matrix.CreateRotationY(-Constants.PIOVER2) * Matrix.CreateTranslation(pos) *
                            Matrix.CreateTranslation(new Vector3(z, dim.Y * 0.5f, -(dim.X * 0.5f))) * bookCase.getWorld);
                        setBookUVs(vertexDataList.Count - 36);
                    }
                    else
                    {
                        // Roughly 1 in 50 slots stays empty and adds a 0 to 10 unit gap; the
                        // skipped book's thickness still advances z below.
                        z += Game1.random.Next(0, 11);
                    }
                    previousDim = dim;
                    dim = new Vector3(Game1.random.Next(10, 21), Game1.random.Next(20, 30), Game1.random.Next(2, 6));
                    // Moving by half the previous plus half the new thickness makes neighbouring
                    // books touch.
                    z += (dim.Z + previousDim.Z) * 0.5f;

                    // Trims the next book to end exactly at 50.5. Example: z 49 and thickness 4
                    // would reach 51, so z becomes 47, thickness 3.5 and z 48.75, with the right
                    // face at 50.5.
                    if (z + dim.Z * 0.5f > 50.5f)
                    {
                        z -= dim.Z * 0.5f;
                        dim.Z = 50.5f - z;

                        // A sliver under 2 units ends the shelf; after a trim, the next book
                        // overruns as well and also reaches this break.
                        if (dim.Z < 2f)
                            break;

                        z += dim.Z * 0.5f;   
                    }   
                }
            }
        }

        /// <summary>
        /// Assigns texture rectangles in pixels to the six faces of a 36-vertex cube, stepping 6
        /// vertices per face.
        /// </summary>
        void setBookUVs(int startIndex)
        {
            // Picks one of four 256-pixel-wide columns of the texture so books vary in look.
            int shiftX = Game1.random.Next(0, 4);

            setQuadUVs(startIndex, new Vector2(91 + shiftX * 256, 0), new Vector2(256 + shiftX * 256, 256), 0);
            startIndex += 6;
            setQuadUVs(startIndex, new Vector2(91 + shiftX * 256, 0), new Vector2(256 + shiftX * 256, 256), 1);
            startIndex += 6;
            setQuadUVs(startIndex, new Vector2(shiftX * 256, 0), new Vector2(63 + shiftX * 256, 256), 5);
            startIndex += 6;
            setQuadUVs(startIndex, new Vector2(shiftX * 256, 0), new Vector2(63 + shiftX * 256, 256 - 9), 0);
            startIndex += 6;
            setQuadUVs(startIndex, new Vector2(shiftX * 256, 0), new Vector2(63 + shiftX * 256, 256), 5);
            startIndex += 6;
            setQuadUVs(startIndex, new Vector2(64 + shiftX * 256, 0), new Vector2(91 + shiftX * 256, 256), 0);
        }

        /// <summary>
        /// Hallways try pictures on all four walls.
        /// </summary>
        void hallway(Room room)
        {
            addRoomPictures(room, true, true, true, true);
        }

        /// <summary>
        /// Places a row of random frames along each requested wall that is not on the house
        /// boundary, skipping slots close to any door.
        /// </summary>
        void addRoomPictures(Room room, bool northWall, bool eastWall, bool southWall, bool westWall)
        {
            int pictureWidth = 250;
            int doorBuffer = 250;
            // Slots per wall are the floor of the wall length over 250; an 800-long wall gives 3
            // slots centred 125, 375 and 625 from its start.
            int xCount = (int)(room.dimensions.X / pictureWidth);
            int zCount = (int)(room.dimensions.Z / pictureWidth);
            int xCountNorth = (int)(room.dimensions.X / pictureWidth);
            int zCountWest = (int)(room.dimensions.Z / pictureWidth);
            float startPos = 0;
            Vector3 pos = Vector3.Zero;
            float zBuffer = 5;
            float yBuffer = 10;

            // Frames hang 5 units off the wall and 10 above the room centre height.
            if (northWall && !outsideWall[0])
            {
                startPos = room.centre.X - room.dimensions.X * 0.5f + pictureWidth * 0.5f;
                pos = new Vector3(startPos, room.centre.Y + yBuffer, room.centre.Z - room.dimensions.Z * 0.5f + zBuffer);

                for (int i = 0; i < xCount; i++)
                {
                    pos.X = startPos + i * pictureWidth;
                    bool insideDoor = true;
                    for (int j = 0; j < room.doorCentre.Length; j++ )
                    {
                        // A slot is dropped when within 250 of either centre of any door;
                        // door2Centre is read with the same index, so it must be at least as long
                        // as doorCentre.
                        if (Vector3.Distance(pos, room.doorCentre[j]) < doorBuffer ||
                            Vector3.Distance(pos, room.door2Centre[j]) < doorBuffer)
                        {
                            insideDoor = false;
                            break;
                        }
                    }

                    if (insideDoor)
                    {
                        // Frame width and height are each 50 to 99; the yaw per wall is 0 for
                        // north, -90 degrees for east, 180 for south and +90 for west.
                        addFrame(new Vector3(Game1.random.Next(50, 100), Game1.random.Next(50, 100), 0), zBuffer, Matrix.CreateRotationY(0) *
                            Matrix.CreateTranslation(pos));
                    }
                }
            }

            if (eastWall && !outsideWall[1])
            {
                startPos = room.centre.Z - room.dimensions.Z * 0.5f + pictureWidth * 0.5f;
                pos = new Vector3(room.centre.X + room.dimensions.X * 0.5f - zBuffer, room.centre.Y + yBuffer, startPos);

                for (int i = 0; i < zCount; i++)
                {
                    pos.Z = startPos + i * pictureWidth;
                    bool insideDoor = true;
                    for (int j = 0; j < room.doorCentre.Length; j++)
                    {
                        if (Vector3.Distance(pos, room.doorCentre[j]) < doorBuffer ||
                            Vector3.Distance(pos, room.door2Centre[j]) < doorBuffer)
                        {
                            insideDoor = false;
                            break;
                        }
                    }

                    if (insideDoor)
                    {
                        addFrame(new Vector3(Game1.random.Next(50, 100), Game1.random.Next(50, 100), 0), zBuffer, Matrix.CreateRotationY(-Constants.PIOVER2) *
                            Matrix.CreateTranslation(pos));
                    }
                }
            }

            if (southWall && !outsideWall[2])
            {
                // The integer division gives 125, the same offset as pictureWidth * 0.5 on the
                // north wall.
                startPos = room.centre.X - room.dimensions.X * 0.5f + pictureWidth / 2;
                pos = new Vector3(startPos, room.centre.Y + yBuffer, room.centre.Z + room.dimensions.Z * 0.5f - zBuffer);

                // xCountNorth holds the same value as xCount, so the south wall gets as many slots
                // as the north wall.
                for (int i = 0; i < xCountNorth; i++)
                {
                    pos.X = startPos + i * pictureWidth;
                    bool insideDoor = true;
                    for (int j = 0; j < room.doorCentre.Length; j++)
                    {
                        if (Vector3.Distance(pos, room.doorCentre[j]) < doorBuffer ||
                            Vector3.Distance(pos, room.door2Centre[j]) < doorBuffer)
                        {
                            insideDoor = false;
                            break;
                        }
                    }

                    if (insideDoor)
                    {
                        addFrame(new Vector3(Game1.random.Next(50, 100), Game1.random.Next(50, 100), 0), zBuffer, Matrix.CreateRotationY(MathHelper.Pi) *
                            Matrix.CreateTranslation(pos));
                    }
                }
            }

            if (westWall && !outsideWall[3])
            {
                startPos = room.centre.Z - room.dimensions.Z * 0.5f + pictureWidth / 2;
                // Placed 5 units in from the west wall, since adding zBuffer to the minimum X
                // moves it into the room.
                pos = new Vector3(room.centre.X - room.dimensions.X * 0.5f + zBuffer, room.centre.Y + yBuffer, startPos);

                for (int i = 0; i < zCountWest; i++)
                {
                    pos.Z = startPos + i * pictureWidth;
                    bool insideDoor = true;
                    for (int j = 0; j < room.doorCentre.Length; j++)
                    {
                        if (Vector3.Distance(pos, room.doorCentre[j]) < doorBuffer ||
                            Vector3.Distance(pos, room.door2Centre[j]) < doorBuffer)
                        {
                            insideDoor = false;
                            break;
                        }
                    }

                    if (insideDoor)
                    {
                        addFrame(new Vector3(Game1.random.Next(50, 100), Game1.random.Next(50, 100), 0), zBuffer, Matrix.CreateRotationY(Constants.PIOVER2) *
                            Matrix.CreateTranslation(pos));
                    }
                }
            }
        }
    }
}
