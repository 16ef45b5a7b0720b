/*
 * Each test loads compiled effects through the ContentManager inside HeadlessGame.Run, draws with
 * them the way the game does, and reads single pixels back to check what the parameters do. Solid
 * builds a flat texture from a per-pixel function, Quad builds a textured rectangle facing +Z, and
 * Pixel reads one pixel back from a render target. Every draw goes into a render target and is
 * unbound with SetRenderTarget(null) before Pixel reads it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ScaryHouse.Tests
{
    // The four effects (src/Content/*.glfx, built by stubs/Pipeline) loaded through the ContentManager
    // and drawn the way the game draws them; the pixels read back show the parameters at work.
    public class EffectTests
    {
        /// <summary>
        /// Fills a width × height texture in row-major order. For width 2, index i = 3 gives x = 3
        /// % 2 = 1 and y = 3 / 2 = 1, so color receives its own pixel coordinates.
        /// </summary>
        static Texture2D Solid(GraphicsDevice device, int width, int height, Func<int, int, Color> color)
        {
            var texture = new Texture2D(device, width, height);
            var data = new Color[width * height];
            for (int i = 0; i < data.Length; i++) data[i] = color(i % width, i / width);
            texture.SetData(data);
            return texture;
        }

        /// <summary>
        /// Builds two triangles (a, b, c) and (c, b, d) in the plane z. Texture v runs from 0 at
        /// the top edge y1 to 1 at the bottom edge y0, so an image keeps its upright orientation on
        /// screen.
        /// </summary>
        static VertexPositionNormalTexture[] Quad(float x0, float y0, float x1, float y1, float z)
        {
            var n = Vector3.Backward;
            var a = new VertexPositionNormalTexture(new Vector3(x0, y1, z), n, new Vector2(0, 0));
            var b = new VertexPositionNormalTexture(new Vector3(x1, y1, z), n, new Vector2(1, 0));
            var c = new VertexPositionNormalTexture(new Vector3(x0, y0, z), n, new Vector2(0, 1));
            var d = new VertexPositionNormalTexture(new Vector3(x1, y0, z), n, new Vector2(1, 1));
            return new[] { a, b, c, c, b, d };
        }

        static Color Pixel(RenderTarget2D target, Point p)
        {
            var data = new Color[1];
            // Reads only the 1 × 1 rectangle at p from mip level 0, into element 0 of data.
            target.GetData(0, new Rectangle(p.X, p.Y, 1, 1), data, 0, 1);
            return data[0];
        }

        [Fact]
        public void OurHLSLfileLightsAmbientTorchShadowAndFog() => Child.Run(() => {
            HeadlessGame.Run(game => {
                GraphicsDevice device = game.GraphicsDevice;
                Effect effect = game.Content.Load<Effect>("OurHLSLfile");
                effect.Parameters["FogColor"].SetValue(new Vector3(0, 0, 1));
                effect.Parameters["FogStart"].SetValue(1000f);
                effect.Parameters["FogEnd"].SetValue(2500f);

                // As Game1: the 1536² shadow map and the 1280x720 main target.
                var shadowTarget = new RenderTarget2D(device, 1536, 1536, true, device.DisplayMode.Format, DepthFormat.Depth24);
                var main = new RenderTarget2D(device, 1280, 720, true, device.DisplayMode.Format, DepthFormat.Depth24);
                Texture2D wallTexture = Solid(device, 2, 2, (x, y) => new Color(200, 120, 40));
                Texture2D torchLight = Solid(device, 4, 4, (x, y) => Color.White);

                // Torch at the origin looking down -Z, the camera 150 to its left; a wall at z = -500
                // (y from -20 up) and, halfway, a small block (y from 0 to 50) casting its shadow on it.
                // Neither is symmetric in y, so an upside-down render or shadow lookup shows.
                Matrix cameraView = Matrix.CreateLookAt(new Vector3(-150, 0, 0), new Vector3(-150, 0, -500), Vector3.Up);
                Matrix cameraProjection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2, 1280 / 720f, 0.2f, 2500f);
                // The torch's near plane is 50, well in front of the blocker at z = -250. The
                // square aspect of 1 matches the square shadow target.
                Matrix torchViewProjection = Matrix.CreateLookAt(Vector3.Zero, new Vector3(0, 0, -500), Vector3.Up)
                    * Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2, 1, 50f, 2500f);
                // Because every normal is Vector3.Backward, the two quads face the torch at the
                // origin and the camera.
                VertexPositionNormalTexture[] wall = Quad(-800, -20, 800, 800, -500), blocker = Quad(-50, 0, 50, 50, -250);
                // Viewport.Project gives pixel coordinates in the 1280x720 target, and the casts
                // truncate them to whole pixels.
                Func<Vector3, Point> screen = v => {
                    Vector3 s = new Viewport(main.Bounds).Project(v, cameraProjection, cameraView, Matrix.Identity);
                    return new Point((int)s.X, (int)s.Y);
                };
                // The ray from the torch to (0, 50, -500) crosses z = -250 at (0, 25), inside the
                // blocker's x from -50 to 50 and y from 0 to 50, so that point is shadowed. The
                // ray to (300, 150, -500) crosses at (150, 75), outside the blocker, so that point
                // is lit.
                Point lit = screen(new Vector3(300, 150, -500)), shadowed = screen(new Vector3(0, 50, -500));

                // The way Room.drawInstance draws.
                Action<string, float, float, Texture2D, VertexPositionNormalTexture[]> draw = (technique, ambient, power, shadowMap, vertices) => {
                    // Every parameter is set again before each pass.Apply, because Apply uploads
                    // the values the effect holds at that moment. A technique switch between calls
                    // would otherwise draw with stale matrices or textures.
                    effect.CurrentTechnique = effect.Techniques[technique];
                    effect.Parameters["xCamerasViewProjection"].SetValue(cameraView * cameraProjection);
                    effect.Parameters["xLightsViewProjection"].SetValue(torchViewProjection);
                    effect.Parameters["xWorld"].SetValue(Matrix.Identity);
                    effect.Parameters["xTexture"].SetValue(wallTexture);
                    effect.Parameters["xLightPos"].SetValue(Vector3.Zero);
                    effect.Parameters["xLightPower"].SetValue(power);
                    effect.Parameters["xAmbient"].SetValue(ambient);
                    effect.Parameters["xShadowMap"].SetValue(shadowMap);
                    effect.Parameters["xCarLightTexture"].SetValue(torchLight);
                    foreach (EffectPass pass in effect.CurrentTechnique.Passes) {
                        pass.Apply();
                        device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, vertices.Length / 3);
                    }
                };
                // Draws the wall and then the blocker with the default depth test. Where the
                // blocker covers the wall on screen, the nearer blocker is the surface that gets
                // read back.
                Action<float, float, Texture2D> scene = (ambient, power, shadowMap) => {
                    device.SetRenderTarget(main);
                    device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
                    draw("ShadowedScene", ambient, power, shadowMap, wall);
                    draw("ShadowedScene", ambient, power, shadowMap, blocker);
                    device.SetRenderTarget(null);
                };
                device.DepthStencilState = DepthStencilState.Default;
                device.BlendState = BlendState.Opaque;
                // CullNone means the winding of Quad's triangles, which can look reversed from the
                // torch's and the camera's points of view, never drops a quad.
                device.RasterizerState = RasterizerState.CullNone;

                // Torch off (no shadow map): the texture as it is at ambient 1, black at ambient 0.
                scene(1f, 0f, null);
                Assert.Equal(new Color(200, 120, 40), Pixel(main, lit));
                // With ambient 0 and no shadow map, an unlit pixel comes out pure black even
                // though the power is 1.5.
                scene(0f, 1.5f, null);
                Assert.Equal(Color.Black, Pixel(main, lit));

                // Torch on: the shadow map from the torch's view, then the torch lights the wall
                // except where the square stands between them.
                device.SetRenderTarget(shadowTarget);
                device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
                // The shadow map is drawn from the torch's matrices, which the draw lambda sets
                // for every technique. shadowTarget stays bound until scene switches to main, so
                // it is no longer a render target by the time it is sampled.
                draw("ShadowMap", 0f, 1.5f, null, wall);
                draw("ShadowMap", 0f, 1.5f, null, blocker);
                scene(0f, 1.5f, shadowTarget);
                Color torchLit = Pixel(main, lit);
                Assert.True(torchLit.R > 200 && torchLit.G > 100, torchLit.ToString());
                // The shadowed point gets no torch light, and with ambient 0 it is exactly black.
                // Any error in the shadow-map lookup would show here as lit wall colour.
                Assert.Equal(Color.Black, Pixel(main, shadowed));

                // Fog: everything past FogEnd takes FogColor.
                effect.Parameters["FogStart"].SetValue(0f);
                effect.Parameters["FogEnd"].SetValue(100f);
                // The lit point is about 689 units from the camera, computed as √(450² + 150² +
                // 500²). That lies inside the first fog range of 1000 to 2500 and past the new
                // FogEnd of 100.
                scene(1f, 0f, null);
                Assert.Equal(Color.Blue, Pixel(main, lit));
            });
        });

        [Fact]
        public void SpriteBatchEffectsInvertShiftAndShowTheMessage() => Child.Run(() => {
            HeadlessGame.Run(game => {
                GraphicsDevice device = game.GraphicsDevice;
                SpriteBatch spriteBatch = new SpriteBatch(device);
                Rectangle screen = new Rectangle(0, 0, 1280, 720);
                // The frame: white in the top-left quarter, black elsewhere.
                Texture2D frame = Solid(device, 1280, 720, (x, y) => x < 640 && y < 360 ? Color.White : Color.Black);
                var target = new RenderTarget2D(device, 1280, 720);

                // InverseEffect into a target, as Gameplay.drawGamePlay; noise black on its left half.
                Effect inverse = game.Content.Load<Effect>("InverseEffect");
                // The noise texture is 320x180, a quarter of the frame's size. Its left half is
                // transparent black and its right half white, so the effect samples it at the
                // frame's texture coordinates.
                inverse.Parameters["NoiseTexture"].SetValue(Solid(device, 320, 180, (x, y) => x < 160 ? Color.Transparent : Color.White));
                // Renders the whole frame through the effect with the given intensity and offset,
                // then returns the pixel at p. (100, 100) lies in the white quarter, and (100,
                // 600) lies in black frame over the black half of the noise.
                Func<float, float, Point, Color> inverted = (intensity, offset, p) => {
                    inverse.Parameters["Intensity"].SetValue(intensity);
                    inverse.Parameters["RandomOffset"].SetValue(offset);
                    device.SetRenderTarget(target);
                    device.Clear(Color.Black);
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, inverse);
                    spriteBatch.Draw(frame, screen, Color.White);
                    spriteBatch.End();
                    device.SetRenderTarget(null);
                    return Pixel(target, p);
                };
                // At intensity 0 the white pixel is unchanged, and at intensity 1 it turns black.
                // The expected values 191 and 64 are the greys these inputs produce.
                Assert.Equal(Color.White, inverted(0f, 0f, new Point(100, 100)));
                Assert.Equal(Color.Black, inverted(1f, 0f, new Point(100, 100)));
                Assert.Equal(new Color(191, 191, 191), inverted(1f, 0f, new Point(100, 600)));
                Assert.Equal(new Color(64, 64, 64), inverted(1f, 0.5f, new Point(100, 100)));

                // glitch (the game draws it and MessageEffect to the back buffer; read back here from a
                // target, as this machine's offscreen back buffer reads back black): red read from
                // the left and above by the offsets, blue from the right and below.
                Effect glitch = game.Content.Load<Effect>("glitch");
                Action<float, float> glitched = (x, y) => {
                    glitch.Parameters["RandomOffsetX"].SetValue(x);
                    glitch.Parameters["RandomOffsetY1"].SetValue(y);
                    device.SetRenderTarget(target);
                    device.Clear(Color.Black);
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, glitch);
                    spriteBatch.Draw(frame, screen, Color.White);
                    spriteBatch.End();
                    device.SetRenderTarget(null);
                };
                // With no offset, (660, 100) and (600, 100) sit just either side of the white
                // quarter's right edge at x = 640.
                glitched(0f, 0f);
                Assert.Equal(Color.Black, Pixel(target, new Point(660, 100)));
                Assert.Equal(Color.White, Pixel(target, new Point(600, 100)));
                glitched(0.05f, 0.01f);
                // An X offset of 0.05 is 64 pixels across 1280. Red is read 64 to the left, at
                // 596, which is white; blue is read 64 to the right, at 724, which is black. Green
                // stays at 660 and is black, which gives red.
                Assert.Equal(new Color(255, 0, 0), Pixel(target, new Point(660, 100)));
                // A Y offset of 0.01 is about 7 pixels across 720. Red for (100, 364) is read near
                // 357, inside the white quarter, while green and blue are read at or below 364 and
                // are black.
                Assert.Equal(new Color(255, 0, 0), Pixel(target, new Point(100, 364)));
                // At (600, 100), red is read at 536 and green in place, and both are white. Blue
                // is read at 664, which is black, which leaves yellow.
                Assert.Equal(new Color(255, 255, 0), Pixel(target, new Point(600, 100)));

                // MessageEffect, as BloodSplatterManager.draw: a red message over the left quarter.
                Effect message = game.Content.Load<Effect>("MessageEffect");
                // At 64 pixels wide, the red columns x < 16 cover the left quarter of the texture,
                // which is x < 320 once it is mapped over the 1280-wide frame.
                message.Parameters["MessageTexture"].SetValue(Solid(device, 64, 36, (x, y) => x < 16 ? Color.Red : Color.Transparent));
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, null, null, null, message);
                spriteBatch.Draw(frame, Vector2.Zero, Color.White);
                spriteBatch.End();
                device.SetRenderTarget(null);
                // (100, 100) falls on white frame and (100, 600) on black frame, both under the
                // message. (500, 100) falls on white frame outside it, and (1000, 600) is black
                // everywhere.
                Assert.Equal(Color.Red, Pixel(target, new Point(100, 100)));
                Assert.Equal(Color.Red, Pixel(target, new Point(100, 600)));
                Assert.Equal(Color.White, Pixel(target, new Point(500, 100)));
                Assert.Equal(Color.Black, Pixel(target, new Point(1000, 600)));
            });
        });
    }
}
