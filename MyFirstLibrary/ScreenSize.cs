using System;
using Microsoft.Xna.Framework;

namespace MyFirstLibrary
{
    /// <summary>
    /// The game draws a base-sized frame (1280x720) and presents it into screenBounds: the frame
    /// shrunk to the display scale (a percentage, for screens that cut off the edges) and centred.
    /// </summary>
    public static class ScreenSize
    {
        public const byte minScale = 80, maxScale = 100;

        static int baseWidth = 1280, baseHeight = 720;
        static byte scale = maxScale;

        public static Rectangle screenBounds { get; private set; } = new Rectangle(0, 0, 1280, 720);

        public static byte getScreenScale { get { return scale; } }

        public static void setBaseScreenSize(int width, int height)
        {
            setBaseScreenSize(width, height, scale);
        }

        public static void setBaseScreenSize(int width, int height, byte scale)
        {
            baseWidth = width;
            baseHeight = height;
            ScreenSize.scale = Math.Clamp(scale, minScale, maxScale);

            int w = baseWidth * ScreenSize.scale / 100, h = baseHeight * ScreenSize.scale / 100;
            screenBounds = new Rectangle(baseWidth / 2 - w / 2, baseHeight / 2 - h / 2, w, h);
        }

        internal static void setScreenScale(byte scale)
        {
            setBaseScreenSize(baseWidth, baseHeight, scale);
        }
    }

    public static class PerformanceHelper
    {
        /// <summary>
        /// The game counts its fades and timers in frames, so it must update 60 times a second.
        /// </summary>
        public static void InitializeWithGame(Game game)
        {
            game.IsFixedTimeStep = true;
            game.TargetElapsedTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
        }
    }

    public static class RectangleExtensions
    {
        /// <summary>
        /// How far a must move to stop overlapping b, on each axis (zero when they do not
        /// overlap). The sign points away from b's centre.
        /// </summary>
        public static Vector2 GetIntersectionDepth(this Rectangle a, Rectangle b)
        {
            Vector2 halfA = new Vector2(a.Width, a.Height) / 2f, halfB = new Vector2(b.Width, b.Height) / 2f;
            Vector2 apart = (new Vector2(a.X, a.Y) + halfA) - (new Vector2(b.X, b.Y) + halfB);
            Vector2 reach = halfA + halfB;

            if (Math.Abs(apart.X) >= reach.X || Math.Abs(apart.Y) >= reach.Y)
                return Vector2.Zero;

            return new Vector2(apart.X > 0 ? reach.X - apart.X : -reach.X - apart.X,
                               apart.Y > 0 ? reach.Y - apart.Y : -reach.Y - apart.Y);
        }
    }
}
