/*
 * Loads one asset of each kind the game uses and checks the properties the code depends on:
 * colours, sizes, vertex channels, sound length and text extents.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace ScaryHouse.Tests
{
    public class ContentTests
    {
        // One asset of each kind through the game's ContentManager (root "Content"), checked for
        // what the code relies on.
        [Fact]
        public void PlaceholdersLoadWithWhatTheCodeReliesOn()
        {
            Child.Run(() => HeadlessGame.Run(game => {
                var content = game.Content;

                Texture2D light = content.Load<Texture2D>("light");
                var pixels = new Color[light.Width * light.Height];
                light.GetData(pixels);
                // Every pixel must be white, so tinting the texture gives exactly the tint colour.
                Assert.All(pixels, p => Assert.Equal(Color.White, p));
                Texture2D clip = content.Load<Texture2D>("currentNewsClip");
                Assert.Equal(new Point(398, 512), new Point(clip.Width, clip.Height));
                // The width must split evenly into five equal parts.
                Assert.Equal(0, content.Load<Texture2D>("keys").Width % 5);
                Assert.NotNull(content.Load<Texture2D>("Menus/2DWorldCreatorBoxArt"));

                Model key = content.Load<Model>("Models/key1");
                Assert.NotEmpty(key.Meshes);
                // Reads the vertex channels of the first mesh's first part; position, normal and
                // texture coordinates must all be there.
                var usages = key.Meshes[0].MeshParts[0].VertexBuffer.VertexDeclaration.GetVertexElements()
                    .Select(e => e.VertexElementUsage).ToArray();
                Assert.Contains(VertexElementUsage.Position, usages);
                Assert.Contains(VertexElementUsage.Normal, usages);
                Assert.Contains(VertexElementUsage.TextureCoordinate, usages);

                Assert.True(content.Load<SoundEffect>("SoundEffects/mask-breathing-sound1").Duration.TotalSeconds >= 0.1);
                Assert.NotNull(content.Load<Song>("Music/Oppressive Gloom"));

                SpriteFont menuFont = content.Load<SpriteFont>("menuFont");
                // At scale 1, this line must fit a 1280-pixel-wide screen.
                Assert.True(menuFont.MeasureString("TURN OFF THE LIGHTS AND RAISE THE VOLUME").X <= 1280);
                Vector2 line = content.Load<SpriteFont>("article").MeasureString("9999 eviscerated bodies");
                // The article font must fit this line inside the 398-wide clipping and within 85
                // pixels of height.
                Assert.True(line.X <= 398 && line.Y <= 85);
                Assert.NotNull(content.Load<SpriteFont>("catalogFont"));
            }));
        }
    }
}
