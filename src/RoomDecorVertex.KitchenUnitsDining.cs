/*
 * Builds kitchen and dining furniture out of boxes, cylinders, tubes and quads, each placed by a
 * local translation (sometimes after a rotation) multiplied in front of the caller's world matrix,
 * so offsets are given in the piece's own frame. Each builder scales a fixed base size and stacks
 * a plinth, a body and sometimes a worktop by height fractions. It then calls a helper for each
 * front part: cupboard doors or drawers, fridge doors, or the cooker's framed doors. In every
 * piece the front faces -Z, so fronts, handles and knobs sit at negative Z offsets. Cabinet fronts
 * and drawer counts are drawn from Game1.random, so each call consumes random numbers and can give
 * a different layout, while diningRoom sizes a table from the room and passes the same box to
 * room.addGenericDecorModel.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ScaryHouse
{
    public partial class RoomDecorVertex
    {
        /// <summary>
        /// Builds a base unit whose height is split into plinth, body and worktop fractions of the
        /// scaled size. Each box is centred at half its own fraction plus every fraction below it,
        /// so the boxes stack without gaps. The fractions sum to 1.005, so at scale 1 the top sits
        /// at about 78.64 rather than 78.25.
        /// </summary>
        private void addKitchenCabinet(Matrix world, float scale)
        {
            Vector3 dimensions = new Vector3(100, 78.25f, 50) * scale;

            float baseHeight = 0.11f;
            float bodyHeight = 0.85f;
            float worktopHeight = 0.045f;

            // Plinth: Y*0.11 tall and centred at Y*0.055, so its bottom rests on the local origin.
            addInCompleteCube(new Vector3(dimensions.X, dimensions.Y * baseHeight, dimensions.Z), new bool[] { true, true, false, true, false, true }, Matrix.CreateTranslation(new Vector3(0, dimensions.Y * (baseHeight * 0.5f), 0)) * world, new Vector2(0, 256f * 3.0f + 1f), new Vector2(256f, 256f * 4.0f));
            // Body: centred at Y*(0.425 + 0.11) = Y*0.535, so it runs from the plinth top at
            // Y*0.11 up to Y*0.96, where the worktop begins.
            addInCompleteCube(new Vector3(dimensions.X, dimensions.Y * bodyHeight, dimensions.Z), new bool[] { true, false, false, true, false, true }, Matrix.CreateTranslation(new Vector3(0, dimensions.Y * (bodyHeight * 0.5f + baseHeight), 0)) * world, new Vector2(512f, 256f * 3.0f + 1f), new Vector2(768f, 256f * 4.0f));
            float worktopOverhang = 0.05f;
            // The worktop is 5% deeper than the body and its centre moves forward by the full 5%.
            // At depth 50 this puts its front edge at z = -28.75 and its back edge at z = 23.75,
            // so it projects 3.75 past the body front at -25 and stops 1.25 short of the back.
            addInCompleteCube(new Vector3(dimensions.X, dimensions.Y * worktopHeight, dimensions.Z * (1.0f + worktopOverhang)), new bool[] { true, true, true, true, true, true }, Matrix.CreateTranslation(new Vector3(0, dimensions.Y * (worktopHeight * 0.5f + (baseHeight + bodyHeight)), -(dimensions.Z * worktopOverhang))) * world, new Vector2(512f, 256f * 3.0f + 1f), new Vector2(768f, 256f * 4.0f));

            // Each half of the front is chosen on its own. Next(0, 3) returns 0, 1 or 2, so
            // drawers come up one time in three and a door otherwise, and the two halves can
            // differ.
            if (Game1.random.Next(0, 3) == 0)
            {
                // Both fronts are centred on the body's mid-height at z = -0.505 of the depth,
                // just in front of the body face at -0.5. The left half is at x = -0.25 of the
                // width and the right half at +0.25.
                addCupboardDrawers(Matrix.CreateTranslation(new Vector3(-(dimensions.X * 0.25f), dimensions.Y * (bodyHeight * 0.5f + baseHeight), -(dimensions.Z * 0.505f))) * world, dimensions, baseHeight, bodyHeight, scale);
            }
            else
            {
                addCupboardDoor(Matrix.CreateTranslation(new Vector3(-(dimensions.X * 0.25f), dimensions.Y * (bodyHeight * 0.5f + baseHeight), -(dimensions.Z * 0.505f))) * world, dimensions, baseHeight, bodyHeight, true);
            }
            if (Game1.random.Next(0, 3) == 0)
            {
                addCupboardDrawers(Matrix.CreateTranslation(new Vector3(dimensions.X * 0.25f, dimensions.Y * (bodyHeight * 0.5f + baseHeight), -(dimensions.Z * 0.505f))) * world, dimensions, baseHeight, bodyHeight, scale);
            }
            else
            {
                addCupboardDoor(Matrix.CreateTranslation(new Vector3(dimensions.X * 0.25f, dimensions.Y * (bodyHeight * 0.5f + baseHeight), -(dimensions.Z * 0.505f))) * world, dimensions, baseHeight, bodyHeight, false);
            }
        }

        /// <summary>
        /// Adds a thin panel and a bar handle at an origin the caller has already placed at the
        /// centre of this half of the front. The left flag mirrors the handle: at scale 1 a left
        /// door centred at x = -25 gets its handle at -25 + 20 = -5, so both handles sit beside the
        /// centre seam.
        /// </summary>
        private void addCupboardDoor(Matrix world, Vector3 dimensions, float baseHeight, float bodyHeight, bool left)
        {
            // The panel is 0.499 of the cabinet width rather than 0.5, so two doors side by side
            // leave a small gap at the seam. Its depth is 1% of the cabinet's.
            addInCompleteCube(new Vector3(dimensions.X * 0.499f, dimensions.Y * bodyHeight, dimensions.Z * 0.01f), new bool[] { false, true, false, true, false, true }, world, new Vector2(513f, 256f * 3.0f + 1f), new Vector2(767f, 256f * 4.0f));
            float x = left ? dimensions.X * 0.2f : -(dimensions.X * 0.2f);
            // The bar is 22 long with radius 1.1 in absolute units, not multiplied by scale, and
            // is centred 0.2375 of the cabinet height above the door centre. At scale 1 it spans
            // about 7.6 to 29.6, which brackets both standoffs below at about 9.8 and 26.6.
            addCylinder(1.1f, 1.1f, 22, 6, false, true, true, Matrix.CreateTranslation(x, dimensions.Y * 0.2375f, -dimensions.Z * 0.09f) * world, new Vector2(0f, 256f * 3.0f + 1f), new Vector2(256f, 256f * 4.0f));
            // Two short standoffs, 3.5 long, join the bar to the panel. The quarter turn about X
            // stands them at right angles to the bar, and their z of -0.04 of the depth lies
            // between the panel and the bar at -0.09.
            addCylinder(1f, 1f, 3.5f, 6, false, true, true, Matrix.CreateRotationX(MathHelper.PiOver2) * Matrix.CreateTranslation(x, dimensions.Y * 0.34f, -dimensions.Z * 0.04f) * world, new Vector2(0f, 256f * 3.0f + 1f), new Vector2(256f, 256f * 4.0f));
            addCylinder(1f, 1f, 3.5f, 6, false, true, true, Matrix.CreateRotationX(MathHelper.PiOver2) * Matrix.CreateTranslation(x, dimensions.Y * 0.125f, -dimensions.Z * 0.04f) * world, new Vector2(0f, 256f * 3.0f + 1f), new Vector2(256f, 256f * 4.0f));
        }

        /// <summary>
        /// Stacks two to four drawers (Next(2, 5) excludes 5) inside the body height, each with a
        /// tube handle at its centre. The origin is the centre of this half of the front, so drawer
        /// offsets run from -bodyHeight/2 to +bodyHeight/2 of the cabinet height.
        /// </summary>
        private void addCupboardDrawers(Matrix world, Vector3 dimensions, float baseHeight, float bodyHeight, float scale)
        {
            int numDrawers = Game1.random.Next(2, 5);
            float divide = bodyHeight / numDrawers;
            for (int i = 0; i < numDrawers; i++)
            {
                // Drawer i is centred (i + 0.5) slices above the body's bottom edge, bottom drawer
                // first. With three drawers the slice is 0.85/3 ≈ 0.283, giving centres at -0.283,
                // 0 and +0.283 of the cabinet height.
                float y = dimensions.Y * (divide * (i + 0.5f) - (bodyHeight * 0.5f));
                // Each front is one slice tall minus 0.25 absolute units, leaving that gap between
                // drawers at any scale. At scale 1 with three drawers the height is 66.51 / 3 -
                // 0.25 ≈ 21.92.
                addInCompleteCube(new Vector3(dimensions.X * 0.495f, dimensions.Y * (bodyHeight / numDrawers) - 0.25f, dimensions.Z * 0.01f), new bool[] { false, true, false, true, false, true }, Matrix.CreateTranslation(new Vector3(0, y, 0)) * world, new Vector2(513f, 256f * 3.0f + 1f), new Vector2(767f, 256f * 4.0f));
                // Unlike the door's bar, the tube handle's radii and thickness are multiplied by
                // scale. It is turned a quarter turn about Y before being moved to the drawer
                // centre.
                addIncompleteTube(5 * scale, 4.5f * scale, 5 * scale, 4.5f * scale, 1f * scale, 32, 16, true, true, Matrix.CreateRotationY(MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(0, y, 0)) * world, new Vector2(0f, 256f * 3.0f + 1f), new Vector2(256f, 256f * 4.0f));
            }
        }

        /// <summary>
        /// Builds a tall two-door unit with the same plinth-and-body stacking as the cabinet. The
        /// fractions 0.05 and 0.95 sum to exactly 1, so at scale 1 the body top is at 180.
        /// </summary>
        private void addStandingFridge(Matrix world, float scale)
        {
            Vector3 dimensions = new Vector3(100, 180, 40) * scale;

            float baseHeight = 0.05f;
            float bodyHeight = 0.95f;

            addInCompleteCube(new Vector3(dimensions.X, dimensions.Y * baseHeight, dimensions.Z), new bool[] { true, true, false, true, false, true }, Matrix.CreateTranslation(new Vector3(0, dimensions.Y * (baseHeight * 0.5f), 0)) * world, new Vector2(0, 256f * 3.0f + 1f), new Vector2(256f, 256f * 4.0f));
            // The body uses a different texture rectangle from the plinth and a different bool
            // array from the cabinet body.
            addInCompleteCube(new Vector3(dimensions.X, dimensions.Y * bodyHeight, dimensions.Z), new bool[] { false, true, true, true, false, true }, Matrix.CreateTranslation(new Vector3(0, dimensions.Y * (bodyHeight * 0.5f + baseHeight), 0)) * world, new Vector2(1409f, 445f), new Vector2(1475f, 511f));

            // A slab 98% of the body's width and height and 5% of its depth, centred at z = -0.525
            // of the depth. It fills the space from the body front at -0.5 to -0.55, where the
            // doors begin, and uses the overload that takes seven separate bools.
            addInCompleteCube(new Vector3(dimensions.X * 0.98f, dimensions.Y * bodyHeight * 0.98f, dimensions.Z * 0.05f), true, false, false, true, true, true, true, Matrix.CreateTranslation(new Vector3(0, dimensions.Y * (bodyHeight * 0.5f + baseHeight), -(dimensions.Z * 0.525f))) * world, new Vector2(0, 2f), new Vector2(1f, 3f));

            // Doors are centred at z = -0.6 of the depth and are 0.1 of the depth thick, so they
            // span -0.55 to -0.65, starting flush with the front of the slab.
            addStandingFridgeDoor(Matrix.CreateTranslation(new Vector3(-(dimensions.X * 0.25f), dimensions.Y * (bodyHeight * 0.5f + baseHeight), -(dimensions.Z * 0.6f))) * world, dimensions, baseHeight, bodyHeight, true, scale);
            addStandingFridgeDoor(Matrix.CreateTranslation(new Vector3(dimensions.X * 0.25f, dimensions.Y * (bodyHeight * 0.5f + baseHeight), -(dimensions.Z * 0.6f))) * world, dimensions, baseHeight, bodyHeight, false, scale);
        }

        /// <summary>
        /// Adds one fridge door and its handle at the origin the caller gives. As with cupboard
        /// doors, the left flag mirrors the handle towards the centre seam: at scale 1 the left
        /// door at x = -25 gets its handle at x = -5.
        /// </summary>
        private void addStandingFridgeDoor(Matrix world, Vector3 dimensions, float baseHeight, float bodyHeight, bool left, float scale)
        {
            // The panel is 0.49 of the width and centred at ±0.25, so each door spans 0.005 to
            // 0.495 of the width from the centre line, leaving a gap of 0.01 of the width at the
            // seam.
            addInCompleteCube(new Vector3(dimensions.X * 0.49f, dimensions.Y * bodyHeight, dimensions.Z * 0.1f), new bool[] { false, true, false, true, false, true }, world, new Vector2(1409f, 445f), new Vector2(1475f, 511f));
            float x = left ? dimensions.X * 0.2f : -(dimensions.X * 0.2f);
            // The tube is turned about X, then about Y, then moved. The order matters because XNA
            // multiplies row vectors, so the leftmost matrix acts first. The tube's radii and
            // thickness follow scale.
            addIncompleteTube(8 * scale, 6 * scale, 8 * scale, 6 * scale, 2 * scale, 32, 16, true, true, Matrix.CreateRotationX(MathHelper.PiOver2) * Matrix.CreateRotationY(MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(x, 0, 0)) * world, new Vector2(0f, 256f * 3.0f + 1f), new Vector2(256f, 256f * 4.0f));
        }

        /// <summary>
        /// Builds a cooker: plinth, body, a front panel, three framed doors, a worktop, six raised
        /// burners, a raised rectangular plate and a row of seven knobs along the worktop front.
        /// The fractions 0.1, 0.7 and 0.2 sum to 1, so at scale 1 the worktop top is at 80.
        /// </summary>
        private void addCooker(Matrix world, float scale)
        {
            Vector3 dimensions = new Vector3(100, 80, 40) * scale;

            float baseHeight = 0.1f;
            float bodyHeight = 0.7f;
            float worktopHeight = 0.2f;

            addInCompleteCube(new Vector3(dimensions.X, dimensions.Y * baseHeight, dimensions.Z), new bool[] { true, true, false, true, false, true }, Matrix.CreateTranslation(new Vector3(0, dimensions.Y * (baseHeight * 0.5f), 0)) * world, new Vector2(0, 256f * 3.0f + 1f), new Vector2(256f, 256f * 4.0f));
            addInCompleteCube(new Vector3(dimensions.X, dimensions.Y * bodyHeight, dimensions.Z), new bool[] { true, false, true, true, false, true }, Matrix.CreateTranslation(new Vector3(0, dimensions.Y * (bodyHeight * 0.5f + baseHeight), 0)) * world, new Vector2(1409f, 445f), new Vector2(1475f, 511f));

            // A flat quad the size of the body front, turned half a turn about Y and placed on the
            // front face at z = -0.5 of the depth, with its own texture rectangle.
            addQuad(new Vector3(dimensions.X, dimensions.Y * bodyHeight, 0f), Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(0, dimensions.Y * (bodyHeight * 0.5f + baseHeight), -(dimensions.Z * 0.5f)) * world, new Vector2(1507f, 513f), new Vector2(1535f, 525f));
            // Right door: 0.99 of the body height, centred on the body's mid-height. All three
            // doors get an absolute depth of 2, and addCookerDoor builds its frame forward from
            // this front-face origin.
            addCookerDoor(Matrix.CreateTranslation(dimensions.X * 0.25f, dimensions.Y * (bodyHeight * 0.5f + baseHeight), -(dimensions.Z * 0.5f)) * world, new Vector3(dimensions.X * 0.49f, dimensions.Y * (bodyHeight * 0.99f), 2f));
            // The two left doors split the body height: the upper spans 0.705 to 0.995 and the
            // lower 0.005 to 0.695, leaving 0.01 between them. At scale 1 they are about 16.2 and
            // 38.6 tall.
            addCookerDoor(Matrix.CreateTranslation(-(dimensions.X * 0.25f), dimensions.Y * (bodyHeight * 0.85f + baseHeight), -(dimensions.Z * 0.5f)) * world, new Vector3(dimensions.X * 0.49f, dimensions.Y * (bodyHeight * 0.29f), 2f));
            addCookerDoor(Matrix.CreateTranslation(-(dimensions.X * 0.25f), dimensions.Y * (bodyHeight * 0.35f + baseHeight), -(dimensions.Z * 0.5f)) * world, new Vector3(dimensions.X * 0.49f, dimensions.Y * (bodyHeight * 0.69f), 2f));

            float worktopOverhang = 0.05f;
            // Here the worktop moves forward by only half the overhang, so its back edge stays
            // flush with the body and the whole 0.05 of depth projects at the front, to z = -0.55.
            // The knob positions below depend on that edge.
            addInCompleteCube(new Vector3(dimensions.X, dimensions.Y * worktopHeight, dimensions.Z * (1 + worktopOverhang)), new bool[] { true, true, true, true, true, true }, Matrix.CreateTranslation(new Vector3(0, dimensions.Y * (worktopHeight * 0.5f + (baseHeight + bodyHeight)), -(dimensions.Z * (worktopOverhang * 0.5f)))) * world, new Vector2(1409f, 445f), new Vector2(1475f, 511f));

            // These sizes shape the burners. Each one is a base disc sink_baseHeight tall resting
            // on the worktop top, with a thinner sink_depth disc on top whose radius is smaller by
            // the padding. All radii and heights are absolute and do not follow scale.
            float sink_baseHeight = 1f;
            float sink_depth = 0.25f;
            float sink_radius = 2.5f;
            float sink_radius2 = 4.5f;
            float sink_radius3 = 6.5f;
            float burner_padding = 1f;


            // Burners sit in a grid at x = 0.375, 0.125 and -0.125 of the width and z = ±0.25 of
            // the depth. Each base disc is centred half its height above the worktop top at Y*(0.2
            // + 0.1 + 0.7), and its inner disc half its own height above the base's top.
            addCylinder(sink_radius + burner_padding, sink_radius + burner_padding, sink_baseHeight, 10, false, true, false, Matrix.CreateTranslation(new Vector3(dimensions.X * 0.375f, dimensions.Y * (worktopHeight + baseHeight + bodyHeight) + sink_baseHeight * 0.5f, (-dimensions.Z * 0.25f))) * world, new Vector2(0, 256f * 3.0f + 1f), new Vector2(256f, 256f * 4.0f));
            addCylinder(sink_radius, sink_radius, sink_depth, 10, false, true, false, Matrix.CreateTranslation(new Vector3(dimensions.X * 0.375f, dimensions.Y * (worktopHeight + baseHeight + bodyHeight) + (sink_baseHeight + sink_depth * 0.5f), (-dimensions.Z * 0.25f))) * world, new Vector2(1507f, 513f), new Vector2(1535f, 525f));

            addCylinder(sink_radius2 + burner_padding, sink_radius2 + burner_padding, sink_baseHeight, 10, false, true, false, Matrix.CreateTranslation(new Vector3(dimensions.X * 0.375f, dimensions.Y * (worktopHeight + baseHeight + bodyHeight) + sink_baseHeight * 0.5f, (dimensions.Z * 0.25f))) * world, new Vector2(0, 256f * 3.0f + 1f), new Vector2(256f, 256f * 4.0f));
            addCylinder(sink_radius2, sink_radius2, sink_depth, 10, false, true, false, Matrix.CreateTranslation(new Vector3(dimensions.X * 0.375f, dimensions.Y * (worktopHeight + baseHeight + bodyHeight) + (sink_baseHeight + sink_depth * 0.5f), (dimensions.Z * 0.25f))) * world, new Vector2(1507f, 513f), new Vector2(1535f, 525f));

            addCylinder(sink_radius2 + burner_padding, sink_radius2 + burner_padding, sink_baseHeight, 10, false, true, false, Matrix.CreateTranslation(new Vector3(dimensions.X * 0.125f, dimensions.Y * (worktopHeight + baseHeight + bodyHeight) + sink_baseHeight * 0.5f, (dimensions.Z * 0.25f))) * world, new Vector2(0, 256f * 3.0f + 1f), new Vector2(256f, 256f * 4.0f));
            addCylinder(sink_radius2, sink_radius2, sink_depth, 10, false, true, false, Matrix.CreateTranslation(new Vector3(dimensions.X * 0.125f, dimensions.Y * (worktopHeight + baseHeight + bodyHeight) + (sink_baseHeight + sink_depth * 0.5f), (dimensions.Z * 0.25f))) * world, new Vector2(1507f, 513f), new Vector2(1535f, 525f));

            addCylinder(sink_radius3 + burner_padding, sink_radius3 + burner_padding, sink_baseHeight, 10, false, true, false, Matrix.CreateTranslation(new Vector3(dimensions.X * 0.125f, dimensions.Y * (worktopHeight + baseHeight + bodyHeight) + sink_baseHeight * 0.5f, (-dimensions.Z * 0.25f))) * world, new Vector2(0, 256f * 3.0f + 1f), new Vector2(256f, 256f * 4.0f));
            addCylinder(sink_radius3, sink_radius3, sink_depth, 10, false, true, false, Matrix.CreateTranslation(new Vector3(dimensions.X * 0.125f, dimensions.Y * (worktopHeight + baseHeight + bodyHeight) + (sink_baseHeight + sink_depth * 0.5f), (-dimensions.Z * 0.25f))) * world, new Vector2(1507f, 513f), new Vector2(1535f, 525f));

            // These last two pads add a literal 1 rather than burner_padding. The values match
            // now, but changing burner_padding leaves these two burners unchanged.
            addCylinder(sink_radius2 + 1, sink_radius2 + 1, sink_baseHeight, 10, false, true, false, Matrix.CreateTranslation(new Vector3(-dimensions.X * 0.125f, dimensions.Y * (worktopHeight + baseHeight + bodyHeight) + sink_baseHeight * 0.5f, (dimensions.Z * 0.25f))) * world, new Vector2(0, 256f * 3.0f + 1f), new Vector2(256f, 256f * 4.0f));
            addCylinder(sink_radius2, sink_radius2, sink_depth, 10, false, true, false, Matrix.CreateTranslation(new Vector3(-dimensions.X * 0.125f, dimensions.Y * (worktopHeight + baseHeight + bodyHeight) + (sink_baseHeight + sink_depth * 0.5f), (dimensions.Z * 0.25f))) * world, new Vector2(1507f, 513f), new Vector2(1535f, 525f));

            addCylinder(sink_radius3 + 1, sink_radius3 + 1, sink_baseHeight, 10, false, true, false, Matrix.CreateTranslation(new Vector3(-dimensions.X * 0.125f, dimensions.Y * (worktopHeight + baseHeight + bodyHeight) + sink_baseHeight * 0.5f, (-dimensions.Z * 0.25f))) * world, new Vector2(0, 256f * 3.0f + 1f), new Vector2(256f, 256f * 4.0f));
            addCylinder(sink_radius3, sink_radius3, sink_depth, 10, false, true, false, Matrix.CreateTranslation(new Vector3(-dimensions.X * 0.125f, dimensions.Y * (worktopHeight + baseHeight + bodyHeight) + (sink_baseHeight + sink_depth * 0.5f), (-dimensions.Z * 0.25f))) * world, new Vector2(1507f, 513f), new Vector2(1535f, 525f));

            // The plate at x = -0.375 of the width follows the burner pattern with boxes: a base
            // 0.15 of the width by 0.8 of the depth and sink_baseHeight tall, topped by a slightly
            // smaller box sink_depth tall.
            addInCompleteCube(new Vector3(dimensions.X * 0.15f, sink_baseHeight, dimensions.Z * 0.8f), false, true, true, true, true, false, true, Matrix.CreateTranslation(new Vector3(-dimensions.X * 0.375f, dimensions.Y * (worktopHeight + baseHeight + bodyHeight) + (sink_baseHeight * 0.5f), -dimensions.Z * 0f)) * world, new Vector2(0, 256f * 3.0f + 1f), new Vector2(256f, 256f * 4.0f));
            addInCompleteCube(new Vector3(dimensions.X * 0.13f, sink_depth, dimensions.Z * 0.75f), false, true, true, true, true, false, true, Matrix.CreateTranslation(new Vector3(-dimensions.X * 0.375f, dimensions.Y * (worktopHeight + baseHeight + bodyHeight) + (sink_baseHeight + sink_depth * 0.5f), -dimensions.Z * 0f)) * world, new Vector2(0, 256f * 3.0f + 1f), new Vector2(256f, 256f * 4.0f));

            // Taps
            float tap = 2f;
            // The knobs start at the worktop's front edge, z = -(0.5 + worktopOverhang) of the
            // depth, and project tap units forward, so changing worktopOverhang moves them with
            // the worktop. The rotation turns the cylinder's axis to point along Z.
            addCylinder(2.5f, 2.5f, tap, 10, false, true, false, Matrix.CreateRotationX(-MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(dimensions.X * 0.1f, dimensions.Y * (worktopHeight * 0.5f + baseHeight + bodyHeight), -(dimensions.Z * (0.5f + worktopOverhang) + tap * 0.5f))) * world, new Vector2(1507f, 513f), new Vector2(1535f, 525f));
            addCylinder(2.5f, 2.5f, tap, 10, false, true, false, Matrix.CreateRotationX(-MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(dimensions.X * 0.2f, dimensions.Y * (worktopHeight * 0.5f + baseHeight + bodyHeight), -(dimensions.Z * (0.5f + worktopOverhang) + tap * 0.5f))) * world, new Vector2(1507f, 513f), new Vector2(1535f, 525f));
            addCylinder(2.5f, 2.5f, tap, 10, false, true, false, Matrix.CreateRotationX(-MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(dimensions.X * 0.3f, dimensions.Y * (worktopHeight * 0.5f + baseHeight + bodyHeight), -(dimensions.Z * (0.5f + worktopOverhang) + tap * 0.5f))) * world, new Vector2(1507f, 513f), new Vector2(1535f, 525f));
            addCylinder(2.5f, 2.5f, tap, 10, false, true, false, Matrix.CreateRotationX(-MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(dimensions.X * 0.4f, dimensions.Y * (worktopHeight * 0.5f + baseHeight + bodyHeight), -(dimensions.Z * (0.5f + worktopOverhang) + tap * 0.5f))) * world, new Vector2(1507f, 513f), new Vector2(1535f, 525f));
            // Four knobs are spaced 0.1 of the width apart at positive x; the three at negative x
            // are spaced 0.125 apart.
            addCylinder(2.5f, 2.5f, tap, 10, false, true, false, Matrix.CreateRotationX(-MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(-dimensions.X * 0.125f, dimensions.Y * (worktopHeight * 0.5f + baseHeight + bodyHeight), -(dimensions.Z * (0.5f + worktopOverhang) + tap * 0.5f))) * world, new Vector2(1507f, 513f), new Vector2(1535f, 525f));
            addCylinder(2.5f, 2.5f, tap, 10, false, true, false, Matrix.CreateRotationX(-MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(-dimensions.X * 0.25f, dimensions.Y * (worktopHeight * 0.5f + baseHeight + bodyHeight), -(dimensions.Z * (0.5f + worktopOverhang) + tap * 0.5f))) * world, new Vector2(1507f, 513f), new Vector2(1535f, 525f));
            addCylinder(2.5f, 2.5f, tap, 10, false, true, false, Matrix.CreateRotationX(-MathHelper.PiOver2) * Matrix.CreateTranslation(new Vector3(-dimensions.X * 0.375f, dimensions.Y * (worktopHeight * 0.5f + baseHeight + bodyHeight), -(dimensions.Z * (0.5f + worktopOverhang) + tap * 0.5f))) * world, new Vector2(1507f, 513f), new Vector2(1535f, 525f));
        }

        /// <summary>
        /// Builds a door as an open frame of four rails plus a bar, all relative to an origin on
        /// the cooker front. Every part is shifted by -(depth/2) or more, so the whole door stands
        /// in front of that face.
        /// </summary>
        private void addCookerDoor(Matrix world, Vector3 dimensions)
        {
            // Rail thickness is the smaller of 10 and a quarter of the door height. At scale 1 the
            // right door (about 55.4 tall) gets 10, and the upper left door (about 16.2) gets
            // about 4.06.
            float doorRailThickness = MathHelper.Min(10f, dimensions.Y * 0.25f);
            // The top and bottom rails span the full door width and are centred half a thickness
            // in from the top and bottom edges, so they sit flush with them.
            addInCompleteCube(new Vector3(dimensions.X, doorRailThickness, dimensions.Z), false, true, true, true, true, true, true, Matrix.CreateTranslation(0f, dimensions.Y * 0.5f - doorRailThickness * 0.5f, -(dimensions.Z * 0.5f)) * world, new Vector2(1409f, 445f), new Vector2(1475f, 511f));
            addInCompleteCube(new Vector3(dimensions.X, doorRailThickness, dimensions.Z), false, true, true, true, true, true, true, Matrix.CreateTranslation(0f, -(dimensions.Y * 0.5f) + doorRailThickness * 0.5f, -(dimensions.Z * 0.5f)) * world, new Vector2(1409f, 445f), new Vector2(1475f, 511f));

            // Side rails are shortened by two rail thicknesses so they fit between the top and
            // bottom rails. Rail thickness is 10 absolute units and does not follow the cooker's
            // scale, except on a door under 40 tall (the cooker's upper left one), where it is a
            // quarter of the height so the side rails keep a positive height.
            addInCompleteCube(new Vector3(doorRailThickness, dimensions.Y - doorRailThickness * 2, dimensions.Z), false, true, true, true, true, true, true, Matrix.CreateTranslation(-(dimensions.X * 0.5f) + doorRailThickness * 0.5f, 0f, -(dimensions.Z * 0.5f)) * world, new Vector2(1409f, 445f), new Vector2(1475f, 511f));
            // The side rails are inset half a thickness from each side edge. At scale 1 the right
            // door's side rails are 55.44 - 20 = 35.44 tall.
            addInCompleteCube(new Vector3(doorRailThickness, dimensions.Y - doorRailThickness * 2, dimensions.Z), false, true, true, true, true, true, true, Matrix.CreateTranslation(dimensions.X * 0.5f - doorRailThickness * 0.5f, 0f, -(dimensions.Z * 0.5f)) * world, new Vector2(1409f, 445f), new Vector2(1475f, 511f));

            // knobZ sets the bar's height, not its depth. The bar is 0.8 of the door width and as
            // deep as the rails, at the top rail's height but centred at -1.5 depths, one door
            // depth in front of the frame.
            float knobZ = 3f;
            addInCompleteCube(new Vector3(dimensions.X * 0.8f, knobZ, dimensions.Z), false, true, true, true, true, true, true, Matrix.CreateTranslation(0f, dimensions.Y * 0.5f - doorRailThickness * 0.5f, -(dimensions.Z * 1.5f)) * world, new Vector2(1409f, 445f), new Vector2(1475f, 511f));
        }

        /// <summary>
        /// Places one table along the room's longer horizontal side and registers a matching box
        /// with the room.
        /// </summary>
        private void diningRoom(Room room)
        {
            float tableDim = 0f;
            float rotation = 0f;
            // Ties go to the Z branch, so a square room gets the table turned a quarter turn about
            // Y.
            if (room.dimensions.X > room.dimensions.Z)
            {
                tableDim = room.dimensions.X;
            }
            else
            {
                tableDim = room.dimensions.Z;
                rotation = MathHelper.PiOver2;
            }
            // The table is 500 shorter than the longer side: a 1200 by 800 room gives a 700-long
            // table along X. The value is used as computed, so a side of 500 or less gives zero or
            // negative length.
            tableDim -= 500;
            // The table is centred on the room horizontally with its origin 150 below the room
            // centre. Before rotation its size is length by 75 tall by 100 wide.
            createTable(Matrix.CreateRotationY(rotation) * Matrix.CreateTranslation(room.centre.X, room.centre.Y - 150f, room.centre.Z), new Vector3(tableDim, 75f, 100f));
            // The room receives the same position, size and rotation as the drawn table, so any
            // edit to one of these two calls needs the same edit in the other.
            room.addGenericDecorModel(new Vector3(room.centre.X, room.centre.Y - 150f, room.centre.Z), new Vector3(tableDim, 75f, 100f), rotation);
        }
    }
}
