/*
 * Builds the vertex geometry for a console table, a coffee table, a dining chair and the small
 * ornaments placed on tables, from box, quad, tube and cylinder primitives. Each part is placed by
 * a matrix chain read left to right in XNA's row-vector convention: a local rotation or offset is
 * applied first, then the caller's world matrix, and sizes and offsets are multiplied by scale.
 * The two table builders first lay down their fixed structure and then call a decorate method,
 * which uses Game1.random to choose ornaments for fixed slots on the top. Vases and candles also
 * draw their own dimensions and texture regions from Game1.random. Every random choice comes from
 * that one shared generator, so changing the order or number of calls changes every later result.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MyFirstLibrary;

namespace ScaryHouse
{
    public partial class RoomDecorVertex
    {
        // decorations for House.CONSOLE_TABLE
        private void addConsoleTable(Matrix world, float scale)
        {
            // The top is 100 wide, 2 thick and 50 deep, centred at height 47, so it spans 46 to 48
            // when boxes are centred on their translations, as the stacking in this file implies.
            addInCompleteCube(new Vector3(100, 2, 50) * scale, new[] { true, true, true, true, true, true }, // table plane
                Matrix.CreateTranslation(new Vector3(0, 47, 0) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            // A slightly smaller 96 by 46 slab centred at 45.5 fills 45 to 46, directly under the
            // top and inset 2 units on each side.
            addInCompleteCube(new Vector3(96, 1, 46) * scale, new[] { true, true, true, true, true, true }, // table plane
                Matrix.CreateTranslation(new Vector3(0, 45.5f, 0) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));

            // Each side panel is a 40 by 20 quad turned 90° about Y and then moved to x = ±45. It
            // spans 40 units in z, from -20 to 20, between heights 25 and 45.
            addQuad(new Vector3(40, 20, 0) * scale,
                Matrix.CreateRotationY(MathHelper.PiOver2) *
                Matrix.CreateTranslation(new Vector3(45, 35, 0) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024)); // x(+)
            addQuad(new Vector3(40, 20, 0) * scale,
                Matrix.CreateRotationY(-MathHelper.PiOver2) *
                Matrix.CreateTranslation(new Vector3(-45, 35, 0) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024)); // x(-)
            // The rear panel is turned 180° and pushed to z = -20. Its 90-unit width runs from x =
            // -45 to 45, meeting the ends of both side panels.
            addQuad(new Vector3(90, 20, 0) * scale,
                Matrix.CreateRotationY(MathHelper.Pi) *
                Matrix.CreateTranslation(new Vector3(0, 35, -20) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024)); // z(-)

            // Here the offset is applied before the 180° Y rotation, which maps (x, y, z) to (-x,
            // y, -z). This block therefore ends at (21, 37, -21) in table space, and the frame
            // pieces below follow it the same way.
            addInCompleteCube(new Vector3(41, 14, 3) * scale, new[] { true, false, true, true, true, true }, // tv block
                Matrix.CreateTranslation(new Vector3(-21, 37, 21) * scale) * Matrix.CreateRotationY(MathHelper.Pi) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(37, 1, 1) * scale, new[] { true, false, true, true, true, true }, // tv support
                Matrix.CreateTranslation(new Vector3(-21, 42, 23) * scale) * Matrix.CreateRotationY(MathHelper.Pi) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(37, 1, 1) * scale, new[] { true, false, true, true, true, true }, // tv support
                Matrix.CreateTranslation(new Vector3(-21, 32, 23) * scale) * Matrix.CreateRotationY(MathHelper.Pi) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(1, 10, 1) * scale, new[] { true, false, true, true, true, true }, // tv support
                Matrix.CreateTranslation(new Vector3(-39, 37, 23) * scale) * Matrix.CreateRotationY(MathHelper.Pi) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(1, 10, 1) * scale, new[] { true, false, true, true, true, true }, // tv support
                Matrix.CreateTranslation(new Vector3(-3, 37, 23) * scale) * Matrix.CreateRotationY(MathHelper.Pi) * world,
                new Vector2(512, 769), new Vector2(768, 1024));

            // A rotation of π/2 about Y maps (x, z) to (z, -x), so this ring ends at (20.5, 37,
            // -21), the same depth as the blocks. It uses a different texture region from the rest
            // of the table.
            addIncompleteTube(4 * scale, 3.5f * scale, 4 * scale, 3.5f * scale, 1 * scale, 32, 16, true, true, // tv support
                Matrix.CreateTranslation(new Vector3(21, 37, 20.5f) * scale) * Matrix.CreateRotationY(MathHelper.Pi * 0.5f) * world,
                new Vector2(0, 769), new Vector2(256, 1024));
            // Mirror of the first block: (21, 37, 21) rotated 180° lands at (-21, 37, -21). The
            // support pieces that follow mirror the first set in the same way.
            addInCompleteCube(new Vector3(41, 14, 3) * scale, new[] { true, false, true, true, true, true }, // tv block
                Matrix.CreateTranslation(new Vector3(21, 37, 21) * scale) * Matrix.CreateRotationY(MathHelper.Pi) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(37, 1, 1) * scale, new[] { true, false, true, true, true, true }, // tv support
                Matrix.CreateTranslation(new Vector3(21, 42, 23) * scale) * Matrix.CreateRotationY(MathHelper.Pi) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(37, 1, 1) * scale, new[] { true, false, true, true, true, true }, // tv support
                Matrix.CreateTranslation(new Vector3(21, 32, 23) * scale) * Matrix.CreateRotationY(MathHelper.Pi) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(1, 10, 1) * scale, new[] { true, false, true, true, true, true }, // tv support
                Matrix.CreateTranslation(new Vector3(39, 37, 23) * scale) * Matrix.CreateRotationY(MathHelper.Pi) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(1, 10, 1) * scale, new[] { true, false, true, true, true, true }, // tv support
                Matrix.CreateTranslation(new Vector3(3, 37, 23) * scale) * Matrix.CreateRotationY(MathHelper.Pi) * world,
                new Vector2(512, 769), new Vector2(768, 1024));

            // The same rotation takes (21, 37, -20.5) to (-20.5, 37, -21), in front of the second
            // block.
            addIncompleteTube(4 * scale, 3.5f * scale, 4 * scale, 3.5f * scale, 1 * scale, 32, 16, true, true, // tv support
                Matrix.CreateTranslation(new Vector3(21, 37, -20.5f) * scale) * Matrix.CreateRotationY(MathHelper.Pi * 0.5f) * world,
                new Vector2(0, 769), new Vector2(256, 1024));

            // The four 5 by 20 by 5 blocks sit at (±45, ±20), the corners where the three panels
            // meet, and cover the same 25 to 45 height band.
            addInCompleteCube(new Vector3(5, 20, 5) * scale, new[] { true, true, true, true, true, true },// basement nearby walls
                Matrix.CreateTranslation(new Vector3(-45, 35, -20) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(5, 20, 5) * scale, new[] { true, true, true, true, true, true },// basement nearby walls
                Matrix.CreateTranslation(new Vector3(-45, 35, 20) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(5, 20, 5) * scale, new[] { true, true, true, true, true, true },// basement nearby walls
                Matrix.CreateTranslation(new Vector3(45, 35, -20) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(5, 20, 5) * scale, new[] { true, true, true, true, true, true },// basement nearby walls
                Matrix.CreateTranslation(new Vector3(45, 35, 20) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));

            // The four legs use the same (±45, ±20) columns as the corner blocks.
            addInCompleteCube(new Vector3(4, 50, 4) * scale, new[] { true, true, true, true, true, true }, // support
                Matrix.CreateTranslation(new Vector3(-45, 0, -20) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(4, 50, 4) * scale, new[] { true, true, true, true, true, true }, // support
                Matrix.CreateTranslation(new Vector3(-45, 0, 20) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(4, 50, 4) * scale, new[] { true, true, true, true, true, true }, // support
                Matrix.CreateTranslation(new Vector3(45, 0, -20) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(4, 50, 4) * scale, new[] { true, true, true, true, true, true }, // support
                Matrix.CreateTranslation(new Vector3(45, 0, 20) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));

            // Decoration receives the unscaled world matrix and the same scale. The slot offsets
            // inside are fixed numbers that are not multiplied by scale.
            decorateConsoleTable(world, scale);
        }

        private void decorateConsoleTable(Matrix world, float scale)
        {
            // Next(0, 3) yields 0, 1 or 2 with equal odds: far only, near only, or both. At least
            // one group of slots is therefore filled every time. Near covers the two flanking
            // slots at x = +50 and x = -50, and far covers the centre slot at x = 0.
            bool near = false;
            bool far = false;
            switch (Game1.random.Next(0, 3))
            {
                case 0:
                    far = true;
                    break;
                case 1:
                    near = true;
                    break;
                case 2:
                    far = true;
                    near = true;
                    break;
            }
            // Keeps the table to at most one clock. The first flanking slot or the centre slot
            // sets this flag when it places a clock, and every later slot that would place a clock
            // puts a vase there instead.
            bool clock = false;

            if (near)
            {
                // Next(1, 6) yields 1 to 5 and each value has a case, so an active flanking slot
                // is never left empty. The lamp gets size argument 2, and the other ornaments get
                // 1.
                switch (Game1.random.Next(1, 6))
                {
                    case 1:
                        addLamp(
                            Matrix.CreateTranslation(new Vector3(50, 50 + 22, 10)) *
                            world, 2);
                        break;
                    case 2:
                        addVase(
                            Matrix.CreateTranslation(new Vector3(50, 50 + 22, 10)) * world,
                            1);
                        break;
                    case 3:
                        addCandleDisplay(
                            Matrix.CreateTranslation(new Vector3(50, 50 + 22, 10)) *
                            world, 1);
                        break;
                    case 4:
                        // 45 × ToRadians(1) is π/4. The clock and the box turn 45° about their own
                        // vertical axis before moving to the slot; the slot at x = -50 uses -45°
                        // to mirror them.
                        addDecorativeClock(Matrix.CreateRotationY(45 * MathHelper.ToRadians(1)) *
                                           Matrix.CreateTranslation(new Vector3(50, 50 + 22, 10)) *
                                           world, 1);
                        clock = true;
                        break;
                    case 5:
                        addDecorativeBox(Matrix.CreateRotationY(45 * MathHelper.ToRadians(1)) *
                                         Matrix.CreateTranslation(new Vector3(50, 50 + 22, 10)) *
                                         world, 1);
                        break;
                }
            }

            // Centre slot. Ornaments here are placed without a rotation.
            if (far)
            {
                switch (Game1.random.Next(0, 3))
                {
                    case 0:
                        addVase(
                            Matrix.CreateTranslation(new Vector3(0, 72, 10)) * world, 1);
                        break;
                    case 1:
                        // If the right slot already holds a clock, the centre gets a vase, which
                        // keeps the one-clock rule.
                        if (clock)
                        {
                            addVase(
                            Matrix.CreateTranslation(new Vector3(0, 72, 10)) * world, 1);
                        }
                        else
                        {
                            addDecorativeClock(Matrix.CreateTranslation(new Vector3(0, 72, 10)) *
                                               world, 1);
                            clock = true;
                        }
                        break;
                    case 2:
                        addDecorativeBox(Matrix.CreateTranslation(new Vector3(0, 72, 10)) *
                                         world, 1);
                        break;
                }
            }

            // This draw is separate from the one for the right slot, so the two flanking ornaments
            // can differ. The draw order of right, centre, then left decides which slot a clock
            // can claim first.
            if (near)
            {
                switch (Game1.random.Next(1, 6))
                {
                    case 1:
                        addLamp(
                            Matrix.CreateTranslation(new Vector3(-50, 50 + 22, 10)) *
                            world, 2);
                        break;
                    case 2:
                        addVase(
                            Matrix.CreateTranslation(new Vector3(-50, 50 + 22, 10)) * world,
                            1);
                        break;
                    case 3:
                        addCandleDisplay(
                            Matrix.CreateTranslation(new Vector3(-50, 50 + 22, 10)) *
                            world, 1);
                        break;
                    case 4:
                        // Last slot, so the flag is only read here. A vase replaces the clock if
                        // one already stands on the table.
                        if (clock)
                        {
                            addVase(
                                Matrix.CreateTranslation(new Vector3(-50, 50 + 22, 10)) * world,
                                1);
                        }
                        else
                        {
                            addDecorativeClock(Matrix.CreateRotationY(-45 * MathHelper.ToRadians(1)) *
                                               Matrix.CreateTranslation(new Vector3(-50, 50 + 22, 10)) *
                                               world, 1);
                        }
                        break;
                    case 5:
                        addDecorativeBox(Matrix.CreateRotationY(-45 * MathHelper.ToRadians(1)) *
                                         Matrix.CreateTranslation(new Vector3(-50, 50 + 22, 10)) *
                                         world, 1);
                        break;
                }
            }

        }

        // decorations for House.COFFEE_TABLE
        private void addCoffeeTable(Matrix world, float scale)
        {
            // The 5-thick top centred at 47.5 spans 45 to 50.
            addInCompleteCube(new Vector3(100, 5, 100) * scale, new[] { true, true, true, true, true, true }, // table plane
                Matrix.CreateTranslation(new Vector3(0, 47.5f, 0) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            // A 96 by 96 skirt centred at 42.5 fills 40 to 45, under the top. Its flag array
            // differs from the top's in the third entry.
            addInCompleteCube(new Vector3(96, 5, 96) * scale, new[] { true, true, false, true, true, true }, // table plane
                Matrix.CreateTranslation(new Vector3(0, 42.5f, 0) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));

            // Legs 10 wide and 40 tall, centred at height 20, span 0 to 40 and end at the skirt.
            // At x and z = ±43, their outer faces reach 48, flush with the skirt's half-width of
            // 48.
            addInCompleteCube(new Vector3(10, 40, 10) * scale, new[] { true, true, false, true, false, true }, // supports
                Matrix.CreateTranslation(new Vector3(43, 20, 43) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(10, 40, 10) * scale, new[] { true, true, false, true, false, true }, // supports
                Matrix.CreateTranslation(new Vector3(43, 20, -43) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(10, 40, 10) * scale, new[] { true, true, false, true, false, true }, // supports
                Matrix.CreateTranslation(new Vector3(-43, 20, 43) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(10, 40, 10) * scale, new[] { true, true, false, true, false, true }, // supports
                Matrix.CreateTranslation(new Vector3(-43, 20, -43) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));

            // The ornament origin is lifted to 47.5 + 2.5 = 50 units times scale, the top surface
            // of the table. The ornament itself is sized with scale 1.
            decorateCoffeeTable(Matrix.CreateTranslation(new Vector3(0, 47.5f + 2.5f, 0) * scale) * world, 1);
        }

        private void decorateCoffeeTable(Matrix world, float scale)
        {
            // Each outcome has a one-in-three chance: nothing, a vase, or a candle display.
            switch (Game1.random.Next(0, 3))
            {
                case 0: // no decoration
                    break;
                case 1:
                    addVase(world, scale);
                    break;
                case 2:
                    addCandleDisplay(world, scale);
                    break;
            }
        }

        private void addDiningChair(Matrix world, float scale)
        {
            // seatDim.Y is the seat's top height and seatDim.Z its depth. The seat is a trapezoid
            // 40 units wide (back) at +Z and 50 units wide (front) at -Z, and the legs follow
            // those two widths.
            Vector3 seatDim = new Vector3(40, 45, 45);
            float back = 40;
            float front = 50;
            float backHeight = 2.5f;
            float backTopHeight = 60;
            float backThickness = 2.5f;
            // The back tilt is 0.175 radians, about 10°. Every back piece applies it after
            // backTranslation, so the whole back assembly pivots as one about the chair's local
            // origin.
            float backAngle = 0.175f;
            // Already multiplied by scale, so the chains below apply it as its own matrix rather
            // than inside the scaled local offset.
            Vector3 backTranslation = new Vector3(0, 4, -8.5f) * scale;

            // The bottom rail is 6 tall for a back height of 60. It is centred at 45 + 3 = 48, and
            // at z = 22.5 - 1.25 = 21.25, flush with the rear of the seat.
            float backBottomHeight = backTopHeight * 0.1f;
            addInCompleteCube(new Vector3(back, backBottomHeight, backThickness), false, true, true, true, true, true, true,
                Matrix.CreateTranslation(
                    new Vector3(0, seatDim.Y + backBottomHeight * 0.5f,
                        seatDim.Z * 0.5f - backThickness * 0.5f) * scale) * Matrix.CreateTranslation(backTranslation) *
                Matrix.CreateRotationX(backAngle) * world, new Vector2(512, 769), new Vector2(768, 1024));

            // The top rail is a quarter of the back height, 15 for 60.
            float topRailHeight = backTopHeight * 0.25f;
            addInCompleteCube(new Vector3(back, topRailHeight, backThickness), false, true, true, true, true, true, true,
                Matrix.CreateTranslation(
                    new Vector3(0, seatDim.Y + backTopHeight - topRailHeight * 0.5f,
                        seatDim.Z * 0.5f - backThickness * 0.5f) * scale) * Matrix.CreateTranslation(backTranslation) *
                Matrix.CreateRotationX(backAngle) * world, new Vector2(512, 769), new Vector2(768, 1024));

            float backHolderWidth = backThickness * 0.8f;
            float backHolderedge = 7.5f;
            // 60 - (15 + 6) = 39 is the gap between the rails. The holders span heights 51 to 90,
            // from the top of the bottom rail (45 to 51) to the underside of the top rail (90 to
            // 105).
            float backHolderHeight = backTopHeight - (topRailHeight + backBottomHeight);
            int backHolderNumber = 4;
            for (int i = 0; i < backHolderNumber; i++)
            {
                // The x formula spreads the holders so the outer two touch the back's edges. With
                // back 40 and edge 7.5, the step is 32.5 / 3 ≈ 10.83 and i = 0 gives -20 + 3.75 =
                // -16.25. i = 3 gives 16.25, so the outer faces land at ±20. backHolderNumber must
                // be at least 2, or the step's divisor is zero.
                addInCompleteCube(new Vector3(backHolderedge, backHolderHeight, backHolderWidth), false, true, true, false,
                    true, false, true,
                    Matrix.CreateTranslation(
                        new Vector3(
                            -(back * 0.5f) + i * ((back - backHolderedge) / (backHolderNumber - 1)) + backHolderedge * 0.5f,
                            seatDim.Y + backBottomHeight + backHolderHeight * 0.5f,
                            seatDim.Z * 0.5f - backThickness * 0.5f) * scale) *
                    Matrix.CreateTranslation(backTranslation) * Matrix.CreateRotationX(backAngle) * world,
                    new Vector2(512, 769), new Vector2(768, 1024));
            }

            // The four corners lie in a plane with third coordinate backHeight. Rotating 90° about
            // X maps (x, y, z) to (x, -z, y), so the 40-wide edge at y = +22.5 ends at z = +22.5
            // over the back legs. The seat is then lifted to 45 - 1.25 = 43.75 and spans 42.5 to
            // 45.
            addInCompleteCube(new Vector3(-(back * 0.5f), seatDim.Z * 0.5f, backHeight) * scale,
                new Vector3(back * 0.5f, seatDim.Z * 0.5f, backHeight) * scale,
                new Vector3(-(front * 0.5f), -(seatDim.Z * 0.5f), backHeight) * scale,
                new Vector3(front * 0.5f, -(seatDim.Z * 0.5f), backHeight) * scale, false, true, true, true, true, true, true,
                Matrix.CreateRotationX(MathHelper.ToRadians(90)) *
                Matrix.CreateTranslation(new Vector3(0, seatDim.Y - backHeight * 0.5f, 0) * scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));

            // 45 - 2.5 = 42.5. Centred at half that height, each leg runs from the floor to the
            // seat's underside.
            float legHeight = seatDim.Y - backHeight;
            float legWidth = 4;
            // Each leg is inset by half its width from a seat corner. The back legs stand at x =
            // ±18, z = 20.5, and the front legs at x = ±23, z = -20.5.
            addInCompleteCube(new Vector3(legWidth, legHeight, legWidth) * scale, new[] { true, true, false, true, false, true },
                Matrix.CreateTranslation(
                    new Vector3(back * 0.5f - legWidth * 0.5f, legHeight * 0.5f, seatDim.Z * 0.5f - legWidth * 0.5f) *
                    scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(legWidth, legHeight, legWidth) * scale, new[] { true, true, false, true, false, true },
                Matrix.CreateTranslation(
                    new Vector3(front * 0.5f - legWidth * 0.5f, legHeight * 0.5f, -(seatDim.Z * 0.5f) + legWidth * 0.5f) *
                    scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(legWidth, legHeight, legWidth) * scale, new[] { true, true, false, true, false, true },
                Matrix.CreateTranslation(
                    new Vector3(-(back * 0.5f) + legWidth * 0.5f, legHeight * 0.5f, seatDim.Z * 0.5f - legWidth * 0.5f) *
                    scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
            addInCompleteCube(new Vector3(legWidth, legHeight, legWidth) * scale, new[] { true, true, false, true, false, true },
                Matrix.CreateTranslation(
                    new Vector3(-(front * 0.5f) + legWidth * 0.5f, legHeight * 0.5f, -(seatDim.Z * 0.5f) + legWidth * 0.5f) *
                    scale) * world,
                new Vector2(512, 769), new Vector2(768, 1024));
        }

        /// <summary>
        /// World matrix should be a translation into a place on coffeetable in world
        /// </summary>
        private void addVase(Matrix world, float scale)
        {
            // The zeros only satisfy definite assignment, because every value Next(0, 4) can
            // return assigns all three. Upper bounds of Next are exclusive. Case 0 gives a low
            // bowl: height 5–10, top radius 19–20, base 9–10. Case 1 gives a straight cylinder of
            // radius 5–10. Case 2 widens toward the top (base 5–10, top 11–20), and case 3 narrows
            // toward it (base 11–15, top 5–10).
            float vaseHeight = 0;
            float topRadius = 0;
            float bottomRadius = 0;
            switch (Game1.random.Next(0, 4))
            {
                case 0:
                    vaseHeight = Game1.random.Next(5, 11);
                    topRadius = Game1.random.Next(19, 21);
                    bottomRadius = Game1.random.Next(9, 11);
                    break;
                case 1:
                    vaseHeight = Game1.random.Next(20, 51);
                    topRadius = Game1.random.Next(5, 11);
                    bottomRadius = topRadius;
                    break;
                case 2:
                    vaseHeight = Game1.random.Next(20, 51);
                    topRadius = Game1.random.Next(11, 21);
                    bottomRadius = Game1.random.Next(5, 11);
                    break;
                case 3:
                    vaseHeight = Game1.random.Next(20, 51);
                    topRadius = Game1.random.Next(5, 11);
                    bottomRadius = Game1.random.Next(11, 16);
                    break;
            }
            Vector2 uvTopLeft = Vector2.Zero;
            Vector2 uvBotRight = Vector2.Zero;
            // Picks one of four texture rectangles: two column ranges (384–448 or 489–512) crossed
            // with two 64-pixel rows. The "- 1" keeps each row's bottom inside its own band, for
            // example 768 + 64 - 1 = 831 for the first row.
            switch (Game1.random.Next(0, 4))
            {
                case 0:
                    uvTopLeft.X = 384;
                    uvBotRight.X = 448;
                    uvTopLeft.Y = 768;
                    uvBotRight.Y = 768 + 64 - 1;
                    break;
                case 1:
                    uvTopLeft.X = 489;
                    uvBotRight.X = 512;
                    uvTopLeft.Y = 768;
                    uvBotRight.Y = 768 + 64 - 1;
                    break;
                case 2:
                    uvTopLeft.X = 384;
                    uvBotRight.X = 448;
                    uvTopLeft.Y = 768 + 64;
                    uvBotRight.Y = 768 + 64 * 2 - 1;
                    break;
                case 3:
                    uvTopLeft.X = 489;
                    uvBotRight.X = 512;
                    uvTopLeft.Y = 768 + 64;
                    uvBotRight.Y = 768 + 64 * 2 - 1;
                    break;
            }
            // Each radius is paired with a value 1 smaller, so top and base have the same 1-unit
            // difference. The integer after the height is drawn from 3 to 10. The tube is raised
            // by half its height, so it stands on the point given by world.
            addTube(topRadius, topRadius - 1, bottomRadius, bottomRadius - 1, vaseHeight,
                Game1.random.Next(3, 11), true, true, Matrix.CreateTranslation(0, vaseHeight * 0.5f, 0) *
                    world, uvTopLeft, uvBotRight);
        }

        private void addCandleDisplay(Matrix world, float scale)
        {
            // The platform is 1 unit tall and raised by half of that, so its base rests on the
            // world point. All candles are positioned relative to this matrix.
            Matrix platformWorld = Matrix.CreateTranslation(new Vector3(0, 0.5f, 0) * scale) *
                                          world;
            addCylinder(20*scale,20*scale,1*scale,20,false,true,false, platformWorld,
                new Vector2(0,769),new Vector2(256,1024));
            // The centre candle is always placed, so a display has at least one candle.
            addCandle(platformWorld,scale);
            for (int i = 0; i < 6; i++)
            {
                // Each of the six ring positions is skipped with odds 1 in 5, so a display holds 1
                // to 7 candles.
                if (Game1.random.Next(0,5) == 0) continue;
                // The offset of 10 along Z is applied before the Y rotation of i·π/3, which places
                // the candles on a circle of radius 10 × scale at 60° steps. For example, i = 3
                // puts a candle at z = -10.
                addCandle(Matrix.CreateTranslation(0,0,10*scale) *
                                           Matrix.CreateRotationY((float)(Math.PI/3*i)) * platformWorld
                    ,scale);
            }
        }

        private void addCandle(Matrix world, float scale)
        {
            // Height is 5 to 30 units. Radius is drawn as 20 to 60 and divided by 10, giving 2.0
            // to 6.0 in tenths.
            float height = Game1.random.Next(5, 31);
            float radius = Game1.random.Next(20, 61)/10f;
            Matrix candleWorld = Matrix.CreateTranslation(new Vector3(0, height*0.5f, 0)*scale)*world;
            addCylinder(radius*scale,radius*scale,height*scale,20,false,true,false, candleWorld,
                new Vector2(0, 769), new Vector2(256, 1024));

            // These translations are pre-multiplied onto candleWorld, so they add up. This one
            // moves the origin from the body's centre to its top, and the next lifts it by half
            // the wick's height. For example, a body of 20 and a wick of 1.0 put the wick's centre
            // at 20.5 above the candle's base, times scale.
            candleWorld = Matrix.CreateTranslation(new Vector3(0, height*0.5f, 0)*scale)*candleWorld;
            height = Game1.random.Next(5, 21)/10f;
            candleWorld = Matrix.CreateTranslation(new Vector3(0, height*0.5f,0)*scale)*candleWorld;
            // The wick is a thin 0.25-radius cylinder. It passes zero for both texture corners,
            // and 3 where the body passes 20.
            addCylinder(0.25f*scale,0.25f*scale,height*scale,3,false,true,false, candleWorld,
                Vector2.Zero, Vector2.Zero);
        }

        /// <summary>
        /// World matrix should be a translation into a place on coffeetable in world
        /// </summary>
        private void addDecorativeClock(Matrix world, float scale)
        {
            // A 4-tall base centred at 2 spans 0 to 4.
            addInCompleteCube(new Vector3(22,4,12)*scale, new[]{true,true,true,true,true,true},
                Matrix.CreateTranslation(new Vector3(0,2,0)*scale)*world,
                new Vector2(384, 897), new Vector2(512, 1024));
            // The 20-tall body centred at 14 spans 4 to 24, between the base and the cap. Three of
            // its six flags are false.
            addInCompleteCube(new Vector3(20,20,10)*scale, new[]{true,false,false,true,false,true},
                Matrix.CreateTranslation(new Vector3(0,14,0)*scale)*world,
                new Vector2(384, 897), new Vector2(512, 1024));
            // The face quad matches the body's size and height but uses its own texture region. It
            // is turned 180° about Y, and its offset is not multiplied by scale, unlike the
            // body's.
            addQuad(new Vector3(20,20,10)*scale,
                Matrix.CreateRotationY(MathHelper.Pi)*Matrix.CreateTranslation(new Vector3(0,14,0)) *world,
                new Vector2(256, 897), new Vector2(384, 1024));
            // The cap, centred at 26, spans 24 to 28 and repeats the base's size and texture
            // region.
            addInCompleteCube(new Vector3(22,4,12)*scale, new[]{true,true,true,true,true,true},
                Matrix.CreateTranslation(new Vector3(0,26,0)*scale)*world,
                new Vector2(384, 897), new Vector2(512, 1024));
        }
    }
}
