/*
 * Builds the geometry for one room wall with a doorway: an 18-vertex wall mesh split around a
 * 140-unit gap and a 48-vertex door frame, both laid out in a local wall space and then rotated
 * and translated onto the wall. The caller passes a wall index from 0 to 3 and the door position,
 * which is a world X for walls 0 and 2 and a world Z for walls 1 and 3. The method reads centre
 * and dimensions, records the door's world centre in doorCentre, sets the triangle count and
 * presence flags, and stores the finished arrays in the per-wall vertex fields. For the north and
 * east walls it also sets up the matching doors entry, so those objects must exist first.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion
namespace ScaryHouse
{
    public partial class Room
    {
        // call this 4 times to specify the location and presence of doors in each of the 4 walls.
        public void createWallWithDoor(byte wallIndex, float doorWallCentre)
        {
            // Normals are chosen here in world space because the transform loops further down
            // change only Position. For a wall index outside 0 to 3 no case matches, so these stay
            // zero.
            Vector3 normal = Vector3.Zero;
            Vector3 leftSide = Vector3.Zero;
            Vector3 rightSide = Vector3.Zero;
            // This is half the wall's length. Walls 0 and 2 run along X, so they use half of
            // dimensions.X; walls 1 and 3 run along Z and use half of dimensions.Z.
            float widthOfWall = (wallIndex == 0 || wallIndex == 2) ? dimensions.X * 0.5f : dimensions.Z * 0.5f;
            // Y is given in world terms here, which is why the wall transforms below translate
            // with a Y of 0.
            float floor = centre.Y - dimensions.Y * 0.5f;
            // The ceiling is pulled down by 1 unit, so the wall stops just under the room's top.
            float ceiling = centre.Y + dimensions.Y * 0.5f - 1f;
            // wallEnd is the world coordinate of the wall's local left end, and it turns
            // doorWallCentre into an offset from the wall's middle. Example for the north wall
            // with centre.X 500 and dimensions.X 1000: wallEnd is 0, so a door at x 300 gives |0 -
            // 300| - 500 = -200. For the south wall the end is x 1000, so x 300 gives +200, and
            // the Pi rotation maps that back to world x 300.
            float wallEnd = 0;
            switch (wallIndex)
            {
                // Set up my 4 walls.
                case (0): // north wall
                    normal = Vector3.Backward;
                    leftSide = Vector3.Left;
                    rightSide = Vector3.Right;
                    wallEnd = centre.X - widthOfWall;
                    // The door's world centre sits on the wall line at the room's mid height; this
                    // is the value passed to doors[0].setUp later.
                    doorCentre[wallIndex] = new Vector3(doorWallCentre, centre.Y, centre.Z - dimensions.Z * 0.5f);
                    break;
                case (1): // east wall
                    // Under the east wall's -PiOver2 rotation, local +X becomes world +Z and local
                    // -X becomes world -Z (Forward). That is why leftSide and rightSide are
                    // Forward and Backward, and local +Z lands on world -X, matching the Left
                    // normal.
                    normal = Vector3.Left;
                    leftSide = Vector3.Forward;
                    rightSide = Vector3.Backward;
                    wallEnd = centre.Z - widthOfWall;
                    doorCentre[wallIndex] = new Vector3(centre.X + dimensions.X * 0.5f, centre.Y, doorWallCentre);
                    break;
                case (2): // south wall
                    normal = Vector3.Forward;
                    leftSide = Vector3.Right;
                    rightSide = Vector3.Left;
                    wallEnd = centre.X + widthOfWall;
                    doorCentre[wallIndex] = new Vector3(doorWallCentre, centre.Y, centre.Z + dimensions.Z * 0.5f);
                    break;
                case (3): // west wall
                    normal = Vector3.Right;
                    leftSide = Vector3.Backward;
                    rightSide = Vector3.Forward;
                    wallEnd = centre.Z + widthOfWall;
                    doorCentre[wallIndex] = new Vector3(centre.X - dimensions.X * 0.5f, centre.Y, doorWallCentre);
                    break;
            }
            // normalize doorWallCentre, so that value 0 on the x or z axis is the centre of the
            // wall, while the left and right edges are at -widthOfWall and widthOfWall.
            doorWallCentre = Math.Abs(wallEnd - doorWallCentre) - widthOfWall;
            // determine the wall and texture coordinates for the door edges.
            float doorFrameLeft = doorWallCentre - 50f;
            // The frame's inner edges lie 50 units either side of the door centre, which gives a
            // 100-wide opening. The 20-unit posts make doorLeft to doorRight 140 wide, the same
            // 140 used for the texture span above the door.
            float doorFrameRight = doorWallCentre + 50f;
            // The wall vertices sit 2 units along local Z, which the transform turns into the
            // room's inward side. The wall therefore lies between the frame's back at 0 and its
            // front at 6.
            float widthToSpare = 2f;
            // These are the distances from each wall end to the frame's inner edge. Subtracting
            // the 20-unit post gives the length of solid wall beside the doorway.
            float leftWall = Math.Abs(-widthOfWall - doorFrameLeft);
            float rightWall = Math.Abs(doorFrameRight - widthOfWall);
            float doorLeft = doorFrameLeft - 20;
            float doorRight = doorFrameRight + 20;
            // The top of the frame is a 200-unit opening plus a 20-unit lintel.
            float doorHeight = floor + 200 + 20;
            // U is measured in room heights, so one texture repeat spans dimensions.Y along the
            // wall, matching V, which runs from 1 at the floor to 0 at the ceiling. Each segment
            // starts at the fractional part of where the previous one ended, so the pattern
            // carries on across the gap. Example with width 1000, height 300 and the door centred:
            // leftTextureEnd = 430/300 ≈ 1.433, doorTextureStart ≈ 0.433, doorTextureEnd = 0.9,
            // rightTextureStart = 0.9 and rightTextureEnd ≈ 2.333.
            float leftTextureEnd = (leftWall - 20f) / dimensions.Y;
            float doorTextureStart = leftTextureEnd % 1f;
            float doorTextureEnd = doorTextureStart + 140f / dimensions.Y;
            float rightTextureStart = doorTextureEnd % 1f;
            float rightTextureEnd = rightTextureStart + (rightWall - 20f) / dimensions.Y;
            
            // The wall's triangle count lives at slot wallIndex + 2, so walls use slots 2 to 5.
            // The value 6 must match the six triangles (18 vertices) built below.
            surfacePrimitives[wallIndex + 2] = 6;
            // The six triangles form a left strip from the wall end to doorLeft, a patch from
            // doorHeight up to the ceiling, and a right strip from doorRight to the other end.
            // Above the doorway, V = 1 - 220/dimensions.Y puts the doorway top on the same
            // floor-to-ceiling V scale.
            tempWallVertices = new VertexPositionNormalTexture[] { // triangle 1.
                new VertexPositionNormalTexture(new Vector3(-widthOfWall,floor,widthToSpare), normal, new Vector2(0f, 1f)),
                new VertexPositionNormalTexture(new Vector3(-widthOfWall,ceiling,widthToSpare), normal, new Vector2(0f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorLeft,floor,widthToSpare), normal, new Vector2(leftTextureEnd, 1f)),
                //triangle 2.
                new VertexPositionNormalTexture(new Vector3(doorLeft,floor,widthToSpare), normal, new Vector2(leftTextureEnd, 1f)),
                new VertexPositionNormalTexture(new Vector3(-widthOfWall,ceiling,widthToSpare), normal, new Vector2(0f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorLeft,ceiling,widthToSpare), normal, new Vector2(leftTextureEnd, 0f)),
                // triangle 3.
                new VertexPositionNormalTexture(new Vector3(doorLeft, doorHeight, widthToSpare), normal, new Vector2(doorTextureStart, 1f-220/dimensions.Y)),
                new VertexPositionNormalTexture(new Vector3(doorLeft, ceiling, widthToSpare), normal, new Vector2(doorTextureStart, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorRight, doorHeight, widthToSpare), normal, new Vector2(doorTextureEnd, 1f-220/dimensions.Y)),
                // triangle 4.
                new VertexPositionNormalTexture(new Vector3(doorRight, doorHeight, widthToSpare), normal, new Vector2(doorTextureEnd, 1f-220/dimensions.Y)),
                new VertexPositionNormalTexture(new Vector3(doorLeft, ceiling, widthToSpare), normal, new Vector2(doorTextureStart, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorRight, ceiling, widthToSpare), normal, new Vector2(doorTextureEnd, 0f)),
                // triangle 5.
                new VertexPositionNormalTexture(new Vector3(doorRight,floor,widthToSpare), normal, new Vector2(rightTextureStart, 1f)),
                new VertexPositionNormalTexture(new Vector3(doorRight,ceiling,widthToSpare), normal, new Vector2(rightTextureStart, 0f)),
                new VertexPositionNormalTexture(new Vector3(widthOfWall,floor,widthToSpare), normal, new Vector2(rightTextureEnd, 1f)),    
                // triangle 6.
                new VertexPositionNormalTexture(new Vector3(widthOfWall,floor,widthToSpare), normal, new Vector2(rightTextureEnd, 1f)),    
                new VertexPositionNormalTexture(new Vector3(doorRight,ceiling,widthToSpare), normal, new Vector2(rightTextureStart, 0f)),
                new VertexPositionNormalTexture(new Vector3(widthOfWall,ceiling,widthToSpare), normal, new Vector2(rightTextureEnd, 0f)),
            };
            // Reset to 0 so the frame is built from local Z 0 out to 6, standing 4 units proud of
            // the wall surface at 2.
            widthToSpare = 0;
            // The sixteen triangles cover the left post's outer side, front and inner side, the
            // lintel's front and underside, and the right post's inner side, front and outer side.
            // U runs 0 to 0.12 and 0.88 to 1 on the posts and 0.12 to 0.88 on the lintel, so one
            // frame texture covers the whole frame whatever the wall's length. Side faces use
            // leftSide or rightSide as normals, and the lintel underside uses Down.
            tempDoorFrameVertices = new VertexPositionNormalTexture[] { // triangle 1.
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft - 20f, floor, widthToSpare), leftSide, new Vector2(0.12f ,1f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft - 20f, floor + 200 + 20, widthToSpare), leftSide, new Vector2(0.12f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft - 20f, floor, widthToSpare + 6f), leftSide, new Vector2(0f, 1f)),
                // triangle 2.
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft - 20f, floor, widthToSpare + 6f), leftSide, new Vector2(0f, 1f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft - 20f, floor + 200 + 20, widthToSpare), leftSide, new Vector2(0.12f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft - 20f, floor + 200 + 20, widthToSpare + 6f), leftSide, new Vector2(0f, 0f)),
                // triangle 3.
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft - 20f, floor, widthToSpare + 6f), normal, new Vector2(0f ,1f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft - 20f, floor + 200 + 20, widthToSpare + 6f), normal, new Vector2(0f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft, floor, widthToSpare + 6f), normal, new Vector2(0.12f, 1f)),
                // triangle 4.
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft, floor, widthToSpare + 6f), normal, new Vector2(0.12f, 1f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft - 20f, floor + 200 + 20, widthToSpare + 6f), normal, new Vector2(0f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft, floor + 200 + 20, widthToSpare + 6f), normal, new Vector2(0.12f, 0f)),
                // triangle 5.
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft, floor, widthToSpare + 6f), rightSide, new Vector2(0f, 1f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft, floor + 200 + 20, widthToSpare + 6f), rightSide, new Vector2(0f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft, floor, widthToSpare), rightSide, new Vector2(0.12f, 1f)),
                // triangle 6.
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft, floor, widthToSpare), rightSide, new Vector2(0.12f, 1f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft, floor + 200 + 20, widthToSpare + 6f), rightSide, new Vector2(0f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft, floor + 200 + 20, widthToSpare), rightSide, new Vector2(0.12f, 0f)),
                // triangle 7.
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft, floor + 200, widthToSpare + 6f), normal, new Vector2(0.12f, 0.09f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft, floor + 200 + 20, widthToSpare + 6f), normal, new Vector2(0.12f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameRight, floor + 200, widthToSpare + 6f), normal, new Vector2(0.88f, 0.09f)),
                // triangle 8.
                new VertexPositionNormalTexture(new Vector3(doorFrameRight, floor + 200, widthToSpare + 6f), normal, new Vector2(0.88f, 0.09f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft, floor + 200 + 20, widthToSpare + 6f), normal, new Vector2(0.12f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameRight, floor + 200 + 20, widthToSpare + 6f), normal, new Vector2(0.88f, 0f)),
                // triangle 9.
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft, floor + 200, widthToSpare), Vector3.Down, new Vector2(0.12f, 0.077f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft, floor + 200, widthToSpare + 6f), Vector3.Down, new Vector2(0.12f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameRight, floor + 200, widthToSpare), Vector3.Down, new Vector2(0.88f, 0.077f)),
                // triangle 10.
                new VertexPositionNormalTexture(new Vector3(doorFrameRight, floor + 200, widthToSpare), Vector3.Down, new Vector2(0.88f, 0.077f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameLeft, floor + 200, widthToSpare + 6f), Vector3.Down, new Vector2(0.12f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameRight, floor + 200, widthToSpare + 6f), Vector3.Down, new Vector2(0.88f, 0f)),
                // triangle 11.
                new VertexPositionNormalTexture(new Vector3(doorFrameRight,floor,widthToSpare), leftSide, new Vector2(0.88f, 1f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameRight, floor + 200 + 20, widthToSpare), leftSide, new Vector2(0.88f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameRight,floor, widthToSpare + 6f), leftSide, new Vector2(1f, 1f)),
                // triangle 12.
                new VertexPositionNormalTexture(new Vector3(doorFrameRight,floor, widthToSpare + 6f), leftSide, new Vector2(1f, 1f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameRight, floor + 200 + 20, widthToSpare), leftSide, new Vector2(0.88f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameRight,floor + 200 + 20, widthToSpare + 6f), leftSide, new Vector2(1f, 0f)),
                // triangle 13.
                new VertexPositionNormalTexture(new Vector3(doorFrameRight,floor,widthToSpare + 6f), normal, new Vector2(0.88f ,1f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameRight, floor + 200 + 20, widthToSpare + 6f), normal, new Vector2(0.88f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameRight + 20f, floor, widthToSpare + 6f), normal, new Vector2(1f, 1f)),
                // triangle 14.
                new VertexPositionNormalTexture(new Vector3(doorFrameRight + 20f, floor, widthToSpare + 6f), normal, new Vector2(1f, 1f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameRight, floor + 200 + 20, widthToSpare + 6f), normal, new Vector2(0.88f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameRight + 20f, floor + 200 + 20, widthToSpare + 6f), normal, new Vector2(1f, 0f)),
                // triangle 15.
                new VertexPositionNormalTexture(new Vector3(doorFrameRight +20f, floor, widthToSpare + 6f), rightSide, new Vector2(1f ,1f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameRight +20f, floor + 200 + 20, widthToSpare + 6f), rightSide, new Vector2(1f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameRight + 20f, floor, widthToSpare), rightSide, new Vector2(0.88f, 1f)),
                // triangle 16.
                new VertexPositionNormalTexture(new Vector3(doorFrameRight + 20f, floor, widthToSpare), rightSide, new Vector2(0.88f, 1f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameRight + 20f, floor + 200 + 20, widthToSpare + 6f), rightSide, new Vector2(1f, 0f)),
                new VertexPositionNormalTexture(new Vector3(doorFrameRight + 20f, floor + 200 + 20, widthToSpare), rightSide, new Vector2(0.88f, 0f))
                            };
            // This matrix moves the local wall space onto the wall line, translating to the wall's
            // midpoint. North only translates, while east, south and west rotate about Y by
            // -PiOver2, Pi and PiOver2. Because XNA multiplies row vectors, the rotation on the
            // left is applied before the translation.
            Matrix wallTransform = new Matrix();
            switch (wallIndex)
            {
                case (0):
                    // door1Present is set for each handled wall, while northDoor and eastDoor are
                    // set here only for walls 0 and 1.
                    door1Present[0] = true;
                    northDoor = true;
                    wallTransform = Matrix.CreateTranslation(new Vector3(centre.X, 0f, centre.Z - dimensions.Z / 2f));
                    break;
                case (1):
                    door1Present[1] = true;
                    eastDoor = true;
                    wallTransform = Matrix.CreateRotationY(-MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(centre.X + dimensions.X / 2f, 0f, centre.Z));
                    break;
                case (2):
                    door1Present[2] = true;
                    wallTransform = Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(new Vector3(centre.X, 0f, centre.Z + dimensions.Z / 2f));
                    break;
                case (3):
                    door1Present[3] = true;
                    wallTransform = Matrix.CreateRotationY(MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(centre.X - dimensions.X / 2f, 0f, centre.Z));
                    break;
            }
            // Only Position is transformed, so normals keep the world-space values picked in the
            // first switch. That is why each wall case sets its own normal, leftSide and
            // rightSide.
            for (int i = 0; i < tempWallVertices.Count(); i++) tempWallVertices[i].Position = Vector3.Transform(tempWallVertices[i].Position, wallTransform);
            for (int i = 0; i < tempDoorFrameVertices.Count(); i++) tempDoorFrameVertices[i].Position = Vector3.Transform(tempDoorFrameVertices[i].Position, wallTransform);
            // Each call builds new arrays, so storing tempWallVertices and tempDoorFrameVertices
            // in the per-wall fields does not leave walls sharing one array, even though the temp
            // fields are reused.
            switch (wallIndex)
            {
                case (0):
                    northWallVertices = tempWallVertices;
                    northDoorFrameVertices = tempDoorFrameVertices;
                    // setUp receives the world centre stored in the first switch, and the
                    // collision grid is updated after it so the grid reflects the door as just set
                    // up.
                    doors[0].setUp(0, doorCentre[0]);
                    doors[0].updateCollisionGrid();
                    break;
                case (1):
                    eastWallVertices = tempWallVertices;
                    eastDoorFrameVertices = tempDoorFrameVertices;
                    doors[1].setUp(1, doorCentre[1]);
                    doors[1].updateCollisionGrid();
                    break;
                // The south and west walls store geometry only; no doors entry is set up for them
                // here.
                case (2):
                    southWallVertices = tempWallVertices;
                    southDoorFrameVertices = tempDoorFrameVertices;
                    break;
                case (3):
                    westWallVertices = tempWallVertices;
                    westDoorFrameVertices = tempDoorFrameVertices;
                    break;
            }
        }
    }
}
