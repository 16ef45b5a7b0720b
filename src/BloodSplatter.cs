/*
 * Draws blood-splat sprites picked at random from a shared 4x4 sprite sheet, each at a random
 * position, size and angle. The static loadContent must run before any create or draw, because it
 * loads the sheet and works out the cell size and centre origin that every instance shares. create
 * activates an instance and plays a splat sound, and draw renders only active instances through
 * the shared sprite batch.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ScaryHouse {
    public class BloodSplatter {
        static Random random = new Random();

        static Texture2D tex;
        static Point grid = new Point(4, 4); // x,y
        static Point sourceDimensions;
        static Vector2 origin;

        public bool active;
        Rectangle source;
        Vector2 position;
        float rotation;
        float scale;

        public static void loadContent(ContentManager Content) {
            tex = Content.Load<Texture2D>("bloodSplats");
            // Cell size is the sheet split into grid cells, so a 512x512 sheet gives 128x128
            // cells.
            sourceDimensions = new Point(tex.Width / grid.X, tex.Height / grid.Y);
            origin = new Vector2(sourceDimensions.X * 0.5f, sourceDimensions.Y * 0.5f);
        }

        public void create() {
            active = true;

            // Next's upper bound is exclusive, so column and row each fall in 0 to 3.
            source = new Rectangle(random.Next(0, grid.X) * sourceDimensions.X, random.Next(0, grid.Y) * sourceDimensions.Y, sourceDimensions.X, sourceDimensions.Y);

            // X ends up in 320..960 and Y in 180..540, around the point (640, 360).
            position.X = 640 + random.Next(-320, 321);
            position.Y = 360 + random.Next(-180, 181);

            // Scale is in hundredths from 0.00 to 0.50, so a zero-size splat is possible.
            scale = (random.Next(0, 51) / 100.0f);
            // Rotation runs from -3.17 to 3.17 radians, about half a turn either way.
            rotation = (random.Next(-317, 318) / 100.0f);

            SoundEffects.playSplat();
        }

        public void update() {
        }

        public void draw() {
            if(active) {
                Game1.spriteBatch.Draw(tex, position, source, Color.White, rotation, origin, scale, SpriteEffects.None, 0);
            }
        }
    }
}
