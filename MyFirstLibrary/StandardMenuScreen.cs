/*
 * A vertical text menu driven one frame at a time. update reads one player's pad: up or down moves
 * and wraps the selection, and the method returns -1 for nothing, the index on A or -2 on B. draw
 * stacks the items around a centre point, each shifted by its own offset, and passes the selected
 * one to an optional WordStretcher whose frame counter update advances. Item texts can be
 * rewritten in place, which StandardOptions does to show live values.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MyFirstLibrary
{
    /// <summary>
    /// A column of items centred on a point, `spacing` lines apart. Up/down moves the selection and
    /// wraps at the ends.
    /// </summary>
    public class StandardMenuScreen
    {
        string[] items;
        Vector2[] offsets;
        SpriteFont font;
        float scale;
        Vector2 centre;
        int spacing;
        SoundEffect select;
        int selection;

        // The selected item is drawn through it when the owning menu has one.
        internal WordStretcher stretcher;

        public StandardMenuScreen(string[] items, SpriteFont font, float scale, Vector2 centre, int spacing, SoundEffect select)
        {
            // Copied, so changeString never alters the caller's array; the item count is fixed
            // from here on.
            this.items = (string[])items.Clone();
            offsets = new Vector2[items.Length];
            this.font = font;
            this.scale = scale;
            this.centre = centre;
            this.spacing = spacing;
            this.select = select;
        }

        public int getSelection { get { return selection; } }

        public void reset()
        {
            selection = 0;
        }

        public void changeString(string text, int index, Vector2 offset)
        {
            items[index] = text;
            offsets[index] = offset;
        }

        public void updateAllStringPositions(Vector2 centre)
        {
            this.centre = centre;
        }

        /// <summary>
        /// Returns the selected index when A is pressed, -2 for B, otherwise -1.
        /// </summary>
        public int update(ControllingPlayers players, int player)
        {
            // The pulse advances once per update call, so it freezes whenever the owner stops
            // updating this menu.
            if (stretcher != null)
                stretcher.update();

            int move = 0;
            if (players.buttonPressed(player, Buttons.DPadUp) || players.buttonPressed(player, Buttons.LeftThumbstickUp))
                move = -1;
            else if (players.buttonPressed(player, Buttons.DPadDown) || players.buttonPressed(player, Buttons.LeftThumbstickDown))
                move = 1;

            if (move != 0)
            {
                // Wraps both ways. With 3 items, up from 0 gives (0 - 1 + 3) % 3 = 2, and down
                // from 2 gives 0.
                selection = (selection + move + items.Length) % items.Length;
                select.Play();
                // Returning here means an A or B pressed on a moving frame is ignored.
                return -1;
            }

            if (players.buttonPressed(player, Buttons.A))
            {
                select.Play();
                return selection;
            }

            if (players.buttonPressed(player, Buttons.B))
            {
                select.Play();
                return -2;
            }

            return -1;
        }

        public void draw(SpriteBatch sb, Color unselected, Color selected)
        {
            float step = font.LineSpacing * scale * spacing;

            sb.Begin();
            for (int c = 0; c < items.Length; c++)
            {
                // With 3 items the rows sit at -1, 0 and +1 steps from the centre, so an odd count
                // puts the middle item on it.
                Vector2 position = centre + offsets[c] + new Vector2(0, (c - (items.Length - 1) / 2f) * step);

                if (c == selection && stretcher != null)
                    stretcher.draw(sb, font, items[c], position, scale, selected);
                else
                    sb.DrawString(font, items[c], position, c == selection ? selected : unselected, 0f,
                        font.MeasureString(items[c]) / 2f, scale, SpriteEffects.None, 0f);
            }
            sb.End();
        }
    }

    /// <summary>
    /// The selected menu item's effect: the text slowly stretches wider and back, once a second.
    /// </summary>
    public class WordStretcher
    {
        int frame;

        internal void update()
        {
            frame++;
        }

        internal void draw(SpriteBatch spriteBatch, SpriteFont font, string text, Vector2 centre, float scale, Color color)
        {
            // One period per 60 update calls. Frame 15 gives sin(π/2) = 1, so the text is 1.1
            // times as wide; frame 45 gives 0.9. The height keeps scale.
            float stretch = 1f + 0.1f * (float)Math.Sin(frame * MathHelper.TwoPi / 60f);

            spriteBatch.DrawString(font, text, centre, color, 0f, font.MeasureString(text) / 2f,
                new Vector2(scale * stretch, scale), SpriteEffects.None, 0f);
        }
    }
}
