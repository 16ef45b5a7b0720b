/*
 * Runs the house's one pursuing creature. The public update is called once per frame and
 * dispatches on a top-level state: roaming or chasing, staying hidden and playing sound scares,
 * waiting off-screen in stasis, the caught-player scene, or the camera-to-enemy scene. Each state
 * runs its own sub-state machine. Movement is planned in two layers: a room route through
 * door-connected rooms, then a grid path on 100-unit cells inside the current room. A door between
 * rooms becomes a separate interaction that may open it, bang on it or give up. Fields such as
 * timer, volume, pan, targetDoor and roomIndex are shared by several states, so what they mean
 * depends on the current state. loadContent must run before setUp, and setRoomIndices must run
 * before the camera-to-enemy setup can relocate the enemy.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using System.Threading;

namespace ScaryHouse
{
    /// <summary>
    /// One instance holds all behaviour state. The mesh, the animation clips and the texture are
    /// static, so every instance shares what loadContent loads once.
    /// </summary>
    public class Enemy
    {

        #region declarations and variables

        // Animations
        public enum AnimationType
        {
            /// <summary>
            /// Clips that loop (idle, prepareForAttackIdle, walk) play until changed. The others
            /// set nextAnimation in changeAnimation, so when the clip ends the update loop chains
            /// into the next one: prepareForAnger to anger to returnToIdle to idle, and
            /// prepareForAttack to attack to returnToIdle to idle.
            /// </summary>
            idle = 0,
            prepareForAttackIdle = 1,
            returnToIdle = 2,
            prepareForAnger = 3,
            anger = 4,
            walk = 5,
            prepareForAttack = 6,
            attack = 7,
        }
        #region Models and animation
        /// <summary>
        /// The only model that is drawn and updated. The other AnimatedModel fields are loaded only
        /// for their Clips[0], which PlayClip runs on this mesh's skeleton.
        /// </summary>
        private static AnimatedModel model;
        private static AnimatedModel idle;
        private static AnimatedModel prepareForAttackIdle;
        private static AnimatedModel returnToIdle;
        private static AnimatedModel anger;
        private static AnimatedModel walk;
        private static AnimatedModel prepareForAttack;
        private static AnimatedModel attack;
        /// <summary>
        /// Texture passed to every model.Draw call, for the normal and the shadow-map technique
        /// alike.
        /// </summary>
        private static Texture2D tex;


        /// <summary>
        /// Starts at returnToIdle rather than idle. changeAnimation ignores a request for the
        /// animation already playing, so this lets setUp's changeAnimation(idle) really start the
        /// idle clip and breath sound.
        /// </summary>
        private AnimationType currentAnimation = AnimationType.returnToIdle;
        /// <summary>
        /// Applied by changeAnimation(nextAnimation) whenever model.Update reports that a
        /// non-looping clip has finished.
        /// </summary>
        private AnimationType nextAnimation = AnimationType.returnToIdle;
        /// <summary>
        /// Rebuilt on every animation change. drawEyes reads its Model to find the eye bone, so it
        /// must be set (by setUp) before anything is drawn.
        /// </summary>
        public AnimationPlayer animationPlayer;
        #endregion

        #region player/eye position/room

        /// <summary>
        /// World position. Y is height and follows updateHeight. X and Z are moved by walking and
        /// snapped to cell centres (cell*100+50) on arrival.
        /// </summary>
        public Vector3 position;
        /// <summary>
        /// Centre of the next grid cell on the current walk path. Only X and Z are compared when
        /// checking arrival.
        /// </summary>
        public Vector3 targetPosition;
        /// <summary>
        /// Only the Y yaw is used. It is lerped toward targetRotation each frame. Yaw 0 faces +Z,
        /// matching Atan2(x, z) and the (sin, cos) view vector in inFOV.
        /// </summary>
        public Vector3 rotation;
        public Vector3 targetRotation;
        /// <summary>
        /// Horizontal unit vector toward targetPosition. Its Y is zeroed before normalising, so
        /// height changes on the stairs never feed into walking speed.
        /// </summary>
        public Vector3 direction;


        // hooks up the position to collision with regards to the floor of the house - the staircase can be utilised this wy
        private Rectangle boundingRect;

        // these vars hook up the variables to room and floor mechanics
        private Point pathFindPosition;
        /// <summary>
        /// Grid cell the in-room walk path should end at: a goal cell, or the cell just inside a
        /// door.
        /// </summary>
        private Point targetPathFindPosition;
        /// <summary>
        /// X and Y hold the first and last grid column of the current room. For example, a room
        /// rectangle with X=300 and Right=800 gives (3,7). roomY holds the same for rows.
        /// createWalkPath rejects cells outside these bounds.
        /// </summary>
        private Point roomX;
        private Point roomY;
        /// <summary>
        /// Index into the house's room list. It is updated as the enemy walks between rooms, and
        /// set directly when the enemy teleports.
        /// </summary>
        public int roomIndex;

        // this variable is link the player position to the character/floor
        public int currentFloor = 0;

        /// <summary>
        /// Built when the enemy is placed with scale 4. draw builds its own matrix with scale 3 and
        /// does not read this field.
        /// </summary>
        private Matrix world;

        #endregion

        /// <summary>
        /// Point 150 units above the feet and 62.5 units ahead along the facing. For example, with
        /// yaw 0 at (100,0,200) this gives (100,150,262.5).
        /// </summary>
        public Vector3 caughtPosition
        {
            get { return new Vector3(position.X, position.Y + 150, position.Z) + Vector3.Transform(new Vector3(0, 0, 62.5f), Matrix.CreateRotationY(rotation.Y)); }
        }


        // describes the different states that Timmy might be in
        //   cameraToEnemy - the scene after first spotting, idle animation only
        //   regularBehaviour - most common movement state where the enemy makes decisions based on players location
        //   playerCaught - once the player has been caught
        //   hideAndPounce - the enemy stays hidden and plays scares around the player
        //   stasis - any time the enemy is off screen and not moving
        public enum State
        {
            cameraToEnemy = 0,
            regularBehaviour = 1,
            playerCaught = 2,
            hideAndPounce = 3,
            stasis = 4,
        }
        /// <summary>
        /// Top-level state read by update and draw. It starts as regularBehaviour with stage 0,
        /// which stands still until changeStage moves the enemy on.
        /// </summary>
        public State state = State.regularBehaviour;

        // for pathfinding behaviours, to distinguish between timmy moving randomly around a room, chasing the player and playing scare sounds
        //   idle - timmy sits idle facing some random direction.
        //   pathFindInstant - used on a single thread, no inflammable in regards to timing
        //   pathFindStaggered - used sparingly, more computationally expensive than pathFindInstant and maitains frame rate (inflammable but not noticeable to player)
        //   pathFindThreaded - not currently used, didn't optimise to an acceptable level as the pathfind algorithm can't immediately start a new thread and run to completion
        //                      causing a performance slowdown on the regular application thread (you end up jogging while Timmy is thinking where to go!)
        private enum MovementState
        {
            /// <summary>
            /// movementState only drives the enemy while it roams or chases in regular behaviour.
            /// updateMovement and updateChasePlayer each handle every value except roar.
            /// </summary>
            roar = 0,
            idle = 1,
            getNextPlannedAction = 2,
            beginStaggeredPathFind = 3,
            staggeredPathFind = 4,
            pathFindInstant = 5,
            beginPathFindThreaded = 6,
            pathFindThreaded = 7,
            movingAlongPath = 8,
            movingDirectly = 9,
            doorInteraction = 10,
        }
        /// <summary>
        /// Sub-state of regular behaviour. It is advanced by updateMovement when not chasing and by
        /// updateChasePlayer when chasing. Both read and write the same field, so a chase can take
        /// over a half-finished plan.
        /// </summary>
        private MovementState movementState;

        // index into the move decision array; each stage the decisions get shorter and the enemy hears further
        private int moveDecisionArrayIndex;

        //AI states for door interactions during regular behaviour
        private DoorInteractionState doorInteractionState;
        private enum DoorInteractionState
        {
            bangOnDoorBeforeTryOpen = 0,
            smashOpen = 1,
            tryingToOpen = 2,
            bangOnDoor = 3,
            decidingWhatToDo = 4,
        }
        /// <summary>
        /// True while a door-open attempt is under way. It is cleared when the attempt times out;
        /// code outside these methods may read it because it is public.
        /// </summary>
        public bool tryingToOpenDoor;
        /// <summary>
        /// Bangs still to play in the current bang sequence. It is decremented only on frames where
        /// playDoorBang reports a new bang.
        /// </summary>
        private int doorBangCount;
        /// <summary>
        /// Failed open attempts at the current door. activateNextPlannedAction resets it when a new
        /// door is chosen, and doorOpenAttemptFailed uses it to allow one retry branch.
        /// </summary>
        private int attemptsAtOpeningDoor;

        // planned steps for moving through the house
        private PlannedActionState plannedAction;
        private enum PlannedActionState
        {
            enterNewRoom = 0,
            goToTarget = 1,
            goToDoor = 2,
            interactWithDoor = 3,
            goThroughDoor = 4,
        }

        //AI states for during hideAndPounce
        //   waiting - default state. wait for a random amount of time then choose a hide and pounce scare to try. repeat after completetion
        //   breathScare - builds the breath volume up and fades it away, panned relative to the player
        //   singleDoorKnock - randomly choose a closed door in the player's room and knock it a few times
        //   multiDoorKnock - knock on several closed doors in turn
        //   multiDoorKnockReturn - same as multiDoorKnock but burst through a door and return to play after completion
        //   returntToPlay - go to a random location then return to regular behaviour
        private HideAndPounceBehaviour hAndPBehaviour;
        private enum HideAndPounceBehaviour
        {
            waiting = 0,
            breathScare = 1,
            singleDoorKnock = 2,
            multiDoorKnock = 3,
            multiDoorKnockReturn = 4,
            returnToPlay = 5,
        }

        // the stage of the game and a general purpose timer
        public int stage = 0;
        /// <summary>
        /// Millisecond countdown shared by stasis, idle waits and door-open attempts. Only the
        /// current state decrements it, so entering a new state must set it first.
        /// </summary>
        private float timer;

        /// <summary>
        /// Target height for the current floor or stair step. position.Y is lerped toward it rather
        /// than set.
        /// </summary>
        private float height;
        /// <summary>
        /// Distance per millisecond. Movement multiplies it by the frame's elapsed milliseconds, so
        /// walking speed does not depend on frame rate.
        /// </summary>
        private float currentWalkingSpeed;

        //AI variables for during 'Player Caught?' state
        private int playerCaughtState;

        // variables adressing the structure of the scares
        private int knockCount;
        /// <summary>
        /// Millisecond countdown for the hide-and-pounce waits and the pauses between doors. It is
        /// separate from timer, so stasis and door logic do not disturb it.
        /// </summary>
        private int genericTimer;
        /// <summary>
        /// Step within the current hide-and-pounce scare. Each scare's setup resets it to 0.
        /// </summary>
        private int genericStage;
        /// <summary>
        /// Door openings the player may still make before a hidden enemy pounces. It is
        /// post-decremented in playerHasOpenedDoor, so a value of n pounces on the (n+1)th
        /// qualifying opening.
        /// </summary>
        private int pounceNumber;
        /// <summary>
        /// While true, the hidden enemy keeps cycling scares and waits to pounce. While false, a
        /// repeated or blank scare sends it back to play.
        /// </summary>
        private bool lockForPounce;
        /// <summary>
        /// One flag per scare ID 0 to 4 drawn in chooseHideAndPounceScare. setUpHideAndPounce
        /// clears it, and it is also cleared once every flag is set in locked mode.
        /// </summary>
        private bool[] handPScaresUsed = new bool[5];
        /// <summary>
        /// Shuffled door order for the knock scares. A value below 4 selects doors[value]; a value
        /// from 4 to 7 selects doors2[value - 4].
        /// </summary>
        private int[] doorRandomOrder = new int[8];
        /// <summary>
        /// Next slot of doorRandomOrder to search, so that each multi-door knock moves on to a door
        /// not yet knocked.
        /// </summary>
        private int randomDoorIndex;

        /// <summary>
        /// Breath volume. updateSound sets it from distance each frame in regular behaviour. The
        /// breath scare ramps it, and the walk-away fade lowers it. decideMoveAfterIdle reads it as
        /// a distance test.
        /// </summary>
        private float volume;
        /// <summary>
        /// Stereo pan from -1 to 1 for the breath, derived from the enemy's bearing relative to
        /// where the player faces.
        /// </summary>
        private float pan;
        /// <summary>
        /// Five slots, of which resetDecisionArray sets exactly one to 1. An idle decision reading
        /// 1 heads for the player's room; reading 0 wanders to a random room.
        /// </summary>
        private int[] moveDecisionArray = new int[5];

        #region geometry and collisions
        // this makes sure Timmy tries to get to places intelligently
        private PathFinder pathFinder = new PathFinder();
        /// <summary>
        /// Finds room-to-room routes. Like the cell path, its list is consumed from the end, with
        /// Last() the next room and index 0 the goal room.
        /// </summary>
        private RoomPathFinder roomPathFinder = new RoomPathFinder();

        /// <summary>
        /// The door currently being approached, opened or used for a scare. setUp gives it a real
        /// door so the door logic always has one to act on.
        /// </summary>
        public Door targetDoor;
        /// <summary>
        /// Room the current route ends in. When the real goal is on the other floor, this
        /// temporarily becomes a main hall.
        /// </summary>
        private int goalRoomIndex;
        /// <summary>
        /// The real goal, kept while the route first heads for the stairs. usingStoredGoal marks it
        /// as pending, and pathFindStoredGoal restores it when updateHeight detects the floor
        /// change.
        /// </summary>
        private int storedGoalRoomIndex;
        private int goalRoomFloor;
        private Point goalGridPosition;
        private Point storedGoalGridPosition;
        private bool usingStoredGoal;
        /// <summary>
        /// Set after a failed walk path so the next createWalkPath searches a 5x5 block of cells
        /// around the target instead of 3x3. A successful path clears it.
        /// </summary>
        private bool widerSearch;

        #endregion

        #region hearing and seeing player

        // these are used in the vision cone to enable player detection
        private float hearingDistance;

        private float angleOfTarget;
        /// <summary>
        /// Unit vector from the enemy to the player, written by inFOV. clearLineOfSight steps along
        /// it, so it must run after inFOV in the same check.
        /// </summary>
        private Vector2 targetVect;
        /// <summary>
        /// Distance to the player, truncated to whole units by canSeePlayer. Reach tests read it
        /// right after canSeePlayer.
        /// </summary>
        private float targetDistance;
        /// <summary>
        /// Full cone of 2π/3 radians (120 degrees). inFOV accepts targets within half of it, 60
        /// degrees each side of the facing.
        /// </summary>
        private float fieldOfView = MathHelper.Pi / 1.5f;
        private float viewDistance = 1000;

        /// <summary>
        /// Cleared at the start of every update. A true value therefore means it was set again
        /// since the last frame; together with the player's torch being on, that starts a chase.
        /// </summary>
        public bool shouldDraw;
        #endregion

        #region eye drawing
        /// <summary>
        /// Eye-bone transform used to place the eye triangles. While the animation's rotation is
        /// uninitialised, it is rebuilt from the cached values below.
        /// </summary>
        private Matrix eyeMatrix;
        private Vector3 eyeScale;
        private Vector3 oldEyeScale;
        private Quaternion eyeQuat;
        private Quaternion oldEyeQuat;
        private Vector3 eyePosition;
        private Bone eyeBone;

        /// <summary>
        /// Twelve vertices, drawn as four triangles in eye-bone space.
        /// </summary>
        private VertexPositionColor[] eyes = new VertexPositionColor[12];
        private Color eyeColor = Color.Red;

        /// <summary>
        /// Built when the enemy is constructed, so the graphics device must exist before any Enemy
        /// is created.
        /// </summary>
        private BasicEffect effect = new BasicEffect(Game1.graphics.GraphicsDevice);
        #endregion

        #region scaring player

        /// <summary>
        /// Cooldown in milliseconds between enemy-seen stings. It only counts down while in regular
        /// behaviour.
        /// </summary>
        private float enemySeenScareTimer;

        /// <summary>
        /// Cooldown in milliseconds between door-bang scares when reaching the player's room.
        /// changeStage zeroes it, so the first door after a stage change may bang.
        /// </summary>
        private float scareTimer = 0;

        #endregion

        #region AI generalisation and other uses

        //different types of pathfinding implementation that I've tried best is instant - fast and no inflammable performance
        enum PathFindType { instant = 0, staggered = 1, threaded = 2 };
        /// <summary>
        /// Selects which pathfinding branch the movement state machines and createWalkPath take. It
        /// is set to instant here.
        /// </summary>
        private PathFindType pathFindType = PathFindType.instant;

        /// <summary>
        /// While true in stages 1 to 4, regular behaviour uses updateChasePlayer and the chase
        /// sight check instead of roaming.
        /// </summary>
        private bool chasingPlayer = false;
        /// <summary>
        /// Makes the next cell arrival abandon the current plan and re-path to the player's room.
        /// </summary>
        private bool spottedPlayer = false;

        //Stage control variables
        private int scareChance = 1;
        /// <summary>
        /// A slot per room. setChasePosition shuffles it to try rooms in random order.
        /// </summary>
        private int[] roomIndices;

        #endregion

        #endregion   


        /// <summary>
        /// Does no setup. loadContent, setUp and setRoomIndices perform it.
        /// </summary>
        public Enemy(){ }

        /// <summary>
        /// Loads the shared texture and models. The mesh comes first; each animation file is loaded
        /// only to reuse its first clip on that mesh.
        /// </summary>
        public static void loadContent(ContentManager Content)
        {
            tex = Content.Load<Texture2D>("Enemy Models/mutant specular");

            // Animation data

            #region animated model

            // Create the animated model object.
            model = new AnimatedModel("Enemy Models/mutantMesh");
            model.LoadContent(Content);

            idle = new AnimatedModel("Enemy Models/mutant@idle");
            idle.LoadContent(Content);
            prepareForAttackIdle = new AnimatedModel("Enemy Models/mutant@preparation_for_attack_idle");
            prepareForAttackIdle.LoadContent(Content);
            returnToIdle = new AnimatedModel("Enemy Models/mutant@return_idle");
            returnToIdle.LoadContent(Content);
            anger = new AnimatedModel("Enemy Models/mutant@anger");
            anger.LoadContent(Content);
            walk = new AnimatedModel("Enemy Models/mutant@walk");
            walk.LoadContent(Content);
            prepareForAttack = new AnimatedModel("Enemy Models/mutant@preparation_for_attack");
            prepareForAttack.LoadContent(Content);
            attack = new AnimatedModel("Enemy Models/mutant@attack(2)");
            attack.LoadContent(Content);
            #endregion
        }

        /// <summary>
        /// Resets to stage 0 in a random room with idle animation and breath. It also rebuilds the
        /// room pathfinder for the current house and reshuffles the decision array.
        /// </summary>
        public void setUp()
        {
            state = State.regularBehaviour;

            chasingPlayer = false;

            stage = 0;

            // A random start room. If it is a main hall, the index steps back two and is clamped
            // at 0.
            roomIndex = Game1.random.Next(0, Game1.gameplay.house.rooms.Count());
            //prevent enemy starting in a main hall
            if (roomIndex == Game1.gameplay.house.mainHallGFIndex || roomIndex == Game1.gameplay.house.mainHall1FIndex)
            {
                roomIndex -= 2;
                if (roomIndex < 0) roomIndex = 0;
            }

            currentFloor = Game1.gameplay.house.rooms[roomIndex].floor;

            // Floors are 300 units apart, so a first-floor room puts the enemy at Y=300.
            position = new Vector3(Game1.gameplay.house.rooms[roomIndex].centre.X, Game1.gameplay.house.rooms[roomIndex].floor * 300f, Game1.gameplay.house.rooms[roomIndex].centre.Z);

            // updates the collision rectangle and indices for collisions and pathfinding, in case we spawn on the stairs
            boundingRect = new Rectangle((int)position.X, (int)position.Z, 50, 50);
            // Must follow setting roomIndex, because it also computes that room's grid bounds for
            // path limits.
            setPathFindGridPosition();

            world = Matrix.CreateScale(4f) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateTranslation(position);
            changeAnimation(AnimationType.idle);

            SoundEffects.stopEnemyBreath();


            //setting up eyes and shifting sound accordingly
            setUpEyes();
            // Linear falloff: full volume at the player and silent from 1000 units away. For
            // example, 400 units away gives 0.6.
            SoundEffects.enemyBreathVol(MathHelper.Clamp((1000 - Vector3.Distance(position, Game1.gameplay.camera.position)) / 1000, 0f, 1f));


            roomPathFinder.setUp(Game1.gameplay.house.rooms);
            // Any real door, so that playerHasOpenedDoor and playerKnockedOutNotification have a
            // door to act on before a route picks one.
            targetDoor = Game1.gameplay.house.rooms[0].doors[0];
            resetDecisionArray();

            currentWalkingSpeed = Constants.enemyBaseWalkingSpeed;
        }

        /// <summary>
        /// Acts only when the type differs from the current one. Repeated requests from per-frame
        /// code therefore neither restart the clip nor replay its sound.
        /// </summary>
        private void changeAnimation(AnimationType type)
        {
            if (currentAnimation != type)
            {
                currentAnimation = type;

                switch (type)
                {
                    case AnimationType.idle:
                        // Breath variant 0 goes with standing still and variant 1 with walking;
                        // each switch restarts the breath sound.
                        SoundEffects.playEnemyBreath(0);
                        animationPlayer = model.PlayClip(idle.Clips[0]);
                        animationPlayer.Looping = true;
                        break;
                    case AnimationType.prepareForAttackIdle:
                        animationPlayer = model.PlayClip(prepareForAttackIdle.Clips[0]);
                        animationPlayer.Looping = true;
                        break;
                    case AnimationType.returnToIdle:
                        animationPlayer = model.PlayClip(returnToIdle.Clips[0]);
                        animationPlayer.Looping = false;
                        nextAnimation = AnimationType.idle;
                        break;
                    case AnimationType.prepareForAnger:
                        animationPlayer = model.PlayClip(prepareForAttack.Clips[0]);
                        animationPlayer.Looping = false;
                        nextAnimation = AnimationType.anger;
                        break;
                    case AnimationType.anger:
                        SoundEffects.playEnemyScream(0, 1f);
                        animationPlayer = model.PlayClip(anger.Clips[0]);
                        animationPlayer.Looping = false;
                        nextAnimation = AnimationType.returnToIdle;
                        break;
                    case AnimationType.walk:
                        SoundEffects.playEnemyBreath(1);
                        animationPlayer = model.PlayClip(walk.Clips[0]);
                        animationPlayer.Looping = true;
                        break;
                    case AnimationType.prepareForAttack:
                        animationPlayer = model.PlayClip(prepareForAttack.Clips[0]);
                        animationPlayer.Looping = false;
                        nextAnimation = AnimationType.attack;
                        break;
                    case AnimationType.attack:
                        animationPlayer = model.PlayClip(attack.Clips[0]);
                        animationPlayer.Looping = false;
                        nextAnimation = AnimationType.returnToIdle;
                        break;
                }
            }
        }

        /// <summary>
        /// Advances the stage and applies its settings, returning the new value. Stage 1 hides the
        /// enemy in stasis for 30 seconds. Stages 2 to 4 widen hearing and bring it back into play,
        /// except that trial mode at stage 2 goes hidden instead. Stage 5 hands over to the
        /// gameplay's camera-to-enemy scene.
        /// </summary>
        public int changeStage()
        {
            stage++;

            // Zeroing the cooldown lets the next door scare in the player's route happen straight
            // away.
            scareTimer = 0;
            switch (stage)
            {
                case 1:
                    currentWalkingSpeed = Constants.enemyBaseWalkingSpeed;
                    hearingDistance = 1000;
                    enterStasis(30000);
                    break;
                case 2:
                    if (Guide.IsTrialMode)
                    {
                        setUpHideAndPounce();
                    }
                    else
                    {
                        hearingDistance = 2000;
                        returnToPlay();
                    }
                    break;
                case 3:
                    hearingDistance = 3000;
                    returnToPlay();
                    break;
                case 4:
                    hearingDistance = 4000;
                    returnToPlay();
                    break;
                case 5:
                    Game1.gameplay.startCameraToEnemy();
                    break;
            }
            return stage;
        }

        /// <summary>
        /// Brings the enemy back according to its current state. While hidden it does so only if
        /// not locked for a pounce. In stasis it ends the wait, so the next updateStasis starts
        /// looking for a room. In regular behaviour it re-paths to the player.
        /// </summary>
        private void returnToPlay()
        {
            switch (state)
            {
                case State.hideAndPounce:
                    if (!lockForPounce)
                    {
                        hAndPBehaviour = HideAndPounceBehaviour.returnToPlay;
                    }
                    break;
                case State.stasis:
                    timer = 0;
                    break;
                case State.regularBehaviour:
                    returnToRegularBehaviour();
                    break;
                case State.playerCaught:
                    //do nothing
                    break;
            }
        }

        /// <summary>
        /// The per-frame entry point. The torch check runs first because it reads shouldDraw before
        /// it is cleared for the coming frame.
        /// </summary>
        public void update(GameTime gt)
        {

            if (shouldDraw && Game1.gameplay.camera.torchOn)
            {
                spottedPlayer = true;
                chasingPlayer = true;
            }
            shouldDraw = false;

            switch (state)
            {
                case State.cameraToEnemy:
                    updateCameraToEnemy(gt);
                    break;
                case State.regularBehaviour:
                    // move, respond to players noises, and try to track down the player
                    updateRegularBehaviour(gt);
                    break;
                case State.playerCaught:
                    updatePlayerCaught(gt);
                    break;
                case State.hideAndPounce:
                    updateHideAndPounce(gt);
                    break;
                case State.stasis:
                    updateStasis(gt);
                    break;
            }

        }


        #region regular behaviour update and related methods

        /// <summary>
        /// Stages 1 to 4 behave alike: chase with sight checks while chasingPlayer is set,
        /// otherwise roam and start a chase on sight. Stage 5 always chases and catches on sight
        /// within reach. Height, sound and animation chaining then run every frame in this state.
        /// </summary>
        private void updateRegularBehaviour(GameTime gt)
        {
            updateScareTimers(gt);
            switch (stage)
            {
                case 0:
                    //enemy initially stationary - no behaviour
                    break;
                case 1:
                    if (chasingPlayer)
                    {
                        updateChasePlayer(gt);
                        updateChaseViewOfPlayer(gt);
                    }
                    else
                    {
                        updateMovement(gt);
                        if (canSeePlayer())
                            instigateChase(); 
                    }
                    break;
                case 2:
                    if (chasingPlayer)
                    {
                        updateChasePlayer(gt);
                        updateChaseViewOfPlayer(gt);
                    }
                    else
                    {
                        updateMovement(gt);
                        if (canSeePlayer())
                            instigateChase(); 
                    }
                    break;
                case 3:
                    if (chasingPlayer)
                    {
                        updateChasePlayer(gt);
                        updateChaseViewOfPlayer(gt);
                    }
                    else
                    {
                        updateMovement(gt);
                        if (canSeePlayer())
                            instigateChase(); 
                    }
                    break;
                case 4:
                    if (chasingPlayer)
                    {
                        updateChasePlayer(gt);
                        updateChaseViewOfPlayer(gt);
                    }
                    else
                    {
                        updateMovement(gt);
                        if (canSeePlayer())
                            instigateChase(); 
                    }
                    break;
                case 5:
                    //default stateo of ultimate stage is to chase 
                    updateChasePlayer(gt);
                    if (canSeePlayer() && targetDistance < Constants.enemyReach)
                    {
                        setUpPlayerCaught();
                    }
                    break;
            }

            updateHeight(gt);
            updateSound();

            // model.Update returns true when a non-looping clip finishes, which is when the queued
            // nextAnimation takes over.
            if (model.Update(gt))
            {
                changeAnimation(nextAnimation);
            }
        }

        /// <summary>
        /// Heads for the player's exact position and floor. startNewPathFind also sets
        /// movementState, so the next frame starts following the route.
        /// </summary>
        private void returnToRegularBehaviour()
        {
            state = State.regularBehaviour;
            startNewPathFind(Game1.gameplay.camera.position, Game1.gameplay.camera.currentFloor);
        }

        /// <summary>
        /// Idle here keeps the enemy in place for the catch scene. startThrowAnimation and
        /// playerKnockedOutNotification then drive the animations from outside.
        /// </summary>
        private void setUpPlayerCaught()
        {
            SoundEffects.playEnemyScream(1, 1f);
            Game1.gameplay.camera.setupPlayerCaught();
            state = State.playerCaught;
            changeAnimation(AnimationType.idle);
            playerCaughtState = 0;
        }

        public void startThrowAnimation()
        {
            changeAnimation(AnimationType.prepareForAttack);
        }

        /// <summary>
        /// Closes the door last used and advances to the leaving step. There updatePlayerCaught
        /// fades the breath and then starts stasis.
        /// </summary>
        public void playerKnockedOutNotification()
        {
            targetDoor.changeState(Door.State.closing);
            playerCaughtState++;
            changeAnimation(AnimationType.walk);
        }

        #endregion


        #region player caught update

        /// <summary>
        /// Step 0 keeps height and positional sound updated during the scene. Step 1 fades the
        /// breath; when it reaches silence, the player gets up and the enemy enters stasis.
        /// </summary>
        private void updatePlayerCaught(GameTime gt)
        {
            switch (playerCaughtState)
            {
                case 0:
                    updateHeight(gt);
                    updateSound();
                    break;
                case 1:
                    if (updateSoundWalkingAway())
                    {
                        Game1.gameplay.camera.startGetUp();
                        // Stasis shortens as the stage rises. At stage 1 it lasts 5 × 10000–19999
                        // ms, about 50–100 s; at stage 5 it lasts 10–20 s.
                        enterStasis((6 - stage) * Game1.random.Next(10000, 20000));
                    }
                    break;
            }

            if (model.Update(gt))
            {
                changeAnimation(nextAnimation);
            }
        }

        //return true when done
        private bool updateSoundWalkingAway()
        {
            // The fade is per frame, not per millisecond. From full volume it takes 400 frames to
            // reach 0.
            volume -= 0.0025f;
            if (volume < 0) volume = 0;
            SoundEffects.enemyBreathVol(volume);
            SoundEffects.enemyBreathPan(pan);
            return volume <= 0;
        }

        #endregion


        #region hide and pounce update and related methods

        /// <summary>
        /// Only matters while hidden. It records the door the player is opening so the pounce can
        /// use it.
        /// </summary>
        public void playerStartingToOpenDoor(Door door)
        {
            if (state == State.hideAndPounce)
            {
                targetDoor = door;
            }
        }

        /// <summary>
        /// While hidden, the pounce needs the player's injury stage below 2, the counter spent, and
        /// a target room with more than one door. The enemy then appears behind the door between
        /// the two rooms, bursts it open and catches the player. In regular behaviour the same
        /// ambush happens when the enemy is already inside the room the player is opening into.
        /// </summary>
        public void playerHasOpenedDoor()
        {
            if (state == State.hideAndPounce && Game1.gameplay.camera.injuryStage < 2)
            {
                // Post-decrement: the comparison uses the old value. With pounceNumber 2, the
                // third qualifying opening pounces.
                if (pounceNumber-- <= 0 && Game1.gameplay.house.rooms[Game1.gameplay.camera.targetRoomIndex].doorCount > 1)
                {
                    roomIndex = Game1.gameplay.camera.targetRoomIndex;
                    currentFloor = Game1.gameplay.camera.currentFloor;

                    // Finds which side of the target room leads back to the player's current room,
                    // so the door index also tells positionBehindDoor which way to step.
                    for (int i = 0; i < Game1.gameplay.house.rooms[roomIndex].adjacentIndex.Length; i++)
                    {
                        if (Game1.gameplay.house.rooms[roomIndex].adjacentIndex[i] == Game1.gameplay.camera.roomIndex)
                        {
                            targetDoor = Game1.gameplay.house.rooms[roomIndex].doors[i];
                            targetDoor.changeState(Door.State.openFast);
                            positionBehindDoor(i);
                            setUpPlayerCaught();
                            SoundEffects.playEnemyBreath(0);
                            SoundEffects.enemyBreathVol(MathHelper.Clamp((1000 - Vector3.Distance(position, Game1.gameplay.camera.position)) / 1000, 0f, 1f));
                            return;
                        }
                    }
                    for (int i = 0; i < Game1.gameplay.house.rooms[roomIndex].adjacentIndex2.Length; i++)
                    {
                        if (Game1.gameplay.house.rooms[roomIndex].adjacentIndex2[i] == Game1.gameplay.camera.roomIndex)
                        {
                            targetDoor = Game1.gameplay.house.rooms[roomIndex].doors2[i];
                            targetDoor.changeState(Door.State.openFast);
                            positionBehindDoor(i);
                            setUpPlayerCaught();
                            SoundEffects.playEnemyBreath(0);
                            SoundEffects.enemyBreathVol(MathHelper.Clamp((1000 - Vector3.Distance(position, Game1.gameplay.camera.position)) / 1000, 0f, 1f));
                            return;
                        }
                    }
                }
            }
            else if (state == State.regularBehaviour && roomIndex == Game1.gameplay.camera.targetRoomIndex)
            {
                for (int i = 0; i < Game1.gameplay.house.rooms[roomIndex].adjacentIndex.Length; i++)
                {
                    if (Game1.gameplay.house.rooms[roomIndex].adjacentIndex[i] == Game1.gameplay.camera.roomIndex)
                    {
                        // A locked door the enemy was working on is closed again before it
                        // switches to the door the player is opening.
                        if (targetDoor.locked && targetDoor.state != Door.State.closed) targetDoor.changeState(Door.State.closing);
                        targetDoor = Game1.gameplay.house.rooms[roomIndex].doors[i];
                        targetDoor.changeState(Door.State.openFast);
                        positionBehindDoor(i);
                        setUpPlayerCaught();
                        return;
                    }
                }
                for (int i = 0; i < Game1.gameplay.house.rooms[roomIndex].adjacentIndex2.Length; i++)
                {
                    if (Game1.gameplay.house.rooms[roomIndex].adjacentIndex2[i] == Game1.gameplay.camera.roomIndex)
                    {
                        if (targetDoor.locked && targetDoor.state != Door.State.closed) targetDoor.changeState(Door.State.closing);
                        targetDoor = Game1.gameplay.house.rooms[roomIndex].doors2[i];
                        targetDoor.changeState(Door.State.openFast);
                        positionBehindDoor(i);
                        setUpPlayerCaught();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Puts the enemy on the grid cell just inside the door and faces it toward the door. Side
        /// index 1 steps one column back and index 2 one row back, clamped at 0. For example, a
        /// door centre at X=450, Z=1200 with i=1 gives cell (3,12) and position (350, 1250).
        /// </summary>
        private void positionBehindDoor(int i)
        {
            pathFindPosition.X = (int)(targetDoor.getCentre.X / 100.0f);
            pathFindPosition.Y = (int)(targetDoor.getCentre.Z / 100.0f);
            if (i == 1)
            {
                pathFindPosition.X--;
                if (pathFindPosition.X < 0) pathFindPosition.X = 0;
            }
            else if (i == 2)
            {
                pathFindPosition.Y--;
                if (pathFindPosition.Y < 0) pathFindPosition.Y = 0;
            }
            position.X = pathFindPosition.X * 100 + 50;
            position.Z = pathFindPosition.Y * 100 + 50;
            // Height is set directly rather than lerped, because the enemy teleports here.
            height = currentFloor * 300f;
            position.Y = height;
            direction = targetDoor.getCentre - position;
            direction.Y = 0;
            direction.Normalize();
            rotation.Y = (float)Math.Atan2(direction.X, direction.Z);
        }

        /// <summary>
        /// Goes silent and hidden, then waits for the first scare. In trial mode, or when the stage
        /// is high and the player is barely injured, it locks for a pounce after 0–2 (trial) or 0–5
        /// door openings. Otherwise scares run until a repeat sends it back to play. Each scare
        /// becomes unused again.
        /// </summary>
        private void setUpHideAndPounce()
        {
            SoundEffects.stopEnemyBreath();
            state = State.hideAndPounce;
            returnToWaiting();

            if (Guide.IsTrialMode)
            {
                lockForPounce = true;
                pounceNumber = Game1.random.Next(0, 3);
            }
            else if ((stage > 1 && Game1.gameplay.camera.injuryStage < 1) || (stage > 3 && Game1.gameplay.camera.injuryStage < 2))
            {
                lockForPounce = true;
                pounceNumber = Game1.random.Next(0, 6);
            }
            else
            {
                lockForPounce = false;
            }

            for (int i = 0; i < handPScaresUsed.Length; i++)
            {
                handPScaresUsed[i] = false;
            }
        }

        /// <summary>
        /// Waits a random 15 to 45 seconds inclusive, in milliseconds, before the next
        /// hide-and-pounce scare.
        /// </summary>
        private void returnToWaiting()
        {
            hAndPBehaviour = HideAndPounceBehaviour.waiting;
            genericTimer = Game1.random.Next(15000, 45000 + 1);
        }

        private void updateHideAndPounce(GameTime gt)
        {
            switch (hAndPBehaviour)
            {
                case HideAndPounceBehaviour.waiting:
                    genericTimer -= gt.ElapsedGameTime.Milliseconds;
                    if (genericTimer <= 0)
                    {
                        chooseHideAndPounceScare();
                    }
                    break;
                case HideAndPounceBehaviour.breathScare:
                    updateBreathScare(gt);
                    break;
                case HideAndPounceBehaviour.singleDoorKnock:
                    updateSingleDoorKnock();
                    break;
                case HideAndPounceBehaviour.multiDoorKnock:
                    updateMultiDoorKnock(gt);
                    break;
                case HideAndPounceBehaviour.multiDoorKnockReturn:
                    updateMultiDoorKnockWithReturn(gt);
                    break;
                // getNewPosition fails whenever it picks a room on the player's floor, so this
                // retries every frame until it places the enemy on the other floor.
                case HideAndPounceBehaviour.returnToPlay:
                    
                        if (getNewPosition())
                        {
                            returnToRegularBehaviour();
                        }
                   
                    break;
            }
        }

        /// <summary>
        /// Draws scare ID 0 to 4. An ID already used leads to another wait when locked (clearing
        /// the flags once all are used) or to returning to play when not. A fresh ID is marked used
        /// and started: 0 is the breath, 1 does no scare, 2 knocks one door, 3 knocks several, and
        /// 4 knocks several and may burst in.
        /// </summary>
        private void chooseHideAndPounceScare()
        {
            int scareID = Game1.random.Next(0, handPScaresUsed.Length);
            //check if the current scare has been used
            if (handPScaresUsed[scareID])
            {
                if (lockForPounce)
                {
                    //check if all the scares have been used
                    bool allScaresUsed = true;
                    for (int i = 0; i < handPScaresUsed.Length; i++)
                    {
                        if (!handPScaresUsed[i])
                        {
                            allScaresUsed = false;
                            break;
                        }
                    }

                    if (allScaresUsed)
                    {
                        for (int i = 0; i < handPScaresUsed.Length; i++)
                        {
                            handPScaresUsed[i] = false;
                        }
                    }

                    returnToWaiting();
                }
                else
                {
                    hAndPBehaviour = HideAndPounceBehaviour.returnToPlay;
                }
            }
            else
            {

                handPScaresUsed[scareID] = true;
                switch (scareID)
                {
                    case 0:
                        hAndPBehaviour = HideAndPounceBehaviour.breathScare;
                        SoundEffects.playEnemyBreath(1);
                        genericStage = 0;
                        break;
                    case 1:
                        if (lockForPounce)
                        {
                            returnToWaiting();
                        }
                        else
                        {
                            hAndPBehaviour = HideAndPounceBehaviour.returnToPlay;
                        }
                        break;
                    case 2:
                        hAndPBehaviour = HideAndPounceBehaviour.singleDoorKnock;
                        genericStage = 0;
                        break;
                    case 3:
                        setUpMultiDoorKnock(false);
                        break;
                    case 4:
                        // Bursting in needs another door into the player's room and is never done
                        // in trial mode; otherwise this scare knocks without returning.
                        if (Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doorCount > 1 && !Guide.IsTrialMode)
                        {
                            setUpMultiDoorKnock(true);
                        }
                        else
                        {
                            setUpMultiDoorKnock(false);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// A breath that swells, holds and fades. Step 0 raises volume by 0.001 per frame, about
        /// 1000 frames from silence. Step 1 holds for 0–2499 ms, then on an even chance stops at
        /// once or starts fading. Step 2 lowers volume by 0.002 per frame and stops at 0.1. Pan is
        /// recomputed every frame so the sound follows the player's turning.
        /// </summary>
        private void updateBreathScare(GameTime gt)
        {
            switch (genericStage)
            {
                case 0:  
                    volume += 0.001f;
                    if (volume > 1)
                    {
                        volume = 1;
                        genericStage++;
                        genericTimer = Game1.random.Next(0, 2500);
                        SoundEffects.playEnemyBreath(0);
                    }
                    break;
                case 1:
                    genericTimer -= gt.ElapsedGameTime.Milliseconds;
                    if (genericTimer <= 0)
                    {
                        if (Game1.random.Next(0, 2) == 0)
                        {
                            SoundEffects.stopEnemyBreath();
                            returnToWaiting();
                        }
                        else
                        {
                            genericStage++;
                            SoundEffects.playEnemyBreath(1);
                        }
                    }
                    break;
                case 2:
                    volume -= 0.002f;
                    if (volume <= 0.1f)
                    {
                        volume = 0;
                        SoundEffects.playEnemyBreath(0);
                        returnToWaiting();
                    }
                    break;
            }

            // Pan is the enemy's bearing from the player minus the player's yaw. Anything beyond
            // ±π/2 is folded back, so a sound from behind pans like its mirror in front. For
            // example, 2.0 folds to π/2 − (2.0 − π/2) ≈ 1.14, then clamps to 1.
            pan = Game1.gameplay.camera.rotation.Y;
            Vector2 offsetFromPlayer = new Vector2(position.X - Game1.gameplay.camera.position.X, position.Z - Game1.gameplay.camera.position.Z);
            pan = (float)Math.Atan2(offsetFromPlayer.X, -offsetFromPlayer.Y) - pan;
            if (pan > MathHelper.PiOver2)
            {
                pan = MathHelper.PiOver2 - Math.Abs(pan - MathHelper.PiOver2);
            }
            else if (pan < -MathHelper.PiOver2)
            {
                pan = -(MathHelper.PiOver2 - Math.Abs(pan - -MathHelper.PiOver2));
            }
            pan = MathHelper.Clamp(pan, -1, 1);
            SoundEffects.enemyBreathVol(volume);
            SoundEffects.enemyBreathPan(pan);
        }

        /// <summary>
        /// Step 0 picks 2–5 knocks, plays the first bang and shuffles the door order. It then
        /// flashes a jump scare at the first active, closed door of the player's room, or goes back
        /// to waiting if there is none. Step 1 plays the remaining bangs.
        /// </summary>
        private void updateSingleDoorKnock()
        {
            switch (genericStage)
            {
                case 0:
                    knockCount = Game1.random.Next(2, 6);
                    SoundEffects.playDoorBang(1);
                    Game1.shuffleArray(ref doorRandomOrder);
                    for (int i = 0; i < doorRandomOrder.Length; i++)
                    {
                        if (doorRandomOrder[i] < 4)
                        {
                            if (Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors[doorRandomOrder[i]].active && Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors[doorRandomOrder[i]].state == Door.State.closed)
                            {
                                Game1.gameplay.camera.jumpScare(Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors[doorRandomOrder[i]].getCentre);
                                genericStage++;
                                return;
                            }
                        }
                        else
                        {
                            if (Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors2[doorRandomOrder[i] - 4].active && Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors2[doorRandomOrder[i] - 4].state == Door.State.closed)
                            {
                                Game1.gameplay.camera.jumpScare(Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors2[doorRandomOrder[i] - 4].getCentre);
                                genericStage++;
                                return;
                            }
                        }
                    }
                    returnToWaiting();
                    break;
                case 1:
                    if (knockCount > 0)
                    {
                        if (SoundEffects.playDoorBang(1)) knockCount--;
                    }
                    else
                    {
                        returnToWaiting();
                    }
                    break;
            }
        }

        /// <summary>
        /// The multi-door knocks start at the first slot of a fresh shuffle, and the first bang
        /// plays immediately.
        /// </summary>
        private void setUpMultiDoorKnock(bool returnToPlay)
        {
            hAndPBehaviour = returnToPlay ? HideAndPounceBehaviour.multiDoorKnockReturn : HideAndPounceBehaviour.multiDoorKnock;
            genericStage = 0;
            SoundEffects.playDoorBang(1);
            Game1.shuffleArray(ref doorRandomOrder);
            randomDoorIndex = 0; 
        }

        /// <summary>
        /// Visits the player's closed doors in shuffled order, giving each three bangs. Between
        /// doors it waits 250–1249 ms, resuming from randomDoorIndex, and it goes back to waiting
        /// when no door is left. Stamina is drained every frame of the knocking step.
        /// </summary>
        private void updateMultiDoorKnock(GameTime gt)
        {
            switch (genericStage)
            {
                case 0:
                    knockCount = 3;
                    for (int i = randomDoorIndex; i < doorRandomOrder.Length; i++)
                    {
                        if (doorRandomOrder[i] < 4)
                        {
                            if (Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors[doorRandomOrder[i]].active && Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors[doorRandomOrder[i]].state == Door.State.closed)
                            {
                                Game1.gameplay.camera.jumpScare(Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors[doorRandomOrder[i]].getCentre);
                                genericStage++;
                                genericTimer = Game1.random.Next(250, 1250);
                                randomDoorIndex = i + 1;
                                return;
                            }
                        }
                        else
                        {
                            if (Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors2[doorRandomOrder[i] - 4].active && Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors2[doorRandomOrder[i] - 4].state == Door.State.closed)
                            {
                                Game1.gameplay.camera.jumpScare(Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors2[doorRandomOrder[i] - 4].getCentre);
                                genericStage++;
                                genericTimer = Game1.random.Next(250, 1250);
                                randomDoorIndex = i + 1;
                                return;
                            }
                        }
                    }
                    returnToWaiting();
                    break;
                case 1:
                    if (knockCount > 0)
                    {
                        if (SoundEffects.playDoorBang(1)) knockCount--;
                    }
                    else if (randomDoorIndex < doorRandomOrder.Length)
                    {
                        genericTimer -= gt.ElapsedGameTime.Milliseconds;
                        if (genericTimer <= 0)
                        {
                            genericStage = 0;
                        }
                    }
                    else
                    {
                        returnToWaiting();   
                    }
                    Game1.gameplay.camera.deductStamina();
                    break;
            }
        }
            
        /// <summary>
        /// Like the plain multi-door knock but with 500–1499 ms pauses. Once randomDoorIndex
        /// reaches 7 or more, it reshuffles and bursts through one closed door, landing in the room
        /// beyond as a regular enemy. If no closed door exists, it returns to play instead.
        /// </summary>
        private void updateMultiDoorKnockWithReturn(GameTime gt)
        {
            switch (genericStage)
            {
                case 0:
                    knockCount = 3;
                    for (int i = randomDoorIndex; i < doorRandomOrder.Length; i++)
                    {
                        if (doorRandomOrder[i] < 4)
                        {
                            if (Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors[doorRandomOrder[i]].active && Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors[doorRandomOrder[i]].state == Door.State.closed)
                            {
                                Game1.gameplay.camera.jumpScare(Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors[doorRandomOrder[i]].getCentre);
                                genericStage++;
                                randomDoorIndex = i + 1;
                                genericTimer = Game1.random.Next(500, 1500);
                                return;
                            }
                        }
                        else
                        {
                            if (Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors2[doorRandomOrder[i] - 4].active && Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors2[doorRandomOrder[i] - 4].state == Door.State.closed)
                            {
                                Game1.gameplay.camera.jumpScare(Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors2[doorRandomOrder[i] - 4].getCentre);
                                genericStage++;
                                randomDoorIndex = i + 1;
                                genericTimer = Game1.random.Next(500, 1500);
                                return;
                            }
                        }
                    }
                    returnToWaiting();
                    break;
                case 1:
                    if (knockCount > 0)
                    {
                        if (SoundEffects.playDoorBang(1)) knockCount--;
                    }
                    else
                    {
                        if (randomDoorIndex < doorRandomOrder.Length - 1)
                        {
                            genericTimer -= gt.ElapsedGameTime.Milliseconds;
                            if (genericTimer <= 0)
                            {
                                genericStage = 0;
                            }
                        }
                        else
                        {
                            Game1.shuffleArray(ref doorRandomOrder);
                            for (int i = 0; i < doorRandomOrder.Length; i++)
                            {
                                if (doorRandomOrder[i] < 4)
                                {
                                    if (Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors[doorRandomOrder[i]].active && Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors[doorRandomOrder[i]].state == Door.State.closed)
                                    {
                                        targetDoor = Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors[doorRandomOrder[i]];
                                        targetDoor.changeState(Door.State.openFast);
                                        // The enemy's room becomes the one on the far side of this
                                        // door.
                                        roomIndex = Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].adjacentIndex[doorRandomOrder[i]];
                                        // The door is seen from the far room's side, so the side
                                        // index flips: 0 and 1 become 2 and 3, and 2 and 3 become
                                        // 0 and 1. For example, side 0 gives 2.
                                        int j = doorRandomOrder[i] < 2 ? doorRandomOrder[i] + 2 : doorRandomOrder[i] - 2;
                                        positionBehindDoor(j);
                                        Game1.gameplay.camera.jumpScare(targetDoor.getCentre);
                                        // This first routes toward the player. The planned action
                                        // is then set to interactWithDoor, so the next frame
                                        // returns to the door the enemy just burst open.
                                        returnToRegularBehaviour();
                                        changeAnimation(AnimationType.prepareForAnger);
                                        setUpNextPlannedAction(PlannedActionState.interactWithDoor);
                                        state = State.regularBehaviour;
                                        return;
                                    }
                                }
                                else
                                {
                                    if (Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors2[doorRandomOrder[i] - 4].active && Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors2[doorRandomOrder[i] - 4].state == Door.State.closed)
                                    {
                                        targetDoor = Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doors2[doorRandomOrder[i] - 4];
                                        targetDoor.changeState(Door.State.openFast);
                                        roomIndex = Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].adjacentIndex2[doorRandomOrder[i] - 4];
                                        // Same side flip for doors2: a value v from 4 to 7 maps to
                                        // side (v−4)±2. For example, v=5 is side 1, which gives 3.
                                        int j = doorRandomOrder[i] - 4 < 2 ? doorRandomOrder[i] - 2 : doorRandomOrder[i] - 6;
                                        positionBehindDoor(j);
                                        Game1.gameplay.camera.jumpScare(targetDoor.getCentre);
                                        returnToRegularBehaviour();
                                        changeAnimation(AnimationType.prepareForAnger);
                                        setUpNextPlannedAction(PlannedActionState.interactWithDoor);
                                        return;
                                    }
                                }
                            }
                            
                            hAndPBehaviour = HideAndPounceBehaviour.returnToPlay;
                        }
                    }
                    Game1.gameplay.camera.deductStamina();
                    break;
            }
        }
        #endregion


        #region stasis update

        /// <summary>
        /// Goes silent and invisible for the given milliseconds. updateStasis then counts down and
        /// relocates the enemy.
        /// </summary>
        private void enterStasis(float time)
        {
            SoundEffects.stopEnemyBreath();
            timer = time;
            state = State.stasis;
        }

        /// <summary>
        /// After the countdown, placement is retried every frame until getNewPosition finds a room
        /// on the floor the player is not on.
        /// </summary>
        private void updateStasis(GameTime gt)
        {
            timer -= gt.ElapsedGameTime.Milliseconds;
            if (timer <= 0)
            {
                if (getNewPosition())
                {
                    returnToRegularBehaviour();
                }
            }
        }
            
        /// <summary>
        /// Teleports to a random room, skipping the main halls by stepping back two. It returns
        /// false without moving if that room is on the player's floor. On success it resets chase
        /// state, animation, breath volume and the decision cycle.
        /// </summary>
        private bool getNewPosition()
        {
            chasingPlayer = false;
            roomIndex = Game1.random.Next(0, Game1.gameplay.house.rooms.Count());
            //prevent enemy starting in a main hall
            if (roomIndex == Game1.gameplay.house.mainHallGFIndex || roomIndex == Game1.gameplay.house.mainHall1FIndex)
            {
                roomIndex -= 2;
                if (roomIndex < 0) roomIndex = 0;
            }

            if (Game1.gameplay.house.rooms[roomIndex].floor == Game1.gameplay.camera.currentFloor)
            {
                return false;
            }
            else
            {
                currentFloor = Game1.gameplay.house.rooms[roomIndex].floor;

                position = new Vector3(Game1.gameplay.house.rooms[roomIndex].centre.X, Game1.gameplay.house.rooms[roomIndex].floor * 300f, Game1.gameplay.house.rooms[roomIndex].centre.Z);

                boundingRect = new Rectangle((int)position.X, (int)position.Z, 50, 50);
                setPathFindGridPosition();

                world = Matrix.CreateScale(4f) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateTranslation(position);
                changeAnimation(AnimationType.idle);

                SoundEffects.enemyBreathVol(MathHelper.Clamp((1000 - Vector3.Distance(position, Game1.gameplay.camera.position)) / 1000, 0f, 1f));
                resetDecisionArray();

                return true;
            }
        }

        #endregion


        #region updating sound and height

        /// <summary>
        /// Volume is linear over 10000 units, then raised to the 15th power so the breath is only
        /// clearly heard up close. For example, 1000 units gives 0.9^15 ≈ 0.21, while 5000 gives
        /// about 0.00003. Pan uses the same fold as the breath scare.
        /// </summary>
        private void updateSound()
        {
            volume = MathHelper.Clamp((10000 - Vector3.Distance(position, Game1.gameplay.camera.position)) / 10000.0f, 0, 1);
            volume = (float)Math.Pow(volume, 15);
            pan = Game1.gameplay.camera.rotation.Y;
            Vector2 offsetFromPlayer = new Vector2(position.X - Game1.gameplay.camera.position.X, position.Z - Game1.gameplay.camera.position.Z);
            pan = (float)Math.Atan2(offsetFromPlayer.X, -offsetFromPlayer.Y) - pan;
            if (pan > MathHelper.PiOver2)
            {
                pan = MathHelper.PiOver2 - Math.Abs(pan - MathHelper.PiOver2);
            }
            else if (pan < -MathHelper.PiOver2)
            {
                pan = -(MathHelper.PiOver2 - Math.Abs(pan - -MathHelper.PiOver2));
            }
            pan = MathHelper.Clamp(pan, -1, 1);
            SoundEffects.enemyBreathVol(volume);
            SoundEffects.enemyBreathPan(pan);
        }

        /// <summary>
        /// Recentres the footprint, then sets the target height. On the ground-floor stairs it also
        /// decides the floor. On the first-floor stairs it steps between 200 and 300. Elsewhere it
        /// uses the flat floor height. Each footprint change of step plays a footstep.
        /// </summary>
        private void updateHeight(GameTime gt)
        {
            boundingRect.X = (int)(position.X - (boundingRect.Width / 2));
            boundingRect.Y = (int)(position.Z - (boundingRect.Height / 2));

            if (Game1.gameplay.house.mainHallGFStairs.Intersects(boundingRect))
            {
                float prevHeight = height;

                int prevFloor = currentFloor;
                // The half of the stairs with the smaller Z counts as the ground floor and the
                // other half as the first floor.
                if (boundingRect.Center.Y < Game1.gameplay.house.mainHallGFStairs.Center.Y) 
                    currentFloor = 0;
                else
                    currentFloor = 1;

                if (prevFloor != currentFloor)
                {
                    // Crossing floors on the stairs puts the enemy in that floor's main hall. It
                    // then resumes any real goal it had stored before heading for the stairs.
                    roomIndex = currentFloor == 0 ? Game1.gameplay.house.mainHallGFIndex : Game1.gameplay.house.mainHall1FIndex;
                    pathFindStoredGoal();
                }

                int heightIncrement = 20;
                // The stairs are split into ten strips, each 20 units higher. For example, with a
                // stair area 500 deep, each strip is 50, and a footprint bottom 260 units past the
                // stairs' edge gives strip 5, height 100.
                int stairGradient = Game1.gameplay.house.mainHallGFStairs.Height / 10;
                int gradientFract = Math.Abs(boundingRect.Bottom - Game1.gameplay.house.mainHallGFStairs.Y) / stairGradient;
                height = gradientFract * heightIncrement;

                if (prevHeight != height)
                    SoundEffects.playFootStep();

                // A faster 0.25 lerp on these stairs. The general 0.1 lerp below also applies on
                // the same frame.
                position = Vector3.Lerp(position, new Vector3(position.X, height, position.Z), 0.25f);
            }
            else if (currentFloor == 1)
            {
                if (Game1.gameplay.house.mainHall1FStairsFull.Contains(boundingRect.Center))
                {
                    if (Game1.gameplay.house.mainHall1FStairsLeft.Contains(boundingRect.Center))
                    {
                        int heightIncrement = 20;
                        int stairGradient = Game1.gameplay.house.mainHall1FStairsLeft.Width / 4;
                        // The left flight is split into four strips. The strip at the left edge
                        // gives 200 + 5×20 = 300, full first-floor height, and the height drops by
                        // 20 per strip to the right.
                        int gradientFract = 5 - (Math.Abs(boundingRect.Center.X - Game1.gameplay.house.mainHall1FStairsLeft.X) / stairGradient);
                        float prevHeight = height;
                        height = 200 + (gradientFract * heightIncrement);

                        if (prevHeight != height)
                            SoundEffects.playFootStep();
                    }
                    else if (Game1.gameplay.house.mainHall1FStairsRight.Contains(boundingRect.Center))
                    {
                        int heightIncrement = 20;
                        int stairGradient = Game1.gameplay.house.mainHall1FStairsRight.Width / 4;
                        // The right flight rises from 220 at its left edge by 20 per strip.
                        int gradientFract = (Math.Abs(boundingRect.Center.X - Game1.gameplay.house.mainHall1FStairsRight.X) / stairGradient) + 1;
                        float prevHeight = height;

                        height = 200 + (gradientFract * heightIncrement);
                        if (prevHeight != height)
                            SoundEffects.playFootStep();
                    }
                    else
                    {
                        // The landing between the flights sits at 200.
                        height = 200f;
                    }    
                }
                else
                {
                    height = currentFloor * 300f;
                }
            }
            else
            {
                height = currentFloor * 300f;
            }
            // Eases 10% of the remaining gap per frame, so floor and step changes blend in over
            // several frames.
            if (position.Y != height)
            {
                position = Vector3.Lerp(position, new Vector3(position.X, height, position.Z), 0.1f);
            }
        }
            #endregion


        #region movement update and related methods

        /// <summary>
        /// The roaming state machine: it waits while idle, runs the route plan, computes a cell
        /// path, walks it, walks straight through doors and handles doors. A failed path always
        /// falls back to idling for 2.5 s.
        /// </summary>
        private void updateMovement(GameTime gt)
        {
            switch (movementState)
            {
                case MovementState.idle:
                    timer -= gt.ElapsedGameTime.Milliseconds;
                    if (timer <= 0)
                    {
                        decideMoveAfterIdle();
                    }
                    break;
                case MovementState.getNextPlannedAction:
                    activateNextPlannedAction();
                    break;
                case MovementState.pathFindInstant:
                    if (createWalkPath(targetPathFindPosition))
                    {
                        movementState = MovementState.movingAlongPath;
                        changeAnimation(AnimationType.walk);
                    }
                    else
                    {
                        returnToIdleStance(2500);
                    }
                    break;
                case MovementState.beginStaggeredPathFind:
                    if (createWalkPath(targetPathFindPosition))
                    {
                        movementState = MovementState.staggeredPathFind;
                    }
                    else
                    {
                        returnToIdleStance(2500);
                    }
                    break;
                case MovementState.staggeredPathFind:
                    if (pathFinder.updateFindPathStaggered())
                    {
                        if (checkWalkPathFound())
                        {
                            movementState = MovementState.movingAlongPath;
                            changeAnimation(AnimationType.walk);
                        }
                        else
                        {
                            returnToIdleStance(2500);
                        }
                    }
                    break;
                case MovementState.beginPathFindThreaded:
                    // The thread is started only if setup succeeded and no other search is
                    // running. busy is set before Start so the next frame waits for the thread.
                    if (createWalkPath(targetPathFindPosition) && !pathFinder.busy)
                    {
                        Thread pathFindThread = new Thread(new ThreadStart(pathFinder.findPathSeparateThread));
                        pathFinder.busy = true;
                        pathFindThread.Start();
                        movementState = MovementState.pathFindThreaded;
                    }
                    else
                    {
                        returnToIdleStance(2500);
                    }
                    break;
                case MovementState.pathFindThreaded:
                    if (!pathFinder.busy)
                    {
                        if (checkWalkPathFound())
                        {
                            movementState = MovementState.movingAlongPath;
                            changeAnimation(AnimationType.walk);
                        }
                        else
                        {
                            returnToIdleStance(2500);
                        }
                    }
                    break;
                case MovementState.movingAlongPath:
                    rotation = Vector3.Lerp(rotation, targetRotation, 0.1f);
                    // Speed times elapsed milliseconds gives movement that does not depend on
                    // frame rate.
                    position += direction * currentWalkingSpeed * gt.ElapsedGameTime.Milliseconds;
                    updatePathFindGridPosition();

                    // Arrival counts within 5 units in X/Z. The position then snaps to the exact
                    // cell centre so errors do not build up.
                    if (Vector2.Distance(new Vector2(position.X, position.Z), new Vector2(targetPosition.X, targetPosition.Z)) < 5f)
                    {
                        position.X = targetPosition.X;
                        position.Z = targetPosition.Z;
                        // The path is consumed from the end, so removing the last entry drops the
                        // cell just reached.
                        pathFinder.path.RemoveAt(pathFinder.path.Count() - 1); //remove the current position from the list, as we know we are already here

                        // A player seen mid-walk overrides the rest of the plan at the next cell
                        // boundary.
                        if (spottedPlayer)
                        {
                            // head for the room the player was seen in
                            spottedPlayer = false;
                            startNewPathFind(Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].centre, Game1.gameplay.camera.currentFloor);
                        }
                        else if (!(pathFinder.path.Count > 0))
                        {
                            movementState = MovementState.getNextPlannedAction;
                        }
                        else
                        {
                            // Converts the next cell to its centre, e.g. cell (4,7) gives X=450,
                            // Z=750.
                            targetPosition.X = (pathFinder.path.Last().X * 100) + 50;
                            targetPosition.Z = (pathFinder.path.Last().Y * 100) + 50;
                            if (position != targetPosition)
                            {
                                direction = targetPosition - position;
                                direction.Y = 0;
                                direction.Normalize();
                                targetRotation.Y = (float)Math.Atan2(direction.X, direction.Z);
                                // Keeps the lerp on the short way round. For example, a current
                                // yaw of 3.0 and target −3.0 differ by 6 > π, so the current yaw
                                // becomes 3.0 − 2π ≈ −3.28 and the turn is only 0.28.
                                if (Math.Abs(rotation.Y - targetRotation.Y) > Math.PI)
                                {
                                    rotation.Y += rotation.Y < targetRotation.Y ? (float)(2 * Math.PI) : (float)(-2 * Math.PI);
                                }
                            }
                        }
                    }
                    break;
                // Used for stepping through a door, where no grid path is computed. On arrival the
                // plan continues, normally with enterNewRoom.
                case MovementState.movingDirectly:
                    rotation = Vector3.Lerp(rotation, targetRotation, 0.1f);
                    position += direction * currentWalkingSpeed * gt.ElapsedGameTime.Milliseconds;
                    updatePathFindGridPosition();

                    if (Vector2.Distance(new Vector2(position.X, position.Z), new Vector2(targetPosition.X, targetPosition.Z)) < 5f)
                    {
                        position.X = targetPosition.X;
                        position.Z = targetPosition.Z;
                        movementState = MovementState.getNextPlannedAction;
                    }
                    break;
                case MovementState.doorInteraction:
                    updateDoorInteraction(gt);
                    break;
            }
        }

        /// <summary>
        /// Also forces regularBehaviour, so hide-and-pounce and door code can drop straight back
        /// into roaming. The idle branch counts timer down before deciding again.
        /// </summary>
        private void returnToIdleStance(float duration)
        {
            state = State.regularBehaviour;
            movementState = MovementState.idle;
            changeAnimation(AnimationType.idle);
            timer = duration;
        }

        /// <summary>
        /// First it may go into hiding, which needs the breath at or below 0.1 (about 1420 or more
        /// units from the player). Beyond that it needs a stage/injury condition or an even chance.
        /// Next, in the player's room, a 1-in-5 chance waits 5 s. Otherwise it follows the decision
        /// slot: wander or head for the player.
        /// </summary>
        private void decideMoveAfterIdle()
        {
            if (volume <= 0.1f && ((stage > 1 && Game1.gameplay.camera.injuryStage <= 0) || (stage > 3 && Game1.gameplay.camera.injuryStage <= 1) || (Game1.random.Next(0,2) == 0)))
            {
                setUpHideAndPounce();
                return;
            }

            if (roomIndex == Game1.gameplay.camera.roomIndex && Game1.random.Next(0, 5) == 0)
            {
                returnToIdleStance(5000); 
                return;
            }

            if (moveDecisionArray[moveDecisionArrayIndex] == 0)
            {
                moveToRandomLocation();
            }
            else
            {
                startNewPathFind(Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].centre, Game1.gameplay.camera.currentFloor);
            }

            moveDecisionArrayIndex++;
            // The cycle length shrinks with stage. At stage 1 five decisions run before reset,
            // with the player-seeking one among the first four; at stage 4 every second decision
            // seeks the player.
            if (moveDecisionArrayIndex > 5 - stage)
            {
                resetDecisionArray();
            }
        }

        /// <summary>
        /// Clears all slots, then marks one in 0..4−stage, e.g. 0..3 at stage 1 or slot 0 at stage
        /// 4 and above.
        /// </summary>
        private void resetDecisionArray()
        {
            moveDecisionArrayIndex = 0;
            for (int i = 0; i < moveDecisionArray.Length; i++)
            {
                moveDecisionArray[i] = 0;
            }
            moveDecisionArray[Game1.random.Next(0, 5 - stage)] = 1;
        }

        /// <summary>
        /// A random room; if it is the current room, the index steps back one, clamped at 0. The
        /// route goes to that room's centre on its own floor.
        /// </summary>
        private void moveToRandomLocation()
        {
            int targetRoomIndex = Game1.random.Next(0, Game1.gameplay.house.rooms.Count());
            if (targetRoomIndex == roomIndex)
            {
                targetRoomIndex--;
                if (targetRoomIndex < 0) targetRoomIndex = 0;
            }

            startNewPathFind(Game1.gameplay.house.rooms[targetRoomIndex].centre, Game1.gameplay.house.rooms[targetRoomIndex].floor);
        }

        /// <summary>
        /// Decides how to get past targetDoor. An open door is walked through once the enemy is
        /// idle or walking, retried each frame while another animation plays. A closed door may be
        /// burst open or banged on, or get a timed open attempt; the outcome depends on chance and
        /// on whether the route ends in the player's room. openFast waits. Any other state is
        /// forced to openFast.
        /// </summary>
        private void setUpDoorInteraction()
        {
            switch (targetDoor.state)
            {
                case Door.State.open:
                    if (currentAnimation == AnimationType.idle || currentAnimation == AnimationType.walk)
                    {
                        setUpNextPlannedAction(PlannedActionState.goThroughDoor);
                    }
                    break;
                case Door.State.closed:
                case Door.State.enemyTryingToOpen:
                    changeAnimation(AnimationType.idle);
                    movementState = MovementState.doorInteraction;
                    // path.Last() is the room beyond this door, so this asks whether the door
                    // leads straight into the player's room.
                    if (roomPathFinder.path.Last() == Game1.gameplay.camera.roomIndex)
                    {
                        // A 1-in-5 chance to burst in, but only when the player's room has another
                        // door to escape by.
                        if (Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].doorCount > 1 && (Game1.random.Next(0, 5) == 0))
                        {
                            SoundEffects.playDoorBang(1);
                            Game1.gameplay.camera.jumpScare(targetDoor.getCentre);
                            targetDoor.changeState(Door.State.openFast);
                            changeAnimation(AnimationType.prepareForAnger);
                            setUpNextPlannedAction(PlannedActionState.interactWithDoor);
                        }
                        else if (scareTimer <= 0 && Game1.random.Next(0, scareChance) == 0)
                        {
                            setupDoorBangBeforeDoorOpenAttempt();
                            resetScareTimer();
                        }
                        else
                        {
                            if (Game1.random.Next(0, scareChance) == 0)
                                SoundEffects.playSuspense();
                            doorInteractionState = DoorInteractionState.tryingToOpen;
                            tryingToOpenDoor = true;
                            setDoorOpenAttemptTimer();
                        }
                    }
                    else
                    {
                        doorInteractionState = DoorInteractionState.tryingToOpen;
                        tryingToOpenDoor = true;
                        setDoorOpenAttemptTimer(); 
                    }
                    break;
                case Door.State.openFast:
                    break;
                default:
                    targetDoor.changeState(Door.State.openFast);
                    break;
            }
        }

        /// <summary>
        /// Starts the door's own open timer, then gives the enemy that time plus 500 ms × (stage +
        /// 1). For example, at stage 2 toward the player's room, 3000 ms to open gives 4500 ms
        /// before the attempt fails.
        /// </summary>
        private void setDoorOpenAttemptTimer()
        {
            float openTime = getTimeRequiredToOpenDoor();
            targetDoor.setUpEnemyOpenAttempt(openTime);
            switch (stage)
            {
                case 0:
                    timer = openTime + 500;
                    break;
                case 1:
                    timer = openTime + 1000;
                    break;
                case 2:
                    timer = openTime + 1500;
                    break;
                case 3:
                    timer = openTime + 2000;
                    break;
                case 4:
                    timer = openTime + 2500;
                    break;
                case 5:
                    timer = openTime + 3000;
                    break;
            }
        }

        /// <summary>
        /// Stage 5 opens at once. A door on a route ending in the player's room takes (5 − stage)
        /// seconds, e.g. 4000 ms at stage 1. Any other door takes one second.
        /// </summary>
        private float getTimeRequiredToOpenDoor()
        {
            if (stage == 5)
            {
                return 0;
            }
            else if (roomPathFinder.path.Count() > 0 && Game1.gameplay.camera.roomIndex == roomPathFinder.path.Last())
            {
                return (5 - stage) * 1000;
            }
            return 1000;
        }

        private void setupDoorBangBeforeDoorOpenAttempt()
        {
            doorInteractionState = DoorInteractionState.bangOnDoorBeforeTryOpen;
            // timer is set but the bang states advance on bang count alone, not this countdown.
            timer = 2500;
            doorBangCount = Game1.random.Next(2, 6);
            SoundEffects.playDoorBang(1);
            Game1.gameplay.camera.jumpScare(targetDoor.getCentre);
        }

        private void setupDoorBangAfterDoorOpenAttempt()
        {
            doorInteractionState = DoorInteractionState.bangOnDoor;
            timer = 2500;
            doorBangCount = Game1.random.Next(2, 6);
        }

        /// <summary>
        /// Before an attempt, bangs play one by one and then the open attempt starts. During an
        /// attempt, success is the door leaving its closed or being-opened state before timer runs
        /// out. After a failed attempt, more bangs are followed by a random choice.
        /// </summary>
        private void updateDoorInteraction(GameTime gt)
        {
            switch (doorInteractionState)
            {
                case DoorInteractionState.bangOnDoorBeforeTryOpen:
                    if (doorBangCount > 0)
                    {
                        if (SoundEffects.playDoorBang(1)) doorBangCount--;
                    }
                    else
                    {
                        doorInteractionState = DoorInteractionState.tryingToOpen;
                        tryingToOpenDoor = true;
                        setDoorOpenAttemptTimer();
                        SoundEffects.playSuspense();
                    }
                    break;
                case DoorInteractionState.tryingToOpen:
                    timer -= gt.ElapsedGameTime.Milliseconds;
                    if (timer <= 0)
                    {
                        // attempt failed!
                        tryingToOpenDoor = false;
                        doorOpenAttemptFailed();
                    }
                    else
                    {
                        // Any state other than closed or enemyTryingToOpen means the door has
                        // opened or is opening, so the enemy goes through.
                        if (targetDoor.state != Door.State.closed && targetDoor.state != Door.State.enemyTryingToOpen)
                        {
                            doorOpenAttemptSucceeded();
                        }
                    }
                    break;
                case DoorInteractionState.bangOnDoor:
                    if (doorBangCount > 0)
                    {
                        if (SoundEffects.playDoorBang(1)) doorBangCount--;
                    }
                    else
                    {
                        actionAfterSecondDoorBang();
                    }
                    break;
                case DoorInteractionState.decidingWhatToDo:
                    break;
            }
        }

        /// <summary>
        /// The first failure at a door either bangs again or re-plans by an alternate room route to
        /// the player. Later failures give up and idle for a second.
        /// </summary>
        private void doorOpenAttemptFailed()
        {
            if (attemptsAtOpeningDoor <= 0)
            {
                attemptsAtOpeningDoor++;
                switch (Game1.random.Next(1, 3))
                {
                    case 0:
                        returnToIdleStance(1000);
                        break;
                    case 1:
                        setupDoorBangAfterDoorOpenAttempt();
                        break;
                    case 2:
                        startNewAlternatePathFind(Game1.gameplay.camera.position, Game1.gameplay.camera.currentFloor);
                        break;
                }
            }
            else
            {
                returnToIdleStance(1000);
            }
        }

        /// <summary>
        /// Four equally likely outcomes: give up briefly, try the door again, re-plan by an
        /// alternate route, or go into hiding.
        /// </summary>
        private void actionAfterSecondDoorBang()
        {
            switch (Game1.random.Next(0, 4))
            {
                case 0:
                    returnToIdleStance(1000);
                    break;
                case 1:
                    doorInteractionState = DoorInteractionState.tryingToOpen;
                    tryingToOpenDoor = true;
                    setDoorOpenAttemptTimer();
                    break;
                case 2:
                    startNewAlternatePathFind(Game1.gameplay.camera.position, Game1.gameplay.camera.currentFloor);
                    break;
                case 3:
                    setUpHideAndPounce();
                    break;
            }
        }

        private void doorOpenAttemptSucceeded()
        {
            setUpNextPlannedAction(PlannedActionState.goThroughDoor);
        }

        /// <summary>
        /// Nothing runs immediately. The next frame's getNextPlannedAction case calls
        /// activateNextPlannedAction.
        /// </summary>
        private void setUpNextPlannedAction(PlannedActionState nextAction)
        {
            plannedAction = nextAction;
            movementState = MovementState.getNextPlannedAction;
        }

        /// <summary>
        /// Advances the room-by-room plan. enterNewRoom closes the door behind and drops the
        /// reached room. goToTarget paths to the goal cell once in the goal room. goToDoor finds
        /// the door toward the next room and paths to the cell inside it. interactWithDoor handles
        /// the door. goThroughDoor walks straight to the cell beyond it.
        /// </summary>
        private void activateNextPlannedAction()
        {
            switch (plannedAction)
            {
                case PlannedActionState.enterNewRoom:
                    targetDoor.changeState(Door.State.closing);
                    roomPathFinder.path.RemoveAt(roomPathFinder.path.Count() - 1); //remove the next room we are preparing to go to (we have already been there)
                    if (!(roomPathFinder.path.Count() > 0))
                    {
                        // With no rooms left, the plan finishes only if this is the goal room;
                        // otherwise the enemy idles and decides afresh.
                        if (roomIndex == goalRoomIndex)
                        {
                            plannedAction = PlannedActionState.goToTarget;
                        }
                        else
                        {
                            returnToIdleStance(2500);
                        }
                    }
                    else
                    {
                        plannedAction = PlannedActionState.goToDoor;
                    }
                    break;
                case PlannedActionState.goToTarget:
                    if (roomIndex == goalRoomIndex)
                    {
                        targetPathFindPosition = goalGridPosition;
                        setPathFindState();
                    }
                    else
                    {
                        plannedAction = PlannedActionState.goToDoor;
                    }
                    break;
                case PlannedActionState.goToDoor:
                    if (roomPathFinder.path.Count() > 0)
                    {
                        // Each side index i is checked in both door lists, doors and doors2, for
                        // an active door whose far room is the next room on the route.
                        for (int i = 0; i < Game1.gameplay.house.rooms[roomIndex].adjacentIndex.Length; i++)
                        {
                            if (Game1.gameplay.house.rooms[roomIndex].doors[i].active && Game1.gameplay.house.rooms[roomIndex].adjacentIndex[i] == roomPathFinder.path.Last())
                            {
                                targetDoor = Game1.gameplay.house.rooms[roomIndex].doors[i];
                                // Converts the door centre to its grid cell. The side adjustment
                                // below keeps the target inside the current room for left and up
                                // doors.
                                targetPathFindPosition.X = (int)(targetDoor.getCentre.X / 100.0f);
                                targetPathFindPosition.Y = (int)(targetDoor.getCentre.Z / 100.0f);
                                if (i == 1 /*left door*/)
                                {
                                    targetPathFindPosition.X--;
                                    if (targetPathFindPosition.X < 0) targetPathFindPosition.X = 0;  //Preventing enemy trying to go outside of the house boundaries
                                }
                                else if (i == 2 /*up door*/)
                                {
                                    targetPathFindPosition.Y--;
                                    if (targetPathFindPosition.Y < 0) targetPathFindPosition.Y = 0;  //Preventing enemy trying to go outside of the house boundaries 
                                }
                                setPathFindState();
                                plannedAction = PlannedActionState.interactWithDoor;
                                attemptsAtOpeningDoor = 0;
                                return;
                            }
                            if (Game1.gameplay.house.rooms[roomIndex].doors2[i].active && Game1.gameplay.house.rooms[roomIndex].adjacentIndex2[i] == roomPathFinder.path.Last())
                            {
                                targetDoor = Game1.gameplay.house.rooms[roomIndex].doors2[i];
                                targetPathFindPosition.X = (int)(targetDoor.getCentre.X / 100.0f);
                                targetPathFindPosition.Y = (int)(targetDoor.getCentre.Z / 100.0f);
                                if (i == 1 /*left door*/)
                                {
                                    targetPathFindPosition.X--;
                                    if (targetPathFindPosition.X < 0) targetPathFindPosition.X = 0;  //Preventing enemy trying to go outside of the house boundaries
                                }
                                else if (i == 2 /*up door*/)
                                {
                                    targetPathFindPosition.Y--;
                                    if (targetPathFindPosition.Y < 0) targetPathFindPosition.Y = 0;  //Preventing enemy trying to go outside of the house boundaries
                                }
                                setPathFindState();
                                plannedAction = PlannedActionState.interactWithDoor;
                                attemptsAtOpeningDoor = 0;
                                return;
                            }
                            returnToIdleStance(1000);
                        }
                    }
                    else
                    {
                        returnToIdleStance(1000);
                    }
                    break;
                case PlannedActionState.interactWithDoor:
                    setUpDoorInteraction();
                    break;
                case PlannedActionState.goThroughDoor:
                    direction = targetDoor.getCentre - position;
                    direction.Y = 0;
                    direction.Normalize();
                    targetRotation.Y = (float)Math.Atan2(direction.X, direction.Z);
                    if (Math.Abs(rotation.Y - targetRotation.Y) > Math.PI)
                    {
                        rotation.Y += rotation.Y < targetRotation.Y ? (float)(2 * Math.PI) : (float)(-2 * Math.PI);
                    }
                    // The target is the cell 100 units past the door centre along the new facing,
                    // i.e. just inside the next room. It is reached by movingDirectly, not by a
                    // grid path.
                    Vector3 nextPosition = targetDoor.getCentre + Vector3.Transform(new Vector3(0f, 0f, 100f), Matrix.CreateRotationY(targetRotation.Y));
                    targetPathFindPosition.X = (int)(nextPosition.X / 100.0f); //second door after target door is where we need to look towards
                    targetPathFindPosition.Y = (int)(nextPosition.Z / 100.0f);
                    targetPosition.X = (targetPathFindPosition.X * 100) + 50;
                    targetPosition.Z = (targetPathFindPosition.Y * 100) + 50;
                    changeAnimation(AnimationType.walk);
                    movementState = MovementState.movingDirectly;
                    plannedAction = PlannedActionState.enterNewRoom;
                    break;
            }
        }

        private void setPathFindState()
        {
            switch (pathFindType)
            {
                case PathFindType.instant:
                    movementState = MovementState.pathFindInstant;
                    break;
                case PathFindType.staggered:
                    movementState = MovementState.beginStaggeredPathFind;
                    break;
                case PathFindType.threaded:
                    movementState = MovementState.beginPathFindThreaded;
                    break;
            }
        }

        /// <summary>
        /// Computes the grid cell and the current room's inclusive cell bounds. Right−100 and
        /// Bottom−100 give the last column and row: X=300, Right=800 gives columns 3 to 7.
        /// </summary>
        private void setPathFindGridPosition()
        {
            pathFindPosition.X = (int)(position.X / 100.0f);
            pathFindPosition.Y = (int)(position.Z / 100.0f);
            roomX.X = Game1.gameplay.house.rooms[roomIndex].boundingRect.X / 100;
            roomX.Y = (Game1.gameplay.house.rooms[roomIndex].boundingRect.Right - 100) / 100;
            roomY.X = Game1.gameplay.house.rooms[roomIndex].boundingRect.Y / 100;
            roomY.Y = (Game1.gameplay.house.rooms[roomIndex].boundingRect.Bottom - 100) / 100;
        }

        /// <summary>
        /// Uses boundingRect as last recentred by updateHeight. After leaving the room rectangle or
        /// changing floor, it takes the first room on the current floor that contains the footprint
        /// centre. If none matches, roomIndex and the bounds stay as they were.
        /// </summary>
        private void updatePathFindGridPosition()
        {
            pathFindPosition.X = (int)(position.X / 100.0f);
            pathFindPosition.Y = (int)(position.Z / 100.0f);
            if (!Game1.gameplay.house.rooms[roomIndex].boundingRect.Contains(boundingRect.Center) || Game1.gameplay.house.rooms[roomIndex].floor != currentFloor)
            {
                for (int i = 0; i < Game1.gameplay.house.rooms.Count(); i++)
                {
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
        /// Converts the goal to a grid cell and finds the goal room: the first room on that floor
        /// containing the point. If none does, goalRoomIndex keeps its previous value. It then
        /// plans the room route.
        /// </summary>
        private void startNewPathFind(Vector3 goalPosition, int Floor)
        {
            goalRoomFloor = Floor;

            goalGridPosition.X = (int)(goalPosition.X / 100.0f);
            goalGridPosition.Y = (int)(goalPosition.Z / 100.0f);
            for (int i = 0; i < Game1.gameplay.house.rooms.Count(); i++)
            {
                if (Game1.gameplay.house.rooms[i].floor == goalRoomFloor && Game1.gameplay.house.rooms[i].boundingRect.Contains(new Point((int)goalPosition.X, (int)goalPosition.Z)))
                {
                    goalRoomIndex = i;
                    break;
                }
            }
            // A goal in the first-floor main hall targets the player's cell if the player is
            // there. Otherwise it targets the stairs, using the ground-floor stairs' X and the
            // left flight's Y.
            if (goalRoomIndex == Game1.gameplay.house.mainHall1FIndex)
            {
                if (Game1.gameplay.camera.roomIndex == goalRoomIndex) // if we are currently spotting the player (or the player is on the mainhall)
                {
                    goalGridPosition.X = (int)(Game1.gameplay.camera.position.X / 100.0f);
                    goalGridPosition.Y = (int)(Game1.gameplay.camera.position.Z / 100.0f);
                }
                //treat the main hall 1f as the only stairs to get to
                else //player ontop of position of this stair case however only MHGF will have the same stairs
                {
                    goalGridPosition.X = Game1.gameplay.house.mainHallGFStairs.Center.X / 100;
                    goalGridPosition.Y = Game1.gameplay.house.mainHall1FStairsLeft.Center.Y / 100;
                }
            }
            createRoomPath();
        }

        /// <summary>
        /// Same goal lookup without the main-hall adjustment. It asks the room pathfinder for its
        /// alternate route, which gives another way round after a door attempt fails.
        /// </summary>
        private void startNewAlternatePathFind(Vector3 goalPosition, int Floor)
        {
            goalRoomFloor = Floor;

            goalGridPosition.X = (int)(goalPosition.X / 100.0f);
            goalGridPosition.Y = (int)(goalPosition.Z / 100.0f);
            for (int i = 0; i < Game1.gameplay.house.rooms.Count(); i++)
            {
                if (Game1.gameplay.house.rooms[i].floor == goalRoomFloor && Game1.gameplay.house.rooms[i].boundingRect.Contains(new Point((int)goalPosition.X, (int)goalPosition.Z)))
                {
                    goalRoomIndex = i;
                    break;
                }
            }
            

            createAlternateRoomPath();
        }

        /// <summary>
        /// Only acts while a goal is stored. It restores that goal, looks up its room from the
        /// cell's top-left corner on goalRoomFloor, and routes again from the new floor.
        /// </summary>
        private void pathFindStoredGoal()
        {
            if (usingStoredGoal)
            {
                goalRoomIndex = storedGoalRoomIndex;
                goalGridPosition = storedGoalGridPosition;
                Point goalPosition = new Point(goalGridPosition.X * 100, goalGridPosition.Y * 100);
                for (int i = 0; i < Game1.gameplay.house.rooms.Count(); i++)
                {
                    if (Game1.gameplay.house.rooms[i].floor == goalRoomFloor && Game1.gameplay.house.rooms[i].boundingRect.Contains(goalPosition))
                    {
                        goalRoomIndex = i;
                        break;
                    }
                }
                createRoomPath();
                usingStoredGoal = false;
            }
        }

        /// <summary>
        /// On the same floor it routes straight to the goal room. Across floors it stores the real
        /// goal and routes to this floor's main hall, aiming one row past the ground-floor stairs'
        /// centre (+1 row on the ground floor, −1 on the first). updateHeight then detects the
        /// floor change on the stairs and resumes the stored goal.
        /// </summary>
        private void createRoomPath()
        {
            //Same level, no stairs
            if (currentFloor == goalRoomFloor)
            {
                usingStoredGoal = false;
                roomPathFinder.findPathInstant(roomIndex, goalRoomIndex, goalRoomFloor);
                checkRoomPathFound();
            }
            //different levels
            else
            {
                //Timmy on the ground floor
                if (currentFloor == 0)
                {
                    usingStoredGoal = true;
                    storedGoalRoomIndex = goalRoomIndex;
                    storedGoalGridPosition = goalGridPosition;
                    goalRoomIndex = Game1.gameplay.house.mainHallGFIndex;
                    goalGridPosition.X = Game1.gameplay.house.mainHallGFStairs.Center.X / 100;
                    goalGridPosition.Y = Game1.gameplay.house.mainHallGFStairs.Center.Y / 100 + 1;
                    roomPathFinder.findPathInstant(roomIndex, goalRoomIndex, currentFloor);
                    checkRoomPathFound();
                }
                //Timmy on the first floor
                else
                {
                    usingStoredGoal = true;
                    storedGoalRoomIndex = goalRoomIndex;
                    storedGoalGridPosition = goalGridPosition;
                    goalRoomIndex = Game1.gameplay.house.mainHall1FIndex;
                    goalGridPosition.X = Game1.gameplay.house.mainHallGFStairs.Center.X / 100;
                    goalGridPosition.Y = Game1.gameplay.house.mainHallGFStairs.Center.Y / 100 - 1;
                    roomPathFinder.findPathInstant(roomIndex, goalRoomIndex, currentFloor);
                    checkRoomPathFound();
                }
            }
        }

        private void createAlternateRoomPath()
        {
            //Same level, no stairs
            if (currentFloor == goalRoomFloor)
            {
                usingStoredGoal = false;
                roomPathFinder.findAlternatePathInstant(roomIndex, goalRoomIndex, goalRoomFloor);
                checkRoomPathFound();
            }
            //different levels
            else
            {
                //Timmy on the ground floor
                if (currentFloor == 0)
                {
                    usingStoredGoal = true;
                    storedGoalRoomIndex = goalRoomIndex;
                    storedGoalGridPosition = goalGridPosition;
                    goalRoomIndex = Game1.gameplay.house.mainHallGFIndex;
                    goalGridPosition.X = Game1.gameplay.house.mainHallGFStairs.Center.X / 100;
                    goalGridPosition.Y = Game1.gameplay.house.mainHallGFStairs.Center.Y / 100 + 1;
                    roomPathFinder.findAlternatePathInstant(roomIndex, goalRoomIndex, currentFloor);
                    checkRoomPathFound();
                }
                //Timmy on the first floor
                else
                {
                    usingStoredGoal = true;
                    storedGoalRoomIndex = goalRoomIndex;
                    storedGoalGridPosition = goalGridPosition;
                    goalRoomIndex = Game1.gameplay.house.mainHall1FIndex;
                    goalGridPosition.X = Game1.gameplay.house.mainHallGFStairs.Center.X / 100;
                    goalGridPosition.Y = Game1.gameplay.house.mainHallGFStairs.Center.Y / 100 - 1;
                    roomPathFinder.findAlternatePathInstant(roomIndex, goalRoomIndex, currentFloor);
                    checkRoomPathFound();
                }
            }
        }

        /// <summary>
        /// The route ends with the current room. More than one entry means there is somewhere to
        /// go, so the current room is dropped and the next door is sought. A single entry means the
        /// enemy is already in the goal room, or the route failed, which leads to idling.
        /// </summary>
        private void checkRoomPathFound()
        {
            if (roomPathFinder.path.Count > 1)
            {
                roomPathFinder.path.RemoveAt(roomPathFinder.path.Count() - 1); //remove the current room. as we know we are already here
                plannedAction = PlannedActionState.goToDoor;
                movementState = MovementState.getNextPlannedAction;
            }
            else
            {
                if (roomIndex == goalRoomIndex)
                {
                    plannedAction = PlannedActionState.goToTarget;
                    movementState = MovementState.getNextPlannedAction;
                }
                else
                {
                    returnToIdleStance(2500);
                }
            }
        }

        /// <summary>
        /// A free in-room target is used directly. Otherwise the first free in-room cell in a 3x3
        /// block around it is used (5x5 after a failure), scanned column by column. For the instant
        /// search the result is judged by checkWalkPathFound; the deferred search types return true
        /// after setup, or false with widerSearch set if no cell was found.
        /// </summary>
        private bool createWalkPath(Point targetGridPosition)
        {
            // Grid value 0 means a free cell on that floor.
            if (Game1.gameplay.house.startCollisionGrid[targetGridPosition.X, targetGridPosition.Y, currentFloor] == 0 && targetGridPosition.X >= roomX.X && targetGridPosition.X <= roomX.Y && targetGridPosition.Y >= roomY.X && targetGridPosition.Y <= roomY.Y)
            {
                switch (pathFindType)
                {
                    case PathFindType.instant:
                        pathFinder.findPathInstant(pathFindPosition, targetGridPosition, Game1.gameplay.house.startCollisionGrid, currentFloor, roomX, roomY);
                        break;
                    case PathFindType.staggered:
                        pathFinder.beginFindPathStaggered(pathFindPosition, targetGridPosition, Game1.gameplay.house.startCollisionGrid, Constants.pathFindPassesPerClick, Constants.pathFindMaxPasses, currentFloor, roomX, roomY);
                        return true;
                    case PathFindType.threaded:
                        pathFinder.setUpFindPathSeparateThread(pathFindPosition, targetGridPosition, Game1.gameplay.house.startCollisionGrid, currentFloor, roomX, roomY);
                        return true;
                }
            }
            else
            {
                int searchRange = widerSearch ? 2 : 1;

                bool foundPath = false;
                for (int i = targetGridPosition.X - searchRange; i <= targetGridPosition.X + searchRange; i++)
                {
                    for (int j = targetGridPosition.Y - searchRange; j <= targetGridPosition.Y + searchRange; j++)
                    {
                        if (i >= roomX.X && i <= roomX.Y && j >= roomY.X && j <= roomY.Y)
                        {
                            if (Game1.gameplay.house.startCollisionGrid[i, j, currentFloor] == 0)
                            {
                                switch (pathFindType)
                                {
                                    case PathFindType.instant:
                                        pathFinder.findPathInstant(pathFindPosition, new Point(i, j), Game1.gameplay.house.startCollisionGrid, currentFloor, roomX, roomY);
                                        foundPath = true;
                                        widerSearch = false;
                                        break;
                                    case PathFindType.staggered:
                                        pathFinder.beginFindPathStaggered(pathFindPosition, new Point(i, j), Game1.gameplay.house.startCollisionGrid, Constants.pathFindPassesPerClick, Constants.pathFindMaxPasses, currentFloor, roomX, roomY);
                                        widerSearch = false;
                                        return true;
                                    case PathFindType.threaded:
                                        pathFinder.setUpFindPathSeparateThread(pathFindPosition, new Point(i, j), Game1.gameplay.house.startCollisionGrid, currentFloor, roomX, roomY);
                                        widerSearch = false;
                                        return true;
                                }
                                // Stops the row scan once a cell is chosen. foundPath then stops
                                // the column scan.
                                break;
                            }
                        }
                    }
                    if (foundPath)
                    {
                        break;
                    }
                }
            }

            if (pathFindType == PathFindType.instant)
            {
                return checkWalkPathFound();
            }
            else
            {
                widerSearch = true;
                return false;
            }
        }

        /// <summary>
        /// The path includes the start cell at its end. More than one cell means a move, so the
        /// start is dropped and the enemy faces the next cell. A single cell means the enemy
        /// already stands on the target; that counts as success outside the goal room, where the
        /// target is a door cell.
        /// </summary>
        private bool checkWalkPathFound()
        {
            if (pathFinder.path.Count > 1)
            {
                pathFinder.path.RemoveAt(pathFinder.path.Count() - 1); //remove the position where the enemy is currently standing, as we know we are already here
                targetPosition.X = (pathFinder.path.Last().X * 100) + 50;
                targetPosition.Z = (pathFinder.path.Last().Y * 100) + 50;
                if (position != targetPosition)
                {
                    direction = targetPosition - position;
                    direction.Y = 0;
                    direction.Normalize();
                    targetRotation.Y = (float)Math.Atan2(direction.X, direction.Z);
                    if (Math.Abs(rotation.Y - targetRotation.Y) > Math.PI)
                    {
                        rotation.Y += rotation.Y < targetRotation.Y ? (float)(2 * Math.PI) : (float)(-2 * Math.PI);
                    }
                    widerSearch = false;
                    return true;
                }
            }
            else if (pathFinder.path.Count == 1)
            {
                if (roomIndex != goalRoomIndex)
                {
                    widerSearch = false;
                    return true;
                }
            }
            
            // Any failure widens the next createWalkPath search to 5x5.
            widerSearch = true;
            return false;
        }

        //For chasing
        private void instigateChase()
        {
            if (targetDistance < Constants.enemyReach)
            {
                setUpPlayerCaught();
            }
            else
            {
                spottedPlayer = true;
                chasingPlayer = true;
            }
        }

        /// <summary>
        /// Like updateMovement, but idling re-paths to the player immediately instead of waiting.
        /// Each cell reached also checks whether the plan still leads to the player.
        /// </summary>
        private void updateChasePlayer(GameTime gt)
        {
            switch (movementState)
            {
                case MovementState.idle:
                    if (roomIndex == Game1.gameplay.camera.roomIndex)
                    {
                        startNewPathFind(Game1.gameplay.camera.position, Game1.gameplay.camera.currentFloor);
                    }
                    else
                    {
                        startNewPathFind(Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].centre, Game1.gameplay.camera.currentFloor);
                    }
                    break;
                case MovementState.getNextPlannedAction:
                    activateNextPlannedAction();
                    break;
                case MovementState.pathFindInstant:
                    if (createWalkPath(targetPathFindPosition))
                    {
                        movementState = MovementState.movingAlongPath;
                        changeAnimation(AnimationType.walk);
                    }
                    else
                    {
                        returnToIdleStance(2500);
                    }
                    break;
                case MovementState.beginStaggeredPathFind:
                    if (createWalkPath(targetPathFindPosition))
                    {
                        movementState = MovementState.staggeredPathFind;
                    }
                    else
                    {
                        returnToIdleStance(2500);
                    }
                    break;
                case MovementState.staggeredPathFind:
                    if (pathFinder.updateFindPathStaggered())
                    {
                        if (checkWalkPathFound())
                        {
                            movementState = MovementState.movingAlongPath;
                            changeAnimation(AnimationType.walk);
                        }
                        else
                        {
                            returnToIdleStance(2500);
                        }
                    }
                    break;
                case MovementState.beginPathFindThreaded:
                    if (createWalkPath(targetPathFindPosition) && !pathFinder.busy)
                    {
                        Thread pathFindThread = new Thread(new ThreadStart(pathFinder.findPathSeparateThread));
                        pathFinder.busy = true;
                        pathFindThread.Start();
                        movementState = MovementState.pathFindThreaded;
                    }
                    else
                    {
                        returnToIdleStance(2500);
                    }
                    break;
                case MovementState.pathFindThreaded:
                    if (!pathFinder.busy)
                    {
                        if (checkWalkPathFound())
                        {
                            movementState = MovementState.movingAlongPath;
                            changeAnimation(AnimationType.walk);
                        }
                        else
                        {
                            returnToIdleStance(2500);
                        }
                    }
                    break;
                case MovementState.movingAlongPath:
                    rotation = Vector3.Lerp(rotation, targetRotation, 0.1f);
                    position += direction * currentWalkingSpeed * gt.ElapsedGameTime.Milliseconds;
                    updatePathFindGridPosition();

                    if (Vector2.Distance(new Vector2(position.X, position.Z), new Vector2(targetPosition.X, targetPosition.Z)) < 5f)
                    {
                        position.X = targetPosition.X;
                        position.Z = targetPosition.Z;
                        pathFinder.path.RemoveAt(pathFinder.path.Count() - 1); //remove the current position from the list, as we know we are already here

                        // In the player's room the walk continues only while its final cell (index
                        // 0) is the player's cell; otherwise it re-paths to the player's position.
                        if (roomIndex == Game1.gameplay.camera.roomIndex)
                        {
                            if (pathFinder.path.Count != 0 && pathFinder.path[0] == Game1.gameplay.camera.pathFindPosition)
                            {
                                if (!(pathFinder.path.Count > 0))
                                {
                                    movementState = MovementState.getNextPlannedAction;
                                }
                                else
                                {
                                    targetPosition.X = (pathFinder.path.Last().X * 100) + 50;
                                    targetPosition.Z = (pathFinder.path.Last().Y * 100) + 50;
                                    if (position != targetPosition)
                                    {
                                        direction = targetPosition - position;
                                        direction.Y = 0;
                                        direction.Normalize();
                                        targetRotation.Y = (float)Math.Atan2(direction.X, direction.Z);
                                        if (Math.Abs(rotation.Y - targetRotation.Y) > Math.PI)
                                        {
                                            rotation.Y += rotation.Y < targetRotation.Y ? (float)(2 * Math.PI) : (float)(-2 * Math.PI);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                startNewPathFind(Game1.gameplay.camera.position, Game1.gameplay.camera.currentFloor);
                            }
                        }
                        else if (roomPathFinder.path.Count == 0 || ((!usingStoredGoal && roomPathFinder.path[0] == Game1.gameplay.camera.roomIndex) || usingStoredGoal))
                        {
                            if (!(pathFinder.path.Count > 0))
                            {
                                movementState = MovementState.getNextPlannedAction;
                            }
                            else
                            {
                                targetPosition.X = (pathFinder.path.Last().X * 100) + 50;
                                targetPosition.Z = (pathFinder.path.Last().Y * 100) + 50;
                                if (position != targetPosition)
                                {
                                    direction = targetPosition - position;
                                    direction.Y = 0;
                                    direction.Normalize();
                                    targetRotation.Y = (float)Math.Atan2(direction.X, direction.Z);
                                    if (Math.Abs(rotation.Y - targetRotation.Y) > Math.PI)
                                    {
                                        rotation.Y += rotation.Y < targetRotation.Y ? (float)(2 * Math.PI) : (float)(-2 * Math.PI);
                                    }
                                }
                            }
                        }
                        else
                        {
                            startNewPathFind(Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].centre, Game1.gameplay.camera.currentFloor);
                        }
                    }
                    break;
                case MovementState.movingDirectly:
                    rotation = Vector3.Lerp(rotation, targetRotation, 0.1f);
                    position += direction * currentWalkingSpeed * gt.ElapsedGameTime.Milliseconds;
                    updatePathFindGridPosition();

                    if (Vector2.Distance(new Vector2(position.X, position.Z), new Vector2(targetPosition.X, targetPosition.Z)) < 5f)
                    {
                        position.X = targetPosition.X;
                        position.Z = targetPosition.Z;
                        movementState = MovementState.getNextPlannedAction;
                    }
                    break;
                case MovementState.doorInteraction:
                    updateDoorInteraction(gt);
                    break;
            }
        }

        /// <summary>
        /// Losing sight ends the chase. The current movement state carries on under updateMovement,
        /// so the enemy finishes its route before roaming again.
        /// </summary>
        private void updateChaseViewOfPlayer(GameTime gt)
        {
            if (canSeePlayer())
            {
                if (targetDistance < Constants.enemyReach && currentFloor == Game1.gameplay.camera.currentFloor)
                {
                    setUpPlayerCaught();
                }
            }
            else
            {
                chasingPlayer = false;
            }
        }

        /// <summary>
        /// Any noise within hearingDistance of the enemy sends it toward the player's room, not the
        /// noise itself. A route already going there is not restarted.
        /// </summary>
        public void noiseHeard(Vector3 location)
        {
            if (Vector3.Distance(position, location) <= hearingDistance)
            {
                int playerRoomIndex = Game1.gameplay.camera.roomIndex;
                if (playerRoomIndex != goalRoomIndex)
                {
                    startNewPathFind(Game1.gameplay.house.rooms[playerRoomIndex].centre, Game1.gameplay.house.rooms[playerRoomIndex].floor);
                }
            }
        }

        #endregion


        #region geometry and collisions

        /// <summary>
        /// Sets targetDistance and returns whether the player is visible within 1000 units. In the
        /// same room, or across the two main halls, the player must be in the view cone, with a
        /// clear line also needed when crouched. On the same floor in another room, the player must
        /// be in the cone with a clear line.
        /// </summary>
        private bool canSeePlayer()
        {
            targetDistance = (int)Vector3.Distance(position, Game1.gameplay.camera.position);
            if (targetDistance < viewDistance)
            {
                if (Game1.gameplay.camera.roomIndex == roomIndex || (Game1.gameplay.camera.roomIndex == Game1.gameplay.house.mainHallGFIndex && roomIndex == Game1.gameplay.house.mainHall1FIndex) || (Game1.gameplay.camera.roomIndex == Game1.gameplay.house.mainHall1FIndex && roomIndex == Game1.gameplay.house.mainHallGFIndex))
                {
                    if (inFOV(Game1.gameplay.camera.position))
                    {
                        //When the player is crouched, line of sight must be clear
                        if (Game1.gameplay.camera.crouched) 
                        {
                            return clearLineOfSight();
                        }
                        return true;
                    }
                }
                else if (Game1.gameplay.camera.currentFloor == currentFloor)
                {
                    if (inFOV(Game1.gameplay.camera.position))
                    {
                        return clearLineOfSight();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Takes the angle between the unit vector to the target and the facing (sin yaw, cos yaw)
        /// by Acos of their dot product. The target is inside the cone if that angle is at most 60
        /// degrees. It also leaves targetVect set for clearLineOfSight.
        /// </summary>
        private bool inFOV(Vector3 targetPosition)
        {
            targetVect = new Vector2(targetPosition.X, targetPosition.Z) - new Vector2(position.X, position.Z);
            targetVect.Normalize();

            Vector2 viewVector = new Vector2((float)Math.Sin(rotation.Y), (float)Math.Cos(rotation.Y));
            angleOfTarget = (float)Math.Acos(Vector2.Dot(targetVect, viewVector));

            if (angleOfTarget <= fieldOfView / 2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks from the enemy toward the player in steps of one collision block, sampling
        /// targetDistance / block size cells. A cell marked 1 on the enemy's floor blocks sight.
        /// </summary>
        private bool clearLineOfSight()
        {
            int numberOfIterations = (int)(targetDistance / Constants.collisionGridBlockSize);
            Vector2 position2D = new Vector2(position.X, position.Z);
            Point collisionCell = new Point((int)(position2D.X / Constants.collisionGridBlockSize), (int)(position2D.Y / Constants.collisionGridBlockSize));
            for (int i = 0; i < numberOfIterations; i++)
            {
                if (Game1.gameplay.house.mainCollisionGrid[collisionCell.X, collisionCell.Y, currentFloor] == 1) return false;
                position2D += targetVect * Constants.collisionGridBlockSize;
                collisionCell.X = (int)(position2D.X / Constants.collisionGridBlockSize);
                collisionCell.Y = (int)(position2D.Y / Constants.collisionGridBlockSize);
            }
            return true;
        }
        #endregion


        #region draw and related methods

        /// <summary>
        /// The model and eyes are drawn only in regularBehaviour, playerCaught and cameraToEnemy,
        /// and only when shouldDraw is set. The eyes are skipped in the shadow-map pass.
        /// </summary>
        public void draw(string technique)
        {
            if (shouldDraw)
            {
                switch (state)
                {
                    case State.regularBehaviour:
                        Game1.graphics.GraphicsDevice.DepthStencilState = Game1.dss; //This is set so that the enemy will draw through the TPC between the floors
                        model.Draw(Game1.graphics.GraphicsDevice, Game1.gameplay.camera, Matrix.CreateScale(3f) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateTranslation(position), tex, technique);

                        if (technique != "ShadowMap")
                        {
                            drawEyes();
                        }
                        break;
                    case State.playerCaught:
                        Game1.graphics.GraphicsDevice.DepthStencilState = Game1.dss; //This is set so that the enemy will draw through the TPC between the floors
                        model.Draw(Game1.graphics.GraphicsDevice, Game1.gameplay.camera, Matrix.CreateScale(3f) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateTranslation(position), tex, technique);

                        if (technique != "ShadowMap")
                        {
                            drawEyes();
                        }
                        break;
                    case State.hideAndPounce:
                        break;
                    case State.stasis:
                        break;
                    case State.cameraToEnemy:
                        Game1.graphics.GraphicsDevice.DepthStencilState = Game1.dss; //This is set so that the enemy will draw through the TPC between the floors
                        model.Draw(Game1.graphics.GraphicsDevice, Game1.gameplay.camera, Matrix.CreateScale(3f) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateTranslation(position), tex, technique);

                        if (technique != "ShadowMap")
                        {
                            drawEyes();
                        }
                        break;
                }

            }
            
        }

        /// <summary>
        /// Four red triangles in eye-bone space, two per eye, mirrored across X at ±2.25.
        /// </summary>
        private void setUpEyes()
        {
            eyes[0] = new VertexPositionColor(new Vector3(2.25f, 0.25f, -2.5f), eyeColor);
            eyes[1] = new VertexPositionColor(new Vector3(2.25f, 0.25f, 1.5f), eyeColor);
            eyes[2] = new VertexPositionColor(new Vector3(0f, -0.5f, -2.5f), eyeColor);
            eyes[3] = new VertexPositionColor(new Vector3(0f, -0.5f, -2.5f), eyeColor);
            eyes[4] = new VertexPositionColor(new Vector3(2.25f, 0.25f, 1.5f), eyeColor);
            eyes[5] = new VertexPositionColor(new Vector3(0f, -0.5f, 1.5f), eyeColor);
            eyes[6] = new VertexPositionColor(new Vector3(0f, -0.5f, -2.5f), eyeColor);
            eyes[7] = new VertexPositionColor(new Vector3(0f, -0.5f, 1.5f), eyeColor);
            eyes[8] = new VertexPositionColor(new Vector3(-2.25f, 0.25f, -2.5f), eyeColor);
            eyes[9] = new VertexPositionColor(new Vector3(-2.25f, 0.25f, -2.5f), eyeColor);
            eyes[10] = new VertexPositionColor(new Vector3(0f, -0.5f, 1.5f), eyeColor);
            eyes[11] = new VertexPositionColor(new Vector3(-2.25f, 0.25f, 1.5f), eyeColor);
        }

        /// <summary>
        /// Looks up the eye bone on each call and places the triangles with the same scale, yaw and
        /// position as the model draw, so they follow the head.
        /// </summary>
        public void drawEyes()
        {
            effect.VertexColorEnabled = true;

            effect.View = Game1.gameplay.camera.view;
            effect.Projection = Game1.gameplay.camera.projection;

            //Refresh eye bone pos
            eyeBone = animationPlayer.Model.FindBone("Mesh_eyes");

            eyeBone.AbsoluteTransform.Decompose(out eyeScale, out eyeQuat, out eyePosition);// Reload exact matrix position

            if (eyeQuat.W != 1) // only when animation quaternion is initialised will the quat.W in the absolute transform matrix not be equal to 1.00000 (flickering if > 0.7f)
            {
                // values are being updated at this point
                oldEyeScale = eyeScale;
                oldEyeQuat = eyeQuat;
                eyeMatrix = eyeBone.AbsoluteTransform; // this adapts eyeMatrix so that the eyes stay are properly attached to the skeleton
                // with the axis rotation (Game2 vs Game 1), rotation in the x axis has gone, the eye cones are controlled entirely with the Y axis
                effect.World = Matrix.CreateRotationY(0.78f) * eyeMatrix * Matrix.CreateScale(3f) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateTranslation(position);
            }
            else
            {
                // Up until the point the quaternion initialises, the eye cone needs to be drawn using older values in the absoluteTransformation Matrix
                // we use decomposed versions of the absoluteTransformationMatrix from the previous scene (same values throughout animation) 
                // we then use the quat from the previous scene
                eyeMatrix = Matrix.CreateScale(oldEyeScale) * Matrix.CreateFromQuaternion(oldEyeQuat) * Matrix.CreateTranslation(eyePosition);
                effect.World = Matrix.CreateRotationY(0.78f) * eyeMatrix * Matrix.CreateScale(3f) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateTranslation(position);
            }

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                Game1.graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, eyes, 0, 4);
            }
        }

        #endregion



        #region playing scare SFX and timing functions

        /// <summary>
        /// Fifteen seconds, in milliseconds.
        /// </summary>
        private void resetEnemySeenScareTimer()
        {
            enemySeenScareTimer = 15000;
        }

        /// <summary>
        /// Plays the white flash and the seen sting at most once per 15 s cooldown.
        /// </summary>
        public void playEnemySeenScare()
        {
            if (enemySeenScareTimer <= 0)
            {
                Game1.whiteFader.setUp(false, 0, 10);
                SoundEffects.playEnemySeen();
                resetEnemySeenScareTimer();
            }
        }

        private void resetScareTimer()
        {
            scareTimer = 15000;
        }

        /// <summary>
        /// Both cooldowns are decremented only from updateRegularBehaviour, so they pause while the
        /// enemy is hidden, in stasis or in a scene.
        /// </summary>
        private void updateScareTimers(GameTime gt)
        {
            if (scareTimer > 0)
            {
                scareTimer -= gt.ElapsedGameTime.Milliseconds;
            }

            if (enemySeenScareTimer > 0)
            {
                enemySeenScareTimer -= gt.ElapsedGameTime.Milliseconds;
            }
        }
        #endregion


        #region camera to enemy

        /// <summary>
        /// shouldDraw is set after update has cleared it, which keeps the enemy visible throughout
        /// the scene.
        /// </summary>
        private void updateCameraToEnemy(GameTime gt)
        {
            shouldDraw = true;
            updateHeight(gt);
            updateSound();

            if (model.Update(gt))
            {
                changeAnimation(nextAnimation);
            }
        }

        /// <summary>
        /// If the enemy is not visible in regular behaviour, it is first moved by setChasePosition.
        /// It then plays idle with the standing breath for the scene.
        /// </summary>
        public void setUpCameraToEnemy()
        {
            // put enemy in front of player
            if (!shouldDraw || state != State.regularBehaviour)
            {
                setChasePosition();
            }

            state = State.cameraToEnemy;
            changeAnimation(AnimationType.idle);
            SoundEffects.playEnemyBreath(0);
        }

        /// <summary>
        /// Turns the enemy to face the door leading to entryRoomIndex, checking both door lists at
        /// each side index. If no door matches, it faces the previous targetDoor. A negative index
        /// leaves the facing unchanged.
        /// </summary>
        public void setUpCameraToEnemyRotationY(int entryRoomIndex)
        {
            if (entryRoomIndex >= 0)
            {
                for (int i = 0; i < Game1.gameplay.house.rooms[roomIndex].adjacentIndex.Length; i++)
                {
                    if (Game1.gameplay.house.rooms[roomIndex].adjacentIndex[i] == entryRoomIndex)
                    {
                        targetDoor = Game1.gameplay.house.rooms[roomIndex].doors[i];
                        break;
                    }
                    else if (Game1.gameplay.house.rooms[roomIndex].adjacentIndex2[i] == entryRoomIndex)
                    {
                        targetDoor = Game1.gameplay.house.rooms[roomIndex].doors2[i];
                        break;
                    }
                }

                targetVect = new Vector2(targetDoor.getCentre.X, targetDoor.getCentre.Z) - new Vector2(position.X, position.Z);
                targetVect.Normalize();

                rotation.Y = (float)Math.Atan2(targetVect.X, targetVect.Y);
            }
        }

        /// <summary>
        /// Ends the scene already chasing, with a route to the player's room.
        /// </summary>
        public void endCameraToEnemy()
        {
            state = State.regularBehaviour;
            chasingPlayer = true;
            startNewPathFind(Game1.gameplay.house.rooms[Game1.gameplay.camera.roomIndex].centre, Game1.gameplay.camera.currentFloor);
        }

        public void startRoar()
        {
            changeAnimation(AnimationType.prepareForAnger);
        }
        #endregion

        public AnimationType getCurrentAnimation
        {
            get { return currentAnimation; }
        }

        public void setRoomIndices()
        {
            // Only the length matters: Game1.shuffleArray fills it with the room numbers 0..n-1
            // before shuffling them in setChasePosition.
            roomIndices = new int[Game1.gameplay.house.rooms.Count];
        }

        /// <summary>
        /// Tries rooms in shuffled order and takes the first on the other floor that is neither a
        /// main hall nor next to one through its four main-list sides. The enemy is placed idle at
        /// that room's centre.
        /// </summary>
        private void setChasePosition()
        {
            Game1.shuffleArray(ref roomIndices);
            chasingPlayer = false;
            for (int i = 0; i < roomIndices.Length; i++)
            {
                roomIndex = roomIndices[i];
                if (Game1.gameplay.house.rooms[roomIndex].floor != Game1.gameplay.camera.currentFloor && roomIndex != Game1.gameplay.house.mainHallGFIndex && roomIndex != Game1.gameplay.house.mainHall1FIndex &&
                    Game1.gameplay.house.rooms[roomIndex].adjacentIndex[0] != Game1.gameplay.house.mainHallGFIndex && Game1.gameplay.house.rooms[roomIndex].adjacentIndex[0] != Game1.gameplay.house.mainHall1FIndex &&
                    Game1.gameplay.house.rooms[roomIndex].adjacentIndex[1] != Game1.gameplay.house.mainHallGFIndex && Game1.gameplay.house.rooms[roomIndex].adjacentIndex[1] != Game1.gameplay.house.mainHall1FIndex &&
                    Game1.gameplay.house.rooms[roomIndex].adjacentIndex[2] != Game1.gameplay.house.mainHallGFIndex && Game1.gameplay.house.rooms[roomIndex].adjacentIndex[2] != Game1.gameplay.house.mainHall1FIndex &&
                    Game1.gameplay.house.rooms[roomIndex].adjacentIndex[3] != Game1.gameplay.house.mainHallGFIndex && Game1.gameplay.house.rooms[roomIndex].adjacentIndex[3] != Game1.gameplay.house.mainHall1FIndex)
                {
                    currentFloor = Game1.gameplay.house.rooms[roomIndex].floor;

                    position = new Vector3(Game1.gameplay.house.rooms[roomIndex].centre.X, Game1.gameplay.house.rooms[roomIndex].floor * 300f, Game1.gameplay.house.rooms[roomIndex].centre.Z);
                    boundingRect = new Rectangle((int)position.X, (int)position.Z, 50, 50);
                    setPathFindGridPosition();
                    world = Matrix.CreateScale(4f) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateTranslation(position);
                    changeAnimation(AnimationType.idle);
                    SoundEffects.enemyBreathVol(MathHelper.Clamp((1000 - Vector3.Distance(position, Game1.gameplay.camera.position)) / 1000, 0f, 1f));

                    return;
                }
            }
        }
    }
}
