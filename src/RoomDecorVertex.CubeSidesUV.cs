/*
 * Appends the triangles for an axis-aligned box to the shared vertexDataList, one face at a time,
 * and only for the faces enabled in sides. The order is 0 front (+Z), 1 back (-Z), 2 top, 3 right
 * (+X), 4 bottom and 5 left, so sides needs at least six entries; any beyond six are ignored. The
 * box is built centred on the local origin and then moved into place by matrix. Every enabled face
 * adds six vertices with no index buffer, and each face maps the same texture rectangle. That
 * rectangle is given in pixels and turned into 0–1 coordinates using the class's tex.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ScaryHouse
{
    /// <summary>
    /// Makes decorative elements for each room
    /// </summary>
    public partial class RoomDecorVertex
    {
        /// <summary>
        /// 增加一个不完整的立方体
        /// </summary>
        /// <param name="dimensions">大小</param>
        /// <param name="sides">每个面的情况，有无</param>
        /// <param name="matrix">矩阵</param>
        /// <param name="minUV">纹理左下角</param>
        /// <param name="maxUV">纹理右上角</param>
        private void addInCompleteCube(Vector3 dimensions, bool[] sides, Matrix matrix, Vector2 minUV, Vector2 maxUV)
        {
            // convert pixel coordinates to texture coordinates
            minUV.X = minUV.X / tex.Width;
            // X is divided by the texture width and Y by its height, so a pixel rectangle from
            // (64,0) to (128,32) on a 256×128 texture becomes (0.25,0) to (0.5,0.25). Width and
            // height are ints, but minUV and maxUV are floats, so the division is floating point
            // and never truncates.
            minUV.Y = minUV.Y / tex.Height;
            maxUV.X = maxUV.X / tex.Width;
            maxUV.Y = maxUV.Y / tex.Height;

            // The box is centred, so each half-extent is half the matching dimension; dimensions
            // (2,4,6) give top 2, bottom -2, left -1, right 1 and faces at z = ±3.
            var top = dimensions.Y * 0.5f;
            var bottom = -(dimensions.Y * 0.5f);
            var left = -(dimensions.X * 0.5f);
            var right = dimensions.X * 0.5f;
            // depth is the half-size along Z, so the front face sits at +depth and the back face
            // at -depth.
            var depth = dimensions.Z * 0.5f;

            // add quad for each side of the cube
            // front
            if (sides[0])
            {
                // Each face is two triangles: (bottom-left, top-left, bottom-right) and then
                // (bottom-right, top-left, top-right), as seen from outside the box. Both are
                // wound clockwise from that view, which is the winding XNA's default rasterizer
                // state treats as front-facing. The bottom-left corner gets (min U, max V), and V
                // grows downward in XNA texture space, so the image appears upright.
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, bottom, depth), matrix), Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(minUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, top, depth), matrix), Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, bottom, depth), matrix), Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(maxUV.X, maxUV.Y)));
                // The second triangle repeats the two corners on the shared diagonal, right-bottom
                // and left-top, because vertices are listed rather than indexed.
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, bottom, depth), matrix), Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, top, depth), matrix), Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(minUV.X, minUV.Y)));
                // TransformNormal applies only the rotation and scale of matrix, not its
                // translation, and the result is not renormalized, so any scale in matrix also
                // changes the length of the normal.
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, top, depth), matrix), Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(maxUV.X, minUV.Y)));
            }
            // back
            if (sides[1])
            {
                // Seen from behind, +X lies on the viewer's left. So this face starts at right
                // rather than left, which keeps the clockwise winding and keeps the texture from
                // appearing mirrored. Its normal is Forward, which is -Z in XNA.
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, bottom, -depth), matrix), Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(minUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, top, -depth), matrix), Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, bottom, -depth), matrix), Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, bottom, -depth), matrix), Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, top, -depth), matrix), Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, top, -depth), matrix), Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(maxUV.X, minUV.Y)));
            }
            // up
            if (sides[2])
            {
                // The top face is viewed from above. Its +Z edge takes the bottom of the texture
                // rectangle (max V) and its -Z edge takes the top.
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, top, depth), matrix), Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(minUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, top, -depth), matrix), Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, top, depth), matrix), Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, top, depth), matrix), Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, top, -depth), matrix), Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, top, -depth), matrix), Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(maxUV.X, minUV.Y)));
            }
            // right
            if (sides[3])
            {
                // Seen from +X, the +Z edge is on the viewer's left, so it takes min U, while the
                // -Z edge takes max U.
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, bottom, depth), matrix), Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(minUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, top, depth), matrix), Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, bottom, -depth), matrix), Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, bottom, -depth), matrix), Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, top, depth), matrix), Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, top, -depth), matrix), Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(maxUV.X, minUV.Y)));
            }
            // bottom
            if (sides[4])
            {
                // The bottom face is viewed from below with +Z as screen-up. The -Z edge therefore
                // takes max V, and the left edge takes min U.
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, bottom, -depth), matrix), Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(minUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, bottom, depth), matrix), Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, bottom, -depth), matrix), Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, bottom, -depth), matrix), Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, bottom, depth), matrix), Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(right, bottom, depth), matrix), Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(maxUV.X, minUV.Y)));
            }
            // left
            if (sides[5])
            {
                // Seen from -X, the -Z edge is on the viewer's left and takes min U, while the +Z
                // edge takes max U. This mirrors the right face, so the two textures line up
                // around the box.
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, bottom, -depth), matrix), Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(minUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, top, -depth), matrix), Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, bottom, depth), matrix), Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, bottom, depth), matrix), Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, top, -depth), matrix), Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(minUV.X, minUV.Y)));
                // This is the last vertex of the left face; with all six flags true, one call
                // appends 36 vertices to vertexDataList.
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(left, top, depth), matrix), Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(maxUV.X, minUV.Y)));
            }
        }
    }
}
