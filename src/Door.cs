/*
 * Models one hinged door of the house. Its shared meshes, textures and button quads are built once
 * by loadContent, and each instance is placed by a setUp overload. A per-frame update then drives
 * a state machine through player or enemy opening attempts, slow or fast swings, an auto-close
 * countdown and closing. Every swing rebuilds the world matrix, which rotates the 100-wide leaf
 * about its local x = 0 edge and moves it to position plus hingePosition, and rewrites the door's
 * cells in the house's mainCollisionGrid. The player side works in three steps: playerInteraction
 * sets a prompt flag and reacts to X, update times a 1000 ms hold, and the draw methods render the
 * prompt and clear the flag. update and updateExit also reset the once-per-frame draw guards, so
 * without one of them each frame a door stops drawing after its first frame.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ScaryHouse
{
    /// <summary>
    /// Angles are radians about Y and distances are world units, with 300 units per floor and 25
    /// units per collision cell, as the divisions in setUp and updateCollisionGrid use.
    /// </summary>
    public class Door
    {
        /// <summary>
        /// Six textures loaded as door1 to door6; a door's index picks one, so index must stay
        /// within 0 to 5.
        /// </summary>
        static Texture2D[] doorTex;

        /// <summary>
        /// Shared 24-vertex, 8-triangle meshes of a slab 100 wide and 6 deep, with the hinge edge
        /// at local x = 0; the front-door mesh is 235 tall instead of 200. Only the two faces and
        /// two side edges are built, with no top or bottom.
        /// </summary>
        static VertexPositionNormalTexture[] doorVertices;
        static VertexPositionNormalTexture[] frontDoorVertices;

        /// <summary>
        /// Eight sample points in the door's local plane, written as (along the door, across it):
        /// four along the length at 12.5, 37.5, 62.5 and 87.5, in two rows at -12.5 and +12.5, one
        /// row on each side of the leaf.
        /// </summary>
        static Vector2[] collisionGrid;

        /// <summary>
        /// Created as a static initializer when the class is first used, so
        /// Game1.graphics.GraphicsDevice must already exist by then; every door and every X prompt
        /// share it.
        /// </summary>
        static BasicEffect effect = new BasicEffect(Game1.graphics.GraphicsDevice);

        /// <summary>
        /// Texture index copied into each door by setUp; setStaticParameters sets it to 5, the last
        /// of the six textures.
        /// </summary>
        static int doorIndex;

        /// <summary>
        /// isOpen treats open, openSlow, openFast and closing as open, and closed and the two
        /// trying states as shut.
        /// </summary>
        public enum State { playerTryingToOpen, enemyTryingToOpen, open, openSlow, openFast, closed, closing };
        /// <summary>
        /// A new door starts closed, with its leaf at rotationYCurrent as set by setUp.
        /// </summary>
        public State state = State.closed;
        /// <summary>
        /// Set true only by the two-argument setUp overload.
        /// </summary>
        public bool active = false;
        /// <summary>
        /// Doorway centre at floor level; its Y is 0 after the three-argument setUp and floor * 300
        /// after the other overload.
        /// </summary>
        Vector3 position;
        /// <summary>
        /// Floor number, centre.Y / 300 truncated; it is the third index into mainCollisionGrid and
        /// is compared with the camera's and the enemy's currentFloor.
        /// </summary>
        int floor;
        /// <summary>
        /// Texture index, and for locked doors also the key id that playerInteraction and unLock
        /// compare against.
        /// </summary>
        int index;
        public bool locked = false;

        /// <summary>
        /// Milliseconds left on whichever countdown is running: the player's hold timer or an enemy
        /// open attempt. Both share this one field.
        /// </summary>
        float currentTime;
        /// <summary>
        /// Length of the player's hold in milliseconds; updateInteractionTimer also divides by it
        /// to size the timer prompt.
        /// </summary>
        float startTime = 1000f;
        /// <summary>
        /// Milliseconds an open door waits before closing. It keeps falling while closing is
        /// blocked, so the door starts closing on the first update after the blocker leaves.
        /// </summary>
        float timeTilClose;
        /// <summary>
        /// Slot in SoundEffects.doorCreaks returned when a slow swing starts, kept so the creak's
        /// volume can follow the player and the creak can be stopped.
        /// </summary>
        int creakIndex;
        /// <summary>
        /// Scratch volume worked out fresh before each sound call.
        /// </summary>
        float soundVolume;
        /// <summary>
        /// Range for slam, close and enemy fiddle sounds, used as (2000 - distance) / 2000; for
        /// example, 500 units away gives 0.75.
        /// </summary>
        float soundDistance = 2000f;



        /// <summary>
        /// Called whenever a swing reaches fully open, restarting the one-second auto-close delay.
        /// </summary>
        void setTimeTilClose()
        {
            timeTilClose = 1000f;
        }

        /// <summary>
        /// Offset from position to the hinge, 50 units along the wall either way; the mesh's x = 0
        /// edge sits at this point.
        /// </summary>
        Vector3 hingePosition;
        /// <summary>
        /// The open angle is always the closed angle plus a quarter turn (0 to π/2, π to 3π/2, 3π/2
        /// to 2π, π/2 to π), and the current angle moves between the two.
        /// </summary>
        float rotationYCurrent;
        float rotationYClosed;
        float rotationYOpen;
        /// <summary>
        /// Rotation about the hinge edge, then translation to position and the hinge offset. It is
        /// rebuilt on every update in which rotationYCurrent changes.
        /// </summary>
        Matrix world;

        /// <summary>
        /// Grid-cell corners of the doorway worked out in setUp: 4 cells along the wall by 2 across
        /// it.
        /// </summary>
        Point startCollisionCoords;
        Point endCollisionCoords;
        /// <summary>
        /// World X/Z of each collisionGrid point from the last update, kept so updateCollisionGrid
        /// can reset the cells it marked before.
        /// </summary>
        Vector2[] transformedCollisionGrid;

        /// <summary>
        /// Both shapes are built only by the two-argument setUp, from the closed leaf.
        /// </summary>
        BoundingBox doorwayBox;
        public BoundingSphere doorwaySphere;

        /// <summary>
        /// Point 100 units up at the door's free edge. It is the rotated local X axis (cos r, 0,
        /// -sin r) times 100, plus the hinge offset and position; with r = 0 and hinge (-50,0,0) it
        /// is position + (50,100,0).
        /// </summary>
        public Vector3 getPosition
        {
            get { return Vector3.Transform(new Vector3(0, 100, 0), Matrix.CreateRotationY(rotationYCurrent) * Matrix.CreateTranslation(hingePosition) * Matrix.CreateTranslation(position + new Vector3((float)Math.Cos(rotationYCurrent), 0, (float)Math.Sin(-rotationYCurrent)) * 100)); }
        }
        /// <summary>
        /// Same construction with 50 instead of 100, giving the middle of the leaf at height 100 as
        /// it swings; when closed with r = 0 and hinge (-50,0,0) it equals position + (0,100,0).
        /// </summary>
        public Vector3 getRotatedCentre
        {
            get { return Vector3.Transform(new Vector3(0, 100, 0), Matrix.CreateRotationY(rotationYCurrent) * Matrix.CreateTranslation(hingePosition) * Matrix.CreateTranslation(position + new Vector3((float)Math.Cos(rotationYCurrent), 0, (float)Math.Sin(-rotationYCurrent)) * 50)); }
        }
        /// <summary>
        /// Unlike the two properties above, this ignores the swing and returns the fixed doorway
        /// centre.
        /// </summary>
        public Vector3 getCentre
        {
            get { return position; }
        }


        /// <summary>
        /// Must run once before any Door is built or drawn, because the constructor sizes its array
        /// from collisionGrid and the draw methods read these meshes and textures.
        /// </summary>
        public static void loadContent(ContentManager Content)
        {
            doorTex = new Texture2D[6];
            // Asset names door1 to door6 map to indices 0 to 5.
            for (int i = 0; i < doorTex.Length; i++) doorTex[i] = Content.Load<Texture2D>("door" + (i + 1));

            // Both intervals are 12.5. 100 / 8 puts the four points at odd multiples of 12.5, one
            // in each quarter of the 100-unit leaf, and ±50 / 4 gives the two rows across it.
            float _innerInterval = 50.0f / 4.0f;
            float _collisionInterval = 100.0f / 8.0f;
            collisionGrid = new Vector2[8]
            {
                new Vector2(_collisionInterval, -_innerInterval),
                new Vector2(_collisionInterval * 3.0f, -_innerInterval),
                new Vector2(_collisionInterval * 5.0f, -_innerInterval),
                new Vector2(_collisionInterval * 7.0f, -_innerInterval),
                new Vector2(_collisionInterval, _innerInterval),
                new Vector2(_collisionInterval * 3.0f, _innerInterval),
                new Vector2(_collisionInterval * 5.0f, _innerInterval),
                new Vector2(_collisionInterval * 7.0f, _innerInterval)
            };

            // Six vertices per face, as two triangles, on four faces; z = ±3 makes the leaf 6
            // thick. On the faces, U runs from about 0.448 at the hinge edge to 0 at the free
            // edge, and the two edges sample narrow strips to the right of that.
            doorVertices = new VertexPositionNormalTexture[24];

            // Front side.
            doorVertices[0] = new VertexPositionNormalTexture(new Vector3(0, 0, 3), Vector3.Backward, new Vector2(0.4477539f, 1));
            doorVertices[1] = new VertexPositionNormalTexture(new Vector3(0, 200, 3), Vector3.Backward, new Vector2(0.4477539f, 0));
            doorVertices[2] = new VertexPositionNormalTexture(new Vector3(100, 0, 3), Vector3.Backward, new Vector2(0, 1));
            doorVertices[3] = new VertexPositionNormalTexture(new Vector3(100, 0, 3), Vector3.Backward, new Vector2(0, 1));
            doorVertices[4] = new VertexPositionNormalTexture(new Vector3(0, 200, 3), Vector3.Backward, new Vector2(0.4477539f, 0));
            doorVertices[5] = new VertexPositionNormalTexture(new Vector3(100, 200, 3), Vector3.Backward, new Vector2(0, 0));

            // Back side.
            doorVertices[6] = new VertexPositionNormalTexture(new Vector3(100, 0, -3), Vector3.Forward, new Vector2(0, 1));
            doorVertices[7] = new VertexPositionNormalTexture(new Vector3(100, 200, -3), Vector3.Forward, new Vector2(0, 0));
            doorVertices[8] = new VertexPositionNormalTexture(new Vector3(0, 0, -3), Vector3.Forward, new Vector2(0.4477539f, 1));
            doorVertices[9] = new VertexPositionNormalTexture(new Vector3(0, 0, -3), Vector3.Forward, new Vector2(0.4477539f, 1));
            doorVertices[10] = new VertexPositionNormalTexture(new Vector3(100, 200, -3), Vector3.Forward, new Vector2(0, 0));
            doorVertices[11] = new VertexPositionNormalTexture(new Vector3(0, 200, -3), Vector3.Forward, new Vector2(0.4477539f, 0));

            // Left side.
            doorVertices[12] = new VertexPositionNormalTexture(new Vector3(0, 0, -3), Vector3.Left, new Vector2(0.44873f, 1));
            doorVertices[13] = new VertexPositionNormalTexture(new Vector3(0, 200, -3), Vector3.Left, new Vector2(0.44873f, 0));
            doorVertices[14] = new VertexPositionNormalTexture(new Vector3(0, 0, 3), Vector3.Left, new Vector2(0.49414f, 1));
            doorVertices[15] = new VertexPositionNormalTexture(new Vector3(0, 0, 3), Vector3.Left, new Vector2(0.49414f, 1));
            doorVertices[16] = new VertexPositionNormalTexture(new Vector3(0, 200, -3), Vector3.Left, new Vector2(0.44873f, 0));
            doorVertices[17] = new VertexPositionNormalTexture(new Vector3(0, 200, 3), Vector3.Left, new Vector2(0.49414f, 0));

            // Right side.
            doorVertices[18] = new VertexPositionNormalTexture(new Vector3(100, 0, 3), Vector3.Right, new Vector2(0.495117f, 1));
            doorVertices[19] = new VertexPositionNormalTexture(new Vector3(100, 200, 3), Vector3.Right, new Vector2(0.495117f, 0));
            doorVertices[20] = new VertexPositionNormalTexture(new Vector3(100, 0, -3), Vector3.Right, new Vector2(0.540527f, 1));
            doorVertices[21] = new VertexPositionNormalTexture(new Vector3(100, 0, -3), Vector3.Right, new Vector2(0.540527f, 1));
            doorVertices[22] = new VertexPositionNormalTexture(new Vector3(100, 200, 3), Vector3.Right, new Vector2(0.495117f, 0));
            doorVertices[23] = new VertexPositionNormalTexture(new Vector3(100, 200, -3), Vector3.Right, new Vector2(0.540527f, 0));


            // Front Door
            frontDoorVertices = new VertexPositionNormalTexture[24];

            // Front side.
            frontDoorVertices[0] = new VertexPositionNormalTexture(new Vector3(0, 0, 3), Vector3.Backward, new Vector2(0.488f, 0.976f));
            // Same layout as doorVertices but 235 tall, with V running from 0.976 at the bottom to
            // 0 at the top.
            frontDoorVertices[1] = new VertexPositionNormalTexture(new Vector3(0, 235, 3), Vector3.Backward, new Vector2(0.488f, 0));
            frontDoorVertices[2] = new VertexPositionNormalTexture(new Vector3(100, 0, 3), Vector3.Backward, new Vector2(0, 0.976f));
            frontDoorVertices[3] = new VertexPositionNormalTexture(new Vector3(100, 0, 3), Vector3.Backward, new Vector2(0, 0.976f));
            frontDoorVertices[4] = new VertexPositionNormalTexture(new Vector3(0, 235, 3), Vector3.Backward, new Vector2(0.488f, 0));
            frontDoorVertices[5] = new VertexPositionNormalTexture(new Vector3(100, 235, 3), Vector3.Backward, new Vector2(0, 0));

            // Back side.
            frontDoorVertices[6] = new VertexPositionNormalTexture(new Vector3(100, 0, -3), Vector3.Forward, new Vector2(0, 0.976f));
            frontDoorVertices[7] = new VertexPositionNormalTexture(new Vector3(100, 235, -3), Vector3.Forward, new Vector2(0, 0));
            frontDoorVertices[8] = new VertexPositionNormalTexture(new Vector3(0, 0, -3), Vector3.Forward, new Vector2(0.488f, 0.976f));
            frontDoorVertices[9] = new VertexPositionNormalTexture(new Vector3(0, 0, -3), Vector3.Forward, new Vector2(0.488f, 0.976f));
            frontDoorVertices[10] = new VertexPositionNormalTexture(new Vector3(100, 235, -3), Vector3.Forward, new Vector2(0, 0));
            frontDoorVertices[11] = new VertexPositionNormalTexture(new Vector3(0, 235, -3), Vector3.Forward, new Vector2(0.488f, 0));

            // Left side.
            frontDoorVertices[12] = new VertexPositionNormalTexture(new Vector3(0, 0, -3), Vector3.Left, new Vector2(0.498f, 0.976f));
            frontDoorVertices[13] = new VertexPositionNormalTexture(new Vector3(0, 235, -3), Vector3.Left, new Vector2(0.498f, 0));
            frontDoorVertices[14] = new VertexPositionNormalTexture(new Vector3(0, 0, 3), Vector3.Left, new Vector2(0.546f, 0.976f));
            frontDoorVertices[15] = new VertexPositionNormalTexture(new Vector3(0, 0, 3), Vector3.Left, new Vector2(0.546f, 0.976f));
            frontDoorVertices[16] = new VertexPositionNormalTexture(new Vector3(0, 235, -3), Vector3.Left, new Vector2(0.498f, 0));
            frontDoorVertices[17] = new VertexPositionNormalTexture(new Vector3(0, 235, 3), Vector3.Left, new Vector2(0.546f, 0));

            // Right side.
            frontDoorVertices[18] = new VertexPositionNormalTexture(new Vector3(100, 0, 3), Vector3.Right, new Vector2(0.557f, 0.976f));
            frontDoorVertices[19] = new VertexPositionNormalTexture(new Vector3(100, 235, 3), Vector3.Right, new Vector2(0.557f, 0));
            frontDoorVertices[20] = new VertexPositionNormalTexture(new Vector3(100, 0, -3), Vector3.Right, new Vector2(0.605f, 0.976f));
            frontDoorVertices[21] = new VertexPositionNormalTexture(new Vector3(100, 0, -3), Vector3.Right, new Vector2(0.605f, 0.976f));
            frontDoorVertices[22] = new VertexPositionNormalTexture(new Vector3(100, 235, 3), Vector3.Right, new Vector2(0.557f, 0));
            frontDoorVertices[23] = new VertexPositionNormalTexture(new Vector3(100, 235, -3), Vector3.Right, new Vector2(0.605f, 0));


            // Button textures and quads load here as well, so callers only need loadContent.
            loadInteractionContent(Content);
        }


        /// <summary>
        /// Reads collisionGrid.Length, so constructing a door before loadContent throws on the null
        /// array.
        /// </summary>
        public Door()
        {
            transformedCollisionGrid = new Vector2[collisionGrid.Length];
        }


        /// <summary>
        /// Sets the texture index that setUp copies, so it must run before doors are set up.
        /// </summary>
        public static void setStaticParameters()
        {
            doorIndex = 5;
        }


        /// <summary>
        /// Places a door with its hinge side chosen by left, unlocks it and resets it to closed.
        /// Unlike the other overload it leaves active alone, keeps position.Y at 0, and builds no
        /// doorway box or sphere.
        /// </summary>
        public void setUp(byte wall, Vector3 centre, bool left)
        {
            // Clears any earlier lock, so setLockedDoor must come after setUp.
            locked = false;

            index = doorIndex;
            // For example, centre.Y = 450 gives floor 1.
            floor = (int)(centre.Y / 300);
            state = State.closed;

            int x = 0;
            int y = 0;

            // Create door transform information.
            switch (wall)
            {
                // Wall 0: the door lies along X. Only 0 and 1 are handled; any other value leaves
                // position, hinge and angles as they were.
                case 0:
                    position = new Vector3(centre.X, 0, centre.Z);
                    if (left)
                    {
                        // A left hinge at x - 50 with r = 0 spans x - 50 to x + 50. A right hinge
                        // at x + 50 with r = π turns the slab to run back toward -X, covering the
                        // same span.
                        hingePosition = new Vector3(-50, 0, 0);
                        rotationYClosed = 0;
                        rotationYOpen = MathHelper.PiOver2;
                    }
                    else
                    {
                        hingePosition = new Vector3(50, 0, 0);
                        rotationYClosed = MathHelper.Pi;
                        rotationYOpen = MathHelper.PiOver4 * 6;
                    }

                    // Cells are 25 units. For example, centre (250, 0, 103) gives x = 200 / 25 = 8
                    // and y = 100 / 25 = 4, so the corners are (8,4) and (12,6).
                    x = (int)((centre.X - 50) / 100.0f * 4.0f);
                    y = (int)((centre.Z - 3) / 100.0f * 4.0f);
                    startCollisionCoords = new Point(x, y);
                    endCollisionCoords = new Point(x + 4, y + 2);

                    break;
                // Wall 1: the door lies along Z. At r = 3π/2 the local X axis points to +Z and at
                // π/2 to -Z, so both hinge choices cover centre.Z - 50 to centre.Z + 50.
                case 1:
                    position = new Vector3(centre.X, 0, centre.Z);
                    if (left)
                    {
                        hingePosition = new Vector3(0, 0, -50);
                        rotationYClosed = MathHelper.PiOver4 * 6;
                        rotationYOpen = MathHelper.TwoPi;
                    }
                    else
                    {
                        hingePosition = new Vector3(0, 0, 50);
                        rotationYClosed = MathHelper.PiOver2;
                        rotationYOpen = MathHelper.Pi;
                    }

                    x = (int)((centre.X - 3) / 100.0f * 4.0f);
                    y = (int)((centre.Z - 50) / 100.0f * 4.0f);
                    startCollisionCoords = new Point(x, y);
                    endCollisionCoords = new Point(x + 2, y + 4);

                    break;
            }
            // setUp itself writes no collision cells.
            rotationYCurrent = rotationYClosed;

            // Same matrix composition as in update; without it the door would draw with the
            // previous transform until it moves.
            world = Matrix.CreateRotationY(rotationYCurrent) * Matrix.CreateTranslation(position) * Matrix.CreateTranslation(hingePosition);
        }

        /// <summary>
        /// Marks the door active, picks the hinge side at random, places the door at floor * 300,
        /// and also builds the doorway box and sphere.
        /// </summary>
        public void setUp(byte wall, Vector3 centre)
        {
            active = true;
            locked = false;

            index = doorIndex;
            floor = (int)(centre.Y / 300);
            state = State.closed;

            int x = 0;
            int y = 0;

            // Create door transform information.
            switch (wall)
            {
                case 0:
                    // Snaps Y to the floor base, so a centre halfway up a floor still yields a
                    // door standing on that floor.
                    position = new Vector3(centre.X, floor * 300, centre.Z);
                    // Random.Next(0, 2) returns 0 or 1, so each hinge side is equally likely.
                    if (Game1.random.Next(0, 2) == 0)
                    {
                        hingePosition = new Vector3(-50, 0, 0);
                        rotationYClosed = 0;
                        rotationYOpen = MathHelper.PiOver2;
                    }
                    else
                    {
                        hingePosition = new Vector3(50, 0, 0);
                        rotationYClosed = MathHelper.Pi;
                        rotationYOpen = MathHelper.PiOver4 * 6;
                    }

                    x = (int)((centre.X - 50.0f) / 100.0f * 4.0f);
                    y = (int)((centre.Z - 3.0f) / 100.0f * 4.0f);
                    startCollisionCoords = new Point(x, y);
                    endCollisionCoords = new Point(x + 4, y + 2);

                    break;
                case 1:
                    position = new Vector3(centre.X, floor * 300, centre.Z);
                    if (Game1.random.Next(0, 2) == 0)
                    {
                        hingePosition = new Vector3(0, 0, -50);
                        rotationYClosed = MathHelper.PiOver4 * 6;
                        rotationYOpen = MathHelper.TwoPi;
                    }
                    else
                    {
                        hingePosition = new Vector3(0, 0, 50);
                        rotationYClosed = MathHelper.PiOver2;
                        rotationYOpen = MathHelper.Pi;
                    }

                    x = (int)((centre.X - 3.0f) / 100.0f * 4.0f);
                    y = (int)((centre.Z - 50.0f) / 100.0f * 4.0f);
                    startCollisionCoords = new Point(x, y);
                    endCollisionCoords = new Point(x + 2, y + 4);

                    break;
            }
            rotationYCurrent = rotationYClosed;

            // The leaf is at its closed angle here, so the matrix shows the door shut.
            world = Matrix.CreateRotationY(rotationYCurrent) * Matrix.CreateTranslation(position) * Matrix.CreateTranslation(hingePosition);

            // Create doorway-box and sphere.
            Vector3 pos1 = new Vector3(-50, 0, -3);
            Vector3 pos2 = new Vector3(50, 200, 3);

            // The closed slab's corners (±50 across, 0 to 200 high, ±3 deep) are rotated about the
            // doorway centre rather than the hinge, so they outline the doorway itself.
            pos1 = Vector3.Transform(pos1, Matrix.CreateRotationY(rotationYCurrent) * Matrix.CreateTranslation(position));
            pos2 = Vector3.Transform(pos2, Matrix.CreateRotationY(rotationYCurrent) * Matrix.CreateTranslation(position));

            doorwayBox = new BoundingBox(pos1, pos2);

            // The sphere is centred at position + (0,100,0). For a 100×200×6 box its radius is
            // half the diagonal, about 112.
            doorwaySphere = BoundingSphere.CreateFromBoundingBox(doorwayBox);
        }


        /// <summary>
        /// Call after setUp, which resets locked and index. LockIndex also becomes the texture
        /// index, so it must be within 0 to 5, and it is the key id the player needs.
        /// </summary>
        public void setLockedDoor(int LockIndex)
        {
            // The lock is checked only in playerInteraction; update and the enemy paths do not
            // test it.
            locked = true;
            index = LockIndex;
        }


        /// <summary>
        /// Clears the lock only when LockIndex matches; any other id leaves it locked.
        /// </summary>
        public void unLock(int LockIndex)
        {
            if (index == LockIndex) locked = false;
        }


        /// <summary>
        /// Per-frame guards so each door draws at most once in the shadow pass and once in any
        /// other pass; update and updateExit clear them.
        /// </summary>
        bool shadowRendered = false;
        bool regRendered = false;

        /// <summary>
        /// Call once per frame for normal doors, before drawing. It advances the state machine by
        /// the frame's elapsed milliseconds and rewrites collision cells on every update in which
        /// the leaf moves.
        /// </summary>
        public void update(GameTime gt)
        {
            shadowRendered = false;
            regRendered = false;

            switch (state)
            {
                case State.open:
                    timeTilClose -= gt.ElapsedGameTime.Milliseconds;
                    // LERP the dooor shut after a feew seconds, unless the player is too close, or in the same level as the door.
                    if (timeTilClose <= 0)
                    {
                        // Closing is blocked while the camera is on this floor within 300 units.
                        // It is also blocked while the enemy is there within 300 units and not in
                        // stasis or hideAndPounce.
                        if(!(Game1.gameplay.camera.currentFloor == floor && Vector3.Distance(Game1.gameplay.camera.position, position) <= 300) && !(Game1.gameplay.enemy.currentFloor == floor && Vector3.Distance(Game1.gameplay.enemy.position, position) <= 300 && Game1.gameplay.enemy.state != Enemy.State.stasis && Game1.gameplay.enemy.state != Enemy.State.hideAndPounce))
                        {
                            // Closing does not reset timeTilClose; the next opening sets it again.
                            state = State.closing;
                        }
                    }
                    break;
                case State.openSlow:
                    // Disance from player and hence volumne of creak.
                    soundVolume = (1000 - Vector3.Distance(position, Game1.gameplay.camera.position)) / 1000;
                    // For example, 250 units away gives (1000 - 250) / 1000 = 0.75; beyond 1000
                    // units the clamp makes the creak silent.
                    SoundEffects.doorCreaks[creakIndex].Volume = MathHelper.Clamp(soundVolume, 0, 1);

                    // Moves 0.5% of the remaining angle each update, so the swing slows as it
                    // goes. From a quarter turn it takes about 871 updates to get within 0.02 rad,
                    // about 14.5 s at 60 updates a second.
                    rotationYCurrent = MathHelper.Lerp(rotationYCurrent, rotationYOpen, 0.005f);
                    // The lerp only ever approaches its target, so the angle snaps once it is
                    // close enough.
                    if (Math.Abs(rotationYCurrent - rotationYOpen) < 0.02f)
                    {
                        rotationYCurrent = rotationYOpen;
                        state = State.open;
                        setTimeTilClose();
                    }
                    world = Matrix.CreateRotationY(rotationYCurrent) * Matrix.CreateTranslation(position) * Matrix.CreateTranslation(hingePosition);
                    // Collision cells follow the leaf on every update in which it moves.
                    updateCollisionGrid();
                    break;

                case State.openFast:
                    // LERP the door open quicker.
                    rotationYCurrent += rotationYOpen > rotationYCurrent ? 0.1f : -0.1f;
                    if (Math.Abs(rotationYCurrent - rotationYOpen) <= 0.1f)
                    {
                        rotationYCurrent = rotationYOpen;

                        soundVolume = (soundDistance - Vector3.Distance(position, Game1.gameplay.camera.position)) / soundDistance;
                        // Picks the enemy or player slam sound by comparing this door with the
                        // enemy's targetDoor.
                        if(this == Game1.gameplay.enemy.targetDoor)
                        {
                            SoundEffects.playDoorSlamEnemy(soundVolume);
                        }
                        else
                        {
                            SoundEffects.playDoorSlamPlayer(soundVolume);
                        }

                        // A fast swing also ends in open and starts the same one-second auto-close
                        // delay.
                        state = State.open;
                        setTimeTilClose();
                    }
                    world = Matrix.CreateRotationY(rotationYCurrent) * Matrix.CreateTranslation(position) * Matrix.CreateTranslation(hingePosition);
                    updateCollisionGrid();
                    break;

                case State.closed:
                    break;

                case State.closing:
                    // LERP the door shut quickly.
                    rotationYCurrent += rotationYClosed > rotationYCurrent ? 0.1f : -0.1f;
                    if (Math.Abs(rotationYCurrent - rotationYClosed) <= 0.1f)
                    {
                        rotationYCurrent = rotationYClosed;

                        soundVolume = (soundDistance - Vector3.Distance(position, Game1.gameplay.camera.position)) / soundDistance;
                        // The close sound follows the same enemy-or-player choice as the slam.
                        if(this == Game1.gameplay.enemy.targetDoor)
                        {
                            SoundEffects.playDoorCloseEnemy(soundVolume);
                        }
                        else
                        {
                            SoundEffects.playDoorClosePlayer(soundVolume);
                        }

                        // Closed is idle; the leaf stays still until playerInteraction or
                        // setUpEnemyOpenAttempt changes the state.
                        state = State.closed;
                    }
                    world = Matrix.CreateRotationY(rotationYCurrent) * Matrix.CreateTranslation(position) * Matrix.CreateTranslation(hingePosition);
                    updateCollisionGrid();
                    break;

                case State.playerTryingToOpen:
                    // drawInteractionButton is still true only if playerInteraction ran since the
                    // last non-shadow draw cleared it. Walking out of reach or releasing X
                    // therefore cancels the hold and returns to closed.
                    if (drawInteractionButton && Game1.controllingPlayers.buttonHeld(0, Buttons.X))
                    {
                        // Becomes true once the 1000 ms hold has run out; each earlier update
                        // shrinks the timer prompt and plays the fiddle sound.
                        if (updateInteractionTimer(gt))
                        {
                            state = State.openSlow;
                            SoundEffects.stopDoorFiddlePlayer();
                            // The creak handle is kept so openSlow can set its volume and
                            // playerInteraction can stop it.
                            creakIndex = SoundEffects.playDoorCreak();

                            Game1.gameplay.enemy.playerHasOpenedDoor();
                        }
                        else
                        {
                            // Same 1000-unit falloff as the creak, but unclamped here.
                            soundVolume = (1000 - Vector3.Distance(position, Game1.gameplay.camera.position)) / 1000;
                            SoundEffects.playDoorFiddlePlayer(soundVolume);
                        }
                    }
                    else
                    {
                        SoundEffects.stopDoorFiddlePlayer();
                        // The leaf never moved, so no collision update is needed.
                        state = State.closed;
                    }
                    break;

                case State.enemyTryingToOpen:
                    // The attempt lasts while the enemy keeps tryingToOpenDoor. currentTime was
                    // set by setUpEnemyOpenAttempt, and playerSecondInteraction can raise it.
                    if (Game1.gameplay.enemy.tryingToOpenDoor)
                    {
                        currentTime -= gt.ElapsedGameTime.Milliseconds;
                        if (currentTime <= 0)
                        {
                            // The enemy bursts the door open with the 0.1 rad steps of openFast
                            // rather than the slow creak.
                            state = State.openFast;
                            SoundEffects.stopDoorFiddleEnemy();
                        }
                        else
                        {
                            // Second button stuffs.
                            secondInteractionButtonInRange = Vector3.Distance(Game1.gameplay.camera.position, new Vector3(position.X, position.Y + 150, position.Z)) <= 150;
                            // The camera is in range within 150 units of the point 150 above
                            // position. Out of range the B prompt pulses by itself; in range its
                            // look is left to playerSecondInteraction.
                            if (!secondInteractionButtonInRange) updateSecondInteractionButton(gt);
                            // Set on every update of the attempt; the non-shadow draw clears it.
                            drawSecondInteractionButton = true;


                            // Enemy fiddling uses the wider 2000-unit range, so it is audible from
                            // farther away than the player's own fiddling.
                            soundVolume = (soundDistance - Vector3.Distance(position, Game1.gameplay.camera.position)) / soundDistance;
                            SoundEffects.playDoorFiddleEnemy(soundVolume);
                        }
                    }
                    else
                    {
                        // The enemy stopped trying, so the door returns to closed without moving.
                        state = State.closed;
                    }
                    break;

            }
        }


        /// <summary>
        /// Update for the exit door: only the player's hold does anything. Finishing the 1000 ms
        /// hold calls setUpPlayerEscaped instead of opening the door, and the draw guards are
        /// cleared as in update.
        /// </summary>
        public void updateExit(GameTime gt)
        {
            shadowRendered = false;
            regRendered = false;

            switch (state)
            {
                case State.open:
                    break;

                case State.openSlow:
                    break;

                case State.closed:
                    break;

                case State.closing:
                    break;

                case State.playerTryingToOpen:
                    if (drawInteractionButton && Game1.controllingPlayers.buttonHeld(0, Buttons.X))
                    {
                        if (updateInteractionTimer(gt))
                        {
                            // The door's state is left at playerTryingToOpen here; the escape is
                            // handed to gameplay.
                            Game1.gameplay.setUpPlayerEscaped();
                        }
                        else
                        {
                            soundVolume = (1000 - Vector3.Distance(position, Game1.gameplay.camera.position)) / 1000;
                            SoundEffects.playDoorFiddlePlayer(soundVolume);
                        }
                    }
                    else
                    {
                        SoundEffects.stopDoorFiddlePlayer();
                        state = State.closed;
                    }
                    break;

            }
        }

        /// <summary>
        /// A simpler X-toggle state machine with no sounds, timers or auto-close. X opens a closed
        /// door slowly, and X during either swing reverses it.
        /// </summary>
        public void updateOld()
        {
            switch (state)
            {
                case State.open:
                    // Unlike update, an open door here stays open until X is pressed.
                    if (Game1.controllingPlayers.buttonPressed(0,Buttons.X))
                    {
                        state = State.closing;
                    }
                    break;

                case State.openSlow:
                    rotationYCurrent = MathHelper.Lerp(rotationYCurrent, rotationYOpen, 0.005f);
                    // A tighter 0.001 rad snap than update's 0.02, so from a quarter turn the 0.5%
                    // lerp needs about 1468 updates.
                    if (Math.Abs(rotationYCurrent - rotationYOpen) < 0.001f)
                    {
                        rotationYCurrent = rotationYOpen;
                        state = State.open;
                    }
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.X))
                    {
                        state = State.closing;
                    }

                    world = Matrix.CreateRotationY(rotationYCurrent) * Matrix.CreateTranslation(position) * Matrix.CreateTranslation(hingePosition);
                    updateCollisionGrid();
                    break;

                case State.closed:
                    if (Game1.controllingPlayers.buttonPressed(0,Buttons.X))
                    {
                        // No lock check here, so X opens any closed door.
                        state = State.openSlow;
                    }
                    break;

                case State.closing:
                    rotationYCurrent += rotationYClosed > rotationYCurrent ? 0.1f : -0.1f;
                    if (Math.Abs(rotationYCurrent - rotationYClosed) <= 0.1f)
                    {
                        rotationYCurrent = rotationYClosed;
                        state = State.closed;
                    }
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.X))
                    {
                        state = State.openSlow;
                    }
                    world = Matrix.CreateRotationY(rotationYCurrent) * Matrix.CreateTranslation(position) * Matrix.CreateTranslation(hingePosition);
                    updateCollisionGrid();
                    break;

            }
        }

        /// <summary>
        /// Maps the leaf onto the 2D grid, with world X as grid x and world Z as grid y.
        /// RotationZ(-r) turns local (1,0) into (cos r, -sin r), the same X/Z direction that
        /// RotationY(r) gives the mesh.
        /// </summary>
        public void updateCollisionGrid()
        {
            // The translations swap Y and Z so that position.Z and hingePosition.Z land in the 2D
            // y slot; the Y values go to z, which Vector2.Transform drops.
            Matrix transformationMatrix = Matrix.CreateRotationZ(-rotationYCurrent) *
                            Matrix.CreateTranslation(position.X, position.Z, position.Y) *
                            Matrix.CreateTranslation(hingePosition.X, hingePosition.Z, hingePosition.Y);

            // Set all old door coords to be walls.
            for (int i = 0; i < transformedCollisionGrid.Length; i++)
            {
                // The cell index is the coordinate / 25, truncated, in grid order [x, z, floor];
                // every point stored by the previous call is reset to 0 first.
                Game1.gameplay.house.mainCollisionGrid[(int)(transformedCollisionGrid[i].X / 100.0f * 4.0f), (int)(transformedCollisionGrid[i].Y / 100.0f * 4.0f), floor] = 0;
            }

            
            // Get the new grid coords, and set them to be a door.
            for (int i = 0; i < transformedCollisionGrid.Length / ((state == State.openSlow || state == State.openFast || state == State.open) ? 2 : 1); i++)
            {
                // While open or opening, only the first four points (the -12.5 row) are recomputed
                // and marked 1. Points 4 to 7 keep their old positions, so the loop above keeps
                // writing 0 to those cells. For a closed wall-0 door with its hinge at (200, 103),
                // point (12.5, -12.5) lands at (212.5, 90.5), which is cell (8, 3).
                transformedCollisionGrid[i] = Vector2.Transform(collisionGrid[i], transformationMatrix);
                Game1.gameplay.house.mainCollisionGrid[(int)(transformedCollisionGrid[i].X / 100.0f * 4.0f), (int)(transformedCollisionGrid[i].Y / 100.0f * 4.0f), floor] = 1;
            }
        }

        /// <summary>
        /// Draws through the plain BasicEffect, without the shadow-mapped lighting. It then draws
        /// the X prompt if playerInteraction asked for it since the last draw, and clears that
        /// request.
        /// </summary>
        public void draw()
        {
            effect.TextureEnabled = true;
            effect.Texture = doorTex[index];
            effect.View = Game1.gameplay.camera.view;
            effect.Projection = Game1.gameplay.camera.projection;
            effect.World = world;

            // Count() is the LINQ extension over the pass collection.
            for (int i = 0; i < effect.CurrentTechnique.Passes.Count(); i++)
            {
                effect.CurrentTechnique.Passes[i].Apply();
                // 8 triangles use all 24 vertices of the leaf mesh.
                Game1.graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, doorVertices, 0, 8);
            }


            if (drawInteractionButton)
            {
                drawIntButton();
                // Clearing here makes the prompt last one frame unless playerInteraction sets it
                // again.
                drawInteractionButton = false;
            }
        }

        public void draw(string technique)
        {
            // The "ShadowMap" technique and every other technique each have their own
            // once-per-frame guard.
            if (technique == "ShadowMap")
            {
                if (!shadowRendered)
                {
                    // drawIntButton and drawSecondIntButton leave xAmbient at 0.5 and their own
                    // texture on the shared effect, so every parameter is set again here.
                    Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
                    Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
                    Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
                    Game1.effect.Parameters["xWorld"].SetValue(world);
                    Game1.effect.Parameters["xTexture"].SetValue(doorTex[index]);
                    Game1.effect.Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
                    Game1.effect.Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
                    Game1.effect.Parameters["xAmbient"].SetValue(Constants.ambientLight);
                    Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
                    Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);
                    foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
                    {
                        pass.Apply();
                        Game1.graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, doorVertices, 0, 8);
                    }
                    // The B prompt takes priority over the X prompt. This pass leaves both flags
                    // set so a later non-shadow pass can still draw and clear them; if that pass
                    // runs first, this one finds them cleared.
                    if (drawSecondInteractionButton)
                    {
                        drawSecondIntButton(technique);
                    }
                    else if (drawInteractionButton)
                    {
                        drawIntButton(technique);
                    }
                    // Set only after drawing, so a second ShadowMap call in the same frame does
                    // nothing.
                    shadowRendered = true;
                }
            }
            else
            {
                if (!regRendered)
                {
                    Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
                    Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
                    Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
                    Game1.effect.Parameters["xWorld"].SetValue(world);
                    Game1.effect.Parameters["xTexture"].SetValue(doorTex[index]);
                    Game1.effect.Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
                    Game1.effect.Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
                    Game1.effect.Parameters["xAmbient"].SetValue(Constants.ambientLight);
                    Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
                    Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);
                    foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
                    {
                        pass.Apply();
                        Game1.graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, doorVertices, 0, 8);
                    }
                    // Only this pass clears the flags; update or playerInteraction must set them
                    // again for the next frame.
                    if (drawSecondInteractionButton)
                    {
                        drawSecondIntButton(technique);
                        drawSecondInteractionButton = false;
                    }
                    else if (drawInteractionButton)
                    {
                        drawIntButton(technique);
                        drawInteractionButton = false;
                    }
                    regRendered = true;
                }
            }
        }

        /// <summary>
        /// Front-door counterpart of draw() using the 235-tall mesh.
        /// </summary>
        public void drawFrontDoor()
        {
            effect.TextureEnabled = true;
            effect.Texture = doorTex[index];
            effect.View = Game1.gameplay.camera.view;
            effect.Projection = Game1.gameplay.camera.projection;
            effect.World = world;

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                Game1.graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, frontDoorVertices, 0, 8);
            }

            if (drawInteractionButton)
            {
                drawIntButton();
                drawInteractionButton = false;
            }
        }

        /// <summary>
        /// Front-door counterpart of draw(technique); it draws only the X prompt, never the B
        /// prompt.
        /// </summary>
        public void drawFrontDoor(string technique)
        {
            if (technique == "ShadowMap")
            {
                if (!shadowRendered)
                {
                    Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
                    Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
                    Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
                    Game1.effect.Parameters["xWorld"].SetValue(world);
                    Game1.effect.Parameters["xTexture"].SetValue(doorTex[index]);
                    Game1.effect.Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
                    Game1.effect.Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
                    Game1.effect.Parameters["xAmbient"].SetValue(Constants.ambientLight);
                    Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
                    Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);
                    foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
                    {
                        pass.Apply();
                        Game1.graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, frontDoorVertices, 0, 8);
                    }
                    // As in draw(technique), the shadow pass leaves the flag for the non-shadow
                    // pass to clear.
                    if (drawInteractionButton)
                    {
                        drawIntButton(technique);
                    }
                    shadowRendered = true;
                }
            }
            else
            {
                if (!regRendered)
                {
                    Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
                    Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
                    Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
                    Game1.effect.Parameters["xWorld"].SetValue(world);
                    Game1.effect.Parameters["xTexture"].SetValue(doorTex[index]);
                    Game1.effect.Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
                    Game1.effect.Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
                    Game1.effect.Parameters["xAmbient"].SetValue(Constants.ambientLight);
                    Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
                    Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);
                    foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
                    {
                        pass.Apply();
                        Game1.graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, frontDoorVertices, 0, 8);
                    }
                    if (drawInteractionButton)
                    {
                        drawIntButton(technique);
                        drawInteractionButton = false;
                    }
                    regRendered = true;
                }
            }
        }


        /// <summary>
        /// Static and shared by all doors; timerVertices in particular is rewritten by whichever
        /// door is running a hold timer.
        /// </summary>
        static Texture2D interactionTexture;
        static Texture2D interactionLockedTexture;
        static Texture2D interactionTimerTexture;
        static VertexPositionNormalTexture[] interactionVertices;
        static VertexPositionNormalTexture[] timerVertices;

        /// <summary>
        /// Set by playerInteraction and cleared by the non-shadow draw; update takes false to mean
        /// the player is no longer at the door.
        /// </summary>
        bool drawInteractionButton;
        /// <summary>
        /// B presses left before the next effort sound and stamina cost. It starts at 0, so the
        /// first press triggers them.
        /// </summary>
        int effortCounter;


        static Texture2D secondInteractionTexture;
        static Texture2D secondInteractionTextureInactive;
        static Vector3[] baseSecondInteractionPositions;
        static Vector3[] minSecondInteractionPositions;
        static Vector3[] maxSecondInteractionPositions;
        static VertexPositionNormalTexture[] secondInteractionVertices;
        /// <summary>
        /// Milliseconds until the out-of-range pulse flips direction.
        /// </summary>
        float secondInteractionTimer;
        /// <summary>
        /// Static, so every door shares the direction of the pulse.
        /// </summary>
        static bool expandSecondInteraction;
        bool drawSecondInteractionButton;
        /// <summary>
        /// Worked out each update of an enemy attempt; it picks the active or inactive B texture.
        /// </summary>
        public bool secondInteractionButtonInRange;


        /// <summary>
        /// Called from loadContent; builds the X, timer and B prompt quads in the door's local
        /// space so they swing with the leaf.
        /// </summary>
        private static void loadInteractionContent(ContentManager Content)
        {
            interactionTexture = Content.Load<Texture2D>("xButtonDistorted");
            interactionLockedTexture = Content.Load<Texture2D>("xButtonDistortedLocked");
            interactionTimerTexture = Content.Load<Texture2D>("xButtonDistortedTimer");

            interactionVertices = new VertexPositionNormalTexture[12];

            // X prompt: a 20×20 quad at x 80 to 100 and y 90 to 110, on both sides at z ±6, which
            // leaves it 3 units clear of the leaf's ±3 faces.
            float width = 20;
            float depth = 6;
            float top = 100 + (width * 0.5f);
            float bottom = 100 - (width * 0.5f);
            float left = 80;
            float right = 100;

            interactionVertices[0] = new VertexPositionNormalTexture(new Vector3(left, bottom, depth), Vector3.Backward, new Vector2(0, 1));
            interactionVertices[1] = new VertexPositionNormalTexture(new Vector3(left, top, depth), Vector3.Backward, new Vector2(0, 0));
            interactionVertices[2] = new VertexPositionNormalTexture(new Vector3(right, bottom, depth), Vector3.Backward, new Vector2(1, 1));
            interactionVertices[3] = new VertexPositionNormalTexture(new Vector3(right, bottom, depth), Vector3.Backward, new Vector2(1, 1));
            interactionVertices[4] = new VertexPositionNormalTexture(new Vector3(left, top, depth), Vector3.Backward, new Vector2(0, 0));
            interactionVertices[5] = new VertexPositionNormalTexture(new Vector3(right, top, depth), Vector3.Backward, new Vector2(1, 0));

            interactionVertices[6] = new VertexPositionNormalTexture(new Vector3(right, bottom, -depth), Vector3.Forward, new Vector2(0, 1));
            interactionVertices[7] = new VertexPositionNormalTexture(new Vector3(right, top, -depth), Vector3.Forward, new Vector2(0, 0));
            interactionVertices[8] = new VertexPositionNormalTexture(new Vector3(left, bottom, -depth), Vector3.Forward, new Vector2(1, 1));
            interactionVertices[9] = new VertexPositionNormalTexture(new Vector3(left, bottom, -depth), Vector3.Forward, new Vector2(1, 1));
            interactionVertices[10] = new VertexPositionNormalTexture(new Vector3(right, top, -depth), Vector3.Forward, new Vector2(0, 0));
            interactionVertices[11] = new VertexPositionNormalTexture(new Vector3(left, top, -depth), Vector3.Forward, new Vector2(1, 0));

            // The timer quad starts as a copy of the X quad, and updateInteractionTimer lowers its
            // top edge.
            timerVertices = new VertexPositionNormalTexture[12];
            resetTimerVertices();

            secondInteractionTexture = Content.Load<Texture2D>("bButtonDistorted");
            secondInteractionTextureInactive = Content.Load<Texture2D>("bButtonDistortedInactive");

            // B prompt: a 20×20 quad centred at (50, 125), spanning x 40 to 60 and y 115 to 135,
            // at z ±6.
            width = 20;
            depth = 6;
            top = 125 + (width * 0.5f);
            bottom = 125 - (width * 0.5f);
            left = 50 - (width * 0.5f);
            right = 50 + (width * 0.5f);

            secondInteractionVertices = new VertexPositionNormalTexture[12];
            secondInteractionVertices[0] = new VertexPositionNormalTexture(new Vector3(left, bottom, depth), Vector3.Backward, new Vector2(0, 1));
            secondInteractionVertices[1] = new VertexPositionNormalTexture(new Vector3(left, top, depth), Vector3.Backward, new Vector2(0, 0));
            secondInteractionVertices[2] = new VertexPositionNormalTexture(new Vector3(right, bottom, depth), Vector3.Backward, new Vector2(1, 1));
            secondInteractionVertices[3] = new VertexPositionNormalTexture(new Vector3(right, bottom, depth), Vector3.Backward, new Vector2(1, 1));
            secondInteractionVertices[4] = new VertexPositionNormalTexture(new Vector3(left, top, depth), Vector3.Backward, new Vector2(0, 0));
            secondInteractionVertices[5] = new VertexPositionNormalTexture(new Vector3(right, top, depth), Vector3.Backward, new Vector2(1, 0));

            secondInteractionVertices[6] = new VertexPositionNormalTexture(new Vector3(right, bottom, -depth), Vector3.Forward, new Vector2(0, 1));
            secondInteractionVertices[7] = new VertexPositionNormalTexture(new Vector3(right, top, -depth), Vector3.Forward, new Vector2(0, 0));
            secondInteractionVertices[8] = new VertexPositionNormalTexture(new Vector3(left, bottom, -depth), Vector3.Forward, new Vector2(1, 1));
            secondInteractionVertices[9] = new VertexPositionNormalTexture(new Vector3(left, bottom, -depth), Vector3.Forward, new Vector2(1, 1));
            secondInteractionVertices[10] = new VertexPositionNormalTexture(new Vector3(right, top, -depth), Vector3.Forward, new Vector2(0, 0));
            secondInteractionVertices[11] = new VertexPositionNormalTexture(new Vector3(left, top, -depth), Vector3.Forward, new Vector2(1, 0));


            // Three copies of the B quad: base keeps the starting shape, and min and max are the
            // targets the pulse eases toward.
            baseSecondInteractionPositions = new Vector3[12];
            minSecondInteractionPositions = new Vector3[12];
            maxSecondInteractionPositions = new Vector3[12];
            for (int i = 0; i < baseSecondInteractionPositions.Length; i++)
            {
                baseSecondInteractionPositions[i] = secondInteractionVertices[i].Position;
                minSecondInteractionPositions[i] = secondInteractionVertices[i].Position;
                maxSecondInteractionPositions[i] = secondInteractionVertices[i].Position;
            }

            // min is the quad grown by 2.5 (20 × 0.125) on each side, spanning x 37.5 to 62.5 and
            // y 112.5 to 137.5, at depth 5.25, 0.75 closer to the leaf.
            float widthScale = 0.125f;
            float depthPadding = depth - (depth * widthScale);
            float leftPadding = left - (width * widthScale);
            float rightPadding = right + (width * widthScale);
            float topPadding = top + (width * widthScale);
            float bottomPadding = bottom - (width * widthScale);
            
            minSecondInteractionPositions[0] = new Vector3(leftPadding, bottomPadding, depthPadding);
            minSecondInteractionPositions[1] = new Vector3(leftPadding, topPadding, depthPadding);
            minSecondInteractionPositions[2] = new Vector3(rightPadding, bottomPadding, depthPadding);
            minSecondInteractionPositions[3] = new Vector3(rightPadding, bottomPadding, depthPadding);
            minSecondInteractionPositions[4] = new Vector3(leftPadding, topPadding, depthPadding);
            minSecondInteractionPositions[5] = new Vector3(rightPadding, topPadding, depthPadding);

            minSecondInteractionPositions[6] = new Vector3(rightPadding, bottomPadding, -depthPadding);
            minSecondInteractionPositions[7] = new Vector3(rightPadding, topPadding, -depthPadding);
            minSecondInteractionPositions[8] = new Vector3(leftPadding, bottomPadding, -depthPadding);
            minSecondInteractionPositions[9] = new Vector3(leftPadding, bottomPadding, -depthPadding);
            minSecondInteractionPositions[10] = new Vector3(rightPadding, topPadding, -depthPadding);
            minSecondInteractionPositions[11] = new Vector3(leftPadding, topPadding, -depthPadding);

            // max is the quad shrunk by 2.5 on each side, spanning x 42.5 to 57.5 and y 117.5 to
            // 132.5, at depth 6.75, 0.75 farther from the leaf.
            widthScale = 0.125f;
            depthPadding = depth + (depth * widthScale);
            leftPadding = left + (width * widthScale);
            rightPadding = right - (width * widthScale);
            topPadding = top - (width * widthScale);
            bottomPadding = bottom + (width * widthScale);

            maxSecondInteractionPositions[0] = new Vector3(leftPadding, bottomPadding, depthPadding);
            maxSecondInteractionPositions[1] = new Vector3(leftPadding, topPadding, depthPadding);
            maxSecondInteractionPositions[2] = new Vector3(rightPadding, bottomPadding, depthPadding);
            maxSecondInteractionPositions[3] = new Vector3(rightPadding, bottomPadding, depthPadding);
            maxSecondInteractionPositions[4] = new Vector3(leftPadding, topPadding, depthPadding);
            maxSecondInteractionPositions[5] = new Vector3(rightPadding, topPadding, depthPadding);

            maxSecondInteractionPositions[6] = new Vector3(rightPadding, bottomPadding, -depthPadding);
            maxSecondInteractionPositions[7] = new Vector3(rightPadding, topPadding, -depthPadding);
            maxSecondInteractionPositions[8] = new Vector3(leftPadding, bottomPadding, -depthPadding);
            maxSecondInteractionPositions[9] = new Vector3(leftPadding, bottomPadding, -depthPadding);
            maxSecondInteractionPositions[10] = new Vector3(rightPadding, topPadding, -depthPadding);
            maxSecondInteractionPositions[11] = new Vector3(leftPadding, topPadding, -depthPadding);
        }


        /// <summary>
        /// Restores the timer quad to the full X prompt size and full texture height, matching
        /// interactionVertices.
        /// </summary>
        private static void resetTimerVertices()
        {
            timerVertices[0] = new VertexPositionNormalTexture(new Vector3(80, 90, 6), Vector3.Backward, new Vector2(0, 1));
            timerVertices[1] = new VertexPositionNormalTexture(new Vector3(80, 110, 6), Vector3.Backward, new Vector2(0, 0));
            timerVertices[2] = new VertexPositionNormalTexture(new Vector3(100, 90, 6), Vector3.Backward, new Vector2(1, 1));
            timerVertices[3] = new VertexPositionNormalTexture(new Vector3(100, 90, 6), Vector3.Backward, new Vector2(1, 1));
            timerVertices[4] = new VertexPositionNormalTexture(new Vector3(80, 110, 6), Vector3.Backward, new Vector2(0, 0));
            timerVertices[5] = new VertexPositionNormalTexture(new Vector3(100, 110, 6), Vector3.Backward, new Vector2(1, 0));

            timerVertices[6] = new VertexPositionNormalTexture(new Vector3(100, 90, -6), Vector3.Forward, new Vector2(0, 1));
            timerVertices[7] = new VertexPositionNormalTexture(new Vector3(100, 110, -6), Vector3.Forward, new Vector2(0, 0));
            timerVertices[8] = new VertexPositionNormalTexture(new Vector3(80, 90, -6), Vector3.Forward, new Vector2(1, 1));
            timerVertices[9] = new VertexPositionNormalTexture(new Vector3(80, 90, -6), Vector3.Forward, new Vector2(1, 1));
            timerVertices[10] = new VertexPositionNormalTexture(new Vector3(100, 110, -6), Vector3.Forward, new Vector2(0, 0));
            timerVertices[11] = new VertexPositionNormalTexture(new Vector3(80, 110, -6), Vector3.Forward, new Vector2(1, 0));
        }


        /// <summary>
        /// Called when the player starts a hold, giving currentTime the full 1000 ms.
        /// </summary>
        private void resetTimer()
        {
            resetTimerVertices();
            
            currentTime = startTime;
        }

        /// <summary>
        /// Starts an enemy attempt lasting time milliseconds; update opens the door fast when it
        /// runs out unless the enemy stops first. It overwrites currentTime even while a player
        /// hold is running.
        /// </summary>
        public void setUpEnemyOpenAttempt(float time)
        {
            currentTime = time;
            state = State.enemyTryingToOpen;
        }
        

        /// <summary>
        /// Counts currentTime down and lowers the top edge of both timer faces in step with it.
        /// </summary>
        private bool updateInteractionTimer(GameTime gt)
        {
            currentTime -= gt.ElapsedGameTime.Milliseconds;
            float currentTimePercent = currentTime / startTime;

            // With 500 of 1000 ms left the ratio is 0.5, so the top moves to 90 + 0.5 × 20 = 100.
            float vertexShift = 90 + (currentTimePercent * 20);
            timerVertices[1].Position.Y = vertexShift;
            timerVertices[4].Position.Y = vertexShift;
            timerVertices[5].Position.Y = vertexShift;

            // V at the top becomes 1 - 0.5 = 0.5, so the half-height quad shows the lower half of
            // the texture without squashing it.
            timerVertices[1].TextureCoordinate.Y = 1 - currentTimePercent;
            timerVertices[4].TextureCoordinate.Y = 1 - currentTimePercent;
            timerVertices[5].TextureCoordinate.Y = 1 - currentTimePercent;

            timerVertices[7].Position.Y = vertexShift;
            timerVertices[10].Position.Y = vertexShift;
            timerVertices[11].Position.Y = vertexShift;

            timerVertices[7].TextureCoordinate.Y = 1 - currentTimePercent;
            timerVertices[10].TextureCoordinate.Y = 1 - currentTimePercent;
            timerVertices[11].TextureCoordinate.Y = 1 - currentTimePercent;

            // Reports completion at 0 or below; the caller decides what completion does.
            return currentTime <= 0f;
        }


        /// <summary>
        /// Call on frames when the player can use this door; it asks for the X prompt and handles a
        /// fresh X press. The lock check passes if the door is unlocked or the player holds key
        /// index.
        /// </summary>
        public void playerInteraction()
        {
            drawInteractionButton = true;

            if (Game1.controllingPlayers.buttonPressed(0, Buttons.X))
            {
                // Holding the key does not clear locked, so the locked prompt texture stays until
                // unLock is called.
                if (!locked || Game1.gameplay.keys.playerHasKey(index))
                {
                    switch (state)
                    {
                        case State.open:
                            state = State.closing;
                            Game1.gameplay.enemy.noiseHeard(position);
                            break;

                        case State.openSlow:
                            SoundEffects.doorCreaks[creakIndex].Stop();
                            // A press during a slow swing stops the creak. Within 0.1 rad of open
                            // the door closes; otherwise it finishes opening fast. Either way the
                            // enemy hears it.
                            if (Math.Abs(rotationYCurrent - rotationYOpen) < 0.1f)
                            {
                                state = State.closing;
                                Game1.gameplay.enemy.noiseHeard(position);
                            }
                            else
                            {
                                state = State.openFast;
                                Game1.gameplay.enemy.noiseHeard(position);
                            }
                            
                            break;

                        case State.closed:
                            // A closed door does not open at once: the player must keep X held
                            // through the 1000 ms timer that update runs.
                            resetTimer();
                            state = State.playerTryingToOpen;
                            Game1.gameplay.enemy.playerStartingToOpenDoor(this);
                            break;

                        // Presses in this and the two trying states are ignored.
                        case State.closing:
                            break;

                        case State.playerTryingToOpen:
                            break;

                        case State.enemyTryingToOpen:
                            break;
                    }
                }
                else if (state == State.closed)
                {
                    // Locked without the key: only a closed door rattles, and the enemy hears it.
                    SoundEffects.playDoorAttempt();
                    Game1.gameplay.enemy.noiseHeard(position);
                }

            }
        }


        /// <summary>
        /// Sets the state with none of the side effects of the other transitions: no sounds, timers
        /// or collision update.
        /// </summary>
        public void changeState(State state)
        {
            this.state = state;
        }


        private void drawIntButton()
        {
            effect.TextureEnabled = true;
            // The timer texture shows while the player holds X; otherwise the locked or plain X
            // texture shows. The door's world matrix makes the prompt swing with the leaf.
            effect.Texture = state == State.playerTryingToOpen ? interactionTimerTexture : (locked ? interactionLockedTexture : interactionTexture);
            effect.View = Game1.gameplay.camera.view;
            effect.Projection = Game1.gameplay.camera.projection;
            effect.World = world;

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                if (state == State.playerTryingToOpen)
                {
                    Game1.graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, timerVertices, 0, 4);
                }
                else
                {
                    Game1.graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, interactionVertices, 0, 4);
                }
            }
        }


        /// <summary>
        /// Shadow-mapped version of the prompt; xAmbient is fixed at 0.5 here rather than
        /// Constants.ambientLight.
        /// </summary>
        private void drawIntButton(string technique)
        {
            Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
            Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
            Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
            Game1.effect.Parameters["xWorld"].SetValue(world);
            Game1.effect.Parameters["xTexture"].SetValue(state == State.playerTryingToOpen ? interactionTimerTexture : (locked ? interactionLockedTexture : interactionTexture));
            Game1.effect.Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
            Game1.effect.Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
            Game1.effect.Parameters["xAmbient"].SetValue(0.5f);
            Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
            Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);
            foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                if (state == State.playerTryingToOpen)
                {
                    Game1.graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, timerVertices, 0, 4);
                }
                else
                {
                    Game1.graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, interactionVertices, 0, 4);
                }
            }
        }

        /// <summary>
        /// Flips direction every 200 ms. SmoothStep with a fixed amount eases by a fixed fraction
        /// per update: an amount of 0.5 moves the quad half way to max, while 0.2 maps to 0.2² × (3
        /// - 0.4) = 0.104, about a tenth of the way to min.
        /// </summary>
        private void updateSecondInteractionButton(GameTime gt)
        {
            secondInteractionTimer -= gt.ElapsedGameTime.Milliseconds;
            if(secondInteractionTimer <= 0f)
            {
                expandSecondInteraction = !expandSecondInteraction;
                secondInteractionTimer = 200f;
            }

            if (expandSecondInteraction)
            {
                for (int i = 0; i < maxSecondInteractionPositions.Length; i++)
                {
                    secondInteractionVertices[i].Position = Vector3.SmoothStep(secondInteractionVertices[i].Position, maxSecondInteractionPositions[i], 0.5f);
                }
            }
            else
            {
                for (int i = 0; i < minSecondInteractionPositions.Length; i++)
                {
                    secondInteractionVertices[i].Position = Vector3.SmoothStep(secondInteractionVertices[i].Position, minSecondInteractionPositions[i], 0.2f);
                }
            }
        }



        /// <summary>
        /// Each B press snaps the quad to max and zeroes the timer, so the next out-of-range update
        /// flips the pulse at once. It also adds 100 ms to currentTime, pushing back an enemy's
        /// attempt. Without a press the quad eases 10.4% toward min.
        /// </summary>
        public void playerSecondInteraction()
        {
            if (Game1.controllingPlayers.buttonPressed(0, Buttons.B))
            {
                for (int i = 0; i < minSecondInteractionPositions.Length; i++)
                {
                    secondInteractionVertices[i].Position = maxSecondInteractionPositions[i];
                }
                expandSecondInteraction = true;
                secondInteractionTimer = 0f;
                currentTime += 100;
                effortCounter--;
                if(effortCounter <= 0)
                {
                    // Random.Next(10, 30) gives 10 to 29 presses until the next effort sound and
                    // stamina cost.
                    effortCounter = Game1.random.Next(10, 30);
                    SoundEffects.playEffort();
                    Game1.gameplay.camera.deductStamina();
                }
            }
            else
            {
                for (int i = 0; i < minSecondInteractionPositions.Length; i++)
                {
                    secondInteractionVertices[i].Position = Vector3.SmoothStep(secondInteractionVertices[i].Position, minSecondInteractionPositions[i], 0.2f);
                }
            }
        }


        private void drawSecondIntButton(string technique)
        {
            Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
            Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
            Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
            Game1.effect.Parameters["xWorld"].SetValue(world);
            // Active texture when the camera is in range, inactive otherwise.
            Game1.effect.Parameters["xTexture"].SetValue(secondInteractionButtonInRange ? secondInteractionTexture : secondInteractionTextureInactive);
            Game1.effect.Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
            Game1.effect.Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
            Game1.effect.Parameters["xAmbient"].SetValue(0.5f);
            Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
            Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);
            foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                Game1.graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, secondInteractionVertices, 0, 4);
            }
        }


        public bool isOpen()
        {
            // A moving leaf counts as open, even while it is closing; the trying states count as
            // shut because the leaf has not moved yet.
            if (state == State.closed || state == State.enemyTryingToOpen || state == State.playerTryingToOpen)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
