/*
 * Runs the extras as a small state machine. A three-item StandardMenuScreen hands control either
 * to a box-art browser (Catalog) or to a timed credits sequence (Credits); its third item only
 * opens a compose-message Guide call. update and draw both route through state, and a sub-screen's
 * update returning true sends state back to the menu. Catalog also serves the exit screen:
 * randomiseAdvert picks its box art, updateLoading advances its dots and drawExiting draws both.
 * Credits needs setUpCredits before it has anything to show.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MyFirstLibrary
{
    /// <summary>
    /// The extras: the catalogue of box art, the credits and tell-friends. B on its menu returns true.
    /// </summary>
    public class StandardExtraMenu
    {
        enum State { menu, catalog, credits }

        State state = State.menu;
        StandardMenuScreen menu;
        string tellFriendsMessage = "";

        public Catalog catalog;
        public Credits credits;

        public StandardExtraMenu(SpriteFont font, float scale, Rectangle bounds, SoundEffect select, Texture2D[] boxArt,
            WordStretcher stretcher, SpriteFont catalogFont)
        {
            // The items' order is what update relies on. A returns the index, so 0 opens the
            // catalogue, 1 the credits and 2 the message.
            menu = new StandardMenuScreen(new string[3] { "CATALOGUE", "CREDITS", "TELL FRIENDS" }, font, scale,
                new Vector2(bounds.Center.X, bounds.Center.Y), 1, select);
            menu.stretcher = stretcher;
            catalog = new Catalog(boxArt, catalogFont, bounds, select);
            credits = new Credits(font, scale, bounds);
        }

        public void setTellFriendsMessage(string message)
        {
            tellFriendsMessage = message;
        }

        public bool update(GameTime gameTime, ControllingPlayers players)
        {
            switch (state)
            {
                case State.catalog:
                    // The frame a sub-screen finishes returns false without updating the menu. So
                    // the B press that closed the catalogue or credits is not also read by the
                    // menu as leaving the extras.
                    if (catalog.update(players))
                        state = State.menu;
                    return false;

                case State.credits:
                    if (credits.update(gameTime, players))
                        state = State.menu;
                    return false;
            }

            switch (menu.update(players, 0))
            {
                case -2:
                    menu.reset();
                    return true;
                case 0: state = State.catalog; break;
                case 1:
                    // Rewinds to the first section. Without it, a second visit would start past
                    // the last section and end at once.
                    credits.start();
                    state = State.credits;
                    break;
                case 2:
                    // Sent from the first controlling player, with no recipients given.
                    Guide.ShowComposeMessage(players.returnControllingPlayer[0], tellFriendsMessage, null);
                    break;
            }
            return false;
        }

        public void draw(SpriteBatch sb, Color unselected, Color selected)
        {
            switch (state)
            {
                case State.menu: menu.draw(sb, unselected, selected); break;
                case State.catalog: catalog.draw(sb, unselected); break;
                case State.credits: credits.draw(sb, unselected, selected); break;
            }
        }
    }

    /// <summary>
    /// One box art at a time, left/right to browse, A to ask the marketplace for it; and the
    /// advert shown while the game waits for a save before it exits.
    /// </summary>
    public class Catalog
    {
        static Random random = new Random();

        Texture2D[] boxArt;
        SpriteFont font;
        Rectangle bounds;
        SoundEffect select;
        /// <summary>
        /// shown is the browsed index and advert is the exit-screen index. Both start at 0, so the
        /// exit advert is the first box art unless randomiseAdvert runs, and the catalogue reopens
        /// on the box art last browsed.
        /// </summary>
        int shown, advert;
        float loadingTime;

        internal Catalog(Texture2D[] boxArt, SpriteFont font, Rectangle bounds, SoundEffect select)
        {
            this.boxArt = boxArt;
            this.font = font;
            this.bounds = bounds;
            this.select = select;
        }

        public void randomiseAdvert()
        {
            advert = random.Next(boxArt.Length);
        }

        public void updateLoading(GameTime gameTime)
        {
            loadingTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
        }

        public void drawExiting(SpriteBatch sb)
        {
            // Opens and closes its own batch, so the caller must not be inside Begin; the same
            // holds for draw.
            sb.Begin();
            drawBoxArt(sb, boxArt[advert]);
            // Draws (int)(t * 2) % 4 dots: none at 0.4 s, one at 0.5 s, three at 1.5 s and none
            // again at 2 s, so a dot is added every half second.
            drawText(sb, "SAVING" + new string('.', (int)(loadingTime * 2) % 4), 0.85f, Color.White);
            sb.End();
        }

        /// <summary>
        /// True when B leaves the catalogue.
        /// </summary>
        internal bool update(ControllingPlayers players)
        {
            int move = 0;
            if (players.buttonPressed(0, Buttons.DPadLeft) || players.buttonPressed(0, Buttons.LeftThumbstickLeft))
                move = -1;
            else if (players.buttonPressed(0, Buttons.DPadRight) || players.buttonPressed(0, Buttons.LeftThumbstickRight))
                move = 1;

            // A move on the same frame as A or B wins, and those buttons are ignored that frame.
            if (move != 0)
            {
                // Adding the length keeps the sum non-negative before the remainder. With 5 box
                // arts, shown 0 and move -1 give (0 - 1 + 5) % 5 = 4.
                shown = (shown + move + boxArt.Length) % boxArt.Length;
                select.Play();
            }
            else if (players.buttonPressed(0, Buttons.A))
                Guide.ShowMarketplace(players.returnControllingPlayer[0]);
            else if (players.buttonPressed(0, Buttons.B))
            {
                select.Play();
                return true;
            }
            return false;
        }

        internal void draw(SpriteBatch sb, Color color)
        {
            sb.Begin();
            drawBoxArt(sb, boxArt[shown]);
            drawText(sb, "< " + (shown + 1) + " / " + boxArt.Length + " >", 0.85f, color);
            drawText(sb, "A: MARKETPLACE   B: BACK", 0.92f, color);
            sb.End();
        }

        // Fitted to 60% of the screen's height, centred a little above the middle.
        void drawBoxArt(SpriteBatch sb, Texture2D tex)
        {
            // Width follows the texture's aspect ratio in integers. For a 720-high area and a 398
            // x 512 texture, height is 432 and width is 398 * 432 / 512 = 335; multiplying before
            // dividing keeps the precision, and the top is bounds.Y + 324 - 216.
            int height = (int)(bounds.Height * 0.6f), width = tex.Width * height / tex.Height;
            sb.Draw(tex, new Rectangle(bounds.Center.X - width / 2, bounds.Y + (int)(bounds.Height * 0.45f) - height / 2, width, height), Color.White);
        }

        void drawText(SpriteBatch sb, string text, float heightFraction, Color color)
        {
            sb.DrawString(font, text, new Vector2(bounds.Center.X, bounds.Y + bounds.Height * heightFraction), color, 0f,
                font.MeasureString(text) / 2f, 1f, SpriteEffects.None, 0f);
        }
    }

    /// <summary>
    /// The credits: each section (its first line a heading) fades in and out in turn; A skips to
    /// the next, B leaves.
    /// </summary>
    public class Credits
    {
        const float sectionTime = 4f, fadeTime = 0.5f;

        SpriteFont font;
        float scale;
        Rectangle bounds;
        /// <summary>
        /// Empty until setUpCredits is called, so by default update returns true on its first call
        /// and draw shows nothing.
        /// </summary>
        List<string>[] sections = new List<string>[0];
        int section;
        float time;

        internal Credits(SpriteFont font, float scale, Rectangle bounds)
        {
            this.font = font;
            this.scale = scale;
            this.bounds = bounds;
        }

        public void setUpCredits(List<string>[] sections)
        {
            this.sections = sections;
        }

        internal void start()
        {
            section = 0;
            time = 0;
        }

        /// <summary>
        /// True once the last section has been shown, or on B.
        /// </summary>
        internal bool update(GameTime gameTime, ControllingPlayers players)
        {
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (time >= sectionTime || players.buttonPressed(0, Buttons.A))
            {
                section++;
                time = 0;
            }
            return section >= sections.Length || players.buttonPressed(0, Buttons.B);
        }

        internal void draw(SpriteBatch sb, Color text, Color heading)
        {
            if (section >= sections.Length)
                return;

            List<string> lines = sections[section];
            // Alpha is the time to the nearer end divided by fadeTime. At 0.25 s it is 0.25 / 0.5
            // = 0.5, at 2 s it clamps to 1, and at 3.9 s it is 0.1 / 0.5 = 0.2.
            float alpha = MathHelper.Clamp(Math.Min(time, sectionTime - time) / fadeTime, 0f, 1f);
            float step = font.LineSpacing * scale;

            sb.Begin();
            for (int c = 0; c < lines.Count; c++)
            {
                // Lines are spread around the centre. With 3 lines the offsets are -1, 0 and +1
                // steps; with 4 they are -1.5, -0.5, 0.5 and 1.5.
                Vector2 position = new Vector2(bounds.Center.X, bounds.Center.Y + (c - (lines.Count - 1) / 2f) * step);
                sb.DrawString(font, lines[c], position, (c == 0 ? heading : text) * alpha, 0f,
                    font.MeasureString(lines[c]) / 2f, scale, SpriteEffects.None, 0f);
            }
            sb.End();
        }
    }
}
