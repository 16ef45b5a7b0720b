using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MyFirstLibrary
{
    /// <summary>
    /// Fades a logo in, holds it, and fades it out again.
    /// </summary>
    public class LogoScreen
    {
        const float fadeTime = 500, showTime = 3000;

        Texture2D logo;
        Vector2 centre;
        float time;

        public LogoScreen(Texture2D logo, Vector2 centre)
        {
            this.logo = logo;
            this.centre = centre;
        }

        /// <summary>
        /// True once the logo has been shown.
        /// </summary>
        public bool update(GameTime gameTime)
        {
            time += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            return time >= showTime;
        }

        public void draw(SpriteBatch spriteBatch)
        {
            float alpha = MathHelper.Clamp(Math.Min(time, showTime - time) / fadeTime, 0f, 1f);

            spriteBatch.Begin();
            spriteBatch.Draw(logo, centre, null, Color.White * alpha, 0f, new Vector2(logo.Width, logo.Height) / 2f, 1f, SpriteEffects.None, 0f);
            spriteBatch.End();
        }
    }
}
