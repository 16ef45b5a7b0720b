/*
 * Runs the title screen and the background music that goes with it. Each frame, update advances
 * the shared title animation and then acts on currentState: it forwards controller input to the
 * menu object for the current screen and turns its result codes into moves between screens, fades,
 * game start or exit. Saving and loading run on new threads, one at a time, guarded by
 * Game1.accessingStorage. The load steps run as a chain, each starting only once the previous
 * access has finished. draw renders the animation and fader, then only the menu for the current
 * state. The static Music class plays the title and chase tracks and, when update is called, ramps
 * the volume towards Game1.musicVolume or down to silence.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MyFirstLibrary;
using System.Collections.Generic;
using System.Threading;

namespace ScaryHouse
{
    public class Title
    {
        /// <summary>
        /// Screens and steps of the title flow; transition waits for the fader and then jumps to
        /// nextState.
        /// </summary>
        enum State
        {
            transition, title, extras, mainOptions, audioVisualOptions, controllerOptions, statsAndCollectables, startGame,
            storageSelect, loadOptions, loadProgress, loadControllerSettings, saveProgress
        }

        /// <summary>
        /// nextState is read only by the transition case, so it must be set before currentState
        /// becomes transition.
        /// </summary>
        State currentState = State.transition, nextState = State.title;

        StandardTitle title;

        public StandardExtraMenu extras;

        public StandardOptions audioVisualOptions;

        public StandardMenuScreen mainOptions;

        public StandardMenuScreen controllerOptions;

        public SpriteFont menuFont;

        public SoundEffectInstance select;
        /// <summary>
        /// Set once any controller option changes during one visit to the controller screen; on
        /// exit it decides whether the camera sensitivity is refreshed and the settings saved.
        /// </summary>
        bool changeMade;
        /// <summary>
        /// Upper bound for left/right sensitivity changes; the lower bound is 1.
        /// </summary>
        byte maxSensitivity = 5;

        /// <summary>
        /// Builds every menu screen up front against the current viewport bounds, all sharing the
        /// same beep sound, so later state changes only switch which object is updated and drawn.
        /// </summary>
        public Title(ContentManager Content, SpriteFont catalogFont, SpriteFont menuFont)
        {
            this.menuFont = menuFont;

            title = new StandardTitle(menuFont, 1f, Game1.graphics.GraphicsDevice.Viewport.Bounds,
                 Content.Load<SoundEffect>("SoundEffects/beep2"), new WordStretcher());

            title.changeUnselectedColor = Color.White;

            extras = new StandardExtraMenu(menuFont, 1f, Game1.graphics.GraphicsDevice.Viewport.Bounds,
                Content.Load<SoundEffect>("SoundEffects/beep2"), new Texture2D[8] 
                {  
                    Content.Load<Texture2D>("Menus/DinoraBoxArt"), 
                    Content.Load<Texture2D>("Menus/UDWBoxArt"), 
                    Content.Load<Texture2D>("Menus/FFTBoxArt"), 
                    Content.Load<Texture2D>("Menus/LittleFlappersBoxArt"), 
                    Content.Load<Texture2D>("Menus/MatchAMonsterBoxArt"),
                    Content.Load<Texture2D>("Menus/MergeAMonsterBoxArt"),
                    Content.Load<Texture2D>("Menus/2DWorldCreatorBoxArt"),
                    Content.Load<Texture2D>("Menus/AscensionBoxArt"),
                }, new WordStretcher(), catalogFont);

            // Text the extras menu uses for its tell-friends option.
            extras.setTellFriendsMessage("Check out 'Game of Horror' on the XBLIG marketplace, its awesome.");

            string[] credits = new string[3] { "CREDITS", "DEVELOPED BY", "ORBIT LANTERN" };

            string[] music = new string[6] { "TITLE MUSIC", "'Oppressive Gloom'", "by Kevin MacLeod (incompetech.com)",
                "Licensed under Creative Commons:", "By Attribution 3.0", "http://creativecommons.org/licenses/by/3.0/"  };

            string[] sfx = new string[2] { "SOUND EFFECTS", "http://www.freesfx.co.uk" };

            string[] playTesters = new string[3] { "PLAY TESTERS", "JAMIE PARKWELL", "ROBIN ASHCOMBE"};

            // Four credit sections, each list's first entry acting as its heading.
            extras.credits.setUpCredits(new List<string>[4] { new List<string>(credits), new List<string>(music), new List<string>(sfx), new List<string>(playTesters) });

            // Music volume goes in as a whole percentage, for example 0.75 becomes 75, while the
            // effects volume is passed unchanged.
            audioVisualOptions = new StandardOptions(menuFont, 1f, Game1.graphics.GraphicsDevice.Viewport.Bounds,
                Content.Load<SoundEffect>("SoundEffects/beep2"), (int)(Game1.musicVolume * 100), Game1.fxVolume, new WordStretcher(), true);

            mainOptions = new StandardMenuScreen(new string[3] { "AUDIO AND DISPLAY", "CONTROL SETTINGS", "STATS AND COLLECTABLES" }, menuFont, 1f, 
                new Vector2(Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X, Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.Y),
                1, Content.Load<SoundEffect>("SoundEffects/beep2"));

            controllerOptions = new StandardMenuScreen(new string[3] { "INVERT Y: ", "X SENSITIVTY: ", "Y SENSITIVITY: "}, menuFont, 1f,
                new Vector2(Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X, Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.Y),
                1, Content.Load<SoundEffect>("SoundEffects/beep2"));

            // Separate instance used for the confirm sound on the stats screen and on left/right
            // changes in the controller screen.
            select = Content.Load<SoundEffect>("SoundEffects/beep2").CreateInstance();
        }

        /// <summary>
        /// Returns to the title from elsewhere: starts the title music if nothing is playing,
        /// resets the animation, and picks the splash or main menu page. It then waits in
        /// transition for the fader before the menu takes input.
        /// </summary>
        public void restartTitle(bool splashScreen)
        {
            Music.playTitleMusic();
            Game1.titleAnimation.reset();

            if (splashScreen)
                title.returnToSplashScreen();
            else
                title.returnToMainMenu();

            Game1.gameState = Game1.GameState.title;
            currentState = State.transition;
            nextState = State.title;
            Game1.fader.setUp(false, 0, 2);
        }

        /// <summary>
        /// Like restartTitle with the main menu, but the animation starts from the stats view and
        /// progress is saved first; the saveProgress case then moves to transition with nextState
        /// set to title.
        /// </summary>
        public void saveThenRestartTitle()
        {
            Music.playTitleMusic();
            Game1.titleAnimation.startFromStats();
            title.returnToMainMenu();
            Game1.gameState = Game1.GameState.title;
            currentState = State.saveProgress;
            Game1.fader.setUp(false, 0, 2);
        }

        /// <summary>
        /// Call once per frame while the game is on the title; Game1.updateTrialModeNote runs after
        /// the switch whatever the state.
        /// </summary>
        public void update(GameTime gt)
        {
            Game1.titleAnimation.update();

            switch (currentState)
            {
                case State.transition:
                    // fader.update returning true ends the fade; until then no menu input is read.
                    if (Game1.fader.update())
                        currentState = nextState;
                    break;

                //----------------------------------------------------------------------- Title -----------------------------------------
                case State.title:
                    // title.update returns a code; 0 means nothing happened and 6 marks the end of
                    // the credits sequence, both leaving the state as it is.
                    switch (title.update(gt, Game1.controllingPlayers))
                    {
                        case 0: break;//nothing happened

                        case 1://play game
                            // Starts the music fade-out and a fade of the screen together; once
                            // the fader finishes, startGame hands control to gameplay.
                            Music.state = Music.State.fadeOut;
                            nextState = State.startGame;
                            currentState = State.transition;
                            Game1.fader.setUp(true, 255, 1);
                            break;

                        case 2: currentState = State.mainOptions; break;
                        case 3: currentState = State.extras; break;
                        case 4://exit button
                            // The catalog advert is reshuffled before the game state is set to
                            // exit.
                            extras.catalog.randomiseAdvert();
                            Game1.gameState = Game1.GameState.exit;
                            break;
                        case 5: currentState = State.storageSelect; break;
                        case 6: break;//credits sequence end
                    }
                    break;

                case State.startGame:
                    // Called every frame while in this state.
                    Game1.gameplay.start();
                    break;

                //------------------------------------------------------------------------ Extras --------------------------------------------
                case State.extras:
                    // Extras input is ignored while the system guide overlay is shown.
                    if (!Guide.IsVisible)
                    {
                        if (extras.update(gt, Game1.controllingPlayers))
                        {
                            currentState = State.transition;
                            nextState = State.title;
                        }
                    }
                    break;

                //-------------------------------------------------------------------- Main options -------------------------------------------
                case State.mainOptions:
                    updateMainOptions();
                    break;

                case State.audioVisualOptions:
                    // The options menu returns true when the player leaves it; settings are then
                    // saved on a background thread.
                    if (audioVisualOptions.update(gt, Game1.controllingPlayers))
                    {
                        // If another storage access is still running, this save is skipped rather
                        // than waited for, and the menu still returns to main options.
                        if (!Game1.accessingStorage)
                        {
                            Game1.displayDisc();
                            Game1.accessingStorage = true;

                            // Game1.displayDisc is shown and the flag set before the thread
                            // starts, so no other branch starts a second access meanwhile.
                            Thread save = new Thread(new ThreadStart(Game1.storage.DoSaveGameOptions));
                            save.Start();
                        }

                        currentState = State.mainOptions;
                    }
                    break;

                case State.controllerOptions:
                    updateControllerOptions();
                    break;

                case State.statsAndCollectables:
                    // Any of B, X, Y, Start or Back on player index 0 leaves the stats view; A is
                    // not checked.
                    if (Game1.controllingPlayers.buttonPressed(0, Buttons.B) || Game1.controllingPlayers.buttonPressed(0, Buttons.X) ||
                        Game1.controllingPlayers.buttonPressed(0, Buttons.Y) || Game1.controllingPlayers.buttonPressed(0, Buttons.Start) || Game1.controllingPlayers.buttonPressed(0, Buttons.Back))
                    {
                        select.Play();
                        Game1.titleAnimation.exitStats();
                        currentState = State.mainOptions;
                    }
                    break;

                //------------------------------------------------------ Load save screen ----------------------------------------------
                case State.storageSelect:
                    // Stays in this state until getStorageForAll reports true, then starts the
                    // load chain.
                    if (Game1.storage.getStorageForAll())
                        currentState = State.loadOptions;
                    break;

                case State.loadOptions:
                    // Options, controller settings and progress load in that order; each step
                    // waits until accessingStorage is false again, so only one thread runs at a
                    // time, and the last returns straight to title without a fade.
                    if (!Game1.accessingStorage)
                    {
                        Game1.displayDisc();
                        Game1.accessingStorage = true;

                        Thread load = new Thread(new ThreadStart(Game1.storage.DoLoadGameOptions));
                        load.Start();

                        currentState = State.loadControllerSettings;
                    }
                    break;

                case State.loadControllerSettings:
                    if (!Game1.accessingStorage)
                    {
                        Game1.displayDisc();
                        Game1.accessingStorage = true;

                        Thread load = new Thread(new ThreadStart(Game1.storage.DoLoadControllerSettings));
                        load.Start();

                        currentState = State.loadProgress;
                    }
                    break;

                case State.loadProgress:
                    if (!Game1.accessingStorage)
                    {
                        Game1.displayDisc();
                        Game1.accessingStorage = true;

                        Thread load = new Thread(new ThreadStart(Game1.storage.DoLoadProgress));
                        load.Start();

                        currentState = State.title;
                    }
                    break;


                //-------------------------------------------------------- Save Progress ------------------------------------------
                case State.saveProgress:
                    // Reached from saveThenRestartTitle; waits for any running access, starts the
                    // progress save, then fades back to the title menu.
                    if (!Game1.accessingStorage)
                    {
                        Game1.displayDisc();
                        Game1.accessingStorage = true;

                        Thread save = new Thread(new ThreadStart(Game1.storage.DoSaveProgress));
                        save.Start();

                        currentState = State.transition;
                        nextState = State.title;
                    }
                    break;
            }

            Game1.updateTrialModeNote();
        }

        /// <summary>
        /// Draw order is animation, fader, current menu, then the trial note; transition, startGame
        /// and the storage states draw no menu.
        /// </summary>
        public void draw()
        {
            Game1.titleAnimation.draw();

            Game1.fader.draw();

            switch (currentState)
            {
                case State.title:
                    // The title object keeps its own splash or main state, chosen by restartTitle.
                    if (title.getState == StandardTitle.State.splashScreen)
                        title.drawSplash(Game1.spriteBatch, Color.White);
                    else
                        title.drawMain(Game1.spriteBatch, Color.White, Color.Red);
                    break;

                case State.extras:
                    extras.draw(Game1.spriteBatch, Color.White, Color.Red);
                    break;

                case State.mainOptions:
                    mainOptions.draw(Game1.spriteBatch, Color.White, Color.Red);
                    break;

                case State.audioVisualOptions:
                    audioVisualOptions.draw(Game1.spriteBatch, Color.White, Color.Red);
                    break;

                case State.controllerOptions:
                    controllerOptions.draw(Game1.spriteBatch, Color.White, Color.Red);
                    break;

                case State.statsAndCollectables:
                    // Only the shared animation is drawn here, already turned towards the stats by
                    // lookAtStats.
                    break;
            }

            Game1.drawTrialModeNote();
        }

        /// <summary>
        /// mainOptions.update returns -2 to back out, -1 for no choice, or the index of the chosen
        /// entry.
        /// </summary>
        void updateMainOptions()
        {
            switch (mainOptions.update(Game1.controllingPlayers, 0))
            {
                case -2: currentState = State.title; break;
                case -1: break;//no change
                case 0://audio and display options
                    // Strings are rebuilt on entry so the audio menu shows the current values.
                    audioVisualOptions.setUpStrings();
                    currentState = State.audioVisualOptions;
                    break;

                case 1://controls
                    enterControllerOptions();
                    break;

                case 2://stats and collectables
                    enterStatsAndCollectables();
                    break;
            }
        }

        /// <summary>
        /// Clears changeMade and the menu selection, then writes the labels from the current Game1
        /// values so they match before the first frame.
        /// </summary>
        void enterControllerOptions()
        {
            changeMade = false;
            currentState = State.controllerOptions;
            controllerOptions.reset();
            setControllerOptionStrings();
        }

        /// <summary>
        /// Handles one frame of the controller screen in two passes: the menu's selection result,
        /// then left/right changes on the highlighted row.
        /// </summary>
        void updateControllerOptions()
        {
            switch (controllerOptions.update(Game1.controllingPlayers, 0))
            {
                case -2://exit
                    // Unchanged settings leave without touching the camera or storage; after a
                    // change, the camera reloads sensitivity even when the save is skipped because
                    // storage is busy.
                    if (changeMade)
                    {
                        Game1.gameplay.camera.updateControllerSensitivity();

                        if (!Game1.accessingStorage)
                        {
                            Game1.displayDisc();
                            Game1.accessingStorage = true;

                            Thread save = new Thread(new ThreadStart(Game1.storage.DoSaveControllerSettings));
                            save.Start();
                        }
                    }

                    currentState = State.mainOptions;
                    // Returning here skips the left/right pass on the exit frame.
                    return;

                case -1://nothing happened
                    break;

                case 0://invert y changed
                    changeMade = true;
                    Game1.invertY = !Game1.invertY;
                    setControllerOptionStrings();
                    break;

                case 1://x sensitivity changed
                    changeMade = true;
                    // Choosing the row cycles the value through 1 to 5 and wraps, so 5 becomes 6
                    // and is reset to 1.
                    Game1.xSensitivity++;
                    if (Game1.xSensitivity > 5)
                        Game1.xSensitivity = 1;

                    setControllerOptionStrings();
                    break;

                case 2://y sensitivity changed
                    changeMade = true;
                    Game1.ySensitivity++;
                    if (Game1.ySensitivity > 5)
                        Game1.ySensitivity = 1;

                    setControllerOptionStrings();
                    break;
            }

            // Left and right act on the row currently highlighted, after any choice made in the
            // first pass this frame.
            switch (controllerOptions.getSelection)
            {
                case 0://invert yes/no
                    // The stick counts only on the frame it crosses 0.5 in that direction (old
                    // above -0.5, current below), so holding it changes the value once rather than
                    // every frame; the D-pad check is likewise a single press.
                    if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadLeft) || 
                        (Game1.controllingPlayers.current[0].ThumbSticks.Left.X < -0.5f && Game1.controllingPlayers.old[0].ThumbSticks.Left.X > -0.5f))
                    {
                        changeMade = true;
                        Game1.invertY = !Game1.invertY;
                        setControllerOptionStrings();
                        select.Play();
                    }
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadRight) || 
                        (Game1.controllingPlayers.current[0].ThumbSticks.Left.X > 0.5f && Game1.controllingPlayers.old[0].ThumbSticks.Left.X < 0.5f))
                    {
                        changeMade = true;
                        Game1.invertY = !Game1.invertY;
                        setControllerOptionStrings();
                        select.Play();
                    }
                    break;

                case 1://x sensitivity
                    if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadLeft) ||
                        (Game1.controllingPlayers.current[0].ThumbSticks.Left.X < -0.5f && Game1.controllingPlayers.old[0].ThumbSticks.Left.X > -0.5f))
                    {
                        // Clamped at 1; at the limit nothing changes but the sound still plays.
                        if (Game1.xSensitivity > 1)
                        {
                            changeMade = true;
                            Game1.xSensitivity--;

                            setControllerOptionStrings();
                        }
                        select.Play();
                    }
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadRight) ||
                        (Game1.controllingPlayers.current[0].ThumbSticks.Left.X > 0.5f && Game1.controllingPlayers.old[0].ThumbSticks.Left.X < 0.5f))
                    {
                        // Clamped at maxSensitivity; at 5 a further right press plays the sound
                        // and leaves the value at 5.
                        if (Game1.xSensitivity < maxSensitivity)
                        {
                            changeMade = true;
                            Game1.xSensitivity++;

                            setControllerOptionStrings();
                        }
                        select.Play();
                    }
                    break;

                case 2://y sensitivity
                    if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadLeft) ||
                        (Game1.controllingPlayers.current[0].ThumbSticks.Left.X < -0.5f && Game1.controllingPlayers.old[0].ThumbSticks.Left.X > -0.5f))
                    {
                        // Same clamping as X: values stay within 1 to maxSensitivity.
                        if (Game1.ySensitivity > 1)
                        {
                            changeMade = true;
                            Game1.ySensitivity--;

                            setControllerOptionStrings();
                        }
                        select.Play();
                    }
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadRight) ||
                        (Game1.controllingPlayers.current[0].ThumbSticks.Left.X > 0.5f && Game1.controllingPlayers.old[0].ThumbSticks.Left.X < 0.5f))
                    {
                        if (Game1.ySensitivity < maxSensitivity)
                        {
                            changeMade = true;
                            Game1.ySensitivity++;

                            setControllerOptionStrings();
                        }
                        select.Play();
                    }
                    break;

            }
        }

        /// <summary>
        /// Rewrites all three labels from the Game1 values, then re-centres every line on the
        /// viewport centre, since a new value such as "YES" instead of "NO" changes the line width.
        /// </summary>
        void setControllerOptionStrings()
        {
            controllerOptions.changeString("INVERT Y: " + (Game1.invertY ? "YES" : "NO"), 0, Vector2.Zero);

            controllerOptions.changeString("X SENSITIVITY: " + Game1.xSensitivity, 1, Vector2.Zero);
            controllerOptions.changeString("Y SENSITIVITY: " + Game1.ySensitivity, 2, Vector2.Zero);

            controllerOptions.updateAllStringPositions(new Vector2(Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X,
                Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.Y));
        }

        /// <summary>
        /// Maps a level from 1 to 5 to a word; any other value gives "ERROR".
        /// </summary>
        string getSensitivity(int level)
        {
            switch (level)
            {
                case 1: return "LOWEST";
                case 2: return "LOW";
                case 3: return "MEDIUM";
                case 4: return "HIGH";
                case 5: return "VERY HIGH";

                default: return "ERROR";
            }
        }

        /// <summary>
        /// The stats view is shown by the shared animation rather than a menu, so entering only
        /// changes the state and moves the animation.
        /// </summary>
        void enterStatsAndCollectables()
        {
            currentState = State.statsAndCollectables;
            Game1.titleAnimation.lookAtStats();
        }
    }

    /// <summary>
    /// Static music player shared by the title and gameplay; update must be called every frame for
    /// fades to progress.
    /// </summary>
    public static class Music
    {
        /// <summary>
        /// fadeIn and fadeOut are driven by update; playing and stopped leave the volume alone.
        /// </summary>
        public enum State { playing, fadeIn, fadeOut, stopped };
        public static State state = State.stopped;
        /// <summary>
        /// Working volume for the current step, always clamped to the range 0 to 1 before use.
        /// </summary>
        static float vol;
        static Song titleTrack, chaseTrack;

        public static void loadContent(ContentManager Content)
        {
            // Set once here, so every song loops until stopped.
            MediaPlayer.IsRepeating = true;

            titleTrack = Content.Load<Song>("Music/Oppressive Gloom");
            chaseTrack = Content.Load<Song>("Music/chaseMusic2");
        }

        /// <summary>
        /// Does nothing unless the player is stopped, so calling it while the title track plays
        /// does not restart it; the fade-in starts from whatever volume the player has, which
        /// stopCurrentTrack sets to 0.
        /// </summary>
        public static void playTitleMusic()
        {
            if (MediaPlayer.State == MediaState.Stopped)
            {
                MediaPlayer.Play(titleTrack);
                state = State.fadeIn;
            }
        }

        /// <summary>
        /// Starts at full target volume with no fade: with musicVolume 0.7, vol 1 is above it, so
        /// the player gets 0.7; vol is used only above 1.
        /// </summary>
        public static void playChaseMusic()
        {
            if (MediaPlayer.State == MediaState.Stopped)
            {
                MediaPlayer.Play(chaseTrack);
                vol = 1f;
                if (vol >= Game1.musicVolume)
                    MediaPlayer.Volume = Game1.musicVolume;
                else
                    MediaPlayer.Volume = vol;

                state = State.playing;
            }
        }

        /// <summary>
        /// Mutes and stops at once, with no fade, and leaves volume 0 for the next fade-in.
        /// </summary>
        public static void stopCurrentTrack()
        {
            vol = 0f;
            MediaPlayer.Volume = vol;
            state = State.stopped;
            if (MediaPlayer.State == MediaState.Playing)
                MediaPlayer.Stop();
        }

        /// <summary>
        /// Each call moves the volume by 0.002, so a full fade from 0 to 1 takes 500 calls, about
        /// 8.3 seconds at 60 updates a second.
        /// </summary>
        public static void update()
        {
            switch (state)
            {
                case State.fadeIn:
                    // Builds on the player's current volume, not on vol, so a volume changed
                    // elsewhere becomes the fade's new start.
                    vol = MediaPlayer.Volume + 0.002f;
                    vol = MathHelper.Clamp(vol, 0f, 1f);
                    // Stops at musicVolume, not 1: with musicVolume 0.5 the fade ends after 250
                    // steps from silence and the state becomes playing.
                    if (vol >= Game1.musicVolume)
                    {
                        MediaPlayer.Volume = Game1.musicVolume;
                        state = State.playing;
                    }
                    else
                        MediaPlayer.Volume = vol;
                    break;
                case State.fadeOut:
                    vol = MediaPlayer.Volume - 0.002f;
                    vol = MathHelper.Clamp(vol, 0f, 1f);
                    // Once at 0 the track is stopped, so a later playTitleMusic or playChaseMusic
                    // sees a stopped player and can start again.
                    if (vol <= 0f)
                    {
                        MediaPlayer.Volume = 0f;
                        if (MediaPlayer.State == MediaState.Playing)
                            MediaPlayer.Stop();
                        state = State.stopped;
                    }
                    else
                        MediaPlayer.Volume = vol;
                    break;
                case State.playing: break;
                case State.stopped: break;
            }
        }
    }
}
