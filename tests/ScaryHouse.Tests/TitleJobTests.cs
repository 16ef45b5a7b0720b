/*
 * Drives the full game through GameScript scripts, from the title to each job reached from it,
 * then checks state, saved files, textures or console output. Scripts are iterators whose yielded
 * steps (taps, frame waits, Until conditions and nested scripts) GameScript.Run plays in order,
 * optionally against a save root. Saves are prepared or read as files in the one container folder,
 * and private fields are read through Private or reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MyFirstLibrary;
using Xunit;
using static ScaryHouse.Tests.GameScript;

namespace ScaryHouse.Tests
{
    // The jobs reached from the title, each through the real Game1 and the pad.
    public class TitleJobTests
    {
        [Fact]
        public void StartShowsTheLogoThenLoadsThenTheTitle() => Child.Run(() => {
            var states = new List<Game1.GameState>();
            IEnumerable<object> Script()
            {
                yield return Until("the title", () => {
                    // Records only changes, so the list holds each state once, in the order
                    // entered.
                    if (states.Count == 0 || states[^1] != Game1.gameState) states.Add(Game1.gameState);
                    return TitleState == "title";
                });
            }
            GameScript.Run(Script());
            Assert.Equal(new[] { Game1.GameState.logoScreen, Game1.GameState.loadingContent, Game1.GameState.title }, states);
            // Gameplay exists once loading has passed.
            Assert.NotNull(Game1.gameplay);
        });
    
        // Saves live in the one container, a folder under the save root.
        static string Container(string root) => Directory.CreateDirectory(Path.Combine(root, "Game of Horror")).FullName;

        /// <summary>
        /// A fresh temporary root per test, so no save carries over.
        /// </summary>
        static string SaveRoot() => Directory.CreateTempSubdirectory("scaryhouse").FullName;

        // data.sav: deaths 7, escapes 3, licence cards 2 and 9.
        static void WriteProgress(string root)
        {
            // BinaryWriter lays this out as two 4-byte little-endian ints followed by 12 one-byte
            // bools, 20 bytes in all, with true at 2 and 9.
            var data = new MemoryStream();
            using (var w = new BinaryWriter(data)) {
                w.Write(7); w.Write(3);
                for (int c = 0; c < 12; c++) w.Write(c == 2 || c == 9);
            }
            File.WriteAllBytes(Path.Combine(Container(root), "data.sav"), data.ToArray());
        }

        [Fact]
        public void StartPicksTheDeviceAndLoadsTheSavesInTurn() => Child.Run(() => {
            string root = SaveRoot();
            // Music 30, effects 70 and display 90, in the order the asserts read them.
            File.WriteAllBytes(Path.Combine(Container(root), "options.sav"), new byte[] { 30, 70, 90 });
            WriteProgress(root);

            GameScript.Run(ToMainMenu(), root);

            Assert.Equal(30, Game1.title.audioVisualOptions.setMusicVol);
            Assert.Equal(70, Game1.title.audioVisualOptions.setFxVol);
            Assert.Equal(90, ScreenSize.getScreenScale);
            // No controlSettings.sav: the defaults stay.
            Assert.False(Game1.invertY);
            Assert.Equal((4, 2), (Game1.xSensitivity, Game1.ySensitivity));
            Assert.Equal((7, 3), (Game1.deaths, Game1.escapes));
            Assert.Equal(new[] { 2, 9 }, Enumerable.Range(0, 12).Where(c => Game1.licenses[c]));
        });
    
        // Main menu: PLAY GAME, OPTIONS, EXTRAS, EXIT; options: AUDIO AND DISPLAY, CONTROL SETTINGS,
        // STATS AND COLLECTABLES.
        static IEnumerable<object> ToOptions(int item)
        {
            // Goes from the title to the main menu, down to OPTIONS and in, then down item times
            // and in.
            yield return ToMainMenu();
            yield return Tap(Buttons.DPadDown);
            yield return Tap(Buttons.A);
            for (int c = 0; c < item; c++) yield return Tap(Buttons.DPadDown);
            yield return Tap(Buttons.A);
        }

        /// <summary>
        /// Waits for the file and for storage to go idle, so the asserts read a finished write.
        /// </summary>
        static IEnumerable<object> Saved(string root, string file) =>
            new object[] { Until(file, () => !Game1.accessingStorage && File.Exists(Path.Combine(root, "Game of Horror", file))) };

        [Fact]
        public void AudioAndDisplayChangesTakeEffectAndAreSaved() => Child.Run(() => {
            string root = SaveRoot();
            Microsoft.Xna.Framework.Rectangle bounds = default;
            IEnumerable<object> Script()
            {
                yield return ToOptions(0);
                // One right on music, one left on effects and one left on display; the saved bytes
                // 60, 40, 99 follow from one step each.
                yield return Tap(Buttons.DPadRight);
                yield return Tap(Buttons.DPadDown);
                yield return Tap(Buttons.DPadLeft);
                yield return Tap(Buttons.DPadDown);
                yield return Tap(Buttons.DPadLeft);
                // Taken before B, while the display size is still applied.
                bounds = ScreenSize.screenBounds;
                yield return Tap(Buttons.B);
                yield return Saved(root, "options.sav");
            }
            GameScript.Run(Script(), root);

            Assert.Equal(new byte[] { 60, 40, 99 }, File.ReadAllBytes(Path.Combine(root, "Game of Horror", "options.sav")));
            // 0.6 is the saved 60 divided by 100.
            Assert.Equal(0.6f, Game1.musicVolume, 3);
            Assert.Equal(0.4f, Microsoft.Xna.Framework.Audio.SoundEffect.MasterVolume, 3);
            // The screen shrank and stayed centred on 1280 x 720.
            Assert.True(bounds.Width < 1280 && bounds.Center == new Microsoft.Xna.Framework.Point(640, 360));
        });

        [Fact]
        public void ControlSettingsReachTheCameraAndAreSaved() => Child.Run(() => {
            string root = SaveRoot();
            IEnumerable<object> Script()
            {
                yield return ToOptions(1);
                // A toggles the first control row, right raises the x sensitivity from 4 to 5, and
                // left lowers y from 2 to 1, giving the saved 1, 5, 1.
                yield return Tap(Buttons.A);
                yield return Tap(Buttons.DPadDown);
                yield return Tap(Buttons.DPadRight);
                yield return Tap(Buttons.DPadDown);
                yield return Tap(Buttons.DPadLeft);
                yield return Tap(Buttons.B);
                yield return Saved(root, "controlSettings.sav");
            }
            GameScript.Run(Script(), root);

            Assert.Equal(new byte[] { 1, 5, 1 }, File.ReadAllBytes(Path.Combine(root, "Game of Horror", "controlSettings.sav")));
            // The camera holds sensitivity as a hundredth of the setting: 5 gives 0.05 and 1 gives
            // 0.01.
            Assert.Equal("0.05", Private(Game1.gameplay.camera, "xSensitivity"));
            Assert.Equal("0.01", Private(Game1.gameplay.camera, "ySensitivity"));
        });
    
        static Color[] Pixels(Texture2D texture)
        {
            var pixels = new Color[texture.Width * texture.Height];
            texture.GetData(pixels);
            return pixels;
        }

        [Fact]
        public void TheCaseBoardShowsTheLoadedDeathsEscapesAndCards() => Child.Run(() => {
            string root = SaveRoot();
            WriteProgress(root);
            Color[] clipping = null, zeroClipping = null;
            string view = null;
            int cardVertices = 0;
            IEnumerable<object> Script()
            {
                yield return ToOptions(2);
                yield return Frames(10);
                // The stats view, read after the clipping and cards have been built.
                view = Private(Game1.titleAnimation, "state");
                // Private static textures of AdditionalContent, read through reflection.
                var article = (Texture2D)typeof(AdditionalContent).GetField("generatedArticle",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
                clipping = Pixels(article);
                cardVertices = ((Array)typeof(AdditionalContent).GetField("licenseVertices",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Length;
                // The same clipping as it reads with nothing loaded.
                (Game1.deaths, Game1.escapes) = (0, 0);
                // The test reads the same article reference again, so createTex is expected to
                // redraw into it.
                Game1.titleAnimation.additionalContent.createTex();
                // Returns to the back buffer before reading the pixels.
                Game1.graphics.GraphicsDevice.SetRenderTarget(null);
                zeroClipping = Pixels(article);
            }
            GameScript.Run(Script(), root);

            Assert.Equal("stats", view);
            // The deaths line lies in the top half of the clipping and the escapes line in the
            // bottom half, so each half must differ from its zero version.
            int half = clipping.Length / 2;
            Assert.False(clipping.Take(half).SequenceEqual(zeroClipping.Take(half)), "the deaths line shows 0");
            Assert.False(clipping.Skip(half).SequenceEqual(zeroClipping.Skip(half)), "the escapes line shows 0");
            // Six vertices for each of the two cards set in data.sav.
            Assert.Equal(2 * 6, cardVertices);
        });

        [Fact]
        public void ExtrasShowTheCatalogueCreditsAndTellFriends() => Child.Run(() => {
            var console = new StringWriter();
            // Guide calls write to the console, so the output is captured for the asserts.
            Console.SetOut(console);
            var states = new List<string>();
            IEnumerable<object> Script()
            {
                yield return ToMainMenu();
                // Down twice to EXTRAS, A to open them and A again for CATALOGUE.
                yield return Tap(Buttons.DPadDown);
                yield return Tap(Buttons.DPadDown);
                yield return Tap(Buttons.A);
                yield return Tap(Buttons.A);
                states.Add(Private(Game1.title.extras, "state"));
                // Browses one box art, asks for the marketplace and goes back.
                yield return Tap(Buttons.DPadRight);
                yield return Tap(Buttons.A);
                yield return Tap(Buttons.B);
                // Down to CREDITS and in; the script then waits out the sections.
                yield return Tap(Buttons.DPadDown);
                yield return Tap(Buttons.A);
                states.Add(Private(Game1.title.extras, "state"));
                yield return Until("the credits' end", () => Private(Game1.title.extras, "state") == "menu");
                // Down to TELL FRIENDS and send; B then leaves the extras, and 60 frames let the
                // title come back.
                yield return Tap(Buttons.DPadDown);
                yield return Tap(Buttons.A);
                yield return Tap(Buttons.B);
                yield return Frames(60);
                states.Add(TitleState);
            }
            GameScript.Run(Script());

            Assert.Equal(new[] { "catalog", "credits", "title" }, states);
            Assert.Contains("marketplace asked for by One", console.ToString());
            Assert.Contains("Check out 'Game of Horror'", console.ToString());
        });

        [Fact]
        public void BuyingInTrialNeedsASignedInProfile() => Child.Run(() => {
            var console = new StringWriter();
            Console.SetOut(console);
            IEnumerable<object> Script()
            {
                yield return ToMainMenu();
                // The left trigger on the main menu asks to buy. With no signed-in profile, the
                // Guide answers with the profile message instead of the marketplace.
                yield return Tap(Buttons.LeftTrigger);
                yield return Until("the Guide's answer", () => !Game1.waitingResult);
            }
            GameScript.Run(Script());

            Assert.Contains("XBOX LIVE PROFILE REQUIRED", console.ToString());
            Assert.DoesNotContain("marketplace asked for", console.ToString());
            Assert.True(Guide.IsTrialMode);
        });

        [Fact]
        public void ExitWaitsForTheSaveShowingTheAdvertThenEnds() => Child.Run(() => {
            Color advert = default;
            bool waited = false;
            IEnumerable<object> Script()
            {
                yield return ToMainMenu();
                // Three downs reach EXIT.
                for (int c = 0; c < 3; c++) yield return Tap(Buttons.DPadDown);
                Game1.accessingStorage = true;   // as while a save runs
                yield return Tap(Buttons.A);
                yield return Frames(30);
                // Still in the exit state after 30 frames, because the game waits while storage is
                // busy.
                waited = Game1.gameState == Game1.GameState.exit;
                // Index 360 * 1280 + 640 is the centre pixel of the 1280 x 720 main target, which
                // the advert is expected to cover.
                advert = Pixels(Game1.renderTargetMain)[360 * 1280 + 640];
                // Clearing the flag lets the exit finish; Until with false runs until the program
                // ends.
                Game1.accessingStorage = false;
                yield return Until("the program's end", () => false);
            }
            GameScript.Run(Script());

            Assert.True(waited);
            Assert.NotEqual(Color.Black, advert);
        });
    }
}
