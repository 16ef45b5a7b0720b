/*
 * Runs the first-person player view as a state machine: update() picks a set of per-frame routines
 * for free control, a forced look, being caught, being thrown, getting up, and a scripted walk to
 * the enemy and back. In free control, stick input gives a target position that is pushed out of
 * solid collision-grid cells, stair zones and head bob set the eye height, and nearby doors,
 * exits, keys and searchable objects are tested for interaction. The view matrix is rebuilt each
 * frame from the position and a rotation lerped toward targetRotation, and the torch view comes
 * from offsets turned by the same angles. Many routines share scratch fields such as targetView,
 * direction, targetVect, timer and playerThrownState, so the order of calls inside each state
 * matters. The scripted walk plans a room-to-room route first and then a grid path inside the
 * current room's bounds.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using MyFirstLibrary;

namespace ScaryHouse
{
    /// <summary>
    /// Holds the player's eye, torch, stamina, injury and interaction state, and reads and writes
    /// many shared objects on Game1.gameplay directly.
    /// </summary>
    public class Camera
    {
        /// <summary>
        /// Radians added to the target pitch per frame at full stick deflection, until
        /// updateControllerSensitivity overwrites it.
        /// </summary>
        private float ySensitivity = 0.02f;
        /// <summary>
        /// Radians added to the target yaw per frame at full stick deflection. Turning is applied
        /// per frame, not per millisecond, so the turn speed depends on the frame rate.
        /// </summary>
        private float xSensitivity = 0.04f;

        /// <summary>
        /// Converts the Game1 settings to radians per frame by dividing by 100, so a setting of 4
        /// gives 0.04. The constructor does not call this, so the defaults above stay in force
        /// until something calls it.
        /// </summary>
        public void updateControllerSensitivity()
        {
            xSensitivity = Game1.xSensitivity / 100f;
            ySensitivity = Game1.ySensitivity / 100f;
        }

        // Camera possible states.
        private enum State
        {
            /// <summary>
            /// Each value selects one branch of the switch in update(). trialPush is entered only
            /// from playerCaught while the game is in trial mode.
            /// </summary>
            trialPush,
            playerCaught,
            playerThrown,
            playerGetUp,
            fullPlayerControl,
            directAttention,
            playerDead,
            cameraToEnemy
        }
        /// <summary>
        /// Starts in free control. reset() then moves the camera into playerGetUp through setGetup.
        /// </summary>
        private State state = State.fullPlayerControl;

        /// <summary>
        /// position is the eye point, with X and Z on the ground plane and Y as height.
        /// targetPosition is where movement or a script wants the eye to go. In free control
        /// collisionDetection copies the corrected target into position, and the scripted states
        /// lerp position toward it.
        /// </summary>
        public Vector3 position, targetPosition;
        /// <summary>
        /// Scratch point that several routines overwrite. The look routines set it 100 units ahead
        /// on -Z, and the torch routines then set it to the torch's aim point, which drawTorch uses
        /// for its second quad.
        /// </summary>
        public Vector3 targetView;
        /// <summary>
        /// Up vector passed to every CreateLookAt call. It is set once in the constructor.
        /// </summary>
        public Vector3 up;
        /// <summary>
        /// Euler angles used to build the view: X is pitch, Y is yaw and Z is roll. They ease
        /// toward targetRotation by a fraction each frame instead of being set directly.
        /// </summary>
        public Vector3 rotation;
        /// <summary>
        /// Goal angles for rotation. Input, scripts and head-bob sway write to it, and Y is kept
        /// within about ±pi so a lerp never takes the long way round.
        /// </summary>
        public Vector3 targetRotation;
        /// <summary>
        /// World-space move vector. updateMovement fills it from the stick, and the path-following
        /// code reuses it as the unit heading toward the next waypoint.
        /// </summary>
        public Vector3 direction;

        //Vertical movement
        private float height = 0.0f;
        /// <summary>
        /// Peak size of the head-bob offset in either direction, in world units.
        /// </summary>
        private float maxHeightOffset = 5.0f;
        /// <summary>
        /// Current bob offset added to the computed head height. It swings between roughly
        /// -maxHeightOffset and +maxHeightOffset.
        /// </summary>
        private float heightOffset = 0f;
        /// <summary>
        /// Base change in the bob offset per frame. Crouching, running and injury scale it.
        /// </summary>
        private float heightOffsetIncrement = 0.5f;
        /// <summary>
        /// True while the bob is rising. Each state of updateMovementFeel flips it at the peak and
        /// trough, and updateBreath sets it to start a breath rise while the player stands still.
        /// </summary>
        private bool heightOffsetUp = false;
        /// <summary>
        /// Toggled at each bob trough, and set from step parity on stairs. It picks the sway side,
        /// and when injured, full speed applies only on left steps, which makes the limp.
        /// </summary>
        private bool leftStep = false;
        /// <summary>
        /// Scales the bob rate while moving crouched: 0.5 × 0.5 gives 0.25 units per frame.
        /// </summary>
        private float crouchRatio = 0.5f;
        /// <summary>
        /// Scales the bob rate while running: 0.5 × 3 gives 1.5 units per frame, so steps come
        /// three times as often as when walking.
        /// </summary>
        private float runRatio = 3f;
        /// <summary>
        /// Toggled by the A button and cleared by running or by getting up. It selects the
        /// crouching head height.
        /// </summary>
        public bool crouched = false;

        /// <summary>
        /// Rebuilt whenever rotation or position changes, as LookAt followed by Y, X and Z
        /// rotations in view space.
        /// </summary>
        public Matrix view;
        public Matrix projection;
        /// <summary>
        /// Its Matrix is refreshed after each view rebuild so culling matches what is drawn.
        /// </summary>
        public BoundingFrustum cameraFrustum;

        /// <summary>
        /// Used for the projection and also as the cone for inSight and inFOV, which accept targets
        /// within half of it (pi/8, about 22.5 degrees) of the facing.
        /// </summary>
        private float fieldOfView = MathHelper.PiOver4;

        // The various states of movement the camera can face.
        public enum MovementState
        {
            /// <summary>
            /// Set each frame by updateMovement. updateMovementFeel, updateStamina and updateBreath
            /// all read it.
            /// </summary>
            stationary,
            crouchMove,
            walk,
            run
        }
        /// <summary>
        /// Only updateMovement writes this, so in scripted states it keeps its last free-control
        /// value.
        /// </summary>
        public MovementState movementState = MovementState.stationary;

        //Injury
        private bool injured = false;
        /// <summary>
        /// Number of hits taken, raised by injure. updatePlayerThrown ends the game once it exceeds
        /// 2.
        /// </summary>
        public int injuryStage = 0;
        /// <summary>
        /// Speed and bob multiplier applied on non-left steps while injured. It is 1 until the
        /// first injury, then 0.5 or 0.25.
        /// </summary>
        private float injuryLevel = 1f;

        //Interaction
        public int roomIndex;
        /// <summary>
        /// Room index of the last door the player touched, taken from the room's adjacency arrays.
        /// </summary>
        public int targetRoomIndex;
        /// <summary>
        /// The searchable object currently offered to the player. updateInteraction compares it by
        /// reference to tell a continued search from a new one.
        /// </summary>
        private RoomDecorModel roomDecorModel;
        /// <summary>
        /// Index of the third dimension of the collision grids. The stair zones switch it between 0
        /// and 1.
        /// </summary>
        public int currentFloor;
        /// <summary>
        /// boundingRect is a playerSize square on the X/Z plane, so its Rectangle Y holds world Z.
        /// collisionRect is reused for each grid cell being tested.
        /// </summary>
        Rectangle boundingRect, collisionRect;
        /// <summary>
        /// Integer X/Z of the eye, used for room containment tests.
        /// </summary>
        Point positionPoint;
        /// <summary>
        /// Grid cell of the eye in 100-unit squares. The pathfinder works in this grid.
        /// </summary>
        public Point pathFindPosition;
        /// <summary>
        /// Width of the grid window scanned around the player. The loops run from 0 to 10
        /// inclusive, so 11 columns are tested.
        /// </summary>
        private int blocksRight = 10;
        /// <summary>
        /// Depth of the scan window, giving 11 rows with the inclusive loop.
        /// </summary>
        private int blocksDown = 10;
        public int lastKeyCollected = 0;
        /// <summary>
        /// Push-out vector built by the collision routines. X holds the world X correction and Y
        /// holds the world Z correction.
        /// </summary>
        private Vector2 actualCollisionDistance;
        /// <summary>
        /// True while on a staircase zone. updateMovement then caps the speed and
        /// updateMovementFeelOnStairs replaces the bob.
        /// </summary>
        private bool onStairs = false;

        //Search
        SearchButton searchButton = new SearchButton();

        //Torch
        public Vector3 torchPosition;
        /// <summary>
        /// Torch angles. They lerp toward targetRotation faster than the view does, so the beam
        /// leads the camera slightly.
        /// </summary>
        public Vector3 torchRotation;
        /// <summary>
        /// Torch position relative to the eye in view axes, turned by pitch and yaw before it is
        /// added to position.
        /// </summary>
        private Vector3 torchOffset = new Vector3(5, -20, 50);
        /// <summary>
        /// Local aim offset for the torch. Its Z keeps the beam 500 units ahead, and the sway code
        /// moves X and Y to make the beam swing.
        /// </summary>
        private Vector3 torchViewOffset = new Vector3(0, 0, -500);
        private Vector3 torchViewMovement = new Vector3(5, 5, 0);
        /// <summary>
        /// Six vertices, two triangles forming one 4×4 quad. drawTorch refills them before each
        /// draw.
        /// </summary>
        private VertexPositionNormalTexture [] torchVertices = new VertexPositionNormalTexture[6];
        public Matrix torchView;
        public Matrix torchProjection;
        public BoundingFrustum torchFrustum;
        /// <summary>
        /// The Y button toggles it. setGetup forces it on.
        /// </summary>
        public bool torchOn = false;
        /// <summary>
        /// Passed to the shader as the light power. Toggling the torch sets it to the maximum or to
        /// 0.
        /// </summary>
        public float torchPower = Constants.maxTorchPower;


        // Stamina
        private bool recovering = false;
        /// <summary>
        /// Changed per frame by updateStamina. Running, seeing the enemy and deductStamina drain
        /// it. Its ratio to the maximum sets the breathing pace.
        /// </summary>
        public float stamina = Constants.playerMaxStamina;

        //Player thrown
        int playerThrownState = 0;
        /// <summary>
        /// Downward speed per frame during the thrown bounce. Negative values move the eye up.
        /// </summary>
        private float fallSpeed = 0;
        /// <summary>
        /// Random side the player falls to. It sets the roll sign and the direction of the get-up
        /// shift.
        /// </summary>
        private bool fallLeft = false;
        /// <summary>
        /// Millisecond countdown shared by the caught, thrown and get-up sequences. Each sequence
        /// sets it before use.
        /// </summary>
        private float timer = 0;

        //Enemy Detection
        private bool enemyInSight;
        /// <summary>
        /// Value of enemyInSight from the previous frame, so the scare plays only on the frame the
        /// enemy first comes into view.
        /// </summary>
        private bool enemyWasInSight;
        /// <summary>
        /// Milliseconds until the shriek and distortion toggle again.
        /// </summary>
        private float distortTimer = 0;

        /// <summary>
        /// Normalized X/Z direction to the last point tested by inSight or inFOV. clearLineOfSight
        /// and the direct-path checks step along it.
        /// </summary>
        private Vector2 targetVect;
        /// <summary>
        /// Distance to the enemy, truncated to a whole number by canSeeEnemy and read by
        /// clearLineOfSight.
        /// </summary>
        private float targetDistance;
        /// <summary>
        /// Angle in radians between the facing and the enemy, written only by inFOV.
        /// </summary>
        private float angleOfEnemy;

        /// <summary>
        /// Direction flag for the intensity ping-pong in updateInjury.
        /// </summary>
        private bool increaseIntensity = true;

        //BreathingIntensity
        private float breathTimer = 1000;
        /// <summary>
        /// stamina / maximum, from 0 to 1. Below 1 it drives breath sounds, their spacing and the
        /// standing breath bob.
        /// </summary>
        private float breathPace = 1f;

        //CameraToEnemy
        private Vector3 storedPosition;
        /// <summary>
        /// Facing saved when the enemy cutscene starts, so stage 3 can turn back to it.
        /// </summary>
        private Vector3 storedRotation;
        /// <summary>
        /// Index into the cutscene steps handled by updateCameraToEnemy and advanced only by
        /// nextCameraToEnemyStage.
        /// </summary>
        private int cameraToEnemyStage = 0;
        /// <summary>
        /// Cutscene travel speed in world units per millisecond: 0.5 on the way to the enemy and
        /// 1.5 on the way back.
        /// </summary>
        private float cameraToEnemySpeed = 0.5f;
        /// <summary>
        /// Grid-level planner. Its path list is read as a stack whose last entry is the next cell
        /// to reach.
        /// </summary>
        private PathFinder pathFinder = new PathFinder();
        /// <summary>
        /// Room-level planner. Its path list is read with the next room to enter as the last entry.
        /// </summary>
        private RoomPathFinder roomPathFinder = new RoomPathFinder();
        /// <summary>
        /// Separate yaw used while retreating in stage 2, so the camera can face away from the
        /// direction of travel.
        /// </summary>
        private Vector3 reverseRotation;
        /// <summary>
        /// Field of view animated during the cutscene. It starts from fieldOfView and is restored
        /// to it at the end.
        /// </summary>
        private float fOV;


        /// <summary>
        /// Needs Game1.graphics to exist already, because the projection uses the viewport aspect
        /// ratio. The torch projection uses a square aspect and a 50-unit near plane so its frustum
        /// can serve as the light's view for the shadow map.
        /// </summary>
        public Camera(Vector3 Position, Vector3 Target, Vector3 Up) 
        {
            position = Position;
            targetPosition = position;
            targetView = Target;
            up = Up;

            // Builds the view before the frustum, because the frustum is made from view ×
            // projection.
            view = Matrix.CreateLookAt(position, targetView, up);
            projection = Matrix.CreatePerspectiveFieldOfView(fieldOfView, Game1.graphics.GraphicsDevice.Viewport.AspectRatio, 0.2f, Constants.viewDepth);
            cameraFrustum = new BoundingFrustum(view * projection);

            torchView = Matrix.CreateLookAt(position, targetView, up);
            torchProjection = Matrix.CreatePerspectiveFieldOfView(fieldOfView, 1, 50.0f, Constants.viewDepth);
            torchFrustum = new BoundingFrustum(torchView * torchProjection);

            // Seeds the head height so the first updateHeight lerp starts from the spawn height.
            height = position.Y;

            // The rectangle's Y is set from world Z, because all collision and room tests run on
            // the ground plane.
            boundingRect = new Rectangle((int)position.X, (int)position.Z, Constants.playerSize, Constants.playerSize);
            collisionRect = new Rectangle((int)position.X, (int)position.Z, Constants.collisionGridBlockSize, Constants.collisionGridBlockSize);
        }

        // Camera stuff
        public void reset()
        {
            // Places the player a quarter of the hall's depth toward -Z from the ground-floor main
            // hall centre, lying down through setGetup. The projection is rebuilt first because
            // the cutscene may have left a different field of view. Position must be set before
            // setGetup, which offsets X by ±150 and sets Y, and targetPosition is copied only
            // afterwards so no lerp pulls the player back.
            projection = Matrix.CreatePerspectiveFieldOfView(fieldOfView, Game1.graphics.GraphicsDevice.Viewport.AspectRatio, 0.2f, Constants.viewDepth);
            torchOn = true;
            torchPower = Constants.maxTorchPower;

            position = new Vector3(Game1.gameplay.house.rooms[Game1.gameplay.house.mainHallGFIndex].centre.X,
                Game1.gameplay.house.rooms[Game1.gameplay.house.mainHallGFIndex].centre.Y,
                Game1.gameplay.house.rooms[Game1.gameplay.house.mainHallGFIndex].centre.Z - Game1.gameplay.house.rooms[Game1.gameplay.house.mainHallGFIndex].dimensions.Z * 0.25f);
            setGetup();
            targetPosition = position;
            injured = false;
            injuryLevel = 1;
            injuryStage = 0;
            currentFloor = 0;
            roomIndex = Game1.gameplay.house.mainHallGFIndex;
        }

        // Updates for camera
        public void update(GameTime gt)
        {
            // Only the routines listed for the current state run. The white fader below updates
            // every frame whatever the state.
            switch (state)
            {
                case State.fullPlayerControl:
                    // In free control, movement runs before height so the bob and stair logic see
                    // this frame's movementState, and interaction runs after the position is
                    // final.
                    updateMovement(gt);
                    updateHeight(gt);
                    updateInteraction(gt);
                    updateEnemySeen(gt);
                    updateStamina(gt);
                    break;
                case State.directAttention:
                    updateAILookAt();
                    updateAITorch();
                    updateEnemySeen(gt);
                    updateStamina(gt);

                    // Leaves the forced look once all three angles, roll included, are within 0.1
                    // of the target in combined distance. Until then the sticks are ignored.
                    if (Vector3.Distance(rotation, targetRotation) < .1f)
                    {
                        state = State.fullPlayerControl;
                    }
                    break;
                case State.playerCaught:
                    //Look At Enemy
                    targetRotation.Y = -Game1.gameplay.enemy.rotation.Y;
                    updateAILookAt();
                    updateAITorch();
                    updateEnemySeen(gt);

                    //Move to enemy position
                    updateAIMovement(Game1.gameplay.enemy.caughtPosition);

                    //Countdown
                    timer -= gt.ElapsedGameTime.Milliseconds; 
                    if (timer <= 0)
                    {
                        // In trial mode a purchase prompt is shown first, and the throw waits in
                        // trialPush until the guide closes.
                        if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                        {
                            Game1.setUpPush();
                            state = State.trialPush;
                        }
                        else
                        {
                            throwPlayer();
                        }
                    }
                    break;
                case State.trialPush:
                    // Waits while the guide overlay is visible. If the game is still a trial, the
                    // stage is set to 3, so injure() inside throwPlayer raises it to 4 and the
                    // thrown sequence then ends in death.
                    if (!Guide.IsVisible)
                    {
                        if (Guide.IsTrialMode)
                        {
                            //Override
                            injuryStage = 3;
                        }
                        throwPlayer();
                    }
                    break;
                case State.playerThrown:
                    updatePlayerThrown(gt);
                    updateEnemySeen(gt);
                    break;
                case State.playerGetUp:
                    updatePlayerGetUp(gt);
                    updateEnemySeen(gt);
                    updateStamina(gt);
                    break;
                // No updates run, so the camera stays frozen.
                case State.playerDead:

                    break;
                case State.cameraToEnemy:
                    updateCameraToEnemy(gt);
                    break;

            }
            // Updated here rather than in a state so a white fade still finishes during any state.
            Game1.whiteFader.update();
        }

        /// <summary>
        /// Builds this frame's step from the left stick, scales it by speed × elapsed milliseconds,
        /// and hands it to collisionDetection, which is the only place in free control that moves
        /// position. targetPosition is reset to position first, so only this frame's step is
        /// applied.
        /// </summary>
        private void updateMovement(GameTime gt)
        {
            // Stick X maps to local X, and stick Y is negated into local Z because forward is -Z.
            Vector3 localDirection = Vector3.Zero;

            //Normal left stick movement
            if (Game1.controllingPlayers.current[0].ThumbSticks.Left.X != 0)
            {
                localDirection.X = Game1.controllingPlayers.current[0].ThumbSticks.Left.X;
            }
            if (Game1.controllingPlayers.current[0].ThumbSticks.Left.Y != 0)
            {
                localDirection.Z = -Game1.controllingPlayers.current[0].ThumbSticks.Left.Y;
            }
            // Turned by the target yaw rather than the lerped yaw, so movement follows the stick
            // immediately while the view catches up.
            direction = Vector3.Transform(localDirection, Matrix.CreateRotationY(-targetRotation.Y));
            targetPosition = position;
            // With no input, no collision pass runs and position stays as it is.
            if (direction == Vector3.Zero)
            {
                movementState = MovementState.stationary;
            }
            else
            {
                // Running needs more than half trigger and is blocked while recovering. Running
                // also clears crouch.
                if (Game1.controllingPlayers.current[0].Triggers.Right > .5f && !recovering)
                {
                    crouched = false;
                    if (onStairs)
                    {
                        // On stairs running moves only at walking speed.
                        targetPosition += direction * Constants.playerWalkingSpeed * gt.ElapsedGameTime.Milliseconds;
                    }
                    else if (injured)
                    {
                        // The injured limp: full speed on left steps and injuryLevel times speed
                        // on the others. At stage 2 (0.25), every other step moves at a quarter
                        // speed.
                        targetPosition += direction * Constants.playerRunningSpeed * (leftStep ? 1 : injuryLevel) * gt.ElapsedGameTime.Milliseconds;
                    }
                    else
                    {
                        targetPosition +=  direction * Constants.playerRunningSpeed * gt.ElapsedGameTime.Milliseconds;
                    }
                    collisionDetection();
                    movementState = MovementState.run;
                }
                
                else if (crouched)
                {
                    if (injured)
                    {
                        targetPosition += direction * Constants.playerCrouchingSpeed * (leftStep ? 1 : injuryLevel) * gt.ElapsedGameTime.Milliseconds;
                    }
                    else
                    {
                        targetPosition += direction * Constants.playerCrouchingSpeed * gt.ElapsedGameTime.Milliseconds;
                    }
                    collisionDetection();
                    movementState = MovementState.crouchMove;
                }
                else
                {
                    if (onStairs)
                    {
                        // Fixed stair walking speed in units per millisecond: a 16 ms frame at
                        // full stick covers about 1.33 units.
                        targetPosition += direction * 0.0833f * gt.ElapsedGameTime.Milliseconds;
                    }
                    else if (injured)
                    {
                        targetPosition += direction * Constants.playerWalkingSpeed * (leftStep ? 1 : injuryLevel) * gt.ElapsedGameTime.Milliseconds;
                    }
                    else
                    {
                        targetPosition += direction * Constants.playerWalkingSpeed * gt.ElapsedGameTime.Milliseconds;
                    }
                    collisionDetection();
                    movementState = MovementState.walk;
                }
            }
            // The look update runs before the torch update because the torch reads the freshly
            // lerped rotation. The torch update also overwrites targetView.
            updateLookAt();
            updateTorch();
        }

        private void updateLookAt()
        {
            //Determine yaw
            if (Game1.controllingPlayers.current[0].ThumbSticks.Right.X != 0)
            {
                // Right stick X turns the target yaw. The lerp below then eases the view toward
                // it.
                targetRotation.Y += Game1.controllingPlayers.current[0].ThumbSticks.Right.X * xSensitivity;
                // Clamp rotation at 180 degrees
                if (targetRotation.Y > Math.PI)
                {
                    // When the target passes +pi, all three yaw values move down by 2pi together,
                    // so their differences stay the same and no lerp spins the long way. For
                    // example 3.2 becomes about -3.08.
                    targetRotation.Y -= MathHelper.TwoPi;
                    rotation.Y -= MathHelper.TwoPi;
                    torchRotation.Y -= MathHelper.TwoPi;
                }
                else if (targetRotation.Y < -Math.PI)
                {
                    targetRotation.Y += MathHelper.TwoPi;
                    rotation.Y += MathHelper.TwoPi;
                    torchRotation.Y += MathHelper.TwoPi;
                }
            }
            //Determine pitch
            if (Game1.controllingPlayers.current[0].ThumbSticks.Right.Y != 0)
            {
                // Inverted Y adds instead of subtracts, so pushing up pitches the other way.
                if (Game1.invertY)
                {
                    // The pitch limit of ±pi/4 is applied only in frames where the stick moves
                    // pitch. Pitch set by scripts stays as those scripts left it.
                    targetRotation.X += Game1.controllingPlayers.current[0].ThumbSticks.Right.Y * ySensitivity;
                }
                else
                {
                    targetRotation.X -= Game1.controllingPlayers.current[0].ThumbSticks.Right.Y * ySensitivity;
                }

                //Clamp Rotation
                if (targetRotation.X > (MathHelper.Pi / 4)) targetRotation.X = (MathHelper.Pi / 4);
                else if (targetRotation.X < -(MathHelper.Pi / 4)) targetRotation.X = -(MathHelper.Pi / 4);
            }

            //Lerping process to give more cinematic/subtle camera
            rotation = Vector3.Lerp(rotation, targetRotation, .09f);

            // The look point is always straight down -Z. The facing comes entirely from the
            // rotations multiplied after CreateLookAt, applied in view space as yaw, then pitch,
            // then roll.
            targetView = new Vector3(position.X, position.Y, position.Z - 100.0f);

            //Update view and frustrum
            view = Matrix.CreateLookAt(position, targetView, up) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateRotationX(rotation.X) * Matrix.CreateRotationZ(rotation.Z);
            // Keeps the culling frustum in step with the new view every frame.
            cameraFrustum.Matrix = view * projection;
        }

        /// <summary>
        /// Places and aims the torch for the shadow-casting light, then handles the on/off button.
        /// </summary>
        private void updateTorch()
        {
            // Offsets are turned by the negated pitch and yaw, which is the inverse of the view
            // rotations, so the offset turns from view axes into world axes and the torch stays at
            // the same spot on screen.
            torchPosition = position + Vector3.Transform(torchOffset, Matrix.CreateRotationX(-rotation.X) * Matrix.CreateRotationY(-rotation.Y));
            // The torch lerps at 25% per frame against the view's 9%, so the beam swings ahead of
            // the camera.
            torchRotation = Vector3.Lerp(torchRotation, targetRotation, .25f);

            // torchViewOffset is turned the same way, so the light looks 500 units ahead plus the
            // current sway.
            targetView = torchPosition + Vector3.Transform(torchViewOffset, Matrix.CreateRotationX(-torchRotation.X) * Matrix.CreateRotationY(-torchRotation.Y));
            torchView = Matrix.CreateLookAt(torchPosition, targetView, up);
            torchFrustum.Matrix = torchView * torchProjection;

            //Check for switch interaction
            if (Game1.controllingPlayers.buttonPressed(0, Buttons.Y))
            {
                // Toggling also sets the power, so the shader gets 0 when the torch is off.
                torchOn = !torchOn;
                torchPower = torchOn ? Constants.maxTorchPower : 0f;
                SoundEffects.torchOnOff.Play();
            }
        }

        /// <summary>
        /// Resolves the player's square against solid cells near targetPosition and then commits
        /// the corrected point to position.
        /// </summary>
        private void collisionDetection()
        {
            // Centres the square on the target, because Rectangle positions are corners.
            boundingRect.X = (int)(targetPosition.X - boundingRect.Width / 2);
            boundingRect.Y = (int)(targetPosition.Z - boundingRect.Height / 2);

            //Intersections
            actualCollisionDistance = Vector2.Zero;
            // The grid column is the world X divided by 25 (/100*4), moved back by 5 so the window
            // is centred. For X = 1000 the column is 40, so columns 35 to 45 are tested.
            int start_x = (int)((targetPosition.X) / 100 * 4) - blocksRight / 2;
            int start_z = (int)((targetPosition.Z) / 100 * 4) - blocksDown / 2;
            // Both loops run from 0 to the limit inclusive, giving an 11 × 11 window.
            for (int i = 0; i <= blocksRight; i++)
            {
                for (int ii = 0; ii <= blocksDown; ii++)
                {
                    // Cells outside the grid are skipped, so a window at the map edge is clipped
                    // instead of indexing out of range.
                    if (start_x + i >= 0 && start_x + i < Game1.gameplay.house.mainCollisionGrid.GetLength(0) &&
                        start_z + ii >= 0 && start_z + ii < Game1.gameplay.house.mainCollisionGrid.GetLength(1))
                    {
                        // Any value above 0 counts as solid. The third index selects the current
                        // floor's layer.
                        if (Game1.gameplay.house.mainCollisionGrid[start_x + i, start_z + ii, currentFloor] > 0)
                        {
                            // Moves the shared cell rectangle to this cell's world corner.
                            collisionRect.X = (start_x + i) * Constants.collisionGridBlockSize;
                            collisionRect.Y = (start_z + ii) * Constants.collisionGridBlockSize;

                            //When a collision occurs
                            if (collisionRect.Intersects(boundingRect))
                            {
                                // Depth vector that GetIntersectionDepth returns for the overlap
                                // of the player square with the cell.
                                Vector2 localCollisionDistance = boundingRect.GetIntersectionDepth(collisionRect);

                                // Only an overlap deeper than the correction stored so far can
                                // replace it. Shallow cells next to a deep one therefore add
                                // nothing.
                                if (localCollisionDistance.Length() > actualCollisionDistance.Length())
                                {
                                    float vectorX = Math.Abs(localCollisionDistance.X);
                                    float vectorY = Math.Abs(localCollisionDistance.Y);
                                    // Pushes out along the shallower axis only. A player 3 units
                                    // into a wall on X and 20 on Z is moved 3 on X, so sliding
                                    // along walls still works.
                                    if (vectorY < vectorX)
                                    {
                                        actualCollisionDistance.Y = localCollisionDistance.Y;
                                    }
                                    else
                                    {
                                        actualCollisionDistance.X = localCollisionDistance.X;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Corrections are applied once after the scan, with the vector's Y mapped to world Z.
            targetPosition.X += actualCollisionDistance.X;
            targetPosition.Z += actualCollisionDistance.Y;
            // Commits the move. This is where free-control X/Z movement becomes visible.
            position = targetPosition;
        }

        /// <summary>
        /// Sets the goal eye height from the floor, stair zones and crouch, adds head bob or stair
        /// sway, then eases position.Y toward it. The stair tests read the boundingRect that
        /// collisionDetection last placed.
        /// </summary>
        private void updateHeight(GameTime gt)
        {
            // Cleared each frame and set again only inside a stair zone, so leaving the stairs
            // restores normal speed and bob.
            onStairs = false;
            // The ground-floor staircase works out the floor from which half of its rectangle the
            // player is in, so crossing its midline is how the floor changes.
            if (Game1.gameplay.house.mainHallGFStairs.Contains(boundingRect.Center))
            {
                // The half with smaller Z belongs to floor 0, the other half to floor 1.
                if (boundingRect.Center.Y < Game1.gameplay.house.mainHallGFStairs.Center.Y)
                    currentFloor = 0;
                else
                    currentFloor = 1;

                // Each step raises the eye by 20 units.
                int targetHeightOffset = 20;
                // The staircase has 9 steps along Z. For a rectangle 900 units deep each step is
                // 100 deep.
                int stepDepth = Game1.gameplay.house.mainHallGFStairs.Height / 9;
                // Steps counted from the rectangle's top edge, starting at 1. With 100-deep steps
                // and the centre 350 units in, steps = 3 + 1 = 4, so 80 units are added.
                int steps = (Math.Abs(boundingRect.Center.Y - Game1.gameplay.house.mainHallGFStairs.Y) / stepDepth) + 1;
                float prevHeight = height;
                // On stairs no bob is added, and the height follows whole steps.
                height = (crouched ? Constants.playerCrouchingHeight : Constants.playerHeadHeight) + (steps * targetHeightOffset);
                // A change of step plays a footstep, and the step parity sets leftStep so the
                // stair sway alternates per step.
                if (prevHeight != height)
                {
                    SoundEffects.playFootStep();
                    leftStep = steps % 2 == 1;
                }
                // updateMovement reads this next frame to cap the running speed.
                onStairs = true;
                updateMovementFeelOnStairs(gt);
            }
            else if (currentFloor == 1 && Game1.gameplay.house.mainHall1FStairsFull.Contains(boundingRect.Center))
            {
                // The upper landing has two 5-step flights that run in opposite X directions, and
                // floor 1 starts 200 units above the base height.
                if (Game1.gameplay.house.mainHall1FStairsLeft.Contains(boundingRect.Center))
                {
                    int targetHeightOffset = 20;
                    int stepDepth = Game1.gameplay.house.mainHall1FStairsLeft.Width / 5;
                    // The left flight counts down as X rises: at 230 units in with 100-wide steps,
                    // steps = 5 - 2 = 3.
                    int steps = 5 - (Math.Abs(boundingRect.Center.X - Game1.gameplay.house.mainHall1FStairsLeft.X) / stepDepth);
                    float prevHeight = height;
                    height = 200 + (crouched ? Constants.playerCrouchingHeight : Constants.playerHeadHeight) + (steps * targetHeightOffset);
                    if (prevHeight != height)
                    {
                        SoundEffects.playFootStep();
                        leftStep = steps % 2 == 1;
                    }
                    onStairs = true;
                    updateMovementFeelOnStairs(gt);
                }
                else if (Game1.gameplay.house.mainHall1FStairsRight.Contains(boundingRect.Center))
                {
                    // The right flight counts up as X rises, starting at 1 at its left edge.
                    int targetHeightOffset = 20;
                    int stepDepth = Game1.gameplay.house.mainHall1FStairsRight.Width / 5;
                    // At 230 units in with 100-wide steps, steps = 2 + 1 = 3, giving 200 + head
                    // height + 60.
                    int steps = (Math.Abs(boundingRect.Center.X - Game1.gameplay.house.mainHall1FStairsRight.X) / stepDepth) + 1;
                    float prevHeight = height;
                    height = 200 + (crouched ? Constants.playerCrouchingHeight : Constants.playerHeadHeight) + (steps * targetHeightOffset);
                    if (prevHeight != height)
                    {
                        SoundEffects.playFootStep();
                        leftStep = steps % 2 == 1;
                    }
                    onStairs = true;
                    updateMovementFeelOnStairs(gt);
                }
                else
                {
                    // The landing between the flights keeps the full bob, like flat floors.
                    height = 200 + (crouched ? Constants.playerCrouchingHeight : Constants.playerHeadHeight);
                    updateMovementFeel(gt);
                }
            }
            else
            {
                // Flat floors: each floor adds 300 units.
                height = currentFloor * 300 + (crouched ? Constants.playerCrouchingHeight : Constants.playerHeadHeight);
                updateMovementFeel(gt);
            }

            //Crouch toggle
            if (Game1.controllingPlayers.buttonPressed(0, Buttons.A))
            {
                // A press only toggles the flag. The easing is skipped on that frame and resumes
                // next frame toward the new height.
                crouched = !crouched;
            }
            else if (position.Y != height)
            {
                // Eases 10% of the gap per frame. For example, a 40-unit drop to crouch closes to
                // 36 on the first frame.
                position = Vector3.Lerp(position, new Vector3(position.X, height, position.Z), .1f);
            }
        }

        //Head bob and torch sway while walking
        private void updateMovementFeel(GameTime gt)
        {
            // Adds a per-state head-bob offset to height and moves the torch sway and camera roll
            // targets. It is called once per frame from updateHeight off the stairs, and only
            // while the player is in free control.
            switch (movementState)
            {
                case MovementState.stationary:
                    // Standing still slowly re-centres the torch and levels the roll.
                    torchViewOffset.X = MathHelper.Lerp(torchViewOffset.X, 0, .25f);
                    torchViewOffset.Y = MathHelper.Lerp(torchViewOffset.Y, 0, .25f);
                    targetRotation.Z = MathHelper.Lerp(targetRotation.Z, 0, .2f);
                    // Below full stamina, the standing bob becomes breathing: a quick rise
                    // triggered by updateBreath, then a slower sink.
                    if (breathPace < 1)
                    {
                        //Breathing
                        if (heightOffsetUp)
                        {
                            // Rises at twice the base rate, up to a peak that grows as stamina
                            // falls. At breathPace 0.4 the peak is 5 × 0.6 = 3 units, reached in
                            // about three frames of 1 unit.
                            heightOffset += heightOffsetIncrement * 2;
                            if (heightOffset > maxHeightOffset * (1 - breathPace))
                                heightOffsetUp = false;
                        }
                        else if (heightOffset > -maxHeightOffset)
                        {
                            // Sinks at the base rate down to -maxHeightOffset and waits there for
                            // the next breath.
                            heightOffset -= heightOffsetIncrement;
                        }
                    }
                    else if (heightOffset != 0)
                    {
                        // At full stamina the offset steps 0.5 toward zero each frame.
                        heightOffset += heightOffset < 0 ? heightOffsetIncrement : -heightOffsetIncrement;
                        // Snaps to zero once within one step, so the offset does not swing back
                        // and forth around 0.
                        if (Math.Abs(heightOffset) <= heightOffsetIncrement)
                            heightOffset = 0;
                    }
                    // Applied after height has been set from the floor, so the bob is never built
                    // up in height across frames.
                    height += heightOffset;
                    break;
                // Crouched steps bob at a quarter of the base rate, so a full swing takes about 40
                // frames each way.
                case MovementState.crouchMove:
                    if (heightOffsetUp)
                    {
                        heightOffset += heightOffsetIncrement * crouchRatio;
                        if (heightOffset > maxHeightOffset)
                            heightOffsetUp = false;
                    }
                    else
                    {
                        heightOffset -= heightOffsetIncrement * crouchRatio;
                        // Each trough ends one step: a footstep plays, the rise starts, and the
                        // lean side flips.
                        if (heightOffset < -maxHeightOffset)
                        {
                            SoundEffects.playFootStep();
                            heightOffsetUp = true;
                            leftStep = !leftStep;
                        }
                    }
                    // Very small roll toward the stepping side.
                    targetRotation.Z = MathHelper.Lerp(targetRotation.Z, leftStep ? -0.025f : 0.025f, .02f);
                    height += heightOffset;
                    break;
                // Walking: the offset moves 0.5 per frame, about 20 frames each way from -5 to +5,
                // with a footstep at each trough.
                case MovementState.walk:
                    if (heightOffsetUp)
                    {
                        // When injured, the left-step rise is four times faster (2 units per
                        // frame), a quick hitch in the stride.
                        if (injured && leftStep)
                        {
                            torchViewOffset.Y = MathHelper.Lerp(torchViewOffset.Y, 0, .08f);
                            heightOffset += heightOffsetIncrement * 4;
                        }
                        else if (injured)
                        {
                            torchViewOffset.Y = MathHelper.Lerp(torchViewOffset.Y, 0, .01f);
                            // The other injured step rises at injuryLevel times the rate, for
                            // example 0.125 per frame at stage 2, so that step drags.
                            heightOffset += heightOffsetIncrement * injuryLevel;
                        }
                        else
                        {
                            torchViewOffset.Y = MathHelper.Lerp(torchViewOffset.Y, 0, .02f);
                            heightOffset += heightOffsetIncrement;
                        }
                        if (heightOffset > maxHeightOffset)
                            heightOffsetUp = false;
                    }
                    else
                    {
                        // On the way down the beam drifts down toward -25, and it recovers on the
                        // way up.
                        torchViewOffset.Y = MathHelper.Lerp(torchViewOffset.Y, -25, .02f);
                        heightOffset -= heightOffsetIncrement;
                        if (heightOffset < -maxHeightOffset)
                        {
                            // Walking footsteps make no noise for the enemy. Only the running
                            // branch calls noiseHeard.
                            SoundEffects.playFootStep();
                            heightOffsetUp = true;
                            leftStep = !leftStep;
                        }
                    }
                    // The torch sways sideways and the camera rolls toward the stepping side. When
                    // injured the swing is uneven, 15 one way and -35 the other.
                    if (leftStep)
                    {
                        torchViewOffset.X = MathHelper.Lerp(torchViewOffset.X, injured ? 15 : 25, .02f);
                        targetRotation.Z = MathHelper.Lerp(targetRotation.Z, -0.05f, .02f);
                    }
                    else
                    {
                        torchViewOffset.X = MathHelper.Lerp(torchViewOffset.X, injured ? -35 : -25, .02f);
                        targetRotation.Z = MathHelper.Lerp(targetRotation.Z, 0.05f, .02f);
                    }
                    height += heightOffset;
                    break;
                // Running: the offset moves 1.5 per frame, so a swing takes about 7 frames and the
                // torch swings much wider.
                case MovementState.run:
                    if (heightOffsetUp)
                    {
                        if (injured && leftStep)
                        {
                            torchViewOffset.Y = MathHelper.Lerp(torchViewOffset.Y, -50, .8f);
                            // The injured left-step rise is 6 units per frame, so it passes the
                            // 5-unit peak in about two frames.
                            heightOffset += heightOffsetIncrement * runRatio * 4;
                        }
                        else if (injured)
                        {
                            torchViewOffset.Y = MathHelper.Lerp(torchViewOffset.Y, -50, .1f);
                            heightOffset += heightOffsetIncrement * runRatio * injuryLevel;
                        }
                        else
                        {
                            torchViewOffset.Y = MathHelper.Lerp(torchViewOffset.Y, -50, .1f);
                            heightOffset += heightOffsetIncrement * runRatio;
                        }
                        if (heightOffset > maxHeightOffset)
                            heightOffsetUp = false;
                    }
                    else
                    {
                        // The beam dips hard, toward -250, on each downstroke.
                        torchViewOffset.Y = MathHelper.Lerp(torchViewOffset.Y, -250, .1f);
                        heightOffset -= heightOffsetIncrement * runRatio;
                        // Each running footstep alerts the enemy at the current position, so
                        // running is heard and walking is not.
                        if (heightOffset < -maxHeightOffset)
                        {
                            SoundEffects.playFootStep();
                            heightOffsetUp = true;
                            leftStep = !leftStep;
                            Game1.gameplay.enemy.noiseHeard(position);
                        }
                    }
                    if (leftStep)
                    {
                        // Side swing of ±250 (injured 200/-300), combined with a stronger roll of
                        // ±0.1.
                        torchViewOffset.X = MathHelper.Lerp(torchViewOffset.X, injured ? 200 : 250, .1f);
                        targetRotation.Z = MathHelper.Lerp(targetRotation.Z, -0.1f, .2f);
                    }
                    else
                    {
                        torchViewOffset.X = MathHelper.Lerp(torchViewOffset.X, injured ? -300 : -250, .1f);
                        targetRotation.Z = MathHelper.Lerp(targetRotation.Z, 0.1f, .2f);
                    }
                    height += heightOffset;
                    break;
            }
        }

        //Torch sway while on the stairs
        private void updateMovementFeelOnStairs(GameTime gt)
        {
            // On stairs there is no vertical bob. Only the torch side sway and roll follow
            // leftStep, which updateHeight sets from step parity.
            if (movementState == MovementState.run && !recovering)
            {
                if (leftStep)
                {
                    torchViewOffset.X = MathHelper.Lerp(torchViewOffset.X, 50, .1f);
                    targetRotation.Z = MathHelper.Lerp(targetRotation.Z, -0.15f, .1f);
                }
                else
                {
                    torchViewOffset.X = MathHelper.Lerp(torchViewOffset.X, -50, .1f);
                    targetRotation.Z = MathHelper.Lerp(targetRotation.Z, 0.15f, .1f);
                }
            }
            else
            {
                if (leftStep)
                {
                    torchViewOffset.X = MathHelper.Lerp(torchViewOffset.X, 50, .02f);
                    targetRotation.Z = MathHelper.Lerp(targetRotation.Z, -0.1f, .1f);
                }
                else
                {
                    torchViewOffset.X = MathHelper.Lerp(torchViewOffset.X, -50, .02f);
                    targetRotation.Z = MathHelper.Lerp(targetRotation.Z, 0.1f, .1f);
                }
            }
            // The vertical beam offset always settles to centre on stairs.
            torchViewOffset.Y = MathHelper.Lerp(torchViewOffset.Y, 0, .1f);
        }

        /// <summary>
        /// Runs after movement and height in free control. It updates room membership, then offers
        /// at most one door, one exit, one key and the enemy-held door to the player, then tracks
        /// the nearest searchable object.
        /// </summary>
        public void updateInteraction(GameTime gt)
        {
            // The square is rebuilt from the committed position, since collisionDetection placed
            // it at the target before any correction.
            boundingRect.X = (int)(position.X - boundingRect.Width / 2);
            boundingRect.Y = (int)(position.Z - boundingRect.Height / 2);

            //Recalculate current position
            positionPoint.X = (int)(position.X);
            // Uses world Z as the point's Y, matching the X/Z layout of room rectangles.
            positionPoint.Y = (int)(position.Z);

            // 100-unit grid cell: position (1250, 730) gives cell (12, 7).
            pathFindPosition.X = (int)((position.X) / 100);
            pathFindPosition.Y = (int)((position.Z) / 100);

            //Recalculate current room
            if (!Game1.gameplay.house.rooms[roomIndex].boundingRect.Contains(positionPoint) || Game1.gameplay.house.rooms[roomIndex].floor != currentFloor)
            {
                // Rescans only when the player has left the current room's rectangle or floor. The
                // first room that matches wins, and if none matches the old index stays.
                for (int i = 0; i < Game1.gameplay.house.rooms.Count(); i++)
                {
                    if (Game1.gameplay.house.rooms[i].boundingRect.Contains(positionPoint) && currentFloor == Game1.gameplay.house.rooms[i].floor)
                    {
                        roomIndex = i;
                        break;
                    }
                }
            }

            //Room Transitions
            for (int i = 0; i < Game1.gameplay.house.rooms[roomIndex].doors.Length; i++)
            {
                // doors and doors2 are read with the same index i, so each slot pairs a door with
                // adjacentIndex[i] and a second door with adjacentIndex2[i]. Both need the
                // distance and view-cone test.
                if (Vector3.Distance(position, Game1.gameplay.house.rooms[roomIndex].doors[i].getPosition) < Constants.playerReach && inSight(Game1.gameplay.house.rooms[roomIndex].doors[i].getPosition))
                {
                    Game1.gameplay.house.rooms[roomIndex].doors[i].playerInteraction();
                    // Records the room behind the door that was used. The break means only one
                    // door reacts per frame.
                    targetRoomIndex = Game1.gameplay.house.rooms[roomIndex].adjacentIndex[i];
                    break;
                }
                else if (Vector3.Distance(position, Game1.gameplay.house.rooms[roomIndex].doors2[i].getPosition) < Constants.playerReach && inSight(Game1.gameplay.house.rooms[roomIndex].doors2[i].getPosition))
                {
                    // Same handling for the second door in this slot, which leads to
                    // adjacentIndex2[i].
                    Game1.gameplay.house.rooms[roomIndex].doors2[i].playerInteraction();
                    targetRoomIndex = Game1.gameplay.house.rooms[roomIndex].adjacentIndex2[i];
                    break;
                }
            }

            //Final Actions
            if (Game1.gameplay.house.rooms[roomIndex].type == Room.Type.mainHallGF)
            {
                // Exits are tested only while the player is in the ground-floor main hall.
                for (int i = 0; i < Game1.gameplay.house.exit.Length; i++)
                {
                    if (Vector3.Distance(position, Game1.gameplay.house.exit[i].getPosition) < Constants.playerReach && inSight(Game1.gameplay.house.exit[i].getPosition))
                    {
                        Game1.gameplay.house.exit[i].playerInteraction();
                        break;
                    }
                }
            }

            //Key Collection
            for (int i = 0; i < Game1.gameplay.keys.keys.Length; i++)
            {
                // Only keys in the hiddenInSight state can be picked up, and only the first one in
                // reach and in view per frame.
                if (Game1.gameplay.keys.keys[i].state == Key.State.hiddenInSight && 
                    Vector3.Distance(position, Game1.gameplay.keys.keys[i].position) < Constants.playerReach &&
                    inSight(Game1.gameplay.keys.keys[i].position))
                {
                    Game1.gameplay.keys.keys[i].interaction();
                    break;
                }
            }

            //Check for enemy door interaction
            if (Game1.gameplay.enemy.targetDoor.secondInteractionButtonInRange && inSight(Game1.gameplay.enemy.targetDoor.getRotatedCentre))
            {
                // The enemy's target door reports its own range check, and the player must also be
                // facing it.
                Game1.gameplay.enemy.targetDoor.playerSecondInteraction();
            }

            //Object Interaction
            int closestObject = -1;
            // Finds the nearest searchable object in this room. Distance is measured to the
            // bounding-sphere centre, but the view-cone test uses the model position.
            for (int i = 0; i < Game1.gameplay.house.rooms[roomIndex].roomDecorModel.Count(); i++)
            {
                if (Game1.gameplay.house.rooms[roomIndex].roomDecorModel[i].searchable &&
                    Vector3.Distance(position, Game1.gameplay.house.rooms[roomIndex].roomDecorModel[i].boundingSphere.Center) < Constants.playerSearchReach &&
                    inSight(Game1.gameplay.house.rooms[roomIndex].roomDecorModel[i].position))
                {
                    // -1 means nothing found yet, so the first match is taken and later ones
                    // replace it only when closer.
                    if (closestObject >= 0)
                    {
                        if (Vector3.Distance(position, Game1.gameplay.house.rooms[roomIndex].roomDecorModel[i].boundingSphere.Center) <
                            Vector3.Distance(position, Game1.gameplay.house.rooms[roomIndex].roomDecorModel[closestObject].boundingSphere.Center))
                        {
                            closestObject = i;
                        }
                    }
                    else
                    {
                        closestObject = i;
                    }
                }
            }
            if (closestObject >= 0)
            {
                // Reference equality: the same object as before continues the search, and a
                // different one sets up the button again.
                if (Game1.gameplay.house.rooms[roomIndex].roomDecorModel[closestObject] == roomDecorModel)
                {
                    // The button returns true when the search completes. The item is then marked,
                    // recorded in the house by room and model index, and the noise alerts the
                    // enemy at the object.
                    if (searchButton.update(gt))
                    {
                        roomDecorModel.searchComplete();
                        Game1.gameplay.house.addSearchedItem(roomIndex, closestObject);
                        Game1.gameplay.enemy.noiseHeard(roomDecorModel.position);
                    }
                }
                else
                {
                    // Switching targets replaces the stored reference and re-initialises the
                    // button with the new object's icon position and searched flag.
                    roomDecorModel = Game1.gameplay.house.rooms[roomIndex].roomDecorModel[closestObject];
                    // When nothing is in range, nothing here clears roomDecorModel, so facing the
                    // same object again continues through the update branch without calling setUp.
                    searchButton.setUp(roomDecorModel.searchIconWorld, roomDecorModel.hasBeenSearched);
                }
            }
        }

        /// <summary>
        /// Tests the doors of neighbouring rooms reached through adjacency slots 2 and 3, including
        /// the second neighbour when door2Present is set. It has no break, so several doors can be
        /// triggered in one call.
        /// </summary>
        private void oldUpdateInteractionstuff()
        {
            //Check Nearby Door Interaction
            if (Game1.gameplay.house.rooms[roomIndex].door1Present[2])
            {
                // The neighbour's own doors list is searched, not this room's.
                int targetRoom = Game1.gameplay.house.rooms[roomIndex].adjacentIndex[2];
                for (int i = 0; i < Game1.gameplay.house.rooms[targetRoom].doors.Length; i++)
                {
                    if (Vector3.Distance(position, Game1.gameplay.house.rooms[targetRoom].doors[i].getPosition) < Constants.playerReach && inSight(Game1.gameplay.house.rooms[targetRoom].doors[i].getPosition))
                    {
                        Game1.gameplay.house.rooms[targetRoom].doors[i].playerInteraction();
                    }
                }
                if (Game1.gameplay.house.rooms[roomIndex].door2Present[2])
                {
                    int targetRoom2 = Game1.gameplay.house.rooms[roomIndex].adjacentIndex2[2];
                    for (int i = 0; i < Game1.gameplay.house.rooms[targetRoom2].doors.Length; i++)
                    {
                        if (Vector3.Distance(position, Game1.gameplay.house.rooms[targetRoom2].doors[i].getPosition) < Constants.playerReach && inSight(Game1.gameplay.house.rooms[targetRoom2].doors[i].getPosition))
                        {
                            Game1.gameplay.house.rooms[targetRoom2].doors[i].playerInteraction();
                        }
                    }
                }
            }

            // Same check for slot 3 and its optional second neighbour.
            if (Game1.gameplay.house.rooms[roomIndex].door1Present[3])
            {
                int targetRoom = Game1.gameplay.house.rooms[roomIndex].adjacentIndex[3];

                for (int i = 0; i < Game1.gameplay.house.rooms[targetRoom].doors.Length; i++)
                {
                    if (Vector3.Distance(position, Game1.gameplay.house.rooms[targetRoom].doors[i].getPosition) < Constants.playerReach && inSight(Game1.gameplay.house.rooms[targetRoom].doors[i].getPosition))
                    {
                        Game1.gameplay.house.rooms[targetRoom].doors[i].playerInteraction();
                    }
                }
                if (Game1.gameplay.house.rooms[roomIndex].door2Present[3])
                {
                    int targetRoom2 = Game1.gameplay.house.rooms[roomIndex].adjacentIndex2[3];

                    for (int i = 0; i < Game1.gameplay.house.rooms[targetRoom2].doors.Length; i++)
                    {
                        if (Vector3.Distance(position, Game1.gameplay.house.rooms[targetRoom2].doors[i].getPosition) < Constants.playerReach && inSight(Game1.gameplay.house.rooms[targetRoom2].doors[i].getPosition))
                        {
                            Game1.gameplay.house.rooms[targetRoom2].doors[i].playerInteraction();
                        }
                    }
                }
            }
        }

        //Check whether a position lies within the field of view
        protected bool inSight(Vector3 targetPosition)
        {
            // Checks whether a world point lies in the horizontal view cone. It also overwrites
            // targetVect, which other methods read.
            targetVect = new Vector2(targetPosition.X, targetPosition.Z) - new Vector2(position.X, position.Z);
            targetVect.Normalize();
            // Unit facing on X/Z for the current yaw: yaw 0 faces -Z, and yaw pi/2 gives (1, 0),
            // facing +X.
            Vector2 viewDirection = new Vector2((float)Math.Sin(rotation.Y), -(float)Math.Cos(rotation.Y));
            // Acos of the dot product of two unit vectors is the angle between them, from 0 to pi.
            float angle = (float)Math.Acos(Vector2.Dot(targetVect, viewDirection));
            // A point 20 degrees off the facing passes, and one 30 degrees off fails, since the
            // cone is pi/8 each side.
            if (angle <= fieldOfView / 2)
            {
                return true;
            }
            return false;
        }

        // Draws the torch
        public void drawTorch(String technique)
        {
            // Rebuilds two triangles of a 4×4 quad facing +Z, with UVs from 0 to 1.
            torchVertices[0] = new VertexPositionNormalTexture(new Vector3(-2, -2, 0), Vector3.Backward, new Vector2(0.0f, 1.0f));
            torchVertices[1] = new VertexPositionNormalTexture(new Vector3(-2, 2, 0), Vector3.Backward, new Vector2(0.0f, 0.0f));
            torchVertices[2] = new VertexPositionNormalTexture(new Vector3(2, -2, 0), Vector3.Backward, new Vector2(1.0f, 1.0f));

            torchVertices[3] = new VertexPositionNormalTexture(new Vector3(2, -2, 0), Vector3.Backward, new Vector2(1.0f, 1.0f));
            torchVertices[4] = new VertexPositionNormalTexture(new Vector3(-2, 2, 0), Vector3.Backward, new Vector2(0.0f, 0.0f));
            torchVertices[5] = new VertexPositionNormalTexture(new Vector3(2, 2, 0), Vector3.Backward, new Vector2(1.0f, 0.0f));

            // First pass draws the quad at the torch's own position, turned by the torch pitch and
            // yaw.
            Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
            Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
            Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
            // Turned by the negated torch angles so the quad faces the same way as the beam.
            Game1.effect.Parameters["xWorld"].SetValue(Matrix.CreateRotationX(-torchRotation.X) * Matrix.CreateRotationY(-torchRotation.Y) * Matrix.CreateTranslation(torchPosition));
            Game1.effect.Parameters["xTexture"].SetValue(Game1.tex);

            Game1.effect.Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
            Game1.effect.Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
            Game1.effect.Parameters["xAmbient"].SetValue(0.5f);

            Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
            Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);

            // Each pass of the chosen technique draws the two triangles from the user vertex
            // array.
            foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                Game1.graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, torchVertices, 0, 2);
            }

            // Second pass draws the same quad at targetView. After a torch update that is the
            // torch aim point, so the beam's target is drawn too.
            Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
            Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
            Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
            // In every state whose update moves the torch, the torch routine runs after the look
            // routine, so targetView here is the aim point rather than the look point.
            Game1.effect.Parameters["xWorld"].SetValue(Matrix.CreateRotationX(-torchRotation.X) * Matrix.CreateRotationY(-torchRotation.Y) * Matrix.CreateTranslation(targetView));
            Game1.effect.Parameters["xTexture"].SetValue(Game1.tex);

            Game1.effect.Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
            Game1.effect.Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
            Game1.effect.Parameters["xAmbient"].SetValue(0.5f);

            Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
            Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);

            foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                Game1.graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, torchVertices, 0, 2);
            }
        }

        //Search Button
        public void draw(string technique)
        {
            // Drawn only while the search button has set drawButton.
            if (searchButton.drawButton)
            {
                searchButton.draw(technique);
            }
        }
        //Game Screen Effects
        public void drawScreenEffects()
        {
            // The white fade is drawn in every state, and the black fader only while thrown or
            // getting up.
            Game1.whiteFader.draw();

            // Only the two states whose sequences drive Game1.fader draw it.
            switch (state)
            {
                case State.playerThrown:
                    Game1.fader.draw();
                    break;
                case State.playerGetUp:
                    Game1.fader.draw();
                    break;
            }
        }

        //Enemy Jumpscare
        public void jumpScare(Vector3 attentionPosition)
        {
            // Forces the view to turn toward a world point. update() returns to free control once
            // the rotation has arrived.
            SoundEffects.playJump();
            state = State.directAttention;
            // Ground-plane vector from the eye to the point.
            Vector2 vect = new Vector2(attentionPosition.X, attentionPosition.Z) - new Vector2(position.X, position.Z);
            vect.Normalize();
            // Inverse of the facing formula in inSight: a point directly to +X gives vect (1, 0)
            // and a yaw of atan2(1, 0) = pi/2.
            targetRotation.Y = (float)Math.Atan2(vect.X, -vect.Y);
            // If the direct gap is more than pi, the current view and torch yaw move by 2pi so the
            // lerp turns the short way. Going from 3.0 to -3.0 becomes -3.28 to -3.0.
            if (Math.Abs(rotation.Y - targetRotation.Y) > Math.PI)
            {
                rotation.Y += rotation.Y < targetRotation.Y ? MathHelper.TwoPi : -MathHelper.TwoPi;
                torchRotation.Y += torchRotation.Y < targetRotation.Y ? MathHelper.TwoPi : -MathHelper.TwoPi;
            }
            // Levels the pitch so the camera looks straight at the point's height plane.
            targetRotation.X = 0;
            // Takes one lerp step and rebuilds the view at once, so the turn shows from this
            // frame.
            rotation = Vector3.Lerp(rotation, targetRotation, .09f);

            // Look point 100 units down -Z. The rotations in the next line set the real facing.
            targetView = new Vector3(position.X, position.Y, position.Z - 100.0f);

            //Update view and frustrum
            view = Matrix.CreateLookAt(position, targetView, up) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateRotationX(rotation.X) * Matrix.CreateRotationZ(rotation.Z);
            cameraFrustum.Matrix = view * projection;
        }
        /// <summary>
        /// Eases the view toward targetRotation at 9% per frame with no stick input, and rebuilds
        /// the view and frustum.
        /// </summary>
        private void updateAILookAt()
        {
            rotation = Vector3.Lerp(rotation, targetRotation, .09f);

            targetView = new Vector3(position.X, position.Y, position.Z - 100.0f);

            //Update view and frustrum
            view = Matrix.CreateLookAt(position, targetView, up) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateRotationX(rotation.X) * Matrix.CreateRotationZ(rotation.Z);
            cameraFrustum.Matrix = view * projection;
        }
        /// <summary>
        /// Re-centres the torch sway and levels the target roll, then places and aims the torch as
        /// updateTorch does, without the Y-button toggle.
        /// </summary>
        private void updateAITorch()
        {
            torchViewOffset.X = MathHelper.Lerp(torchViewOffset.X, 0, .25f);
            torchViewOffset.Y = MathHelper.Lerp(torchViewOffset.Y, 0, .25f);
            targetRotation.Z = MathHelper.Lerp(targetRotation.Z, 0, .2f);

            
            torchPosition = position + Vector3.Transform(torchOffset, Matrix.CreateRotationX(-rotation.X) * Matrix.CreateRotationY(-rotation.Y));
            torchRotation = Vector3.Lerp(torchRotation, targetRotation, .25f);

            targetView = torchPosition + Vector3.Transform(torchViewOffset, Matrix.CreateRotationX(-torchRotation.X) * Matrix.CreateRotationY(-torchRotation.Y));
            torchView = Matrix.CreateLookAt(torchPosition, targetView, up);
            torchFrustum.Matrix = torchView * torchProjection;
        }
        /// <summary>
        /// Lerps position 10% per frame toward the given point with no collision test. Used while
        /// the enemy holds the player.
        /// </summary>
        private void updateAIMovement(Vector3 desiredPosition)
        {
            //AI Movement
            targetPosition = desiredPosition;
            
            position = Vector3.Lerp(position, targetPosition, .1f);
        }

        //Injure the camera
        public void injure()
        {
            // Each call adds one stage. Stages 1 and 2 lower the speed factor and the stamina.
            // From stage 3 on, the level and stamina stay as they were.
            injured = true;
            injuryStage++;
            // Stage 1: non-left steps at half speed. Stage 2: a quarter speed.
            switch (injuryStage)
            {
                case 1:
                    injuryLevel = 0.5f;
                    stamina = Constants.playerMedStamina;
                    break;
                case 2:
                    injuryLevel = 0.25f;
                    stamina = Constants.playerLowStamina;
                    break;
            }
            // In enemy stage 5 the factor becomes 3, so non-left steps move three times faster
            // than normal and the injured bob rises three times faster.
            if (Game1.gameplay.enemy.stage == 5)
            {
                injuryLevel = 3;
            }
        }

        /// <summary>
        /// Counts the keys whose state is playerHas, going through every key each call.
        /// </summary>
        private int keyCount()
        {
            int count = 0;
            for (int i = 0; i < Game1.gameplay.keys.keys.Length; i++)
            {
                if (Game1.gameplay.keys.keys[i].state == Key.State.playerHas)
                {
                    count++;
                }
            }
            return count;
        }

        //Player Caught state
        public void setupPlayerCaught()
        {
            // Stops the music and plays the grab sounds, then turns the view toward the enemy,
            // using the same negated enemy yaw the playerCaught state keeps tracking.
            Music.stopCurrentTrack();
            SoundEffects.playClothes(0);
            SoundEffects.playJump();
            state = State.playerCaught;
            // A facing along the enemy's negated yaw. The unwrap that follows keeps the turn
            // short.
            targetRotation.Y = -Game1.gameplay.enemy.rotation.Y;
            if (Math.Abs(rotation.Y - targetRotation.Y) > Math.PI)
            {
                rotation.Y += rotation.Y < targetRotation.Y ? MathHelper.TwoPi : -MathHelper.TwoPi;
                torchRotation.Y += torchRotation.Y < targetRotation.Y ? MathHelper.TwoPi : -MathHelper.TwoPi;
            }
            targetRotation.X = 0;
            rotation = Vector3.Lerp(rotation, targetRotation, .09f);

            targetView = new Vector3(position.X, position.Y, position.Z - 100.0f);

            //Update view and frustrum
            view = Matrix.CreateLookAt(position, targetView, up) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateRotationX(rotation.X) * Matrix.CreateRotationZ(rotation.Z);
            cameraFrustum.Matrix = view * projection;
            // The playerCaught state counts these 1500 ms down before the throw.
            timer = 1500;
        }

        //Player thrown state
        private void throwPlayer()
        {
            // injure() runs first, so the stage checked at the end of the throw already includes
            // this hit.
            SoundEffects.playClothes(1);
            // Every throw also changes injuryLevel and stamina through injure.
            injure();

            state = State.playerThrown;
            playerThrownState = 0;

            // Sub-state 0 drifts for 800 ms before the fall starts.
            timer = 800;

            Game1.gameplay.enemy.startThrowAnimation();

            //Get fly direction
            float angle = rotation.Y - MathHelper.Pi;
            // Yaw - pi points behind the player, so the landing target is 300 units back along the
            // facing.
            Vector2 direction = new Vector2((float)Math.Sin(angle), -(float)Math.Cos(angle));
            direction.Normalize();
            // Unit vector scaled to 300 world units. The X/Y of this vector map to world X/Z
            // below.
            direction *= 300;
            targetPosition.X = position.X + direction.X;
            targetPosition.Z = position.Z + direction.Y;

            //Save mid air rotation
            targetRotation.X = MathHelper.PiOver4;
            // 50/50 chance for the fall side: a roll of +pi/4 for the left fall and -pi/4
            // otherwise, with the pitch tipping up by pi/4.
            fallLeft = Game1.random.Next(0, 2) == 0;
            if (fallLeft)
            {
                targetRotation.Z = MathHelper.PiOver4;
            }
            else
            {
                targetRotation.Z = -MathHelper.PiOver4;
            }

            //Fade In
            Game1.fader.setUp(true, 255, 2);
        }
        /// <summary>
        /// Plays the throw as a numbered sequence in playerThrownState: drift, fall to the throw
        /// height, bounce until slow enough, wait for the fade, then rest. Each airborne step
        /// re-runs the view, torch and collision routines.
        /// </summary>
        private void updatePlayerThrown(GameTime gt)
        {
            // Sub-states advance one way except for the 2/3 bounce loop.
            switch (playerThrownState)
            {
                // Drift: 1 unit per frame along the facing, with view and torch lerping only 1%
                // per frame.
                case 0:
                    //Throw the player
                    Vector2 direction = new Vector2((float)Math.Sin(rotation.Y), -(float)Math.Cos(rotation.Y));
                    // This drift is per frame, not per millisecond.
                    position += new Vector3(direction.X, 0, direction.Y);

                    //Recalculate Rotation and Torch
                    updateThrownLookAt(0.01f);
                    updateThrownTorch(0.01f);

                    // When the 800 ms run out, the target pitch becomes -pi/2, so the next stage
                    // turns the view toward the floor as it drops.
                    timer -= gt.ElapsedGameTime.Milliseconds;
                    if (timer <= 0)
                    {
                        playerThrownState++;
                        // -pi/2 pitch is set at the change to sub-state 1.
                        targetRotation.X = -MathHelper.PiOver2;

                        SoundEffects.playThrowScream();
                    }
                    break;
                // Fall: updateHeightFalling puts height at the throw height on the current floor
                // or stairs, and the whole position lerps 10% per frame toward the landing point
                // 300 units back.
                case 1:
                    //Start drop to ground
                    updateHeightFalling(Constants.playerThrowHeight);

                    //Recalculate Rotation and Torch
                    updateThrownLookAt(0.01f);
                    updateThrownTorch(0.01f);

                    //Interpolate Position
                    targetPosition.Y = height;
                    // Lerping all three axes moves the player back and down together.
                    position = Vector3.Lerp(position, targetPosition, .1f);

                    //Collision detect to catch the player just before the flip
                    collisionDetectionThrown();

                    //Check if about ground
                    if (Math.Abs(position.Y - targetPosition.Y) < 1)
                    {
                        //Fix rotation and bounce
                        targetRotation.X = 0;
                        // Landing pose: lying on one side with a roll of ±pi/2 and a quarter-turn
                        // of yaw toward the fall side.
                        if (fallLeft)
                        {
                            // Quarter-turn in yaw toward the left fall.
                            targetRotation.Y = rotation.Y + MathHelper.PiOver2;
                            targetRotation.Z = MathHelper.PiOver2;
                        }
                        else
                        {
                            targetRotation.Y = rotation.Y - MathHelper.PiOver2;
                            targetRotation.Z = -MathHelper.PiOver2;
                        }
                        playerThrownState++;

                        // The bounce starts from rest at the throw height, above the lower laying
                        // height.
                        fallSpeed = 0;
                    }
                    break;
                // Bounce: X/Z keep lerping while Y falls under gravity, with fallSpeed growing by
                // 0.5 per frame.
                case 2:
                    //Initial Bounce
                    updateHeightFalling(Constants.playerLayingHeight);

                    //Recalculate Rotation and Torch
                    updateThrownLookAt((5f / 100f));
                    updateThrownTorch((5f / 100f));

                    //Interpolate Position
                    {
                        // Goal height is now the laying height for this spot.
                        targetPosition.Y = height;

                        // Only X and Z lerp here, since Y follows fallSpeed.
                        position.X = MathHelper.Lerp(position.X, targetPosition.X, .1f);
                        position.Z = MathHelper.Lerp(position.Z, targetPosition.Z, .1f);
                    }

                    collisionDetectionThrown();

                    // Below the goal height counts as ground contact.
                    if (position.Y < targetPosition.Y)
                    {
                        // Hard impacts bounce: the speed is reversed and scaled by 0.375, so
                        // hitting at 4 per frame sends the eye up at 1.5 per frame.
                        if(fallSpeed > 2)
                        {
                            position.Y = targetPosition.Y;
                            playerThrownState++;
                            // A negative fallSpeed moves the eye up in sub-state 3.
                            fallSpeed = -(fallSpeed * .375f);

                            SoundEffects.playGrunt();
                            SoundEffects.playImpact();
                        }
                        else
                        {
                            // A slow impact of 2 or less ends the bounce and goes straight to the
                            // fade wait.
                            position.Y = targetPosition.Y;
                            playerThrownState = 4;

                            SoundEffects.playGrunt();
                            SoundEffects.playImpact();
                        }
                    }
                    else
                    {
                        // Subtracting a positive fallSpeed lowers the eye.
                        position.Y -= (fallSpeed);
                        // Gravity of 0.5 per frame²: after 6 frames the eye falls 3 units per
                        // frame.
                        fallSpeed += .5f;
                    }
                    break;
                // Rising part of a bounce: fallSpeed climbs from negative toward 0, then control
                // returns to sub-state 2 to fall again. From -1.5 that takes three frames.
                case 3:
                    //Fall to ground
                    updateHeightFalling(Constants.playerLayingHeight);

                    //Recalculate Rotation and Torch
                    updateThrownLookAt((5f / 100f));
                    updateThrownTorch((5f / 100f));

                    //Interpolate Position
                    {
                        targetPosition.Y = height;

                        position.X = MathHelper.Lerp(position.X, targetPosition.X, .1f);
                        position.Z = MathHelper.Lerp(position.Z, targetPosition.Z, .1f);
                    }

                    collisionDetectionThrown();

                    // At the peak (fallSpeed ≥ 0) control goes back to the falling sub-state.
                    if(fallSpeed >= 0)
                    {
                        playerThrownState = 2;
                    }
                    else
                    {
                        position.Y -= (fallSpeed);
                        fallSpeed += .5f;
                    }
                    break;
                // Waits for the fader to finish the fade set up by throwPlayer.
                case 4:
                    // fader.update() returning true ends the wait.
                    if (Game1.fader.update())
                    {
                        //Test End Condition
                        if (injuryStage > 2)
                        {
                            // More than two hits ends the game.
                            Game1.gameplay.setUpPlayerDead();
                        }
                        else
                        {
                            // Otherwise the enemy is told the player is down, and the sequence
                            // parks in sub-state 5.
                            Game1.gameplay.enemy.playerKnockedOutNotification();
                            playerThrownState++;
                        }
                    }
                    break;
                // Rest: nothing happens here. Leaving it needs an outside call such as startGetUp.
                case 5:
                    break;
            }
        }
        /// <summary>
        /// Works out the eye height for the scripted falls and get-ups, using the same floor and
        /// stair rules as updateHeight but with a supplied base height, no bob, no sounds and no
        /// easing.
        /// </summary>
        private void updateHeightFalling(float heightMod)
        {
            // Still keeps onStairs and, on the ground-floor stairs, currentFloor up to date, so
            // later collision tests use the right layer.
            onStairs = false;
            if (Game1.gameplay.house.mainHallGFStairs.Contains(boundingRect.Center))
            {
                if (boundingRect.Center.Y < Game1.gameplay.house.mainHallGFStairs.Center.Y)
                    currentFloor = 0;
                else
                    currentFloor = 1;

                int targetHeightOffset = 20;
                int stepDepth = Game1.gameplay.house.mainHallGFStairs.Height / 9;
                int steps = (Math.Abs(boundingRect.Center.Y - Game1.gameplay.house.mainHallGFStairs.Y) / stepDepth) + 1;
                // heightMod replaces the head height. With steps = 4 the height is heightMod + 80.
                height = heightMod + (steps * targetHeightOffset);
                onStairs = true;
            }
            else if (currentFloor == 1 && Game1.gameplay.house.mainHall1FStairsFull.Contains(boundingRect.Center))
            {
                if (Game1.gameplay.house.mainHall1FStairsLeft.Contains(boundingRect.Center))
                {
                    int targetHeightOffset = 20;
                    int stepDepth = Game1.gameplay.house.mainHall1FStairsLeft.Width / 5;
                    int steps = 5 - (Math.Abs(boundingRect.Center.X - Game1.gameplay.house.mainHall1FStairsLeft.X) / stepDepth);
                    // Same left-flight count as updateHeight, with floor 1 starting 200 above the
                    // base.
                    height = 200 + heightMod + (steps * targetHeightOffset);
                    onStairs = true;
                }
                else if (Game1.gameplay.house.mainHall1FStairsRight.Contains(boundingRect.Center))
                {
                    int targetHeightOffset = 20;
                    int stepDepth = Game1.gameplay.house.mainHall1FStairsRight.Width / 5;
                    int steps = (Math.Abs(boundingRect.Center.X - Game1.gameplay.house.mainHall1FStairsRight.X) / stepDepth) + 1;
                    height = 200 + heightMod + (steps * targetHeightOffset);
                    onStairs = true;
                }
                else
                {
                    // Landing between flights: the base height plus 200.
                    height = 200 + heightMod;
                }
            }
            else
            {
                // Flat floor: 300 per floor plus the base height.
                height = currentFloor * 300 + heightMod;
            }
        }

        //Thrown shared script
        private void updateThrownLookAt(float lerpSpeed)
        {
            // Same view rebuild as updateAILookAt, but with a rate chosen by the caller: 0.01
            // while airborne, 0.05 after landing, 0.025 when getting up.
            rotation = Vector3.Lerp(rotation, targetRotation, lerpSpeed);

            targetView = new Vector3(position.X, position.Y, position.Z - 100.0f);

            //Update view and frustrum
            view = Matrix.CreateLookAt(position, targetView, up) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateRotationX(rotation.X) * Matrix.CreateRotationZ(rotation.Z);
            cameraFrustum.Matrix = view * projection;
        }

        /// <summary>
        /// Places and aims the torch with a rate chosen by the caller. The Y button still toggles
        /// the torch in these states.
        /// </summary>
        private void updateThrownTorch(float lerpSpeed)
        {
            torchPosition = position + Vector3.Transform(torchOffset, Matrix.CreateRotationX(-rotation.X) * Matrix.CreateRotationY(-rotation.Y));
            // The torch uses the same rate as the view here, so it no longer leads the camera.
            torchRotation = Vector3.Lerp(torchRotation, targetRotation, lerpSpeed);

            targetView = torchPosition + Vector3.Transform(torchViewOffset, Matrix.CreateRotationX(-torchRotation.X) * Matrix.CreateRotationY(-torchRotation.Y));
            torchView = Matrix.CreateLookAt(torchPosition, targetView, up);
            torchFrustum.Matrix = torchView * torchProjection;

            //Check for switch interaction
            if (Game1.controllingPlayers.buttonPressed(0, Buttons.Y))
            {
                torchOn = !torchOn;
                torchPower = torchOn ? Constants.maxTorchPower : 0f;
                SoundEffects.torchOnOff.Play();
            }
        }

        /// <summary>
        /// Same grid scan as collisionDetection, but applied to position itself, because the
        /// scripted falls move position directly.
        /// </summary>
        private void collisionDetectionThrown()
        {
            // Square centred on the current position, not on the target.
            boundingRect.X = (int)(position.X - boundingRect.Width / 2);
            boundingRect.Y = (int)(position.Z - boundingRect.Height / 2);

            //Intersections
            actualCollisionDistance = Vector2.Zero;
            // Same 11 × 11 window with the /25 column and row mapping as collisionDetection.
            int start_x = (int)((position.X) / 100 * 4) - blocksRight / 2;
            int start_z = (int)((position.Z) / 100 * 4) - blocksDown / 2;
            //Actual work done on collisions
            for (int i = 0; i <= blocksRight; i++)
            {
                for (int ii = 0; ii <= blocksDown; ii++)
                {
                    if (start_x + i >= 0 && start_x + i < Game1.gameplay.house.mainCollisionGrid.GetLength(0) &&
                        start_z + ii >= 0 && start_z + ii < Game1.gameplay.house.mainCollisionGrid.GetLength(1))
                    {
                        if (Game1.gameplay.house.mainCollisionGrid[start_x + i, start_z + ii, currentFloor] > 0) //Height currently not used
                        {
                            collisionRect.X = (start_x + i) * Constants.collisionGridBlockSize;
                            collisionRect.Y = (start_z + ii) * Constants.collisionGridBlockSize;

                            //When a collision occurs
                            if (collisionRect.Intersects(boundingRect))
                            {
                                Vector2 localCollisionDistance = boundingRect.GetIntersectionDepth(collisionRect);

                                if (localCollisionDistance.Length() > actualCollisionDistance.Length())
                                {
                                    float vectorX = Math.Abs(localCollisionDistance.X);
                                    float vectorY = Math.Abs(localCollisionDistance.Y);
                                    if (vectorY < vectorX)
                                    {
                                        actualCollisionDistance.Y = localCollisionDistance.Y;
                                    }
                                    else
                                    {
                                        actualCollisionDistance.X = localCollisionDistance.X;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Only an actual overlap changes anything, so the sounds play only on contact.
            if (actualCollisionDistance != Vector2.Zero)
            {
                position.X += actualCollisionDistance.X;
                position.Z += actualCollisionDistance.Y;
                // The target is pulled back to the corrected point so later lerps stop driving
                // into the wall.
                targetPosition = position;

                // These sounds play on every frame that still has contact.
                SoundEffects.playGrunt();
                SoundEffects.playImpact();   
            }
        }

        //Player getting up script
        private void setGetup()
        {
            // Sets a lying pose on one side, facing +Z, snaps the view and torch to it with no
            // lerp, then starts the get-up sequence.
            if (!torchOn)
            {
                torchOn = true;
                torchPower = Constants.maxTorchPower;
            }
            crouched = false;

            // Eye at laying height. Any floor or stair offset is added later by
            // updateHeightFalling.
            position.Y = Constants.playerLayingHeight;

            // 50/50 side. The player lies 150 units to that side with a roll of ±pi/2.
            fallLeft = Game1.random.Next(0, 2) == 0;
            if (fallLeft)
            {
                // The left fall shifts X by -150 and rolls +pi/2.
                position.X -= 150;
                rotation.Z = MathHelper.PiOver2;
            }
            else
            {
                position.X += 150;
                rotation.Z = -MathHelper.PiOver2;
            }
            
            rotation.X = 0;
            // Yaw pi faces +Z: the facing formula gives (sin pi, -cos pi) = (0, 1).
            rotation.Y = MathHelper.Pi;
            // The target equals the current rotation, so no lerp turns the view until sub-state 2
            // clears the roll.
            targetRotation = rotation;
            targetView = new Vector3(position.X, position.Y, position.Z - 100.0f);

            //Update view and frustrum
            view = Matrix.CreateLookAt(position, targetView, up) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateRotationX(rotation.X) * Matrix.CreateRotationZ(rotation.Z);
            cameraFrustum.Matrix = view * projection;

            torchPosition = position + Vector3.Transform(torchOffset, Matrix.CreateRotationX(-rotation.X) * Matrix.CreateRotationY(-rotation.Y));
            // The torch snaps to the same angles instead of easing.
            torchRotation = rotation;

            targetView = torchPosition + Vector3.Transform(torchViewOffset, Matrix.CreateRotationX(-torchRotation.X) * Matrix.CreateRotationY(-torchRotation.Y));
            torchView = Matrix.CreateLookAt(torchPosition, targetView, up);
            torchFrustum.Matrix = torchView * torchProjection;

            // Hands over to the playerGetUp state with its fades.
            startGetUp();
        }
        /// <summary>
        /// Public entry into the get-up sequence from sub-state 0. It also sets stamina to 500 and
        /// starts a fader.
        /// </summary>
        public void startGetUp()
        {
            playerThrownState = 0;
            state = State.playerGetUp;
            // 500 matches the level at which updateStamina ends recovery, so the player can run
            // right after getting up.
            stamina = 500;
            // Starts the first fade, which sub-state 0 waits on.
            Game1.fader.setUp(false, 175, 1);
        }
        /// <summary>
        /// Runs the get-up: two fades, then a sideways shift to crouch height, a short wait, a
        /// forward push to head height, and a return to free control.
        /// </summary>
        private void updatePlayerGetUp(GameTime gt)
        {
            switch (playerThrownState)
            {
                // Sub-states 0 to 2 only wait for fades, and the camera is not updated during
                // them.
                case 0:
                    //Fade Back Up
                    if (Game1.fader.update())
                    {
                        // Chains a fade toward 255 without resetting the fader, continuing from
                        // the current level.
                        Game1.fader.setUpWithoutReset(true, 255, 1);
                        playerThrownState++;
                    }
                    break;
                case 1:
                    //Fade Back Down
                    if (Game1.fader.update())
                    {
                        // Then fades to 0 over the scene.
                        Game1.fader.setUp(false, 0, 2);
                        playerThrownState++;
                    }
                    break;
                // After the last fade, the target pitch and roll are levelled and a new target is
                // set to the side.
                case 2:
                    //Do the getup
                    if (Game1.fader.update())
                    {
                        playerThrownState++;
                        //Clear rotation Z
                        targetRotation.X = 0;
                        // Clearing the roll makes the view slowly right itself from the side.
                        targetRotation.Z = 0;

                        //Move player backwards
                        float angle = rotation.Y + (fallLeft ? -MathHelper.PiOver2 : MathHelper.PiOver2);
                        // Yaw ∓ pi/2 gives a direction square to the facing, its side set by
                        // fallLeft.
                        Vector2 direction = new Vector2((float)Math.Sin(angle), -(float)Math.Cos(angle));
                        direction.Normalize();
                        // 150 units, the same distance setGetup shifted the body sideways.
                        direction *= 150;
                        targetPosition.X = position.X + direction.X;
                        targetPosition.Z = position.Z + direction.Y;

                        // The player must hold the crouch height for 250 ms before standing.
                        timer = 250;

                        SoundEffects.playEffort();
                    }
                    break;
                // Rises toward crouch height with a slow 2.5% position lerp and 0.025 view lerp,
                // with collision push-out.
                case 3:
                    // Base height is the crouching height plus any floor or stair offset.
                    updateHeightFalling(Constants.playerCrouchingHeight);

                    //Recalculate Rotation and Torch
                    updateThrownLookAt((5f / 200f));
                    updateThrownTorch((5f / 200f));

                    //Interpolate Position
                    targetPosition.Y = height;
                    // At 2.5% per frame, about 90% of a gap is covered in roughly 90 frames.
                    position = Vector3.Lerp(position, targetPosition, .025f);

                    collisionDetectionThrown();

                    // The timer only counts once the height is within 1 unit.
                    if (Math.Abs(position.Y - targetPosition.Y) < 1)
                    {
                        // Counts down the 250 ms set in sub-state 2.
                        timer -= gt.ElapsedGameTime.Milliseconds;
                        if (timer <= 0)
                        {
                            playerThrownState++;

                            //On back again
                            // The last push is 50 units along the facing.
                            Vector2 localDirection = new Vector2((float)Math.Sin(rotation.Y), -(float)Math.Cos(rotation.Y));
                            localDirection.Normalize();
                            localDirection *= 50;
                            targetPosition.X = position.X + localDirection.X;
                            targetPosition.Z = position.Z + localDirection.Y;
                            SoundEffects.playFootStep();
                            SoundEffects.playEffort();
                        }
                    }
                    break;
                // Stands up to head height while moving toward the 50-unit forward point, with no
                // collision test here.
                case 4:
                    // Base height is now the head height.
                    updateHeightFalling(Constants.playerHeadHeight);

                    //Recalculate Rotation and Torch
                    updateThrownLookAt((5f / 200f));
                    updateThrownTorch((5f / 200f));

                    //Interpolate Position
                    targetPosition.Y = height;
                    position = Vector3.Lerp(position, targetPosition, .025f);

                    // Control returns when within 10 units. The rest of the gap is closed by
                    // updateHeight's own easing in free control.
                    if (Math.Abs(position.Y - targetPosition.Y) < 10)
                    {
                        //Reset Player Controls
                        state = State.fullPlayerControl;

                        SoundEffects.playFootStep();
                    }
                    break;
            }
        }

        /// <summary>
        /// Tracks whether the enemy is visible, plays the scare on first sight, and while it stays
        /// visible flickers the shriek sound and screen distortion at random intervals.
        /// </summary>
        private void updateEnemySeen(GameTime gt)
        {
            // Previous value is kept for the first-sight test below.
            enemyWasInSight = enemyInSight;

            // Sight is tested only in these two enemy states. Any other enemy state counts as not
            // visible.
            if (Game1.gameplay.enemy.state == Enemy.State.regularBehaviour ||
                Game1.gameplay.enemy.state == Enemy.State.playerCaught)
            {
                enemyInSight = canSeeEnemy();
                // Plays the scare only on the frame sight begins.
                if (enemyInSight && !enemyWasInSight)
                {
                    Game1.gameplay.enemy.playEnemySeenScare();
                }
            }
            else
            {
                enemyInSight = false;
            }

            // angleOfEnemy is the value from the inFOV call made inside canSeeEnemy.
            if (enemyInSight && angleOfEnemy < MathHelper.PiOver4)
            {
                // Counts down in milliseconds. At zero a new random wait is set.
                distortTimer -= gt.ElapsedGameTime.Milliseconds;
                if (distortTimer <= 0)
                {
                    //Start New Timer Anyway
                    distortTimer = Game1.random.Next(32, 320);

                    //Toggle screech and intensity
                    if (SoundEffects.shriek.State == SoundState.Playing)
                    {
                        SoundEffects.shriek.Pause();
                        Game1.changeIntensity(0);
                    }
                    else
                    {
                        SoundEffects.shriek.Play();
                        Game1.changeIntensity(1);
                        // Each time the shriek starts, the glitch effect gets new random offsets:
                        // up to 0.01 vertically and 0.05 horizontally.
                        Game1.glitchEffect.Parameters["RandomOffsetY1"].SetValue((float)Game1.random.NextDouble() / 100);
                        Game1.glitchEffect.Parameters["RandomOffsetX"].SetValue((float)Game1.random.NextDouble() / 20);
                    }
                }
            }
            else
            {
                // When the enemy is out of view, a playing shriek is paused and the intensity is
                // reset, so it never keeps running.
                if (SoundEffects.shriek.State == SoundState.Playing)
                {
                    SoundEffects.shriek.Pause();
                    Game1.changeIntensity(0);
                }
            }
        }
        /// <summary>
        /// Within 2000 units, the enemy is visible from the same room, or between the two main hall
        /// rooms, if it is in the view cone. In other rooms on the same floor it also needs a clear
        /// grid line.
        /// </summary>
        private bool canSeeEnemy()
        {
            //Check if in field of vision & line of sight
            targetDistance = (int)Vector3.Distance(position, Game1.gameplay.enemy.position);
            // Distance is truncated to a whole number, and clearLineOfSight reuses it.
            if (targetDistance < 2000f)
            {
                // The ground and first-floor main halls count as one space for sight, and in these
                // cases walls are not tested.
                if (roomIndex == Game1.gameplay.enemy.roomIndex ||
                    (roomIndex == Game1.gameplay.house.mainHallGFIndex && Game1.gameplay.enemy.roomIndex == Game1.gameplay.house.mainHall1FIndex) ||
                    (roomIndex == Game1.gameplay.house.mainHall1FIndex && Game1.gameplay.enemy.roomIndex == Game1.gameplay.house.mainHallGFIndex))
                {
                    if (inFOV(Game1.gameplay.enemy.position))
                    {
                        return true;
                    }
                }
                else
                {
                    // Different rooms on different floors never see each other, except for the
                    // main halls above.
                    if(currentFloor == Game1.gameplay.enemy.currentFloor)
                    {
                        if (inFOV(Game1.gameplay.enemy.position))
                        {
                            if (clearLineOfSight())
                            {
                                return true;
                            }
                        }
                    }
                    
                }
            }
            return false;
        }
        /// <summary>
        /// Same cone test as inSight, but it also stores angleOfEnemy. clearLineOfSight then steps
        /// along the targetVect written here.
        /// </summary>
        protected bool inFOV(Vector3 targetPosition)
        {
            targetVect = new Vector2(targetPosition.X, targetPosition.Z) - new Vector2(position.X, position.Z);
            targetVect.Normalize();
            Vector2 viewDirection = new Vector2((float)Math.Sin(rotation.Y), -(float)Math.Cos(rotation.Y));
            // Angle from 0 to pi between the facing and the target.
            angleOfEnemy = (float)Math.Acos(Vector2.Dot(targetVect, viewDirection));
            if (angleOfEnemy <= fieldOfView / 2)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Marches from the eye toward the enemy one block at a time and fails on any cell that
        /// equals 1 on this floor.
        /// </summary>
        private bool clearLineOfSight()
        {
            // Samples one point more than whole blocks in the distance: a distance of 10 blocks
            // tests 11 points.
            int iterations = (int)(targetDistance / Constants.collisionGridBlockSize) + 1;

            Vector2 start = new Vector2(position.X, position.Z);
            // The cell index is the world coordinate divided by the block size.
            Point collisionPoint = new Point((int)(start.X / Constants.collisionGridBlockSize), (int)(start.Y / Constants.collisionGridBlockSize));
            for (int i = 0; i < iterations; i++)
            {
                //test point
                if (Game1.gameplay.house.mainCollisionGrid[collisionPoint.X, collisionPoint.Y, currentFloor] == 1)
                    return false;

                // Steps along targetVect, which inFOV normalized just before, so inFOV must run
                // before this.
                start += targetVect * Constants.collisionGridBlockSize;
                collisionPoint.X = (int)(start.X / Constants.collisionGridBlockSize);
                collisionPoint.Y = (int)(start.Y / Constants.collisionGridBlockSize);
            }
            return true;
        }

        /// <summary>
        /// Only stage 1 changes Game1.intensity here, moving it up and down between 0.05 and 0.15.
        /// </summary>
        private void updateInjury(GameTime gt)
        {
            // Other stages leave the intensity as it is.
            switch(injuryStage)
            {
                case 1:
                    //Lerp Intensity In Game1
                    if (increaseIntensity)
                    {
                        // Steps the intensity up until it reaches 0.15, then the flag turns and it
                        // steps down to 0.05.
                        Game1.changeIntensity(true);
                        if (Game1.intensity >= 0.15f)
                            increaseIntensity = false;
                    }
                    else
                    {
                        Game1.changeIntensity(false);
                        if (Game1.intensity <= 0.05f)
                            increaseIntensity = true;
                    }
                    break;
                case 2:
                    break;
            }
        }

        /// <summary>
        /// Removes a random 10 to 49 stamina (Next's upper bound is exclusive) and clamps at 0.
        /// </summary>
        public void deductStamina()
        {
            if (stamina > 0)
            {
                // Only when some stamina is left.
                stamina -= Game1.random.Next(10, 50);
                if (stamina < 0)
                    stamina = 0;
            }
        }
        /// <summary>
        /// Changes stamina once per frame, not per millisecond, then updates breathing. It runs
        /// before the next frame's movement reads recovering.
        /// </summary>
        private void updateStamina(GameTime gt)
        {
            // Recovering blocks running until stamina climbs back to 500: 1 per frame standing,
            // 0.5 moving.
            if (recovering)
            {
                stamina += (movementState == MovementState.stationary) ? 1 : .5f;
                // The end of recovery matches the 500 that startGetUp sets.
                if(stamina >= 500)
                {
                    recovering = false;
                }
            }
            else if (movementState == MovementState.run)
            {
                //Drop only when running
                if (stamina > 0)
                {
                    // Running drains 1 per frame. At 0 the player must recover before running
                    // again.
                    stamina--;
                }

                if (stamina <= 0)
                    recovering = true;
            }
            else if (enemyInSight)
            {
                // Seeing the enemy drains 1.5 per frame, even while standing.
                if (stamina > 0)
                {
                    stamina -= 1.5f;
                }
            }
            else
            {
                //Recover, at half rate while moving
                switch(injuryStage)
                {
                    // Uninjured recovery: 1.5 per frame standing, 0.75 moving, up to the full
                    // maximum.
                    case 0:
                        if (stamina < Constants.playerMaxStamina)
                        {
                            // Each injury stage recovers only up to its own cap and at a lower
                            // rate.
                            stamina += (movementState == MovementState.stationary) ? 1.5f : .75f;
                        }
                        break;
                    // Stage 1 caps at the medium level and recovers 1.35 or 0.675 per frame.
                    case 1:
                        if (stamina < Constants.playerMedStamina)
                        {
                            stamina += (movementState == MovementState.stationary) ? 1.35f : .675f;
                        }
                        break;
                    // Stage 2 caps at the low level. From stage 3 on stamina does not recover
                    // here.
                    case 2:
                        if (stamina < Constants.playerLowStamina)
                        {
                            stamina += (movementState == MovementState.stationary) ? 1f : .5f;
                        }
                        break;
                }
            }
            // Breathing follows the stamina just computed.
            updateBreath(gt);
        }

        private void updateBreath(GameTime gt)
        {
            // Pace is the stamina fraction. At full stamina no breath sounds play.
            breathPace = stamina / Constants.playerMaxStamina;
            if (breathPace < 1)
            {
                // Waits out breathTimer in milliseconds, then tries to play a breath.
                if (breathTimer <= 0)
                {
                    // Loudness or strength is 1 - pace, so lower stamina means heavier breathing.
                    // If the sound does not play, the timer stays at 0 or below and it is tried
                    // again next frame.
                    if (SoundEffects.playBreath(1-breathPace))
                    {
                        // The next breath comes sooner at low stamina: pace 0.25 gives 300 ms,
                        // pace 0.75 gives 900 ms.
                        breathTimer = 1200 * breathPace;
                        // When standing, each breath also starts the rise in updateMovementFeel.
                        if (movementState == MovementState.stationary)
                            heightOffsetUp = true;
                    }
                }
                else
                {
                    breathTimer -= gt.ElapsedGameTime.Milliseconds;
                }
            }
        }

        //Camera to Enemy Functions below
        public void setUpCameraToEnemy()
        {
            // Saves the field of view, position and facing so stage 3 and the return path can
            // restore them.
            fOV = fieldOfView;
            storedPosition = position;
            storedRotation = rotation;
            // Levels the pitch. The cutscene then changes only yaw and roll.
            targetRotation.X = 0;
            
            // Sets the grid cell and the current room's cell bounds, which the path search is
            // limited to.
            setPathFindGridPosition();
            // Plans a route to the enemy's current position and floor.
            startNewPathFind(Game1.gameplay.enemy.position, Game1.gameplay.enemy.currentFloor);

            state = State.cameraToEnemy;
            cameraToEnemyStage = 0;
            // Outbound speed: 0.5 units per millisecond.
            cameraToEnemySpeed = .5f;

            SoundEffects.startCToESuspense();
        }
        /// <summary>
        /// Runs the enemy cutscene: walk to the enemy, close in and zoom, retreat backwards along a
        /// path to the stored position, then turn back and restore the view.
        /// </summary>
        private void updateCameraToEnemy(GameTime gt)
        {
            switch(cameraToEnemyStage)
            {
                // Stage 0: follows the planned path. Reaching the end of it calls
                // nextCameraToEnemyStage from checkWalkPathFound.
                case 0:
                    SoundEffects.updateCToESuspense();

                    // Movement runs before the height update so stair floor changes are detected
                    // at the new position.
                    updatePathFindMovement(gt);
                    updateHeightCameraToEnemy(gt);
                    updateAICameraToEnemyLookAt();
                    updateAICameraToEnemyTorch();
                    break;
                // Stage 1 zooms in, from the current value toward pi/8, 5% per frame.
                case 1:
                    //trigger when enemy sits down
                    fOV = MathHelper.Lerp(fOV, MathHelper.PiOver4 / 2, 0.05f);
                    // The projection is rebuilt each frame for the animated field of view.
                    projection = Matrix.CreatePerspectiveFieldOfView(fOV, Game1.graphics.GraphicsDevice.Viewport.AspectRatio, 0.2f, Constants.viewDepth);
                    // Target is 200 units along the enemy's rotated +Z axis (Vector3.Backward)
                    // from the enemy.
                    targetPosition = Game1.gameplay.enemy.position + Vector3.Transform(Vector3.Backward * 100 * 2, Matrix.CreateRotationY(Game1.gameplay.enemy.rotation.Y));
                    // Eye height for the current floor without stair offsets: 300 per floor plus
                    // the head height.
                    targetPosition.Y = currentFloor * 300 + Constants.playerHeadHeight;
                    position = Vector3.Lerp(position, targetPosition, .1f);
                    updateHeightCameraToEnemy(gt);
                    updateAICameraToEnemyLookAt();
                    updateAICameraToEnemyTorch();

                    // Moves on only when within 1 unit of that point and the enemy is playing its
                    // idle animation.
                    if(Vector3.Distance(position, targetPosition) < 1 && Game1.gameplay.enemy.getCurrentAnimation == Enemy.AnimationType.idle)
                    {
                        nextCameraToEnemyStage();
                    }
                    break;
                // Stage 2 widens the view slowly toward pi/2 and retreats along the return path at
                // 1.5 units per millisecond.
                case 2:
                    // 1% per frame, so the widening keeps going over the whole retreat.
                    fOV = MathHelper.Lerp(fOV, MathHelper.PiOver2, 0.01f);
                    projection = Matrix.CreatePerspectiveFieldOfView(fOV, Game1.graphics.GraphicsDevice.Viewport.AspectRatio, 0.2f, Constants.viewDepth);
                    updatePathFindMovement(gt);
                    updateHeightCameraToEnemy(gt);
                    updateAICameraToEnemyLookAt();
                    updateAICameraToEnemyTorch();
                    break;
                // Stage 3 turns back to the stored facing and eases the field of view back to
                // normal.
                case 3:

                    updateAICameraToEnemyLookAt();
                    updateAICameraToEnemyTorch();
                    fOV = MathHelper.Lerp(fOV, fieldOfView, 0.1f);
                    projection = Matrix.CreatePerspectiveFieldOfView(fOV, Game1.graphics.GraphicsDevice.Viewport.AspectRatio, 0.2f, Constants.viewDepth);
                    
                    // Finishes when both the yaw and the field of view are within 0.017 radians,
                    // about one degree.
                    if (Math.Abs(rotation.Y - targetRotation.Y) < 0.017f && Math.Abs(fOV - fieldOfView) < 0.017f)
                    {
                        
                        // Snaps to the exact value so later projections do not carry a small
                        // leftover.
                        fOV = fieldOfView;
                        
                        projection = Matrix.CreatePerspectiveFieldOfView(fOV, Game1.graphics.GraphicsDevice.Viewport.AspectRatio, 0.2f, Constants.viewDepth);
                        // The torch projection is rebuilt from the restored value as well.
                        torchProjection = Matrix.CreatePerspectiveFieldOfView(fOV, 1, 50.0f, Constants.viewDepth);
                        nextCameraToEnemyStage();
                    }
                    break;
            }
        }
        /// <summary>
        /// Eye height for the cutscene. It also detects floor changes on the main stairs so the
        /// path plan can switch from the stairs leg to the real goal.
        /// </summary>
        private void updateHeightCameraToEnemy(GameTime gt)
        {
            // The cutscene moves position directly, so the square is re-centred here before the
            // zone tests.
            boundingRect.X = (int)(position.X - boundingRect.Width / 2);
            boundingRect.Y = (int)(position.Z - boundingRect.Height / 2);
            // Reset each frame and set only inside a stair zone.
            onStairs = false;
            if (Game1.gameplay.house.mainHallGFStairs.Contains(boundingRect.Center))
            {
                int prevFloor = currentFloor;
                if (boundingRect.Center.Y < Game1.gameplay.house.mainHallGFStairs.Center.Y)
                    currentFloor = 0;
                else
                    currentFloor = 1;

                //Path Find Position on floor change
                if(prevFloor != currentFloor)
                {
                    // On a floor change the room and grid cell are refreshed, and a goal stored
                    // for the other floor is planned again.
                    updatePathFindGridPosition();
                    pathFindStoredGoal();
                }

                int targetHeightOffset = 20;
                int stepDepth = Game1.gameplay.house.mainHallGFStairs.Height / 9;
                int steps = (Math.Abs(boundingRect.Center.Y - Game1.gameplay.house.mainHallGFStairs.Y) / stepDepth) + 1;
                // Head height plus 20 per step on the ground-floor stairs.
                height = Constants.playerHeadHeight + (steps * targetHeightOffset);
                onStairs = true;
            }
            else if (currentFloor == 1 && Game1.gameplay.house.mainHall1FStairsFull.Contains(boundingRect.Center))
            {
                if (Game1.gameplay.house.mainHall1FStairsLeft.Contains(boundingRect.Center))
                {
                    int targetHeightOffset = 20;
                    int stepDepth = Game1.gameplay.house.mainHall1FStairsLeft.Width / 5;
                    int steps = 5 - (Math.Abs(boundingRect.Center.X - Game1.gameplay.house.mainHall1FStairsLeft.X) / stepDepth);
                    // The upper flights use a fixed base of 350 plus 20 per step.
                    height = 350 + (steps * targetHeightOffset);
                    onStairs = true;
                }
                else if (Game1.gameplay.house.mainHall1FStairsRight.Contains(boundingRect.Center))
                {
                    int targetHeightOffset = 20;
                    int stepDepth = Game1.gameplay.house.mainHall1FStairsRight.Width / 5;
                    int steps = (Math.Abs(boundingRect.Center.X - Game1.gameplay.house.mainHall1FStairsRight.X) / stepDepth) + 1;
                    height = 350 + (steps * targetHeightOffset);
                    onStairs = true;
                }
                else
                {
                    // Landing height is a fixed 350 here.
                    height = 350;
                }
            }
            else
            {
                // Flat floors: 300 per floor plus the head height.
                height = currentFloor * 300 + Constants.playerHeadHeight;
            }
            
            // Eases 10% per frame toward the height.
            if (position.Y != height)
            {
                position = Vector3.Lerp(position, new Vector3(position.X, height, position.Z), .1f);
            }
        }
        /// <summary>
        /// Sets the cutscene view: face the enemy in stage 1, face backwards while retreating in
        /// stage 2, otherwise ease toward the heading. It also leans the roll into turns.
        /// </summary>
        private void updateAICameraToEnemyLookAt()
        {
            
            // Stage 1 tracks the enemy using the same negated enemy yaw as the caught state.
            if(cameraToEnemyStage == 1)
            {
                targetRotation.Y = -Game1.gameplay.enemy.rotation.Y;

                rotation = Vector3.Lerp(rotation, targetRotation, 0.05f);
            }
            else if(cameraToEnemyStage == 2)
            {
                // Adds or subtracts pi to get the opposite of the travel heading. A heading of 0.5
                // gives 0.5 - pi ≈ -2.64.
                float reverseAngle = targetRotation.Y + (targetRotation.Y > 0 ? -MathHelper.Pi : MathHelper.Pi);

                // Unwraps the separate reverse yaw so its lerp also takes the short way.
                if (Math.Abs(reverseRotation.Y - reverseAngle) > Math.PI)
                {
                    reverseRotation.Y += reverseRotation.Y < reverseAngle ? MathHelper.TwoPi : -MathHelper.TwoPi;
                }
                // Only the yaw uses the reversed heading. X and Z come from the target as they
                // are.
                reverseRotation = Vector3.Lerp(reverseRotation, new Vector3(targetRotation.X, reverseAngle, targetRotation.Z), 0.05f);
                // The view uses the reversed yaw, so the camera looks back along the path while
                // moving away.
                rotation = reverseRotation;
            }
            else
            {
                rotation = Vector3.Lerp(rotation, targetRotation, 0.05f);
            }

            // During a turn of more than 0.1 radians the roll target leans ±pi/16. The torch
            // routine that runs next then eases it back 5% per frame.
            if (Math.Abs(rotation.Y - targetRotation.Y) > 0.1f)
            {
                // Leans toward the side the yaw is moving to.
                targetRotation.Z = rotation.Y > targetRotation.Y ? -(MathHelper.PiOver4/4) : (MathHelper.PiOver4 / 4);
            }
            else
            {
                targetRotation.Z = 0;
            }

            
            // Look point straight ahead on -Z. The facing comes from the rotations in the next
            // line.
            targetView = new Vector3(position.X, position.Y, position.Z - 100.0f);

            //Update view and frustrum
            view = Matrix.CreateLookAt(position, targetView, up) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateRotationX(rotation.X) * Matrix.CreateRotationZ(rotation.Z);
            cameraFrustum.Matrix = view * projection;
        }
        /// <summary>
        /// Re-centres the sway and places the torch, with no lag: torchRotation is copied from
        /// rotation.
        /// </summary>
        private void updateAICameraToEnemyTorch()
        {
            torchViewOffset.X = MathHelper.Lerp(torchViewOffset.X, 0, .25f);
            torchViewOffset.Y = MathHelper.Lerp(torchViewOffset.Y, 0, .25f);
            targetRotation.Z = MathHelper.Lerp(targetRotation.Z, 0, .05f);


            torchPosition = position + Vector3.Transform(torchOffset, Matrix.CreateRotationX(-rotation.X) * Matrix.CreateRotationY(-rotation.Y));
            // The direct copy keeps the beam fixed on screen during the fast cutscene turns.
            torchRotation = rotation;

            targetView = torchPosition + Vector3.Transform(torchViewOffset, Matrix.CreateRotationX(-torchRotation.X) * Matrix.CreateRotationY(-torchRotation.Y));
            torchView = Matrix.CreateLookAt(torchPosition, targetView, up);
            torchFrustum.Matrix = torchView * torchProjection;
        }
        /// <summary>
        /// Moves the cutscene to its next stage. Each case sets up what the next stage of
        /// updateCameraToEnemy needs, and the last case returns control to the player.
        /// </summary>
        private void nextCameraToEnemyStage()
        {
            switch (cameraToEnemyStage)
            {
                // Arrived near the enemy: the suspense sound stops and the enemy roars.
                case 0:
                    cameraToEnemyStage++;
                    SoundEffects.stopCToESuspense();
                    Game1.gameplay.enemy.startRoar();
                    break;
                // Seeds reverseRotation from the current view so the backwards-facing yaw starts
                // where the camera is, then plans the way back at three times the speed.
                case 1:
                    Music.playChaseMusic();
                    reverseRotation = rotation;
                    cameraToEnemyStage++;
                    cameraToEnemySpeed = 1.5f;
                    // The return floor comes from the stored height: a Y above 300 means floor 1.
                    startNewPathFind(storedPosition, storedPosition.Y > 300 ? 1 : 0);
                    break;
                // Back at the start: the target becomes the saved facing, unwrapped so the turn is
                // short.
                case 2:
                    cameraToEnemyStage++;
                    targetRotation = storedRotation;
                    if (Math.Abs(rotation.Y - targetRotation.Y) > Math.PI)
                    {
                        rotation.Y += rotation.Y < targetRotation.Y ? MathHelper.TwoPi : -MathHelper.TwoPi;
                    }
                    break;
                // Hands back to gameplay and free control. The stage index is not advanced here.
                case 3:
                    Game1.gameplay.endCameraToEnemy();
                    state = State.fullPlayerControl;
                    break;
            }
        }
        
        //Pathfinding
        private enum MovementType
        {
            /// <summary>
            /// Labels for ways of moving: silent, loud, to a door or through a door.
            /// </summary>
            silent,
            loud,
            goToDoor,
            goThroughDoor
        }

        /// <summary>
        /// High-level steps of a cutscene route: enter a room, walk to a door, pass through it, or
        /// walk to the final target.
        /// </summary>
        private enum PlannedActionState
        {
            enterNewRoom,
            goToTarget,
            goToDoor,
            goThroughDoor
        }
        /// <summary>
        /// Next high-level step. activateNextPlannedAction reads it when pathFindState asks for it.
        /// </summary>
        private PlannedActionState plannedAction;
        /// <summary>
        /// Low-level mode of updatePathFindMovement: choose the next step, build a grid path,
        /// follow it, or move straight.
        /// </summary>
        private enum PathFindState
        {
            getNextPlannedAction,
            pathFind,
            movingAlongPath,
            movingDirectly
        }
        /// <summary>
        /// Fields are not initialised, so the first enum value (getNextPlannedAction) is the
        /// default until createRoomPath sets one.
        /// </summary>
        PathFindState pathFindState;

        /// <summary>
        /// Room that holds the current goal. It may be the main hall temporarily while a stairs leg
        /// is being walked.
        /// </summary>
        private int goalRoomIndex;
        /// <summary>
        /// The real goal room, kept while the route first goes to the stairs.
        /// </summary>
        private int storedGoalRoomIndex;
        /// <summary>
        /// Floor of the real goal. It stays unchanged during the stairs leg.
        /// </summary>
        private int goalRoomFloor;
        /// <summary>
        /// Goal cell in the 100-unit grid.
        /// </summary>
        private Point goalGridPosition;
        /// <summary>
        /// The real goal cell, kept while the stairs leg is walked.
        /// </summary>
        private Point storedGoalGridPosition;

        /// <summary>
        /// Column range of the current room in grid cells: X is the first column and Y the last. A
        /// rectangle from 1200 to 2000 gives 12 to 19.
        /// </summary>
        private Point roomX;
        /// <summary>
        /// Row range of the current room, with the same X = first and Y = last layout.
        /// </summary>
        private Point roomY;
        /// <summary>
        /// Cell the next grid path should reach: a door, a cell past a door, or the goal.
        /// </summary>
        private Point targetPathFindPosition;
        /// <summary>
        /// True while a stored goal waits to be planned again after the floor changes.
        /// </summary>
        private bool usingStoredGoal;

        /// <summary>
        /// Moves the cutscene camera one frame along the plan, switching between planning, path
        /// following and straight-line moves as each finishes.
        /// </summary>
        private void updatePathFindMovement(GameTime gt)
        {
            switch (pathFindState)
            {
                // Handing over to the planner may itself just change plannedAction, in which case
                // the next frame asks again.
                case PathFindState.getNextPlannedAction:
                    activateNextPlannedAction();
                    break;
                case PathFindState.pathFind:
                    // Builds a grid path inside the room. On success, following starts next frame.
                    if (createWalkPath(targetPathFindPosition))
                    {
                        pathFindState = PathFindState.movingAlongPath;
                    }
                    else
                    {
                        pathFindError();
                    }
                    break;
                // Steps toward the current waypoint centre by speed × elapsed milliseconds, facing
                // the direction of travel.
                case PathFindState.movingAlongPath:
                    // Direction is flattened and normalized only when not zero, because a zero
                    // vector cannot be normalized.
                    direction.X = targetPosition.X - position.X;
                    direction.Z = targetPosition.Z - position.Z;
                    direction.Y = 0;
                    if (direction != Vector3.Zero)
                        direction.Normalize();
                    setTargetRotation();
                    // At 0.5 units per millisecond a 16 ms frame moves 8 units.
                    position += direction * cameraToEnemySpeed * gt.ElapsedGameTime.Milliseconds;
                    updatePathFindGridPosition();

                    // Arrival threshold is 100 × speed × ms × 0.01, which is one frame's travel,
                    // so the camera snaps instead of overshooting.
                    if (Vector2.Distance(new Vector2(position.X, position.Z), new Vector2(targetPosition.X, targetPosition.Z)) <= 100 * (cameraToEnemySpeed * gt.ElapsedGameTime.Milliseconds * 0.01f))
                    {
                        position.X = targetPosition.X;
                        position.Z = targetPosition.Z;
                        // The last entry is the cell just reached, so it is removed, leaving the
                        // next cell at the end.
                        pathFinder.path.RemoveAt(pathFinder.path.Count() - 1);
                        if (pathFinder.path.Count() > 0)
                        {
                            //Test for direct path
                            if (checkForDirectPaths())
                            {
                                pathFindState = PathFindState.movingDirectly;
                            }
                            else
                            {
                                //get next store target position
                                targetPosition.X = pathFinder.path.Last().X * 100 + 50;
                                // A waypoint is the centre of its 100-unit cell: cell (12, 7)
                                // gives (1250, 750).
                                targetPosition.Z = pathFinder.path.Last().Y * 100 + 50;
                                if (position != targetPosition)
                                {
                                    direction = targetPosition - position;
                                    direction.Y = 0;
                                    direction.Normalize();
                                    setTargetRotation();
                                }
                            }
                        }
                        else
                        {
                            pathFindState = PathFindState.getNextPlannedAction;
                        }
                    }
                    break;
                // Straight move to a single point, used for door passes and path shortcuts.
                // Arrival hands over to the next planned action.
                case PathFindState.movingDirectly:
                    direction.X = targetPosition.X - position.X;
                    direction.Z = targetPosition.Z - position.Z;
                    direction.Y = 0;
                    if (direction != Vector3.Zero)
                        direction.Normalize();
                    setTargetRotation();
                    position += direction * cameraToEnemySpeed * gt.ElapsedGameTime.Milliseconds;
                    updatePathFindGridPosition();

                    // Same one-frame arrival threshold as path following.
                    if (Vector2.Distance(new Vector2(position.X, position.Z), new Vector2(targetPosition.X, targetPosition.Z)) <= 100 * (cameraToEnemySpeed * gt.ElapsedGameTime.Milliseconds * 0.01f))
                    {
                        position.X = targetPosition.X;
                        position.Z = targetPosition.Z;
                        pathFindState = PathFindState.getNextPlannedAction;
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the current cell and the room's cell bounds from the room's rectangle.
        /// </summary>
        private void setPathFindGridPosition()
        {
            pathFindPosition.X = (int)((position.X) / 100);
            pathFindPosition.Y = (int)((position.Z) / 100);

            roomX.X = Game1.gameplay.house.rooms[roomIndex].boundingRect.X / 100;
            // Right is the exclusive edge, so 100 is taken off before dividing to get the last
            // cell inside: Right 2000 gives column 19.
            roomX.Y = (Game1.gameplay.house.rooms[roomIndex].boundingRect.Right - 100) / 100;

            roomY.X = Game1.gameplay.house.rooms[roomIndex].boundingRect.Y / 100;
            roomY.Y = (Game1.gameplay.house.rooms[roomIndex].boundingRect.Bottom - 100) / 100;
        }
        /// <summary>
        /// Refreshes the current cell and, when the room or floor changed, the room index and its
        /// cell bounds.
        /// </summary>
        private void updatePathFindGridPosition()
        {
            pathFindPosition.X = (int)((position.X) / 100);
            pathFindPosition.Y = (int)((position.Z) / 100);

            //Recalculate current room - copy of one that happens in update Interaction
            if (!Game1.gameplay.house.rooms[roomIndex].boundingRect.Contains(boundingRect.Center) || Game1.gameplay.house.rooms[roomIndex].floor != currentFloor)
            {
                // Tests the square's centre rather than the raw position. The first matching room
                // on the current floor wins.
                for (int i = 0; i < Game1.gameplay.house.rooms.Count(); i++)
                {
                    // New room bounds are computed together with the index, so path searches are
                    // limited to the room the camera is now in.
                    if (Game1.gameplay.house.rooms[i].boundingRect.Contains(boundingRect.Center) && currentFloor == Game1.gameplay.house.rooms[i].floor)
                    {
                        roomIndex = i;
                        roomX.X = Game1.gameplay.house.rooms[roomIndex].boundingRect.X / 100;
                        roomX.Y = (Game1.gameplay.house.rooms[roomIndex].boundingRect.Right - 100) / 100;

                        roomY.X = Game1.gameplay.house.rooms[roomIndex].boundingRect.Y / 100;
                        roomY.Y = (Game1.gameplay.house.rooms[roomIndex].boundingRect.Bottom - 100) / 100;
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Turns a world goal into a goal cell and room, then plans the room route.
        /// </summary>
        private void startNewPathFind(Vector3 goalPosition, int Floor)
        {
            goalRoomFloor = Floor;
            // Goal cell: world (1250, 730) gives (12, 7).
            goalGridPosition.X = (int)((goalPosition.X) / 100);
            goalGridPosition.Y = (int)((goalPosition.Z) / 100);

            // First room on the goal floor whose rectangle holds the goal. If none does,
            // goalRoomIndex keeps its old value.
            for (int i = 0; i < Game1.gameplay.house.rooms.Count(); i++)
            {
                if (Game1.gameplay.house.rooms[i].floor == goalRoomFloor && Game1.gameplay.house.rooms[i].boundingRect.Contains(new Point((int)goalPosition.X, (int)goalPosition.Z)))
                {
                    goalRoomIndex = i;
                    break;
                }
            }
            // The room route starts from the current roomIndex, so the room must be up to date
            // before this call.
            createRoomPath();
        }
        private void pathFindStoredGoal()
        {
            if (usingStoredGoal)
            {
                goalRoomIndex = storedGoalRoomIndex;
                goalGridPosition = storedGoalGridPosition;
                // The room is looked up again from the stored cell's corner point, cell × 100, on
                // the original goal floor.
                Point findRoom = new Point(goalGridPosition.X * 100, goalGridPosition.Y * 100);
                for (int i = 0; i < Game1.gameplay.house.rooms.Count(); i++)
                {
                    if (Game1.gameplay.house.rooms[i].floor == goalRoomFloor && Game1.gameplay.house.rooms[i].boundingRect.Contains(findRoom))
                    {
                        goalRoomIndex = i;
                        break;
                    }
                }
                createRoomPath();
                // Cleared after planning so a later floor change does not plan it again.
                usingStoredGoal = false;
            }
        }

        /// <summary>
        /// Plans the room-by-room route. If the goal is on the other floor, it first routes to the
        /// main hall by the stairs and keeps the real goal for after the floor change.
        /// </summary>
        private void createRoomPath()
        {
            // Same floor: one direct room route to the goal.
            if (currentFloor == goalRoomFloor)
            {
                usingStoredGoal = false;
                roomPathFinder.findPathInstant(roomIndex, goalRoomIndex, goalRoomFloor);
                checkRoomPathFound();
            }
            else
            {
                // On the ground floor the first leg heads for the ground-floor main hall.
                if (currentFloor == 0)
                {
                    // The real goal is stored before the goal fields are overwritten with the
                    // stairs target.
                    usingStoredGoal = true;
                    storedGoalRoomIndex = goalRoomIndex;
                    storedGoalGridPosition = goalGridPosition;

                    goalRoomIndex = Game1.gameplay.house.mainHallGFIndex;
                    goalGridPosition.X = Game1.gameplay.house.mainHallGFStairs.Center.X / 100;
                    // The cell one row past the stairs centre on +Z: a centre at (1550, 2050)
                    // gives (15, 21). The first floor uses the row before it, 19.
                    goalGridPosition.Y = (Game1.gameplay.house.mainHallGFStairs.Center.Y / 100) + 1;
                    roomPathFinder.findPathInstant(roomIndex, goalRoomIndex, currentFloor);
                    checkRoomPathFound();
                }
                else
                {
                    usingStoredGoal = true;
                    storedGoalRoomIndex = goalRoomIndex;
                    storedGoalGridPosition = goalGridPosition;

                    goalRoomIndex = Game1.gameplay.house.mainHall1FIndex;
                    goalGridPosition.X = Game1.gameplay.house.mainHallGFStairs.Center.X / 100;
                    // The first floor uses the ground-floor stairs rectangle too, one row toward
                    // -Z.
                    goalGridPosition.Y = (Game1.gameplay.house.mainHallGFStairs.Center.Y / 100) - 1;
                    roomPathFinder.findPathInstant(roomIndex, goalRoomIndex, currentFloor);
                    checkRoomPathFound();
                }
            }   
        }
        /// <summary>
        /// Reads the room route. More than one entry means there are rooms to cross, and the plan
        /// starts with walking to a door.
        /// </summary>
        private void checkRoomPathFound()
        {
            // With one or no entries, the camera is either already in the goal room or has no
            // route.
            if (roomPathFinder.path.Count() > 1)
            {
                // Passes the second route entry to the enemy before the route is shortened.
                Game1.gameplay.enemy.setUpCameraToEnemyRotationY(roomPathFinder.path[1]);
                // Drops the last entry, which stands for the current room, so the next room to
                // enter is now last.
                roomPathFinder.path.RemoveAt(roomPathFinder.path.Count() - 1);
                plannedAction = PlannedActionState.goToDoor;
                pathFindState = PathFindState.getNextPlannedAction;
            }
            else
            {
                // No rooms to cross but already in the goal room: walk straight to the target.
                if (roomIndex == goalRoomIndex)
                {
                    plannedAction = PlannedActionState.goToTarget;
                    pathFindState = PathFindState.getNextPlannedAction;
                }
                else
                {
                    pathFindError();
                }
            }
        }

        /// <summary>
        /// Set after a failed walk path, so the next attempt searches around the target with radius
        /// 2 instead of 1.
        /// </summary>
        private bool widerSearch = false;
        /// <summary>
        /// Builds a grid path from the current cell to the target, limited to the current room. If
        /// the target cell is blocked or outside the room, the first free cell around it is used
        /// instead.
        /// </summary>
        private bool createWalkPath(Point targetPosition)
        {
            // startCollisionGrid is used here, not mainCollisionGrid. A value of 0 means free.
            if (Game1.gameplay.house.startCollisionGrid[targetPosition.X, targetPosition.Y, currentFloor] == 0 && targetPosition.X >= roomX.X && targetPosition.X <= roomX.Y && targetPosition.Y >= roomY.X && targetPosition.Y <= roomY.Y)
            {
                pathFinder.findPathInstant(pathFindPosition, targetPosition, Game1.gameplay.house.startCollisionGrid, currentFloor, roomX, roomY);
            }
            else
            {
                // Radius 1 tests a 3 × 3 block and radius 2 a 5 × 5 block, column by column, and
                // the first free cell inside the room wins.
                int searchRadius = widerSearch ? 2 : 1;
                bool foundTarget = false;
                // The parameter targetPosition here is a grid Point, not the targetPosition field.
                for (int x = targetPosition.X - searchRadius; x <= targetPosition.X + searchRadius; x++)
                {
                    for (int y = targetPosition.Y - searchRadius; y <= targetPosition.Y + searchRadius; y++)
                    {   
                        // Cells outside the current room are skipped, so the path never leaves the
                        // room.
                        if (x >= roomX.X && x <= roomX.Y && y >= roomY.X && y <= roomY.Y)
                        {
                            if (Game1.gameplay.house.startCollisionGrid[x, y, currentFloor] == 0)
                            {
                                pathFinder.findPathInstant(pathFindPosition, new Point(x, y), Game1.gameplay.house.startCollisionGrid, currentFloor, roomX, roomY);
                                foundTarget = true;
                                widerSearch = false;
                                break;
                            }
                        }
                    }
                    if (foundTarget)
                    {
                        break;
                    }
                }
            }

            return checkWalkPathFound();
        }

        /// <summary>
        /// Reads the result of the last path search. It aims at the first step and reports whether
        /// following can start. Failure sets widerSearch for the next attempt.
        /// </summary>
        private bool checkWalkPathFound()
        {
            // More than one cell: the last entry is the start cell, so it is removed and the new
            // last cell becomes the first waypoint.
            if (pathFinder.path.Count() > 1)
            {
                // After this the path holds only the cells still to visit.
                pathFinder.path.RemoveAt(pathFinder.path.Count() - 1);
                // Aims at the centre of the next cell.
                targetPosition.X = pathFinder.path.Last().X * 100 + 50;
                targetPosition.Z = pathFinder.path.Last().Y * 100 + 50;
                if (position != targetPosition)
                {
                    direction = targetPosition - position;
                    direction.Y = 0;
                    direction.Normalize();
                    setTargetRotation();
                    // Unwraps the view yaw so the first turn onto the path is short.
                    if (Math.Abs(rotation.Y - targetRotation.Y) > Math.PI)
                    {
                        rotation.Y += rotation.Y < targetRotation.Y ? MathHelper.TwoPi : -MathHelper.TwoPi;
                    }

                    widerSearch = false;
                    return true;
                }
            }
            else if (pathFinder.path.Count == 1)
            {
                // A single cell means start and target are the same. Outside the goal room this
                // counts as success, and the arrival logic then moves on to the door.
                if (roomIndex != goalRoomIndex)
                {
                    //New path, final target not needed
                    widerSearch = false;
                    return true;
                }
                else
                {
                    //Last Time - end movement
                    nextCameraToEnemyStage();
                }
                
            }

            // Any other result, including the end of the last leg, leaves widerSearch set before
            // returning false.
            widerSearch = true;

            return false;
        }

        /// <summary>
        /// Called where a route or door cannot be found. It has no body, so no state is changed.
        /// </summary>
        private void pathFindError()
        {
        }
        /// <summary>
        /// Queues a high-level step and asks the planner to handle it on the next movement update.
        /// </summary>
        private void setUpNextPlannedAction(PlannedActionState nextAction)
        {
            plannedAction = nextAction;
            pathFindState = PathFindState.getNextPlannedAction;
        }

        /// <summary>
        /// Door chosen by goToDoor. goThroughDoor reads its centre.
        /// </summary>
        private Door targetDoor;
        /// <summary>
        /// Turns plannedAction into a concrete target. Most cases set pathFindState to pathFind or
        /// movingDirectly, and enterNewRoom only changes plannedAction for the next frame.
        /// </summary>
        private void activateNextPlannedAction()
        {
            // Order in a normal route: goToDoor, goThroughDoor, enterNewRoom, and so on, until the
            // goal room leads to goToTarget.
            switch (plannedAction)
            {
                // After passing a door, the room just entered is removed from the end of the route
                // if it is there.
                case PlannedActionState.enterNewRoom:
                    if (roomPathFinder.path.Count > 0)
                        if (roomIndex == roomPathFinder.path.Last())
                            roomPathFinder.path.RemoveAt(roomPathFinder.path.Count() - 1); //Removed already in room
                    // An empty route means arrival, provided the camera really is in the goal
                    // room.
                    if (!(roomPathFinder.path.Count > 0))
                    {
                        if (roomIndex == goalRoomIndex)
                        {
                            plannedAction = PlannedActionState.goToTarget;
                        }
                        else
                        {
                            pathFindError();
                        }
                    }
                    else
                    {
                        plannedAction = PlannedActionState.goToDoor;
                    }
                    break;
                // In the goal room the goal cell is walked to. Otherwise the route continues
                // through a door.
                case PlannedActionState.goToTarget:
                    if (roomIndex == goalRoomIndex)
                    {
                        // If the enemy is in this room, the goal is replaced by the spot 200 units
                        // along the enemy's rotated +Z, and the camera turns to the enemy's
                        // negated yaw.
                        if (roomIndex == Game1.gameplay.enemy.roomIndex)
                        {
                            targetRotation.Y = -Game1.gameplay.enemy.rotation.Y;
                            if (Math.Abs(rotation.Y - targetRotation.Y) > Math.PI)
                            {
                                rotation.Y += rotation.Y < targetRotation.Y ? MathHelper.TwoPi : -MathHelper.TwoPi;
                                torchRotation.Y += torchRotation.Y < targetRotation.Y ? MathHelper.TwoPi : -MathHelper.TwoPi;
                            }
                            // The same point stage 1 of the cutscene closes in on.
                            targetPosition = Game1.gameplay.enemy.position + Vector3.Transform(Vector3.Backward * 100 * 2, Matrix.CreateRotationY(Game1.gameplay.enemy.rotation.Y));
                            goalGridPosition.X = (int)((targetPosition.X) / 100);
                            goalGridPosition.Y = (int)((targetPosition.Z) / 100);
                        }
                        // Grid path to the goal cell is built on the next frame.
                        targetPathFindPosition = goalGridPosition;
                        pathFindState = PathFindState.pathFind;
                    }
                    else
                    {
                        plannedAction = PlannedActionState.goToDoor;
                    }
                    break;
                // Looks for an active door in this room that leads to the next room in the route.
                case PlannedActionState.goToDoor:
                    if (roomPathFinder.path.Count() > 0)
                    {
                        // Checks the first door of each slot, then the second. The first match
                        // wins and returns at once.
                        for (int i = 0; i < Game1.gameplay.house.rooms[roomIndex].adjacentIndex.Length; i++)
                        {
                            // A door is used only if it is active and its adjacency entry matches
                            // the next room.
                            if (Game1.gameplay.house.rooms[roomIndex].doors[i].active && Game1.gameplay.house.rooms[roomIndex].adjacentIndex[i] == roomPathFinder.path.Last())
                            {
                                targetDoor = Game1.gameplay.house.rooms[roomIndex].doors[i];
                                // Target cell is the door centre's cell.
                                targetPathFindPosition.X = (int)(targetDoor.getCentre.X / 100);
                                targetPathFindPosition.Y = (int)(targetDoor.getCentre.Z / 100);
                                // Door slot 1 moves the target one column toward -X and slot 2 one
                                // row toward -Z, both clamped at 0.
                                if (i == 1)
                                {
                                    targetPathFindPosition.X -= 1;
                                    if (targetPathFindPosition.X < 0)
                                        targetPathFindPosition.X = 0;
                                }
                                else if (i == 2)
                                {
                                    targetPathFindPosition.Y -= 1;
                                    if (targetPathFindPosition.Y < 0)
                                        targetPathFindPosition.Y = 0;
                                }
                                pathFindState = PathFindState.pathFind;
                                plannedAction = PlannedActionState.goThroughDoor;
                                return;
                            }
                            else if (Game1.gameplay.house.rooms[roomIndex].doors2[i].active && Game1.gameplay.house.rooms[roomIndex].adjacentIndex2[i] == roomPathFinder.path.Last())
                            {
                                // Same handling for a second door in the slot.
                                targetDoor = Game1.gameplay.house.rooms[roomIndex].doors2[i];
                                targetPathFindPosition.X = (int)(targetDoor.getCentre.X / 100);
                                targetPathFindPosition.Y = (int)(targetDoor.getCentre.Z / 100);
                                if (i == 1)
                                {
                                    targetPathFindPosition.X -= 1;
                                    if (targetPathFindPosition.X < 0)
                                        targetPathFindPosition.X = 0;
                                }
                                else if (i == 2)
                                {
                                    targetPathFindPosition.Y -= 1;
                                    if (targetPathFindPosition.Y < 0)
                                        targetPathFindPosition.Y = 0;
                                }
                                pathFindState = PathFindState.pathFind;
                                plannedAction = PlannedActionState.goThroughDoor;
                                return;
                            }
                            else
                            {
                                pathFindError();
                            }
                        }
                    }
                    else
                    {
                        pathFindError();
                    }
                    break;
                // Door pass: face the door centre, then move straight into the cell 100 units
                // ahead.
                case PlannedActionState.goThroughDoor:
                    //Move to walk position
                    direction = targetDoor.getCentre - position;
                    // Flattens the direction before normalizing it, and only normalizes when it is
                    // not zero.
                    direction.Y = 0;
                    if (direction != Vector3.Zero)
                        direction.Normalize();
                    setTargetRotation();

                    //drop in the goal
                    Vector3 offsetPosition = position + Vector3.Transform(Vector3.Forward * 100, Matrix.CreateRotationY(-targetRotation.Y));

                    // The point 100 units ahead comes from Forward (-Z) turned by the negated yaw.
                    // At yaw 0 it lies 100 units toward -Z, matching the facing formula.
                    targetPathFindPosition.X = (int)((offsetPosition.X) / 100);
                    targetPathFindPosition.Y = (int)((offsetPosition.Z) / 100);

                    // Moves to the centre of that cell.
                    targetPosition.X = targetPathFindPosition.X * 100 + 50;
                    targetPosition.Z = targetPathFindPosition.Y * 100 + 50;

                    // The straight move needs no grid path, and on arrival the next room is
                    // entered.
                    pathFindState = PathFindState.movingDirectly;
                    plannedAction = PlannedActionState.enterNewRoom;
                    // While retreating backwards, the heading is turned half a circle.
                    if(cameraToEnemyStage > 0)
                    {
                        //Fix rotation if going backwards
                        targetRotation.Y -= MathHelper.Pi;
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the target yaw from direction using the same convention as the facing formula, then
        /// unwraps the current yaw so the turn takes the short way.
        /// </summary>
        private void setTargetRotation()
        {
            // atan2(x, -z): a direction of (0, 0, -1) gives 0 and (1, 0, 0) gives pi/2.
            targetRotation.Y = (float)Math.Atan2(direction.X, -direction.Z);
            if (targetRotation.Y > MathHelper.Pi)
            {
                targetRotation.Y -= MathHelper.TwoPi;
                rotation.Y -= MathHelper.TwoPi;
                torchRotation.Y -= MathHelper.TwoPi;
            }
            else if (targetRotation.Y < -MathHelper.Pi)
            {
                targetRotation.Y += MathHelper.TwoPi;
                rotation.Y += MathHelper.TwoPi;
                torchRotation.Y += MathHelper.TwoPi;
            }

            // A gap over pi is closed by shifting the current view yaw by 2pi. The torch yaw is
            // shifted only in the branches above.
            if (Math.Abs(rotation.Y - targetRotation.Y) > Math.PI)
            {
                rotation.Y += rotation.Y < targetRotation.Y ? MathHelper.TwoPi : -MathHelper.TwoPi;
            }
        }

        //Unused Old Pathfinding
        private void moveToRandomLocation()
        {
            // Picks a random room. If it is the current room it steps to the previous index,
            // clamped at 0.
            int roomChoice = Game1.random.Next(0, Game1.gameplay.house.rooms.Count());
            // Index 0 cannot step lower, so at room 0 the choice can still be the current room.
            if (roomChoice == roomIndex)
            {
                roomChoice--;
                if (roomChoice < 0)
                    roomChoice = 0;
            }
            // For the first-floor main hall the goal is the stairs centre, at that room's centre
            // height.
            if (roomChoice == Game1.gameplay.house.mainHall1FIndex)
            {
                Vector3 goalPosition = new Vector3(Game1.gameplay.house.mainHall1FStairsFull.Center.X, Game1.gameplay.house.rooms[roomChoice].centre.Y, Game1.gameplay.house.mainHall1FStairsFull.Center.Y);
                startNewPathFind(goalPosition, Game1.gameplay.house.rooms[roomChoice].floor);
            }
            else
            {
                startNewPathFind(Game1.gameplay.house.rooms[roomChoice].centre, Game1.gameplay.house.rooms[roomChoice].floor);
            }
        }
        /// <summary>
        /// Tests whether the straight line to the final cell, path[0], crosses no solid cell. On
        /// the way it sets targetPosition, direction and the target yaw to that cell.
        /// </summary>
        private bool checkForDirectPath()
        {
            // path[0] is the far end, since the next cell is kept at the end of the list.
            targetPosition.X = pathFinder.path[0].X * 100 + 50;
            targetPosition.Z = pathFinder.path[0].Y * 100 + 50;
            if (position != targetPosition)
            {
                direction = targetPosition - position;
                direction.Y = 0;
                direction.Normalize();
                setTargetRotation();
            }
            else
            {
                return false;
            }

            // Samples one point per whole block in the distance, starting at the eye. A distance
            // of 2.5 blocks samples 2 points.
            int iterations = (int)(Vector3.Distance(position, targetPosition) / Constants.collisionGridBlockSize);

            targetVect.X = direction.X;
            targetVect.Y = direction.Z;

            Vector2 start = new Vector2(position.X, position.Z);
            Point collisionPoint = new Point((int)(start.X / Constants.collisionGridBlockSize), (int)(start.Y / Constants.collisionGridBlockSize));
            // Each sample's cell equal to 1 on this floor blocks the line.
            for (int i = 0; i < iterations; i++)
            {
                //test point
                if (Game1.gameplay.house.mainCollisionGrid[collisionPoint.X, collisionPoint.Y, currentFloor] == 1)
                    return false;

                start += targetVect * Constants.collisionGridBlockSize;
                collisionPoint.X = (int)(start.X / Constants.collisionGridBlockSize);
                collisionPoint.Y = (int)(start.Y / Constants.collisionGridBlockSize);
            }
            return true;
        }

        /// <summary>
        /// Looks for a shortcut: tries path cells from the far end inward, skipping the last entry
        /// (the next cell), and keeps the first one with a clear straight line. targetPosition is
        /// left on that cell for movingDirectly.
        /// </summary>
        private bool checkForDirectPaths()
        {
            // Farthest cells are tried first, so the longest clear shortcut wins.
            for (int i = 0; i < pathFinder.path.Count() - 1; i++)
            {
                targetPosition.X = pathFinder.path[i].X * 100 + 50;
                targetPosition.Z = pathFinder.path[i].Y * 100 + 50;
                if (position != targetPosition)
                {
                    direction = targetPosition - position;
                    direction.Y = 0;
                    direction.Normalize();
                    setTargetRotation();
                }
                else
                {
                    // Standing exactly on a tested cell gives up the shortcut search at once.
                    return false;
                }

                int iterations = (int)(Vector3.Distance(position, targetPosition) / Constants.collisionGridBlockSize);

                targetVect.X = direction.X;
                targetVect.Y = direction.Z;

                Vector2 start = new Vector2(position.X, position.Z);
                Point collisionPoint = new Point((int)(start.X / Constants.collisionGridBlockSize), (int)(start.Y / Constants.collisionGridBlockSize));

                bool foundDirect = true;
                for (int j = 0; j < iterations; j++)
                {
                    //test point
                    if (Game1.gameplay.house.mainCollisionGrid[collisionPoint.X, collisionPoint.Y, currentFloor] == 1)
                    {
                        foundDirect = false;
                        break;
                    }

                    start += targetVect * Constants.collisionGridBlockSize;
                    collisionPoint.X = (int)(start.X / Constants.collisionGridBlockSize);
                    collisionPoint.Y = (int)(start.Y / Constants.collisionGridBlockSize);
                }
                // On a clear line, targetPosition and direction are already set to this cell. On
                // failure they hold the last cell tested, which the caller then replaces.
                if (foundDirect)
                    return true;
            }
            return false;
        }
    }
}
