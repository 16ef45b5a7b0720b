/*
 * Runs a timed chainsaw death sequence as a state machine in update. After start, stage 0 counts
 * down 3.5 seconds and then triggers the scream and rumble. Stage 1 fills one pooled splatter per
 * frame until the main pool is full. Stage 2 adds occasional reserve splats with random vibration
 * until the chainsaw sound stops, and stage 3 then waits up to 10 seconds. Any face button, Start
 * or Back ends the sequence early through end. Stage 4 waits for the fader, then counts the death
 * and restarts the title. draw composites all splatters additively into the main render target
 * before drawing it to the screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ScaryHouse {
    public class BloodSplatterManager {
        /// <summary>
        /// Both pools are fixed size and reused, with splats switched on and off rather than
        /// allocated.
        /// </summary>
        BloodSplatter[] bloodSplatters;
        BloodSplatter[] reserve;
        float timer;
        int stage;

        public BloodSplatterManager(int quantity) {
            bloodSplatters = new BloodSplatter[quantity];
            for(int c = 0; c < bloodSplatters.Length; c++) {
                bloodSplatters[c] = new BloodSplatter();
            }

            // Integer division makes the reserve a quarter of quantity, so a quantity below 4
            // gives an empty reserve and addReserve does nothing.
            reserve = new BloodSplatter[quantity / 4];
            for(int c = 0; c < reserve.Length; c++) {
                reserve[c] = new BloodSplatter();
            }

            reset();
        }

        /// <summary>
        /// Deactivates every splat and rewinds to stage 0 with a 3500 ms delay; it is called from
        /// the constructor and from start.
        /// </summary>
        public void reset() {
            stage = 0;
            timer = 3500;

            for(int c = 0; c < bloodSplatters.Length; c++) {
                bloodSplatters[c].active = false;
            }

            for(int c = 0; c < reserve.Length; c++) {
                reserve[c].active = false;
            }
        }

        public void start() {
            reset();

            // Sets up the fader that stage 4 polls for completion.
            Game1.fader.setUp(true, 255, 5);

            SoundEffects.chainsaw.Play();
        }

        public void update(GameTime gt) {
            switch(stage) {
                case 0:
                    // Milliseconds is only the millisecond part of the frame time, which equals
                    // the full elapsed time only for frames shorter than a second.
                    timer -= gt.ElapsedGameTime.Milliseconds;
                    if(timer <= 0) {
                        SoundEffects.scream.Play();
                        SoundEffects.playFlesh();
                        GamePad.SetVibration(Game1.controllingPlayers.returnControllingPlayer[0], 1.0f, 1.0f);
                        stage++;
                    }
                    break;
                case 1:
                    SoundEffects.playFlesh();
                    // One splat is added per update, so with quantity 40 stage 1 lasts 41 updates:
                    // 40 successes and then the failure that advances the stage.
                    if(!add()) {
                        stage++;
                    }
                    break;
                case 2:
                    // wait for input to stop or time to run out
                    if(playerEnd()) {
                        end();
                        // Jumps straight to stage 4, skipping the stage 3 wait.
                        stage = 4;
                    } else if(SoundEffects.chainsaw.State == SoundState.Stopped) {
                        // the sound stops a short while after the actual chainsaw hit the ground
                        GamePad.SetVibration(Game1.controllingPlayers.returnControllingPlayer[0], 0.0f, 0.0f);
                        SoundEffects.stopFlesh();
                        // Starts the 10-second countdown that stage 3 uses.
                        timer = 10000;
                        stage++;
                    } else {
                        SoundEffects.playFlesh();
                        // Gives roughly a one-in-30 chance per update; the left motor is capped at
                        // half strength.
                        if(Game1.random.Next(0, 30) == 0) {
                            addReserve();
                            GamePad.SetVibration(Game1.controllingPlayers.returnControllingPlayer[0], (float)Game1.random.NextDouble() / 2, (float)Game1.random.NextDouble());
                        }
                    }
                    break;
                case 3:
                    // wait for input to stop or time to run out
                    timer -= gt.ElapsedGameTime.Milliseconds;
                    if(timer <= 0 || playerEnd()) {
                        end();
                        stage = 4;
                    }
                    break;
                case 4:
                    // prepare for start again
                    if(Game1.fader.update() == true) {
                        Game1.deaths++;

                        Game1.title.saveThenRestartTitle();
                    }
                    break;
            }
        }

        /// <summary>
        /// Activates the first inactive splat and returns true; returning false means the pool is
        /// full, which is stage 1's exit signal.
        /// </summary>
        public bool add() {
            for(int c = 0; c < bloodSplatters.Length; c++) {
                if(!bloodSplatters[c].active) {
                    bloodSplatters[c].create();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Does nothing when every reserve splat is already active.
        /// </summary>
        public void addReserve() {
            for(int c = 0; c < reserve.Length; c++) {
                if(!reserve[c].active) {
                    reserve[c].create();
                    return;
                }
            }
        }

        /// <summary>
        /// Shared by both exits: it silences every sequence sound and zeroes vibration so nothing
        /// carries into the fade.
        /// </summary>
        public void end() {
            SoundEffects.chainsaw.Stop();
            SoundEffects.scream.Stop();
            SoundEffects.stopFlesh();
            SoundEffects.stopEnemyBreath();
            GamePad.SetVibration(Game1.controllingPlayers.returnControllingPlayer[0], 0.0f, 0.0f);
        }

        /// <summary>
        /// Reads player index 0 only, and counts a held button as well as a fresh press.
        /// </summary>
        public bool playerEnd() {
            if(Game1.controllingPlayers.buttonHeld(0, Buttons.A) || Game1.controllingPlayers.buttonHeld(0, Buttons.B) || Game1.controllingPlayers.buttonHeld(0, Buttons.X) || Game1.controllingPlayers.buttonHeld(0, Buttons.Y) || Game1.controllingPlayers.buttonHeld(0, Buttons.Start) || Game1.controllingPlayers.buttonHeld(0, Buttons.Back)) {
                return true;
            } else return false;
        }

        public void draw() {
            // The scene is drawn off-screen first so the fader and trial note are composited into
            // the same target.
            Game1.graphics.GraphicsDevice.SetRenderTarget(Game1.renderTargetMain);
            Game1.graphics.GraphicsDevice.Clear(Color.Black);
            Game1.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, null, null, null);
            for(int c = 0; c < bloodSplatters.Length; c++) {
                bloodSplatters[c].draw();
            }
            for(int c = 0; c < reserve.Length; c++) {
                reserve[c].draw();
            }
            Game1.spriteBatch.End();
            Game1.fader.draw();
            Game1.drawTrialModeNote();

            // final draw
            Game1.graphics.GraphicsDevice.SetRenderTarget(null);
            Game1.graphics.GraphicsDevice.Clear(Color.Black);
            // The final pass copies the target to the back buffer through messageEffect.
            Game1.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, null, null, null, Game1.messageEffect);
            Game1.spriteBatch.Draw(Game1.renderTargetMain, Vector2.Zero, Color.White);
            Game1.spriteBatch.End();
        }
    }
}
