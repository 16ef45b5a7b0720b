/*
 * Drives a volume-and-display options screen on top of a StandardMenuScreen whose rows show the
 * current values. update lets the rows menu take up, down and B first, then applies left or right
 * to the selected row. The volume properties cap at 100 and push the level to MediaPlayer and
 * SoundEffect.MasterVolume as they are set; the display row goes to ScreenSize. After each change,
 * setUpStrings rewrites the labels.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MyFirstLibrary
{
    /// <summary>
    /// Music volume, effects volume (0..100 in steps of 10) and, with displayOption, the display
    /// scale (ScreenSize), changed with left/right and applied at once. B leaves: update returns true.
    /// </summary>
    public class StandardOptions
    {
        const int maxVolume = 100, volumeStep = 10;

        SoundEffect select;
        StandardMenuScreen rows;
        bool displayOption;
        byte musicVol, fxVol;

        public StandardOptions(SpriteFont font, float scale, Rectangle bounds, SoundEffect select, int musicVolume, int fxVolume,
            WordStretcher stretcher, bool displayOption)
        {
            this.select = select;
            this.displayOption = displayOption;

            // Created with null texts; the constructor's final setUpStrings call fills them before
            // any draw.
            rows = new StandardMenuScreen(new string[displayOption ? 3 : 2], font, scale, new Vector2(bounds.Center.X, bounds.Center.Y), 1, select);
            rows.stretcher = stretcher;

            // Goes through the setters, so the starting levels reach the players at once and are
            // capped at 100.
            setMusicVol = (byte)musicVolume;
            setFxVol = (byte)fxVolume;
            setUpStrings();
        }

        /// <summary>
        /// The music level, 0..100; the music playing takes it at once.
        /// </summary>
        public byte setMusicVol
        {
            get { return musicVol; }
            set
            {
                // A level of 30 becomes a MediaPlayer.Volume of 0.3.
                musicVol = Math.Min(value, (byte)maxVolume);
                MediaPlayer.Volume = musicVol / 100f;
            }
        }

        /// <summary>
        /// The sound effects' level, 0..100.
        /// </summary>
        public byte setFxVol
        {
            get { return fxVol; }
            set
            {
                fxVol = Math.Min(value, (byte)maxVolume);
                SoundEffect.MasterVolume = fxVol / 100f;
            }
        }

        public void setUpStrings()
        {
            rows.changeString("MUSIC VOLUME: " + musicVol, 0, Vector2.Zero);
            rows.changeString("EFFECTS VOLUME: " + fxVol, 1, Vector2.Zero);
            if (displayOption)
                rows.changeString("DISPLAY SIZE: " + ScreenSize.getScreenScale + "%", 2, Vector2.Zero);
        }

        public bool update(GameTime gameTime, ControllingPlayers players)
        {
            // A from the rows menu is ignored here. Up and down have already moved the selection
            // by the time the left/right check runs.
            if (rows.update(players, 0) == -2)
            {
                // The next visit starts on the music row.
                rows.reset();
                return true;
            }

            int change = 0;
            if (players.buttonPressed(0, Buttons.DPadLeft) || players.buttonPressed(0, Buttons.LeftThumbstickLeft))
                change = -1;
            else if (players.buttonPressed(0, Buttons.DPadRight) || players.buttonPressed(0, Buttons.LeftThumbstickRight))
                change = 1;

            if (change == 0)
                return false;

            switch (rows.getSelection)
            {
                // Clamped after the step. From 100, right gives 110 and stays at 100; from 0, left
                // gives -10 and stays at 0.
                case 0: setMusicVol = (byte)Math.Clamp(musicVol + change * volumeStep, 0, maxVolume); break;
                case 1: setFxVol = (byte)Math.Clamp(fxVol + change * volumeStep, 0, maxVolume); break;
                // Display moves one percent per press, not ten.
                case 2: ScreenSize.setScreenScale((byte)(ScreenSize.getScreenScale + change)); break;
            }

            // The sound and relabel happen only on a change; the rows menu has already played its
            // own sound for moves and for B.
            select.Play();
            setUpStrings();
            return false;
        }

        public void draw(SpriteBatch sb, Color unselected, Color selected)
        {
            rows.draw(sb, unselected, selected);
        }
    }
}
