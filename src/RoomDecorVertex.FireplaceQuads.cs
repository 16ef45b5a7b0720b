/*
 * Builds fireplace geometry as triangle-list vertices appended to the shared vertexDataList.
 * addFirePlace stacks many partial boxes through addInCompleteCube and one plain quad. Each piece
 * is placed by a translation multiplied by the scale argument and then composed with the caller's
 * world matrix. The addQuad overloads and addDoubleSidedQuad write six vertices per side: two
 * triangles that share the top-left and bottom-right corners, with normals taken from local +Z
 * (Vector3.Backward) through the world matrix. Overloads that take UVs read pixel coordinates and
 * divide them by the size of tex, so tex must be assigned before they run. Because vertices are
 * only appended, a caller can find what a call added at the end of the list, as addFirePlace does
 * to flip one quad's normals.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ScaryHouse
{
    public partial class RoomDecorVertex
    {
        //The funciton to add the box
        private void addDecorativeBox(Matrix world, float scale)
        {
            //Scale factor
            float s = 2.0f;
            //Lower left one
            addInCompleteCube( //Dimensions
                                (new Vector3(s) * scale),
                               //Exist faces
                               new bool[] { true, true, false, true, false, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(-15f + s * 0.5f, s * 0.5f, 10f - s * 0.5f) * scale) * world,
                               //Texture
                               new Vector2(410f, 896f), new Vector2(420f, 906f));
            //Upper left one
            addInCompleteCube( //Dimensions
                                (new Vector3(s) * scale),
                               //Exist faces
                               new bool[] { true, true, false, true, false, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(-15f + s * 0.5f, s * 0.5f, -10f + s * 0.5f) * scale) * world,
                               //Texture
                               new Vector2(410f, 896f), new Vector2(420f, 906f));
            //Lower right one
            addInCompleteCube( //Dimensions
                                (new Vector3(s) * scale),
                               //Exist faces
                               new bool[] { true, true, false, true, false, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(15f - s * 0.5f, s * 0.5f, 10f - s * 0.5f) * scale) * world,
                               //Texture
                               new Vector2(410f, 896f), new Vector2(420f, 906f));
            //Upper right one
            addInCompleteCube( //Dimensions
                                (new Vector3(s) * scale),
                               //Exist faces
                               new bool[] { true, true, false, true, false, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(15f - s * 0.5f, s * 0.5f, -10f + s * 0.5f) * scale) * world,
                               //Texture
                               new Vector2(410f, 896f), new Vector2(420f, 906f));
            //Body
            addInCompleteCube( //Dimensions
                                (new Vector3(30f, 15f, 20f) * scale),
                               //Exist faces
                               new bool[] { true, true, false, true, false, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(0f, 7.5f + s, 0f) * scale) * world,
                               //Texture
                               new Vector2(384f, 897f), new Vector2(512f, 1024f));
            //Top
            addInCompleteCube( //Dimensions
                                (new Vector3(30f, s, 20f) * scale),
                               //Exist faces
                               new bool[] { true, true, true, true, false, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(0f, 15f + s * 1.5f, 0f) * scale) * world,
                               //Texture
                               new Vector2(1024f, 0f), new Vector2(1280f, 256f));
        }

        /// <summary>
        /// Every piece's size and offset are multiplied by scale before world is applied, so the
        /// whole fireplace scales about its local origin and then moves with world. Measured by
        /// centre plus or minus half-height, the upper parts fill y 0 to 150 and the lower parts
        /// hang below y 0 down to -150.
        /// </summary>
        private void addFirePlace(Matrix world, float scale)
        {
            // s is the depth of the next piece, and its z offset is always -(s / 2); for example,
            // s = 50 gives an offset of -25. A box centred on its translation therefore spans z 0
            // to -s, so its front stays at z = 0 whatever the depth.
            float s = 50f;
            //Draw top faces
            //Internal-facing ones
            addInCompleteCube( //Dimensions
                                (new Vector3(220.0f, 5f, s) * scale),
                               //Exist faces
                               new bool[] { false, true, false, true, true, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(0f, 147.5f, -(s / 2f)) * scale) * world,
                               //Texture
                               new Vector2(513f, 769f), new Vector2(768f, 1024f));
            // This narrower block (210 wide, 20 high) is centred at y 140, so it covers 130 to
            // 150. It sits under the 220-wide, 5-high slab at 147.5, which covers 145 to 150, and
            // each layer is shallower than the one above it.
            s = 45f;
            //External-facing ones
            addInCompleteCube( //Dimensions
                                (new Vector3(210.0f, 20f, s) * scale),
                               //Exist faces
                               new bool[] { false, true, false, true, true, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(0f, 140f, -(s / 2f)) * scale) * world,
                               //Texture
                               new Vector2(513f, 769f), new Vector2(768f, 1024f));
            //Draw outter faces
            s = 40f;
            // The main upper body is 200 wide and 150 high, centred at y 75, so it spans y 0 to
            // 150 at a depth of 40.
            addInCompleteCube( //Dimensions
                                (new Vector3(200.0f, 150f, s) * scale),
                               //Exist faces
                               new bool[] { false, true, false, true, false, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(0f, 75f, -(s / 2f)) * scale) * world,
                               //Texture
                               new Vector2(513f, 769f), new Vector2(768f, 1024f));
            //Draw lower parts
            s = 50f;
            //Top
            addInCompleteCube( //Dimensions
                                (new Vector3(220.0f, 5f, s) * scale),
                               //Exist faces
                               new bool[] { false, true, true, true, true, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(0f, -2.5f, -(s / 2f)) * scale) * world,
                               //Texture
                               new Vector2(513f, 769f), new Vector2(768f, 1024f));
            // The layering mirrors the upper part below y 0: the 5-high slab at -2.5 covers -5 to
            // 0, and this 40-high block at -20 covers -40 to 0.
            s = 45f;
            //External-facing ones going down
            addInCompleteCube( //Dimensions
                                (new Vector3(210.0f, 40f, s) * scale),
                               //Exist faces
                               new bool[] { false, true, false, true, true, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(0f, -20f, -(s / 2f)) * scale) * world,
                               //Texture
                               new Vector2(513f, 769f), new Vector2(768f, 1024f));
            // The two side pillars are 40 wide at x ±80, so each covers 60 to 100 out from the
            // centre and y -150 to 0. Their face arrays differ only in the third entry.
            s = 40f;
            //Left internal-facing one
            addInCompleteCube( //Dimensions
                                (new Vector3(40.0f, 150f, s) * scale),
                               //Exist faces
                               new bool[] { false, true, true, true, true, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(-80f, -75f, -(s / 2f)) * scale) * world,
                               //Texture
                               new Vector2(513f, 769f), new Vector2(768f, 1024f));
            //Right internal-facing one
            addInCompleteCube( //Dimensions
                                (new Vector3(40.0f, 150f, s) * scale),
                               //Exist faces
                               new bool[] { false, true, false, true, true, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(80f, -75f, -(s / 2f)) * scale) * world,
                               //Texture
                               new Vector2(513f, 769f), new Vector2(768f, 1024f));
            // These recessed parts have a depth of 25. The 120-wide lintel spans y -60 to -40, and
            // the two 20-wide walls at x ±50 reach from -150 to -60. That leaves a gap from x -40
            // to 40, which the following quad fills at y -150 to -60.
            s = 25f;
            //The central declining places
            //Center wall (The close-to-wall one, not cabel hole)
            addInCompleteCube( //Dimensions
                                (new Vector3(120f, 20f, s) * scale),
                               //Exist faces
                               new bool[] { false, true, true, true, true, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(0f, -50f, -(s / 2f)) * scale) * world,
                               //Texture
                               new Vector2(0f, 769f), new Vector2(256f, 1024f));
            //The declined outter wall
            addInCompleteCube( //Dimensions
                                (new Vector3(20f, 90f, s) * scale),
                               //Exist faces
                               new bool[] { false, true, true, true, true, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(-50f, -105f, -(s / 2f)) * scale) * world,
                               //Texture
                               new Vector2(0f, 769f), new Vector2(256f, 1024f));
            //The declined outter wall
            addInCompleteCube( //Dimensions
                                (new Vector3(20f, 90f, s) * scale),
                               //Exist faces
                               new bool[] { false, true, false, true, true, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(50f, -105f, -(s / 2f)) * scale) * world,
                               //Texture
                               new Vector2(0f, 769f), new Vector2(256f, 1024f));
            //The internal declining place
            addQuad( //Dimensions
                    new Vector3(80f, 90f, 20f) * scale,
                    //World
                    Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(new Vector3(0f, -105f, 0f) * scale) * world,
                    //Texture
                    Vector2.Zero, Vector2.Zero);
            //Flip the normals of the quad just added
            int vCount = vertexDataList.Count - 6;
            // The four-argument addQuad appends exactly six vertices, so the last six entries are
            // that quad. Its z half-length of 10 puts it at local z 10, and the rotation by Pi
            // about Y moves it to z -10 and turns its +Z normal to -Z. Negating makes the normal
            // point along +Z of the fireplace frame again, while the triangles keep the winding
            // the rotation gave them.
            for (int i = 0; i < 6; i++)
            {
                // VertexPositionNormalTexture is a struct, so the list element is copied out,
                // changed and then written back; changing only the copy would leave the list
                // unchanged.
                VertexPositionNormalTexture vpnt = vertexDataList[vCount + i];
                vpnt.Normal = Vector3.Negate(vpnt.Normal);
                vertexDataList[vCount + i] = vpnt;
            }
            //The ash hole
            s = 50f;
            //Ash hole out-wall
            addInCompleteCube( //Dimensions
                                (new Vector3(120f, 10f, s) * scale),
                               //Exist faces
                               new bool[] { false, true, true, true, true, true },
                               //World
                               Matrix.CreateTranslation(new Vector3(0f, -145f, -(s / 2f)) * scale) * world,
                               //Texture
                               new Vector2(0f, 769f), new Vector2(256f, 1024f));
        }

        /// <summary>
        /// Emits a quad dimensions.X wide and dimensions.Y high in the plane z = dimensions.Z / 2,
        /// centred on x and y and facing local +Z before world is applied. For example, (80, 90,
        /// 20) gives corners at x ±40, y ±45, z 10. Its UVs are already the full 0 to 1 range, so
        /// tex is not read.
        /// </summary>
        private void addQuad(Vector3 dimensions, Matrix world)
        {
            // These are half extents, and nHh and nHw are their negatives. hl is an offset along
            // Z, not a thickness.
            float hh = dimensions.Y * 0.5f;
            float nHh = -(dimensions.Y * 0.5f);
            float nHw = -(dimensions.X * 0.5f);
            float hw = dimensions.X * 0.5f;
            float hl = dimensions.Z * 0.5f;

            // The triangles are bottom-left, top-left, bottom-right, then bottom-right, top-left,
            // top-right. v runs from 1 at the bottom to 0 at the top, so the image appears
            // upright.
            vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(nHw, nHh, hl), world),
                Vector3.TransformNormal(Vector3.Backward, world), new Vector2(0f, 1f)));
            vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(nHw, hh, hl), world),
                Vector3.TransformNormal(Vector3.Backward, world), new Vector2(0f, 0f)));
            vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(hw, nHh, hl), world),
                Vector3.TransformNormal(Vector3.Backward, world), new Vector2(1f, 1f)));
            vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(hw, nHh, hl), world),
                Vector3.TransformNormal(Vector3.Backward, world), new Vector2(1f, 1f)));
            vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(nHw, hh, hl), world),
                Vector3.TransformNormal(Vector3.Backward, world), new Vector2(0f, 0f)));
            vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(hw, hh, hl), world),
                Vector3.TransformNormal(Vector3.Backward, world), new Vector2(1f, 0f)));
        }

        /// <summary>
        /// Takes four explicit local-space corners, moves each by world, and uses the same
        /// two-triangle order as the other overloads, with minUV at top-left and maxUV at
        /// bottom-right, both in pixels. The corners need not form a rectangle, and one normal from
        /// local +Z serves all six vertices wherever the corners lie.
        /// </summary>
        private void addQuad(Vector3 topLeft, Vector3 topRight, Vector3 bottomLeft, Vector3 bottomRight, Matrix world, Vector2 minUV, Vector2 maxUV)
        {
            //We transform the UV coordinates automatically
            minUV.X = minUV.X / tex.Width;
            // minUV and maxUV are Vector2 structs passed by value, so normalising them here
            // changes only the local copies. For example, on a texture 1024 pixels wide, x 512
            // becomes 0.5.
            minUV.Y = minUV.Y / tex.Height;
            maxUV.X = maxUV.X / tex.Width;
            maxUV.Y = maxUV.Y / tex.Height;
            //Transform vertex positions
            topLeft = Vector3.Transform(topLeft, world);
            topRight = Vector3.Transform(topRight, world);
            bottomLeft = Vector3.Transform(bottomLeft, world);
            bottomRight = Vector3.Transform(bottomRight, world);

            // TransformNormal applies world without its translation and does not renormalise, so a
            // world matrix that scales yields a normal of matching length.
            Vector3 normal = Vector3.TransformNormal(Vector3.Backward, world);
            vertexDataList.Add(new VertexPositionNormalTexture(bottomLeft, normal, new Vector2(minUV.X, maxUV.Y)));
            vertexDataList.Add(new VertexPositionNormalTexture(topLeft, normal, minUV));
            vertexDataList.Add(new VertexPositionNormalTexture(bottomRight, normal, maxUV));
            vertexDataList.Add(new VertexPositionNormalTexture(bottomRight, normal, maxUV));
            vertexDataList.Add(new VertexPositionNormalTexture(topLeft, normal, minUV));
            vertexDataList.Add(new VertexPositionNormalTexture(topRight, normal, new Vector2(maxUV.X, minUV.Y)));
        }

        /// <summary>
        /// Uses the same centred corner layout as the untextured overload, but the texture
        /// rectangle is given in pixels. addFirePlace passes Vector2.Zero for both corners, which
        /// maps all six vertices to texture coordinate (0, 0).
        /// </summary>
        private void addQuad(Vector3 dimensions, Matrix world, Vector2 minUV, Vector2 maxUV)
        {
            //We transform the UV coordinates automatically
            minUV.X = minUV.X / tex.Width;
            minUV.Y = minUV.Y / tex.Height;
            maxUV.X = maxUV.X / tex.Width;
            maxUV.Y = maxUV.Y / tex.Height;
            //Transform vertex positions

            float hh = dimensions.Y * 0.5f;
            float nHh = -(dimensions.Y * 0.5f);
            float nHw = -(dimensions.X * 0.5f);
            float hw = dimensions.X * 0.5f;
            float hl = dimensions.Z * 0.5f;

            vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(nHw, nHh, hl), world),
                Vector3.TransformNormal(Vector3.Backward, world), new Vector2(minUV.X, maxUV.Y)));
            vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(nHw, hh, hl), world),
                Vector3.TransformNormal(Vector3.Backward, world), new Vector2(minUV.X, minUV.Y)));
            vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(hw, nHh, hl), world),
                Vector3.TransformNormal(Vector3.Backward, world), new Vector2(maxUV.X, maxUV.Y)));
            vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(hw, nHh, hl), world),
            Vector3.TransformNormal(Vector3.Backward, world), new Vector2(maxUV.X, maxUV.Y)));
            vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(nHw, hh, hl), world),
                Vector3.TransformNormal(Vector3.Backward, world), new Vector2(minUV.X, minUV.Y)));
            vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(hw, hh, hl), world),
                Vector3.TransformNormal(Vector3.Backward, world), new Vector2(maxUV.X, minUV.Y)));
        }

        /// <summary>
        /// Writes the front side exactly as the four-corner addQuad does, then a back side built
        /// from the same corners, for twelve vertices in all. The back side's normal comes from
        /// local -Z (Vector3.Forward), so the surface is lit from either side.
        /// </summary>
        private void addDoubleSidedQuad(Vector3 topLeft, Vector3 topRight, Vector3 bottomLeft, Vector3 bottomRight, Matrix world, Vector2 minUV, Vector2 maxUV)
        {
            //Same as above + backward facing normals as well;
            minUV.X = minUV.X / tex.Width;
            minUV.Y = minUV.Y / tex.Height;
            maxUV.X = maxUV.X / tex.Width;
            maxUV.Y = maxUV.Y / tex.Height;
            //Transform vertex positions

            topLeft = Vector3.Transform(topLeft, world);
            topRight = Vector3.Transform(topRight, world);
            bottomLeft = Vector3.Transform(bottomLeft, world);
            bottomRight = Vector3.Transform(bottomRight, world);

            Vector3 normal = Vector3.TransformNormal(Vector3.Backward, world);
            vertexDataList.Add(new VertexPositionNormalTexture(bottomLeft, normal, new Vector2(minUV.X, maxUV.Y)));
            vertexDataList.Add(new VertexPositionNormalTexture(topLeft, normal, minUV));
            vertexDataList.Add(new VertexPositionNormalTexture(bottomRight, normal, maxUV));
            vertexDataList.Add(new VertexPositionNormalTexture(bottomRight, normal, maxUV));
            vertexDataList.Add(new VertexPositionNormalTexture(topLeft, normal, minUV));
            vertexDataList.Add(new VertexPositionNormalTexture(topRight, normal, new Vector2(maxUV.X, minUV.Y)));
            // On the back side, left and right corners swap, which reverses the winding. The UVs
            // follow the swapped corners, so bottomRight takes (min.X, max.Y), and from behind the
            // image reads left to right instead of mirrored.
            normal = Vector3.TransformNormal(Vector3.Forward, world);
            vertexDataList.Add(new VertexPositionNormalTexture(bottomRight, normal, new Vector2(minUV.X, maxUV.Y)));
            vertexDataList.Add(new VertexPositionNormalTexture(topRight, normal, minUV));
            vertexDataList.Add(new VertexPositionNormalTexture(bottomLeft, normal, maxUV));
            vertexDataList.Add(new VertexPositionNormalTexture(bottomLeft, normal, maxUV));
            vertexDataList.Add(new VertexPositionNormalTexture(topRight, normal, minUV));
            vertexDataList.Add(new VertexPositionNormalTexture(topLeft, normal, new Vector2(maxUV.X, minUV.Y)));
        }
    }
}
