/*
 * Fades a full-screen overlay toward a target alpha, keeping R, G and B equal to alpha so it
 * brightens as it becomes opaque. The texture and viewport rectangle are static and shared by all
 * instances, so loadContent must run before any draw. setUp or setUpWithoutReset chooses the
 * direction and step, update advances one step per call and reports when done, and draw renders
 * the overlay and then restores device states.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ScaryHouse
{
	public class WhiteFader
	{
		private static Texture2D tex;
		private static Rectangle rect;
		private Color color = new Color(0, 0, 0, 0);
		private bool fadeIn;
		private byte alphaGoal;
		private byte increment;
		public static void loadContent(ContentManager Content)
		{
			tex = Content.Load<Texture2D>("light");
			rect = new Rectangle(
				0,
				0,
				Game1.graphics.GraphicsDevice.Viewport.Width,
				Game1.graphics.GraphicsDevice.Viewport.Height);
		}

		public void setUp(
			bool fadeIn,
			byte alphaGoal,
			byte increment)
		{
			this.fadeIn = fadeIn;
			// Fading in starts fully transparent, and fading out starts fully opaque at 255.
			this.color = this.fadeIn ? new Color(0, 0, 0, 0) : new Color(255, 255, 255, 255);
			this.alphaGoal = alphaGoal;
			this.increment = increment;
		}

		/// <summary>
		/// Keeps the current color, so a fade can reverse or continue from wherever it stopped.
		/// </summary>
		public void setUpWithoutReset(
			bool fadeIn,
			byte alphaGoal,
			byte increment)
		{
			this.fadeIn = fadeIn;
			this.alphaGoal = alphaGoal;
			this.increment = increment;
		}


		public bool update()
		{
			if (fadeIn)
			{
				if (color.A < alphaGoal)
				{
					// Int arithmetic avoids byte wraparound. For example, with A=250, increment=10
					// and goal=255, the sum is 260, which is more than 255, so the else branch
					// clamps A to 255.
					if (color.A + increment <= alphaGoal)
					{
						color.A += increment;
						color.R = color.A;
						color.G = color.A;
						color.B = color.A;
					}
					else
					{
						color.A += (byte)(alphaGoal - color.A);
						color.R = color.A;
						color.G = color.A;
						color.B = color.A;
					}
					return false;
				}
			}
			else
			{
				if (color.A > alphaGoal)
				{
					if (color.A - increment >= alphaGoal)
					{
						color.A -= increment;
						color.R = color.A;
						color.G = color.A;
						color.B = color.A;
					}
					else
					{
						color.A -= (byte)(color.A - alphaGoal);
						color.R = color.A;
						color.G = color.A;
						color.B = color.A;
					}
					return false;
				}
			}
			// Returns true once alpha has reached the goal in the chosen direction, including when
			// it starts already past the goal.
			return true;
		}

		public void draw()
		{
			if (color.A > 0)
			{
				Game1.spriteBatch.Begin();
				Game1.spriteBatch.Draw(tex, rect, color);
				Game1.spriteBatch.End();
				// Restores states that SpriteBatch.Begin changes, so later 3D drawing is
				// unaffected.
				Game1.graphics.GraphicsDevice.DepthStencilState = Game1.dss;
				Game1.graphics.GraphicsDevice.BlendState = BlendState.Opaque;
			}
		}
	}
}
