using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace ScaryHouse.Tests
{
    // Drives the real Game1 with the virtual pad, from a component inside Game.Run (only inside
    // Child.Run). A script yields a condition to wait for (checked once per frame from the next one
    // on) or a nested script. It steps in Draw, once per frame: SDL reads the pad once per frame,
    // while a slow frame may run several updates.
    public sealed class GameScript : DrawableGameComponent
    {
        static readonly TimeSpan Limit = TimeSpan.FromMinutes(4);
        readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        readonly Stack<IEnumerator<object>> steps = new Stack<IEnumerator<object>>();
        Func<bool> waiting;
        string waitingFor;
        int frames;
        Exception error;

        GameScript(Game game, IEnumerable<object> script) : base(game) { steps.Push(script.GetEnumerator()); }

        public override void Draw(GameTime gameTime)
        {
            if (frames++ == 0) VirtualPad.Attach();
            try {
                if (waiting != null && !waiting()) {
                    if (clock.Elapsed > Limit) throw new TimeoutException("waited too long for: " + waitingFor);
                    return;
                }
                waiting = null;
                while (steps.Count > 0) {
                    IEnumerator<object> top = steps.Peek();
                    if (!top.MoveNext()) { steps.Pop(); continue; }
                    if (top.Current is IEnumerable<object> nested) { steps.Push(nested.GetEnumerator()); continue; }
                    (waitingFor, waiting) = ((string, Func<bool>))top.Current;
                    return;
                }
            }
            catch (Exception e) { error = e; }
            Game.Exit();
        }

        // Runs the game with saves in `saveRoot` (a fresh folder when null) until the script ends.
        public static void Run(IEnumerable<object> script, string saveRoot = null)
        {
            StorageDevice.SaveRoot = saveRoot ?? Directory.CreateTempSubdirectory("scaryhouse").FullName;
            using (var game = new Game1()) {
                var driver = new GameScript(game, script);
                game.Components.Add(driver);
                game.Run();
                if (driver.error != null) throw driver.error;
            }
        }

        // Title's and Gameplay's own states (private to them): "title" is the splash screen or the main
        // menu; a round goes intro, controls, goalMessage, play...
        public static string TitleState => Private(Game1.title, "currentState");
        public static string RoundState => Private(Game1.gameplay, "state");

        public static string Private(object owner, string field) => owner.GetType().GetField(field,
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner)?.ToString();

        public static (string, Func<bool>) Until(string what, Func<bool> condition) => (what, condition);

        public static (string, Func<bool>) Frames(int count) => ("frames", () => --count <= 0);

        public static IEnumerable<object> Hold(Buttons button, int frames)
        {
            VirtualPad.Press(button, true);
            yield return Frames(frames);
            VirtualPad.Press(button, false);
            yield return Frames(3);
        }

        public static IEnumerable<object> Tap(Buttons button) => Hold(button, 3);

        // Start on the splash screen, then wait for the three loads to finish and the main menu.
        public static IEnumerable<object> ToMainMenu()
        {
            yield return Until("the splash screen", () => TitleState == "title");
            yield return Tap(Buttons.Start);
            yield return Until("the loads", () => TitleState == "title" && !Game1.accessingStorage);
        }

        // From the start to a new round (PLAY GAME), up to the player's control after the help screen.
        public static IEnumerable<object> ToRound()
        {
            yield return ToMainMenu();
            yield return Tap(Buttons.A);
            yield return Until("the round's control", () => Game1.gameState == Game1.GameState.gameplay &&
                (RoundState == "goalMessage" || RoundState == "play"));
        }
    }
}
