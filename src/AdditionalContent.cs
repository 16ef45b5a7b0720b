/*
 * Builds and draws a newspaper-clipping display and a set of collectible license cards for the
 * title scene, plus a single license card drawn as a pickup during gameplay. The static
 * loadContent must run before an instance is constructed, because the constructor reads the source
 * rectangles it sets; it also loads the textures and builds the card geometry. createTex renders
 * the death and escape counts onto a render target, which draw maps onto two quads. setLicenses
 * rebuilds one card quad for each true entry in Game1.licenses. load and save move those counts
 * and flags through a binary stream and flag the texture for redrawing on the game thread.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.IO;

namespace ScaryHouse
{
    public class AdditionalContent
    {
        #region ArticleData
        /// <summary>
        /// Sized to articleBase in loadContent; createTex draws into it, and draw then uses it as
        /// the clipping texture through generatedArticle.
        /// </summary>
        private static RenderTarget2D renderTarget;
        private static Texture2D articleBase;
        private static Texture2D generatedArticle;
        // Set on a storage thread; the game thread then redraws the clipping (TitleAnimation.update).
        public volatile bool texOutOfDate;

        /// <summary>
        /// The full clipping region, 398 by 512 pixels; its width and height are the divisors that
        /// turn sourceTop and sourceBottom into 0..1 texture coordinates.
        /// </summary>
        private static Rectangle source;
        /// <summary>
        /// Top and bottom halves of the clipping (256 pixels each), mapped onto the first and
        /// second article quads.
        /// </summary>
        private static Rectangle sourceTop;
        private static Rectangle sourceBottom;
        private static SpriteFont font;
        #endregion ArticleData

        #region LicenseData
        /// <summary>
        /// Starts empty so draw skips the card pass until setLicenses has built at least one card.
        /// </summary>
        private static VertexPositionNormalTexture[] licenseVertices = new VertexPositionNormalTexture[0];
        #endregion LicenseData

        #region FieldData

        /// <summary>
        /// vertices for a new article
        /// </summary>
        VertexPositionNormalTexture[] vertices;
        /// <summary>
        /// Scratch value reused by createTex for each line of text: first the measured size, then
        /// the centred draw position.
        /// </summary>
        Vector2 textPosition;
        #endregion FieldData
        
        #region EffectFields
        /// <summary>
        /// Atlas of 12 card images laid out 3 across by 4 down; licenseMinUVs and licenseMaxUVs
        /// hold each cell's corners.
        /// </summary>
        private static Texture2D licenseTex;
        /// <summary>
        /// One card quad centred on the origin; setLicenses copies and translates it once per owned
        /// license.
        /// </summary>
        private static VertexPositionNormalTexture[] baseLicenseVertices;
        private static Vector3[] licensePositions;
        private static Vector2[] licenseMinUVs;
        private static Vector2[] licenseMaxUVs;
        //pickup
        private static VertexPositionNormalTexture[] licensePickUpVertices;
        #endregion EffectFields

        #region Mono
        public static void loadContent(ContentManager Content)
        {
            articleBase = Content.Load<Texture2D>("currentNewsClip");
            // Matching the base texture's size keeps the stretched draw in createTex at one texel
            // per render-target pixel.
            renderTarget = new RenderTarget2D(Game1.graphics.GraphicsDevice, articleBase.Width, articleBase.Height);
            
            font = Content.Load<SpriteFont>("article");

            // Set here rather than at declaration; the constructor's UV divisions by source.Width
            // and source.Height rely on these values, so loadContent must run first.
            source = new Rectangle(0, 0, 398, 512);
            sourceTop = new Rectangle(0, 0, 398, 256);
            sourceBottom = new Rectangle(0, 256, 398, 256);

            //set up the license stuff
            loadLicenses(Content);
        }
        public AdditionalContent()
        {
            // Two 44 by 28 quads, unrotated, 50 units apart on X: one shows the top half of the
            // clipping, the other the bottom half.
            setArticlesVertices(0, new Point(44,28), new Vector3(-110, -50, -478), new Vector3(-60, -50, -478));
        }
        #endregion Mono

        #region GeneralData
        /// <summary>
        /// loads the article and license data
        /// </summary>
        /// <param name="br"></param>
        public void load(BinaryReader br)
        {
            //load the article data
            Game1.deaths = br.ReadInt32();
            // Field order must match save exactly: deaths, escapes, then one boolean per license.
            Game1.escapes = br.ReadInt32();
            // The number of booleans read is taken from the current Game1.licenses length, so the
            // stream must have been written with the same length.
            for (int c = 0; c < Game1.licenses.Length; c++)
            {
                Game1.licenses[c] = br.ReadBoolean();
            }
            // Rebuilds the card geometry, and has the game thread redraw the clipping texture (load
            // runs on a storage thread, where drawing is not safe), so that the loaded values show.
            texOutOfDate = true;
            // Rebuilds the card quads so newly read license flags appear on the next draw.
            setLicenses();
        }
        /// <summary>
        /// saves the article and license data
        /// </summary>
        /// <param name="bw"></param>
        public void save(BinaryWriter bw)
        {
            bw.Write(Game1.deaths);
            bw.Write(Game1.escapes);
            for (int c = 0; c < Game1.licenses.Length; c++)
            {
                bw.Write(Game1.licenses[c]);
            }
            // Marks the clipping for redrawing and rebuilds the cards, as load does, so the
            // display matches the values just written.
            texOutOfDate = true;
            setLicenses();
        }
        #endregion GeneralData

        #region ArticleData
        /// <summary>
        /// creates a news clip based off of the save data
        /// </summary>
        public void createTex()
        {
            // Cleared first so a flag set by another thread while this runs is kept and causes one
            // more redraw.
            texOutOfDate = false;
            string deathMessage = Game1.deaths + " eviscerated bodies";
            string escapeMessage = Game1.escapes + " survivors emerge";

            Game1.graphics.GraphicsDevice.SetRenderTarget(renderTarget);
            Game1.graphics.GraphicsDevice.Clear(Color.Black);
            Game1.spriteBatch.Begin();
            // Draws the 398 by 512 source region stretched to fill the whole render target.
            Game1.spriteBatch.Draw(articleBase, new Rectangle(0, 0, renderTarget.Width, renderTarget.Height), source, Color.White);

            textPosition = font.MeasureString(deathMessage);
            // Centres the text horizontally. For example, a measured width of 200 on a 398-wide
            // target gives X = 199 - 100 = 99.
            textPosition.X = renderTarget.Bounds.Center.X - textPosition.X * 0.5f;
            // Centres the text vertically on y = 42.5; a measured height of 30 gives Y = 27.5.
            textPosition.Y = 42.5f - textPosition.Y * 0.5f;

            Game1.spriteBatch.DrawString(font, deathMessage, textPosition, Color.Black);

            textPosition = font.MeasureString(escapeMessage);
            textPosition.X = renderTarget.Bounds.Center.X - textPosition.X * 0.5f;
            // Centres the second line on y = 256 + 32.5 = 288.5, inside the bottom half that the
            // second quad shows.
            textPosition.Y = sourceTop.Height + 32.5f - textPosition.Y * 0.5f;

            Game1.spriteBatch.DrawString(font, escapeMessage, textPosition, Color.Black);
            Game1.spriteBatch.End();
            // RenderTarget2D is a Texture2D, so the target itself becomes the texture that draw
            // samples.
            generatedArticle = renderTarget;
        }
        
        public void debug()
        {
            // Recomputes the card positions, which also rebuilds the card quads through
            // setLicenses.
            positionLicenses();
        }
        /// <summary>
        /// draws the articles
        /// </summary>
        /// <param name="technique"></param>
        public void draw(string technique)
        {
            Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
            // Uses the title-scene camera, unlike drawLicensePickUp, which uses the gameplay
            // camera.
            Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.titleAnimation.camera.view * Game1.titleAnimation.camera.projection);
            Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.titleAnimation.camera.torchView * Game1.titleAnimation.camera.torchProjection);
            // Identity, because setArticlesVertices and setLicenses have already transformed every
            // vertex into world space.
            Game1.effect.Parameters["xWorld"].SetValue(Matrix.Identity);
            Game1.effect.Parameters["xTexture"].SetValue(generatedArticle);
            Game1.effect.Parameters["xLightPos"].SetValue(Game1.titleAnimation.camera.torchPosition);
            Game1.effect.Parameters["xLightPower"].SetValue(Game1.titleAnimation.camera.torchPower);
            Game1.effect.Parameters["xAmbient"].SetValue(Game1.titleAnimation.camera.ambientLight);
            Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
            Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);

            foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // Twelve vertices give four triangles: two per article quad.
                Game1.graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, vertices.Length / 3);
            }

            if (licenseVertices.Length > 0)
            {
                // Only the texture changes for the cards; all other parameters set above carry
                // over to this second set of passes.
                Game1.effect.Parameters["xTexture"].SetValue(licenseTex);

                foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    Game1.graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, licenseVertices, 0, licenseVertices.Length / 3);
                }
            }
        }
        /// <summary>
        /// creates two articles
        /// </summary>
        /// <param name="rotation"></param>
        /// <param name="Dimensions"></param>
        /// <param name="article1Position"></param>
        /// <param name="article2Position"></param>
        private void setArticlesVertices(float rotation, Point Dimensions, Vector3 article1Position, Vector3 article2Position)
        {
            // Every vertex faces +Z, which matches the unrotated quads; the rotation in the world
            // matrix moves the positions but leaves the normals untouched.
            Vector3 normal = Vector3.Backward;

            //cool shit plane
            float width = Dimensions.X * 0.5f;
            float yBottom = -Dimensions.Y * 0.5f;
            float yTop = Dimensions.Y * 0.5f;
            // Pushes each quad 2 units forward before translation; at rotation 0 the quads land at
            // z = -476, one unit in front of the cards at -477.
            float z = 2;

            vertices = new VertexPositionNormalTexture[6 * 2];

            // Vertex order in each quad is bottom-left, top-left, bottom-right, then bottom-right,
            // top-left, top-right. sourceTop.X and sourceTop.Y are 0, so they serve directly as
            // UVs. The bottom V is 256 / 512 = 0.5.
            vertices[0] = new VertexPositionNormalTexture(new Vector3(-width, yBottom, z), normal, new Vector2(sourceTop.X, (float)sourceTop.Bottom / source.Height));
            vertices[1] = new VertexPositionNormalTexture(new Vector3(-width, yTop, z), normal, new Vector2(sourceTop.X, sourceTop.Y));
            vertices[2] = new VertexPositionNormalTexture(new Vector3(width, yBottom, z), normal, new Vector2((float)sourceTop.Right / source.Width, (float)sourceTop.Bottom / source.Height));

            vertices[3] = new VertexPositionNormalTexture(new Vector3(width, yBottom, z), normal, new Vector2((float)sourceTop.Right / source.Width, (float)sourceTop.Bottom / source.Height));
            vertices[4] = new VertexPositionNormalTexture(new Vector3(-width, yTop, z), normal, new Vector2(sourceTop.X, sourceTop.Y));
            vertices[5] = new VertexPositionNormalTexture(new Vector3(width, yTop, z), normal, new Vector2((float)sourceTop.Right / source.Width, sourceTop.Y));

            // The second quad spans V from 256 / 512 = 0.5 down to 512 / 512 = 1, which is the
            // bottom half of the clipping.
            vertices[6] = new VertexPositionNormalTexture(new Vector3(-width, yBottom, z), normal, new Vector2(sourceBottom.X, (float)sourceBottom.Bottom / source.Height));
            vertices[7] = new VertexPositionNormalTexture(new Vector3(-width, yTop, z), normal, new Vector2(sourceBottom.X, (float)sourceBottom.Y / source.Height));
            vertices[8] = new VertexPositionNormalTexture(new Vector3(width, yBottom, z), normal, new Vector2((float)sourceBottom.Right / source.Width, (float)sourceBottom.Bottom / source.Height));

            vertices[9] = new VertexPositionNormalTexture(new Vector3(width, yBottom, z), normal, new Vector2((float)sourceBottom.Right / source.Width, (float)sourceBottom.Bottom / source.Height));
            vertices[10] = new VertexPositionNormalTexture(new Vector3(-width, yTop, z), normal, new Vector2(sourceBottom.X, (float)sourceBottom.Y / source.Height));
            vertices[11] = new VertexPositionNormalTexture(new Vector3(width, yTop, z), normal, new Vector2((float)sourceBottom.Right / source.Width, (float)sourceBottom.Y / source.Height));

            // Rotates about Y at the origin first, then translates, so each quad turns about its
            // own centre.
            Matrix worldMatrix = Matrix.CreateRotationY(rotation) * Matrix.CreateTranslation(article1Position);
            for (int c = 0; c < 6; c++)
            {
                vertices[c].Position = Vector3.Transform(vertices[c].Position, worldMatrix);
            }

            worldMatrix = Matrix.CreateRotationY(rotation) * Matrix.CreateTranslation(article2Position);
            // Vertices 6 to 11 make up the second quad, placed at article2Position.
            for (int c = 6; c < vertices.Length; c++)
            {
                vertices[c].Position = Vector3.Transform(vertices[c].Position, worldMatrix);
            }
        }
        #endregion ArticleData

        #region LicenseData
        public static void setLicenses()
        {
            // The first pass counts owned licenses so the array can be sized at 6 vertices per
            // card.
            int liceneseCount = 0;
            for (int c = 0; c < Game1.licenses.Length; c++)
            {
                if (Game1.licenses[c])liceneseCount++;
            }
            
            // With no owned licenses this is a zero-length array, and draw skips the card pass.
            licenseVertices = new VertexPositionNormalTexture[liceneseCount*6];

            // Reused as the packed slot index. For example, if only licenses 2 and 7 are true,
            // they take slots 0 and 1 (vertices 0 to 5 and 6 to 11) but keep the positions and
            // atlas cells of 2 and 7.
            liceneseCount = 0;
            for (int c = 0; c < Game1.licenses.Length; c++)
            {
                if (Game1.licenses[c])
                {
                    // The hard-coded 6 in the slot offsets matches the six vertices in
                    // baseLicenseVertices.
                    for (int c2 = 0; c2 < baseLicenseVertices.Length; c2++)
                    {
                        licenseVertices[c2 + liceneseCount * 6] = baseLicenseVertices[c2];
                        // Each true index c must be below 12, the length of licensePositions and
                        // of the UV tables.
                        licenseVertices[c2 + liceneseCount * 6].Position = Vector3.Transform(licenseVertices[c2 + liceneseCount * 6].Position, Matrix.CreateTranslation(licensePositions[c]));
                    }

                    addLicenseUVs(c, liceneseCount);

                    liceneseCount++;
                }
            }
        }
        public static void loadLicenses(ContentManager Content)
        {
            // The card quad is centred on the origin with an 8.56 by 5.398 size, and uses the same
            // corner order as the article quads.
            licenseTex = Content.Load<Texture2D>("licenses");

            baseLicenseVertices = new VertexPositionNormalTexture[6];
            Vector3 size = new Vector3(8.56f, 5.398f, 0);

            float backPosition = 0;
            float yTop = size.Y * 0.5f;
            float yBottom = -size.Y * 0.5f;
            float xBottom = -size.X * 0.5f;
            float xTop = size.X * 0.5f;
            // These full 0..1 UVs cover the whole atlas; setLicenses and setUpLicensePickUp
            // replace them with a single cell.
            baseLicenseVertices[0] = new VertexPositionNormalTexture(new Vector3(xBottom, yBottom, backPosition), Vector3.Backward, new Vector2(0, 1));
            baseLicenseVertices[1] = new VertexPositionNormalTexture(new Vector3(xBottom, yTop, backPosition), Vector3.Backward, new Vector2(0, 0));
            baseLicenseVertices[2] = new VertexPositionNormalTexture(new Vector3(xTop, yBottom, backPosition), Vector3.Backward, new Vector2(1, 1));
            baseLicenseVertices[3] = new VertexPositionNormalTexture(new Vector3(xTop, yBottom, backPosition), Vector3.Backward, new Vector2(1, 1));
            baseLicenseVertices[4] = new VertexPositionNormalTexture(new Vector3(xBottom, yTop, backPosition), Vector3.Backward, new Vector2(0, 0));
            baseLicenseVertices[5] = new VertexPositionNormalTexture(new Vector3(xTop, yTop, backPosition), Vector3.Backward, new Vector2(1, 0));


            // A separate copy, so changing the pickup's UVs leaves the base quad unchanged.
            licensePickUpVertices = new VertexPositionNormalTexture[baseLicenseVertices.Length];
            for (int c = 0; c < baseLicenseVertices.Length; c++)
            {
                licensePickUpVertices[c] = baseLicenseVertices[c];
            }

            licenseMinUVs = new Vector2[12];
            licenseMaxUVs = new Vector2[12];
            
            // The UV tables must be filled before positionLicenses, because it calls setLicenses,
            // which reads them through addLicenseUVs.
            setAllLicenseUVs();
            
            licensePositions = new Vector3[12];
            positionLicenses();
        }
        private static void positionLicenses()
        {
            //positions
            float backPosition = -477;
            // The first block of three cards per row starts at X = -125, and the second block
            // starts at X = -75.
            float firstRowX = -125;
            float secondRowX = -75;
            float firstColumnY = -72.5f;
            float secondColumnY = -82.5f;
            // X step between cards in a row: block one gives -125, -110, -95 and block two gives
            // -75, -60, -45.
            float xMoveAmount = 15;

            for (int c = 0; c < licensePositions.Length; c++)
            {
                //first column
                if (c < licensePositions.Length * 0.5f)
                {
                    //first row
                    if (c < licensePositions.Length * 0.25f)
                    {
                        // With 12 positions the thresholds are 3, 6 and 9. Indices 0 to 2 take the
                        // upper row (Y = -72.5) of the first block.
                        licensePositions[c] = new Vector3(firstRowX + c * xMoveAmount, firstColumnY, backPosition);
                    }
                    //second row
                    else
                    {
                        // The offset 3 restarts the X step, so indices 3 to 5 line up under 0 to 2
                        // on the lower row (Y = -82.5).
                        licensePositions[c] = new Vector3(firstRowX + (c - 3) * xMoveAmount, secondColumnY, backPosition);
                    }
                }
                //second column
                else
                {
                    //first row
                    if (c < licensePositions.Length * 0.25f * 3)
                    {
                        // Indices 6 to 8 take the upper row of the second block. The fixed offsets
                        // 3, 6 and 9 assume exactly 12 positions.
                        licensePositions[c] = new Vector3(secondRowX + (c - 6) * xMoveAmount, firstColumnY, backPosition);
                    }
                    //second row
                    else
                    {
                        licensePositions[c] = new Vector3(secondRowX + (c - 9) * xMoveAmount, secondColumnY, backPosition);
                    }
                }
            }

            // Rebuilds the card quads so they use the positions just computed.
            setLicenses(); //set the licenes to be drawn
        }
        private static void setAllLicenseUVs()
        {
            for (int c = 0; c < licenseMinUVs.Length; c++)
            {
                //picture and texture coordinates
                //x
                if (c % 3 == 0)
                {
                    licenseMinUVs[c].X = 0;
                    licenseMaxUVs[c].X = 1f / 3f;
                }
                else if (c % 3 == 1)
                {
                    licenseMinUVs[c].X = 1f / 3f;
                    licenseMaxUVs[c].X = 1f / 3f * 2;
                }
                else
                {
                    licenseMinUVs[c].X = 1f / 3f * 2;
                    licenseMaxUVs[c].X = 1f;
                }
                //y
                if (c < 3)
                {
                    licenseMinUVs[c].Y = 0;
                    licenseMaxUVs[c].Y = 1f / 4;
                }
                else if(c<6)
                {
                    licenseMinUVs[c].Y = 1f / 4;
                    licenseMaxUVs[c].Y = 1f / 4 * 2;
                }
                else if (c < 9)
                {
                    licenseMinUVs[c].Y = 1f / 4 * 2;
                    licenseMaxUVs[c].Y = 1f / 4 * 3;
                }
                else
                {
                    licenseMinUVs[c].Y = 1f / 4 * 3;
                    licenseMaxUVs[c].Y = 1f ;
                }
            }
        }
        private static void addLicenseUVs(int licenseIndex, int arrayIndex)
        {
            int vertexOffset = arrayIndex * 6;
            // The quad's bottom edge gets the larger V because texture V grows downward; the
            // corners follow the base quad's vertex order.
            licenseVertices[0 + vertexOffset].TextureCoordinate = new Vector2(licenseMinUVs[licenseIndex].X, licenseMaxUVs[licenseIndex].Y);
            licenseVertices[1 + vertexOffset].TextureCoordinate = new Vector2(licenseMinUVs[licenseIndex].X, licenseMinUVs[licenseIndex].Y);
            licenseVertices[2 + vertexOffset].TextureCoordinate = new Vector2(licenseMaxUVs[licenseIndex].X, licenseMaxUVs[licenseIndex].Y);
            licenseVertices[3 + vertexOffset].TextureCoordinate = new Vector2(licenseMaxUVs[licenseIndex].X, licenseMaxUVs[licenseIndex].Y);
            licenseVertices[4 + vertexOffset].TextureCoordinate = new Vector2(licenseMinUVs[licenseIndex].X, licenseMinUVs[licenseIndex].Y);
            licenseVertices[5 + vertexOffset].TextureCoordinate = new Vector2(licenseMaxUVs[licenseIndex].X, licenseMinUVs[licenseIndex].Y);
        }
        /// <summary>
        /// sets up the UVs for the license pickUp
        /// </summary>
        /// <param name="index"></param>
        public void setUpLicensePickUp(int index)
        {
            // index must be 0 to 11. Until this is called, the pickup shows the whole atlas
            // through the copied base UVs.
            licensePickUpVertices[0].TextureCoordinate = new Vector2(licenseMinUVs[index].X, licenseMaxUVs[index].Y);
            licensePickUpVertices[1].TextureCoordinate = new Vector2(licenseMinUVs[index].X, licenseMinUVs[index].Y);
            licensePickUpVertices[2].TextureCoordinate = new Vector2(licenseMaxUVs[index].X, licenseMaxUVs[index].Y);
            licensePickUpVertices[3].TextureCoordinate = new Vector2(licenseMaxUVs[index].X, licenseMaxUVs[index].Y);
            licensePickUpVertices[4].TextureCoordinate = new Vector2(licenseMinUVs[index].X, licenseMinUVs[index].Y);
            licensePickUpVertices[5].TextureCoordinate = new Vector2(licenseMaxUVs[index].X, licenseMinUVs[index].Y);
        }
        /// <summary>
        /// draws the pick up for the license
        /// </summary>
        /// <param name="technique"></param>
        /// <param name="world"></param>
        public void drawLicensePickUp(string technique, Matrix world)
        {
            Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
            Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
            Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
            // The pickup quad is stored at the origin, so the caller's world matrix alone places
            // it in the scene.
            Game1.effect.Parameters["xWorld"].SetValue(world);
            Game1.effect.Parameters["xTexture"].SetValue(licenseTex);
            Game1.effect.Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
            Game1.effect.Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
            // Fixed at full ambient, not the camera's value as in draw, so the pickup stays fully
            // lit regardless of the torch.
            Game1.effect.Parameters["xAmbient"].SetValue(1f);
            Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
            Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);

            foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // Six vertices give the two triangles of one card.
                Game1.graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, licensePickUpVertices, 0, licensePickUpVertices.Length / 3);
            }
        }
        #endregion LicenseData
    }
}
