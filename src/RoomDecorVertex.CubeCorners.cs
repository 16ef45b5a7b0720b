/*
 * Builds textured box geometry for RoomDecorVertex by appending triangle-list vertices to the
 * shared vertexDataList. The one method takes the four corners of a front face and mirrors them
 * through Z = 0 to get the back face. It then emits any chosen subset of the six faces, each as
 * two triangles of six VertexPositionNormalTexture entries. Positions go through the given matrix
 * and normals through its non-translating part, and every face samples the same pixel rectangle of
 * tex after it is divided by the texture size. With doubleSided set, each chosen face also gets a
 * reversed copy facing inward, so the box shows from inside.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

namespace ScaryHouse
{
    public partial class RoomDecorVertex
    {
        /// <summary>
        /// Appends up to six faces of a box to vertexDataList without clearing it, so repeated
        /// calls accumulate geometry. The four corners describe the face on the +Z side of the
        /// local frame, and every other corner is made by negating Z. Corners at Z = 0.5 give a
        /// back face at Z = -0.5 and a depth of 1, while corners at Z = 0 put front and back on one
        /// plane. Each enabled face adds 6 vertices, or 12 with doubleSided, so all six faces
        /// double-sided add 72.
        /// </summary>
        private void addInCompleteCube(Vector3 topLeft, Vector3 topRight, Vector3 bottomLeft, Vector3 bottomRight,
            bool doubleSided, bool frontSide, bool backside, bool topSide, bool rightSide, bool bottomSide, bool leftSide,
            Matrix matrix, Vector2 minUV, Vector2 maxUV)
        {
            // Pixel UVs become texture coordinates here: a 64-pixel offset in a 256-wide texture
            // becomes 0.25. The parameters are value copies, so the caller's vectors stay
            // unchanged. This must run before any face is emitted, because every face below reuses
            // these same four normalized values.
            minUV.X /= tex.Width;
            minUV.Y /= tex.Height;
            maxUV.X /= tex.Width;
            maxUV.Y /= tex.Height;
            // Front face lies in the plane of the given corners and faces +Z, which is
            // Vector3.Backward in XNA. Its triangles are bottomLeft, topLeft, bottomRight and then
            // bottomRight, topLeft, topRight. Both run clockwise when seen from +Z, which is the
            // winding XNA's default culling of counterclockwise faces keeps visible.
            if (frontSide)
            {
                // UV layout shared by every face: the corner that appears at the face's
                // bottom-left gets (minU, maxV), top-left gets (minU, minV), bottom-right gets
                // (maxU, maxV) and top-right gets (maxU, minV). Because V grows downward in
                // texture space, the rectangle maps once across the face without flipping.
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(bottomLeft, matrix), Vector3.TransformNormal(Vector3.Backward, matrix),
                    new Vector2(minUV.X, maxUV.Y)));
                // Vector3.TransformNormal applies the matrix without its translation, so moving
                // the box leaves normals alone while a rotation turns them with the faces. Each
                // vertex repeats the transform of the same constant normal.
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(topLeft, matrix), Vector3.TransformNormal(Vector3.Backward, matrix),
                    new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(bottomRight, matrix), Vector3.TransformNormal(Vector3.Backward, matrix),
                    new Vector2(maxUV.X, maxUV.Y)));

                // Vertices are stored directly rather than shared, so the second triangle repeats
                // bottomRight and topLeft and each quad costs six entries.
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(bottomRight, matrix), Vector3.TransformNormal(Vector3.Backward, matrix),
                    new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(topLeft, matrix), Vector3.TransformNormal(Vector3.Backward, matrix),
                    new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(topRight, matrix), Vector3.TransformNormal(Vector3.Backward, matrix),
                    new Vector2(maxUV.X, minUV.Y)));

                // Inner copy of the front quad at the same positions, with a -Z normal and the
                // back face's winding, so it shows from inside the box.
                if (doubleSided)
                {
                    // Left and right trade UVs relative to the outer face, and bottomRight now
                    // takes minU. Seen from inside the box, the +X side appears on the viewer's
                    // left, so this keeps the texture reading unmirrored.
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(bottomRight, matrix),
                        Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(minUV.X, maxUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(topRight, matrix),
                        Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(minUV.X, minUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(bottomLeft, matrix),
                        Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(maxUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(bottomLeft, matrix),
                        Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(maxUV.X, maxUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(topRight, matrix),
                        Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(minUV.X, minUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(topLeft, matrix),
                        Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(maxUV.X, minUV.Y)));
                }
            }
            // Back face mirrors each front corner through Z = 0 by negating only Z, and faces -Z
            // (Vector3.Forward). Its corners run bottomRight, topRight, bottomLeft and then
            // bottomLeft, topRight, topLeft, the reverse of the front order. Viewed from -Z the X
            // axis points left, so this order keeps the triangles clockwise from outside and puts
            // bottomRight at the texture's left edge, leaving the image unmirrored.
            if (backside)
            {
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(bottomRight.X, bottomRight.Y, -bottomRight.Z), matrix),
                    Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(minUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(topRight.X, topRight.Y, -topRight.Z), matrix),
                    Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(bottomLeft.X, bottomLeft.Y, -bottomLeft.Z), matrix),
                    Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(maxUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(bottomLeft.X, bottomLeft.Y, -bottomLeft.Z), matrix),
                    Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(topRight.X, topRight.Y, -topRight.Z), matrix),
                    Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(topLeft.X, topLeft.Y, -topLeft.Z), matrix),
                    Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(maxUV.X, minUV.Y)));

                // Inner copy of the back face reuses the front face's corner order and +Z normal
                // on the mirrored positions, so it is visible from inside the box while looking
                // toward -Z.
                if (doubleSided)
                {
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(bottomLeft.X, bottomLeft.Y, -bottomLeft.Z), matrix),
                        Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(minUV.X, maxUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(topLeft.X, topLeft.Y, -topLeft.Z), matrix),
                        Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(minUV.X, minUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(bottomRight.X, bottomRight.Y, -bottomRight.Z), matrix),
                        Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(maxUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(bottomRight.X, bottomRight.Y, -bottomRight.Z), matrix),
                        Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(maxUV.X, maxUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(topLeft.X, topLeft.Y, -topLeft.Z), matrix),
                        Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(minUV.X, minUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(topRight.X, topRight.Y, -topRight.Z), matrix),
                        Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(maxUV.X, minUV.Y)));
                }
            }

            // Top face spans topLeft and topRight at their given Z and at the negated Z, facing
            // +Y. Seen from above with -Z toward the top of the view, the front edge lands on the
            // texture's bottom row (maxV) and the mirrored edge on its top row (minV).
            if (topSide)
            {
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(topLeft.X, topLeft.Y, topLeft.Z), matrix),
                    Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(minUV.X, maxUV.Y)));
                // Negating Z gives the top face's far corner, so the top is exactly as deep as the
                // distance between the front and back faces.
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(topLeft.X, topLeft.Y, -topLeft.Z), matrix),
                    Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(topRight.X, topRight.Y, topRight.Z), matrix),
                    Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(maxUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(topRight.X, topRight.Y, topRight.Z), matrix),
                    Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(topLeft.X, topLeft.Y, -topLeft.Z), matrix),
                    Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(topRight.X, topRight.Y, -topRight.Z), matrix),
                    Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(maxUV.X, minUV.Y)));

                // Inner copy swaps the front-edge and back-edge corners within each triangle,
                // which reverses the winding, and points the normal down so the underside of the
                // lid shows from within the box. The mirrored edge now takes maxV.
                if (doubleSided)
                {
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(topLeft.X, topLeft.Y, -topLeft.Z), matrix),
                        Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(minUV.X, maxUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(topLeft.X, topLeft.Y, topLeft.Z), matrix),
                        Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(minUV.X, minUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(topRight.X, topRight.Y, -topRight.Z), matrix),
                        Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(maxUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(topRight.X, topRight.Y, -topRight.Z), matrix),
                        Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(maxUV.X, maxUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(topLeft.X, topLeft.Y, topLeft.Z), matrix),
                        Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(minUV.X, minUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(topRight.X, topRight.Y, topRight.Z), matrix),
                        Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(maxUV.X, minUV.Y)));
                }
            }

            // Right face spans bottomRight and topRight at both Z values and faces +X. From
            // outside, +Z is on the viewer's left, so the front edge takes minU and the mirrored
            // edge takes maxU.
            if (rightSide)
            {
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(bottomRight.X, bottomRight.Y, bottomRight.Z), matrix),
                    Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(minUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(topRight.X, topRight.Y, topRight.Z), matrix),
                    Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(bottomRight.X, bottomRight.Y, -bottomRight.Z), matrix),
                    Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(maxUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(bottomRight.X, bottomRight.Y, -bottomRight.Z), matrix),
                    Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(topRight.X, topRight.Y, topRight.Z), matrix),
                    Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(topRight.X, topRight.Y, -topRight.Z), matrix),
                    Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(maxUV.X, minUV.Y)));

                // Inner right wall lists the mirrored edge where the outer face listed the front
                // edge and points its normal to -X.
                if (doubleSided)
                {
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(bottomRight.X, bottomRight.Y, -bottomRight.Z), matrix),
                        Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(minUV.X, maxUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(topRight.X, topRight.Y, -topRight.Z), matrix),
                        Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(minUV.X, minUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(bottomRight.X, bottomRight.Y, bottomRight.Z), matrix),
                        Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(maxUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(bottomRight.X, bottomRight.Y, bottomRight.Z), matrix),
                        Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(maxUV.X, maxUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(topRight.X, topRight.Y, -topRight.Z), matrix),
                        Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(minUV.X, minUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(topRight.X, topRight.Y, topRight.Z), matrix),
                        Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(maxUV.X, minUV.Y)));
                }
            }

            // Bottom face spans bottomLeft and bottomRight at both Z values and faces -Y. Its UVs
            // put the mirrored edge at maxV and the front edge at minV, the reverse of the top
            // face. Seen from below with +X to the right, the front edge appears at the top of the
            // view.
            if (bottomSide)
            {
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(bottomLeft.X, bottomLeft.Y, -bottomLeft.Z), matrix),
                    Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(minUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(bottomLeft.X, bottomLeft.Y, bottomLeft.Z), matrix),
                    Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(bottomRight.X, bottomRight.Y, -bottomRight.Z), matrix),
                    Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(maxUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(bottomRight.X, bottomRight.Y, -bottomRight.Z), matrix),
                    Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(bottomLeft.X, bottomLeft.Y, bottomLeft.Z), matrix),
                    Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(bottomRight.X, bottomRight.Y, bottomRight.Z), matrix),
                    Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(maxUV.X, minUV.Y)));

                // Inner floor faces +Y and lists the front edge where the outer face listed the
                // mirrored edge, which reverses the winding so it is seen from above inside the
                // box.
                if (doubleSided)
                {
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(bottomLeft.X, bottomLeft.Y, bottomLeft.Z), matrix),
                        Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(minUV.X, maxUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(bottomLeft.X, bottomLeft.Y, -bottomLeft.Z), matrix),
                        Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(minUV.X, minUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(bottomRight.X, bottomRight.Y, bottomRight.Z), matrix),
                        Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(maxUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(bottomRight.X, bottomRight.Y, bottomRight.Z), matrix),
                        Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(maxUV.X, maxUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(bottomLeft.X, bottomLeft.Y, -bottomLeft.Z), matrix),
                        Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(minUV.X, minUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(bottomRight.X, bottomRight.Y, -bottomRight.Z), matrix),
                        Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(maxUV.X, minUV.Y)));
                }
            }

            // Left face spans bottomLeft and topLeft at both Z values and faces -X. From outside,
            // -Z is on the viewer's left, so the mirrored edge takes minU and the front edge takes
            // maxU, the opposite of the right face.
            if (leftSide)
            {
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(bottomLeft.X, bottomLeft.Y, -bottomLeft.Z), matrix),
                    Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(minUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(topLeft.X, topLeft.Y, -topLeft.Z), matrix),
                    Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(bottomLeft.X, bottomLeft.Y, bottomLeft.Z), matrix),
                    Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(maxUV.X, maxUV.Y)));

                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(bottomLeft.X, bottomLeft.Y, bottomLeft.Z), matrix),
                    Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(maxUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(topLeft.X, topLeft.Y, -topLeft.Z), matrix),
                    Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(minUV.X, minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(
                    Vector3.Transform(new Vector3(topLeft.X, topLeft.Y, topLeft.Z), matrix),
                    Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(maxUV.X, minUV.Y)));

                // Inner left wall faces +X and is the last block appended. In a full call the list
                // grows in this order: front, back, top, right, bottom, left, with each face
                // followed by its inner copy when doubleSided is set.
                if (doubleSided)
                {
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(bottomLeft.X, bottomLeft.Y, bottomLeft.Z), matrix),
                        Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(minUV.X, maxUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(topLeft.X, topLeft.Y, topLeft.Z), matrix),
                        Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(minUV.X, minUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(bottomLeft.X, bottomLeft.Y, -bottomLeft.Z), matrix),
                        Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(maxUV.X, maxUV.Y)));

                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(bottomLeft.X, bottomLeft.Y, -bottomLeft.Z), matrix),
                        Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(maxUV.X, maxUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(topLeft.X, topLeft.Y, topLeft.Z), matrix),
                        Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(minUV.X, minUV.Y)));
                    vertexDataList.Add(new VertexPositionNormalTexture(
                        Vector3.Transform(new Vector3(topLeft.X, topLeft.Y, -topLeft.Z), matrix),
                        Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(maxUV.X, minUV.Y)));
                }
            }
        }
    }
}
