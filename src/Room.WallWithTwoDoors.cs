/*
 * Builds the geometry for one side of a room whose wall holds two doorways. It first lays
 * everything out in a wall-local frame: x runs along the wall with 0 at its middle, y is world
 * height, and z is depth, where positive z ends up pointing into the room. In that frame it builds
 * 30 wall vertices (three full-height strips and two panels above the openings) and 96 door-frame
 * vertices (48 per door). It then moves every position onto the chosen side with one matrix.
 * Finally it writes the results into the room's per-wall fields and flags, and sets up door
 * objects for sides 0 and 1.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ScaryHouse
{
    public partial class Room
    {
        // Walls have a door
        public void createWallWith2Doors(byte wallIndex, float door1WallCentre, float door2WallCentre)
        {
            // Normals and tangents are picked in world terms for each side, because the transform
            // loops further down change only Position and never touch the stored normals. If
            // wallIndex is not 0 to 3, no case matches, so these stay zero.
            Vector3 normal = Vector3.Zero;
            Vector3 tangent = Vector3.Zero;
            Vector3 tangent2 = Vector3.Zero;

            // Half the width of the wall.
            float halfWidth;
            // Sides 0 and 2 run along the X dimension and sides 1 and 3 along Z. For example,
            // dimensions.X = 800 gives halfWidth = 400 on sides 0 and 2.
            if (wallIndex == 0 || wallIndex == 2)
                halfWidth = dimensions.X * 0.5f;
            else
                halfWidth = dimensions.Z * 0.5f;

            // Basic wall world independent attributes
            float floor = centre.Y - (dimensions.Y * 0.5f);
            // The ceiling is placed 1 unit below the room's top rather than exactly at it. Floor
            // and ceiling already include centre.Y, which is why the side matrices later translate
            // by 0 in Y.
            float ceiling = (centre.Y + (dimensions.Y * 0.5f)) - 1f;
            // This holds the world coordinate of one end of the wall. The local-centre formula
            // below measures each door from that end.
            float distOverHalfWidth = 0f;

            // Each case does three things. It sets the face normal (the direction the front of the
            // wall faces). It sets the two side-face directions for the frame jambs. It records
            // both door centres in world space on the wall line, at height centre.Y. Sides 0 and 1
            // measure from the low end of their axis, while sides 2 and 3 measure from the high
            // end. That matches the extra half-turn in the rotations used for sides 2 and 3.
            switch (wallIndex)
            {
                case 0:
                    normal = Vector3.Backward;
                    tangent = Vector3.Left;
                    tangent2 = Vector3.Right;

                    // The edge of the wall along the x axis.
                    distOverHalfWidth = centre.X - halfWidth;
                    // The door's world X comes straight from the argument, and Z is the wall line
                    // at the low-Z edge of the room. door2Centre gets the same treatment for the
                    // second door.
                    doorCentre[0] = new Vector3(door1WallCentre, centre.Y, centre.Z - (dimensions.Z * 0.5f));
                    door2Centre[0] = new Vector3(door2WallCentre, centre.Y, centre.Z - (dimensions.Z * 0.5f));

                    break;
                case 1:
                    normal = Vector3.Left;
                    tangent = Vector3.Forward;
                    tangent2 = Vector3.Backward;

                    // The edge of the wall along the z axis.
                    distOverHalfWidth = centre.Z - halfWidth;
                    // On side 1 the wall line lies at the high-X edge and the door arguments are
                    // world Z values. Side 3 mirrors this at the low-X edge.
                    doorCentre[1] = new Vector3(centre.X + dimensions.X * 0.5f, centre.Y, door1WallCentre);
                    door2Centre[1] = new Vector3(centre.X + dimensions.X * 0.5f, centre.Y, door2WallCentre);

                    break;
                case 2:
                    normal = Vector3.Forward;
                    tangent = Vector3.Right;
                    tangent2 = Vector3.Left;

                    // The edge of the wall along the x axis.
                    distOverHalfWidth = centre.X + halfWidth;
                    doorCentre[2] = new Vector3(door1WallCentre, centre.Y, centre.Z + (dimensions.Z * 0.5f));
                    door2Centre[2] = new Vector3(door2WallCentre, centre.Y, centre.Z + (dimensions.Z * 0.5f));

                    break;
                case 3:
                    normal = Vector3.Right;
                    tangent = Vector3.Backward;
                    tangent2 = Vector3.Forward;

                    // The edge of the wall along the z axis.
                    distOverHalfWidth = centre.Z + halfWidth;
                    doorCentre[3] = new Vector3(centre.X - dimensions.X * 0.5f, centre.Y, door1WallCentre);
                    door2Centre[3] = new Vector3(centre.X - dimensions.X * 0.5f, centre.Y, door2WallCentre);

                    break;
            }

            // Determine distances from edges to door along the x axis

            float door1LocalCentre = Math.Abs(distOverHalfWidth - door1WallCentre) - halfWidth;
            // Each door's world coordinate becomes a local x measured from the wall's middle. The
            // formula takes the distance from the stored end and subtracts halfWidth. Example for
            // side 0 with centre.X 0 and halfWidth 400: the end is -400, and door1WallCentre -200
            // gives |(-400) - (-200)| - 400 = -200. On side 2 the end is +400, so the same world
            // value gives 200. The half-turn for that side then maps local 200 back to world -200.
            float door2LocalCentre = Math.Abs(distOverHalfWidth - door2WallCentre) - halfWidth;

            // Each opening is 100 units wide, centred on the local door centre. Continuing the
            // example, door 1 at -200 spans -250 to -150. The layout below assumes door 1 lies
            // left of door 2 in local x and that the two openings plus their frames fit between
            // the wall ends.
            float lDoor1 = door1LocalCentre - 50;
            float rDoor1 = door1LocalCentre + 50;

            float lDoor2 = door2LocalCentre - 50;
            float rDoor2 = door2LocalCentre + 50;

            // The wall panels sit 2 units in, inside the 0 to 6 depth range of the frames.
            float depth = 2f;

            // Determine width of each segement
            float segmentWidth1 = Math.Abs(-halfWidth - lDoor1);
            // The three widths are measured between openings (before frames are counted). The
            // first runs from the left end to door 1, the second between the doors, and the third
            // from door 2 to the right end. Math.Abs keeps them positive, so they do not reflect
            // door order. Example with doors at -200 and 150 on a 800-wide wall: 150, 250 and 200.
            float segmentWidth2 = Math.Abs(rDoor1 - lDoor2);
            float segmentWidth3 = Math.Abs(rDoor2 - halfWidth);

            // Each opening gets a 20-unit frame on each side, so the wall strips stop 20 units
            // beyond the opening edges. With door 1 spanning -250 to -150, the strips meet the
            // frame at -270 and -130, leaving 140 units above the door.
            float lDoorVertTop1 = lDoor1 - 20;
            float rDoorVertTop1 = rDoor1 + 20;

            float lDoorVertTop2 = lDoor2 - 20;
            float rDoorVertTop2 = rDoor2 + 20;

            // Openings are 200 units tall with a 20-unit lintel on top. This is the height where
            // the panel above each door starts and where the frames end.
            float doorHigherHeight = floor + 200f + 20f;
            // This slot receives 10, which is the number of triangles in the 30-vertex wall list
            // (10 × 3). The index is offset by 2 from wallIndex.
            surfacePrimitives[wallIndex + 2] = 10;

            // Create the wall around and above the doors.
            tempWallVertices = new VertexPositionNormalTexture[30];

            // Wall 1
            float u = 0;
            // In this wall texture, the first Vector2 component is the horizontal coordinate. The
            // variable u holds the left edge of each piece and the variable v holds its right
            // edge. The horizontal coordinate is width divided by room height, so texels keep the
            // same scale along and up the wall. The vertical coordinate is 1 at the floor and 0 at
            // the top. Example: strip width 150 - 20 = 130 with height 300 gives 0.4333.
            float v = (segmentWidth1 - 20f) / dimensions.Y;

            // Segment 1
            tempWallVertices[0] = new VertexPositionNormalTexture(new Vector3(-halfWidth, floor, depth), normal, new Vector2(u, 1));
            // Every rectangle is two triangles. The first is (bottom-left, top-left, bottom-right)
            // and the second is (bottom-right, top-left, top-right), so all panels share one
            // winding. The other panels keep this order.
            tempWallVertices[1] = new VertexPositionNormalTexture(new Vector3(-halfWidth, ceiling, depth), normal, new Vector2(u, 0));
            tempWallVertices[2] = new VertexPositionNormalTexture(new Vector3(lDoorVertTop1, floor, depth), normal, new Vector2(v, 1));

            // This is the second triangle of the first strip. It reuses both bottom-right and
            // top-left, so the strip closes without a gap.
            tempWallVertices[3] = new VertexPositionNormalTexture(new Vector3(lDoorVertTop1, floor, depth), normal, new Vector2(v, 1));
            tempWallVertices[4] = new VertexPositionNormalTexture(new Vector3(-halfWidth, ceiling, depth), normal, new Vector2(u, 0));
            tempWallVertices[5] = new VertexPositionNormalTexture(new Vector3(lDoorVertTop1, ceiling, depth), normal, new Vector2(v, 0));

            // Work out the u and v values
            u = v % 1;
            // The new left coordinate keeps only the fractional part of the previous right edge.
            // This continues the pattern across the join while keeping the value small. The panel
            // above a door is 140 wide: 100 for the opening plus 20 for each side of the frame.
            // Example: 0.4333 becomes left 0.4333 and right 0.4333 + 140/300 = 0.9.
            v = u + (140f / dimensions.Y);

            // The bottom edge of this panel is at height 220, so its vertical coordinate is 1 -
            // 220/height. With height 300 that gives 0.2667, matching the linear floor-to-top
            // mapping of the full strips.
            tempWallVertices[6] = new VertexPositionNormalTexture(new Vector3(lDoorVertTop1, doorHigherHeight, depth), normal, new Vector2(u, 1f - (220f / dimensions.Y)));
            tempWallVertices[7] = new VertexPositionNormalTexture(new Vector3(lDoorVertTop1, ceiling, depth), normal, new Vector2(u, 0));
            tempWallVertices[8] = new VertexPositionNormalTexture(new Vector3(rDoorVertTop1, doorHigherHeight, depth), normal, new Vector2(v, 1f - (220f / dimensions.Y)));

            tempWallVertices[9] = new VertexPositionNormalTexture(new Vector3(rDoorVertTop1, doorHigherHeight, depth), normal, new Vector2(v, 1f - (220f / dimensions.Y)));
            tempWallVertices[10] = new VertexPositionNormalTexture(new Vector3(lDoorVertTop1, ceiling, depth), normal, new Vector2(u, 0));
            tempWallVertices[11] = new VertexPositionNormalTexture(new Vector3(rDoorVertTop1, ceiling, depth), normal, new Vector2(v, 0));

            // work out the u and v values
            u = v % 1;
            // The strip between the doors runs from one door's outer frame edge to the other's.
            // That is segmentWidth2 minus both 20-unit frames. Example: 250 - 40 = 210 units, so
            // 210/300 = 0.7 is added, taking 0.9 to 1.6.
            v = u + ((segmentWidth2 - 40f) / dimensions.Y);

            // Segment 3
            tempWallVertices[12] = new VertexPositionNormalTexture(new Vector3(rDoorVertTop1, floor, depth), normal, new Vector2(u, 1));
            tempWallVertices[13] = new VertexPositionNormalTexture(new Vector3(rDoorVertTop1, ceiling, depth), normal, new Vector2(u, 0));
            tempWallVertices[14] = new VertexPositionNormalTexture(new Vector3(lDoorVertTop2, floor, depth), normal, new Vector2(v, 1));

            tempWallVertices[15] = new VertexPositionNormalTexture(new Vector3(lDoorVertTop2, floor, depth), normal, new Vector2(v, 1));
            tempWallVertices[16] = new VertexPositionNormalTexture(new Vector3(rDoorVertTop1, ceiling, depth), normal, new Vector2(u, 0));
            tempWallVertices[17] = new VertexPositionNormalTexture(new Vector3(lDoorVertTop2, ceiling, depth), normal, new Vector2(v, 0));

            // Work out the u and v values
            u = v % 1;
            // Example continued: 1.6 % 1 = 0.6, so the panel above door 2 spans 0.6 to 0.6 +
            // 0.4667 = 1.0667.
            v = u + (140f / dimensions.Y);

            tempWallVertices[18] = new VertexPositionNormalTexture(new Vector3(lDoorVertTop2, doorHigherHeight, depth), normal, new Vector2(u, 1f - (220f / dimensions.Y)));
            tempWallVertices[19] = new VertexPositionNormalTexture(new Vector3(lDoorVertTop2, ceiling, depth), normal, new Vector2(u, 0));
            tempWallVertices[20] = new VertexPositionNormalTexture(new Vector3(rDoorVertTop2, doorHigherHeight, depth), normal, new Vector2(v, 1f - (220f / dimensions.Y)));

            tempWallVertices[21] = new VertexPositionNormalTexture(new Vector3(rDoorVertTop2, doorHigherHeight, depth), normal, new Vector2(v, 1f - (220f / dimensions.Y)));
            tempWallVertices[22] = new VertexPositionNormalTexture(new Vector3(lDoorVertTop2, ceiling, depth), normal, new Vector2(u, 0));
            tempWallVertices[23] = new VertexPositionNormalTexture(new Vector3(rDoorVertTop2, ceiling, depth), normal, new Vector2(v, 0));

            // work out the u and v values
            u = v % 1;
            // The last strip ends at the wall's right end, so only one 20-unit frame is removed.
            // Example: 200 - 20 = 180 units, taking u from 0.0667 to 0.6667.
            v = u + ((segmentWidth3 - 20f) / dimensions.Y);

            tempWallVertices[24] = new VertexPositionNormalTexture(new Vector3(rDoorVertTop2, floor, depth), normal, new Vector2(u, 1));
            tempWallVertices[25] = new VertexPositionNormalTexture(new Vector3(rDoorVertTop2, ceiling, depth), normal, new Vector2(u, 0));
            tempWallVertices[26] = new VertexPositionNormalTexture(new Vector3(halfWidth, floor, depth), normal, new Vector2(v, 1));

            tempWallVertices[27] = new VertexPositionNormalTexture(new Vector3(halfWidth, floor, depth), normal, new Vector2(v, 1));
            tempWallVertices[28] = new VertexPositionNormalTexture(new Vector3(rDoorVertTop2, ceiling, depth), normal, new Vector2(u, 0));
            tempWallVertices[29] = new VertexPositionNormalTexture(new Vector3(halfWidth, ceiling, depth), normal, new Vector2(v, 0));

            // Create door frames.
            tempDoorFrameVertices = new VertexPositionNormalTexture[96];
            // The frames span depth 0 to 6, which puts their front faces at 6, ahead of the wall
            // panels at 2. Each door gets eight two-triangle faces, 48 vertices in total. In order
            // these are: the outer and front faces of the left jamb, its inner face, the front of
            // the lintel, the underside of the lintel, the inner face of the right jamb, its front
            // face, and its outer face.
            depth = 0f;

            // Door frames 1
            tempDoorFrameVertices[0] = new VertexPositionNormalTexture(new Vector3(lDoor1 - 20, floor, depth), tangent, new Vector2(0.12f, 1));
            // In the frame texture, the first component runs 0 to 0.12 across the left jamb, 0.12
            // to 0.88 across the opening, and 0.88 to 1 across the right jamb. The second
            // component is 1 at the floor and 0 at the top of the frame.
            tempDoorFrameVertices[1] = new VertexPositionNormalTexture(new Vector3(lDoor1 - 20, doorHigherHeight, depth), tangent, new Vector2(0.12f, 0f));
            tempDoorFrameVertices[2] = new VertexPositionNormalTexture(new Vector3(lDoor1 - 20, floor, depth + 6), tangent, new Vector2(0f, 1));

            tempDoorFrameVertices[3] = new VertexPositionNormalTexture(new Vector3(lDoor1 - 20, floor, depth + 6), tangent, new Vector2(0f, 1));
            tempDoorFrameVertices[4] = new VertexPositionNormalTexture(new Vector3(lDoor1 - 20, doorHigherHeight, depth), tangent, new Vector2(0.12f, 0f));
            tempDoorFrameVertices[5] = new VertexPositionNormalTexture(new Vector3(lDoor1 - 20, doorHigherHeight, depth + 6), tangent, new Vector2(0f, 0f));

            // This is the front face of the left jamb, 20 units wide at depth 6. It faces the same
            // way as the wall panels.
            tempDoorFrameVertices[6] = new VertexPositionNormalTexture(new Vector3(lDoor1 - 20, floor, depth + 6), normal, new Vector2(0f, 1));
            tempDoorFrameVertices[7] = new VertexPositionNormalTexture(new Vector3(lDoor1 - 20, doorHigherHeight, depth + 6), normal, new Vector2(0f, 0f));
            tempDoorFrameVertices[8] = new VertexPositionNormalTexture(new Vector3(lDoor1, floor, depth + 6), normal, new Vector2(0.12f, 1));

            tempDoorFrameVertices[9] = new VertexPositionNormalTexture(new Vector3(lDoor1, floor, depth + 6), normal, new Vector2(0.12f, 1));
            tempDoorFrameVertices[10] = new VertexPositionNormalTexture(new Vector3(lDoor1 - 20, doorHigherHeight, depth + 6), normal, new Vector2(0f, 0f));
            tempDoorFrameVertices[11] = new VertexPositionNormalTexture(new Vector3(lDoor1, doorHigherHeight, depth + 6), normal, new Vector2(0.12f, 0f));

            // The inner face of the left jamb lines the opening and faces across it toward the
            // right jamb, so it uses the negated tangent.
            tempDoorFrameVertices[12] = new VertexPositionNormalTexture(new Vector3(lDoor1, floor, depth + 6), -tangent, new Vector2(0f, 1));
            tempDoorFrameVertices[13] = new VertexPositionNormalTexture(new Vector3(lDoor1, doorHigherHeight, depth + 6), -tangent, new Vector2(0f, 0f));
            tempDoorFrameVertices[14] = new VertexPositionNormalTexture(new Vector3(lDoor1, floor, depth), -tangent, new Vector2(0.12f, 1));

            tempDoorFrameVertices[15] = new VertexPositionNormalTexture(new Vector3(lDoor1, floor, depth), -tangent, new Vector2(0.12f, 1));
            tempDoorFrameVertices[16] = new VertexPositionNormalTexture(new Vector3(lDoor1, doorHigherHeight, depth + 6), -tangent, new Vector2(0f, 0f));
            tempDoorFrameVertices[17] = new VertexPositionNormalTexture(new Vector3(lDoor1, doorHigherHeight, depth), -tangent, new Vector2(0.12f, 0f));

            // The lintel front covers the 20 units above the opening, from height 200 to 220. Its
            // lower texture edge of 0.09 is about 20/220, which keeps it consistent with the
            // 0-at-top mapping of the jambs.
            tempDoorFrameVertices[18] = new VertexPositionNormalTexture(new Vector3(lDoor1, floor + 200f, depth + 6), normal, new Vector2(0.12f, 0.09f));
            tempDoorFrameVertices[19] = new VertexPositionNormalTexture(new Vector3(lDoor1, doorHigherHeight, depth + 6), normal, new Vector2(0.12f, 0f));
            tempDoorFrameVertices[20] = new VertexPositionNormalTexture(new Vector3(rDoor1, floor + 200f, depth + 6), normal, new Vector2(0.88f, 0.09f));

            tempDoorFrameVertices[21] = new VertexPositionNormalTexture(new Vector3(rDoor1, floor + 200f, depth + 6), normal, new Vector2(0.88f, 0.09f));
            tempDoorFrameVertices[22] = new VertexPositionNormalTexture(new Vector3(lDoor1, doorHigherHeight, depth + 6), normal, new Vector2(0.12f, 0f));
            tempDoorFrameVertices[23] = new VertexPositionNormalTexture(new Vector3(rDoor1, doorHigherHeight, depth + 6), normal, new Vector2(0.88f, 0f));

            // The underside of the lintel sits at height 200 and runs through the full depth of 0
            // to 6. Its normal points down into the opening.
            tempDoorFrameVertices[24] = new VertexPositionNormalTexture(new Vector3(lDoor1, floor + 200f, depth), Vector3.Down, new Vector2(0.12f, 0.077f));
            tempDoorFrameVertices[25] = new VertexPositionNormalTexture(new Vector3(lDoor1, floor + 200f, depth + 6), Vector3.Down, new Vector2(0.12f, 0));
            tempDoorFrameVertices[26] = new VertexPositionNormalTexture(new Vector3(rDoor1, floor + 200f, depth), Vector3.Down, new Vector2(0.88f, 0.077f));

            tempDoorFrameVertices[27] = new VertexPositionNormalTexture(new Vector3(rDoor1, floor + 200f, depth), Vector3.Down, new Vector2(0.88f, 0.077f));
            tempDoorFrameVertices[28] = new VertexPositionNormalTexture(new Vector3(lDoor1, floor + 200f, depth + 6), Vector3.Down, new Vector2(0.12f, 0));
            tempDoorFrameVertices[29] = new VertexPositionNormalTexture(new Vector3(rDoor1, floor + 200f, depth + 6), Vector3.Down, new Vector2(0.88f, 0));

            // The inner face of the right jamb faces back across the opening toward the left jamb.
            // That is the opposite of the left jamb's inner face, so it uses the unnegated
            // tangent.
            tempDoorFrameVertices[30] = new VertexPositionNormalTexture(new Vector3(rDoor1, floor, depth), tangent, new Vector2(0.88f, 1));
            tempDoorFrameVertices[31] = new VertexPositionNormalTexture(new Vector3(rDoor1, doorHigherHeight, depth), tangent, new Vector2(0.88f, 0f));
            tempDoorFrameVertices[32] = new VertexPositionNormalTexture(new Vector3(rDoor1, floor, depth + 6), tangent, new Vector2(1f, 1));

            tempDoorFrameVertices[33] = new VertexPositionNormalTexture(new Vector3(rDoor1, floor, depth + 6), tangent, new Vector2(1f, 1));
            tempDoorFrameVertices[34] = new VertexPositionNormalTexture(new Vector3(rDoor1, doorHigherHeight, depth), tangent, new Vector2(0.88f, 0f));
            tempDoorFrameVertices[35] = new VertexPositionNormalTexture(new Vector3(rDoor1, doorHigherHeight, depth + 6), tangent, new Vector2(1f, 0f));

            tempDoorFrameVertices[36] = new VertexPositionNormalTexture(new Vector3(rDoor1, floor, depth + 6), normal, new Vector2(0.88f, 1));
            tempDoorFrameVertices[37] = new VertexPositionNormalTexture(new Vector3(rDoor1, doorHigherHeight, depth + 6), normal, new Vector2(0.88f, 0f));
            tempDoorFrameVertices[38] = new VertexPositionNormalTexture(new Vector3(rDoor1 + 20, floor, depth + 6), normal, new Vector2(1f, 1));

            tempDoorFrameVertices[39] = new VertexPositionNormalTexture(new Vector3(rDoor1 + 20, floor, depth + 6), normal, new Vector2(1f, 1));
            tempDoorFrameVertices[40] = new VertexPositionNormalTexture(new Vector3(rDoor1, doorHigherHeight, depth + 6), normal, new Vector2(0.88f, 0f));
            tempDoorFrameVertices[41] = new VertexPositionNormalTexture(new Vector3(rDoor1 + 20, doorHigherHeight, depth + 6), normal, new Vector2(1f, 0f));

            // The outer face of the right jamb uses the second tangent, the direction opposite to
            // the left jamb's outer face.
            tempDoorFrameVertices[42] = new VertexPositionNormalTexture(new Vector3(rDoor1 + 20, floor, depth + 6), tangent2, new Vector2(1f, 1));
            tempDoorFrameVertices[43] = new VertexPositionNormalTexture(new Vector3(rDoor1 + 20, doorHigherHeight, depth + 6), tangent2, new Vector2(1f, 0f));
            tempDoorFrameVertices[44] = new VertexPositionNormalTexture(new Vector3(rDoor1 + 20, floor, depth), tangent2, new Vector2(0.88f, 1));

            tempDoorFrameVertices[45] = new VertexPositionNormalTexture(new Vector3(rDoor1 + 20, floor, depth), tangent2, new Vector2(0.88f, 1));
            tempDoorFrameVertices[46] = new VertexPositionNormalTexture(new Vector3(rDoor1 + 20, doorHigherHeight, depth + 6), tangent2, new Vector2(1f, 0f));
            tempDoorFrameVertices[47] = new VertexPositionNormalTexture(new Vector3(rDoor1 + 20, doorHigherHeight, depth), tangent2, new Vector2(0.88f, 0f));

            // Door frame 2
            tempDoorFrameVertices[48] = new VertexPositionNormalTexture(new Vector3(lDoor2 - 20, floor, depth), tangent, new Vector2(0.12f, 1));
            // The second door frame repeats the first door's 48-vertex layout exactly, with lDoor2
            // and rDoor2 in place of door 1's edges. It occupies slots 48 to 95.
            tempDoorFrameVertices[49] = new VertexPositionNormalTexture(new Vector3(lDoor2 - 20, doorHigherHeight, depth), tangent, new Vector2(0.12f, 0f));
            tempDoorFrameVertices[50] = new VertexPositionNormalTexture(new Vector3(lDoor2 - 20, floor, depth + 6), tangent, new Vector2(0f, 1));

            tempDoorFrameVertices[51] = new VertexPositionNormalTexture(new Vector3(lDoor2 - 20, floor, depth + 6), tangent, new Vector2(0f, 1));
            tempDoorFrameVertices[52] = new VertexPositionNormalTexture(new Vector3(lDoor2 - 20, doorHigherHeight, depth), tangent, new Vector2(0.12f, 0f));
            tempDoorFrameVertices[53] = new VertexPositionNormalTexture(new Vector3(lDoor2 - 20, doorHigherHeight, depth + 6), tangent, new Vector2(0f, 0f));

            tempDoorFrameVertices[54] = new VertexPositionNormalTexture(new Vector3(lDoor2 - 20, floor, depth + 6), normal, new Vector2(0f, 1));
            tempDoorFrameVertices[55] = new VertexPositionNormalTexture(new Vector3(lDoor2 - 20, doorHigherHeight, depth + 6), normal, new Vector2(0f, 0f));
            tempDoorFrameVertices[56] = new VertexPositionNormalTexture(new Vector3(lDoor2, floor, depth + 6), normal, new Vector2(0.12f, 1));

            tempDoorFrameVertices[57] = new VertexPositionNormalTexture(new Vector3(lDoor2, floor, depth + 6), normal, new Vector2(0.12f, 1));
            tempDoorFrameVertices[58] = new VertexPositionNormalTexture(new Vector3(lDoor2 - 20, doorHigherHeight, depth + 6), normal, new Vector2(0f, 0f));
            tempDoorFrameVertices[59] = new VertexPositionNormalTexture(new Vector3(lDoor2, doorHigherHeight, depth + 6), normal, new Vector2(0.12f, 0f));

            tempDoorFrameVertices[60] = new VertexPositionNormalTexture(new Vector3(lDoor2, floor, depth + 6), -tangent, new Vector2(0f, 1));
            tempDoorFrameVertices[61] = new VertexPositionNormalTexture(new Vector3(lDoor2, doorHigherHeight, depth + 6), -tangent, new Vector2(0f, 0f));
            tempDoorFrameVertices[62] = new VertexPositionNormalTexture(new Vector3(lDoor2, floor, depth), -tangent, new Vector2(0.12f, 1));

            tempDoorFrameVertices[63] = new VertexPositionNormalTexture(new Vector3(lDoor2, floor, depth), -tangent, new Vector2(0.12f, 1));
            tempDoorFrameVertices[64] = new VertexPositionNormalTexture(new Vector3(lDoor2, doorHigherHeight, depth + 6), -tangent, new Vector2(0f, 0f));
            tempDoorFrameVertices[65] = new VertexPositionNormalTexture(new Vector3(lDoor2, doorHigherHeight, depth), -tangent, new Vector2(0.12f, 0f));

            tempDoorFrameVertices[66] = new VertexPositionNormalTexture(new Vector3(lDoor2, floor + 200f, depth + 6), normal, new Vector2(0.12f, 0.09f));
            tempDoorFrameVertices[67] = new VertexPositionNormalTexture(new Vector3(lDoor2, doorHigherHeight, depth + 6), normal, new Vector2(0.12f, 0f));
            tempDoorFrameVertices[68] = new VertexPositionNormalTexture(new Vector3(rDoor2, floor + 200f, depth + 6), normal, new Vector2(0.88f, 0.09f));

            tempDoorFrameVertices[69] = new VertexPositionNormalTexture(new Vector3(rDoor2, floor + 200f, depth + 6), normal, new Vector2(0.88f, 0.09f));
            tempDoorFrameVertices[70] = new VertexPositionNormalTexture(new Vector3(lDoor2, doorHigherHeight, depth + 6), normal, new Vector2(0.12f, 0f));
            tempDoorFrameVertices[71] = new VertexPositionNormalTexture(new Vector3(rDoor2, doorHigherHeight, depth + 6), normal, new Vector2(0.88f, 0f));

            tempDoorFrameVertices[72] = new VertexPositionNormalTexture(new Vector3(lDoor2, floor + 200f, depth), Vector3.Down, new Vector2(0.12f, 0.077f));
            tempDoorFrameVertices[73] = new VertexPositionNormalTexture(new Vector3(lDoor2, floor + 200f, depth + 6), Vector3.Down, new Vector2(0.12f, 0));
            tempDoorFrameVertices[74] = new VertexPositionNormalTexture(new Vector3(rDoor2, floor + 200f, depth), Vector3.Down, new Vector2(0.88f, 0.077f));

            tempDoorFrameVertices[75] = new VertexPositionNormalTexture(new Vector3(rDoor2, floor + 200f, depth), Vector3.Down, new Vector2(0.88f, 0.077f));
            tempDoorFrameVertices[76] = new VertexPositionNormalTexture(new Vector3(lDoor2, floor + 200f, depth + 6), Vector3.Down, new Vector2(0.12f, 0));
            tempDoorFrameVertices[77] = new VertexPositionNormalTexture(new Vector3(rDoor2, floor + 200f, depth + 6), Vector3.Down, new Vector2(0.88f, 0));

            tempDoorFrameVertices[78] = new VertexPositionNormalTexture(new Vector3(rDoor2, floor, depth), tangent, new Vector2(0.88f, 1));
            tempDoorFrameVertices[79] = new VertexPositionNormalTexture(new Vector3(rDoor2, doorHigherHeight, depth), tangent, new Vector2(0.88f, 0f));
            tempDoorFrameVertices[80] = new VertexPositionNormalTexture(new Vector3(rDoor2, floor, depth + 6), tangent, new Vector2(1f, 1));

            tempDoorFrameVertices[81] = new VertexPositionNormalTexture(new Vector3(rDoor2, floor, depth + 6), tangent, new Vector2(1f, 1));
            tempDoorFrameVertices[82] = new VertexPositionNormalTexture(new Vector3(rDoor2, doorHigherHeight, depth), tangent, new Vector2(0.88f, 0f));
            tempDoorFrameVertices[83] = new VertexPositionNormalTexture(new Vector3(rDoor2, doorHigherHeight, depth + 6), tangent, new Vector2(1f, 0f));

            tempDoorFrameVertices[84] = new VertexPositionNormalTexture(new Vector3(rDoor2, floor, depth + 6), normal, new Vector2(0.88f, 1));
            tempDoorFrameVertices[85] = new VertexPositionNormalTexture(new Vector3(rDoor2, doorHigherHeight, depth + 6), normal, new Vector2(0.88f, 0f));
            tempDoorFrameVertices[86] = new VertexPositionNormalTexture(new Vector3(rDoor2 + 20, floor, depth + 6), normal, new Vector2(1f, 1));

            tempDoorFrameVertices[87] = new VertexPositionNormalTexture(new Vector3(rDoor2 + 20, floor, depth + 6), normal, new Vector2(1f, 1));
            tempDoorFrameVertices[88] = new VertexPositionNormalTexture(new Vector3(rDoor2, doorHigherHeight, depth + 6), normal, new Vector2(0.88f, 0f));
            tempDoorFrameVertices[89] = new VertexPositionNormalTexture(new Vector3(rDoor2 + 20, doorHigherHeight, depth + 6), normal, new Vector2(1f, 0f));

            tempDoorFrameVertices[90] = new VertexPositionNormalTexture(new Vector3(rDoor2 + 20, floor, depth + 6), tangent2, new Vector2(1f, 1));
            tempDoorFrameVertices[91] = new VertexPositionNormalTexture(new Vector3(rDoor2 + 20, doorHigherHeight, depth + 6), tangent2, new Vector2(1f, 0f));
            tempDoorFrameVertices[92] = new VertexPositionNormalTexture(new Vector3(rDoor2 + 20, floor, depth), tangent2, new Vector2(0.88f, 1));

            tempDoorFrameVertices[93] = new VertexPositionNormalTexture(new Vector3(rDoor2 + 20, floor, depth), tangent2, new Vector2(0.88f, 1));
            tempDoorFrameVertices[94] = new VertexPositionNormalTexture(new Vector3(rDoor2 + 20, doorHigherHeight, depth + 6), tangent2, new Vector2(1f, 0f));
            tempDoorFrameVertices[95] = new VertexPositionNormalTexture(new Vector3(rDoor2 + 20, doorHigherHeight, depth), tangent2, new Vector2(0.88f, 0f));

            // World independent vertices are complete.
            // Transform them according to the wall the door is on.
            Matrix matrix = default(Matrix);

            // Each case marks both doors present on this side and picks the local-to-world matrix.
            // Sides 0 and 1 also set their direction flag. In these products the rotation about
            // the local origin is applied first and the translation second. The translation puts
            // the local origin on the middle of the wall line.
            switch (wallIndex)
            {
                case 0:
                    door1Present[0] = true;
                    door2Present[0] = true;
                    northDoor = true;
                    // Side 0 needs no rotation. Local x is already world X and positive depth is
                    // +Z, which points from the low-Z wall into the room.
                    matrix = Matrix.CreateTranslation(new Vector3(centre.X, 0f, centre.Z - dimensions.Z / 2));
                    break;
                case 1:
                    door1Present[1] = true;
                    door2Present[1] = true;
                    eastDoor = true;
                    // A quarter turn of -π/2 sends local x to world Z and local depth to world -X.
                    // The frame therefore faces inward from the high-X edge, and a door's local x
                    // becomes its offset from centre.Z.
                    matrix = (Matrix.CreateRotationY(-MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(centre.X + dimensions.X / 2, 0f, centre.Z)));
                    break;
                case 2:
                    door1Present[2] = true;
                    door2Present[2] = true;
                    // A half turn negates both x and depth. This is why side 2 measures door
                    // positions from the high-X end, and positive depth then points toward -Z into
                    // the room.
                    matrix = (Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(new Vector3(centre.X, 0f, centre.Z + dimensions.Z / 2)));
                    break;
                case 3:
                    door1Present[3] = true;
                    door2Present[3] = true;
                    // A quarter turn of +π/2 sends local x to world -Z and depth to +X, which
                    // faces inward from the low-X edge.
                    matrix = (Matrix.CreateRotationY(MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(centre.X - dimensions.X / 2, 0f, centre.Z)));
                    break;
            }

            // Only positions are transformed, so the normals chosen in the first switch pass
            // through unchanged. If wallIndex matched no case, the matrix is still the all-zero
            // default and every position becomes the origin.
            for (int i = 0; i < tempWallVertices.Count(); i++)
            {
                tempWallVertices[i].Position = Vector3.Transform(tempWallVertices[i].Position, matrix);
            }
            for (int i = 0; i < tempDoorFrameVertices.Count(); i++)
            {
                tempDoorFrameVertices[i].Position = Vector3.Transform(tempDoorFrameVertices[i].Position, matrix);
            }
            // Both arrays were allocated in this call, so the field assigned here keeps them even
            // when another side is built later. The door objects on sides 0 and 1 are set up with
            // the door centres stored in the first switch and then update their collision grids.
            // Sides 2 and 3 only store their vertices.
            switch (wallIndex)
            {
                case 0:
                    northWallVertices = tempWallVertices;
                    northDoorFrameVertices = tempDoorFrameVertices;
                    doors[0].setUp(0, doorCentre[0]);
                    doors[0].updateCollisionGrid();
                    doors2[0].setUp(0, door2Centre[0]);
                    doors2[0].updateCollisionGrid();
                    break;
                case 1:
                    eastWallVertices = tempWallVertices;
                    eastDoorFrameVertices = tempDoorFrameVertices;
                    doors[1].setUp(1, doorCentre[1]);
                    doors[1].updateCollisionGrid();
                    doors2[1].setUp(1, door2Centre[1]);
                    doors2[1].updateCollisionGrid();
                    break;
                case 2:
                    southWallVertices = tempWallVertices;
                    southDoorFrameVertices = tempDoorFrameVertices;
                    break;
                case 3:
                    westWallVertices = tempWallVertices;
                    westDoorFrameVertices = tempDoorFrameVertices;
                    break;
            }
        }
    }
}
