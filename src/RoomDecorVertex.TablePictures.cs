/*
 * Builds decorative geometry into the class's shared vertex list: segmented dining tables with
 * random chairs, framed pictures on interior walls, and wall lights beside doors. Most pieces are
 * made by passing a local transform, multiplied by a caller's world matrix, to the shape helpers
 * addInCompleteCube, addQuad and addCylinder, which append vertices. Pictures depend on call
 * order: addSinglePicture places the frame, addFrame appends the canvas quad and frame cubes, and
 * texture coordinates are then written back by counting from the end of vertexDataList, so nothing
 * may be appended between a shape and its UV call. Chair placement, canvas size and painting
 * choice all draw from Game1.random.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ScaryHouse {
    public partial class RoomDecorVertex {

        /// <summary>
        /// Lays the table out along local X as Dimensions.X / 100 segments, truncated, each 100
        /// wide, centred on the origin; Dimensions.Y is the table height and Dimensions.Z sets how
        /// far apart the legs are front to back. For Dimensions (300, 80, 100) there are three
        /// segments centred at x = -100, 0 and 100, the top slab spans y 75..80, the under slab
        /// 70..75, and legs 70 tall stand at x = -142 and 142, z = ±42. A width under 100 gives
        /// zero segments and adds nothing.
        /// </summary>
        void createTable(Matrix world, Vector3 Dimensions) {
            //table is made out of 100 width cubes which raise from the floor up to the table height and finish with a 100 wide 5 high cube

            int tableSegments = (int)(Dimensions.X / 100);
            float tableTopThickness = 5; //height of the top underneath of the tablecloth;
            float tableLegThickness = 8; //dimension of the table legs

            // The first segment gets the start legs and head chair, the last gets the end legs and
            // end chair, and the others get only the slabs; with a single segment only the first
            // branch runs, so there is one pair of legs and at most one head chair.
            for (int i = 0; i < tableSegments; i++) {
                float randomRotation;

                //start of table
                if (i == 0) {

                    //top tablecloth on top and underneath
                    addInCompleteCube(
                        new Vector3(100, tableTopThickness, 100),
                        false, true, true, true, false, true, true,
                        Matrix.CreateTranslation(new Vector3(-(tableSegments * 0.5f * 100) + (i + 0.5f) * 100, (Dimensions.Y - tableTopThickness * 0.5f), 0)) * world,
                        new Vector2(513, 769), new Vector2(767, 1024));
                    // The under slab is 96 deep against the top's 100, so it sits just inside the
                    // top front and back. The start segment switches on the last flag and the end
                    // segment the fifth, both of which middle segments leave off.
                    addInCompleteCube(
                        new Vector3(100, tableTopThickness, 96),
                        false, true, true, false, false, true, true,
                        Matrix.CreateTranslation(new Vector3(-(tableSegments * 0.5f * 100) + (i + 0.5f) * 100, (Dimensions.Y - tableTopThickness * 1.5f), 0)) * world,
                        new Vector2(513, 769), new Vector2(767, 1024));

                    //table legs
                    addInCompleteCube(new Vector3(tableLegThickness, Dimensions.Y - tableTopThickness * 2, tableLegThickness),
                        new bool[] { true, true, false, true, false, true },
                        Matrix.CreateTranslation(new Vector3(-(tableSegments * 0.5f * 100) + (i + 0.5f) * 100 - (50 - tableLegThickness * 1), (Dimensions.Y - tableTopThickness * 2) * 0.5f, Dimensions.Z * 0.5f - (tableLegThickness * 1f))) * world, new Vector2(513, 769), new Vector2(768, 1024));
                    // Legs sit 42 (50 minus the leg thickness) from the segment centre toward the
                    // table end, and one leg thickness in from each side of Dimensions.Z; their
                    // height, Dimensions.Y minus two slab thicknesses, centred at half that
                    // height, makes them reach from y = 0 to the underside of the under slab.
                    addInCompleteCube(new Vector3(tableLegThickness, Dimensions.Y - tableTopThickness * 2, tableLegThickness),
                        new bool[] { true, true, false, true, false, true },
                        Matrix.CreateTranslation(new Vector3(-(tableSegments * 0.5f * 100) + (i + 0.5f) * 100 - (50 - tableLegThickness * 1), (Dimensions.Y - tableTopThickness * 2) * 0.5f, -(Dimensions.Z * 0.5f) + tableLegThickness * 1)) * world, new Vector2(513, 769), new Vector2(768, 1024));

                    //chair at the head of the table
                    if (Game1.random.Next(0, 3) != 0) {
                        // Each chair is gated by Next(0, 3) != 0, two chances in three, and gets a
                        // yaw offset of Next(-40, 41) / 100, between -0.40 and 0.40 radians.
                        randomRotation = Game1.random.Next(-40, 41) / 100f;
                        // The head chair is turned -PiOver2 and placed at the table's -X end,
                        // nudged 0 to 9 units inward; for three segments that end is x = -150.
                        addDiningChair(Matrix.CreateRotationY(-MathHelper.PiOver2 + randomRotation) * Matrix.CreateTranslation(new Vector3(-(tableSegments * 0.5f * 100) + Game1.random.Next(0, 10), 0, 0)) * world, 1.0f);
                    }

                } //end of table
                else if (i == tableSegments - 1) {

                    //top tablecloth on top and underneath
                    addInCompleteCube(
                        new Vector3(100, tableTopThickness, 100),
                        false, true, true, true, true, true, false,
                        Matrix.CreateTranslation(new Vector3(-(tableSegments * 0.5f * 100) + (i + 0.5f) * 100, (Dimensions.Y - tableTopThickness * 0.5f), 0)) * world,
                        new Vector2(513, 769), new Vector2(767, 1024));
                    addInCompleteCube(
                        new Vector3(100, tableTopThickness, 96),
                        false, true, true, false, true, true, false,
                        Matrix.CreateTranslation(new Vector3(-(tableSegments * 0.5f * 100) + (i + 0.5f) * 100, (Dimensions.Y - tableTopThickness * 1.5f), 0)) * world,
                        new Vector2(513, 769), new Vector2(767, 1024));

                    //table legs
                    addInCompleteCube(new Vector3(tableLegThickness, Dimensions.Y - tableTopThickness * 2, tableLegThickness),
                        new bool[] { true, true, false, true, false, true },
                        Matrix.CreateTranslation(new Vector3(-(tableSegments * 0.5f * 100) + (i + 0.5f) * 100 + (50 - tableLegThickness * 1), (Dimensions.Y - tableTopThickness * 2) * 0.5f, Dimensions.Z * 0.5f - (tableLegThickness * 1f))) * world, new Vector2(513, 769), new Vector2(768, 1024));
                    // Mirror of the start legs: the +42 offset puts them toward the +X end of the
                    // last segment, e.g. x = 142 for three segments.
                    addInCompleteCube(new Vector3(tableLegThickness, Dimensions.Y - tableTopThickness * 2, tableLegThickness),
                        new bool[] { true, true, false, true, false, true },
                        Matrix.CreateTranslation(new Vector3(-(tableSegments * 0.5f * 100) + (i + 0.5f) * 100 + (50 - tableLegThickness * 1), (Dimensions.Y - tableTopThickness * 2) * 0.5f, -(Dimensions.Z * 0.5f) + tableLegThickness * 1)) * world, new Vector2(513, 769), new Vector2(768, 1024));

                    if (Game1.random.Next(0, 3) != 0) {
                        randomRotation = Game1.random.Next(-40, 41) / 100f;
                        // The end chair is turned +PiOver2, the opposite quarter turn to the head
                        // chair, and set at the +X end, pulled 0 to 9 units inward.
                        addDiningChair(Matrix.CreateRotationY(MathHelper.PiOver2 + randomRotation) * Matrix.CreateTranslation(new Vector3(tableSegments * 0.5f * 100 - Game1.random.Next(0, 10), 0, 0)) * world, 1.0f);
                    }

                } else { // middle of table

                    //top tablecloth on top and underneath
                    addInCompleteCube(
                        new Vector3(100, tableTopThickness, 100),
                        false, true, true, true, false, true,
                        false,
                        Matrix.CreateTranslation(new Vector3(-(tableSegments * 0.5f * 100) + (i + 0.5f) * 100, (Dimensions.Y - tableTopThickness * 0.5f), 0)) * world,
                        new Vector2(513, 769), new Vector2(767, 1024));

                    // Middle segments add only the two slabs and no legs, so tables over five
                    // segments get extra supports after the loop.
                    addInCompleteCube(
                        new Vector3(100, tableTopThickness, 96),
                        false, true, true, false, false, true,
                        false,
                        Matrix.CreateTranslation(new Vector3(-(tableSegments * 0.5f * 100) + (i + 0.5f) * 100, (Dimensions.Y - tableTopThickness * 1.5f), 0)) * world,
                        new Vector2(513, 769), new Vector2(767, 1024));

                }

                //allow for more chairs around the table
                if (Game1.random.Next(0, 3) != 0) {
                    randomRotation = Game1.random.Next(-40, 41) / 100f;
                    // Side chairs come one per segment per side at the segment centre: this one is
                    // turned by Pi and set at z = -50 plus 0 to 9, the other at z = 50 minus 0 to
                    // 9. Both use ±50 whatever Dimensions.Z is.
                    addDiningChair(Matrix.CreateRotationY(MathHelper.Pi + randomRotation) * Matrix.CreateTranslation(new Vector3(-(tableSegments * 0.5f * 100) + (i + 0.5f) * 100, 0,
                        -50 + Game1.random.Next(0, 10))) * world, 1.0f);
                }
                if (Game1.random.Next(0, 3) != 0) {
                    randomRotation = Game1.random.Next(-40, 41) / 100f;
                    addDiningChair(Matrix.CreateRotationY(randomRotation) * Matrix.CreateTranslation(new Vector3(-(tableSegments * 0.5f * 100) + (i + 0.5f) * 100, 0,
                        50 - Game1.random.Next(0, 10))) * world, 1.0f);
                }
            }

            //add support bars for when dinning tables are really wide
            if (tableSegments > 5) {
                // Above five segments an extra pair of legs is added at x = -4, half a leg
                // thickness left of the centre, at the same front and back offsets as the end
                // legs.
                addInCompleteCube(new Vector3(tableLegThickness, Dimensions.Y - tableTopThickness * 2, tableLegThickness),
                    new bool[] { true, true, false, true, false, true },
                    Matrix.CreateTranslation(new Vector3(-(tableLegThickness * 0.5f), (Dimensions.Y - tableTopThickness * 2) * 0.5f, Dimensions.Z * 0.5f - (tableLegThickness * 1f))) * world, new Vector2(513, 769), new Vector2(768, 1024));
                addInCompleteCube(new Vector3(tableLegThickness, Dimensions.Y - tableTopThickness * 2, tableLegThickness),
                    new bool[] { true, true, false, true, false, true },
                    Matrix.CreateTranslation(new Vector3(-(tableLegThickness * 0.5f), (Dimensions.Y - tableTopThickness * 2) * 0.5f, -(Dimensions.Z * 0.5f) + tableLegThickness * 1)) * world, new Vector2(513, 769), new Vector2(768, 1024));


                // Two candle displays stand on the top surface at height Dimensions.Y, 150 in from
                // each end, scaled 0.75; for six segments (width 600) they sit at x = -150 and
                // 150.
                addCandleDisplay(Matrix.CreateTranslation(new Vector3(-(tableSegments * 0.5f * 100) + 150, Dimensions.Y, 0)) * world, 0.75f);
                addCandleDisplay(Matrix.CreateTranslation(new Vector3(tableSegments * 0.5f * 100 - 150, Dimensions.Y, 0)) * world, 0.75f);
            }

        }

        /// <summary>
        /// Hangs one randomly sized framed picture on the given wall, unless that wall is marked as
        /// outside or the wall's centre point at picture height is within 250 of a door. Wall 0 is
        /// the -Z face, 1 the +X face, 2 the +Z face and 3 the -X face; the position is inset by
        /// the frame thickness from that face, and each rotation turns the frame's local +Z to
        /// point into the room.
        /// </summary>
        void addSinglePicture(Room room, int wall) {

            if (outsideWall[wall] == false) { //only add to inside walls of the house

                // frameThickness sets both the inset from the wall face and the size of the frame
                // bars built by addFrame.
                float frameThickness = 5;
                // This is added to room.centre.Y, so the picture hangs 10 above the room's centre
                // height, not 10 above a floor level.
                float heightFromFloor = 10;
                int distFromDoorCentre = 250;
                Vector3 stretchedCanvasDimensions;
                // For a wall number outside 0..3 these stay at identity and the origin, and the
                // door test and frame then use those values.
                Matrix world = Matrix.Identity;
                Vector3 picturePos = Vector3.Zero;

                switch (wall) {
                    case 0:
                        //frame is on the inside face of the wall
                        picturePos = new Vector3(room.centre.X, room.centre.Y + heightFromFloor, room.centre.Z - room.dimensions.Z * 0.5f + frameThickness);

                        world = Matrix.CreateRotationY(0) * Matrix.CreateTranslation(picturePos);

                        break;
                    case 1:

                        // Each position keeps the room centre on the axis along the wall, so every
                        // picture is centred on its wall.
                        picturePos = new Vector3(room.centre.X + room.dimensions.X * 0.5f - frameThickness, room.centre.Y + heightFromFloor, room.centre.Z);

                        world = Matrix.CreateRotationY(MathHelper.PiOver2 * -1) * Matrix.CreateTranslation(picturePos);

                        break;
                    case 2:

                        picturePos = new Vector3(room.centre.X, room.centre.Y + heightFromFloor, room.centre.Z + room.dimensions.Z * 0.5f - frameThickness);

                        world = Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(picturePos);

                        break;
                    case 3:

                        picturePos = new Vector3(room.centre.X - room.dimensions.X * 0.5f + frameThickness, room.centre.Y + heightFromFloor, room.centre.Z);

                        world = Matrix.CreateRotationY(MathHelper.PiOver2) * Matrix.CreateTranslation(picturePos);

                        break;
                    default:
                        break;
                }

                // check distance of picture to each door to see if its too close
                for (int j = 0; j < room.doorCentre.Length; j++) {

                    // picturePos is the centre of the wall at picture height, so the full 3D distance
                    // to every centre in both door lists is tested. One door within 250 means this
                    // wall gets no picture. door2Centre is read with the same index, so it must be
                    // at least as long as doorCentre.
                    if (Vector3.Distance(picturePos, room.doorCentre[j]) < distFromDoorCentre || Vector3.Distance(picturePos, room.door2Centre[j]) < distFromDoorCentre) {
                        // Returning here skips the frame entirely; no other wall is tried in its
                        // place.
                        return;
                    }

                }

                // Width and height are each drawn separately from 50 to 99, so the canvas can come
                // out wide, tall or square, which decides the painting set in setCanvasUVs; Z is 0
                // because the canvas is a flat quad.
                stretchedCanvasDimensions = new Vector3(Game1.random.Next(50, 100), Game1.random.Next(50, 100), 0f);

                addFrame(stretchedCanvasDimensions, frameThickness, world);

            }

        }

        /// <summary>
        /// Builds a picture in local space: the canvas quad centred at the origin in the XY plane,
        /// four bars along its sides and four corner blocks. The side bars are made along X and
        /// turned a quarter turn about Z, so one cube shape serves all four. For a canvas 80 by 60
        /// with thickness 5, the top bar centres at y = 32.5, the right bar at x = 42.5 and the top
        /// right corner at (42.5, 32.5). Each UV call counts back 72 vertices, matching four cubes
        /// with three enabled faces of six vertices each; changing a flag array shifts that offset.
        /// </summary>
        void addFrame(Vector3 canvasDimensions, float frameThickness, Matrix world) {

            //canvas
            addQuad(canvasDimensions, world);
            // The canvas is taken as the last 6 vertices, so this must run before any other shape
            // is appended.
            setCanvasUVs(vertexDataList.Count - 6, canvasDimensions);

            //big edges :::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::
            //top
            addInCompleteCube(new Vector3(canvasDimensions.X, frameThickness, frameThickness), new bool[] { true, false, true, false, true, false },
                Matrix.CreateTranslation(new Vector3(0, canvasDimensions.Y * 0.5f + frameThickness * 0.5f, 0)) * world);

            //right
            addInCompleteCube(new Vector3(canvasDimensions.Y, frameThickness, frameThickness), new bool[] { true, false, true, false, true, false },
                Matrix.CreateRotationZ(-MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(canvasDimensions.X * 0.5f + frameThickness * 0.5f, 0, 0)) * world);

            //bottom
            addInCompleteCube(new Vector3(canvasDimensions.X, frameThickness, frameThickness), new bool[] { true, false, true, false, true, false },
                Matrix.CreateRotationZ(-MathHelper.Pi) * Matrix.CreateTranslation(new Vector3(0, -(canvasDimensions.Y * 0.5f + frameThickness * 0.5f), 0)) * world);

            //left
            addInCompleteCube(new Vector3(canvasDimensions.Y, frameThickness, frameThickness), new bool[] { true, false, true, false, true, false },
                Matrix.CreateRotationZ(MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(-(canvasDimensions.X * 0.5f + frameThickness * 0.5f), 0, 0)) * world);

            //set UVs
            setFrameEdgesUVs(vertexDataList.Count - 72);

            //big corners :::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::
            //top right
            addInCompleteCube(new Vector3(frameThickness, frameThickness, frameThickness), new bool[] { true, false, true, true, false, false },
                Matrix.CreateTranslation(new Vector3(canvasDimensions.X * 0.5f + frameThickness * 0.5f, canvasDimensions.Y * 0.5f + frameThickness * 0.5f, 0)) * world);

            //bottom right
            addInCompleteCube(new Vector3(frameThickness, frameThickness, frameThickness), new bool[] { true, false, true, true, false, false },
               Matrix.CreateRotationZ(-MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(canvasDimensions.X * 0.5f + frameThickness * 0.5f, -(canvasDimensions.Y * 0.5f + frameThickness * 0.5f), 0)) * world);

            //bottom left
            addInCompleteCube(new Vector3(frameThickness, frameThickness, frameThickness), new bool[] { true, false, true, true, false, false },
                Matrix.CreateRotationZ(MathHelper.Pi) * Matrix.CreateTranslation(new Vector3(-(canvasDimensions.X * 0.5f + frameThickness * 0.5f), -(canvasDimensions.Y * 0.5f + frameThickness * 0.5f), 0)) * world);

            //top left
            addInCompleteCube(new Vector3(frameThickness, frameThickness, frameThickness), new bool[] { true, false, true, true, false, false },
            Matrix.CreateRotationZ(MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(-(canvasDimensions.X * 0.5f + frameThickness * 0.5f), canvasDimensions.Y * 0.5f + frameThickness * 0.5f, 0)) * world);

            //set UVs
            setFrameCornerUVs(vertexDataList.Count - 72);


        }

        /// <summary>
        /// Picks a painting region on the texture sheet that matches the canvas orientation and
        /// maps the largest centred crop of it with the canvas's aspect ratio onto the quad at
        /// startIndex. A ratio above 1 chooses among 16 wide regions; anything else, square
        /// included, chooses among 15 tall ones. Regions are given as a top-left corner and a size
        /// in sheet coordinates.
        /// </summary>
        void setCanvasUVs(int startIndex, Vector3 canvasDimensions) {

            // canvasDimensions.Y comes from addSinglePicture as 50 to 99, so the division has a
            // non-zero divisor on that path.
            float ratio = canvasDimensions.X / canvasDimensions.Y;

            int UVsetChoice;

            Vector2 topLeft = Vector2.Zero;
            Vector2 dimensionsUV = Vector2.Zero;

            if (ratio > 1) { //width is greater

                // Next(0, 16) yields 0..15, one value per case, so topLeft and dimensionsUV are
                // always set.
                UVsetChoice = Game1.random.Next(0, 16);

                switch (UVsetChoice) {
                    case 0: topLeft = new Vector2(1536, 0); dimensionsUV = new Vector2(256, 153); break;
                    case 1: topLeft = new Vector2(1536, 154); dimensionsUV = new Vector2(256, 170); break;
                    case 2: topLeft = new Vector2(1536, 324); dimensionsUV = new Vector2(256, 188); break;
                    case 3: topLeft = new Vector2(1536, 512); dimensionsUV = new Vector2(256, 200); break;
                    case 4: topLeft = new Vector2(1536, 712); dimensionsUV = new Vector2(256, 196); break;
                    case 5: topLeft = new Vector2(1536, 908); dimensionsUV = new Vector2(256, 202); break;
                    case 6: topLeft = new Vector2(1536, 1110); dimensionsUV = new Vector2(256, 187); break;
                    case 7: topLeft = new Vector2(1536, 1297); dimensionsUV = new Vector2(256, 179); break;
                    case 8: topLeft = new Vector2(1792, 0); dimensionsUV = new Vector2(256, 210); break;
                    case 9: topLeft = new Vector2(1792, 210); dimensionsUV = new Vector2(256, 167); break;
                    case 10: topLeft = new Vector2(1792, 378); dimensionsUV = new Vector2(256, 203); break;
                    case 11: topLeft = new Vector2(1792, 581); dimensionsUV = new Vector2(256, 177); break;
                    case 12: topLeft = new Vector2(1792, 758); dimensionsUV = new Vector2(256, 194); break;
                    case 13: topLeft = new Vector2(1792, 952); dimensionsUV = new Vector2(256, 186); break;
                    case 14: topLeft = new Vector2(1792, 1138); dimensionsUV = new Vector2(256, 188); break;
                    case 15: topLeft = new Vector2(1792, 1326); dimensionsUV = new Vector2(256, 127); break;
                }


            } else { //height is greater

                // Next(0, 15) yields 0..14, matching the 15 cases below.
                UVsetChoice = Game1.random.Next(0, 15);

                switch (UVsetChoice) {
                    case 0: topLeft = new Vector2(0, 256); dimensionsUV = new Vector2(183, 256); break;
                    case 1: topLeft = new Vector2(184, 256); dimensionsUV = new Vector2(201, 256); break;
                    case 2: topLeft = new Vector2(385, 256); dimensionsUV = new Vector2(188, 256); break;
                    case 3: topLeft = new Vector2(573, 256); dimensionsUV = new Vector2(185, 256); break;
                    case 4: topLeft = new Vector2(758, 256); dimensionsUV = new Vector2(215, 256); break;
                    case 5: topLeft = new Vector2(973, 256); dimensionsUV = new Vector2(220, 256); break;
                    case 6: topLeft = new Vector2(1193, 256); dimensionsUV = new Vector2(216, 256); break;
                    case 7: topLeft = new Vector2(1409, 256); dimensionsUV = new Vector2(128, 188); break;
                    case 8: topLeft = new Vector2(0, 512); dimensionsUV = new Vector2(255, 256); break;
                    case 9: topLeft = new Vector2(256, 512); dimensionsUV = new Vector2(221, 256); break;
                    case 10: topLeft = new Vector2(477, 512); dimensionsUV = new Vector2(200, 256); break;
                    case 11: topLeft = new Vector2(677, 512); dimensionsUV = new Vector2(201, 256); break;
                    case 12: topLeft = new Vector2(878, 512); dimensionsUV = new Vector2(209, 256); break;
                    case 13: topLeft = new Vector2(1087, 512); dimensionsUV = new Vector2(229, 256); break;
                    case 14: topLeft = new Vector2(1316, 512); dimensionsUV = new Vector2(191, 256); break;

                }
            }

            // Ratios equal within 0.001 use the whole region. Otherwise the region's limiting side
            // is kept whole and the other is cut down and centred: canvas 90 by 60 (ratio 1.5)
            // with region 0 (256 by 153, ratio about 1.673) is the narrower case, so the full
            // height 153 stays and width 153 × 1.5 = 229.5 is centred on u = 1664, running about
            // 1549.25 to 1778.75.
            if (Math.Abs((ratio - (dimensionsUV.X / dimensionsUV.Y))) < 0.001f) { //if the ratioes are the same just apply the whole texture to the quad
                setQuadUVs(startIndex, topLeft, new Vector2(topLeft.X + dimensionsUV.X, topLeft.Y + dimensionsUV.Y), 0);
            } else { //else create a new section to wrap onto the canvas (by comparing it to the smaller of the two vectors)
                // For a wider canvas the full region width stays and the height becomes width /
                // canvas ratio; because that ratio exceeds the region's, the strip is shorter than
                // the region and stays inside it. Canvas 99 by 50 with region 0: height 256 × 50 /
                // 99 ≈ 129.3, centred on v = 76.5, so v runs about 11.85 to 141.15.
                if (ratio > (dimensionsUV.X / dimensionsUV.Y)) { //canvas ratio is larger and thus canvas is wide
                    //the comparasion canvas is higher than it is wide 
                    float newVerticleDimension = dimensionsUV.X * (canvasDimensions.Y / canvasDimensions.X);
                    //find the midle of teh comparison canvas
                    float middle = topLeft.Y + (dimensionsUV.Y * 0.5f);
                    //then wrap the UVs of a section with the right dimensions for the texture
                    setQuadUVs(startIndex, new Vector2(topLeft.X, middle - (newVerticleDimension * 0.5f)), new Vector2(topLeft.X + dimensionsUV.X, middle + (newVerticleDimension * 0.5f)), 0);
                } else {
                    //the comparasion canvas is wider than it is tall
                    float newHorizontalDimension = dimensionsUV.Y * (canvasDimensions.X / canvasDimensions.Y);
                    //find the midle of teh comparison canvas
                    float middle = topLeft.X + (dimensionsUV.X * 0.5f);
                    //then wrap the UVs of a section with the right dimensions for the texture
                    setQuadUVs(startIndex, new Vector2(middle - (newHorizontalDimension * 0.5f), topLeft.Y), new Vector2(middle + (newHorizontalDimension * 0.5f), topLeft.Y + dimensionsUV.Y), 0);
                }
            }
        }

        /// <summary>
        /// Writes the bar region (1280, 0) to (1536, 256) onto 12 consecutive quads from
        /// startIndex, three per bar, in the order addFrame adds the four bars. The first quad of
        /// each bar passes 0 as the last setQuadUVs argument, and the other two pass 2.
        /// </summary>
        void setFrameEdgesUVs(int startIndex) {

            for (int i = 0; i < 4; i++) {

                setQuadUVs(startIndex, new Vector2(1280, 0), new Vector2(1536, 256), 0);
                // Stepping by 6 assumes each enabled face takes six entries of vertexDataList, the
                // same count the -72 in addFrame relies on.
                startIndex += 6;
                setQuadUVs(startIndex, new Vector2(1280, 0), new Vector2(1536, 256), 2);
                startIndex += 6;
                setQuadUVs(startIndex, new Vector2(1280, 0), new Vector2(1536, 256), 2);
                startIndex += 6;

            }


        }

        /// <summary>
        /// Same twelve-quad walk as the bar setter, over the four corner blocks; every quad gets
        /// region (1024, 0) to (1280, 256) with last argument 0.
        /// </summary>
        void setFrameCornerUVs(int startIndex) {

            for (int i = 0; i < 4; i++) {

                setQuadUVs(startIndex, new Vector2(1024, 0), new Vector2(1280, 256), 0);
                startIndex += 6;
                setQuadUVs(startIndex, new Vector2(1024, 0), new Vector2(1280, 256), 0);
                startIndex += 6;
                setQuadUVs(startIndex, new Vector2(1024, 0), new Vector2(1280, 256), 0);
                startIndex += 6;

            }


        }

        /// <summary>
        /// Adds a pair of scale-2 lights beside every active door in both door lists, 100 to each
        /// side of the door centre, 180 up and 22.5 out in the door's local frame. The door's index
        /// i also serves as its wall direction: the offset is rotated by i × -PiOver2 about Y
        /// before moving to the door centre, so for i = 1 the offset (100, 180, 22.5) becomes
        /// (-22.5, 180, 100).
        /// </summary>
        void addWallLightsAroundAllDoors(Room room) {

            for (int i = 0; i < room.doors.Length; i++) {

                if (room.doors[i].active)
                {
                    // Translating before rotating makes the offset turn with the wall, and the
                    // light's own +Z facing is turned the same way.
                    addWallLight(Matrix.CreateTranslation(new Vector3(-100, 180, 22.5f)) * Matrix.CreateRotationY(i * -MathHelper.PiOver2) * Matrix.CreateTranslation(room.doors[i].getCentre), 2);
                    addWallLight(Matrix.CreateTranslation(new Vector3(100, 180, 22.5f)) * Matrix.CreateRotationY(i * -MathHelper.PiOver2) * Matrix.CreateTranslation(room.doors[i].getCentre), 2);
                }
                

                // doors2 is read with the same index as doors, so it must have at least as many
                // entries.
                if (room.doors2[i].active)
                {
                    addWallLight(Matrix.CreateTranslation(new Vector3(-100, 180, 22.5f)) * Matrix.CreateRotationY(i * -MathHelper.PiOver2) * Matrix.CreateTranslation(room.doors2[i].getCentre), 2);
                    addWallLight(Matrix.CreateTranslation(new Vector3(100, 180, 22.5f)) * Matrix.CreateRotationY(i * -MathHelper.PiOver2) * Matrix.CreateTranslation(room.doors2[i].getCentre), 2);
                }
                 
            }

        }

        /// <summary>
        /// Every size and offset is multiplied by scale, so the fitting grows uniformly about its
        /// local origin. A round backing sits at z = -10, a 10-long arm runs from it to the origin,
        /// and above the origin stand the vertical connector (its two translations add to (0, 3, 0)
        /// × scale), holder rings at y = 5.75 and 7.25, and the bulb at y = 8.
        /// </summary>
        void addWallLight(Matrix world, float scale) { //coded as if bulb is facing out in Z direction

            //backing
            addCylinder(5 * scale, 5 * scale, 1 * scale, 20, false, true, false, Matrix.CreateRotationX(MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(0, 0, -10) * scale) * world, new Vector2(0, 769), new Vector2(256, 1024));
            
            //bulb holder
            addInCompleteCube(new Vector3(1, 1, 10) * scale, new bool[] { true, false, true, true, true, true }, Matrix.CreateTranslation(new Vector3(0, 0, -4.5f) * scale) * world, new Vector2(0, 769), new Vector2(256, 1024));

            //bulb holder vertical connector
            addInCompleteCube(new Vector3(1, 1, 5) * scale, new bool[] { true, false, true, true, true, true }, Matrix.CreateRotationX(MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(0, 5, 5) * scale) * Matrix.CreateTranslation(new Vector3(0, -2, -5) * scale) * world, new Vector2(0, 769), new Vector2(256, 1024));
            
            //holder
            addCylinder(1.5f * scale, 1.5f * scale, 0.5f * scale, 20, false, true, true, Matrix.CreateRotationX(0) * Matrix.CreateTranslation(new Vector3(0, 5.75f, 0) * scale) * world, new Vector2(0, 769), new Vector2(256, 1024));
            // This ring and the bulb take their own sheet regions; every other part shares (0,
            // 769) to (256, 1024).
            addCylinder(1 * scale, 1 * scale, 2.5f * scale, 20, false, true, false, Matrix.CreateRotationX(0) * Matrix.CreateTranslation(new Vector3(0, 7.25f, 0) * scale) * world, new Vector2(1408, 444), new Vector2(1476, 512));


            //bulb
            addCylinder(4 * scale, 6.5f * scale, 8 * scale, 20, true, false, false, Matrix.CreateRotationX(0) * Matrix.CreateTranslation(new Vector3(0, 8, 0) * scale) * world, new Vector2(1476, 444), new Vector2(1536, 512));

            //supporting varmendt
            addInCompleteCube(new Vector3(0.25f, 0.25f, 11.7f) * scale, new bool[] { false, false, true, true, true, true }, Matrix.CreateTranslation(new Vector3(0, 5.75f, 0) * scale) * world, new Vector2(0, 769), new Vector2(256, 1024));
            // This bar is the previous one turned a quarter turn about Y, so the two 11.7-long
            // bars cross at y = 5.75, one along Z and one along X.
            addInCompleteCube(new Vector3(0.25f, 0.25f, 11.7f) * scale, new bool[] { false, false, true, true, true, true }, Matrix.CreateRotationY(MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(0, 5.75f, 0) * scale) * world, new Vector2(0, 769), new Vector2(256, 1024));

        }

    }
}
