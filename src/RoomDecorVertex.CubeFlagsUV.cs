/*
 * Builds a box centred on its own origin and appends only the requested faces to vertexDataList.
 * Each face is two triangles of three vertices each, with the shared corners written twice. Every
 * corner is moved by matrix through Vector3.Transform, and every normal is turned by the same
 * matrix through Vector3.TransformNormal, so matrix places, rotates and scales the whole box at
 * once. The texture rectangle arrives in pixels and is converted to 0–1 coordinates against tex's
 * Width and Height before any vertex is built. Faces are appended in the order front, back, top,
 * right, bottom, left, and each disabled face is skipped.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ScaryHouse
{
    public partial class RoomDecorVertex
    {
        /// <summary>
        /// The six side flags work independently, so any subset may be requested; with none set,
        /// the method only rescales its local UV copies and appends nothing. minUV and maxUV are
        /// Vector2 structs passed by value, so the rescaling below changes local copies and not the
        /// caller's values. Each enabled face adds 6 vertices, or 12 when doubleSided is set, so a
        /// full double-sided box adds 72.
        /// </summary>
        private void addInCompleteCube(Vector3 dimensions, bool doubleSided, bool frontSide, bool backside, bool topSide, bool rightSide, bool bottomSide, bool leftSide, Matrix matrix, Vector2 minUV, Vector2 maxUV)
        {
            
            // Pixel coordinates are normalised by dividing by the texture size. For example, minUV
            // (32,0) and maxUV (64,32) on a 128x64 texture become (0.25,0) and (0.5,0.5). A zero
            // Width or Height would make these values infinite or NaN. Nothing here reorders the
            // two corners, so passing a maxUV smaller than minUV shows the region mirrored.
            minUV.X = minUV.X / tex.Width;
            minUV.Y = minUV.Y / tex.Height;
            maxUV.X = maxUV.X / tex.Width;
            maxUV.Y = maxUV.Y / tex.Height;
            // dimensions holds full extents, and each axis is split evenly about zero. For
            // example, dimensions (2,4,6) gives x from -1 to 1, y from -2 to 2 and z from -3 to 3,
            // and matrix then positions the box relative to that centre.
            float upPoint = dimensions.Y * 0.5f;
            float bottomPoint = -(dimensions.Y * 0.5f);
            float leftPoint = -(dimensions.X * 0.5f);
            float rightPoint = dimensions.X * 0.5f;
            float halfZ = dimensions.Z * 0.5f;
            // Every face uses the same corner-to-UV pattern. The first vertex gets (minU,maxV),
            // the second (minU,minV), the third and fourth share (maxU,maxV), the fifth repeats
            // (minU,minV) and the sixth gets (maxU,minV). The upper corners therefore take minV,
            // which puts the region's top row of pixels on the face's top edge, because V grows
            // downward in texture space.
            if (frontSide)
            {
                // The front face lies at z = +halfZ and has the Backward (+Z) normal. Its first
                // triangle runs bottom-left, top-left, bottom-right, which is clockwise when seen
                // from +Z. XNA's default rasterizer state culls counter-clockwise triangles, so
                // this face is visible from outside the box. TransformNormal ignores the
                // translation in matrix, but any scale in matrix carries into the normal's length.
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, halfZ), matrix),
                 Vector3.TransformNormal(Vector3.Backward, matrix),
                   new Vector2(minUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Backward, matrix),
                     new Vector2(minUV.X, minUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, halfZ), matrix), 
                    Vector3.TransformNormal(Vector3.Backward, matrix),
                     new Vector2(maxUV.X, maxUV.Y)));

                // The second triangle repeats bottom-right and top-left and adds top-right. Both
                // triangles share the diagonal from bottom-right to top-left. Its corners must
                // stay in this order to keep the same clockwise winding as the first triangle.
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Backward, matrix),
                    new Vector2(maxUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Backward, matrix),
                    new Vector2(minUV.X, minUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Backward, matrix),
                     new Vector2(maxUV.X, minUV.Y)));

                // The inner copy lies on the same plane as the outer face. It swaps left and right
                // in its vertex order and uses the opposite normal, so it winds clockwise when
                // seen from inside the box and is drawn from there. Because the UV pattern stays
                // the same while the corners swap, the region is mirrored, and it reads the right
                // way round from inside.
                if (doubleSided) {
                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, halfZ), matrix), 
                        Vector3.TransformNormal(Vector3.Forward, matrix),
                      new Vector2(minUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Forward, matrix),
                         new Vector2(minUV.X, minUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, halfZ), matrix), 
                        Vector3.TransformNormal(Vector3.Forward, matrix),
                        new Vector2(maxUV.X, maxUV.Y)));

                        vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Forward, matrix),
                        new Vector2(maxUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Forward, matrix), 
                        new Vector2(minUV.X, minUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Forward, matrix),
                        new Vector2(maxUV.X, minUV.Y)));

                }
            }
            // The back face lies at z = -halfZ and has the Forward (-Z) normal. Its corners start
            // at the right edge because, seen from -Z, the +X side appears on the viewer's left.
            // Starting there puts minU on that side, so the image is not mirrored when viewed from
            // behind.
            if (backside)
            {
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, -halfZ), matrix),
                     Vector3.TransformNormal(Vector3.Forward, matrix), 
                     new Vector2(minUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, -halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Forward, matrix), 
                    new Vector2(minUV.X, minUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, -halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Forward, matrix),
                     new Vector2(maxUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, -halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Forward, matrix),
                    new Vector2(maxUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, -halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Forward, matrix),
                    new Vector2(minUV.X, minUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, -halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Forward, matrix),
                     new Vector2(maxUV.X, minUV.Y)));

                // This inner copy of the back face uses the Backward normal and the same corner
                // order as the outer front face. It is visible from inside the box when looking
                // toward -Z.
                if (doubleSided)
                {
                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Backward, matrix),
                      new Vector2(minUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Backward, matrix),
                         new Vector2(minUV.X, minUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Backward, matrix),
                        new Vector2(maxUV.X, maxUV.Y)));

                        vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Backward, matrix),
                        new Vector2(maxUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Backward, matrix),
                        new Vector2(minUV.X, minUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Backward, matrix),
                        new Vector2(maxUV.X, minUV.Y)));
                }
            }
            // The top face lies at y = upPoint and has the Up normal. The first column runs along
            // the left edge from +halfZ (maxV) to -halfZ (minV). As a result, the region's top row
            // of pixels lies along the back edge and its bottom row along the front edge. Seen
            // from +Y, the winding is again clockwise.
            if (topSide)
            {
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, halfZ), matrix),
                     Vector3.TransformNormal(Vector3.Up, matrix), 
                     new Vector2(minUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, -halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Up, matrix), 
                    new Vector2(minUV.X, minUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, halfZ), matrix), 
                    Vector3.TransformNormal(Vector3.Up, matrix),
                     new Vector2(maxUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Up, matrix),
                    new Vector2(maxUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, -halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Up, matrix),
                    new Vector2(minUV.X, minUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, -halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Up, matrix),
                     new Vector2(maxUV.X, minUV.Y)));

                // This inner copy sits under the top face and uses the Down normal. It swaps front
                // and back in the corner order instead of left and right. Seen from below, the
                // texture's top row therefore lies along the front edge.
                if (doubleSided)
                {
                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Down, matrix),
                      new Vector2(minUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Down, matrix),
                         new Vector2(minUV.X, minUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Down, matrix),
                        new Vector2(maxUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Down, matrix),
                        new Vector2(maxUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Down, matrix),
                        new Vector2(minUV.X, minUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Down, matrix),
                        new Vector2(maxUV.X, minUV.Y)));

                }
            }
            // The right face lies at x = rightPoint and has the Right normal. U runs from the
            // front edge (+halfZ) to the back edge (-halfZ), which reads left to right for a
            // viewer at +X looking toward -X.
            if (rightSide)
            {
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Right, matrix),
                     new Vector2(minUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Right, matrix),
                    new Vector2(minUV.X, minUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, -halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Right, matrix),
                    new Vector2(maxUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, -halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Right, matrix),
                    new Vector2(maxUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, halfZ), matrix), 
                    Vector3.TransformNormal(Vector3.Right, matrix),
                    new Vector2(minUV.X, minUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, -halfZ), matrix),   
                    Vector3.TransformNormal(Vector3.Right, matrix),
                    new Vector2(maxUV.X, minUV.Y)));


                // This inner copy uses the Left normal and starts from the back edge. That keeps
                // the region the right way round when seen from inside the box looking toward +X.
                if (doubleSided)
                {
                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Left, matrix),
                      new Vector2(minUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Left, matrix),
                         new Vector2(minUV.X, minUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Left, matrix),
                        new Vector2(maxUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Left, matrix),
                        new Vector2(maxUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Left, matrix),
                        new Vector2(minUV.X, minUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, upPoint, halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Left, matrix),
                        new Vector2(maxUV.X, minUV.Y)));
                }
            }
            // The bottom face lies at y = bottomPoint and has the Down normal. Its corner order
            // puts minV along the front edge (+halfZ) and maxV along the back edge, the reverse of
            // the top face. Seen from -Y, it still winds clockwise.
            if (bottomSide)
            {
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, -halfZ), matrix),
                     Vector3.TransformNormal(Vector3.Down, matrix),
                     new Vector2(minUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Down, matrix),
                    new Vector2(minUV.X, minUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, -halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Down, matrix),
                    new Vector2(maxUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, -halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Down, matrix),
                    new Vector2(maxUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Down, matrix),
                    new Vector2(minUV.X, minUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Down, matrix),
                     new Vector2(maxUV.X, minUV.Y)));

                // This inner copy sits above the bottom face and uses the Up normal. Front and
                // back are swapped in the corner order, which moves minV to the back edge.
                if (doubleSided)
                {
                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, halfZ), matrix), 
                        Vector3.TransformNormal(Vector3.Up, matrix),
                      new Vector2(minUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Up, matrix),
                         new Vector2(minUV.X, minUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Up, matrix),
                        new Vector2(maxUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Up, matrix),
                        new Vector2(maxUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Up, matrix),
                        new Vector2(minUV.X, minUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(rightPoint, bottomPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Up, matrix),
                        new Vector2(maxUV.X, minUV.Y)));
                }
            }
            // The left face lies at x = leftPoint and has the Left normal. U runs from the back
            // edge (-halfZ) to the front edge, which reads left to right for a viewer at -X
            // looking toward +X.
            if (leftSide)
            {
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, -halfZ), matrix),
                     Vector3.TransformNormal(Vector3.Left, matrix),
                     new Vector2(minUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, -halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Left, matrix),
                    new Vector2(minUV.X, minUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Left, matrix),
                    new Vector2(maxUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Left, matrix),
                    new Vector2(maxUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, -halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Left, matrix),
                    new Vector2(minUV.X, minUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, halfZ), matrix),
                    Vector3.TransformNormal(Vector3.Left, matrix),
                     new Vector2(maxUV.X, minUV.Y)));

                // This inner copy uses the Right normal and starts from the front edge. It is the
                // last block, so after a full double-sided box the final 12 vertices in
                // vertexDataList belong to the left side.
                if (doubleSided)
                {
                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Right, matrix),
                      new Vector2(minUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Right, matrix),
                         new Vector2(minUV.X, minUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Right, matrix),
                        new Vector2(maxUV.X, maxUV.Y)));

                        vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, bottomPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Right, matrix),
                        new Vector2(maxUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Right, matrix),
                        new Vector2(minUV.X, minUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(leftPoint, upPoint, -halfZ), matrix),
                        Vector3.TransformNormal(Vector3.Right, matrix),
                        new Vector2(maxUV.X, minUV.Y)));
                }
            }
        }
    }
}
