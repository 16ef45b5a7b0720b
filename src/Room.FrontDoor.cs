/*
 * Builds the geometry for a room wall that holds an exit door: a wall with a doorway cut into it
 * and a raised frame around the opening, both as non-indexed triangle lists of position, normal
 * and texture vertices. The vertices are first laid out in a local space where the wall runs along
 * X centred on zero, faces +Z, and takes its floor and ceiling heights from the room's centre and
 * dimensions. A rotation and translation chosen by wall index then moves them onto one of the
 * room's four walls. The arrays are stored in that wall's vertex fields, the wall's triangle count
 * is written into surfacePrimitives, and the house object is called last with the same wall index
 * and the room's centre and size.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ScaryHouse
{
	public partial class Room
	{
		/// <summary>
		/// Turns one wall of this room into the door wall for wallIndex 0 to 3; judging by the
		/// translations below, 0 is the wall at minimum Z, 1 at maximum X, 2 at maximum Z and 3 at
		/// minimum X. Each call allocates fresh vertex arrays, so arrays stored for another wall by
		/// an earlier call are not overwritten.
		/// </summary>
		public void createFrontDoor(byte wallIndex)
		{
			hasExit = true;
			Vector3 doorWallVector = Vector3.Zero;
			Vector3 frameVector1 = Vector3.Zero, frameVector2 = Vector3.Zero;
			// Normals are chosen here directly in world space, because the transform loops below
			// move positions only and leave normals as written. doorWallVector points from the
			// wall into the room. frameVector1 and frameVector2 are the world directions that
			// local -X and +X take after that wall's rotation, and they serve as normals for the
			// frame's side faces.
			switch (wallIndex)
			{
				case 0:
					doorWallVector = Vector3.Backward;
					frameVector1 = Vector3.Left;
					frameVector2 = Vector3.Right;
					break;
				case 1:
					doorWallVector = Vector3.Left;
					frameVector1 = Vector3.Forward;
					frameVector2 = Vector3.Backward;
					break;
				case 2:
					doorWallVector = Vector3.Forward;
					frameVector1 = Vector3.Right;
					frameVector2 = Vector3.Left;
					break;
				case 3:
					doorWallVector = Vector3.Right;
					frameVector1 = Vector3.Backward;
					frameVector2 = Vector3.Forward;
					break;
			}

			// Walls 0 and 2 run along the room's X extent and walls 1 and 3 along its Z extent, so
			// this is half the length of the chosen wall. After rotation, local X always runs
			// along that wall.
			float half_length = wallIndex == 0 || wallIndex == 2 ? dimensions.X / 2f : dimensions.Z / 2f;
			float doorWallOffset = half_length;
			// floorOffset is the absolute floor height, so every vertex is built with its final
			// world Y, and the translations below use 0 for Y.
			float floorOffset = centre.Y - dimensions.Y * 0.5f;
			// The opening spans local X -100 to 100, which is 200 wide, and rises 235 above the
			// floor. The wall surface itself sits at local Z 2.
			float doorhole_left = -100f, doorhole_right = 100f, doorhole_height = 235f;
			float doorhole_thickness = 2f;
			// When half_length is at least 100, both lengths come to half_length - 100, the
			// distance from a wall end to the edge of the opening. The frame takes another 20 on
			// each side, so each solid side panel is half_length - 120 wide. The layout therefore
			// assumes half_length is at least 120.
			float wallSegment1Length = Math.Abs(-doorWallOffset - doorhole_left);
			float wallSegment2Length = Math.Abs(doorhole_right - doorWallOffset);
			// The frame's outer edge reaches 20 beyond the opening on the left, the right and the
			// top. doorholeFrameHeight is an absolute Y: the floor plus 255.
			float doorholeFrameLeft = doorhole_left - 20f, doorholeFrameRight = doorhole_right + 20f;
			float doorholeFrameHeight = floorOffset + doorhole_height + 20f;

			// The door wall is drawn as three quads of two triangles each, which gives 6 triangles
			// over the 18 vertices below. The wall's slot in surfacePrimitives is its index plus
			// 2.
			surfacePrimitives[wallIndex + 2] = 6;

			// Each rectangle uses six vertices in triangle-list order, and the corners on the
			// shared diagonal appear twice (here 1 with 4, and 2 with 3). The first quad is the
			// left panel, from the wall end to the frame's left edge, at full floor-to-ceiling
			// height.
			tempWallVertices = new VertexPositionNormalTexture[18];
			float xCoord = 0.0f;
			// U is measured in units of wall height, so the texture keeps a square aspect. For
			// example, with half_length 300 and height 300 the left panel is 180 wide and U runs
			// from 0 to 0.6. V is 1 at the floor and 0 at the ceiling.
			float nextCoord = (wallSegment1Length - 20f) / dimensions.Y;
			tempWallVertices[0] = new VertexPositionNormalTexture(new Vector3(-doorWallOffset, floorOffset, doorhole_thickness), doorWallVector, new Vector2(xCoord, 1));
			tempWallVertices[1] = new VertexPositionNormalTexture(new Vector3(-doorWallOffset, centre.Y + dimensions.Y / 2, doorhole_thickness), doorWallVector, new Vector2(xCoord, 0));
			tempWallVertices[2] = new VertexPositionNormalTexture(new Vector3(doorholeFrameLeft, floorOffset, doorhole_thickness), doorWallVector, new Vector2(nextCoord, 1));
			tempWallVertices[3] = new VertexPositionNormalTexture(new Vector3(doorholeFrameLeft, floorOffset, doorhole_thickness), doorWallVector, new Vector2(nextCoord, 1));
			tempWallVertices[4] = new VertexPositionNormalTexture(new Vector3(-doorWallOffset, centre.Y + dimensions.Y / 2, doorhole_thickness), doorWallVector, new Vector2(xCoord, 0));
			tempWallVertices[5] = new VertexPositionNormalTexture(new Vector3(doorholeFrameLeft, centre.Y + dimensions.Y / 2, doorhole_thickness), doorWallVector, new Vector2(nextCoord, 0));

			//left wall segment before the door hole

			xCoord = nextCoord % 1;
			// Each following panel starts U at the fractional part of the previous panel's end
			// value, so the pattern carries across the seam. In the example the panel above the
			// frame is 240 wide and starts at 0.6, so U runs from 0.6 to 1.4.
			nextCoord = xCoord + 240f / dimensions.Y;
			// The second quad spans the full frame width, from the frame top up to the ceiling.
			// Its bottom V is 1 - 255/height, which is 0.15 for a height of 300, so its texture
			// lines up with the side panels at the same height.
			tempWallVertices[6] = new VertexPositionNormalTexture(new Vector3(doorholeFrameLeft, doorholeFrameHeight, doorhole_thickness), doorWallVector, new Vector2(xCoord, 1 - (doorhole_height + 20f) / dimensions.Y));
			tempWallVertices[7] = new VertexPositionNormalTexture(new Vector3(doorholeFrameLeft, centre.Y + dimensions.Y / 2, doorhole_thickness), doorWallVector, new Vector2(xCoord, 0));
			tempWallVertices[8] = new VertexPositionNormalTexture(new Vector3(doorholeFrameRight, doorholeFrameHeight, doorhole_thickness), doorWallVector, new Vector2(nextCoord, 1 - (doorhole_height + 20f) / dimensions.Y));
			tempWallVertices[9] = new VertexPositionNormalTexture(new Vector3(doorholeFrameRight, doorholeFrameHeight, doorhole_thickness), doorWallVector, new Vector2(nextCoord, 1 - (doorhole_height + 20f) / dimensions.Y));
			tempWallVertices[10] = new VertexPositionNormalTexture(new Vector3(doorholeFrameLeft, centre.Y + dimensions.Y / 2, doorhole_thickness), doorWallVector, new Vector2(xCoord, 0));
			tempWallVertices[11] = new VertexPositionNormalTexture(new Vector3(doorholeFrameRight, centre.Y + dimensions.Y / 2, doorhole_thickness), doorWallVector, new Vector2(nextCoord, 0));

			//the door hole and parts above and to the side of it

			xCoord = nextCoord % 1;
			// The third quad is the right panel, from the frame's right edge to the wall end. In
			// the example xCoord becomes 0.4 (1.4 % 1), and U runs from 0.4 to 1.0 across the
			// 180-wide panel.
			nextCoord = xCoord + (wallSegment2Length - 20f) / dimensions.Y;
			tempWallVertices[12] = new VertexPositionNormalTexture(new Vector3(doorholeFrameRight, floorOffset, doorhole_thickness), doorWallVector, new Vector2(xCoord, 1));
			tempWallVertices[13] = new VertexPositionNormalTexture(new Vector3(doorholeFrameRight, centre.Y + dimensions.Y / 2, doorhole_thickness), doorWallVector, new Vector2(xCoord, 0));
			tempWallVertices[14] = new VertexPositionNormalTexture(new Vector3(doorWallOffset, floorOffset, doorhole_thickness), doorWallVector, new Vector2(nextCoord, 1));
			tempWallVertices[15] = new VertexPositionNormalTexture(new Vector3(doorWallOffset, floorOffset, doorhole_thickness), doorWallVector, new Vector2(nextCoord, 1));
			tempWallVertices[16] = new VertexPositionNormalTexture(new Vector3(doorholeFrameRight, centre.Y + dimensions.Y / 2, doorhole_thickness), doorWallVector, new Vector2(xCoord, 0));
			tempWallVertices[17] = new VertexPositionNormalTexture(new Vector3(doorWallOffset, centre.Y + dimensions.Y / 2, doorhole_thickness), doorWallVector, new Vector2(nextCoord, 0));

			// The frame is ten quads of six vertices each. It runs from local Z 0, behind the wall
			// surface at 2, out to Z 6, so it stands 4 units proud of the wall. U from 0 to 0.12
			// and from 0.88 to 1 lands on the jambs and 0.12 to 0.88 on the span across the
			// opening. V 0.09 marks the height of the opening's top.
			tempDoorFrameVertices = new VertexPositionNormalTexture[60];

			//inner and outer edges of the door frame

			doorhole_thickness = 0f;
			// doorhole_thickness is 0 from here on and serves as the frame's back Z. This quad is
			// the outer side of the left jamb at X -120, facing frameVector1, spanning Z 0 to 6
			// over the full 255 frame height.
			tempDoorFrameVertices[0] = new VertexPositionNormalTexture(new Vector3(doorhole_left - 20f, floorOffset, doorhole_thickness), frameVector1, new Vector2(0.12f, 1));
			tempDoorFrameVertices[1] = new VertexPositionNormalTexture(new Vector3(doorhole_left - 20f, floorOffset + 235f + 20f, doorhole_thickness), frameVector1, new Vector2(0.12f, 0));
			tempDoorFrameVertices[2] = new VertexPositionNormalTexture(new Vector3(doorhole_left - 20f, floorOffset, 0 + 6f), frameVector1, new Vector2(0, 1));
			tempDoorFrameVertices[3] = new VertexPositionNormalTexture(new Vector3(doorhole_left - 20f, floorOffset, 0 + 6f), frameVector1, new Vector2(0, 1));
			tempDoorFrameVertices[4] = new VertexPositionNormalTexture(new Vector3(doorhole_left - 20f, floorOffset + 235f + 20f, doorhole_thickness), frameVector1, new Vector2(0.12f, 0));
			tempDoorFrameVertices[5] = new VertexPositionNormalTexture(new Vector3(doorhole_left - 20f, floorOffset + 235f + 20f, 0 + 6f), frameVector1, new Vector2(0, 0));

			// Front face of the left jamb at Z 6, from X -120 to -100, rising to the top of the
			// opening.
			tempDoorFrameVertices[6] = new VertexPositionNormalTexture(new Vector3(doorhole_left - 20f, floorOffset, 0 + 6f), doorWallVector, new Vector2(0, 1));
			tempDoorFrameVertices[7] = new VertexPositionNormalTexture(new Vector3(doorhole_left - 20f, floorOffset + 235f, 0 + 6f), doorWallVector, new Vector2(0, 0.09f));
			tempDoorFrameVertices[8] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset, 0 + 6f), doorWallVector, new Vector2(0.12f, 1));
			tempDoorFrameVertices[9] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset, 0 + 6f), doorWallVector, new Vector2(0.12f, 1));
			tempDoorFrameVertices[10] = new VertexPositionNormalTexture(new Vector3(doorhole_left - 20f, floorOffset + 235f, 0 + 6f), doorWallVector, new Vector2(0, 0.09f));
			tempDoorFrameVertices[11] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset + 235f, 0 + 6f), doorWallVector, new Vector2(0.12f, 0.09f));

			// Inner side of the left jamb at X -100, facing frameVector2, which points into the
			// opening.
			tempDoorFrameVertices[12] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset, 0 + 6f), frameVector2, new Vector2(0, 1));
			tempDoorFrameVertices[13] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset + 235f, 0 + 6f), frameVector2, new Vector2(0, 0.09f));
			tempDoorFrameVertices[14] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset, doorhole_thickness), frameVector2, new Vector2(0.12f, 1));
			tempDoorFrameVertices[15] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset, doorhole_thickness), frameVector2, new Vector2(0.12f, 1));
			tempDoorFrameVertices[16] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset + 235f, 0 + 6f), frameVector2, new Vector2(0, 0.09f));
			tempDoorFrameVertices[17] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset + 235f, doorhole_thickness), frameVector2, new Vector2(0.12f, 0.09f));


			// Front of the top-left corner block above the left jamb, from height 235 to 255.
			tempDoorFrameVertices[18] = new VertexPositionNormalTexture(new Vector3(doorhole_left - 20f, floorOffset + 235f, 0 + 6f), doorWallVector, new Vector2(0, 0.09f));
			tempDoorFrameVertices[19] = new VertexPositionNormalTexture(new Vector3(doorhole_left - 20f, floorOffset + 235f + 20f, 0 + 6f), doorWallVector, new Vector2(0, 0));
			tempDoorFrameVertices[20] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset + 235f, 0 + 6f), doorWallVector, new Vector2(0.12f, 0.09f));
			tempDoorFrameVertices[21] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset + 235f, 0 + 6f), doorWallVector, new Vector2(0.12f, 0.09f));
			tempDoorFrameVertices[22] = new VertexPositionNormalTexture(new Vector3(doorhole_left - 20f, floorOffset + 235f + 20f, 0 + 6f), doorWallVector, new Vector2(0, 0));
			tempDoorFrameVertices[23] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset + 235f + 20f, 0 + 6f), doorWallVector, new Vector2(0.12f, 0));

			// Front of the lintel across the opening, from X -100 to 100.
			tempDoorFrameVertices[24] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset + 235f, 0 + 6f), doorWallVector, new Vector2(0.12f, 0.09f));
			tempDoorFrameVertices[25] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset + 235f + 20f, 0 + 6f), doorWallVector, new Vector2(0.12f, 0));
			tempDoorFrameVertices[26] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset + 235f, 0 + 6f), doorWallVector, new Vector2(0.88f, 0.09f));
			tempDoorFrameVertices[27] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset + 235f, 0 + 6f), doorWallVector, new Vector2(0.88f, 0.09f));
			tempDoorFrameVertices[28] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset + 235f + 20f, 0 + 6f), doorWallVector, new Vector2(0.12f, 0));
			tempDoorFrameVertices[29] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset + 235f + 20f, 0 + 6f), doorWallVector, new Vector2(0.88f, 0));

			// Underside of the lintel at the top of the opening, facing down, spanning Z 0 to 6.
			tempDoorFrameVertices[30] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset + 235f, doorhole_thickness), Vector3.Down, new Vector2(0.12f, 0.077f));
			tempDoorFrameVertices[31] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset + 235f, 0 + 6f), Vector3.Down, new Vector2(0.12f, 0));
			tempDoorFrameVertices[32] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset + 235f, doorhole_thickness), Vector3.Down, new Vector2(0.88f, 0.077f));
			tempDoorFrameVertices[33] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset + 235f, doorhole_thickness), Vector3.Down, new Vector2(0.88f, 0.077f));
			tempDoorFrameVertices[34] = new VertexPositionNormalTexture(new Vector3(doorhole_left, floorOffset + 235f, 0 + 6f), Vector3.Down, new Vector2(0.12f, 0));
			tempDoorFrameVertices[35] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset + 235f, 0 + 6f), Vector3.Down, new Vector2(0.88f, 0));

			// Front of the top-right corner block, from X 100 to 120 and height 235 to 255.
			tempDoorFrameVertices[36] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset + 235f, 0 + 6f), doorWallVector, new Vector2(0.88f, 0.09f));
			tempDoorFrameVertices[37] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset + 235f + 20f, 0 + 6f), doorWallVector, new Vector2(0.88f, 0));
			tempDoorFrameVertices[38] = new VertexPositionNormalTexture(new Vector3(doorhole_right + 20f, floorOffset + 235f, 0 + 6f), doorWallVector, new Vector2(1, 0.09f));
			tempDoorFrameVertices[39] = new VertexPositionNormalTexture(new Vector3(doorhole_right + 20f, floorOffset + 235f, 0 + 6f), doorWallVector, new Vector2(1, 0.09f));
			tempDoorFrameVertices[40] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset + 235f + 20f, 0 + 6f), doorWallVector, new Vector2(0.88f, 0));
			tempDoorFrameVertices[41] = new VertexPositionNormalTexture(new Vector3(doorhole_right + 20f, floorOffset + 235f + 20f, 0 + 6f), doorWallVector, new Vector2(1, 0));

			// Inner side of the right jamb at X 100, facing frameVector1, which points into the
			// opening.
			tempDoorFrameVertices[42] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset, doorhole_thickness), frameVector1, new Vector2(0.88f, 1));
			tempDoorFrameVertices[43] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset + 235f, doorhole_thickness), frameVector1, new Vector2(0.88f, 0.09f));
			tempDoorFrameVertices[44] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset, 0 + 6f), frameVector1, new Vector2(1, 1));
			tempDoorFrameVertices[45] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset, 0 + 6f), frameVector1, new Vector2(1, 1));
			tempDoorFrameVertices[46] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset + 235f, doorhole_thickness), frameVector1, new Vector2(0.88f, 0.09f));
			tempDoorFrameVertices[47] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset + 235f, 0 + 6f), frameVector1, new Vector2(1, 0.09f));

			// Front of the right jamb, from X 100 to 120, rising to the top of the opening.
			tempDoorFrameVertices[48] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset, 0 + 6f), doorWallVector, new Vector2(0.88f, 1));
			tempDoorFrameVertices[49] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset + 235f, 0 + 6f), doorWallVector, new Vector2(0.88f, 0.09f));
			tempDoorFrameVertices[50] = new VertexPositionNormalTexture(new Vector3(doorhole_right + 20f, floorOffset, 0 + 6f), doorWallVector, new Vector2(1, 1));
			tempDoorFrameVertices[51] = new VertexPositionNormalTexture(new Vector3(doorhole_right + 20f, floorOffset, 0 + 6f), doorWallVector, new Vector2(1, 1));
			tempDoorFrameVertices[52] = new VertexPositionNormalTexture(new Vector3(doorhole_right, floorOffset + 235f, 0 + 6f), doorWallVector, new Vector2(0.88f, 0.09f));
			tempDoorFrameVertices[53] = new VertexPositionNormalTexture(new Vector3(doorhole_right + 20f, floorOffset + 235f, 0 + 6f), doorWallVector, new Vector2(1, 0.09f));

			// Outer side of the right jamb at X 120, facing frameVector2, over the full frame
			// height.
			tempDoorFrameVertices[54] = new VertexPositionNormalTexture(new Vector3(doorhole_right + 20f, floorOffset, 0 + 6f), frameVector2, new Vector2(1, 1));
			tempDoorFrameVertices[55] = new VertexPositionNormalTexture(new Vector3(doorhole_right + 20f, floorOffset + 235f + 20f, 0 + 6f), frameVector2, new Vector2(1, 0));
			tempDoorFrameVertices[56] = new VertexPositionNormalTexture(new Vector3(doorhole_right + 20f, floorOffset, doorhole_thickness), frameVector2, new Vector2(0.88f, 1));
			tempDoorFrameVertices[57] = new VertexPositionNormalTexture(new Vector3(doorhole_right + 20f, floorOffset, doorhole_thickness), frameVector2, new Vector2(0.88f, 1));
			tempDoorFrameVertices[58] = new VertexPositionNormalTexture(new Vector3(doorhole_right + 20f, floorOffset + 235f + 20f, 0 + 6f), frameVector2, new Vector2(1, 0));
			tempDoorFrameVertices[59] = new VertexPositionNormalTexture(new Vector3(doorhole_right + 20f, floorOffset + 235f + 20f, doorhole_thickness), frameVector2, new Vector2(0.88f, 0));


			//reposition coordinates of the two primitives to match the position of the assigned wall
			Matrix doorTransform = new Matrix();
			// XNA multiplies row-vector matrices left to right, so each vertex is rotated about Y
			// first and translated second. Each rotation turns local +Z onto the doorWallVector
			// chosen above; for wall 1, -π/2 sends +Z to -X. The translation moves the local
			// origin to the midpoint of the chosen wall. door1Present marks which wall received
			// the door.
			switch (wallIndex)
			{
				case 0:
					door1Present[0] = true;
					// Wall 0 needs no rotation, because its local axes already match world axes.
					doorTransform = Matrix.CreateTranslation(new Vector3(centre.X, 0f, centre.Z - dimensions.Z / 2f));  //adjust door X position here
					break;
				case 1:
					door1Present[1] = true;
					doorTransform = Matrix.CreateRotationY(-MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(centre.X + dimensions.X / 2f, 0f, centre.Z));  //adjust door Z position here
					break;
				case 2:
					door1Present[2] = true;
					doorTransform = Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(new Vector3(centre.X, 0f, centre.Z + dimensions.Z / 2f));  //adjust door X position here
					break;
				case 3:
					door1Present[3] = true;
					doorTransform = Matrix.CreateRotationY(MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(centre.X - dimensions.X / 2f, 0f, centre.Z));  //adjust door Z position here
					break;
			}

			// Count() from LINQ returns the array length here. Positions are transformed in place,
			// in the same arrays that are stored per wall below.
			for (int i = 0; i < tempWallVertices.Count(); i++)
				tempWallVertices[i].Position = Vector3.Transform(tempWallVertices[i].Position, doorTransform);
			for (int i = 0; i < tempDoorFrameVertices.Count(); i++)
				tempDoorFrameVertices[i].Position = Vector3.Transform(tempDoorFrameVertices[i].Position, doorTransform);

			// The wall fields receive references to these arrays, so later changes through
			// tempWallVertices or tempDoorFrameVertices before the next call also show up through
			// these fields.
			switch (wallIndex) //needed for collision detection
			{
				case 0:
					northWallVertices = tempWallVertices;
					northDoorFrameVertices = tempDoorFrameVertices;
					break;
				case 1:
					eastWallVertices = tempWallVertices;
					eastDoorFrameVertices = tempDoorFrameVertices;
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
			// Called only after this room's door geometry is built and stored. It passes along the
			// wall index and this room's centre and dimensions.
			Game1.gameplay.house.createFrontDoor(wallIndex, centre, dimensions);

		}
	}
}
