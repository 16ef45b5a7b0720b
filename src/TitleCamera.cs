/*
 * Moves the title-screen camera along a fixed list of points, or in stats mode between four preset
 * viewing spots, and keeps the view and torch matrices that room drawing reads. In path mode,
 * update repeats three steps: take the next two points as start and end, glide at 0.25 units per
 * update while the fader runs, and move on when the fader finishes. The fields state and pathIndex
 * carry this cycle between frames. Stats mode reuses state for its own two steps in updateStats
 * and eases toward the chosen spot. setUp must run before either mode.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace ScaryHouse
{
    public class TitleCamera
    {
        public Matrix view;
        public Matrix projection;
        public Vector3 position;

        public Vector3 targetPosition;
        public Vector3 targetView;

        public Vector3 up;
        Vector3 direction;

        public Matrix torchView;
        public Matrix torchProjection;
        public Vector3 torchPosition;
        public Vector3 torchRotation;

        /// <summary>
        /// Passed to the effect as xLightPower and xAmbient by SimpleRoom.drawInstance.
        /// </summary>
        public float torchPower = 0.5f;
        public float ambientLight = 0.2f;

        int pathIndex;
        /// <summary>
        /// Shared by update and updateStats, which give it different meanings, so entering or
        /// leaving stats mode sets it again.
        /// </summary>
        int state;
        Vector3[] path;

        int collectableAndStatIndex;
        Vector3[] collectableAndStatPositions;

        public TitleCamera(Vector3 Position, Vector3 Target, Vector3 Up)
        {
            position = Position;
            // Starts equal to position; only update or exitLookAtStats gives it a real target.
            targetPosition = position;
            targetView = Target;
            up = Up;

            view = Matrix.CreateLookAt(position, targetView, up);
            // 45-degree view with a near plane at 0.2. The torch projection below is square, 90
            // degrees wide, and starts at 50 units.
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, Game1.graphics.GraphicsDevice.Viewport.AspectRatio, .2f, Constants.viewDepth);
            torchView = Matrix.CreateLookAt(position, targetView, up);
            torchProjection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2, 1.0f, 50.0f, Constants.viewDepth);
        }

        //set up initial binding stuff
        public void setUp()
        {
            setUpPath();
            setUpCollectableAndStatPositions();

        }

        public void reset()
        {
            state = 0;
            // The next update in state 0 then begins the first pair, path[0] to path[1].
            pathIndex = 0;
        }
        //set up the camera to start on the path position after the lookat stats position so you get a nice transition
        //rather than snapping back to the start after dismissing one of the lookat stats.
        public void startFromStats()
        {
            state = 0;
            pathIndex = 10;
        }

        //move between locations and lookats, just a nice transition
        public void update()
        {
            switch (state)
            {
                case 0:
                    Game1.fader.setUp(false, 0, 2);
                    //set up where we are moving to and where we are
                    position = path[pathIndex++];
                    targetPosition = path[pathIndex++];
                    pathIndex %= path.Length;

                    //get the direction we moving in
                    direction = targetPosition - position;
                    // The two points of each pair must differ, or the zero vector can't be
                    // normalized.
                    direction.Normalize();

                    state++;
                    break;
                case 1:
                    // Moves 0.25 units per update. The first pair is 380 units apart, so getting
                    // within 75 of the end takes 1220 updates.
                    position += direction * .25f;
                    // The fader is updated every frame, but the end-of-segment check runs only
                    // once it returns true.
                    if (Game1.fader.update())
                    {
                        if (Vector3.Distance(position, targetPosition) < 75f)
                        {
                            Game1.fader.setUp(true, 255, 2);
                            state++;
                        }
                    }
                    break;
                case 2:
                    // Motion continues while this fader runs, even past the target. Position jumps
                    // to the next start in state 0.
                    position += direction * .25f;
                    if (Game1.fader.update())
                    {
                        state = 0;
                    }
                    break;
            }
        }

        //initial state for looking at the stats
        public void enterLookAtStats()
        {
            Game1.fader.setUpWithoutReset(false, 0, 10);
            state = 0;
            // Starts at spot 0, the top-left of the 2 by 2 grid.
            collectableAndStatIndex = 0;
        }

        //update when looking at stats -- allow moving between collectable and stats display
        public void updateStats()
        {
            switch (state)
            {
                case 0:
                    if (Game1.fader.update())
                    {
                        state ++;
                    }
                    break;
                //look at each of the different stuff
                //with added bonus that your analogue stick works as well!
                case 1:
                    // Spots form a grid: 0 and 1 on the top row, 2 and 3 below, with the left
                    // column first. Up and down switch rows, left and right switch columns. A move
                    // at the edge does nothing and plays no sound, so a held stick, though checked
                    // every update, moves only one step.
                    if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadUp) || Game1.controllingPlayers.current[0].ThumbSticks.Left.Y > 0.5f)
                    {
                        if (collectableAndStatIndex == 2)
                        {
                            collectableAndStatIndex = 0;
                            Game1.title.select.Play();
                        }
                        else if (collectableAndStatIndex == 3)
                        {
                            collectableAndStatIndex = 1;
                            Game1.title.select.Play();
                        }
                    }
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadDown) ||  Game1.controllingPlayers.current[0].ThumbSticks.Left.Y < -0.5f)
                    {
                        if (collectableAndStatIndex == 0)
                        {
                            collectableAndStatIndex = 2;
                            Game1.title.select.Play();
                        }
                        else if (collectableAndStatIndex == 1)
                        {
                            collectableAndStatIndex = 3;
                            Game1.title.select.Play();
                        }
                    }
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadLeft) || Game1.controllingPlayers.current[0].ThumbSticks.Left.X < -0.5f)
                    {
                        if (collectableAndStatIndex == 1)
                        {
                            collectableAndStatIndex = 0;
                            Game1.title.select.Play();
                        }
                        else if (collectableAndStatIndex == 3)
                        {
                            collectableAndStatIndex = 2;
                            Game1.title.select.Play();
                        }
                    }
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadRight) || Game1.controllingPlayers.current[0].ThumbSticks.Left.X > 0.5f)
                    {
                        if (collectableAndStatIndex == 0)
                        {
                            collectableAndStatIndex = 1;
                            Game1.title.select.Play();
                        }
                        else if (collectableAndStatIndex == 2)
                        {
                            collectableAndStatIndex = 3;
                            Game1.title.select.Play();
                        }
                    }
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.A))
                    {
                        // A cycles through 0, 1, 2, 3 and wraps back to 0.
                        collectableAndStatIndex++;
                        if (collectableAndStatIndex >= collectableAndStatPositions.Length)
                            collectableAndStatIndex = 0;
                        Game1.title.select.Play();
                    }
                    break;
            }
            //use lerp to move between each
            position = Vector3.Lerp(position, collectableAndStatPositions[collectableAndStatIndex], 0.05f);
        }

        //return to previous setting
        public void exitLookAtStats()
        {
            //set up where we are moving 
            pathIndex = 11;
            // Heads for path[11] at (0,0,-100) from wherever the stats view left the camera.
            // pathIndex wraps from 12 to 0, so the path restarts at its first pair afterwards.
            targetPosition = path[pathIndex++];
            pathIndex %= path.Length;

            //get the direction we moving in
            direction = targetPosition - position;
            direction.Normalize();

            // State 1 skips the step that would jump position to a path start, so the camera
            // glides on from its stats spot.
            state = 1;
        }

        /// <summary>
        /// Yaw applied in updateLookAt; it stays 0 unless debugControl changes it.
        /// </summary>
        float rotationY = 0;
        float targetRotationY = 0;
        //controls for debugging use only -- aka you!
        public void debugControl()
        {
            if (Game1.controllingPlayers.current[0].ThumbSticks.Right.X != 0)
            {
                targetRotationY += Game1.controllingPlayers.current[0].ThumbSticks.Right.X * 0.04f;
                // Keeps the target within -π..π. The current angle and torchRotation.Y shift by
                // the same 2π, so the lerp below doesn't swing the long way round.
                if (targetRotationY > MathHelper.Pi)
                {
                    targetRotationY -= MathHelper.TwoPi;
                    rotationY -= MathHelper.TwoPi;
                    torchRotation.Y -= MathHelper.TwoPi;
                }
                else if (targetRotationY < -MathHelper.Pi)
                {
                    targetRotationY += MathHelper.TwoPi;
                    rotationY += MathHelper.TwoPi;
                    torchRotation.Y += MathHelper.TwoPi;
                }
            }

            if (Game1.controllingPlayers.current[0].ThumbSticks.Right.Y != 0)
            {
                position.Y += Game1.controllingPlayers.current[0].ThumbSticks.Right.Y * 1f;
            }
            if (Game1.controllingPlayers.current[0].ThumbSticks.Left.Y != 0)
            {
                position.Z -= Game1.controllingPlayers.current[0].ThumbSticks.Left.Y * 1f;
            }
            if (Game1.controllingPlayers.current[0].ThumbSticks.Left.X != 0)
            {
                position.X += Game1.controllingPlayers.current[0].ThumbSticks.Left.X * 1f;
            }

            // Moves 9% of the way to the target angle on each call.
            rotationY = MathHelper.Lerp(rotationY, targetRotationY, 0.09f);
        }

        //update the actual positions regardless what state it is in
        public void updateLookAt()
        {
            // The look point is always 100 units toward -Z, so the camera faces the north wall
            // whatever direction it is moving.
            targetView = new Vector3(position.X, position.Y, position.Z - 100);
            view = Matrix.CreateLookAt(position, targetView, up)* Matrix.CreateRotationY(rotationY);
        }

        //set up path index positions
        void setUpPath()
        {
            // Read in pairs. Rows at Y 55, 0 and -55 pan across Z = -420; the next pair pulls back
            // to Z = -100 and the one after moves toward (65,-8,-460). The last pair returns from
            // (-100,-75,-420) to Z = -100.
            path = new Vector3[12];
            path[0] = new Vector3(190, 55, -420);
            path[1] = new Vector3(-190, 55, -420);
            path[2] = new Vector3(-190, 0, -420);
            path[3] = new Vector3(190, 0, -420);
            path[4] = new Vector3(190, -55, -420);
            path[5] = new Vector3(-190, -55, -420);
            path[6] = new Vector3(0, 0, -420);
            path[7] = new Vector3(0, 0, -100);
            path[8] = new Vector3(0, 0, -100);
            path[9] = new Vector3(65, -8, -460);
            path[10] = new Vector3(-100, -75, -420);
            path[11] = new Vector3(0, 0, -100);
        }

        //collectableAndStatPositions positions
        void setUpCollectableAndStatPositions()
        {
            // All four spots sit at Z = -420, 60 units in front of the case board that
            // TitleAnimation places at -480. Columns are at X -110 and -60, rows at Y -50 and
            // -77.5.
            collectableAndStatPositions = new Vector3[4];
            for (int i = 0; i < collectableAndStatPositions.Length; i++)
                collectableAndStatPositions[i] = new Vector3(0, 0, -420);
            collectableAndStatPositions[0].X = -110;
            collectableAndStatPositions[0].Y = -50;
            collectableAndStatPositions[1].X = -60;
            collectableAndStatPositions[1].Y = -50;
            collectableAndStatPositions[2].X = -110;
            collectableAndStatPositions[2].Y = -77.5f;
            collectableAndStatPositions[3].X = -60;
            collectableAndStatPositions[3].Y = -77.5f;
        }
    }
}
