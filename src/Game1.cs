/*
 * Runs the game loop as a state machine that moves from the logo screen through content loading
 * and the title to gameplay and exit, and holds shared graphics, audio and settings as static
 * fields for the rest of the game. LoadContent does fast loads on the main thread and starts a
 * background thread for the heavy loads; Update waits on that thread's busy flag before leaving
 * the loading screen. Each non-gameplay state renders into renderTargetMain, which drawToScreen
 * then scales to the screen with the save icon on top. While a trial-mode purchase prompt or
 * marketplace is pending, Update pauses the state machine and only polls the Guide.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using MyFirstLibrary;
using System.Threading;


namespace ScaryHouse
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        public static GraphicsDeviceManager graphics;
        public static Random random = new Random();
        public static DepthStencilState dss = new DepthStencilState() { DepthBufferEnable = true };
        public static BasicEffect basicEffect;
        public static Effect effect;
        public static Effect inverseEffect;
        public static Effect glitchEffect;
        public static Effect messageEffect;
        public static RenderTarget2D renderTargetShadowMap;
        public static RenderTarget2D renderTargetMain;
        public static RenderTarget2D renderTargetMain2;
        public static Texture2D shadowMap;
        public static Texture2D torchLight;
        public static SpriteBatch spriteBatch;
        public static Texture2D tex;
        /// <summary>
        /// Falls back to half volume until the title menu exists; after that the menu's percentage
        /// setting is scaled to 0..1, so a setting of 70 gives 0.7f.
        /// </summary>
        public static float musicVolume { get { return title == null ? 0.5f : title.audioVisualOptions.setMusicVol / 100f; } }
        public static int fxVolume = 50;
        public static int deaths = 0;
        public static int escapes = 0;
        public static bool[] licenses = new bool[12];
        public static byte xSensitivity = 4;
        public static byte ySensitivity = 2;
        public static Fader fader = new Fader();
        public static WhiteFader whiteFader = new WhiteFader();
        /// <summary>
        /// Set true just before the matching thread starts and cleared by the thread's last
        /// statement, so Update can poll it to know the background load has finished.
        /// </summary>
        public static bool backgroundThreadOccupiedProcessor3 = false;
        public static bool backgroundThreadOccupiedProcessor4 = false;
        public static bool backgroundThreadOccupiedProcessor5 = false;
        public enum GameState { logoScreen, loadingContent, title, gameplay, exit }
        /// <summary>
        /// Starts at the logo screen; Update and Draw both switch on this value each frame.
        /// </summary>
        public static GameState gameState = GameState.logoScreen;
        public static ControllingPlayers controllingPlayers = new ControllingPlayers();
        public static Storage storage = new Storage();
        /// <summary>
        /// While true, the save icon stays faded in and the exit state keeps running instead of
        /// calling Exit.
        /// </summary>
        public static bool accessingStorage = false;

        public static Title title;
        public static TitleAnimation titleAnimation;
        public static Gameplay gameplay;
        private LogoScreen logoScreen;

        public static bool invertY;

        public static Thread backgroundThreadProcessor3;
        public static Thread backgroundThreadProcessor4;
        public static Thread backgroundThreadProcessor5;

        public Game1()
            : base()
        {
            // Preferred size is set here so the back buffer matches the 1280x720 render targets
            // that drawToScreen scales from.
            graphics = new GraphicsDeviceManager(this);

            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";

            // GamerServicesComponent must be registered for the Guide and Gamer calls used by the
            // trial-mode purchase flow.
            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));
        }

        protected override void Initialize()
        {
            PerformanceHelper.InitializeWithGame(this);

            // Music is loaded and started before base.Initialize, which calls LoadContent, so the
            // title music already plays during the logo screen.
            Music.loadContent(Content);
            Music.playTitleMusic();

            base.Initialize();
        }

        // Utilise this method to load all start up content for the xbox 
        protected override void LoadContent()
        {
            ScreenSize.setBaseScreenSize(1280, 720);
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // The logo is centred on the viewport; it and the other main-thread loads must be
            // ready before the first Draw, because the background thread only supplies gameplay
            // content.
            logoScreen = new LogoScreen(this.Content.Load<Texture2D>("prototypeLogo3BW"), new Vector2(GraphicsDevice.Viewport.Bounds.Center.X, GraphicsDevice.Viewport.Bounds.Center.Y));

            loadDisc(Content);

            // The shadow map target is a 1536x1536 square with mipmaps and a 24-bit depth buffer;
            // the main target matches the back buffer and also needs depth for 3D scenes, while
            // the second main target has no depth buffer.
            renderTargetShadowMap = new RenderTarget2D(GraphicsDevice, 1536, 1536, true, GraphicsDevice.DisplayMode.Format, DepthFormat.Depth24);
            renderTargetMain = new RenderTarget2D(GraphicsDevice, 1280, 720, true, GraphicsDevice.DisplayMode.Format, DepthFormat.Depth24);
            renderTargetMain2 = new RenderTarget2D(GraphicsDevice, 1280, 720);

            Fader.loadContent(Content);
            WhiteFader.loadContent(Content);

            setUpTrialModeNote(Content);

            // The font must be loaded before setUpLoadingMessage, which measures strings with it
            // to place them.
            loadingFont = Content.Load<SpriteFont>("menuFont");

            setUpLoadingMessage();

            // Title is built on the main thread before the background load starts, so the title
            // state can draw without waiting on that thread.
            title = new Title(Content, Content.Load<SpriteFont>("catalogFont"), loadingFont);

            // The busy flag is raised before Start so Update can never see false before the
            // background load has begun.
            backgroundThreadProcessor3 = new Thread(loadStartUpContent);
            backgroundThreadOccupiedProcessor3 = true;
            backgroundThreadProcessor3.Start();
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            controllingPlayers.update();
            Music.update();

            // While a message box or marketplace request is pending, the whole state machine is
            // frozen; only input, music and the save icon keep updating.
            if (waitingResult)
            {
                if (showMarketPlace)
                {
                    waitToShowMarketPlace();
                }
                else
                {
                    waitingForResult();
                }
            }
            else
            {
                switch (gameState)
                {
                    case GameState.logoScreen:
                        // When the logo reports it is finished, a fade is set up that the loading
                        // state advances each frame.
                        if (logoScreen.update(gameTime))
                        {
                            gameState = GameState.loadingContent;
                            fader.setUp(true, 255, 5);
                        }
                        break;
                    case GameState.loadingContent:
                        updateLoadingMessage(gameTime);

                        // The loading message stays up for at least 1000 ms, and past that for as
                        // long as the background thread is still loading.
                        adTime -= gameTime.ElapsedGameTime.Milliseconds;

                        if (adTime <= 0 && !backgroundThreadOccupiedProcessor3)
                        {
                            // Called on every frame of the fade once loading is complete, not
                            // once; restartTitle runs only when the fader reports its fade has
                            // finished.
                            titleAnimation.additionalContent.createTex();

                            if (fader.update())
                            {
                                title.restartTitle(true);
                            }
                        }
                        break;
                     case GameState.title:
                        title.update(gameTime);
                        break;
                     case GameState.gameplay:
                        gameplay.update(gameTime);
                        break;
                     case GameState.exit:
                        // Exit waits until storage access ends, showing the catalog's progress
                        // meanwhile so a save or load is not cut off.
                        if (!accessingStorage)
                        {
                            this.Exit();
                        }
                        else
                        {
                            title.extras.catalog.updateLoading(gameTime);
                        }
                        break;
                }
            }

            updateDisc();

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            switch (gameState)
            {
                case GameState.loadingContent:
                    // Each of these states draws into renderTargetMain, which drawToScreen later
                    // copies to the screen.
                    GraphicsDevice.SetRenderTarget(renderTargetMain);
                    GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0); // need this here as well

                    drawLoadingMessage();

                    fader.draw();

                    drawToScreen();
                    break;
                case GameState.logoScreen:
                    GraphicsDevice.SetRenderTarget(renderTargetMain);
                    GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0); // need this here as well

                    logoScreen.draw(spriteBatch);

                    drawToScreen();
                    break;
                case GameState.title:
                    GraphicsDevice.SetRenderTarget(renderTargetMain);
                    GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0); // need this here as well

                    title.draw();

                    drawTrialModeNote();

                    drawToScreen();
                    break;
                case GameState.gameplay:
                    // Gameplay handles its own render targets and final output, so it gets an
                    // opaque blend state and does not go through drawToScreen.
                    GraphicsDevice.BlendState = BlendState.Opaque;

                    gameplay.draw();
                    break;
                case GameState.exit:
                    GraphicsDevice.SetRenderTarget(renderTargetMain);
                    GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0); // need this here as well

                    // The exit screen stays blank black unless storage is still being accessed.
                    if (accessingStorage)
                    {
                        title.extras.catalog.drawExiting(spriteBatch);
                    }

                    drawToScreen();
                    break;
            }

            base.Draw(gameTime);
        }

        private void drawToScreen()
        {
            // The save icon is drawn while renderTargetMain is still bound, so it becomes part of
            // the image that gets scaled.
            drawDisc(spriteBatch);
            // Switching to a null target returns drawing to the back buffer, where the finished
            // render target is stretched over the screen bounds.
            GraphicsDevice.SetRenderTarget(null);
            GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0); // need this here as well

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend,
                                  null, null, null);
            spriteBatch.Draw(renderTargetMain, ScreenSize.screenBounds, Color.White);
            spriteBatch.End();
        }

        private void oldEndDraw()
        {
            drawDisc(spriteBatch);
            GraphicsDevice.SetRenderTarget(null);
            GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0); // need this here as well

            // Holding A or B on the first controlling player's pad nudges the inverse-effect
            // intensity up or down by 0.01 per call before the frame is presented.
            if (controllingPlayers.buttonHeld(0, Buttons.A))
                changeIntensity(true);

            if (controllingPlayers.buttonHeld(0, Buttons.B))
                changeIntensity(false);

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null);
            spriteBatch.Draw(renderTargetMain, ScreenSize.screenBounds, Color.White);
            spriteBatch.End();
        }

        /// <summary>
        /// Overwrites the array with 0..Length-1 and then swaps each slot with a random slot,
        /// giving a random order of indices; an empty array is left untouched.
        /// </summary>
        public static void shuffleArray(ref int[] array)
        {
            for (int c = 0; c < array.Length; c++)
                array[c] = c;

            for (int c = 0; c < array.Length; c++)
            {
                // The upper bound of Random.Next is exclusive, so any index from 0 to Length-1 can
                // be picked, including c itself.
                int randomLocation = random.Next(0, array.Length);

                int currentNum = array[c];
                int currentRandomNum = array[randomLocation];

                array[c] = currentRandomNum;
                array[randomLocation] = currentNum;
            }
        }

        // Save Icon
        private static Texture2D disc;
        private static Vector2 discVect;
        /// <summary>
        /// Starts fully transparent; the icon is drawn only while alpha is above zero.
        /// </summary>
        private static Color discColor = new Color(0, 0, 0, 0);
        private static bool fadeIn = false;

        /// <summary>
        /// Caps the icon at partial opacity; at one step per update it takes 125 updates to fade in
        /// fully.
        /// </summary>
        private byte maxDiscColor = 125;

        private void loadDisc(ContentManager Content)
        {
            disc = Content.Load<Texture2D>("saveIcon2");
            // Places the icon so its bottom-right corner sits at 90% of the viewport's width and
            // height.
            discVect.X = graphics.GraphicsDevice.Viewport.Width * 0.9f - disc.Width;
            discVect.Y = graphics.GraphicsDevice.Viewport.Height * 0.9f - disc.Height;
        }

        public static void displayDisc()
        {
            fadeIn = true;
        }

        private void updateDisc()
        {
            if (fadeIn)
            {
                // All four channels move together so the color stays premultiplied grey, fading
                // the icon rather than tinting it.
                if (discColor.A < maxDiscColor)
                {
                    discColor.R++;
                    discColor.G++;
                    discColor.B++;
                    discColor.A++;
                }
                else
                {
                    // At full opacity the icon holds while storage is in use and starts fading out
                    // once access has ended.
                    if (!accessingStorage)
                    {
                        fadeIn = false;
                    }
                }
            }
            else
            {
                // Fades out one step per update until alpha hits zero, after which drawDisc draws
                // nothing.
                if (discColor.A > 0)
                {
                    discColor.R--;
                    discColor.G--;
                    discColor.B--;
                    discColor.A--;
                }
            }
        }

        public static void drawDisc(SpriteBatch spriteBatch)
        {
            if (discColor.A > 0)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(disc, discVect, discColor);
                spriteBatch.End();
            }
        }

        // To Buy For Trial Mode
        public static bool guideCheck = false;

        private static Texture2D trialModeTex;
        private static Vector2 trialModePos;

        private static void setUpTrialModeNote(ContentManager Content)
        {
            trialModeTex = Content.Load<Texture2D>("trialModeNote");

            // Centres the note horizontally and sets it down from the top of the viewport by half
            // its own height.
            trialModePos = new Vector2(graphics.GraphicsDevice.Viewport.Bounds.Center.X - (trialModeTex.Width * 0.5f),
                                       graphics.GraphicsDevice.Viewport.Bounds.Y + (trialModeTex.Height * 0.5f));
        }

        public static void updateTrialModeNote()
        {
            if (Guide.IsTrialMode)
            {
                // In trial mode the left trigger skips the message box and goes straight to the
                // marketplace path by setting both flags.
                if (controllingPlayers.buttonPressed(0, Buttons.LeftTrigger))
                {
                    waitingResult = true;
                    showMarketPlace = true;
                }
            }
        }

        public static void drawTrialModeNote()
        {
            if (Guide.IsTrialMode)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(trialModeTex, trialModePos, Color.White);
                spriteBatch.End();
            }
        }

        public static IAsyncResult result;
        public static bool waitingResult = false;
        public static bool showMarketPlace = false;
        /// <summary>
        /// Shows the buy prompt only if no Guide screen is open and no request is pending, so
        /// repeated calls cannot stack prompts.
        /// </summary>
        public static void setUpPush()
        {
            if (!Guide.IsVisible && !waitingResult)
            {
                // Show message box with 2 options A and B
                try
                {
                    String title = "DON'T LET HIM KILL YOU!";
                    String text = "Get the full version now to escape certain death at the hands of 'The Eviscerator'. The full game includes random generation of the mansion to boost replayability.";
                    // BeginShowMessageBox returns at once; waitingForResult polls the returned
                    // IAsyncResult each frame from Update.
                    result = Guide.BeginShowMessageBox(title, text, new String[] { "BUY NOW", "CANCEL" }, 0, MessageBoxIcon.Alert, null, null);
                    
                    // If showing the box throws, this line is skipped and waitingResult stays
                    // false, so the game just carries on.
                    waitingResult = true;
                }
                catch (Exception)
                {
                    
                }
            }
        }

        private void waitingForResult()
        {
            if (result.IsCompleted)
            {
                // Choice is the index of the chosen button, or null when the box is dismissed
                // without a choice.
                int? choice = Guide.EndShowMessageBox(result);

                // Index 0 is "BUY NOW"; it keeps waitingResult set and hands off to
                // waitToShowMarketPlace, while null or "CANCEL" resumes the game.
                if (choice == 0)
                {
                    showMarketPlace = true;
                }
                else
                {
                    waitingResult = false;
                }
            }
        }

        private void waitToShowMarketPlace()
        {
            // Waits until the message box has closed, because the Guide shows only one screen at a
            // time.
            if (!Guide.IsVisible)
            {
                waitingResult = false;
                showMarketPlace = false;

                // The purchase is made for the first controlling player's signed-in profile;
                // without a profile that may purchase content, an explanatory box is shown
                // instead.
                SignedInGamer gamer = Gamer.SignedInGamers[controllingPlayers.returnControllingPlayer[0]];

                if (gamer != null && gamer.Privileges.AllowPurchaseContent)
                {
                    try
                    {
                        Guide.ShowMarketplace(controllingPlayers.returnControllingPlayer[0]);
                    }
                    catch (Exception)
                    {

                    }
                }
                else
                {
                    try
                    {
                        string caption;
                        string message;

                        caption = "XBOX LIVE PROFILE REQUIRED";
                        message = "You need to sign in with an appropriate Xbox Live profile in order to purchase.";

                        // The result is not kept, since both flags are already cleared and no
                        // follow-up is needed.
                        Guide.BeginShowMessageBox(caption, message, new string[] { "OK" }, 0, MessageBoxIcon.Alert, null, null);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }
        // ------------------------------------------

        // LOADING CONTENT TEXT

        private float adTime = 1000;

        /// <summary>
        /// Lines of the loading-screen advice text and their matching top-left positions, filled by
        /// setUpLoadingMessage.
        /// </summary>
        private String[] bestPlayedMessage;
        private Vector2[] bestPlayedMessagePosition;
        private Color bestPlayedColor = new Color(0, 0, 0, 0);
        
        private String loading = "LOADING...";
        private Vector2 loadingVect;
        private Color loadingColor = new Color(0, 0, 0, 0);

        /// <summary>
        /// Direction of the pulsing "LOADING..." text: true while fading out, false while fading
        /// in.
        /// </summary>
        private bool loadingFade = false;
        private int loadingFadeSpeed = 5;

        private SpriteFont loadingFont;

        private void setUpLoadingMessage()
        {
            bestPlayedMessage = new String[] { "FOR THE MOST HORRIFYING EXPERIENCE", "TURN OFF THE LIGHTS AND RAISE THE VOLUME" };

            bestPlayedMessagePosition = new Vector2[bestPlayedMessage.Length];

            for (int c = 0; c < bestPlayedMessagePosition.Length; c++)
            {
                bestPlayedMessagePosition[c] = loadingFont.MeasureString(bestPlayedMessage[c]);

                // Centres each line on x = 640, half of the 1280-pixel base width.
                bestPlayedMessagePosition[c].X = 640f - bestPlayedMessagePosition[c].X * 0.5f;
                bestPlayedMessagePosition[c].Y = 360f - bestPlayedMessagePosition[c].Y * (bestPlayedMessagePosition.Length + 0.5f) + (bestPlayedMessagePosition[c].Y * c);
            }

            loadingVect = loadingFont.MeasureString(loading);
            // Centres "LOADING..." on (1024, 576), which is 80% of the base width and height, near
            // the bottom-right.
            loadingVect.X = 1024f - loadingVect.X * 0.5f;
            loadingVect.Y = 576f - loadingVect.Y * 0.5f;
        }

        private void updateLoadingMessage(GameTime gt)
        {
            if (bestPlayedColor.A < 255)
            {
                // The sum is an int, so the check can see values past 255 and clamp them before
                // the byte would wrap.
                if (bestPlayedColor.A + loadingFadeSpeed > 255)
                {
                    bestPlayedColor.A = 255;
                }
                else
                    bestPlayedColor.A += (byte)loadingFadeSpeed;

                // Copying alpha into RGB makes a premultiplied white that fades in with the alpha,
                // taking 51 frames at speed 5.
                bestPlayedColor.R = bestPlayedColor.A;
                bestPlayedColor.G = bestPlayedColor.A;
                bestPlayedColor.B = bestPlayedColor.A;
            }

            if (loadingFade)
            {
                if (loadingColor.A - loadingFadeSpeed < 0)
                {
                    loadingColor.A = 0;
                    // At each end of the range the direction flips, so the text pulses between
                    // black and white, about 51 frames each way.
                    loadingFade = !loadingFade;
                }
                else
                    loadingColor.A -= (byte)loadingFadeSpeed;
            }
            else
            {
                if (loadingColor.A + loadingFadeSpeed > 255)
                {
                    loadingColor.A = 255;
                    loadingFade = !loadingFade;
                }
                else
                    loadingColor.A += (byte)loadingFadeSpeed;
            }

            loadingColor.R = loadingColor.A;
            loadingColor.G = loadingColor.A;
            loadingColor.B = loadingColor.A;
        }

        private void drawLoadingMessage()
        {
            spriteBatch.Begin();
            for (int c = 0; c < bestPlayedMessage.Length; c++)
            {
                // A red copy jittered by -5..5 pixels horizontally and -3..3 vertically is drawn
                // first, then the steady white text on top, giving a shaking red shadow.
                spriteBatch.DrawString(loadingFont, bestPlayedMessage[c], bestPlayedMessagePosition[c] + new Vector2(random.Next(-5, 6), random.Next(-3, 4)), new Color((int)bestPlayedColor.R, 0, 0, (int)bestPlayedColor.A));
                spriteBatch.DrawString(loadingFont, bestPlayedMessage[c], bestPlayedMessagePosition[c], bestPlayedColor);
            }
            spriteBatch.DrawString(loadingFont, loading, loadingVect, loadingColor);
            spriteBatch.End();
        }
        // -------------------

        // SHADOW MAPPING

        private void loadStartUpContent()
        {
            // Runs on its own thread pinned to hardware thread 3, off the main thread, so the
            // loading screen keeps animating during these loads.
            Thread.CurrentThread.SetProcessorAffinity(3);

            // Set-Up Basic Effect for Cone Shadow Mapping
            effect = Content.Load<Effect>("OurHLSLfile");
            // The custom shader and BasicEffect share the same black fog, so geometry fades into
            // darkness the same way whichever one draws it.
            effect.Parameters["FogColor"].SetValue(new Vector3(0.0f, 0.0f, 0.0f));
            effect.Parameters["FogStart"].SetValue(Constants.fogStart);
            effect.Parameters["FogEnd"].SetValue(2500f);

            basicEffect = new BasicEffect(GraphicsDevice);

            basicEffect.FogEnabled = true;
            basicEffect.FogColor = new Vector3(0.0f, 0.0f, 0.0f);
            basicEffect.FogStart = Constants.fogStart;
            basicEffect.FogEnd = Constants.fogEnd;

            // Inverse Effect
            inverseEffect = Content.Load<Effect>("InverseEffect");
            inverseEffect.Parameters["Intensity"].SetValue(0.0f);

            // The noise texture must exist before it is bound to the inverse effect.
            createNoiseTexture();
            inverseEffect.Parameters["NoiseTexture"].SetValue(noiseTexture);

            // Glitch Effect
            glitchEffect = Content.Load<Effect>("glitch");

            // Message Effect
            messageEffect = Content.Load<Effect>("MessageEffect");
            messageEffect.Parameters["MessageTexture"].SetValue(Content.Load<Texture2D>("deathMessage"));

            // Load Torch Light
            torchLight = Content.Load<Texture2D>("torchLight");

            tex = Content.Load<Texture2D>("light");

            SearchButton.initialise();
            SearchButton.loadContent(Content);

            Room.loadContent(Content);
            RoomDecorModel.loadContent(Content);
            RoomDecorVertex.loadContent(Content);
            Door.loadContent(Content);
            Enemy.loadContent(Content);
            Key.loadContent(Content);
            BloodSplatter.loadContent(Content);
            SoundEffects.loadContent(Content);

            AdditionalContent.loadContent(Content);

            // TitleAnimation and Gameplay are built last because they use the content the static
            // loadContent calls above have loaded.
            titleAnimation = new TitleAnimation(Content);
            gameplay = new Gameplay(Content);

            // Clearing the flag last tells Update that every field set above is ready.
            backgroundThreadOccupiedProcessor3 = false;
        }
        // ----------------

        // INVERSE EFFECT & GLITCH

        public static float intensity = 0.0f;

        private Texture2D noiseTexture;

        private void createNoiseTexture()
        {
            // A 320x180 texture, a quarter of 1280x720 on each side, holding 57,600 noise pixels.
            noiseTexture = new Texture2D(GraphicsDevice, 320, 180);

            Color[] colorData = new Color[320 * 180];

            for (int c = 0; c < colorData.Length; c++)
            {
                float color = (float)random.NextDouble();
                // Scaling White by a random 0..1 scales all four channels, giving premultiplied
                // grey pixels of random brightness.
                colorData[c] = Color.White * color;
            }

            noiseTexture.SetData(colorData);
        }

        /// <summary>
        /// Steps the intensity by 0.01 and clamps it to 0..1, so 0.995 plus a step gives 1.0, then
        /// pushes it to the shader; inverseEffect must already be loaded by the background thread.
        /// </summary>
        public static void changeIntensity(bool increase)
        {
            intensity += increase ? 0.01f : -0.01f;
            intensity = MathHelper.Clamp(intensity, 0.0f, 1.0f);

            inverseEffect.Parameters["Intensity"].SetValue(intensity);
        }

        /// <summary>
        /// Sets the intensity directly, clamped to 0..1, so a level of 1.5 is stored as 1.0 and
        /// sent to the shader.
        /// </summary>
        public static void changeIntensity(float level)
        {
            intensity = MathHelper.Clamp(level, 0.0f, 1.0f);

            inverseEffect.Parameters["Intensity"].SetValue(intensity);
        }

        // --------------------
    }
}
