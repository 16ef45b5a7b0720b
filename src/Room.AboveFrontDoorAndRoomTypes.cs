/*
 * Builds one wall's geometry with a central opening, merges the per-wall and door-frame vertex
 * arrays into single arrays, and assigns and decorates room types during house generation.
 * createAboveFrontDoor fills one of four per-wall arrays. tidy then joins them in north, east,
 * south, west order, so it can run only after all four are set. countDoors must run before
 * allocateRoomType, because the type rules branch on this room's doorCount and on neighbours'
 * doorCount and type, read through Game1.gameplay.house.rooms and adjacentIndex. Allocation also
 * rewrites neighbours' types, so results depend on the order rooms are processed, and decorateRoom
 * then turns each type into decor models and index fields before roomDecorVertex.create runs.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace ScaryHouse
{
	public partial class Room
	{
		/// <summary>
		/// Builds an 18-vertex triangle list for one wall as three full-height strips: left end to
		/// doorLeft, doorLeft to doorRight, and doorRight to the right end. The byte parameter
		/// wallIndex (0 to 3) hides the field of the same name that decorateRoom sets. Any other
		/// value leaves the normal as Vector3.Zero and stores the vertices in no wall slot.
		/// </summary>
		public void createAboveFrontDoor(byte wallIndex)
		{
			// Normals are not passed through wallTransform later, so each wall's normal is picked
			// here to face into the room once the strip is placed; e.g. wall 1 sits on the +X side
			// and faces Vector3.Left.
			Vector3 normal = Vector3.Zero;
			Vector3 nextNormal = Vector3.Zero;
			Vector3 prevNormal = Vector3.Zero;
			switch (wallIndex)
			{
				case 0:
					normal = Vector3.Backward;
					nextNormal = Vector3.Left;
					prevNormal = Vector3.Right;
					break;
				case 1:
					normal = Vector3.Left;
					nextNormal = Vector3.Forward;
					prevNormal = Vector3.Backward;
					break;
				case 2:
					normal = Vector3.Forward;
					nextNormal = Vector3.Right;
					prevNormal = Vector3.Left;
					break;
				case 3:
					normal = Vector3.Right;
					nextNormal = Vector3.Backward;
					prevNormal = Vector3.Forward;
					break;
			}

			// Walls 0 and 2 run along X and walls 1 and 3 along Z, so the half length comes from
			// the matching room dimension.
			float halfDim;
			switch (wallIndex)
			{
				case 0: case 2:
					halfDim = dimensions.X / 2;
					break;
				default:
					halfDim = dimensions.Z / 2;
					break;
			}

			float inner = halfDim; // half the length of the wall
			// This local hides the room's floor field, which elsewhere holds the storey; here it
			// is the world Y of the room's bottom face.
			float floor = centre.Y - dimensions.Y * 0.5f;
			// The opening's edges are fixed at -100 and 100 about the wall's middle, whatever the
			// wall length.
			float outer = -100;
			float upper = 100; // the upper point of door, 200mm wide
			// After the transform this moves the face 2 units off the wall line toward the room's
			// interior.
			float inset = 2;
			
			// For a 600-wide wall inner is 300, so both segment lengths are 200; doorLeft and
			// doorRight widen the opening by 20 on each side to -120 and 120, leaving 180-unit
			// side strips, which is why 20 is taken off these lengths when computing u.
			float wallSegment1Length = Math.Abs(-inner - outer);
			float wallSegment2Length = Math.Abs(upper - inner);
			float doorLeft = outer - 20;
			float doorRight = upper + 20;

			// Six equals the triangles in the 18 vertices below, three per triangle; walls 0 to 3
			// use slots 2 to 5.
			surfacePrimitives[wallIndex + 2] = 6;
			float u = 0, v = 0;
			// u runs along the wall in units of room height while v is 1 at the floor and 0 at the
			// top; e.g. a 180-unit strip in a 300-high room ends at u 0.6.
			float uEnd = (wallSegment1Length-20) / dimensions.Y; // doubt we need to rotate texture here

			// Vertices are built in wall-local space along X with the face at z = inset, then
			// rotated and moved onto the chosen wall below.
			tempWallVertices = new VertexPositionNormalTexture[18];

			// Each strip is two triangles, bottom-left, top-left, bottom-right then bottom-right,
			// top-left, top-right; shared edge positions are duplicated rather than indexed.
			tempWallVertices[0] = new VertexPositionNormalTexture(new Vector3(-inner, floor, inset), normal, new Vector2(u, v + 1.0f));
			tempWallVertices[1] = new VertexPositionNormalTexture(new Vector3(-inner, centre.Y + dimensions.Y / 2, inset), normal, new Vector2(u, v + 0.0f));
			tempWallVertices[2] = new VertexPositionNormalTexture(new Vector3(doorLeft, floor, inset), normal, new Vector2(uEnd, v + 1.0f));
			tempWallVertices[3] = new VertexPositionNormalTexture(new Vector3(doorLeft, floor, inset), normal, new Vector2(uEnd, v + 1.0f));
			tempWallVertices[4] = new VertexPositionNormalTexture(new Vector3(-inner, centre.Y + dimensions.Y / 2, inset), normal, new Vector2(u, v + 0.0f));
			tempWallVertices[5] = new VertexPositionNormalTexture(new Vector3(doorLeft, centre.Y + dimensions.Y / 2, inset), normal, new Vector2(uEnd, v + 0.0f));
			// Starting the next strip at the previous end reduced mod 1 keeps the pattern
			// continuous across the seam; in the 300-high example the middle strip runs u 0.6 to
			// 1.4 and the right strip 0.4 to 1.0.
			u = uEnd % 1.0f;
			// The middle segment spans from doorLeft to doorRight, 240 units, so its u width is
			// 240 over the room height, keeping texels square when the height maps to v 0..1.
			uEnd = u + 240 / dimensions.Y;

			tempWallVertices[6] = new VertexPositionNormalTexture(new Vector3(doorLeft, floor, inset), normal, new Vector2(u, v + 1.00f));
			tempWallVertices[7] = new VertexPositionNormalTexture(new Vector3(doorLeft, centre.Y + dimensions.Y / 2f, inset), normal, new Vector2(u, v + 0.0f));
			tempWallVertices[8] = new VertexPositionNormalTexture(new Vector3(doorRight, floor, inset), normal, new Vector2(uEnd, v + 1.0f));
			tempWallVertices[9] = new VertexPositionNormalTexture(new Vector3(doorRight, floor, inset), normal, new Vector2(uEnd, v + 1.0f));
			tempWallVertices[10] = new VertexPositionNormalTexture(new Vector3(doorLeft, centre.Y + dimensions.Y / 2, inset), normal, new Vector2(u, v + 0.0f));
			tempWallVertices[11] = new VertexPositionNormalTexture(new Vector3(doorRight, centre.Y + dimensions.Y / 2, inset), normal, new Vector2(uEnd, v + 0.0f));
			u = uEnd % 1.0f;
			uEnd = u + (wallSegment2Length - 20) / dimensions.Y;
			
			tempWallVertices[12] = new VertexPositionNormalTexture(new Vector3(doorRight, floor, inset), normal, new Vector2(u, v + 1.0f));
			tempWallVertices[13] = new VertexPositionNormalTexture(new Vector3(doorRight, centre.Y + dimensions.Y / 2, inset), normal, new Vector2(u, v + 0.0f));
			tempWallVertices[14] = new VertexPositionNormalTexture(new Vector3(inner, floor, inset), normal, new Vector2(uEnd, v + 1.0f));
			tempWallVertices[15] = new VertexPositionNormalTexture(new Vector3(inner, floor, inset), normal, new Vector2(uEnd, v + 1.0f));
			tempWallVertices[16] = new VertexPositionNormalTexture(new Vector3(doorRight, centre.Y + dimensions.Y / 2, inset), normal, new Vector2(u, v + 0.0f));
			tempWallVertices[17] = new VertexPositionNormalTexture(new Vector3(inner, centre.Y + dimensions.Y / 2, inset), normal, new Vector2(uEnd, v + 0.0f));

			// Y translation is zero because vertex heights are already absolute. XNA multiplies
			// row vectors, so the rotation applies before the translation: the strip turns about
			// its own centre, then moves to the wall's midpoint. For wall 1 the quarter turn sends
			// the local inset of +2 in Z to -2 in X, into the room from the +X edge.
			Matrix wallTransform = new Matrix();
			switch (wallIndex)
			{
				case 0:
					wallTransform = Matrix.CreateTranslation(new Vector3(centre.X, 0, centre.Z - dimensions.Z/2));
					break;
				case 1:
					wallTransform = Matrix.CreateRotationY(-MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(centre.X + dimensions.X / 2, 0, centre.Z));
					break;
				case 2:
					wallTransform = Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(new Vector3(centre.X, 0, centre.Z + dimensions.Z / 2));
					break;
				case 3:
					wallTransform = Matrix.CreateRotationY(MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(centre.X - dimensions.X / 2, 0, centre.Z));
					break;
			}

			// Count() is the LINQ extension on the array and gives its length of 18.
			for (int i = 0; i < tempWallVertices.Count(); i++)
			{
				tempWallVertices[i].Position = Vector3.Transform(tempWallVertices[i].Position, wallTransform);
			}

			// Each call allocated a fresh array, so every wall keeps its own; tempWallVertices is
			// simply reassigned on the next call.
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
		}

		/// <summary>
		/// Concatenates the wall arrays into wallVertices, then the door-frame arrays the same way
		/// into doorFrameVertices. Wall arrays are read without null checks, so all four must be
		/// set first. Door-frame arrays may be null and count as empty, so a room with no frames
		/// gets a zero-length doorFrameVertices.
		/// </summary>
		public void tidy()
		{
			wallVertices = new VertexPositionNormalTexture[northWallVertices.Length + eastWallVertices.Length + southWallVertices.Length + westWallVertices.Length];

			// Running totals map i to a source; with 18 vertices per wall, i 20 reads
			// eastWallVertices[2] and i 40 reads southWallVertices[4].
			for (int i = 0; i < wallVertices.Length; i++)
			{
				if (i < northWallVertices.Length)
				{
					wallVertices[i] = northWallVertices[i];
				}
				else if (i < northWallVertices.Length + eastWallVertices.Length)
				{
					wallVertices[i] = eastWallVertices[i-northWallVertices.Length];
				} 
				else if (i < northWallVertices.Length + eastWallVertices.Length + southWallVertices.Length)
				{
					wallVertices[i] = southWallVertices[i-(northWallVertices.Length+eastWallVertices.Length)];
				}
				else
				{
					wallVertices[i] = westWallVertices[i - (northWallVertices.Length + eastWallVertices.Length + southWallVertices.Length)];
				}
			}

			int northEntrance, eastEntrance, southEntrance, westEntrance;
			northEntrance = northDoorFrameVertices==null ? 0 : northDoorFrameVertices.Length;
			eastEntrance = eastDoorFrameVertices == null ? 0 : eastDoorFrameVertices.Length;
			southEntrance = southDoorFrameVertices == null ? 0 : southDoorFrameVertices.Length;
			westEntrance = westDoorFrameVertices == null ? 0 : westDoorFrameVertices.Length;

			doorFrameVertices = new VertexPositionNormalTexture[northEntrance + eastEntrance + southEntrance + westEntrance];
			
			for (int i = 0; i < doorFrameVertices.Length; i++)
			{
				if (i < northEntrance)
				{
					doorFrameVertices[i] = northDoorFrameVertices[i];
				}
				else if (i < northEntrance + eastEntrance)
				{
					doorFrameVertices[i] = eastDoorFrameVertices[i - northEntrance];
				}
				else if (i < northEntrance + eastEntrance + southEntrance)
				{
					doorFrameVertices[i] = southDoorFrameVertices[i - (northEntrance + eastEntrance)];
				}
				else
				{
					doorFrameVertices[i] = westDoorFrameVertices[i - (northEntrance + eastEntrance + southEntrance)];
				}
			}
		}

		/// <summary>
		/// Recounts from zero on each call; the type rules read this value both for this room and
		/// for its neighbours.
		/// </summary>
		public void countDoors()
		{
			doorCount = 0;
			for (int i = 0; i < door1Present.Length; i++)
			{
				if (door1Present[i]) doorCount++;
			}

		}

		/// <summary>
		/// Only unassigned rooms are typed, so a type set earlier, including one a neighbour wrote
		/// into this room, is kept. Storeys other than 0 and 1 stay unassigned, which decorateRoom
		/// later turns into general.
		/// </summary>
		public void allocateRoomType()
		{
			if (type == Type.unassigned)
			{
				switch (floor)
				{
					case 0:
						allocateGroundFloorRoomType();
						break;
					case 1:
						allocateFirstFloorRoomType();
						break;
				}
			}
		}

		/// <summary>
		/// Starts as hallWay, so door counts outside 1 to 4, and fallbacks that set nothing, end as
		/// a hallway.
		/// </summary>
		private void allocateGroundFloorRoomType()
		{
			type = Type.hallWay;
			switch (doorCount)
			{
				case 1:
					// A one-door room becomes a toilet only if both X and Z are small; if either
					// is over the limit, it becomes a store room.
					if (dimensions.X <= Constants.maxWCDimensions && dimensions.Z <= Constants.maxWCDimensions)
					{
						type = Type.downStairsToilet;
					}
					else
					{
						type = Type.storeRoom;
					}
					break;
				case 2:
					allocateGroundFloorUniqueRoomType();
					break;
				case 3:
					// Same rule as allocateLivingRoomOfficeOrHallway(true): a large room becomes a
					// living room unless a neighbour through an active door already is one. In
					// that case it becomes an office, or a hallway if some neighbour is already an
					// office.
					if (dimensions.X >= Constants.minLivingRoomDimensions && dimensions.Z >= Constants.minLivingRoomDimensions)
					{
						type = Type.livingRoom;
						for (int i = 0; i < doors.Length; i++)
						{
							if (doors[i].active && Game1.gameplay.house.rooms[adjacentIndex[i]].type == Type.livingRoom)
							{
								type = Type.office;
								for (int j = 0; j < doors.Length; j++)
								{
									if (doors[j].active && Game1.gameplay.house.rooms[adjacentIndex[j]].type == Type.office)
									{
										type = Type.hallWay;
										break;
									}
								}
								break;
							}
						}
					}
					else if (dimensions.X >= Constants.minOfficeDimensions && dimensions.Z >= Constants.minOfficeDimensions)
					{
						type = Type.office;
						for (int i = 0; i < doors.Length; i++)
						{
							if (doors[i].active && Game1.gameplay.house.rooms[adjacentIndex[i]].type == Type.office)
							{
								type = Type.hallWay;
								break;
							}
						}
					}
					else
					{
						type = Type.hallWay;
					}
					break;
				case 4:
					type = Type.hallWay;
					break;
			}

		}

		/// <summary>
		/// Tries the unique room at groundFloorUniqueRoomIndex in groundFloorUniqueRoomOrder, where
		/// 0 is kitchen and 1 dining room. A slot already marked taken is skipped by advancing and
		/// recursing. If the order is exhausted or the room is too small, it falls back to living
		/// room, office or the hallWay default, without advancing, so the next two-door room
		/// retries the same slot.
		/// </summary>
		private void allocateGroundFloorUniqueRoomType()
		{
			if (groundFloorUniqueRoomIndex < groundFloorUniqueRoomOrder.Length)
			{
				if (!groundFloorUniqueRooms[groundFloorUniqueRoomIndex])
				{
					switch (groundFloorUniqueRoomOrder[groundFloorUniqueRoomIndex])
					{
						case 0: // Kitchen
							// The kitchen needs both X and Z at the minimum, while the dining-room
							// tests in this method need only one of them.
							if (dimensions.X >= Constants.minKitchenDimensions && dimensions.Z >= Constants.minKitchenDimensions)
							{
								groundFloorUniqueRooms[groundFloorUniqueRoomIndex] = true;
								groundFloorUniqueRoomIndex++;
								type = Type.kitchen;
								// Locates the dining-room slot so a neighbour can claim it; if no
								// 1 is in the order, index1 stays 0.
								int index1 = 0;
								for (int i = 0; i < groundFloorUniqueRoomOrder.Length; i++)
								{
									if (groundFloorUniqueRoomOrder[i] == 1)
									{
										index1 = i;
										break;
									}
								}

								// Rewrites neighbours through active doors whatever their current
								// type. One-door neighbours become store rooms. Others, except the
								// main hall, claim the dining room if it is still free and large
								// enough, or else become store rooms. Once the slot is marked
								// here, the recursion above skips it when its turn comes.
								for (int i = 0; i < doors.Count(); i++)
								{
									if (doors[i].active)
									{
										if (Game1.gameplay.house.rooms[adjacentIndex[i]].doorCount == 1)
										{
											Game1.gameplay.house.rooms[adjacentIndex[i]].type = Type.storeRoom;
										}
										else if (Game1.gameplay.house.rooms[adjacentIndex[i]].type != Type.mainHallGF)
										{
											if (!groundFloorUniqueRooms[index1] && (Game1.gameplay.house.rooms[adjacentIndex[i]].dimensions.X >= Constants.minDiningDimensions || Game1.gameplay.house.rooms[adjacentIndex[i]].dimensions.Z >= Constants.minDiningDimensions))
											{
												Game1.gameplay.house.rooms[adjacentIndex[i]].type = Type.diningRoom;
												groundFloorUniqueRooms[index1] = true;
											}
											else
											{
												Game1.gameplay.house.rooms[adjacentIndex[i]].type = Type.storeRoom;
											}
										}
									}
								}
							}
							else
							{
								allocateLivingRoomOfficeOrHallway();
							}
							break;
						case 1: // Dining room
							// Either dimension reaching the minimum is enough for a dining room.
							if (dimensions.X >= Constants.minDiningDimensions || dimensions.Z >= Constants.minDiningDimensions)
							{
								groundFloorUniqueRooms[groundFloorUniqueRoomIndex] = true;
								groundFloorUniqueRoomIndex++;
								type = Type.diningRoom;
							}
							else
							{
								allocateLivingRoomOfficeOrHallway();
							}
							break;
					}
				}
				else
				{
					groundFloorUniqueRoomIndex++;
					allocateGroundFloorUniqueRoomType();
				}
			}
			else
			{
				allocateLivingRoomOfficeOrHallway();
			}
		}

		/// <summary>
		/// With smallIsHallway false, a room below office size keeps its current type; the
		/// ground-floor callers rely on the hallWay default set beforehand. Checks use types
		/// neighbours already hold, so a large room beside a living room and an office ends as a
		/// hallway.
		/// </summary>
		private void allocateLivingRoomOfficeOrHallway(bool smallIsHallway = false)
		{
			if (dimensions.X >= Constants.minLivingRoomDimensions && dimensions.Z >= Constants.minLivingRoomDimensions)
			{
				type = Type.livingRoom;
				for (int i = 0; i < doors.Length; i++)
				{
					if (doors[i].active && Game1.gameplay.house.rooms[adjacentIndex[i]].type == Type.livingRoom)
					{
						type = Type.office;
						for (int j = 0; j < doors.Length; j++)
						{
							if (doors[j].active && Game1.gameplay.house.rooms[adjacentIndex[j]].type == Type.office)
							{
								type = Type.hallWay;
								break;
							}
						}
						break;
					}
				}
			}
			else if (dimensions.X >= Constants.minOfficeDimensions && dimensions.Z >= Constants.minOfficeDimensions)
			{
				type = Type.office;
				for (int i = 0; i < doors.Length; i++)
				{
					if (doors[i].active && Game1.gameplay.house.rooms[adjacentIndex[i]].type == Type.office)
					{
						type = Type.hallWay;
						break;
					}
				}
			}
			else if (smallIsHallway)
			{
				type = Type.hallWay;
			}
		}
		
		/// <summary>
		/// No default is set here, so door counts outside 1 to 4 leave the room unassigned.
		/// </summary>
		private void allocateFirstFloorRoomType()
		{
			switch (doorCount)
			{
				case 1:
					type = Type.bedroom;
					break;
				case 2:
					// Walls are tried from 0 to 3. The first present door into a one-door room
					// makes this a bedroom and that room a dressing room or bathroom with even
					// odds, as Next(0, 2) returns 0 or 1. Otherwise a room too small for an office
					// becomes a hallway.
					if (door1Present[0] && Game1.gameplay.house.rooms[adjacentIndex[0]].doorCount == 1)
					{
						type = Type.bedroom;
						Game1.gameplay.house.rooms[adjacentIndex[0]].type = Game1.random.Next(0, 2) == 0 ? Type.dressingroom : Type.bathroom;
					}
					else if (door1Present[1] && Game1.gameplay.house.rooms[adjacentIndex[1]].doorCount == 1)
					{
						type = Type.bedroom;
						Game1.gameplay.house.rooms[adjacentIndex[1]].type = Game1.random.Next(0, 2) == 0 ? Type.dressingroom : Type.bathroom;
					}
					else if (door1Present[2] && Game1.gameplay.house.rooms[adjacentIndex[2]].doorCount == 1)
					{
						type = Type.bedroom;
						Game1.gameplay.house.rooms[adjacentIndex[2]].type = Game1.random.Next(0, 2) == 0 ? Type.dressingroom : Type.bathroom;
					}
					else if (door1Present[3] && Game1.gameplay.house.rooms[adjacentIndex[3]].doorCount == 1)
					{
						type = Type.bedroom;
						Game1.gameplay.house.rooms[adjacentIndex[3]].type = Game1.random.Next(0, 2) == 0 ? Type.dressingroom : Type.bathroom;
					}
					else
					{
						allocateLivingRoomOfficeOrHallway(true);
					}
					
					break;
				case 3:
					if (door1Present[0] && Game1.gameplay.house.rooms[adjacentIndex[0]].doorCount == 1)
					{
						type = Type.bedroom;
						// The first one-door neighbour gets a dressing room on 0; a second one at
						// a later wall gets the opposite test, so the two differ, e.g. 0 gives a
						// dressing room then a bathroom. At most two neighbours change.
						int ensuiteIndex = Game1.random.Next(0, 2);
						Game1.gameplay.house.rooms[adjacentIndex[0]].type = ensuiteIndex == 0 ? Type.dressingroom : Type.bathroom;
						if (door1Present[1] && Game1.gameplay.house.rooms[adjacentIndex[1]].doorCount == 1)
						{
							Game1.gameplay.house.rooms[adjacentIndex[1]].type = ensuiteIndex == 1 ? Type.dressingroom : Type.bathroom;
						}
						else if (door1Present[2] && Game1.gameplay.house.rooms[adjacentIndex[2]].doorCount == 1)
						{
							Game1.gameplay.house.rooms[adjacentIndex[2]].type = ensuiteIndex == 1 ? Type.dressingroom : Type.bathroom;
						}
						else if (door1Present[3] && Game1.gameplay.house.rooms[adjacentIndex[3]].doorCount == 1)
						{
							Game1.gameplay.house.rooms[adjacentIndex[3]].type = ensuiteIndex == 1 ? Type.dressingroom : Type.bathroom;
						}
					}
					else if (door1Present[1] && Game1.gameplay.house.rooms[adjacentIndex[1]].doorCount == 1)
					{
						type = Type.bedroom;
						int ensuiteIndex = Game1.random.Next(0, 2);
						Game1.gameplay.house.rooms[adjacentIndex[1]].type = ensuiteIndex == 0 ? Type.dressingroom : Type.bathroom;
						if (door1Present[2] && Game1.gameplay.house.rooms[adjacentIndex[2]].doorCount == 1)
						{
							Game1.gameplay.house.rooms[adjacentIndex[2]].type = ensuiteIndex == 1 ? Type.dressingroom : Type.bathroom;
						}
						else if (door1Present[3] && Game1.gameplay.house.rooms[adjacentIndex[3]].doorCount == 1)
						{
							Game1.gameplay.house.rooms[adjacentIndex[3]].type = ensuiteIndex == 1 ? Type.dressingroom : Type.bathroom;
						}
					}
					else if (door1Present[2] && Game1.gameplay.house.rooms[adjacentIndex[2]].doorCount == 1)
					{
						type = Type.bedroom;
						int ensuiteIndex = Game1.random.Next(0, 2);
						Game1.gameplay.house.rooms[adjacentIndex[2]].type = ensuiteIndex == 0 ? Type.dressingroom : Type.bathroom;
						if (door1Present[3] && Game1.gameplay.house.rooms[adjacentIndex[3]].doorCount == 1)
						{
							Game1.gameplay.house.rooms[adjacentIndex[3]].type = ensuiteIndex == 1 ? Type.dressingroom : Type.bathroom;
						}
					}
					else if (door1Present[3] && Game1.gameplay.house.rooms[adjacentIndex[3]].doorCount == 1)
					{
						type = Type.bedroom;
						Game1.gameplay.house.rooms[adjacentIndex[3]].type = Game1.random.Next(0, 2) == 0 ? Type.dressingroom : Type.bathroom;
					}
					else
					{
						allocateLivingRoomOfficeOrHallway(true);
					}
					break;
				case 4:
					type = Type.hallWay;
					break;
			}
		}

		/// <summary>
		/// Clears earlier decor, lets the type's builder add models, sets wallIndex and floorIndex,
		/// then passes the room to roomDecorVertex.create. Next(1, 3) yields 1 or 2. Unassigned
		/// becomes general; general adds no decor and leaves both indexes as they were.
		/// </summary>
		public void decorateRoom() // I will now create decorations here
		{
			roomDecorModel.Clear();

			switch (type)
			{
				case Type.unassigned:
					{
						type = Type.general;
						break;
					}
				case Type.mainHallGF:
					{
						createMainHallGroundFloor();
						wallIndex = 1;
						floorIndex = 3;
						break;
					}
				case Type.mainHall1F:
					{
						createMainHallFirstFloor();
						wallIndex = 2;
						floorIndex = 2;
						break;
					}
				case Type.general:
					{
						break;
					}
				case Type.bedroom:
					{
						createBaseBedroom();
						floorIndex = 2;
						wallIndex = (byte)Game1.random.Next(1, 3);
						break;
					}
				case Type.bathroom:
					{
						createBaseBathroom();
						floorIndex = 1;
						wallIndex = (byte)Game1.random.Next(1, 3);
						break;
					}
				case Type.dressingroom:
					{
						createDressingRoom();
						floorIndex = 2;
						wallIndex = (byte)Game1.random.Next(1, 3);
						break;
					}
				case Type.office:
					{
						createOffice();
						floorIndex = 2;
						wallIndex = (byte)Game1.random.Next(1, 3);
						break;
					}
				case Type.hallWay:
					{
						decorateHallway();
						floorIndex = 2;
						wallIndex = (byte)Game1.random.Next(1, 3);
						break;
					}
				case Type.livingRoom:
					{
						createLivingRoom();
						floorIndex = 2;
						wallIndex = (byte)Game1.random.Next(1, 3);
						break;
					}
				case Type.downStairsToilet:
					{
						createDownStairsToilet();
						floorIndex = 1;
						wallIndex = (byte)Game1.random.Next(1, 3);
						break;
					}
				case Type.storeRoom:
					{
						createStoreRoom();
						floorIndex = 0;
						wallIndex = 0;
						break;
					}
				case Type.kitchen:
					{
						createKitchen();
						wallIndex = 2;
						floorIndex = 3;
						break;
					}
				case Type.diningRoom:
					{
						createDiningRoom();
						floorIndex = 2;
						wallIndex = (byte)Game1.random.Next(1, 3);
						break;
					}
			}

			roomDecorVertex.create(this);

		}

		/// <summary>
		/// Both helpers tag the new model with the room's storey field, floor.
		/// </summary>
		public void addDecorModel(RoomDecorModel.Type type, Vector3 position, float rotationY)
		{
			roomDecorModel.Add(new RoomDecorModel(type, position, rotationY, floor));
		}

		public void addGenericDecorModel(Vector3 position, Vector3 dimensions, float rotationY)
		{
			roomDecorModel.Add(new RoomDecorModel(position, dimensions, rotationY, floor));
		}

		/// <summary>
		/// Walks the walls in shuffled order and places an item at the midpoint of each wall
		/// without a door. misc counts placements, so the first such wall gets the toilet and the
		/// second the sink.
		/// </summary>
		private void createDownStairsToilet()
		{
			misc = 0;
			Game1.shuffleArray(ref wallOrderCheck);
			for (int i = 0; i < wallOrderCheck.Length; i++)
			{			
				switch (wallOrderCheck[i])
				{
					case 0:
						if (!door1Present[0])
						{
							// door1Present uses the same wall numbering as createAboveFrontDoor:
							// wall 0 lies at the low-Z edge.
							Vector3 position = new Vector3(centre.X, centre.Y, centre.Z - dimensions.Z * 0.5f);
							placeToiletItem(position, MathHelper.Pi);
						}
						break;
					case 1:
						if (!door1Present[1])
						{
							Vector3 position = new Vector3(centre.X + dimensions.X * 0.5f, centre.Y, centre.Z);
							placeToiletItem(position, MathHelper.PiOver2);
						}
						break;
					case 2:
						if (!door1Present[2])
						{
							Vector3 position = new Vector3(centre.X, centre.Y, centre.Z + dimensions.Z * 0.5f);
							placeToiletItem(position, 0);
						}
						break;
					case 3:
						if (!door1Present[3])
						{
							Vector3 position = new Vector3(centre.X - dimensions.X * 0.5f, centre.Y, centre.Z);
							placeToiletItem(position, -MathHelper.PiOver2);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Values of misc past 1 add nothing but still increment it, so walls after the second stay
		/// bare.
		/// </summary>
		private void placeToiletItem(Vector3 position, float rotation)
		{
			switch (misc)
			{
				case 0:
					roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.toilet, position, rotation, floor));
					break;
				case 1:
					roomDecorModel.Add(new RoomDecorModel(RoomDecorModel.Type.bathSink, position, rotation, floor));
					break;
			}
			misc++;
		}

		private void createStoreRoom()
		{
			
		}

		private void createBaseBedroom()
		{
			addBedWithBedsideCabinets();
			addWardrobes();
		}

	}
}
