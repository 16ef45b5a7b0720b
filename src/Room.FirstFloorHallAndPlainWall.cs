/*
 * Builds the vertex geometry for a Room as triangle lists of six vertices per rectangle: the
 * first-floor main hall floor with its stair areas, a plain one-rectangle floor, and one wall at a
 * time. The methods fill the shared floorVertices and per-wall vertex arrays. They record in
 * surfacePrimitives a count equal to vertices divided by three, with index 1 for the floor and
 * indices 2 to 5 for walls 0 to 3. Texture coordinates divide world distances by dimensions.Y, so
 * the texture repeats once per room-height of length. createWall also clears that wall's door
 * flags.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ScaryHouse
{
    public partial class Room
    {
        /// <summary>
        /// Fills floorVertices with four floor pieces. Two are full-depth strips, width0 wide,
        /// against the left and right walls. The other two are landings, landingDepth deep at the
        /// +Z edge, spanning width0 to width1 in from each side wall. The span between the two
        /// width1 lines, and the area behind each landing, get no floor vertices. It then stores
        /// the stair rectangles on the house and calls createAboveFrontDoor.
        /// </summary>
        void createMainHallFirstFloor()
        {
            // width1 sits 151 units past width0, so each landing is 151 units wide in X when
            // width0 is 300.
            float width0 = 300, width1 = width0 + 151, landingDepth = 200;
            // floor0 is one unit above floor1. Vertices on the width0 lines use floor0, while
            // those on the side walls and the width1 lines use floor1.
            float floor0 = centre.Y - dimensions.Y / 2f + 1, floor1 = centre.Y - dimensions.Y / 2f;
            // 8 triangles matches the 24 vertices written below.
            surfacePrimitives[1] = 8;

            #region floors

            // Holds four rectangles of six vertices each, in the order left strip, left landing,
            // right strip, right landing.
            floorVertices = new VertexPositionNormalTexture[24];

            // U is the X distance divided by the room height. With dimensions.Y = 400, the
            // 300-wide strip runs U from 0 to 0.75.
            float textureStart = 0, textureEnd = width0 / dimensions.Y;
            // Left strip: two triangles from the left wall to width0, each repeating the shared
            // corners rather than using an index buffer.
            floorVertices[0] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2f,
                floor1, centre.Z + dimensions.Z / 2f), Vector3.Up, new Vector2(textureStart, 0));
            floorVertices[1] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2f,
                floor1, centre.Z - dimensions.Z / 2f), Vector3.Up, new Vector2(textureStart, dimensions.Z / dimensions.Y));
            floorVertices[2] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2f + width0,
                floor0, centre.Z + dimensions.Z / 2f), Vector3.Up, new Vector2(textureEnd, 0));
            floorVertices[3] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2f + width0,
                floor0, centre.Z + dimensions.Z / 2f), Vector3.Up, new Vector2(textureEnd, 0));
            floorVertices[4] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2f,
                floor1, centre.Z - dimensions.Z / 2f), Vector3.Up, new Vector2(textureStart, dimensions.Z / dimensions.Y));
            floorVertices[5] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2f + width0,
                floor0, centre.Z - dimensions.Z / 2f), Vector3.Up, new Vector2(textureEnd, dimensions.Z / dimensions.Y));

            // The landing continues U from the strip's fractional end so the texture lines up
            // across the seam. With dimensions.Y = 400, textureStart = 0.75 and textureEnd = 0.75
            // + 151/400 = 1.1275.
            textureStart = textureEnd % 1;
            textureEnd = textureStart + (width1 - width0) / dimensions.Y;
            // This landing is landingDepth units deep from the +Z edge and spans width0 to width1,
            // using vertices 6 to 11.
            floorVertices[6] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2f + width0,
                floor0, centre.Z + dimensions.Z / 2f), Vector3.Up, new Vector2(textureStart, 0));
            // The landing's V runs from 0 at the +Z wall to landingDepth / dimensions.Y at its
            // inner edge.
            floorVertices[7] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2f + width0,
                floor0, centre.Z + dimensions.Z / 2f - landingDepth), Vector3.Up, new Vector2(textureStart, landingDepth / dimensions.Y));
            floorVertices[8] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2f + width1,
                floor1, centre.Z + dimensions.Z / 2f), Vector3.Up, new Vector2(textureEnd, 0));
            floorVertices[9] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2f + width1,
                floor1, centre.Z + dimensions.Z / 2f), Vector3.Up, new Vector2(textureEnd, 0));
            floorVertices[10] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2f + width0,
                floor0, centre.Z + dimensions.Z / 2f - landingDepth), Vector3.Up, new Vector2(textureStart, landingDepth / dimensions.Y));
            floorVertices[11] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2f + width1,
                floor1, centre.Z + dimensions.Z / 2f - landingDepth), Vector3.Up, new Vector2(textureEnd, landingDepth / dimensions.Y));

            // The right side restarts at U = 0 on the right wall and mirrors the left. U grows
            // toward the room centre, so both strips show the texture reflected about the centre
            // line.
            textureStart = 0; textureEnd = width0 / dimensions.Y;
            // Right strip: vertices 12 to 17, from width0 in from the right wall out to the wall
            // itself.
            floorVertices[12] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2f - width0,
                floor0, centre.Z + dimensions.Z / 2f), Vector3.Up, new Vector2(textureEnd, 0));
            floorVertices[13] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2f - width0,
                floor0, centre.Z - dimensions.Z / 2f), Vector3.Up, new Vector2(textureEnd, dimensions.Z / dimensions.Y));
            floorVertices[14] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2f,
                floor1, centre.Z + dimensions.Z / 2f), Vector3.Up, new Vector2(textureStart, 0));
            floorVertices[15] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2f,
                floor1, centre.Z + dimensions.Z / 2f), Vector3.Up, new Vector2(textureStart, 0));
            floorVertices[16] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2f - width0,
                floor0, centre.Z - dimensions.Z / 2f), Vector3.Up, new Vector2(textureEnd, dimensions.Z / dimensions.Y));
            floorVertices[17] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2f,
                floor1, centre.Z - dimensions.Z / 2f), Vector3.Up, new Vector2(textureStart, dimensions.Z / dimensions.Y));

            // Same seam continuation as the left landing, now running from width0 toward width1
            // measured from the right wall.
            textureStart = textureEnd % 1;
            textureEnd = textureStart + (width1 - width0) / dimensions.Y;
            // Right landing: vertices 18 to 23, between width1 and width0 in from the right wall
            // and landingDepth deep from the +Z edge.
            floorVertices[18] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2f - width1,
                floor1, centre.Z + dimensions.Z / 2f), Vector3.Up, new Vector2(textureEnd, 0));
            floorVertices[19] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2f - width1,
                floor1, centre.Z + dimensions.Z / 2f - landingDepth), Vector3.Up, new Vector2(textureEnd, landingDepth / dimensions.Y));
            floorVertices[20] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2f - width0,
                floor0, centre.Z + dimensions.Z / 2f), Vector3.Up, new Vector2(textureStart, 0));
            floorVertices[21] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2f - width0,
                floor0, centre.Z + dimensions.Z / 2f), Vector3.Up, new Vector2(textureStart, 0));
            floorVertices[22] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2f - width1,
                floor1, centre.Z + dimensions.Z / 2f - landingDepth), Vector3.Up, new Vector2(textureEnd, landingDepth / dimensions.Y));
            floorVertices[23] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2f - width0,
                floor0, centre.Z + dimensions.Z / 2f - landingDepth), Vector3.Up, new Vector2(textureStart, landingDepth / dimensions.Y));

            // The stair areas are integer rectangles cut by truncating casts. Their X range is
            // centre.X ± width0 and their Z starts at a fixed 800 past centre.Z. They do not use
            // the vertex coordinates above, so changing width0 or landingDepth moves both, but
            // changing the room size does not move these.
            Game1.gameplay.house.mainHall1FStairsFull = new Rectangle((int)(centre.X - width0),(int)(centre.Z + 800),(int)(width0 * 2),(int)(landingDepth));
            // The left and right areas are landingDepth by landingDepth squares at each end of the
            // full area.
            Game1.gameplay.house.mainHall1FStairsLeft = new Rectangle((int)(centre.X - width0),(int)(centre.Z + 800),(int)(landingDepth),(int)(landingDepth));
            // With width0 = 300 and landingDepth = 200, the full area is 600 by 200 starting at
            // centre.X - 300. Left covers X from -300 to -100 relative to centre.X, and right
            // covers +100 to +300, leaving 200 uncovered between them.
            Game1.gameplay.house.mainHall1FStairsRight = new Rectangle((int)(centre.X + width0 - landingDepth),(int)(centre.Z + 800),(int)(landingDepth),(int)(landingDepth));

            #endregion

            #region walls+doors

            // The wall pieces for this room come only from this call with argument 0; createWall
            // is not called here.
            createAboveFrontDoor(0);

            #endregion
        }

        #region plain floor and wall

        /// <summary>
        /// Replaces floorVertices with a single rectangle covering the whole bottom face of the
        /// room box at centre.Y - dimensions.Y / 2.
        /// </summary>
        private void createFloor()
        {
            // Two triangles for the six vertices below; this overwrites any count left by
            // createMainHallFirstFloor.
            surfacePrimitives[1] = 2;

            #region floor

            floorVertices = new VertexPositionNormalTexture[6];
            // U spans dimensions.X / dimensions.Y and V spans dimensions.Z / dimensions.Y. A 1200
            // by 800 room that is 400 high tiles the texture 3 by 2 times.
            floorVertices[0] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2f,
                centre.Y - dimensions.Y / 2f, centre.Z - dimensions.Z / 2f), Vector3.Up, new Vector2(0, 0));
            floorVertices[1] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2f,
                centre.Y - dimensions.Y / 2f, centre.Z - dimensions.Z / 2f), Vector3.Up, new Vector2(dimensions.X / dimensions.Y, 0));
            floorVertices[2] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2f,
                centre.Y - dimensions.Y / 2f, centre.Z + dimensions.Z / 2f), Vector3.Up, new Vector2(0, dimensions.Z / dimensions.Y));
            floorVertices[3] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2f,
                centre.Y - dimensions.Y / 2f, centre.Z + dimensions.Z / 2f), Vector3.Up, new Vector2(0, dimensions.Z / dimensions.Y));
            floorVertices[4] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2f,
                centre.Y - dimensions.Y / 2f, centre.Z - dimensions.Z / 2f), Vector3.Up, new Vector2(dimensions.X / dimensions.Y, 0));
            floorVertices[5] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2f,
                centre.Y - dimensions.Y / 2f, centre.Z + dimensions.Z / 2f), Vector3.Up,
                new Vector2(dimensions.X / dimensions.Y, dimensions.Z / dimensions.Y));

            #endregion
        }

        /// <summary>
        /// Builds one wall rectangle in local space, centred on the origin and facing local +Z. It
        /// moves the rectangle onto the matching room edge with a Y rotation plus translation, then
        /// stores it in that wall's field. 0 is the -Z edge, 1 the +X edge, 2 the +Z edge, and 3
        /// the -X edge.
        /// </summary>
        public void createWall(byte wallIndex)
        {
            // Each normal points from its edge into the room. Normals are given directly in world
            // space and are not passed through the transform below.
            Vector3 normal = wallIndex == 0 ? Vector3.Backward : wallIndex == 1 ? Vector3.Left : wallIndex == 2 ? Vector3.Forward : Vector3.Right;
            // Half the wall length: the room's X size for walls 0 and 2 across Z, and its Z size
            // for walls 1 and 3 across X.
            float width = (wallIndex == 0 || wallIndex == 2) ? dimensions.X * 0.5f : dimensions.Z * 0.5f;
            // Bottom and top are absolute heights, one unit below the room's floor and ceiling,
            // because the translation below adds nothing in Y.
            float floor0 = centre.Y - dimensions.Y * 0.5f - 1, floor1 = centre.Y + dimensions.Y * 0.5f - 1;
            // Offset along local +Z. After each case's rotation it points into the room, so every
            // wall sits 2 units inside its edge.
            float inset = 2f;
            // Wall indices 0 to 3 map to surfacePrimitives slots 2 to 5.
            surfacePrimitives[wallIndex + 2] = 2;

            #region wall
            // U spans the full wall length over the room height, and V runs from 1 at the bottom
            // to 0 at the top, so one texture height fits the wall.
            float textureStart = 0, textureEnd = width * 2 / dimensions.Y;

            // A fresh array per call means the array handed to an earlier wall's field is not
            // overwritten by later calls.
            tempWallVertices = new VertexPositionNormalTexture[6];
            tempWallVertices[0] = new VertexPositionNormalTexture(new Vector3(-width,
                floor0, inset), normal, new Vector2(textureStart, 1));
            tempWallVertices[1] = new VertexPositionNormalTexture(new Vector3(-width,
                floor1, inset), normal, new Vector2(textureStart, 0));
            tempWallVertices[2] = new VertexPositionNormalTexture(new Vector3(width,
                floor0, inset), normal, new Vector2(textureEnd, 1));
            tempWallVertices[3] = new VertexPositionNormalTexture(new Vector3(width,
                floor0, inset), normal, new Vector2(textureEnd, 1));
            tempWallVertices[4] = new VertexPositionNormalTexture(new Vector3(-width,
                floor1, inset), normal, new Vector2(textureStart, 0));
            tempWallVertices[5] = new VertexPositionNormalTexture(new Vector3(width,
                floor1, inset), normal, new Vector2(textureEnd, 0));

            // Only the four cases below assign a transform.
            Matrix transform = default(Matrix);

            // Rotations are applied before translation, so the rectangle turns about its own
            // centre and then moves to the edge. For example, -90 degrees maps local (0,0,2) to
            // (-2,0,0), pulling the +X wall inward.
            switch (wallIndex)
            {
                case 0:
                    // Walls 0 and 1 also clear northDoor and eastDoor; walls 2 and 3 only clear
                    // their door1Present entry.
                    door1Present[0] = false;
                    northDoor = false;
                    transform = Matrix.CreateTranslation(new Vector3(centre.X,
                        0, centre.Z - dimensions.Z * 0.5f));
                    break;
                case 1:
                    door1Present[1] = false;
                    eastDoor = false;
                    transform = Matrix.CreateRotationY(MathHelper.ToRadians(-90)) *
                        Matrix.CreateTranslation(new Vector3(centre.X + dimensions.X * 0.5f,
                        0, centre.Z));
                    break;
                case 2:
                    door1Present[2] = false;
                    transform = Matrix.CreateRotationY(MathHelper.ToRadians(180)) *
                        Matrix.CreateTranslation(new Vector3(centre.X,
                        0, centre.Z + dimensions.Z * 0.5f));
                    break;
                case 3:
                    door1Present[3] = false;
                    transform = Matrix.CreateRotationY(MathHelper.ToRadians(90)) *
                        Matrix.CreateTranslation(new Vector3(centre.X - dimensions.X * 0.5f,
                        0, centre.Z));
                    break;
            }

            // Only positions are transformed; normals and texture coordinates keep the values set
            // above.
            for (int i = 0; i < tempWallVertices.Count(); i++)
                tempWallVertices[i].Position = Vector3.Transform(tempWallVertices[i].Position, transform);

            // The array reference itself is stored, so the wall field and tempWallVertices share
            // it until the next call replaces tempWallVertices.
            switch (wallIndex)
            {
                case 0:
                    northWallVertices = tempWallVertices;
                    break;
                case 1:
                    eastWallVertices = tempWallVertices;
                    break;
                case 2:
                    southWallVertices = tempWallVertices;
                    break;
                case 3:
                    westWallVertices = tempWallVertices;
                    break;
            }
            #endregion
        }
        #endregion
    }
}
