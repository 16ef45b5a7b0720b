/*
 * Exercises MyFirstLibrary through a headless game and a virtual pad. WithPad runs a per-frame
 * step once pad One connects, Tap builds on it to deliver button taps one at a time, and each test
 * checks what the library returned or set. The screen-bounds and intersection-depth tests need no
 * game.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MyFirstLibrary;
using Xunit;

namespace ScaryHouse.Tests
{
    // MyFirstLibrary: input, screen size, intersection depth, the menus, and the
    // chosen music level reaching Music.
    public class MyFirstLibraryTests
    {
        // Runs a game with the virtual pad attached; once pad One is seen, calls step(players) every
        // frame, after players.update(), until it returns false.
        static void WithPad(Func<ControllingPlayers, bool> step)
        {
            var players = new ControllingPlayers();
            int frames = 0;
            bool connected = false;
            HeadlessGame.Run((game, time) => {
                VirtualPad.Attach();
                // Updated before step, so the step sees this frame's presses.
                players.update();
                // A cap of 1200 frames turns a pad that never connects, or a press never seen,
                // into a failure rather than a hang.
                Assert.True(++frames < 1200, "the pad never connected or a press was never seen");
                connected = connected || GamePad.GetState(PlayerIndex.One).IsConnected;
                // Until the pad connects, the game keeps running without calling step.
                return !connected || step(players);
            });
        }

        // Taps the buttons one after another, each held until the pad shows it down and then released
        // until it shows it up, so no tap is lost however the frames fall; each(players) runs every frame.
        static void Tap(Action<ControllingPlayers> each, params Buttons[] taps)
        {
            int next = 0, phase = 0;
            WithPad(players => {
                each(players);
                bool down = GamePad.GetState(PlayerIndex.One).IsButtonDown(taps[next]);
                // Phase 0 presses and moves to 1. Phase 1 waits for the pad to show the button
                // down, then releases it and moves to 2. Phase 2 waits for the button to show up,
                // then moves on to the next button.
                if (phase == 0 || (phase == 1 && down))
                    VirtualPad.Press(taps[next], phase++ == 0);
                else if (phase == 2 && !down)
                {
                    phase = 0;
                    next++;
                }
                // Stops the game once the last button's release has been seen.
                return next < taps.Length;
            });
        }

        /// <summary>
        /// 2206 bytes of 16-bit mono PCM at 22050 Hz are 1103 samples, about 0.05 s.
        /// </summary>
        static SoundEffect beep() => new SoundEffect(new byte[2206], 22050, AudioChannels.Mono);

        [Fact]
        public void MyFirstLibrary_PressCountsOnOneFrameHoldOnEvery() => Child.Run(() => {
            int pressedA = 0, heldA = 0, pressedLT = 0;
            WithPad(players => {
                if (players.buttonPressed(0, Buttons.A)) pressedA++;
                if (players.buttonHeld(0, Buttons.A)) heldA++;
                if (players.buttonPressed(0, Buttons.LeftTrigger)) pressedLT++;
                // Presses A and the left trigger on the first frame, and releases both once A has
                // counted 20 held frames.
                if (heldA == 0 || heldA == 20)
                {
                    VirtualPad.Press(Buttons.A, heldA == 0);
                    VirtualPad.Press(Buttons.LeftTrigger, heldA == 0);
                }
                // Keeps running until the release shows, so counting stops only with the button
                // up.
                return heldA < 20 || players.buttonHeld(0, Buttons.A);
            });
            // Held for 20 or more frames, each button still counts as pressed exactly once.
            Assert.Equal(1, pressedA);
            Assert.Equal(1, pressedLT);
            Assert.True(heldA >= 20);
        });

        [Fact]
        public void MyFirstLibrary_ScreenBoundsShrinkCentredAtEachScale()
        {
            for (int scale = ScreenSize.minScale; scale <= ScreenSize.maxScale; scale++)
            {
                ScreenSize.setBaseScreenSize(1280, 720, (byte)scale);
                Rectangle r = ScreenSize.screenBounds;
                // Scaling from the base is in integers: at 90 the bounds are 1152 x 648, and the
                // centre stays at 640, 360.
                Assert.Equal(new Point(1280 * scale / 100, 720 * scale / 100), r.Size);
                Assert.Equal(new Point(640, 360), r.Center);
                Assert.Equal(scale, ScreenSize.getScreenScale);
            }
            // 255 is expected to fall back to the full base screen.
            ScreenSize.setBaseScreenSize(1280, 720, 255);
            Assert.Equal(new Rectangle(0, 0, 1280, 720), ScreenSize.screenBounds);
        }

        [Fact]
        public void MyFirstLibrary_IntersectionDepthOnEachSideAndNone()
        {
            var wall = new Rectangle(0, 0, 10, 10);
            // A box 2 into the wall's right side and 3 into its top gives (2, -3). The mirrored
            // box gives the opposite signs, and a box that only touches an edge gives zero.
            Assert.Equal(new Vector2(2, -3), new Rectangle(8, -7, 10, 10).GetIntersectionDepth(wall));
            Assert.Equal(new Vector2(-2, 3), new Rectangle(-8, 7, 10, 10).GetIntersectionDepth(wall));
            Assert.Equal(Vector2.Zero, new Rectangle(10, 0, 10, 10).GetIntersectionDepth(wall));
        }

        [Fact]
        public void MyFirstLibrary_MenuMovesWrapsAndAnswersAAndB() => Child.Run(() => {
            StandardMenuScreen menu = null;
            var selections = new List<int>();
            var answers = new List<int>();
            Tap(players => {
                // A null font is fine because only update is called; the menu is built on the
                // first frame the step runs.
                menu ??= new StandardMenuScreen(new[] { "ONE", "TWO", "THREE" }, null, 1f, new Vector2(640, 360), 1, beep());
                int before = menu.getSelection, answer = menu.update(players, 0);
                if (menu.getSelection != before) selections.Add(menu.getSelection);
                if (answer != -1) answers.Add(answer);
            }, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadUp, Buttons.A, Buttons.B);
            // Three downs from 0 visit 1 and 2, then wrap to 0; up wraps back to 2. A then answers
            // 2, and B answers -2.
            Assert.Equal(new[] { 1, 2, 0, 2 }, selections);
            Assert.Equal(new[] { 2, -2 }, answers);
        });

        [Fact]
        public void MyFirstLibrary_StartOnSplashRecordsPadAndReturnsFiveOnceThenMenu() => Child.Run(() => {
            StandardTitle title = null;
            ControllingPlayers seen = null;
            var answers = new List<int>();
            Tap(players => {
                if (title == null)
                {
                    title = new StandardTitle(null, 1f, new Rectangle(0, 0, 1280, 720), beep(), new WordStretcher());
                    // A preset of Four, which Start on the splash must replace with the pad that
                    // pressed it.
                    players.returnControllingPlayer[0] = PlayerIndex.Four;
                    seen = players;
                }
                int answer = title.update(new GameTime(), players);
                if (answer != 0) answers.Add(answer);
            }, Buttons.Start, Buttons.Start, Buttons.DPadDown, Buttons.A);
            // The four taps give only two non-zero answers: 5, then 2.
            Assert.Equal(new[] { 5, 2 }, answers);
            Assert.Equal(PlayerIndex.One, seen.returnControllingPlayer[0]);
            Assert.Equal(StandardTitle.State.mainMenu, title.getState);
        });

        [Fact]
        public void MyFirstLibrary_OptionsChangeWithinRangeAndTakeEffect() => Child.Run(() => {
            StandardOptions options = null;
            int left = 0;
            Buttons R = Buttons.DPadRight, L = Buttons.DPadLeft, D = Buttons.DPadDown;
            Tap(players => {
                if (options == null)
                {
                    ScreenSize.setBaseScreenSize(1280, 720, 82);
                    options = new StandardOptions(null, 1f, new Rectangle(0, 0, 1280, 720), beep(), 50, 50, new WordStretcher(), true);
                }
                if (options.update(new GameTime(), players)) left++;
            }, R, R, R, R, R, R, D, L, L, L, L, L, L, D, L, L, L, Buttons.B);
            Assert.Equal(1, left);
            Assert.Equal(100, options.setMusicVol);
            Assert.Equal(1f, MediaPlayer.Volume);
            Assert.Equal(0, options.setFxVol);
            Assert.Equal(0f, SoundEffect.MasterVolume);
            Assert.Equal(80, ScreenSize.getScreenScale);
            // 80 percent of 1280 x 720 is 1024 x 576, centred at 128, 72.
            Assert.Equal(new Rectangle(128, 72, 1024, 576), ScreenSize.screenBounds);
        });

        // The level set in AUDIO AND DISPLAY (or loaded from options.sav) is where the title music
        // fades in to and where the chase music starts.
        [Fact]
        public void MyFirstLibrary_ChosenMusicLevelReachesMusic() => Child.Run(() => {
            int fadeFrames = 0;
            float fadedTo = -1, chaseVolume = -1;
            HeadlessGame.Run(game => {
                Game1.graphics = game.Graphics;
                Music.loadContent(game.Content);
                Game1.title = new Title(game.Content, game.Content.Load<SpriteFont>("catalogFont"), game.Content.Load<SpriteFont>("menuFont"));
                // Set before any music plays, so both the fade target and the chase start come
                // from this level.
                Game1.title.audioVisualOptions.setMusicVol = 30;

                Music.stopCurrentTrack();
                Music.playTitleMusic();
                // The 1000-frame cap ends the loop if the fade never finishes; the assertion then
                // expects 100 to 200 updates.
                while (Music.state == Music.State.fadeIn && fadeFrames++ < 1000)
                    Music.update();
                fadedTo = MediaPlayer.Volume;

                Music.stopCurrentTrack();
                Music.playChaseMusic();
                chaseVolume = MediaPlayer.Volume;
            });
            Assert.InRange(fadeFrames, 100, 200);
            Assert.Equal(0.3f, fadedTo, 0.001f);
            Assert.Equal(0.3f, chaseVolume, 0.001f);
        });
    }
}
