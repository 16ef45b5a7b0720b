/*
 * Runs the title flow. On the splash screen, each update advances the pulse counter and word
 * stretcher and checks every pad for a fresh Start press. The first pad found, in PlayerIndex
 * order, is bound to player slot 0, and the menu is reset and shown. In the menu state all input
 * goes to the menu, which reads slot 0. ControllingPlayers.update must run earlier in the same
 * frame, because presses are found by comparing its last two pad states.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MyFirstLibrary
{
    /// <summary>
    /// "PRESS START", then the main menu. update returns 5 once when Start is pressed on the
    /// splash screen (that pad becomes the controlling player), then 1 play, 2 options, 3 extras,
    /// 4 exit when A is pressed on the menu; otherwise 0.
    /// </summary>
    public class StandardTitle
    {
        public enum State { splashScreen, mainMenu }

        State state = State.splashScreen;
        SpriteFont font;
        float scale;
        Rectangle bounds;
        SoundEffect select;
        WordStretcher stretcher;
        StandardMenuScreen menu;
        Color unselectedColor = Color.Gray;
        int frame;

        public StandardTitle(SpriteFont font, float scale, Rectangle bounds, SoundEffect select, WordStretcher stretcher)
        {
            this.font = font;
            this.scale = scale;
            this.bounds = bounds;
            this.select = select;
            this.stretcher = stretcher;

            menu = new StandardMenuScreen(new string[4] { "PLAY GAME", "OPTIONS", "EXTRAS", "EXIT" }, font, scale,
                new Vector2(bounds.Center.X, bounds.Y + bounds.Height * 0.65f), 1, select);
            menu.stretcher = stretcher;
        }

        /// <summary>
        /// The "PRESS START" prompt pulses between the colour drawSplash is given and this one.
        /// </summary>
        public Color changeUnselectedColor { set { unselectedColor = value; } }

        public State getState { get { return state; } }

        public void returnToSplashScreen()
        {
            state = State.splashScreen;
        }

        public void returnToMainMenu()
        {
            state = State.mainMenu;
            menu.reset();
        }

        public int update(GameTime gameTime, ControllingPlayers players)
        {
            if (state == State.mainMenu)
            {
                int chosen = menu.update(players, 0);
                // A negative menu result maps to 0; any index i maps to i+1, so EXIT at index 3
                // gives 4.
                return chosen >= 0 ? chosen + 1 : 0;
            }

            frame++;
            stretcher.update();

            PlayerIndex pad;
            if (!players.anyPadPressed(Buttons.Start, out pad))
                return 0;

            players.returnControllingPlayer[0] = pad;
            select.Play();
            returnToMainMenu();
            return 5;
        }

        public void drawSplash(SpriteBatch sb, Color color)
        {
            // One pulse cycle is 90 frames, which is 1.5 seconds at 60 updates a second. The pulse
            // runs from 0 to 1 and starts at 0.5. frame only advances while the splash screen is
            // being updated.
            float pulse = 0.5f + 0.5f * (float)Math.Sin(frame * MathHelper.TwoPi / 90f);

            sb.Begin();
            stretcher.draw(sb, font, "PRESS START", new Vector2(bounds.Center.X, bounds.Y + bounds.Height * 0.75f), scale,
                Color.Lerp(unselectedColor, color, pulse));
            sb.End();
        }

        public void drawMain(SpriteBatch sb, Color unselected, Color selected)
        {
            menu.draw(sb, unselected, selected);
        }
    }
}
