/*
 * Drives the real game through scripted pad input to check each job of a round: waking and the
 * first goal, moving about, doors, the first key, the fifth key's flight to the enemy, and a card
 * found while searching. Each test runs inside Child.Run and builds a script of yielded steps
 * (ToRound, Frames, Tap, Hold, Until) that GameScript.Run plays frame by frame, reading results
 * into locals that are asserted afterwards. The helpers share Game1.gameplay: Stasis freezes the
 * enemy with a huge timer, Clock reads elapsed game time back from that timer, Place teleports the
 * camera and Field reads private fields by reflection. Stasis only holds once the round exists, so
 * ToPlay calls it after ToRound, and the tests call it again wherever the game itself changes the
 * enemy's state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static ScaryHouse.Tests.GameScript;

namespace ScaryHouse.Tests
{
    // The round's jobs (and the stage-5 cinematic), each through the real Game1 and
    // the pad. Where the enemy is not the job, it is put in its own stasis state with a long timer,
    // so it neither moves nor comes back during the test.
    public class RoundJobTests
    {
        /// <summary>
        /// Read anew on every access, so after a second round begins it names that round's
        /// gameplay, not the first.
        /// </summary>
        static Gameplay G => Game1.gameplay;

        /// <summary>
        /// A Type as owner reads one of its static fields (null target); any other owner reads an
        /// instance field of its runtime type. Only non-public fields are searched, and a missing
        /// name makes GetField return null, so the call throws.
        /// </summary>
        static T Field<T>(object owner, string name) => (T)(owner as Type ?? owner.GetType()).GetField(name,
            BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(owner as Type == null ? owner : null);

        /// <summary>
        /// Clock depends on this: it is only meaningful after Stasis, and it restarts from zero
        /// whenever Stasis is called again.
        /// </summary>
        static void Stasis()
        {
            G.enemy.state = Enemy.State.stasis;
            // 1e6 ms is 1000 s of game time, far longer than any script here runs.
            typeof(Enemy).GetField("timer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(G.enemy, 1e6f);
        }

        // Game time (ms) the round has run since Stasis(): the stasis timer counts it down.
        static float Clock() => 1e6f - Field<float>(G.enemy, "timer");

        // Puts the player (standing, on `floor`) at `at`, facing `target`.
        static void Place(Vector3 at, Vector3 target, int floor = 0)
        {
            // Any camera works here; the game's own positioning is bypassed entirely.
            Camera c = G.camera;
            // The floor is set together with the height so the camera's floor and its Y agree; for
            // example, floor 1 gives Y = 450.
            c.currentFloor = floor;
            c.position = c.targetPosition = new Vector3(at.X, floor * 300 + 150, at.Z);
            // Yaw is atan2(dx, -dz): a target straight along -Z gives 0, one along +X gives π/2.
            // Setting current and target rotation, and the torch's, together leaves nothing to
            // turn toward afterwards.
            c.rotation = c.targetRotation = c.torchRotation =
                new Vector3(0, (float)Math.Atan2(target.X - at.X, -(target.Z - at.Z)), 0);
        }

        /// <summary>
        /// Toward needs from and to to differ in X or Z; otherwise the normalized direction is not
        /// a number.
        /// </summary>
        static Vector3 Flat(Vector3 v) => new Vector3(v.X, 0, v.Z);

        // A point `distance` from `from`, toward `to`, on the ground.
        static Vector3 Toward(Vector3 from, Vector3 to, float distance) => Flat(from) + Vector3.Normalize(Flat(to) - Flat(from)) * distance;

        /// <summary>
        /// After the hold, the stick is centred and two more frames pass before the script goes on.
        /// </summary>
        static IEnumerable<object> Stick(int axis, short value, int frames)
        {
            VirtualPad.Axis(axis, value);
            yield return Frames(frames);
            VirtualPad.Axis(axis, 0);
            yield return Frames(2);
        }

        /// <summary>
        /// Stasis must follow ToRound: before the round starts, G.enemy is not the enemy of the
        /// round being played.
        /// </summary>
        static IEnumerable<object> ToPlay()
        {
            yield return ToRound();
            Stasis();
        }

        [Fact]
        public void NewRoundWakesInTheMainHallThenHelpThenTheFirstGoal() => Child.Run(() => {
            // The round states seen, in order, with repeats collapsed; the test expects exactly
            // intro, controls, goalMessage.
            var states = new List<string>();
            byte helpShown = 0, goalShown = 0;
            Vector3 wokeAt = Vector3.Zero;
            IEnumerable<object> Script()
            {
                yield return ToMainMenu();
                yield return Tap(Buttons.A);
                yield return Until("the first goal shown", () => {
                    if (Game1.gameState != Game1.GameState.gameplay) return false;
                    // Appends only when the state changes, so a state lasting many frames is
                    // listed once.
                    if (states.Count == 0 || states[^1] != RoundState) states.Add(RoundState);
                    if (RoundState == "intro") wokeAt = G.camera.position;
                    // The help and goal texts fade, so the peak alpha over all frames is kept; 255
                    // means fully shown at some point.
                    if (RoundState == "controls") helpShown = Math.Max(helpShown, Field<Color>(G, "controlsColor").A);
                    if (RoundState == "goalMessage") goalShown = Math.Max(goalShown, Field<Color>(G, "currentGoalColor").A);
                    return goalShown == 255;
                });
            }
            GameScript.Run(Script());

            House house = G.house;
            Room hall = house.rooms[house.mainHallGFIndex];
            Assert.True(house.rooms.Count > 10);
            Assert.Equal(new[] { "intro", "controls", "goalMessage" }, states);
            // Woke lying on the floor of the ground-floor main hall, then stood up there.
            Assert.True(wokeAt.Y < 30 && hall.boundingRect.Contains((int)wokeAt.X, (int)wokeAt.Z));
            Assert.Equal(house.mainHallGFIndex, G.camera.roomIndex);
            Assert.Equal("fullPlayerControl", Private(G.camera, "state"));
            Assert.InRange(G.camera.position.Y, 140, 160);
            Assert.Equal(255, helpShown);
            Assert.Equal(new[] { "SEARCH THE MAIN HALL", "FOR THE FIRST KEY" }, Field<string[]>(G, "currentGoalString"));
            // The first key is in that hall.
            Assert.Contains(G.keys.keys, k => hall.boundingRect.Contains((int)k.position.X, (int)k.position.Z) && k.position.Y < 300);
        });

        [Fact]
        public void ExploreMovesLooksRunsCrouchesClimbsAndSwitchesTheTorch() => Child.Run(() => {
            // root is handed to GameScript.Run at the end, so the settings file is written under
            // it.
            string root = Directory.CreateTempSubdirectory("scaryhouse").FullName;
            // Control settings as set on the title: invert Y, X sensitivity 5, Y sensitivity 3.
            File.WriteAllBytes(Path.Combine(Directory.CreateDirectory(Path.Combine(root, "Game of Horror")).FullName, "controlSettings.sav"), new byte[] { 1, 5, 3 });
            Camera c = null;
            float walked = 0, ran = 0, staminaBefore = 0, staminaAfterRun = 0, crouchedY = 0, wallX = 0;
            bool torchOff = false, recovering = false;
            Vector3 look = Vector3.Zero, stairs = Vector3.Zero; int stairsFloor = -1;
            IEnumerable<object> Script()
            {
                yield return ToPlay();
                c = G.camera;
                // The hall's longest clear stretch along X (player box 50 wide, 25-unit cells).
                Rectangle hall = G.house.rooms[G.house.mainHallGFIndex].boundingRect;
                // Cells are 25 units square; i runs along X and j along Z, and only layer 0 is
                // read.
                byte[,,] grid = G.house.mainCollisionGrid;
                (int z, int from, int to) best = (0, 0, 0);
                // Rows z step by 25, keeping 50 clear of the hall's top and bottom. Along each
                // row, a cell blocks if any grid cell overlapping the 50-wide band z-25..z+25 is
                // set. A stretch is measured only when it ends at a blocking cell, and scanning
                // two cells past the right edge reaches the wall beyond.
                for (int z = hall.Top + 50; z < hall.Bottom - 50; z += 25)
                    for (int i = hall.Left / 25, run = i; i < hall.Right / 25 + 2; i++)
                        if (Enumerable.Range(0, grid.GetLength(1)).Any(j => j * 25 < z + 25 && j * 25 + 25 > z - 25 && grid[i, j, 0] > 0)) {
                            // For example, with run = 10 and a block at i = 18, eight clear cells
                            // give best = (z, 10, 18); run restarts just after the block.
                            if (i - run > best.to - best.from) best = (z, run, i);
                            run = i + 1;
                        }
                // 30 in from the first clear cell: half the 50-wide box plus 5.
                Vector3 start = new Vector3(best.from * 25 + 30, 0, best.z);
                Place(start, start + Vector3.UnitX);
                // Axis 1 at short.MinValue drives forward, the way Place faced the player (+X).
                VirtualPad.Axis(1, short.MinValue);
                yield return Until("walking", () => c.movementState == Camera.MovementState.walk);
                float x0 = c.position.X, t0 = Clock();
                yield return Until("500 ms walked", () => Clock() - t0 > 500);
                // Speed in units per ms: distance along X over at least 500 ms of game time.
                walked = (c.position.X - x0) / (Clock() - t0);
                VirtualPad.Press(Buttons.RightTrigger, true);
                yield return Until("running", () => c.movementState == Camera.MovementState.run);
                x0 = c.position.X; t0 = Clock(); staminaBefore = c.stamina;
                yield return Until("500 ms ran", () => Clock() - t0 > 500);
                ran = (c.position.X - x0) / (Clock() - t0);
                staminaAfterRun = c.stamina;
                VirtualPad.Press(Buttons.RightTrigger, false);
                // Walking on into the wall.
                float last = 0; int still = 0; t0 = Clock();
                // Stopped means X changed by less than 1 for more than 10 frames in a row; after
                // 8000 ms the wait ends anyway, so the test cannot hang.
                yield return Until("stopped", () => {
                    still = Math.Abs(c.position.X - last) < 1 ? still + 1 : 0; last = c.position.X;
                    return still > 10 || Clock() - t0 > 8000; });
                VirtualPad.Axis(1, 0);
                // best.to is the first blocking cell, so the wall's face is at to * 25. A box 25
                // wide on each side stops with its centre at to * 25 - 25, so wallX is how far
                // from that point it came to rest.
                wallX = c.position.X - (best.to * 25 - 25);
                VirtualPad.Press(Buttons.RightTrigger, true);
                // Out of stamina: running gives way to walking until it recovers.
                c.stamina = 10;
                VirtualPad.Axis(1, short.MaxValue);
                yield return Frames(30);
                recovering = c.movementState == Camera.MovementState.walk && Private(c, "recovering") == "True";
                VirtualPad.Axis(1, 0);
                VirtualPad.Press(Buttons.RightTrigger, false);
                // A crouches, 40 frames let the height settle, and a second A stands back up.
                yield return Tap(Buttons.A);
                yield return Frames(40);
                crouchedY = c.position.Y;
                yield return Tap(Buttons.A);
                // Y switches the torch off; the second Y switches it back on, which the assert on
                // c.torchOn checks.
                yield return Tap(Buttons.Y);
                torchOff = !c.torchOn && c.torchPower == 0;
                yield return Tap(Buttons.Y);
                // Look: right stick right and up together; sensitivities 5 and 3, Y inverted.
                Vector3 r0 = c.targetRotation;
                // (Both axes move in the same frame, so their ratio holds whatever the frame count.)
                VirtualPad.Axis(2, short.MaxValue);
                // Axis 2 is pushed right and axis 3 up; with Y inverted, this should raise the
                // pitch, so look.X > 0.
                VirtualPad.Axis(3, short.MinValue);
                yield return Frames(2);
                VirtualPad.Axis(2, 0);
                VirtualPad.Axis(3, 0);
                // The rotation is read 15 frames after release, so it includes everything the two
                // frames of input caused.
                yield return Frames(15);
                look = c.targetRotation - r0;
                // The stairs: from the foot of the flight, walk up (+Z).
                Rectangle s = G.house.mainHallGFStairs;
                // Start 75 units before the flight's top edge, centred on it, facing toward its
                // bottom edge.
                Place(new Vector3(s.Center.X, 0, s.Top - 75), new Vector3(s.Center.X, 0, s.Bottom));
                // 240 frames of forward input; reaching floor 1 with Y above 300 shows the climb
                // was completed.
                yield return Stick(1, short.MinValue, 240);
                stairs = c.position;
                stairsFloor = c.currentFloor;
            }
            GameScript.Run(Script(), root);

            // Units per ms: walking 0.1667, running four times that.
            Assert.InRange(walked, 0.1667f * 0.85f, 0.1667f * 1.05f);
            // Running should be about four times walking speed; the 3.4 to 4.6 range allows for
            // frame timing.
            Assert.InRange(ran / walked, 3.4f, 4.6f);
            // The resting point must lie within 2 units short of or 1 unit past to * 25 - 25.
            Assert.InRange(wallX, -2, 1);
            Assert.True(staminaAfterRun < staminaBefore, $"stamina {staminaBefore} -> {staminaAfterRun}");
            Assert.True(recovering, "recovering");
            Assert.InRange(crouchedY, 70, 90);
            Assert.True(torchOff, "torch off");
            Assert.True(c.torchOn, "torch on");
            Assert.True(look.X > 0, "inverted Y: up looks down");
            // The yaw-to-pitch ratio should equal the two sensitivities, 5 / 3, within 0.1.
            Assert.InRange(look.Y / look.X, 5 / 3f - 0.1f, 5 / 3f + 0.1f);
            Assert.Equal(1, stairsFloor);
            Assert.True(stairs.Y > 300, "climbed to " + stairs);
        });

        // An unlocked door of a ground-floor room other than the main hall: (room, door).
        static (Room room, Door door, Vector3 centre) SomeDoor()
        {
            // The search order is the order of the rooms list, so for one house the same door
            // always comes back. Only first doors are tried, and only ones leading to a room.
            foreach (Room r in G.house.rooms.Where(r => r.floor == 0 && r.type != Room.Type.mainHallGF))
                for (int w = 0; w < 4; w++)
                    if (r.door1Present[w] && !r.doors[w].locked && r.adjacentIndex[w] >= 0)
                        return (r, r.doors[w], r.doorCentre[w]);
            // Thrown if no ground-floor room outside the main hall has an unlocked first door
            // leading somewhere.
            throw new InvalidOperationException("no door");
        }

        [Fact]
        public void DoorsOpenSlamCloseRattleWhenLockedAndHoldAgainstTheEnemy() => Child.Run(() => {
            var seen = new List<Door.State>();
            bool rattled = false, lockedStayedShut = false; Door door = null; float held = 0;
            int frames = 0;
            IEnumerable<object> Script()
            {
                yield return ToPlay();
                var (room, d, centre) = SomeDoor();
                door = d;
                // Hold X in front of the closed door: it creaks open; X again slams it open.
                Place(Toward(d.getCentre, room.centre, 90), d.getPosition);
                VirtualPad.Press(Buttons.X, true);
                yield return Until("the door creaks open", () => d.state == Door.State.openSlow);
                VirtualPad.Press(Buttons.X, false);
                // Each state is recorded once reached, so the list shows the creak, the slam and
                // the close in that order.
                seen.Add(d.state);
                yield return Frames(10);
                yield return Tap(Buttons.X);
                yield return Until("slammed open", () => d.state == Door.State.open);
                seen.Add(d.state);
                // X at the open door closes it.
                Room behind = G.house.rooms.First(r => r.floor == 0 && r.boundingRect.Contains((int)d.getPosition.X, (int)d.getPosition.Z));
                Place(Toward(d.getPosition, behind.centre, 90), d.getPosition);
                yield return Tap(Buttons.X);
                yield return Until("closed", () => d.state == Door.State.closed);
                seen.Add(d.state);

                // A locked main-hall door without its key only rattles.
                Room hall = G.house.rooms[G.house.mainHallGFIndex];
                // Wall 1 of the main hall holds a wing door, which is locked when the round
                // begins.
                Door locked = hall.doors[1];
                Place(Toward(locked.getCentre, hall.centre, 90), locked.getPosition);
                // First instance in the private static SoundEffects.doorAttempt array; the rattle
                // counts if it plays on any of the 80 frames.
                var rattle = Field<Microsoft.Xna.Framework.Audio.SoundEffectInstance[]>(typeof(SoundEffects), "doorAttempt")[0];
                VirtualPad.Press(Buttons.X, true);
                yield return Until("X held 80 frames", () => {
                    rattled |= rattle.State == Microsoft.Xna.Framework.Audio.SoundState.Playing;
                    return ++frames > 80; });
                VirtualPad.Press(Buttons.X, false);
                // The door must still be closed and still locked after 80 frames of X.
                lockedStayedShut = locked.state == Door.State.closed && locked.locked;

                // The enemy works the first door's handle for 1 s; B presses hold it shut longer.
                Place(Toward(d.getCentre, room.centre, 90), d.getCentre);
                G.enemy.targetDoor = d;
                G.enemy.tryingToOpenDoor = true;
                // t0 is read before the attempt is set up, so held covers the whole attempt.
                float t0 = Clock();
                d.setUpEnemyOpenAttempt(5000);
                // Its B prompt shows (in range) from the door's next update on.
                yield return Frames(2);
                // Eight taps of B, each meant to add to the attempt's time.
                for (int i = 0; i < 8; i++) yield return Tap(Buttons.B);
                yield return Until("the enemy gets through", () => d.state != Door.State.enemyTryingToOpen);
                held = Clock() - t0;
            }
            GameScript.Run(Script());

            Assert.Equal(new[] { Door.State.openSlow, Door.State.open, Door.State.closed }, seen);
            Assert.True(rattled);
            Assert.True(lockedStayedShut);
            // The enemy's 5 s, and 100 ms more for each press of B (8, some may fall in one frame
            // of a slow machine).
            Assert.InRange(held, 5100, 6000);
            // Once the enemy gets through, the door is left open.
            Assert.True(door.isOpen());
        });

        [Fact]
        public void SearchingTheHallFindsTheFirstKeyWhichOpensItsDoorsAndSetsTheGoal() => Child.Run(() => {
            Key key = null; Door door = null;
            bool lockedBefore = false, openedBefore = false; string[] goal = null; string stateAfter = null;
            IEnumerable<object> Script()
            {
                yield return ToPlay();
                Room hall = G.house.rooms[G.house.mainHallGFIndex];
                // The hall's piece that holds a key; key is the key inside it.
                RoomDecorModel piece = hall.roomDecorModel.First(d => d.holdsKey);
                key = piece.keyHeld;
                // The key's doors are on one of the two main halls.
                Room doorHall = G.house.rooms.First(r => (r.type == Room.Type.mainHallGF || r.type == Room.Type.mainHall1F)
                    && r.doors.Concat(r.doors2).Any(d => d.locked && Field<int>(d, "index") == key.lockIndex));
                // The door is matched by its private index equalling key.lockIndex, and it must be
                // locked.
                door = doorHall.doors.Concat(doorHall.doors2).First(d => d.locked && Field<int>(d, "index") == key.lockIndex);
                lockedBefore = door.locked;
                IEnumerable<object> OpenDoor()
                {
                    Place(Toward(door.getCentre, doorHall.centre, 90), door.getPosition, doorHall.floor);
                    // X is held 80 frames; before the key is taken, this must leave the door
                    // closed.
                    yield return Hold(Buttons.X, 80);
                }
                yield return OpenDoor();
                openedBefore = door.state != Door.State.closed;

                Place(Toward(piece.boundingSphere.Center, hall.centre, 120), piece.position);
                VirtualPad.Press(Buttons.X, true);
                yield return Until("the key comes out", () => key.state == Key.State.pickupAnimation);
                VirtualPad.Press(Buttons.X, false);
                yield return Until("the key is held", () => key.state == Key.State.playerHas);
                // The key moved the enemy to its first stage (30 s of stasis): keep it there.
                Stasis();
                stateAfter = RoundState;
                // Cloned so that later changes to the game's array cannot change what is asserted.
                goal = (string[])Field<string[]>(G, "currentGoalString").Clone();
                // The same approach again, now with the key held; the door should start to creak
                // open.
                yield return OpenDoor();
            }
            GameScript.Run(Script());

            Assert.True(lockedBefore);
            Assert.False(openedBefore, "the locked door opened without its key");
            Assert.False(door.locked);
            Assert.Equal(Door.State.openSlow, door.state);
            Assert.Equal("goalMessage", stateAfter);
            string[] wings = { null, "CLUB", "SPADE", "HEART", "DIAMOND" };
            // Index 0 of wings is never read: lock 0 sends the player to the front door, and locks
            // 1 to 4 name a wing.
            Assert.Equal(key.lockIndex == 0 ? "GET TO THE FRONT DOOR" : "SEARCH THE " + wings[key.lockIndex] + " WING", goal[0]);
        });

        [Fact]
        public void TheFifthKeyStartsTheFlightToTheEnemyInEveryRound() => Child.Run(() => {
            var rounds = new List<(int frames, Music.State music)>();
            IEnumerable<object> FifthKey()
            {
                yield return Until("play", () => RoundState == "play");
                Stasis();
                // Key 0 is then picked up with the enemy at stage 4, which is what must start the
                // flight.
                G.enemy.stage = 4;
                Key key0 = G.keys.keys.First(k => k.lockIndex == 0);
                Place(Toward(key0.position, key0.position + Vector3.UnitX, 80), key0.position);
                // Crouch, wait 40 frames, then X picks the key up from the floor.
                yield return Tap(Buttons.A);
                yield return Frames(40);
                yield return Tap(Buttons.X);
                yield return Until("key 0 is held", () => key0.state == Key.State.playerHas);
                int frames = 0;
                yield return Until("the goal message", () => {
                    // Counts only frames spent in the camera's cameraToEnemy state before the goal
                    // message shows.
                    if (Private(G.camera, "state") == "cameraToEnemy") frames++;
                    return RoundState == "goalMessage"; });
                rounds.Add((frames, Music.state));
                Stasis();
            }
            IEnumerable<object> Script()
            {
                yield return ToRound();
                yield return FifthKey();
                // Out by the front door, back to the title, and a second round.
                Door exit = G.house.exit[0];
                Place(Toward(exit.getCentre, G.house.rooms[G.house.mainHallGFIndex].centre, 100), exit.getPosition);
                VirtualPad.Press(Buttons.X, true);
                yield return Until("escaped", () => RoundState == "escaped");
                VirtualPad.Press(Buttons.X, false);
                // Waits for the escape sequence's private escapeState to reach "3"; A then leaves
                // it.
                yield return Until("the last line", () => Private(G, "escapeState") == "3");
                yield return Tap(Buttons.A);
                // accessingStorage false means the save after the round has finished before the
                // next A starts round two.
                yield return Until("the title after the save", () => Game1.gameState == Game1.GameState.title &&
                    TitleState == "title" && !Game1.accessingStorage);
                yield return Tap(Buttons.A);
                yield return Until("the second round", () => Game1.gameState == Game1.GameState.gameplay);
                yield return FifthKey();
            }
            GameScript.Run(Script());

            // Each round: the camera flies to the enemy and back, and the chase music starts before the goal.
            Assert.Equal(2, rounds.Count);
            // More than 120 frames in the flight, and the music already playing when the goal
            // message appears.
            Assert.All(rounds, r => Assert.True(r.frames > 120 && r.music == Music.State.playing, r.ToString()));
        });

        // Game1.random as the game uses it, except that a search's 1-in-20 roll for a card comes up.
        sealed class SearchFindsACard : Random
        {
            /// <summary>
            /// Only Next(0, 20) is forced to 0; every other range, and every other Random method,
            /// goes to the base Random.
            /// </summary>
            public override int Next(int minValue, int maxValue) => (minValue, maxValue) == (0, 20) ? 0 : base.Next(minValue, maxValue);
        }

        [Fact]
        public void ACardFoundInASearchCountsWhenTheRoundEnds() => Child.Run(() => {
            int card = -1; bool countedEarly = true; Key key0 = null;
            IEnumerable<object> Script()
            {
                yield return ToPlay();
                // Set after ToPlay, so the house was already generated with the original
                // Game1.random.
                Game1.random = new SearchFindsACard();
                Room hall = G.house.rooms[G.house.mainHallGFIndex];
                // A searchable piece without the key, so the search can only give the card.
                RoomDecorModel piece = hall.roomDecorModel.First(d => d.searchable && !d.holdsKey);
                Place(Toward(piece.boundingSphere.Center, hall.centre, 120), piece.position);
                VirtualPad.Press(Buttons.X, true);
                yield return Until("the card is found", () => RoundState == "collectableFound");
                VirtualPad.Press(Buttons.X, false);
                yield return Until("back to play", () => RoundState == "play");
                card = Field<int>(G, "collectableIndex");
                // No licence may be set yet: finding the card alone must not count it.
                countedEarly = Game1.licenses.Any(l => l);

                // Key 0 lies on a floor: crouch by it and pick it up, then leave by the front door.
                key0 = G.keys.keys.First(k => k.lockIndex == 0);
                Assert.Equal(Key.State.hiddenInSight, key0.state);
                Place(Toward(key0.position, key0.position + Vector3.UnitX, 80), key0.position);
                yield return Tap(Buttons.A);
                yield return Frames(40);
                yield return Tap(Buttons.X);
                yield return Until("key 0 is held", () => key0.state == Key.State.playerHas);
                // The pickup changes the enemy's state again, so it is put back in stasis.
                Stasis();
                // A stands the player back up before walking to the exit.
                yield return Tap(Buttons.A);
                Door exit = G.house.exit[0];
                Place(Toward(exit.getCentre, hall.centre, 100), exit.getPosition);
                VirtualPad.Press(Buttons.X, true);
                yield return Until("escaped", () => RoundState == "escaped");
                VirtualPad.Press(Buttons.X, false);
            }
            GameScript.Run(Script());

            Assert.False(countedEarly);
            Assert.InRange(card, 0, 5);
            // An escape counts the card in the escape half of the table.
            Assert.Equal(Enumerable.Range(0, 12).Select(i => i == card + 6), Game1.licenses);
        });
    }
}
