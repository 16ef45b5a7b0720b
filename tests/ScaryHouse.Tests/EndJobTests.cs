using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static ScaryHouse.Tests.GameScript;

namespace ScaryHouse.Tests
{
    // The jobs that end a round, each through the real Game1 and the pad, in the
    // trial's house (seed 0): the enemy starts in bedroom 33 on the first floor, beside the
    // dressing room 34; the front door is in the ground-floor main hall 42.
    public class EndJobTests
    {
        static Camera Player => Game1.gameplay.camera;
        static Enemy Foe => Game1.gameplay.enemy;

        // Puts the player at a spot on a floor, facing yaw (0 faces -Z, pi faces +Z).
        static void PutPlayer(int room, float x, float z, float yaw)
        {
            int floor = Game1.gameplay.house.rooms[room].floor;
            Player.position = Player.targetPosition = new Vector3(x, floor * 300 + 150, z);
            Player.rotation.Y = Player.targetRotation.Y = yaw;
            Player.roomIndex = room;
            Player.currentFloor = floor;
        }

        // The enemy as the first key leaves it (stage 1, hearing 1000), out of its stasis where it stands.
        static void WakeEnemy()
        {
            Foe.changeStage();
            Foe.state = Enemy.State.regularBehaviour;
        }

        static void SetPrivate(object owner, string field, object value) => owner.GetType().GetField(field,
            BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);

        static string SaveRoot() => Directory.CreateTempSubdirectory("scaryhouse").FullName;

        static byte[] DataSav(string root) => File.ReadAllBytes(Path.Combine(root, "Game of Horror", "data.sav"));

        static byte[] Data(int deaths, int escapes, int card = -1)
        {
            var data = new MemoryStream();
            using (var w = new BinaryWriter(data)) {
                w.Write(deaths); w.Write(escapes);
                for (int c = 0; c < 12; c++) w.Write(c == card);
            }
            return data.ToArray();
        }

        // Runs the script with the console captured (the Guide stand-in writes its boxes there).
        static string RunLogged(IEnumerable<object> script, string root = null)
        {
            var log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            try { GameScript.Run(script, root); }
            finally { Console.SetOut(console); console.Write(log); }
            return log.ToString();
        }

        [Fact]
        public void TheEnemyHearsARunComesThroughTheDoorChasesCatchesAndThrows() => Child.Run(() => {
            var cameraStates = new List<string>();
            bool chased = false, cameIn = false, opened = false;
            Door door = null;
            IEnumerable<object> Script()
            {
                yield return ToRound();
                WakeEnemy();
                door = Game1.gameplay.house.rooms[33].doors[1];
                Assert.Equal((34, Door.State.closed), (Game1.gameplay.house.rooms[33].adjacentIndex[1], door.state));
                // In the dressing room next door, out of its sight: nothing happens until a noise.
                PutPlayer(34, 2050, 1700, MathHelper.Pi);
                yield return Frames(30);
                Assert.Equal((33, Door.State.closed), (Foe.roomIndex, door.state));
                // A short run: the footsteps are heard.
                VirtualPad.Press(Buttons.RightTrigger, true);
                VirtualPad.Axis(1, -32767);
                yield return Frames(20);
                VirtualPad.ReleaseAll();
                yield return Until("the throw ends the round", () => {
                    string s = Private(Player, "state");
                    if (cameraStates.Count == 0 || cameraStates[^1] != s) cameraStates.Add(s);
                    chased |= Private(Foe, "chasingPlayer") == "True";
                    cameIn |= Foe.roomIndex == 34;
                    opened |= door.isOpen();
                    return RoundState == "playerKilled";
                });
            }
            string log = RunLogged(Script());
            Assert.True(cameIn, "the enemy never came into the player's room");
            Assert.True(opened, "the door between never opened");
            Assert.True(chased, "the enemy never chased the player");
            Assert.Equal(Enemy.State.playerCaught, Foe.state);
            // Caught, then thrown (the trialPush between lasts one update: the stand-in's Guide never stays open).
            cameraStates.Remove("trialPush");
            Assert.Equal(new[] { "playerCaught", "playerThrown" }, cameraStates.GetRange(cameraStates.Count - 2, 2));
            Assert.Contains("[Guide] DON'T LET HIM KILL YOU!", log);
            // The trial sets injuryStage 3 before the throw's injury: past 2, the throw kills.
            Assert.Equal(4, Player.injuryStage);
        });

        [Fact]
        public void StartPausesWithTheHelpOverlayAndAFaceButtonResumes() => Child.Run(() => {
            string before = null;
            Vector3 at = Vector3.Zero;
            IEnumerable<object> Script()
            {
                yield return ToRound();
                Game1.gameplay.keys.keys[0].state = Key.State.playerHas;
                before = RoundState;
                yield return Tap(Buttons.Start);
                yield return Until("the overlay", () => Private(Game1.gameplay, "controlsColor") == new Color(255, 255, 255, 255).ToString());
                Assert.Equal("paused", RoundState);
                // Paused: the stick moves nothing.
                at = Player.position;
                VirtualPad.Axis(1, -32767);
                yield return Frames(30);
                VirtualPad.Axis(1, 0);
                Assert.Equal(at, Player.position);
                yield return Tap(Buttons.B);
                yield return Until("the round again", () => RoundState != "paused");
                Assert.Equal(new Color(0, 0, 0, 0).ToString(), Private(Game1.gameplay, "controlsColor"));
                VirtualPad.Axis(1, -32767);
                yield return Frames(30);
                VirtualPad.Axis(1, 0);
            }
            GameScript.Run(Script());
            Assert.True(before == "goalMessage" || before == "play");
            Assert.True(RoundState == "goalMessage" || RoundState == "play");
            Assert.NotEqual(at, Player.position);
        });

        [Fact]
        public void HoldingXAtTheFrontDoorWithKey0EscapesAndSavesTheEscapeAndTheCard() => Child.Run(() => {
            string root = SaveRoot();
            bool escaped = false;
            IEnumerable<object> Script()
            {
                yield return ToRound();
                Game1.gameplay.keys.keys[0].state = Key.State.playerHas;
                // A licence card found this round (index 2).
                SetPrivate(Game1.gameplay, "collectableObtained", true);
                SetPrivate(Game1.gameplay, "collectableIndex", 2);
                Vector3 exit = Game1.gameplay.house.exit[0].getPosition;
                PutPlayer(Game1.gameplay.house.mainHallGFIndex, exit.X, exit.Z + 120, 0);
                yield return Frames(5);
                yield return Hold(Buttons.X, 90);
                escaped = RoundState == "escaped";
                yield return Until("the last line", () => Private(Game1.gameplay, "escapeState") == "3");
                yield return Tap(Buttons.A);
                yield return Until("the title after the save", () => Game1.gameState == Game1.GameState.title &&
                    TitleState == "title" && !Game1.accessingStorage);
            }
            GameScript.Run(Script(), root);
            Assert.True(escaped, "holding X at the front door did not escape");
            Assert.Equal(Data(0, 1, 8), DataSav(root));
        });

        [Fact]
        public void CaughtInTrialTheBloodSplatterScreenKillsAndSavesTheDeath() => Child.Run(() => {
            string root = SaveRoot();
            Color[] early = null, late = null;
            Color[] Screen()
            {
                var bounds = Game1.graphics.GraphicsDevice.PresentationParameters.Bounds;
                var pixels = new Color[bounds.Width * bounds.Height];
                Game1.graphics.GraphicsDevice.GetBackBufferData(pixels);
                return pixels;
            }
            IEnumerable<object> Script()
            {
                yield return ToRound();
                WakeEnemy();
                // Standing in front of it, within reach.
                PutPlayer(33, Foe.position.X, Foe.position.Z + 150, 0);
                yield return Until("the death screen", () => RoundState == "playerKilled");
                // The chainsaw alone on black for 3.5 s (past the fade in), then the splats.
                object splatter = typeof(Gameplay).GetField("bloodSplatterManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game1.gameplay);
                yield return Frames(60);
                Assert.Equal("0", Private(splatter, "stage"));
                early = Screen();
                yield return Until("all the splats", () => Private(splatter, "stage") == "2");
                late = Screen();
                VirtualPad.Press(Buttons.A, true);
                yield return Until("the title after the save", () => Game1.gameState == Game1.GameState.title &&
                    TitleState == "title" && !Game1.accessingStorage);
                VirtualPad.Press(Buttons.A, false);
            }
            string log = RunLogged(Script(), root);
            Assert.Contains("[Guide] DON'T LET HIM KILL YOU!", log);
            // Black at first (the trial note aside, at the top), then the splats build up on it.
            Assert.Equal(Color.Black, early[360 * 1280 + 640]);
            Assert.True(late.Count(c => c != Color.Black) > early.Count(c => c != Color.Black) + 100, "no splats");
            Assert.Equal(1, Game1.deaths);
            Assert.Equal(Data(1, 0), DataSav(root));
        });
    }
}
