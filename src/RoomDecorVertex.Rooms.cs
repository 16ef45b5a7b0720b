/*
 * Lays out furniture for three room kinds (living room, store room and kitchen), both as vertex
 * geometry through the add* builders and as records stored on the Room through addDecorModel or
 * addGenericDecorModel. Each room method chooses walls from the room's inactive doors (and, for
 * the living room, the outsideWall flags). getPosition and getRotation turn a wall index into a
 * midpoint and a yaw. Each piece is placed by composing a local offset, then that yaw, then the
 * wall or room translation. Every random choice comes from the shared Game1.random, so the order
 * of calls decides which layout a given random sequence produces.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using System.Linq;

namespace ScaryHouse
{
    public partial class RoomDecorVertex
    {
        /// <summary>
        /// Chooses one feature wall for a console table or fireplace, puts a bookshelf or shelf
        /// unit facing each of the other three walls, and puts a coffee table in the middle.
        /// </summary>
        void livingRoom(Room room)
        {
            // The first choice is the lowest-indexed wall that has no active door and is not an
            // outside wall. For example, with door flags active, inactive, inactive, inactive and
            // outsideWall true only for wall 1, featureWall becomes 2.
            int featureWall = -1;
            for (int i = 0; i < room.doors.Length; i++)
            {
                if (!room.doors[i].active && !outsideWall[i])
                {
                    featureWall = i;
                    break;
                }
            }

            // If every wall is either a doorway or outside, this falls back to the first wall
            // without an active door. If all walls have active doors, it stays at 0.
            if (featureWall == -1)
            {
                featureWall = 0;
                for (int i = 0; i < room.doors.Length; i++)
                {
                    if (!room.doors[i].active)
                    {
                        featureWall = i;
                        break;
                    }
                }
            }

            Vector3 world_offset = Vector3.Zero;
            Vector3 world_translate = Vector3.Zero;
            float world_rotation = 0f;

            // Outside walls only ever get the console table, never the fireplace or the wall
            // decorations.
            if (outsideWall[featureWall])
            {
                // Local +Z points toward the wall, so the -45 on Z pulls the table back into the
                // room. The 37.5 raises its centre off the floor line.
                world_offset = new Vector3(0f, 37.5f, -45f);
                world_translate = getPosition(room, featureWall);
                // 150 below the room centre height is the floor level that every piece in this
                // file is built on.
                world_translate.Y -= 150f;
                world_rotation = getRotation(featureWall);

                // Matrices apply left to right, so the offset is expressed in the wall's own frame
                // before the yaw and the move to the wall midpoint.
                addConsoleTable(Matrix.CreateTranslation(world_offset) * Matrix.CreateRotationY(world_rotation) * Matrix.CreateTranslation(world_translate), 1.5f);
                // The record stores the wall midpoint at floor level and the yaw, not the offset
                // table position.
                room.addDecorModel(RoomDecorModel.Type.consoleTable, world_translate, world_rotation);
            }
            else
            {
                // Next(0, 2) returns 0 or 1, so a console table and a fireplace are equally likely
                // on inside walls.
                switch (Game1.random.Next(0, 2))
                {
                    case 0:
                        {
                            world_offset = new Vector3(0f, 37.5f, -45f);
                            world_translate = getPosition(room, featureWall);
                            world_translate.Y -= 150f;
                            world_rotation = getRotation(featureWall);

                            addConsoleTable(Matrix.CreateTranslation(world_offset) * Matrix.CreateRotationY(world_rotation) * Matrix.CreateTranslation(world_translate), 1.5f);
                            room.addDecorModel(RoomDecorModel.Type.consoleTable, world_translate, world_rotation);

                            // Turning by Pi makes local +Z point away from the wall into the room,
                            // so the positive Z offsets below sit in front of the wall surface.
                            world_rotation -= MathHelper.Pi;

                            // Next(0, 1) always returns 0, so this frame and the lights below are
                            // added every time the console table is chosen.
                            if (Game1.random.Next(0, 1) == 0)
                            {
                                world_offset = new Vector3(0f, 200f, 5f);
                                // The frame's width and height are each drawn from 50 to 99.
                                addFrame(new Vector3(Game1.random.Next(50, 100), Game1.random.Next(50, 100), 0f), 5, Matrix.CreateTranslation(world_offset) * Matrix.CreateRotationY(world_rotation) * Matrix.CreateTranslation(world_translate));
                            }

                            if (Game1.random.Next(0, 1) == 0)
                            {
                                world_offset = new Vector3(-100f, 200f, 22.5f);
                                // The two lights mirror each other at X = -100 and X = +100 in the
                                // wall's frame, 200 up, one on each side of the frame.
                                addWallLight(Matrix.CreateTranslation(world_offset) * Matrix.CreateRotationY(world_rotation) * Matrix.CreateTranslation(world_translate), 2);

                                world_offset.X = 100f;
                                addWallLight(Matrix.CreateTranslation(world_offset) * Matrix.CreateRotationY(world_rotation) * Matrix.CreateTranslation(world_translate), 2);
                            }

                            break;
                        }
                    case 1:
                        {
                            world_translate = getPosition(room, featureWall);
                            world_rotation = getRotation(featureWall);

                            // The fireplace is placed at the wall midpoint at centre height with
                            // no offset or floor drop, and the record uses that same point.
                            addFirePlace(Matrix.CreateRotationY(world_rotation) * Matrix.CreateTranslation(world_translate), 1);
                            room.addDecorModel(RoomDecorModel.Type.fireplace, world_translate, world_rotation);

                            world_rotation -= MathHelper.Pi;

                            // Here the frame and the pair of lights each have an independent 50%
                            // chance. The lights sit lower and wider, at ±150, than in the
                            // console-table case.
                            if (Game1.random.Next(0, 2) == 0)
                            {
                                world_offset = new Vector3(0f, 62.5f, 45f);
                                addFrame(new Vector3(Game1.random.Next(50, 100), Game1.random.Next(50, 100), 0f), 5, Matrix.CreateTranslation(world_offset) * Matrix.CreateRotationY(world_rotation) * Matrix.CreateTranslation(world_translate));
                            }

                            if (Game1.random.Next(0, 2) == 0)
                            {
                                world_offset = new Vector3(-150f, 25f, 22.5f);
                                addWallLight(Matrix.CreateTranslation(world_offset) * Matrix.CreateRotationY(world_rotation) * Matrix.CreateTranslation(world_translate), 2);

                                world_offset.X = 150f;
                                addWallLight(Matrix.CreateTranslation(world_offset) * Matrix.CreateRotationY(world_rotation) * Matrix.CreateTranslation(world_translate), 2);
                            }

                            break;
                        }
                }
            }
            // This loop always covers four walls, whatever length room.doors has. Walls with
            // active doors also get a bookshelf; only the feature wall is skipped.
            for (int i = 0; i < 4; i++)
            {
                if (i != featureWall)
                {
                    world_rotation = getRotation(i);

                    // Each bookshelf is placed 200 units from the room centre toward wall i, not
                    // at the wall itself; rotation 0 moves it along +Z, toward wall 2. bookCase1
                    // is chosen one time in three, and shelfUnit otherwise.
                    room.addDecorModel(Game1.random.Next(0, 3) == 0 ? RoomDecorModel.Type.bookCase1 : RoomDecorModel.Type.shelfUnit, Vector3.Transform(Vector3.Zero, Matrix.CreateTranslation(0f, 0f, 200f) * Matrix.CreateRotationY(world_rotation) * Matrix.CreateTranslation(room.centre)), world_rotation);
                }
            }
            // The coffee table geometry is dropped 150 to the floor, but its record keeps the
            // unlowered room centre with no rotation.
            addCoffeeTable(Matrix.CreateTranslation(0f, -150f, 0f) * Matrix.CreateTranslation(room.centre), 1);
            room.addDecorModel(RoomDecorModel.Type.coffeeTable, room.centre, 0);
        }

        /// <summary>
        /// Returns the midpoint of a wall at the room's centre height. Walls 0 and 2 lie at -Z and
        /// +Z, and walls 1 and 3 at +X and -X. Any other index is treated as wall 2.
        /// </summary>
        Vector3 getPosition(Room room, int wall)
        {
            switch (wall)
            {
                case 0:
                    return new Vector3(room.centre.X, room.centre.Y, room.centre.Z - room.dimensions.Z * 0.5f);
                case 1:
                    return new Vector3(room.centre.X + room.dimensions.X * 0.5f, room.centre.Y, room.centre.Z);
                case 2:
                    return new Vector3(room.centre.X, room.centre.Y, room.centre.Z + room.dimensions.Z * 0.5f);
                case 3:
                    return new Vector3(room.centre.X - room.dimensions.X * 0.5f, room.centre.Y, room.centre.Z);
                default:
                    return new Vector3(room.centre.X, room.centre.Y, room.centre.Z + room.dimensions.Z * 0.5f);
            }
        }
        /// <summary>
        /// Gives the yaw that turns local +Z toward the wall of the same index, matching
        /// getPosition. For example, wall 1's Pi/2 turns (0,0,1) into (1,0,0), toward +X. Any
        /// unknown index gets wall 2's yaw of 0.
        /// </summary>
        float getRotation(int wall)
        {
            switch (wall)
            {
                case 0:
                    return MathHelper.Pi;
                case 1:
                    return MathHelper.Pi * 0.5f;
                case 2:
                    return 0f;
                case 3:
                    return -MathHelper.Pi * 0.5f;
                default:
                    return 0f;
            }
        }

        //store room
        void storeRoom(Room room)
        {
            // Fills the room with a centred grid of storage shelf units, keeping a 150 margin from
            // each side when counting how many fit.
            float margin = 150f;
            float world_rotation = 0f;

            float unit_w = 0f;
            float unit_h = 0f;

            // Units are turned so that their 110 side lies along the room's longer axis; in square
            // rooms the else branch turns them by Pi/2.
            if (room.dimensions.X > room.dimensions.Z)
            {
                world_rotation = 0f;
                unit_w = 110f;
                unit_h = 250f;
            }
            else
            {
                world_rotation = MathHelper.Pi * 0.5f;
                unit_w = 250f;
                unit_h = 110f;
            }

            // The counts are truncated and forced to at least 1, so a room too small for one unit
            // still gets one. For example, X 800 gives (800 - 300) / 110 = 4.5, so 4, and Z 600
            // gives (600 - 300) / 250 = 1.2, so 1.
            int Anum = (int)((room.dimensions.X - margin * 2f) / unit_w); if (Anum <= 0) Anum = 1;
            int Bnum = (int)((room.dimensions.Z - margin * 2f) / unit_h); if (Bnum <= 0) Bnum = 1;

            Vector3 world_translate = new Vector3(0f, room.centre.Y - 150f, 0f);
            for (int a = 0; a < Anum; a++)
            {
                for (int b = 0; b < Bnum; b++)
                {
                    // Cells are centred on the room. With Anum 4 and unit_w 110, the X offsets
                    // from the centre are -165, -55, 55 and 165, before a jitter of -5 to 5.
                    world_translate.X = room.centre.X - Anum * 0.5f * unit_w + (a + 0.5f) * unit_w;
                    world_translate.X += Game1.random.Next(-5, 6);
                    world_translate.Z = room.centre.Z - Bnum * 0.5f * unit_h + (b + 0.5f) * unit_h;
                    world_translate.Z += Game1.random.Next(-5, 6);
                    // Next(-10, 11) / 100 adds a yaw wobble between -0.10 and 0.10 radians.
                    float angle_offset = Game1.random.Next(-10, 11) / 100f;
                    addStorageShelfUnit(Matrix.CreateRotationY(world_rotation + angle_offset) * Matrix.CreateTranslation(world_translate), 1);
                    // The record includes the position jitter but not the yaw wobble, so it stores
                    // the unjittered rotation.
                    room.addDecorModel(RoomDecorModel.Type.shelfUnit, world_translate, world_rotation);
                }
            }
        }

        //kitchen-unit stuff
        void addStorageShelfUnit(Matrix world, float scale)
        {
            // d_total is the size of one upright pole, 5 by 200 by 5 times scale. Its height also
            // sets how high the four shelves go.
            Vector3 d_total = (new Vector3(5f, 200f, 5f) * scale);
            // The four poles that follow stand at the corners of the shelf footprint, each turned
            // by a different quarter turn. In X they are inset by 0.4 of a pole width and in Z by
            // half a pole width. Each is centred at half its height, so it runs from the floor up
            // to 200.
            Vector3 d_shelf = Constants.shelfD * scale;
            //poles
            addInCompleteCube(d_total, true, true, false, false, false, false, true, Matrix.CreateRotationY(0f) * Matrix.CreateTranslation(new Vector3(-d_shelf.X * 0.5f + d_total.X * 0.4f, d_total.Y * 0.5f, d_shelf.Z * 0.5f - d_total.Z * 0.5f)) * world, new Vector2(256 * 0f, 256 * 3f + 1f), new Vector2(256 * 1f, 256 * 4f));
            addInCompleteCube(d_total, true, true, false, false, false, false, true, Matrix.CreateRotationY(MathHelper.Pi * 0.5f) * Matrix.CreateTranslation(new Vector3(d_shelf.X * 0.5f - d_total.X * 0.4f, d_total.Y * 0.5f, d_shelf.Z * 0.5f - d_total.Z * 0.5f)) * world, new Vector2(256 * 0f, 256 * 3f + 1f), new Vector2(256 * 1f, 256 * 4f));
            addInCompleteCube(d_total, true, true, false, false, false, false, true, Matrix.CreateRotationY(MathHelper.Pi * -0.5f) * Matrix.CreateTranslation(new Vector3(-d_shelf.X * 0.5f + d_total.X * 0.4f, d_total.Y * 0.5f, -d_shelf.Z * 0.5f + d_total.Z * 0.5f)) * world, new Vector2(256 * 0f, 256 * 3f + 1f), new Vector2(256 * 1f, 256 * 4f));
            addInCompleteCube(d_total, true, true, false, false, false, false, true, Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(new Vector3(d_shelf.X * 0.5f - d_total.X * 0.4f, d_total.Y * 0.5f, -d_shelf.Z * 0.5f + d_total.Z * 0.5f)) * world, new Vector2(256 * 0f, 256 * 3f + 1f), new Vector2(256 * 1f, 256 * 4f));
            //shelves
            addInCompleteCube(d_shelf, true, true, true, true, true, false, true, Matrix.CreateTranslation(new Vector3(0f, d_total.Y * 0.25f - d_shelf.Y * 0.5f, 0f)) * world, new Vector2(256 * 0f, 256 * 3f + 1f), new Vector2(256 * 1f, 256 * 4f));
            // Shelves sit at 1/4, 1/2, 3/4 and the full pole height. Each board is centred half
            // its thickness below that height, so its top surface is exactly where
            // decorateStorageShelf places items.
            decorateStorageShelf(Matrix.CreateTranslation(new Vector3(0f, d_total.Y * 0.25f, 0f)) * world, scale);
            addInCompleteCube(d_shelf, true, true, true, true, true, false, true, Matrix.CreateTranslation(new Vector3(0f, d_total.Y * 0.5f - d_shelf.Y * 0.5f, 0f)) * world, new Vector2(256 * 0f, 256 * 3f + 1f), new Vector2(256 * 1f, 256 * 4f));
            decorateStorageShelf(Matrix.CreateTranslation(new Vector3(0f, d_total.Y * 0.5f, 0f)) * world, scale);
            addInCompleteCube(d_shelf, true, true, true, true, true, false, true, Matrix.CreateTranslation(new Vector3(0f, d_total.Y * 0.75f - d_shelf.Y * 0.5f, 0f)) * world, new Vector2(256 * 0f, 256 * 3f + 1f), new Vector2(256 * 1f, 256 * 4f));
            decorateStorageShelf(Matrix.CreateTranslation(new Vector3(0f, d_total.Y * 0.75f, 0f)) * world, scale);
            addInCompleteCube(d_shelf, true, true, true, true, true, false, true, Matrix.CreateTranslation(new Vector3(0f, d_total.Y * 1f - d_shelf.Y * 0.5f, 0f)) * world, new Vector2(256 * 0f, 256 * 3f + 1f), new Vector2(256 * 1f, 256 * 4f));
            decorateStorageShelf(Matrix.CreateTranslation(new Vector3(0f, d_total.Y * 1f, 0f)) * world, scale);
        }
        /// <summary>
        /// Fills the shelf surface at the origin of world with one or two slots, each empty,
        /// holding a cardboard box, or holding a cluster of cans.
        /// </summary>
        void decorateStorageShelf(Matrix world, float scale)
        {
            float random_scale;
            float random_angle;
            Vector3 slotPos=  Vector3.Zero;
            int num;//number along centre
            float interval;//interval along centre

            // Next(1, 3) gives 1 or 2 slots, and the shelf's X extent is split evenly between
            // them.
            num = Game1.random.Next(1, 3);
            interval = Constants.shelfD.X / num;

            for(int a=0;a< num;a++)
            {
                // Slot centres start from the shelf's left edge. With 2 slots they fall at -0.25
                // and +0.25 of the shelf width.
                slotPos.X = -Constants.shelfD.X * 0.5f;
                slotPos.X += (a+0.5f) * interval;


                // Each slot picks one of three outcomes with equal odds; case 0 leaves it empty.
                switch (Game1.random.Next(0, 3))
                {
                    case 0:
                        break;
                    case 1:
                        random_scale = Game1.random.Next(10, 30);
                        // Next(-314, 315) / 100 gives a yaw from -3.14 to 3.14 in steps of 0.01.
                        random_angle = Game1.random.Next((int)(-MathHelper.Pi * 100f), (int)(MathHelper.Pi * 100f + 1)) / 100f;
                        // The box's height is also used for its lift: it is centred at half its
                        // height plus 0.1, so its bottom floats 0.1 above the shelf.
                        addCardboardBox(new Vector3(Game1.random.Next(10, 40), random_scale, Game1.random.Next(20, 40)), Matrix.CreateRotationY(random_angle) * Matrix.CreateTranslation(new Vector3(slotPos.X, random_scale * 0.5f + 0.1f, 0f)) * world, scale);
                        break;
                    case 2:
                        // 5.5 is half the can height of 11, so the can's centre is raised enough
                        // for it to stand on the shelf.
                        Vector3 canOffset = new Vector3(0f, 5.5f, 0f) * scale;
                        addCylinder(3.7f * scale, 3.7f * scale, 11f * scale, 16, false, true, false, Matrix.CreateTranslation(new Vector3(slotPos.X + canOffset.X, canOffset.Y, canOffset.Z)) * world, new Vector2(256 * 3f, 256 * 3.5f), new Vector2(256 * 3.25f, 256 * 4f), new Vector2(256 * 3.25f, 256 * 3.5f), new Vector2(256 * 3.5f, 256 * 4f));
                        // Around the centre can, 4 to 8 evenly spaced angles are tried, and each
                        // gets a can with a 50% chance.
                        int quantity = Game1.random.Next(4, 9);
                        for (int b = 0; b < quantity; b++)
                        {
                            if (Game1.random.Next(0, 2) > 0)
                            {
                                // Each extra can is pushed 8 to 16 out along local Z and then
                                // turned to angle b times 2Pi / quantity. With quantity 4 those
                                // angles are 0, Pi/2, Pi and 3Pi/2.
                                addCylinder(3.7f * scale, 3.7f * scale, 11f * scale, 16, false, true, false, Matrix.CreateTranslation(new Vector3(0f, 0f, Game1.random.Next(8, 17)) * scale) * Matrix.CreateRotationY(b * (MathHelper.Pi * 2f / quantity)) * Matrix.CreateTranslation(new Vector3(slotPos.X + canOffset.X, canOffset.Y, canOffset.Z)) * world, new Vector2(256 * 3f, 256 * 3.5f), new Vector2(256 * 3.25f, 256 * 4f), new Vector2(256 * 3.25f, 256 * 3.5f), new Vector2(256 * 3.5f, 256 * 4f));
                            }
                        }
                        break;
                }
            }

        }
        /// <summary>
        /// Builds a box of the given size times scale, then adds two top flaps as double-sided
        /// quads hinged on the top edges at +X and -X.
        /// </summary>
        void addCardboardBox(Vector3 dimensions, Matrix world, float scale)
        {
            addInCompleteCube(dimensions * scale, true, true, true, false, true, true, true, world, new Vector2(256 * 3f, 256 * 3f), new Vector2(256 * 3.5f, 256 * 3.5f));

            // Next(157, 314) / 100 gives 1.57 to 3.13 radians. A quad point (x, y) ends up at (x
            // cos a, x sin a, y), so a is the flap's lift from pointing outward. At the +X edge
            // this range runs from standing upright to almost folded flat over the top.
            float random_angle = Game1.random.Next(314 / 2, 314) / 100f;
            // The hinge translation uses the unscaled dimensions and scale is applied last, so the
            // flap stays on the edge of the box, which was built from dimensions * scale.
            Matrix flapWorld = Matrix.CreateRotationY(random_angle) * Matrix.CreateRotationX(MathHelper.Pi * 0.5f) * Matrix.CreateTranslation(dimensions.X * 0.5f, dimensions.Y * 0.5f, 0f) * Matrix.CreateScale(scale);

            // Each flap spans half the box width from its hinge and the full box depth, so two
            // closed flaps together would cover the top.
            addDoubleSidedQuad(new Vector3(0f, dimensions.Z * 0.5f, 0f), new Vector3(dimensions.X * 0.5f, dimensions.Z * 0.5f, 0f), new Vector3(0f, -dimensions.Z * 0.5f, 0f), new Vector3(dimensions.X * 0.5f, -dimensions.Z * 0.5f, 0f), flapWorld * world, new Vector2(256 * 3f, 256 * 3f), new Vector2(256 * 3.5f, 256 * 3.5f));

            // Next(0, 157) / 100 gives 0 to 1.56 radians. At the -X edge an angle of 0 points the
            // flap inward over the top, so this flap ranges from closed to about upright.
            random_angle = Game1.random.Next(0, 314 / 2) / 100f;
            flapWorld = Matrix.CreateRotationY(random_angle) * Matrix.CreateRotationX(MathHelper.Pi * 0.5f) * Matrix.CreateTranslation(-dimensions.X * 0.5f, dimensions.Y * 0.5f, 0f) * Matrix.CreateScale(scale);

            addDoubleSidedQuad(new Vector3(0f, dimensions.Z * 0.5f, 0f), new Vector3(dimensions.X * 0.5f, dimensions.Z * 0.5f, 0f), new Vector3(0f, -dimensions.Z * 0.5f, 0f), new Vector3(dimensions.X * 0.5f, -dimensions.Z * 0.5f, 0f), flapWorld * world, new Vector2(256 * 3f, 256 * 3f), new Vector2(256 * 3.5f, 256 * 3.5f));
        }
        /// <summary>
        /// Lines up to two walls with kitchen units, placing at most one sink, one fridge and one
        /// cooker among plain cabinets, and then adds an island.
        /// </summary>
        void kitchen(Room room)
        {
            // wall1 and wall2 become the first two walls without an active door, in index order.
            // Either stays -1 if there are not enough such walls.
            int wall1 = -1;
            int wall2 = -1;

            bool first = true;
            for (int i = 0; i < room.doors.Count(); i++)
            {
                if (!room.doors[i].active)
                {
                    if (first)
                    {
                        wall1 = i;
                        first = false;
                    }
                    else
                    {
                        wall2 = i;
                        break;
                    }
                }
            }

            // ang names the corner shared by the two walls: walls 0 and 1 give 0, 1 and 2 give 1,
            // 2 and 3 give 2, and 0 and 3 give 3. Opposite walls, or a missing wall, leave it at
            // -1, which turns off all corner handling.
            int ang = -1;
            if (wall1 == 0)
            {
                if (wall2 == 1)
                {
                    ang = 0;
                }
                else if (wall2 == 3)
                {
                    ang = 3;
                }
            }
            else if (wall1 == 1)
            {
                if (wall2 == 0)
                {
                    ang = 0;
                }
                else if (wall2 == 2)
                {
                    ang = 1;
                }
            }
            else if (wall1 == 2)
            {
                if (wall2 == 1)
                {
                    ang = 1;
                }
                else if (wall2 == 3)
                {
                    ang = 2;
                }
            }
            else if (wall1 == 3)
            {
                if (wall2 == 0)
                {
                    ang = 3;
                }
                else if (wall2 == 2)
                {
                    ang = 2;
                }
            }

            // The slot count is the wall's length divided by Constants.wall_1m and truncated. A
            // wall 5.5 times wall_1m long gets 5 slots.
            int num1 = (int)((wall1 == 0 || wall1 == 2 ? room.dimensions.X / Constants.wall_1m : room.dimensions.Z / Constants.wall_1m));
            int num2 = (int)((wall2 == 0 || wall2 == 2 ? room.dimensions.X / Constants.wall_1m : room.dimensions.Z / Constants.wall_1m));

            bool cooker = false;
            bool fridge = false;
            bool sink = false;

            // lastWasAppliance carries over from the first wall to the second. Only a plain cabinet
            // in a middle slot clears it, so corner slots do not reset it.
            bool lastWasAppliance = false;

            // getPosition fixes the wall's own coordinate and the floor height. The loop then
            // overwrites only the coordinate that runs along the wall.
            Vector3 pos = getPosition(room, wall1);
            pos.Y -= 150f;
            float rot = getRotation(wall1);
            // The guard comes after getPosition and getRotation, which accept -1 and return wall
            // 2's values; those are not used when there is no wall.
            if (wall1 >= 0)
            {
                for (int i = 0; i < num1; i++)
                {
                    if (wall1 == 0 || wall1 == 2)
                    {
                        // Slots run from the low end of the wall in steps of cabW, starting half a
                        // cabinet in. Slot i is centred at the low edge plus cabW * (i + 0.5).
                        pos.X = (room.centre.X - room.dimensions.X * 0.5f) + Constants.cabW * 0.5f + i * Constants.cabW;
                    }
                    else
                    {
                        pos.Z = (room.centre.Z - room.dimensions.Z * 0.5f) + Constants.cabW * 0.5f + i * Constants.cabW;
                    }

                    // The slot at the low end gets a cabinet unless that end touches the corner in
                    // ang. In that case it stays empty, as does the matching end slot on the other
                    // wall. For example, with ang 3, wall 0 leaves its low X slot empty and wall 3
                    // leaves its low Z slot empty.
                    if (i == 0 && ang >= 0)
                    {
                        if (!(wall1 == 0 && ang == 3) && !(wall1 == 1 && ang == 0) && !(wall1 == 2 && ang == 2) && !(wall1 == 3 && ang == 3))
                        {
                            // Local +Z points toward the wall, so moving half a cabinet depth
                            // along -Z puts the cabinet's back against the wall.
                            addKitchenCabinet(Matrix.CreateTranslation(0f, 0f, -Constants.cabD * 0.5f) * Matrix.CreateRotationY(rot) * Matrix.CreateTranslation(pos), 1);
                            room.addDecorModel(RoomDecorModel.Type.kitchenCabinet, pos, rot);
                        }
                    }
                    else if (i == num1 - 1 && ang >= 0)
                    {
                        // The same rule applies to the high end: for example, with ang 0, wall 0
                        // leaves its high X slot next to wall 1 empty.
                        if (!(wall1 == 0 && ang == 0) && !(wall1 == 1 && ang == 1) && !(wall1 == 2 && ang == 1) && !(wall1 == 3 && ang == 2))
                        {
                            addKitchenCabinet(Matrix.CreateTranslation(0f, 0f, -Constants.cabD * 0.5f) * Matrix.CreateRotationY(rot) * Matrix.CreateTranslation(pos), 1);
                            room.addDecorModel(RoomDecorModel.Type.kitchenCabinet, pos, rot);
                        }
                    }
                    else
                    {
                        // A middle slot tries for an appliance with a 50% chance, but only if the
                        // previous slot's choice did not place one, so two appliances never sit
                        // side by side.
                        if (!lastWasAppliance && Game1.random.Next(0, 2) == 0)
                        {
                            bool appliancePlaced = false;
                            switch (Game1.random.Next(0, 3))
                            {
                                case 0:
                                    // Each appliance type is placed at most once per kitchen. The
                                    // sink only adds a record here; no geometry is built for it in
                                    // this method.
                                    if (!sink)
                                    {
                                        sink = true;
                                        room.addDecorModel(RoomDecorModel.Type.kitchenSink, pos, rot);
                                        appliancePlaced = true;
                                    }
                                    break;
                                case 1:
                                    if (!fridge)
                                    {
                                        fridge = true;
                                        // Appliances are set 0.6 of a cabinet depth out from the
                                        // wall, 0.1 depth further than cabinets.
                                        addStandingFridge(Matrix.CreateTranslation(0f, 0f, -Constants.cabD * 0.6f) * Matrix.CreateRotationY(rot) * Matrix.CreateTranslation(pos), 1);
                                        room.addDecorModel(RoomDecorModel.Type.fridge, pos, rot);
                                        appliancePlaced = true;
                                    }
                                    break;
                                case 2:
                                    if (!cooker)
                                    {
                                        cooker = true;
                                        addCooker(Matrix.CreateTranslation(0f, 0f, -Constants.cabD * 0.6f) * Matrix.CreateRotationY(rot) * Matrix.CreateTranslation(pos), 1);
                                        room.addDecorModel(RoomDecorModel.Type.cooker, pos, rot);
                                        appliancePlaced = true;
                                    }
                                    break;
                            }
                            // If the chosen type was already used, the slot falls back to a
                            // cabinet and lastWasAppliance stays false.
                            if (!appliancePlaced)
                            {
                                addKitchenCabinet(Matrix.CreateTranslation(0f, 0f, -Constants.cabD * 0.5f) * Matrix.CreateRotationY(rot) * Matrix.CreateTranslation(pos), 1);
                                room.addDecorModel(RoomDecorModel.Type.kitchenCabinet, pos, rot);
                            }
                            else
                            {
                                lastWasAppliance = true;
                            }
                        }
                        else
                        {
                            // Only this branch clears the flag, so after an appliance the next
                            // middle slot always becomes a plain cabinet.
                            lastWasAppliance = false;
                            addKitchenCabinet(Matrix.CreateTranslation(0f, 0f, -Constants.cabD * 0.5f) * Matrix.CreateRotationY(rot) * Matrix.CreateTranslation(pos), 1);
                            room.addDecorModel(RoomDecorModel.Type.kitchenCabinet, pos, rot);
                        }
                    }
                }
            }


            // The second wall repeats the first wall's rules and shares the same appliance flags
            // and lastWasAppliance, so each appliance still appears once across both walls.
            if (wall2 >= 0)
            {
                pos = getPosition(room, wall2);
                pos.Y -= 150f;
                rot = getRotation(wall2);
                for (int i = 0; i < num2; i++)
                {
                    if (wall2 == 0 || wall2 == 2)
                    {
                        pos.X = (room.centre.X - room.dimensions.X * 0.5f) + Constants.cabW * 0.5f + i * Constants.cabW;
                    }
                    else
                    {
                        pos.Z = (room.centre.Z - room.dimensions.Z * 0.5f) + Constants.cabW * 0.5f + i * Constants.cabW;
                    }

                    if (i == 0 && ang >= 0)
                    {
                        if (!(wall2 == 0 && ang == 3) && !(wall2 == 1 && ang == 0) && !(wall2 == 2 && ang == 2) && !(wall2 == 3 && ang == 3))
                        {
                            addKitchenCabinet(Matrix.CreateTranslation(0f, 0f, -Constants.cabD * 0.5f) * Matrix.CreateRotationY(rot) * Matrix.CreateTranslation(pos), 1);
                            room.addDecorModel(RoomDecorModel.Type.kitchenCabinet, pos, rot);
                        }
                    }
                    else if (i == num2 - 1 && ang >= 0)
                    {
                        if (!(wall2 == 0 && ang == 0) && !(wall2 == 1 && ang == 1) && !(wall2 == 2 && ang == 1) && !(wall2 == 3 && ang == 2))
                        {
                            addKitchenCabinet(Matrix.CreateTranslation(0f, 0f, -Constants.cabD * 0.5f) * Matrix.CreateRotationY(rot) * Matrix.CreateTranslation(pos), 1);
                            room.addDecorModel(RoomDecorModel.Type.kitchenCabinet, pos, rot);
                        }
                    }
                    else
                    {
                        if (!lastWasAppliance && Game1.random.Next(0, 2) == 0)
                        {
                            bool appliancePlaced = false;
                            switch (Game1.random.Next(0, 3))
                            {
                                case 0:
                                    if (!sink)
                                    {
                                        sink = true;
                                        room.addDecorModel(RoomDecorModel.Type.kitchenSink, pos, rot);
                                        appliancePlaced = true;
                                    }
                                    break;
                                case 1:
                                    if (!fridge)
                                    {
                                        fridge = true;
                                        addStandingFridge(Matrix.CreateTranslation(0f, 0f, -Constants.cabD * 0.6f) * Matrix.CreateRotationY(rot) * Matrix.CreateTranslation(pos), 1);
                                        room.addDecorModel(RoomDecorModel.Type.fridge, pos, rot);
                                        appliancePlaced = true;
                                    }
                                    break;
                                case 2:
                                    if (!cooker)
                                    {
                                        cooker = true;
                                        addCooker(Matrix.CreateTranslation(0f, 0f, -Constants.cabD * 0.6f) * Matrix.CreateRotationY(rot) * Matrix.CreateTranslation(pos), 1);
                                        room.addDecorModel(RoomDecorModel.Type.cooker, pos, rot);
                                        appliancePlaced = true;
                                    }
                                    break;
                            }
                            if (!appliancePlaced)
                            {
                                addKitchenCabinet(Matrix.CreateTranslation(0f, 0f, -Constants.cabD * 0.5f) * Matrix.CreateRotationY(rot) * Matrix.CreateTranslation(pos), 1);
                                room.addDecorModel(RoomDecorModel.Type.kitchenCabinet, pos, rot);
                            }
                            else
                            {
                                lastWasAppliance = true;
                            }
                        }
                        else
                        {
                            lastWasAppliance = false;
                            addKitchenCabinet(Matrix.CreateTranslation(0f, 0f, -Constants.cabD * 0.5f) * Matrix.CreateRotationY(rot) * Matrix.CreateTranslation(pos), 1);
                            room.addDecorModel(RoomDecorModel.Type.kitchenCabinet, pos, rot);
                        }
                    }
                }
            }
            // The island is added even when both walls are -1; it then goes to the low side of the
            // room.
            addKitchenIsland(room, wall1, wall2);
        }
        /// <summary>
        /// Places one island, 100 thick, across the room's shorter direction and 250 in from one
        /// end of the longer direction, sized 200 short of each side.
        /// </summary>
        void addKitchenIsland(Room room, int wall1, int wall2)
        {
            Vector3 pos = new Vector3(room.centre.X, room.centre.Y - 150f, room.centre.Z);
            Vector3 dimensions = Vector3.Zero;

            if (room.dimensions.X > room.dimensions.Z)
            {
                dimensions.X = 100f;
                dimensions.Y = Constants.wall_1m * 0.8f;
                dimensions.Z = room.dimensions.Z - 400f;

                // In a room wider in X, the island goes 250 in from the +X side if either kitchen
                // wall is wall 1, and otherwise from the -X side.
                pos.X = (wall1 == 1 || wall2 == 1) ? room.centre.X + room.dimensions.X * 0.5f - 250f : room.centre.X - room.dimensions.X * 0.5f + 250f;
            }
            else
            {
                dimensions.X = room.dimensions.X - 400f;
                dimensions.Y = Constants.wall_1m * 0.8f;
                dimensions.Z = 100f;

                // Likewise, in a room deeper in Z, or a square one, the island goes 250 in from
                // the +Z side if either kitchen wall is wall 2, and otherwise from the -Z side.
                pos.Z = (wall1 == 2 || wall2 == 2) ? room.centre.Z + room.dimensions.Z * 0.5f - 250f : room.centre.Z - room.dimensions.Z * 0.5f + 250f;
            }
            // The room's shorter side must be at least 500 for the island's long side to reach
            // 100. For example, a Z of 450 gives 50, and no island is added or recorded.
            if (dimensions.X >= 100f && dimensions.Z >= 100f)
            {
                addIsland(Matrix.CreateTranslation(pos), dimensions);
                room.addGenericDecorModel(pos, dimensions, 0);
            }
        }
        /// <summary>
        /// Stacks three boxes at world's origin: a base of 0.11 of the height, a body of 0.85, and
        /// a top of 0.045. Together they reach 1.005 times dimensions.Y.
        /// </summary>
        void addIsland(Matrix world, Vector3 dimensions)
        {
            float depth1 = 0.11f;
            float depth2 = 0.85f;
            float depth3 = 0.045f;

            // Each box is centred at half its own height plus the heights of the boxes below it,
            // so the three stack without gaps.
            addInCompleteCube(new Vector3(dimensions.X, dimensions.Y * depth1, dimensions.Z), new bool[] { true, true, false, true, false, true }, Matrix.CreateTranslation(new Vector3(0f, dimensions.Y * (depth1 * 0.5f), 0f)) * world, new Vector2(256 * 0, 256 * 3 + 1), new Vector2(256 * 1, 256 * 4));

            addInCompleteCube(new Vector3(dimensions.X, dimensions.Y * depth2, dimensions.Z), new bool[] { true, true, false, true, false, true }, Matrix.CreateTranslation(new Vector3(0f, dimensions.Y * ((depth2 * 0.5f) + depth1), 0f)) * world, new Vector2(256 * 2 + 1, 256 * 3 + 1), new Vector2(256 * 3 - 1, 256 * 4 - 1));

            float top_bit = 0.05f;
            // The top is 5% larger in X and Z than the body so that it overhangs the body. It is
            // the only part here with all six faces enabled.
            addInCompleteCube(new Vector3(dimensions.X * (1 + top_bit), dimensions.Y * depth3, dimensions.Z * (1 + top_bit)), new bool[] { true, true, true, true, true, true }, Matrix.CreateTranslation(new Vector3(0f, dimensions.Y * ((depth3 * 0.5f) + (depth1 + depth2)), 0f)) * world, new Vector2(256 * 2 + 1, 256 * 3 + 1), new Vector2(256 * 3 - 1, 256 * 4 - 1));
        }
    }
}
