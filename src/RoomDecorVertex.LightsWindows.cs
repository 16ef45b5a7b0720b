/*
 * Builds vertex geometry for light fittings, a wall light switch and boarded-up windows by
 * combining cylinders, tubes and partial cubes through the add helpers of this partial class. Each
 * fitting method takes a world matrix and a scale, and every part offset is multiplied by scale so
 * the whole fitting grows uniformly. addWindows spaces windows along the room's outside walls and
 * passes each placement to createWindow. createWindow stacks randomly sized planks and may add
 * extra diagonal planks, calling setPlankUVs right after each plank to rewrite the texture
 * coordinates of the vertices just appended. All randomness comes from the shared Game1.random, so
 * changing the number or order of draws shifts every later random result.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

namespace ScaryHouse
{
    public partial class RoomDecorVertex
    {
        /// <summary>
        /// Stacks the parts downward from the world origin at offsets 0, -0.75, -6, -11, -12.5 and
        /// -14 (times scale). In XNA's row-vector convention the leftmost matrix applies first, so
        /// each part is rotated, then offset, then placed by world.
        /// </summary>
        private void addCeilingLight(Matrix world, float scale)
        {
            //Sphere
            addCylinder(5f * scale, 5f * scale, 1f * scale, 20, false, false, true,
                    Matrix.CreateTranslation(new Vector3(0, 0, 0) * scale) * world,
                    new Vector2(0f, 769f),
                    new Vector2(256f, 1024f));

            //Holder
            addCylinder(2.5f * scale, 2.5f * scale, 0.5f * scale, 20, false, false, true,
                    Matrix.CreateTranslation(new Vector3(0, -0.75f, 0) * scale) * world,
                    new Vector2(0f, 769f),
                    new Vector2(256f, 1024f));

            //Cap for Wire
            addCylinder(0.1f * scale, 0.1f * scale, 10f * scale, 10, false, false, false,
                    Matrix.CreateTranslation(new Vector3(0, -6, 0) * scale) * world,
                    new Vector2(1408f, 444f),
                    new Vector2(1476f, 512f));

            //Holder
            addCylinder(1.5f * scale, 1.5f * scale, 0.5f * scale, 20, false, true, true,
                    Matrix.CreateRotationX(Constants.degreeToRadian(0)) * Matrix.CreateTranslation(new Vector3(0, -11, 0) * scale) * world,
                    new Vector2(0f, 769f),
                    new Vector2(256f, 1024f));

            //Connector
            addCylinder(1f * scale, 1f * scale, 2.5f * scale, 20, false, false, true,
                    Matrix.CreateRotationX(Constants.degreeToRadian(0)) * Matrix.CreateTranslation(new Vector3(0, -12.5f, 0) * scale) * world,
                    new Vector2(1408f, 444f),
                    new Vector2(1476f, 512f));


            //Ceiling Holder
            addCylinder(4f * scale, 6.5f * scale, 8f * scale, 20, true, false, false,
                    Matrix.CreateRotationX(Constants.degreeToRadian(0)) * Matrix.CreateTranslation(new Vector3(0, -14, 0) * scale) * world,
                    new Vector2(1476f, 444f),
                    new Vector2(1536f, 512f));

            // Two thin bars of length 8.4 at the holder height of -11. The second is the same bar
            // turned 90 degrees about Y, so together they form a cross. Both pass false for the
            // first two of the six face flags.
            addInCompleteCube(new Vector3(0.25f, 0.25f, 8.4f) * scale,
                     new bool[] { false, false, true, true, true, true },
                     Matrix.CreateTranslation(new Vector3(0, -11, 0) * scale) * world,
                     new Vector2(0f, 769f),
                    new Vector2(256f, 1024f));

            addInCompleteCube(new Vector3(0.25f, 0.25f, 8.4f) * scale,
                    new bool[] { false, false, true, true, true, true },
                     Matrix.CreateRotationY(Constants.degreeToRadian(90)) * Matrix.CreateTranslation(new Vector3(0, -11, 0) * scale) * world,
                     new Vector2(0f, 769f),
                    new Vector2(256f, 1024f));

        }

        /// <summary>
        /// Builds upward from the floor: a base disc at 0.5, then a 1 x 1 x 20 stand turned 90
        /// degrees about X so its long side runs vertically, centred at y = 10. The holder,
        /// connector and shade sit between 16.75 and 20.25.
        /// </summary>
        private void addLamp(Matrix world, float scale)
        {
            //Holder
            addCylinder(5f * scale, 5f * scale, 1f * scale, 20, false, true, false,
                   Matrix.CreateTranslation(new Vector3(0, 0.5f, 0) * scale) * world,
                    new Vector2(0f, 769f),
                    new Vector2(256f, 1024f));

            //Stand
            addInCompleteCube(new Vector3(1f, 1f, 20f) * scale,
                    new bool[] { true, false, true, true, true, true },
                    Matrix.CreateRotationX(Constants.degreeToRadian(90)) * Matrix.CreateTranslation(new Vector3(0, 10, 0) * scale) * world,
                    new Vector2(0f, 769f),
                    new Vector2(256f, 1024f));

            //Holder
            addCylinder(1.5f * scale, 1.5f * scale, 0.5f * scale, 20, false, true, true,
                    Matrix.CreateRotationX(Constants.degreeToRadian(0)) * Matrix.CreateTranslation(new Vector3(0, 18.75f, 0) * scale) * world,
                    new Vector2(0f, 769f),
                    new Vector2(256f, 1024f));

            //Connector
            addCylinder(1f * scale, 1f * scale, 2.5f * scale, 20, false, true, false,
                   Matrix.CreateRotationX(Constants.degreeToRadian(0)) * Matrix.CreateTranslation(new Vector3(0, 20.25f, 0) * scale) * world,
                    new Vector2(1408f, 444f),
                    new Vector2(1476f, 512f));


            //Ceiling holder
            addCylinder(4f * scale, 6.5f * scale, 8f * scale, 20, true, false, false,
                   Matrix.CreateRotationX(Constants.degreeToRadian(0)) * Matrix.CreateTranslation(new Vector3(0, 19, 0) * scale) * world,
                    new Vector2(1476f, 444f),
                    new Vector2(1536f, 512f));

            // The same crossed pair of bars as in addCeilingLight, longer (11.7) and set at 16.75.
            addInCompleteCube(new Vector3(0.25f, 0.25f, 11.7f) * scale,
                    new bool[] { false, false, true, true, true, true },
                     Matrix.CreateTranslation(new Vector3(0, 16.75f, 0) * scale) * world,
                     new Vector2(0f, 769f),
                    new Vector2(256f, 1024f));

            addInCompleteCube(new Vector3(0.25f, 0.25f, 11.7f) * scale,
                    new bool[] { false, false, true, true, true, true },
                     Matrix.CreateRotationY(Constants.degreeToRadian(90)) * Matrix.CreateTranslation(new Vector3(0, 16.75f, 0) * scale) * world,
                     new Vector2(0f, 769f),
                    new Vector2(256f, 1024f));
        }

        /// <summary>
        /// Hangs three concentric levels below the ceiling disc. At y = -30, -35 and -40 (times
        /// scale) each level has a hub cylinder of radius 5, 3 or 1, a tube ring of outer/inner
        /// radius 20/19, 15/14 or 10/9, and three spokes. The loop at the end places six holders on
        /// each ring.
        /// </summary>
        private void addChandelier(Matrix world, float scale)
        {
            //Roof Holder
            addCylinder(10f * scale, 10f * scale, 2f * scale, 20, false, false, true,
                    Matrix.CreateTranslation(new Vector3(0, 0, 0) * scale) * world,
                    new Vector2(0f, 769f),
                    new Vector2(256f, 1024f));

            //Chair Holder
            addCylinder(5f * scale, 5f * scale, 1f * scale, 20, false, false, true,
                    Matrix.CreateTranslation(new Vector3(0, -0.75f, 0) * scale) * world,
                     new Vector2(0f, 769f),
                    new Vector2(256f, 1024f));


            //Main Wires

            addCylinder(0.25f * scale, 0.25f * scale, 30f * scale, 3, false, false, false,
                    Matrix.CreateTranslation(new Vector3(0, -15, 0) * scale) * world,
                    new Vector2(1408f, 444f),
                    new Vector2(1476f, 512f));

            // The spokes are cylinders turned 90 degrees about X to lie flat. The Z rotation
            // before that, 0, 60 or -60 degrees, fans the three spokes 60 degrees apart, giving
            // six ends. Length 39 is twice 19.5, the radius of the first ring's holders.
            addCylinder(0.25f * scale, 0.25f * scale, 39f * scale, 3, false, false, false,
                    Matrix.CreateRotationX(Constants.degreeToRadian(90)) * Matrix.CreateTranslation(new Vector3(0, -30, 0) * scale) * world,
                   new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));

            addCylinder(0.25f * scale, 0.25f * scale, 39f * scale, 3, false, false, false,
                    Matrix.CreateRotationZ(Constants.degreeToRadian(60)) *Matrix.CreateRotationX(Constants.degreeToRadian(90)) * Matrix.CreateTranslation(new Vector3(0, -30, 0) * scale) * world,
                 new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));

            addCylinder(0.25f * scale, 0.25f * scale, 39f * scale, 3, false, false, false,
                    Matrix.CreateRotationZ(Constants.degreeToRadian(-60)) * Matrix.CreateRotationX(Constants.degreeToRadian(90)) * Matrix.CreateTranslation(new Vector3(0, -30, 0) * scale) * world,
                    new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));

            // Second-level spokes are offset by 30 degrees (30, 90, -30), matching the 30-degree
            // offset of the second ring's holders in the loop. Length 28 is twice 14, that tube's
            // inner radius.
            addCylinder(0.25f * scale, 0.25f * scale, 28f * scale, 3, false, false, false,
                    Matrix.CreateRotationZ(Constants.degreeToRadian(30)) * Matrix.CreateRotationX(Constants.degreeToRadian(90)) * Matrix.CreateTranslation(new Vector3(0, -35, 0) * scale) * world,
                   new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));

            addCylinder(0.25f * scale, 0.25f * scale, 28f * scale, 3, false, false, false,
                    Matrix.CreateRotationZ(Constants.degreeToRadian(90)) * Matrix.CreateRotationX(Constants.degreeToRadian(90)) * Matrix.CreateTranslation(new Vector3(0, -35, 0) * scale) * world,
                   new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));

            addCylinder(0.25f * scale, 0.25f * scale, 28f * scale, 3, false, false, false,
                    Matrix.CreateRotationZ(Constants.degreeToRadian(-30)) * Matrix.CreateRotationX(Constants.degreeToRadian(90)) * Matrix.CreateTranslation(new Vector3(0, -35, 0) * scale) * world,
                    new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));

            // The third level uses the same 0/60/-60 angles as the first. Length 18 is twice 9,
            // its tube's inner radius.
            addCylinder(0.25f * scale, 0.25f * scale, 18f * scale, 3, false, false, false,
                   Matrix.CreateRotationX(Constants.degreeToRadian(90)) * Matrix.CreateTranslation(new Vector3(0, -40, 0) * scale) * world,
                   new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));

            addCylinder(0.25f * scale, 0.25f * scale, 18f * scale, 3, false, false, false,
                    Matrix.CreateRotationZ(Constants.degreeToRadian(60)) *Matrix.CreateRotationX(Constants.degreeToRadian(90)) * Matrix.CreateTranslation(new Vector3(0, -40, 0) * scale) * world,
                  new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));

            addCylinder(0.25f * scale, 0.25f * scale, 18f * scale, 3, false, false, false,
                    Matrix.CreateRotationZ(Constants.degreeToRadian(-60)) *Matrix.CreateRotationX(Constants.degreeToRadian(90)) * Matrix.CreateTranslation(new Vector3(0, -40, 0) * scale) * world,
                   new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));

            //Main Circles
            addCylinder(5f * scale, 5f * scale, 5f * scale, 30, false, false, true,
                   Matrix.CreateTranslation(new Vector3(0, -30, 0) * scale) * world,
                   new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));

            // Each hub is 5 tall and its centre is 5 below the previous hub's, so the three make a
            // column that steps thinner toward the bottom.
            addCylinder(3f * scale, 3f * scale, 5f * scale, 30, false, false, true,
                    Matrix.CreateTranslation(new Vector3(0, -35, 0) * scale) * world,
                   new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));

            addCylinder(1f * scale, 1f * scale, 5f * scale, 30, false, false, true,
                    Matrix.CreateTranslation(new Vector3(0, -40, 0) * scale) * world,
                   new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));
            //Main Tubes
            addTube(20f * scale, 19f * scale, 20f * scale, 19f * scale, 1f * scale, 30,
                   true, true, Matrix.CreateTranslation(new Vector3(0, -30, 0) * scale) * world,
                   new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));

            addTube(15f * scale, 14f * scale, 15f * scale, 14f * scale, 1f * scale, 30,
                    true, true, Matrix.CreateTranslation(new Vector3(0, -35, 0) * scale) * world,
                   new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));

            addTube(10f * scale, 9f * scale, 10f * scale, 9f * scale, 1f * scale, 30,
                    true, true, Matrix.CreateTranslation(new Vector3(0, -40, 0) * scale) * world,
                   new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));


            // Six iterations at 60-degree steps cover the full circle. Each part is pushed out
            // along Z by 19.5, 14.5 or 9.5, turned about Y by its angle, then lowered. These radii
            // lie midway between each tube's inner and outer radius. For example, i = 2 puts the
            // first- and third-ring parts at 120 degrees and the second ring's at 150 degrees.
            for (int i = 0; i < 6; i++)
            {
                addCylinder(1f * scale, 1f * scale, 2.5f * scale, 20, false, false, true,
                    Matrix.CreateTranslation(new Vector3(0, 0, 19.5f) * scale) *
                    Matrix.CreateRotationY(Constants.degreeToRadian(60) * i) * Matrix.CreateTranslation(new Vector3(0, -28, 0) * scale) *
                    world ,
                    new Vector2(1408f, 444f),
                   new Vector2(1476f, 512f));

                // The cup is centred 1.5 below its connector at the same angle and radius.
                addCylinder(1.5f * scale, 1.5f * scale, 0.5f * scale, 20, false, true, true,
                   Matrix.CreateTranslation(new Vector3(0, 0, 19.5f) * scale) *
                   Matrix.CreateRotationY(Constants.degreeToRadian(60) * i) * Matrix.CreateTranslation(new Vector3(0, -29.5f, 0) * scale) *
                   world,
                   new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));

                //Second Ring

                addCylinder(1f * scale, 1f * scale, 2.5f * scale, 20, false, false, true,
                   Matrix.CreateTranslation(new Vector3(0, 0, 14.5f) * scale) *
                   Matrix.CreateRotationY(Constants.degreeToRadian(30) + (Constants.degreeToRadian(60) * i)) * Matrix.CreateTranslation(new Vector3(0, -33, 0) * scale) *
                   world,
                   new Vector2(1408f, 444f),
                   new Vector2(1476f, 512f));

                addCylinder(1.5f * scale, 1.5f * scale, 0.5f * scale, 20, false, true, true,
                   Matrix.CreateTranslation(new Vector3(0, 0, 14.5f) * scale) *
                   Matrix.CreateRotationY(Constants.degreeToRadian(30) +(Constants.degreeToRadian(60) * i)) * Matrix.CreateTranslation(new Vector3(0, -34.5f, 0) * scale) *
                   world,
                  new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));

                //Third Ring
                addCylinder(1f * scale, 1f * scale, 2.5f * scale, 20, false, false, true,
                  Matrix.CreateTranslation(new Vector3(0, 0, 9.5f) * scale) *
                  Matrix.CreateRotationY(Constants.degreeToRadian(60) * i) * Matrix.CreateTranslation(new Vector3(0, -38, 0) * scale) *
                  world,
                  new Vector2(1408f, 444f),
                   new Vector2(1476f, 512f));

                addCylinder(1.5f * scale, 1.5f * scale, 0.5f * scale, 20, false, true, true,
                   Matrix.CreateTranslation(new Vector3(0, 0, 9.5f) * scale) *
                   Matrix.CreateRotationY(Constants.degreeToRadian(60) * i) * Matrix.CreateTranslation(new Vector3(0, -39.5f, 0) * scale) *
                   world,
                  new Vector2(512f, 769f),
                   new Vector2(768f, 1024f));

            }
        }

        /// <summary>
        /// Puts one switch beside a randomly chosen active door. roomOrder is shuffled in place and
        /// the first index whose door is active is used. roomOrder is a field, so its shuffled
        /// order carries into the next call. If no door is active, no switch is added.
        /// </summary>
        private void addLightSwitch(Room room)
        {
            Game1.shuffleArray(ref roomOrder);

            for (int i = 0; i < roomOrder.Length; i++)
            {

                if (room.doors[roomOrder[i]].active)
                {
                    // The offset (90, 130, 2) is applied before the door's rotation of index times
                    // -90 degrees, so it is measured in the door's own frame. Door index 2, for
                    // example, turns it 180 degrees before it moves to the door centre. The second
                    // face is disabled, so its UV pair is just zeros. The first face samples the
                    // 64 x 64 square from (128,384) to (192,448), and the other four take 5-pixel
                    // strips along its edges, such as (187,384) to (192,448).
                    addInCompleteCube(new Vector3(10, 10, 2),
                    new bool[] { true, false, true, true, true, true },
                    Matrix.CreateRotationY(Constants.degreeToRadian(0)) * Matrix.CreateTranslation(new Vector3(90, 130, 2)) *
                    Matrix.CreateRotationY(Constants.degreeToRadian(roomOrder[i] * -90)) * Matrix.CreateTranslation(room.doors[roomOrder[i]].getCentre),
                    new Vector2[6] { new Vector2(128, 384), new Vector2(0, 0), new Vector2(128, 389), new Vector2(187, 384), new Vector2(128, 443), new Vector2(128, 384) },
                    new Vector2[6] { new Vector2(192, 448), new Vector2(0, 0), new Vector2(192, 394), new Vector2(192, 448), new Vector2(192, 448), new Vector2(133, 448) });
                    
                    // Stopping after the first placement gives a room at most one switch.
                    break;
                }
            }
        }


        /// <summary>
        /// For each wall flagged in outsideWall, fits floor(length / 300) windows and spaces them
        /// evenly, with equal gaps at both ends. On a 1000-long wall numOfStrips is 3 and space is
        /// 250, so windows sit 250, 500 and 750 from the wall's start. A wall shorter than 300 gets
        /// none. Every window is placed at the room centre's height.
        /// </summary>
        private void addWindows(Room room)
        {
            float stripSize = 300;

            // Wall 0 is the low-Z edge, running along X, with no rotation.
            if (outsideWall[0])
            {
                int numOfStrips = (int)(room.dimensions.X / stripSize);
                float space = room.dimensions.X / (numOfStrips + 1);
                for (int i = 0; i < numOfStrips; i++)
                {
                    createWindow(Matrix.CreateRotationY(Constants.degreeToRadian(0)) *  Matrix.CreateTranslation(room.centre.X - room.dimensions.X * 0.5f + ((i + 1) * space), room.centre.Y, room.centre.Z - room.dimensions.Z * 0.5f));
                }
            }
            // Wall 1 is the high-X edge, running along Z, turned -90 degrees.
            if (outsideWall[1])
            {
                int numOfStrips = (int)(room.dimensions.Z / stripSize);
                float space = room.dimensions.Z / (numOfStrips + 1);
                for (int i = 0; i < numOfStrips; i++)
                {
                    createWindow(Matrix.CreateRotationY(Constants.degreeToRadian(-90)) * Matrix.CreateTranslation(room.centre.X + room.dimensions.X * 0.5f, room.centre.Y, room.centre.Z - room.dimensions.Z * 0.5f + ((i + 1) * space)));
                }
            }
            // Wall 2 is the high-Z edge, running along X, turned 180 degrees.
            if (outsideWall[2])
            {
                int numOfStrips = (int)(room.dimensions.X / stripSize);
                float space = room.dimensions.X / (numOfStrips + 1);
                for (int i = 0; i < numOfStrips; i++)
                {
                    createWindow(Matrix.CreateRotationY(Constants.degreeToRadian(180)) * Matrix.CreateTranslation(room.centre.X - room.dimensions.X * 0.5f + ((i + 1) * space), room.centre.Y, room.centre.Z + room.dimensions.Z * 0.5f));
                }
            }
            // Wall 3 is the low-X edge, running along Z, turned 90 degrees.
            if (outsideWall[3])
            {
                int numOfStrips = (int)(room.dimensions.Z / stripSize);
                float space = room.dimensions.Z / (numOfStrips + 1);
                for (int i = 0; i < numOfStrips; i++)
                {
                    createWindow(Matrix.CreateRotationY(Constants.degreeToRadian(90)) * Matrix.CreateTranslation(room.centre.X - room.dimensions.X * 0.5f, room.centre.Y, room.centre.Z - room.dimensions.Z * 0.5f + ((i + 1) * space)));
                }
            }
        }

        /// <summary>
        /// Lays planks from the window's top edge (half its height) downward, each touching the
        /// last, up to 10 planks. It then adds one of three random extras.
        /// </summary>
        private void createWindow(Matrix world)
        {
            Matrix matrixToUse = Matrix.Identity;

            float sizeSoFar = Constants.windowDimensions.Y * 0.5f;

            Vector3 plank = randomisePlank();
            for (int i = 0; i < 10; i++)
            {
                //Plank
                matrixToUse = Matrix.CreateTranslation(new Vector3(0, sizeSoFar, plank.Z * 0.5f)) * world;
                // setPlankUVs must follow immediately, because it rewrites the last 30 vertices in
                // the list.
                addInCompleteCube(plank, new bool[] { true, false, true, true, true, true }, matrixToUse);
                setPlankUVs();

                // Stops once the current plank's lower edge passes below the window's bottom edge.
                // The check comes after the add, so the last plank may hang past that edge.
                if (sizeSoFar - plank.Y * 0.5f < -(Constants.windowDimensions.Y * 0.5f))
                {
                    break;
                }

                // Steps down by half the old plank's height plus half the new one's, so
                // neighbouring planks meet edge to edge. With a window height of 100, a first
                // plank of height 20 is centred at 50; a next plank of height 24 is centred at 50
                // - 10 - 12 = 28.
                sizeSoFar -= plank.Y * 0.5f;
                plank = randomisePlank();
                sizeSoFar -= plank.Y * 0.5f;
            }

          

            float randomAngleToUse = 0;
            // Next(0, 3) returns 0, 1 or 2, choosing no extra, one steep plank, or two shallower
            // planks.
            switch (Game1.random.Next(0, 3))
            {
                case 0:
                    //Default
                    break;
                case 1:
                    //Smack that Plank
                    plank = randomisePlank();


                    // A coin flip picks the sign, then the angle is -1.00 to -0.50 or 0.50 to 1.00
                    // radians, since Next excludes its upper bound. The plank is centred at 5 plus
                    // half its depth, further out than the stacked planks.
                    randomAngleToUse = Game1.random.Next(0, 2) == 0 ? Game1.random.Next(-100, -49) / 100f : Game1.random.Next(50, 101) / 100f;
                    matrixToUse = Matrix.CreateRotationZ(randomAngleToUse) * Matrix.CreateTranslation(new Vector3(0, 0 ,5 + plank.Z * 0.5f)) * world;
                    addInCompleteCube(plank, new bool[] { true, false, true, true, true, true }, matrixToUse);
                    
                    setPlankUVs();
                    break;
                case 2:
                    //Two crossed planks
                    plank = randomisePlank();
                    // Fixed depths of 4 and 6 put the two planks' centres at 7 and 8, so they are
                    // not at the same depth.
                    plank.Z = 4;

                    // Angles are 0.25 to 0.50 radians either way and are drawn separately for each
                    // plank, so the pair may lean the same way or cross. The planks sit a quarter
                    // of the window height above and below its centre.
                    randomAngleToUse = Game1.random.Next(0, 2) == 0 ? Game1.random.Next(-50, -24) / 100f : Game1.random.Next(25, 51) / 100f;
                    matrixToUse = Matrix.CreateRotationZ(randomAngleToUse) * Matrix.CreateTranslation(new Vector3(0, Constants.windowDimensions.Y * 0.25f, 5 + plank.Z * 0.5f)) * world;
                    addInCompleteCube(plank, new bool[] { true, false, true, true, true, true }, matrixToUse);

                    setPlankUVs();

                    plank = randomisePlank();
                    plank.Z = 6;

                    randomAngleToUse = Game1.random.Next(0, 2) == 0 ? Game1.random.Next(-50, -24) / 100f : Game1.random.Next(25, 51) / 100f;
                    matrixToUse = Matrix.CreateRotationZ(randomAngleToUse) * Matrix.CreateTranslation(new Vector3(0, -(Constants.windowDimensions.Y * 0.25f), 5 + plank.Z * 0.5f)) * world;
                    addInCompleteCube(plank, new bool[] { true, false, true, true, true, true }, matrixToUse);

                    setPlankUVs();
                    break;
            }

        }

        /// <summary>
        /// Width is a whole number from the window width up to 59 more, height is 15 to 29, and
        /// depth is 5 or 6, because Next excludes its upper bound and the width bounds are
        /// truncated to int.
        /// </summary>
        private Vector3 randomisePlank()
        {
            return new Vector3(Game1.random.Next((int)Constants.windowDimensions.X, (int)(Constants.windowDimensions.X + 60)), Game1.random.Next(15, 30), Game1.random.Next(5, 7));
        }

        /// <summary>
        /// The code assumes the plank just added, with five faces enabled, appended 5 x 6 = 30
        /// vertices as 6-vertex quads. It therefore starts 30 from the end of vertexDataList and
        /// steps 6 per face. Calling it after any other add would overwrite the wrong vertices.
        /// </summary>
        private void setPlankUVs()
        {
            int vertexIndex = vertexDataList.Count - 30;
            const float left = 1536;
            const float right = 2048;
            const float edgeSize = 20;
            // One value from 0 to 2, shared by all five quads of this plank.
            int randomTextureIndex = Game1.random.Next(0, 3);

            float top = 0;
            float bottom = 0;
            // Picks one of three horizontal texture bands, each spanning 1536 to 2048 across. The
            // first two bands are 72 high and the third is 104.
            switch (Game1.random.Next(0, 3))
            {
                case 0:
                    top = 1536;
                    bottom = 1608;
                    break;
                case 1:
                    top = 1612;
                    bottom = 1684;
                    break;
                case 2:
                    top = 1688;
                    bottom = 1792;
                    break;
            }

            // The first quad gets the full band. The next four get 20-pixel strips along its top,
            // right, bottom and left edges.
            setQuadUVs(vertexIndex,
                new Vector2(left, top),
                new Vector2(right, bottom), randomTextureIndex);

            vertexIndex += 6;

            setQuadUVs(vertexIndex,
                new Vector2(left, top),
                new Vector2(right, top + edgeSize), randomTextureIndex);

            vertexIndex += 6;

            setQuadUVs(vertexIndex,
                new Vector2(right - edgeSize, top),
                new Vector2(right, bottom), randomTextureIndex);

            vertexIndex += 6;

            setQuadUVs(vertexIndex,
                new Vector2(left, bottom - edgeSize),
                new Vector2(right, bottom), randomTextureIndex);

            vertexIndex += 6;

            setQuadUVs(vertexIndex,
                new Vector2(left, top),
                new Vector2(left + edgeSize, bottom), randomTextureIndex);
                   
        }

    }
}
