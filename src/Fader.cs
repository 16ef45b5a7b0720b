/*
 * Fades a full-viewport quad by stepping the alpha of a tint toward a goal, one increment per
 * update call, and draws it with SpriteBatch over the scene. loadContent must run first, once the
 * graphics device exists, because the texture and the viewport-sized rectangle are static and
 * shared by every instance. setUp then fixes direction, goal and step, and update is called each
 * frame until it returns true.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace ScaryHouse {
    public class Fader {
        /// <summary>
        /// Black tint whose alpha is the only channel update changes; it starts transparent, so
        /// draw does nothing until a fade raises it.
        /// </summary>
        Color color = new Color(0, 0, 0, 0);
        static Texture2D tex;
        static Rectangle rect;
        bool fadeIn;
        byte alphaGoal;
        byte increment;

        public static void loadContent(ContentManager Content) {
            tex = Content.Load<Texture2D>("light");
            rect = new Rectangle(0, 0, Game1.graphics.GraphicsDevice.Viewport.Width, Game1.graphics.GraphicsDevice.Viewport.Height);
        }

        public void setUp(bool fadeIn, byte alphaGoal, byte increment) {
            this.fadeIn = fadeIn;
            // A fade-in restarts from alpha 0 and a fade-out from 255; setUpWithoutReset keeps the
            // current alpha, so a fade can turn around mid-way.
            color = this.fadeIn ? new Color(0, 0, 0, 0) : new Color(0, 0, 0, 255);
            this.alphaGoal = alphaGoal;
            this.increment = increment;
        }

        public void setUpWithoutReset(bool fadeIn, byte alphaGoal, byte increment) {
            this.fadeIn = fadeIn;
            this.alphaGoal = alphaGoal;
            this.increment = increment;
        }

        public bool update() {
            if(fadeIn) {
                if(color.A < alphaGoal) {
                    // The sum is compared as an int, so it cannot wrap past 255; the last step is
                    // clamped to the goal, e.g. alpha 240, step 20, goal 250 ends at 250.
                    if(color.A + increment <= alphaGoal) {
                        color.A += increment;
                    } else {
                        color.A += (byte)(alphaGoal - color.A);
                    }
                    return false;
                }
            } else {
                if(color.A > alphaGoal) {
                    if(color.A - increment >= alphaGoal) {
                        color.A -= increment;
                    } else {
                        color.A -= (byte)(color.A - alphaGoal);
                    }
                    return false;
                }
            }
            // True once alpha sits at the goal, or already lies beyond it in the fade's direction,
            // since nothing then moves.
            return true;
        }

        public static bool changeColor(ref Color color, byte increment, byte alphaGoal) {
            if(color.A < alphaGoal) {
                if(color.A + increment <= alphaGoal) {
                    color.A += increment;
                } else {
                    color.A += (byte)(alphaGoal - color.A);
                }
            } else if(color.A > alphaGoal) {
                if(color.A - increment >= alphaGoal) {
                    color.A -= increment;
                } else {
                    color.A -= (byte)(color.A - alphaGoal);
                }
            }

            // Gray level follows alpha, so the color runs between transparent black and opaque
            // white.
            color.R = color.A;
            color.G = color.A;
            color.B = color.A;

            return color.A == alphaGoal;

        }

        public void draw() {
            if(color.A > 0) {
                Game1.spriteBatch.Begin();
                Game1.spriteBatch.Draw(tex, rect, color);
                Game1.spriteBatch.End();
                // SpriteBatch.Begin swaps in its own blend and depth states; these lines restore
                // what the 3D drawing expects.
                Game1.graphics.GraphicsDevice.DepthStencilState = Game1.dss;
                Game1.graphics.GraphicsDevice.BlendState = BlendState.Opaque;
            }
        }
    }
}
