/*
 * Runs one round of the game as a state machine: update advances whichever State is current and
 * draw renders the matching screen. start resets the house, camera, enemy and collectable flag,
 * and the round then moves from intro to controls (the help overlay fades in and out), to
 * goalMessage and then to play. Public notification methods switch state mid-round for key
 * pickups, collectable pickups, the camera-to-enemy sequence, death and escape. Pausing saves
 * previousState and restores it when the overlay fades out. The single timer field is shared by
 * the intro, the help overlay, the goal message and the escape sequence, which never run at the
 * same time. Scene rendering goes to a shadow map when the torch is on, then to renderTargetMain,
 * and is finally copied to the back buffer, sometimes through a post effect.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using MyFirstLibrary;


namespace ScaryHouse
{
    // Contains all the objects and methods needed for the gameplay scenario.

    public class Gameplay
    {
        // Gameplay objects.
        public Camera camera;
        /// <summary>
        /// The four world objects are public and are updated and drawn as a group in most states;
        /// code in this class also reaches the camera and enemy through Game1.gameplay.
        /// </summary>
        public KeyManager keys;
        public House house;
        public Enemy enemy;

        // States for the gameplay.
        private enum State { intro, controls, play, cameraToEnemy, goalMessage, collectableFound, paused, playerKilled, escaped };
        /// <summary>
        /// Selects both the update branch and the draw branch for each frame.
        /// </summary>
        private State state = State.intro;
        /// <summary>
        /// Written only by setupPause and read only when updatePause finishes, so it holds the
        /// state to resume, which is play or goalMessage because only those update branches call
        /// setupPause.
        /// </summary>
        private State previousState = State.intro;

        // Intro.
        private int escapeState = 0;
        /// <summary>
        /// Millisecond countdown shared by the intro, updateIntro, updateGoalMessage and
        /// updatePlayerEscaped; each one reloads it before using it.
        /// </summary>
        private float timer;
        /// <summary>
        /// Owns the death screen; its update and draw are the only work done in the playerKilled
        /// state.
        /// </summary>
        private BloodSplatterManager bloodSplatterManager;
        /// <summary>
        /// The message strings, positions and colours are parallel arrays indexed by line, so all
        /// three must keep the same length.
        /// </summary>
        private String[] escapedMessage = { "YOU ESCAPED...", "BUT LIVE FOREVER IN FEAR" };
        private Vector2[] escapedMessagePosition = new Vector2[2];
        private Color[] escapedMessageColor = new Color[2];

        // Introduction page.
        private Texture2D controlsTex;
        /// <summary>
        /// Alpha of the help or pause overlay; drawIntroPause draws the overlay only while this
        /// alpha is above zero.
        /// </summary>
        private Color controlsColor;
        private String pausedString = "PAUSED";
        /// <summary>
        /// loadIntroContent computes this twice: the first value only places the key icon row, and
        /// the second centres the paused text on screen.
        /// </summary>
        private Vector2 pausedVect;
        /// <summary>
        /// Step counter shared by updateIntro and updatePause; setupControlsIntro and setupPause
        /// each reset it to 0 before their sequence starts.
        /// </summary>
        private int introState;
        private Texture2D keyIcon;
        /// <summary>
        /// One source rectangle per key, cut from a horizontal strip in the keys texture.
        /// </summary>
        private Rectangle[] keyIconSource;
        private Vector2[] keyIconPositionNormal;
        private Vector2[] keyIconPositionLarge;
        /// <summary>
        /// Normal icons are half the size of the enlarged icon used for the most recently obtained
        /// key.
        /// </summary>
        private float keyIconScaleNormal = .25F;
        private float keyIconScaleLarge = .50F;
        
        // Start up messages to describe the current goal.
        private int lastKeyObtained;
        /// <summary>
        /// Two lines of goal text, centred by updateCurrentGoalPosition whenever the text changes.
        /// </summary>
        private String[] currentGoalString = new String[2];
        private Vector2[] currentGoalPosition = new Vector2[2];
        private Color currentGoalColor;
        /// <summary>
        /// Step counter for updateGoalMessage: fade in, hold, fade out.
        /// </summary>
        private int currentGoalState;

        // Collectable found.
        private bool collectableAvailable;
        /// <summary>
        /// Stays true for the rest of the round, so either setUpPlayerDead or setUpPlayerEscaped
        /// can grant the license.
        /// </summary>
        private bool collectableObtained;
        private String collectableMessage = "COLLECTABLE FOUND";
        /// <summary>
        /// Held in 0 to 5 after notifyCollectableFound; death grants licenses[collectableIndex] and
        /// escape grants licenses[collectableIndex + 6].
        /// </summary>
        private int collectableIndex;
        /// <summary>
        /// Step counter for updateCollectable: fly in, hold, fly away.
        /// </summary>
        private int collectionState;
        /// <summary>
        /// Millisecond countdown for each collection step, separate from the shared timer.
        /// </summary>
        private float collectionTimer;
        /// <summary>
        /// Rebuilt on every updateCollectable call from the eased rotation and position, then used
        /// by both passes in drawCollectable.
        /// </summary>
        private Matrix collectableWorldMatrix;
        /// <summary>
        /// The current values are eased toward the target values on each update rather than set
        /// directly.
        /// </summary>
        private Vector3 collectablePosition, collectableTargetPosition,
            collectableRotation, collectableTargetRotation;
        private Vector2 collectableMessagePosition;
        private Color collectableMessageColor;

        #region Methods
        // Constructor.

        public Gameplay(ContentManager Content)
            {
            // Creates the world objects once; start and newGameSetUp reset them for each round
            // instead of recreating them.
            enemy = new Enemy();
            camera = new Camera(new Vector3(0,150,20),Vector3.Zero, Vector3.Up);
            house = new House();
            // drawIntroPause uses each index of keys.keys to read the five-entry icon arrays, so
            // the key count must stay at or below five.
            keys = new KeyManager(5);
            bloodSplatterManager = new BloodSplatterManager(100);
            // Measures text with Game1.title.menuFont, so the title screen's font has to be loaded
            // before this constructor runs.
            loadIntroContent(Content);
            }

        // Prepares gameplay.

        public void start()
            {
            // Change game state flag.
            Game1.gameState = Game1.GameState.gameplay;

            // Do general preparations for a new game.
            newGameSetUp();

            // By default, change state to first difficulty.
            this.state = State.intro;
            }

        // New game general preparations.

        private void newGameSetUp()
            {
            // Starting at zero makes drawGamePlay use the plain copy to the back buffer instead of
            // the inverse and glitch passes.
            Game1.intensity = 0;
            // Trial mode always passes 0 as the first argument to house.create, so that input
            // never changes, while the full game passes a new random number each round.
            if (Guide.IsTrialMode)
                {
                // Setup the trial mode layout.
                house.create(0, new Point(60, 60));
                }
            else
                {
                // Generate house layout.
                house.create(Game1.random.Next(), new Point(60, 60));
                }

            // Setup new camera.
            camera.reset();

            // Create a new enemy.
            enemy.setUp();

            //Create collectable.
            setUpCollectable();

            // Intro
            timer = 2000;
            }

        // Update current game objects.

        public void update(GameTime gt)
            {
                //Switch current state.
                switch (state)
                    {
                    // The world stays frozen while the 2000 ms loaded by newGameSetUp counts down;
                    // after that the help overlay is prepared.
                    case State.intro:
                        timer -= gt.ElapsedGameTime.Milliseconds;
                        if (timer <= 0)
                            {
                            setupControlsIntro();
                            state = State.controls;
                            }
                        break;
                    case State.controls:
                        // The world runs only while the system Guide is hidden; updateIntro
                        // returns true once the help overlay has faded back out.
                        if (!Guide.IsVisible)
                            {
                            camera.update(gt);
                            keys.update(gt);
                            enemy.update(gt);
                            house.update(gt);
                            if (updateIntro(gt))
                                state = State.goalMessage;
                            }
                        break;
                    case State.play:
                        // A Guide overlay or the Start button pauses; the return skips the world
                        // update and the trial note for this frame.
                        if (Guide.IsVisible || Game1.controllingPlayers.buttonPressed(0, Buttons.Start))
                            {
                            setupPause();
                            return;
                            }
                        camera.update(gt);
                        keys.update(gt);
                        enemy.update(gt);
                        house.update(gt);
                        break;
                    // There is no pause check here, and update never leaves this state; only
                    // endCameraToEnemy switches it back to goalMessage.
                    case State.cameraToEnemy:
                        camera.update(gt);
                        keys.update(gt);
                        enemy.update(gt);
                        house.update(gt);
                        break;
                    // Same as play plus the goal text fade; updateGoalMessage switches to play
                    // when its fade-out ends.
                    case State.goalMessage:
                        if (Guide.IsVisible || Game1.controllingPlayers.buttonPressed(0, Buttons.Start))
                            {
                            setupPause();
                            return;
                            }
                        camera.update(gt);
                        keys.update(gt);
                        enemy.update(gt);
                        house.update(gt);
                        updateGoalMessage(gt);
                        break;
                    // There is no pause check while the pickup animation runs; updateCollectable
                    // switches back to play.
                    case State.collectableFound:
                        camera.update(gt);
                        keys.update(gt);
                        enemy.update(gt);
                        house.update(gt);
                        updateCollectable(gt);
                        break;
                    // Only the house keeps updating; when the overlay has faded out, the saved
                    // state resumes.
                    case State.paused:
                        house.update(gt);
                        if (updatePause())
                            state = previousState;
                        break;
                    // Nothing in update leaves this state; only a new call to start resets it to
                    // intro.
                    case State.playerKilled:
                        updatePlayerDead(gt);
                        break;
                    case State.escaped:
                        updatePlayerEscaped(gt);
                        break;
                    }
                // Runs on every frame that does not return early from the pause check above.
                Game1.updateTrialModeNote();
            }

        // Prepare player killed state.

        public void setUpPlayerDead()
            {
            // The collectable is credited only at the end of the round, when death grants the
            // first-half slot.
            if (collectableObtained)
                Game1.licenses[collectableIndex] = true;

            state = State.playerKilled;
            // From now on, update and draw do nothing but drive bloodSplatterManager.
            bloodSplatterManager.start();
            }

        // Update player killed state.

        public void updatePlayerDead(GameTime gt)
            {
            bloodSplatterManager.update(gt);
            }

        // Setup escaped message.

        private void setUpEscapedMessage()
            {
            // Centres each line on the viewport and stacks the lines one line-height apart,
            // starting transparent so changeMessageColor can fade them in.
            for (int c = 0; c < escapedMessage.Length; c++)
                {
                escapedMessageColor[c] = new Color(0,0,0,0);

                // The measured size is stored in the position slot first and then turned into a
                // position.
                escapedMessagePosition[c] = Game1.title.menuFont.MeasureString(escapedMessage[c]);
                escapedMessagePosition[c].X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - escapedMessagePosition[c].X * .5F;
                escapedMessagePosition[c].Y = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.Y - escapedMessagePosition[c].Y * .5F
                    + c * escapedMessagePosition[c].Y;
                }
            }

        // Prepare player escaped state.

        public void setUpPlayerEscaped()
            {
            // Prepare music.
            Music.stopCurrentTrack();
            // Stop enemy breath.
            SoundEffects.stopEnemyBreath();
            // Play sad sound.

            SoundEffects.sadEnd.Play();

            // The sequence restarts at step 0, which waits on Game1.fader before any text appears.
            escapeState = 0;
            state = State.escaped;
            Game1.fader.setUp(true, 255, 1);
            this.setUpEscapedMessage();

            // An escape credits the second-half slot, offset by 6 from the slot a death would
            // credit.
            if (collectableObtained)
                Game1.licenses[collectableIndex + 6] = true;
            }

        // Update player escaped state.

        public void updatePlayerEscaped(GameTime gt)
            {
            // Each step runs once per update and moves to the next step only when its fade or
            // countdown finishes.
            switch (escapeState)
                {
                case 0:
                    // The house keeps updating under the fader during step 0.
                    house.update(gt);
                    if (Game1.fader.update())
                        escapeState++;
                    break;
                case 1:
                    // At 5 per call, the first line reaches full white from transparent in 51
                    // updates (51 × 5 = 255).
                    if(changeMessageColor(0, false, 5))
                        {
                        escapeState++;
                        // Starts a 2500 ms gap before the second line begins to fade in.
                        timer = 2500;
                        }
                    break;
                case 2:
                    timer -= gt.ElapsedGameTime.Milliseconds;
                    if (timer <= 0)
                        {
                        // The timer stays at or below zero while the second line fades in, so this
                        // branch runs again on each update until the fade completes.
                        if (changeMessageColor(1, false, 5))
                            {
                            escapeState++;
                            timer = 10000;
                            }
                        }
                    break;
                case 3:
                    timer -= gt.ElapsedGameTime.Milliseconds;
                    // Button A cuts the 10000 ms hold short.
                    if (timer <= 0 || Game1.controllingPlayers.buttonPressed(0,Buttons.A))
                        {
                        escapeState++;
                        }
                    break;
                case 4:
                    if(changeMessageColor(0, true, 5))
                        {
                        Game1.escapes++;
                        Game1.title.saveThenRestartTitle();
                        }
                    for (int c = 1; c < escapedMessageColor.Length; c++)
                        {
                        escapedMessageColor[c] = escapedMessageColor[0];
                        }
                    break;
                }
            }

        // Update escape message color.

        private bool changeMessageColor(int index, bool fade, byte increment)
            {
            // Moves alpha by increment toward 0 (fade) or 255 and sets R, G and B equal to alpha,
            // giving white scaled by opacity. It returns true when the target is reached,
            // including when alpha already started there.
            if(fade)
                {
                if (escapedMessageColor[index].A > 0)
                    {
                    // The subtraction is done in int, so an underflow shows as a negative number.
                    // With A = 3 and increment 5, 3 − 5 = −2, so the colour snaps to transparent
                    // and the method returns true.
                    if (escapedMessageColor[index].A - increment >= 0)
                        {
                        escapedMessageColor[index].A -= increment;
                        escapedMessageColor[index].R = escapedMessageColor[index].A;
                        escapedMessageColor[index].G = escapedMessageColor[index].A;
                        escapedMessageColor[index].B = escapedMessageColor[index].A;
                        }
                    else
                        escapedMessageColor[index] = new Color(0, 0, 0, 0);
                    return (escapedMessageColor[index].A == 0);
                    }
                else
                    return true;
                }
            else
                {
                if (escapedMessageColor[index].A < 255)
                    {
                    // The addition is also int, so with A = 253 and increment 5 the result is 258,
                    // and the colour snaps to opaque white instead of wrapping around.
                    if (escapedMessageColor[index].A + increment <= 255)
                        {
                        escapedMessageColor[index].A += increment;
                        escapedMessageColor[index].R = escapedMessageColor[index].A;
                        escapedMessageColor[index].G = escapedMessageColor[index].A;
                        escapedMessageColor[index].B = escapedMessageColor[index].A;
                        }
                    else
                        escapedMessageColor[index] = new Color(255, 255, 255, 255);
                    return (escapedMessageColor[index].A == 255);
                    }
                else
                    return true;
                }
            }

        // Draw player escaped state.

        private void drawPlayerEscaped()
            {
            // Step 0 renders the frozen scene with the fader on top; steps 1 to 4 show only the
            // message text over black.
            switch (escapeState)
                {
                case 0:
                    // The shadow-map pass runs only with the torch on; otherwise the scene pass
                    // runs with no shadow map set.
                    if (camera.torchOn)
                        {
                        // Render scene in shadow map.
                        Game1.graphics.GraphicsDevice.SetRenderTarget(Game1.renderTargetShadowMap);
                        Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
                        camera.draw("ShadowMap");
                        house.draw("ShadowMap");
                        keys.draw("ShadowMap");
                        enemy.draw("ShadowMap");

                        // Render scene to combine with shadow map.
                        Game1.graphics.GraphicsDevice.SetRenderTarget(Game1.renderTargetMain);
                        Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
                        // Assigned only after renderTargetMain is bound, because XNA does not
                        // allow a render target to be used as a texture while it is still set.
                        Game1.shadowMap = Game1.renderTargetShadowMap;
                        }
                    else
                        {
                        // Render scene to combine with shadow map.
                        Game1.graphics.GraphicsDevice.SetRenderTarget(Game1.renderTargetMain);
                        Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
                        }

                    camera.draw("ShadowedScene");
                    house.draw("ShadowedScene");
                    keys.draw("ShadowedScene");
                    enemy.draw("ShadowedScene");

                    // Prepare to draw main scene buffer.
                    Game1.shadowMap = null;
                    camera.drawScreenEffects();
                    // The fader is drawn into renderTargetMain over the scene, so it is part of
                    // the copy to the back buffer below.
                    Game1.fader.draw();
                    Game1.drawDisc(Game1.spriteBatch);

                    // Draw main screen buffer.
                    Game1.graphics.GraphicsDevice.SetRenderTarget(null);
                    // Copies renderTargetMain to the back buffer, stretched to
                    // ScreenSize.screenBounds with no post effect.
                    Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
                    Game1.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null);
                    Game1.spriteBatch.Draw(Game1.renderTargetMain, ScreenSize.screenBounds, Color.White);
                    Game1.spriteBatch.End();
                    break;
                // Steps 1 to 4 look the same; only the message colours change between them.
                case 1:
                    drawEscapeWithText();
                    break;
                case 2:
                    drawEscapeWithText();
                    break;
                case 3:
                    drawEscapeWithText();
                    break;
                case 4:
                    drawEscapeWithText();
                    break;
                }
            }

        // Draw the escape screen with only the message text.

        private void drawEscapeWithText()
            {
             // Draw main screen buffer.
            Game1.graphics.GraphicsDevice.SetRenderTarget(Game1.renderTargetMain);
            // The scene is not drawn, so the text sits on black with the fader under it.
            Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);

            Game1.fader.draw();
            Game1.spriteBatch.Begin();
            for (int c = 0; c < escapedMessage.Length; c++)
                {
                Game1.spriteBatch.DrawString(Game1.title.menuFont, escapedMessage[c], escapedMessagePosition[c]
                    , escapedMessageColor[c]);
                }
                Game1.spriteBatch.End();
                Game1.drawDisc(Game1.spriteBatch);

            // Draw main screen buffer.
                Game1.graphics.GraphicsDevice.SetRenderTarget(null);
                // The same plain copy to the back buffer as in the scene path.
                Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
                    Game1.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null);
                    Game1.spriteBatch.Draw(Game1.renderTargetMain, ScreenSize.screenBounds, Color.White);
                    Game1.spriteBatch.End();
            }

        // Draws the gameplay.

        public void draw()
            {
            // Most states share drawGamePlay; the collectable, death and escape states each have
            // their own renderer.
            switch (state)
                {
                case State.intro:
                    drawGamePlay();
                    break;
                case State.controls:
                    drawGamePlay();
                    break;
                case State.play:
                    drawGamePlay();
                    break;
                case State.cameraToEnemy:
                    drawGamePlay();
                    break;
                case State.goalMessage:
                    drawGamePlay();
                    break;
                case State.collectableFound:
                    drawCollectable();
                    break;
                case State.paused:
                    drawGamePlay();
                    break;
                case State.playerKilled:
                    bloodSplatterManager.draw();
                    break;
                case State.escaped:
                    drawPlayerEscaped();
                    break;
                }
            }

        // Draws main gameplay screen.

        public void drawGamePlay()
            {
            // Two-pass shadow rendering: the world goes into the shadow map first, then into
            // renderTargetMain with the map bound, and the result is copied to the back buffer.
            if (camera.torchOn)
                {
                // Render scene in shadow map.
                Game1.graphics.GraphicsDevice.SetRenderTarget(Game1.renderTargetShadowMap);
                Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
                // Each object takes a technique name and draws itself with that technique.
                camera.draw("ShadowMap");
                house.draw("ShadowMap");
                keys.draw("ShadowMap");
                enemy.draw("ShadowMap");

                // Render scene to combine with shadow map.
                Game1.graphics.GraphicsDevice.SetRenderTarget(Game1.renderTargetMain);
                Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
                // Set only after leaving the shadow-map target so the scene pass can sample it; it
                // is cleared back to null once the scene pass is done.
                Game1.shadowMap = Game1.renderTargetShadowMap;
                }
            else
                {
                // Render scene to combine with shadow map.
                Game1.graphics.GraphicsDevice.SetRenderTarget(Game1.renderTargetMain);
                Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
                }

            camera.draw("ShadowedScene");
            house.draw("ShadowedScene");
            keys.draw("ShadowedScene");
            enemy.draw("ShadowedScene");

            // Prepare to draw main scene buffer.
            Game1.shadowMap = null;
            camera.drawScreenEffects();
            // The help, pause and goal overlays are drawn into renderTargetMain, so they also pass
            // through the inverse and glitch effects below.
            drawIntroPause();
            Game1.drawDisc(Game1.spriteBatch);
            Game1.drawTrialModeNote();

            // When intensity is above zero, the frame is drawn twice more: through inverseEffect
            // into renderTargetMain2, then through glitchEffect to the back buffer.
            if (Game1.intensity > 0)
                {
                // Draw main screen buffer with inverse effect.
                Game1.graphics.GraphicsDevice.SetRenderTarget(Game1.renderTargetMain2);
                Game1.graphics.GraphicsDevice.Clear(Color.Black);
                // A new value in [0, 1) on each frame makes the inverse effect's offset change
                // from frame to frame.
                Game1.inverseEffect.Parameters["RandomOffset"].SetValue((float)Game1.random.NextDouble());
                Game1.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.inverseEffect);
                Game1.spriteBatch.Draw(Game1.renderTargetMain, ScreenSize.screenBounds, Color.White);
                Game1.spriteBatch.End();

                // Draw main screen buffer.
                Game1.graphics.GraphicsDevice.SetRenderTarget(null);
                Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
                Game1.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.glitchEffect);
                Game1.spriteBatch.Draw(Game1.renderTargetMain2, ScreenSize.screenBounds, Color.White);
                Game1.spriteBatch.End();
                }
            else
                {
                // Draw main screen buffer.
                Game1.graphics.GraphicsDevice.SetRenderTarget(null);
                Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
                Game1.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null);
                Game1.spriteBatch.Draw(Game1.renderTargetMain, ScreenSize.screenBounds, Color.White);
                Game1.spriteBatch.End();
                }
            }

        // Prepare the effect with the current camera for the given technique.

        private void DrawScene(String technique)
            {
            //Prepare draw for shadow mapping.
            Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
            Game1.effect.Parameters["xCamerasViewProjection"].SetValue(camera.view * camera.projection);
            Game1.effect.Parameters["xLightsViewProjection"].SetValue(camera.view * camera.projection);
            Game1.effect.Parameters["xWorld"].SetValue(Matrix.Identity);
            Game1.effect.Parameters["xLightPos"].SetValue(camera.position);
            Game1.effect.Parameters["xLightPower"].SetValue(2f);
            Game1.effect.Parameters["xAmbient"].SetValue(Constants.ambientLight);
            Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
            Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);

            // Apply each pass.
            foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
                {
                pass.Apply();
                }
            }

        // Notifies the Gameplay class that a key is obtained.

        public void keyObtainedNotification(int keyIndex)
            {
            // Stored before changeCurrentGoal runs, because that method reads it to choose the
            // text.
            lastKeyObtained = keyIndex;
            // changeStage is called on every key pickup; the goal message is shown for any return
            // value other than 5, and for 5 the state is left unchanged.
            if (enemy.changeStage() != 5)
                {
                state = State.goalMessage;
                // Restarts the goal fade from its first step for the new text.
                currentGoalState = 0;
                changeCurrentGoal();
                }
            }

        // Loads the content specific to the intro.

        private void loadIntroContent(ContentManager Content)
            {
            controlsTex = Content.Load<Texture2D>("helpScreen");

            // This first position is temporary: X centres the text on 640 and Y sits 1.5 text
            // heights above 648. The key icon row below is placed from it.
            pausedVect = Game1.title.menuFont.MeasureString(pausedString);
            pausedVect.X = 640 - pausedVect.X * .5F;
            pausedVect.Y = 648 - pausedVect.Y * 1.5F;

            keyIcon = Content.Load<Texture2D>("keys");
            keyIconSource = new Rectangle[5];
            // Splits the strip into five equal frames. The integer expression c * Width / 5 is
            // worked out left to right, so a 500-pixel strip gives frames 100 wide at x = 0, 100,
            // 200, 300 and 400.
            for (int c = 0; c < keyIconSource.Length; c++)
                keyIconSource[c] = new Rectangle(c * keyIcon.Width / keyIconSource.Length, 0, keyIcon.Width / keyIconSource.Length, keyIcon.Height);
            keyIconPositionNormal = new Vector2[5];
            keyIconPositionLarge = new Vector2[5];
            for (int c = 0; c < keyIconPositionNormal.Length; c++)
                {
                // Both rows use slots one enlarged-icon width apart. With 100-pixel frames,
                // enlarged icons start at 515 + 50c and normal icons at 527.5 + 50c, so each
                // normal icon is centred in the slot of the enlarged one (slot centre 540 + 50c).
                // Both rows end at the same bottom edge.
                keyIconPositionNormal[c] = new Vector2(640 - keyIconSource[0].Width * keyIconScaleLarge * 2.0F
                    + keyIconSource[0].Width * keyIconScaleLarge * c
                    - keyIconSource[0].Width * keyIconScaleNormal * 0.5F, pausedVect.Y - keyIconSource[0].Height * keyIconScaleNormal);
                keyIconPositionLarge[c] = new Vector2(640 - keyIconSource[0].Width * keyIconScaleLarge * 2.5F
                    + keyIconSource[0].Width * keyIconScaleLarge * c, pausedVect.Y - keyIconSource[0].Height * keyIconScaleLarge);
                }

            // Overwrites the temporary value with a position centred on (640, 360) for the paused
            // text.
            pausedVect = Game1.title.menuFont.MeasureString(pausedString);
            pausedVect.X = 640 - pausedVect.X * .5F;
            pausedVect.Y = 360 - pausedVect.Y * .5F;
            }

        // Prepare the intro state.
        private void setupControlsIntro()
            {
            // The help overlay starts fully transparent.
            introState = 0;
            controlsColor = new Color(0,0,0,0);
            // The first goal text is set here but stays transparent until updateGoalMessage fades
            // it in after the help overlay.
            setUpCurrentGoal();
            }

        // Prepare the pause state.

        private void setupPause()
            {
            //If the enemy is active, pause the sound.
            if (SoundEffects.shriek.State == SoundState.Playing)
                {
                // The shriek is paused only if it is playing, and intensity is changed to 0 in the
                // same case.
                SoundEffects.shriek.Pause();
                Game1.changeIntensity(0);
                }

            introState = 0;
            // Saved before the overwrite so updatePause can return to play or goalMessage.
            previousState = this.state;
            state = State.paused;
            // The pause overlay fades in from transparent using the same colour field as the help
            // screen.
            controlsColor = new Color(0, 0, 0, 0);
            }

        // Update the intro state.
        public bool updateIntro(GameTime gt)
            {
            // Step 0 fades the help overlay in, step 1 holds it for 5000 ms, and step 2 fades it
            // out. The method returns true only on the update where that fade-out completes.
            switch (introState)
                {
                case 0:
                    // Fades at rate 1, compared with 10 for the pause and goal fades.
                    if (Fader.changeColor(ref controlsColor, 1, 255))
                        {
                        introState++;
                        timer = 5000;
                        }
                    break;
                case 1:
                    timer -= gt.ElapsedGameTime.Milliseconds;
                    if (timer <= 0)
                        {
                        introState++;
                        }
                    break;
                case 2:
                    if (Fader.changeColor(ref controlsColor, 1, 0))
                        {
                        return true;
                        }
                    break;
                }
            return false;
            }

        // Update the pause state.
        public bool updatePause()
            {
            // Step 0 fades the pause overlay in, step 1 waits for a face button or Start, and step
            // 2 fades out and returns true to restore the saved state.
            switch (introState)
                {
                case 0:
                    if (Fader.changeColor(ref controlsColor, 10, 255))
                        {
                        introState++;
                        }
                    // The goal text is raised along with the overlay, so it is never dimmer than
                    // the overlay while pausing.
                    if (currentGoalColor.A < controlsColor.A)
                        currentGoalColor = controlsColor;
                    break;
                case 1:
                    if (Game1.controllingPlayers.buttonPressed(0, Buttons.A) ||
                        Game1.controllingPlayers.buttonPressed(0, Buttons.B) ||
                        Game1.controllingPlayers.buttonPressed(0, Buttons.X) ||
                        Game1.controllingPlayers.buttonPressed(0, Buttons.Y) ||
                        Game1.controllingPlayers.buttonPressed(0, Buttons.Start))
                        introState++;
                    break;
                case 2:
                    if (Fader.changeColor(ref controlsColor, 10, 0))
                        {
                        currentGoalColor = controlsColor;
                        return true;
                        }
                    // During the fade-out the goal text tracks the overlay all the way to
                    // transparent.
                    currentGoalColor = controlsColor;
                    break;
                }
            return false;
            }

        // Draw intro and pause screens.

        public void drawIntroPause()
            {
            // The overlay branch takes priority: the jittered goal text is drawn only when no
            // overlay is visible.
            if (controlsColor.A > 0)
                {
                Game1.spriteBatch.Begin();
                Game1.spriteBatch.Draw(controlsTex, Vector2.Zero, controlsColor);

                // The paused text and the goal lines appear only in the paused state, not on the
                // intro help screen.
                if (state == State.paused)
                    {
                    Game1.spriteBatch.DrawString(Game1.title.menuFont, pausedString, pausedVect, controlsColor);
                    for (int c = 0; c < currentGoalPosition.Length; c++)
                        {
                        Game1.spriteBatch.DrawString(Game1.title.menuFont, currentGoalString[c], currentGoalPosition[c], currentGoalColor);
                        }
                    }

                // Only keys the player holds are drawn; the last key obtained uses the enlarged
                // icon and position.
                for (int c = 0; c < keys.keys.Length; c++)
                    {
                    if (keys.playerHasKey(c))
                        {
                        if (c == lastKeyObtained)
                            {
                            Game1.spriteBatch.Draw(keyIcon, keyIconPositionLarge[c], keyIconSource[c], controlsColor, 0, Vector2.Zero, keyIconScaleLarge, SpriteEffects.None, 0);
                            }
                        else
                            {
                            Game1.spriteBatch.Draw(keyIcon, keyIconPositionNormal[c], keyIconSource[c], controlsColor, 0, Vector2.Zero, keyIconScaleNormal, SpriteEffects.None, 0);
                            }
                        }
                    }

                Game1.spriteBatch.End();
                // Restores the depth and blend states that SpriteBatch changes, so the 3D passes
                // drawn afterwards are not affected.
                Game1.graphics.GraphicsDevice.DepthStencilState = Game1.dss;
                Game1.graphics.GraphicsDevice.BlendState = BlendState.Opaque;
                }
            else if(currentGoalColor.A > 0)
                {
                Game1.spriteBatch.Begin();
                for (int c = 0; c < currentGoalPosition.Length; c++)
                    {
                    Game1.spriteBatch.DrawString(Game1.title.menuFont, currentGoalString[c],
                        currentGoalPosition[c] + new Vector2(Game1.random.Next(-5, 6), Game1.random.Next(-3, 4)),
                        new Color((int)currentGoalColor.R, 0, 0, (int)currentGoalColor.A));
                    Game1.spriteBatch.DrawString(Game1.title.menuFont, currentGoalString[c], currentGoalPosition[c], currentGoalColor);
                    }
                Game1.spriteBatch.End();
                Game1.graphics.GraphicsDevice.DepthStencilState = Game1.dss;
                Game1.graphics.GraphicsDevice.BlendState = BlendState.Opaque;
                }
            }

        // Prepares the starting current goal message.

        private void setUpCurrentGoal()
            {
            // Resets the fade step and makes the text transparent before setting the first goal.
            currentGoalState = 0;
            currentGoalColor = new Color(0, 0, 0, 0);

            currentGoalString[0] = "SEARCH THE MAIN HALL";
            currentGoalString[1] = "FOR THE FIRST KEY";
            updateCurrentGoalPosition();
            }

        // Change current goal message.

        private void changeCurrentGoal()
            {
            // Key 0 switches the goal to the front door, keys 1 to 4 name a wing to search, and
            // any other index leaves the current text unchanged.
            switch (lastKeyObtained)
                {
                case 0:
                    currentGoalString[0] = "GET TO THE FRONT DOOR";
                    currentGoalString[1] = "TO ESCAPE THE MANSION";
                    break;
                case 1:
                    currentGoalString[0] = "SEARCH THE CLUB WING";
                    currentGoalString[1] = "TO FIND THE NEXT KEY";
                    break;
                case 2:
                    currentGoalString[0] = "SEARCH THE SPADE WING";
                    currentGoalString[1] = "TO FIND THE NEXT KEY";
                    break;
                case 3:
                    currentGoalString[0] = "SEARCH THE HEART WING";
                    currentGoalString[1] = "TO FIND THE NEXT KEY";
                    break;
                case 4:
                    currentGoalString[0] = "SEARCH THE DIAMOND WING";
                    currentGoalString[1] = "TO FIND THE NEXT KEY";
                    break;
                }
            updateCurrentGoalPosition();
            }

        // Update the position of the current goal message.

        private void updateCurrentGoalPosition()
            {
            // Centres each line in X and stacks the two lines above the bottom tenth of the
            // viewport.
            for (int c = 0; c < currentGoalPosition.Length; c++)
                {
                currentGoalPosition[c] = Game1.title.menuFont.MeasureString(currentGoalString[c]);
                currentGoalPosition[c].X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - currentGoalPosition[c].X * .5F;
                currentGoalPosition[c].Y = Game1.graphics.GraphicsDevice.Viewport.Bounds.Height * .9F - currentGoalPosition[c].Y * (1.5F - c);
                }
            }

        // Update current goal meassage.

        public void updateGoalMessage(GameTime gt)
            {
            // Steps: fade in at rate 10, hold for 5000 ms, then fade out and hand over to play.
            switch (currentGoalState)
                {
                case 0:
                    if (Fader.changeColor(ref currentGoalColor, 10, 255))
                        {
                        currentGoalState++;
                        timer = 5000;
                        }
                    break;
                case 1:
                    timer -= gt.ElapsedGameTime.Milliseconds;
                    if(timer <= 0)
                        currentGoalState++;
                    break;
                case 2:
                    if (Fader.changeColor(ref currentGoalColor, 10, 0))
                        state = State.play;
                    break;
                }
            }

        // Collectable stuff here. ------------------------

        private void setUpCollectable()
            {
            // Both flags reset at the start of each round.
            collectableObtained = false;
            collectableAvailable = false;
            // If every license is already true, collectableAvailable stays false and
            // notifyCollectableFound ignores pickups this round.
            for (int c = 0; c < Game1.licenses.Length; c++)
                {
                if (!Game1.licenses[c])
                    {
                    collectableAvailable = true;
                    break;
                    }
                }
            }

        // Notifies the Gameplay class that a collectable is found.

        public void notifyCollectableFound(Vector3 position)
            {
            // Only the first pickup of a round counts; later calls do nothing.
            if (collectableAvailable)
                {
                collectableAvailable = false;
                collectableObtained = true;
                collectableMessageColor = new Color(0, 0, 0, 0);
                // Placed like the first goal line: centred, 1.5 line heights above 90% of the
                // viewport height.
                collectableMessagePosition = Game1.title.menuFont.MeasureString(collectableMessage);
                collectableMessagePosition.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - collectableMessagePosition.X * .5F;
                collectableMessagePosition.Y = Game1.graphics.GraphicsDevice.Viewport.Bounds.Height * .9F - collectableMessagePosition.Y * 1.5F;

                // The object starts where it was found and is eased toward the camera by
                // updateCollectable.
                collectablePosition = position;
                collectableTargetPosition = position;
                state = State.collectableFound;
                collectionState = 0;
                collectionTimer = 1000F;
                // Picks a random slot from 0 to 11. If that slot is already earned, the first
                // unearned slot is used instead, and the result is then reduced to 0–5. For
                // example, a draw of 9 with slot 9 earned and slot 2 the first unearned gives 2,
                // and a draw of 8 that is unearned also gives 8 % 6 = 2.
                collectableIndex = Game1.random.Next(0, 12);

                if(Game1.licenses[collectableIndex])
                    {
                    for (int c = 0; c < Game1.licenses.Length; c++)
                        {
                        if (!Game1.licenses[c])
                            {
                            collectableIndex = c;
                            break;
                            }
                        }
                    }
                collectableIndex %= 6;
                
                // The reduced index from 0 to 5 selects the pickup shown by additionalContent.
                Game1.titleAnimation.additionalContent.setUpLicensePickUp(collectableIndex);
                collectableRotation = Vector3.Zero;
                // The target rotation copies the camera's rotation with its X negated, the same
                // mapping that updateCollectable applies on every update.
                collectableTargetRotation.X = -Game1.gameplay.camera.rotation.X;
                collectableTargetRotation.Y = Game1.gameplay.camera.rotation.Y;
                collectableTargetRotation.Z = 0;

                SoundEffects.collectableFound.Play();
                }
            }

        // Update the logic for a found collectable.

        private void updateCollectable(GameTime gt)
            {
            // Step 0 lasts at least 1000 ms and until the message is fully visible, step 1 holds
            // for 1000 ms, and step 2 lasts at least 1000 ms and until the message has faded out.
            switch (collectionState)
                {
                case 0:
                    collectionTimer -= gt.ElapsedGameTime.Milliseconds;
                    // Fader.changeColor is on the left of the &&, so it is called on every update
                    // and the fade progresses while the timer is still running. In the update
                    // where both are done, the else branch is skipped and the object does not
                    // move.
                    if (Fader.changeColor(ref collectableMessageColor, 10, 255) && collectionTimer <= 0)
                        {
                        collectionState++;
                        collectionTimer = 1000;
                        }
                    else
                        {
                        // The target is 25 units straight ahead of the camera: local (0, 0, −25)
                        // is rotated by the camera's pitch and yaw, and each update closes 25% of
                        // the remaining gap.
                        collectableTargetPosition = Game1.gameplay.camera.position + Vector3.Transform(new Vector3(0, 0, -25), Matrix.CreateRotationX(-Game1.gameplay.camera.rotation.X) * Matrix.CreateRotationY(-Game1.gameplay.camera.rotation.Y));
                        collectablePosition = Vector3.Lerp(collectablePosition, collectableTargetPosition, .25F);
                        }
                    break;
                case 1:
                    collectableTargetPosition = Game1.gameplay.camera.position + Vector3.Transform(new Vector3(0, 0, -25), Matrix.CreateRotationX(-Game1.gameplay.camera.rotation.X) * Matrix.CreateRotationY(-Game1.gameplay.camera.rotation.Y));
                    collectablePosition = Vector3.Lerp(collectablePosition, collectableTargetPosition, .25F);
                    
                    collectionTimer -= gt.ElapsedGameTime.Milliseconds;
                    if (collectionTimer <= 0)
                        {
                        collectionState++;
                        collectionTimer = 1000;
                        }
                    break;
                case 2:
                    collectionTimer -= gt.ElapsedGameTime.Milliseconds;
                    if (Fader.changeColor(ref collectableMessageColor, 10, 0) && collectionTimer <= 0)
                        {
                        state = State.play;
                        }
                    else
                        {
                        // While the object leaves, the target drops 100 units below the view, and
                        // the slower 5% lerp makes it sink away.
                        collectableTargetPosition = Game1.gameplay.camera.position + Vector3.Transform(new Vector3(0, -100, -25), Matrix.CreateRotationX(-Game1.gameplay.camera.rotation.X) * Matrix.CreateRotationY(-Game1.gameplay.camera.rotation.Y));
                        collectablePosition = Vector3.Lerp(collectablePosition, collectableTargetPosition, .05F);
                        }
                    break;
                }
            // The rotation is updated in every step, so the object keeps facing the camera.
            collectableTargetRotation.X = -Game1.gameplay.camera.rotation.X;
            collectableTargetRotation.Y = Game1.gameplay.camera.rotation.Y;
            // Keeps the yaw lerp on the short way around. With current 3.0 and target −3.0, the
            // gap of 6 is more than π, so current becomes 3.0 − 2π ≈ −3.283 and then moves only
            // about 0.03 toward −3.0.
            if (Math.Abs(collectableTargetRotation.Y - collectableRotation.Y) > Math.PI)
                collectableRotation.Y += (collectableRotation.Y > collectableTargetRotation.Y) ? -(float)Math.PI * 2 : (float)Math.PI * 2;
            collectableRotation = Vector3.Lerp(collectableRotation, collectableTargetRotation, 0.1F);
            // Yaw is negated when the matrix is built, and the translation is applied after the
            // rotation so the object turns in place.
            collectableWorldMatrix = Matrix.CreateFromYawPitchRoll(-collectableRotation.Y, collectableRotation.X, collectableRotation.Z)
                * Matrix.CreateTranslation(collectablePosition);
            }

        // Draw collectable state.

        private void drawCollectable()
            {
            // The same two-pass scene as drawGamePlay, with the pickup model added to both passes
            // using the matrix from updateCollectable.
            if (camera.torchOn)
                {
                // Render scene in shadow map.
                Game1.graphics.GraphicsDevice.SetRenderTarget(Game1.renderTargetShadowMap);
                Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
                camera.draw("ShadowMap");
                house.draw("ShadowMap");
                keys.draw("ShadowMap");
                enemy.draw("ShadowMap");

                Game1.titleAnimation.additionalContent.drawLicensePickUp("ShadowMap", collectableWorldMatrix);

                // Render scene to combine with shadow map.
                Game1.graphics.GraphicsDevice.SetRenderTarget(Game1.renderTargetMain);
                Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
                Game1.shadowMap = Game1.renderTargetShadowMap;
                }
            else
                {
                // Render scene to combine with shadow map.
                Game1.graphics.GraphicsDevice.SetRenderTarget(Game1.renderTargetMain);
                Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
                }

            camera.draw("ShadowedScene");
            house.draw("ShadowedScene");
            keys.draw("ShadowedScene");
            enemy.draw("ShadowedScene");

            Game1.titleAnimation.additionalContent.drawLicensePickUp("ShadowedScene", collectableWorldMatrix);

            // Prepare to draw main scene buffer.
            Game1.shadowMap = null;
            camera.drawScreenEffects();

            // The message is drawn into renderTargetMain only while it is at least partly visible.
            if (collectableMessageColor.A > 0)
                {
                Game1.spriteBatch.Begin();
                Game1.spriteBatch.DrawString(Game1.title.menuFont, collectableMessage, collectableMessagePosition, collectableMessageColor);
                Game1.spriteBatch.End();
                Game1.graphics.GraphicsDevice.DepthStencilState = Game1.dss;
                Game1.graphics.GraphicsDevice.BlendState = BlendState.Opaque;
                }

            Game1.drawDisc(Game1.spriteBatch);
            Game1.drawTrialModeNote();

                // Draw main screen buffer.
            Game1.graphics.GraphicsDevice.SetRenderTarget(null);
            Game1.graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
            // This state always ends with the inverse effect, whatever the intensity, and skips
            // the glitch pass.
            Game1.inverseEffect.Parameters["RandomOffset"].SetValue((float)Game1.random.NextDouble());
            Game1.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.inverseEffect);
            Game1.spriteBatch.Draw(Game1.renderTargetMain, ScreenSize.screenBounds, Color.White);
            Game1.spriteBatch.End();
            }

        // Collectable stuff here. ^ ------------------------

        public void startCameraToEnemy()
            {
            // The enemy and the camera are both prepared before the state switch, so the next
            // update runs the cameraToEnemy branch.
            enemy.setUpCameraToEnemy();
            camera.setUpCameraToEnemy();
            state = State.cameraToEnemy;
            }

        /// <summary>
        /// Hands control back through goalMessage so the goal text for lastKeyObtained fades in
        /// again from its first step.
        /// </summary>
        public void endCameraToEnemy()
            {
            Game1.gameplay.enemy.endCameraToEnemy();
            currentGoalState = 0;
            changeCurrentGoal();
            state = State.goalMessage;
            }
        #endregion
        }
    }
