/*
 * Builds axis-aligned boxes as plain triangle lists and appends them to the class's
 * vertexDataList, each vertex carrying a position, a normal and a texture coordinate. The box is
 * centred on its local origin, and every corner and normal is run through the caller's matrix
 * before it is stored. addCube always emits all six faces. addInCompleteCube emits only the faces
 * whose flag is set, using the same face order, corners and texture layout, so boxes from either
 * method line up. No index buffer is built: each face is two triangles of three vertices each, and
 * corners shared between triangles or faces are repeated.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace ScaryHouse
{
    public partial class RoomDecorVertex
    {
        /// <summary>
        /// Appends exactly 36 vertices, six per face, in the order front (+Z), back (-Z), top (+Y),
        /// right (+X), bottom (-Y), left (-X). Each face follows the same pattern as seen from
        /// outside: bottom-left, top-left, bottom-right, then bottom-right, top-left, top-right.
        /// That winding is clockwise, which XNA's default counter-clockwise culling keeps as
        /// front-facing, so the outside of the box is what gets drawn. The world matrix is applied
        /// to every position, so one call both builds and places the box.
        /// </summary>
        private void addCube(Vector3 dimensions, Matrix world)
        {
            // Half extents are used so the box is centred on the origin before the matrix moves
            // it. For dimensions (2, 4, 6), yMax is 2 and yMin is -2.
            float yMax = dimensions.Y*.5f;
            float yMin = -yMax;
            // For dimensions (2, 4, 6), xMin is -1 and xMax is 1. A zero component gives faces
            // that collapse to a line, and a negative component swaps min and max on that axis.
            float xMin = -dimensions.X * .5f;
            float xMax = -xMin;
            // Only the positive half depth is kept; the back plane is written inline as -zMax. For
            // dimensions (2, 4, 6), this gives z from -3 to 3.
            float zMax = dimensions.Z * .5f;

            // Front
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Backward, world),
                                                new Vector2(0, 1))
                );
            // The front triangle starts bottom-left, then goes to top-left. Vector3.Backward in
            // XNA is (0, 0, 1), so it is the outward normal of the +Z face.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Backward, world),
                                                new Vector2(0, 0))
                );
            // The bottom-right corner gets UV (1, 1). Because V grows downward here, the top row
            // of the texture lands on the top edge of the face.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Backward, world),
                                                new Vector2(1, 1))
                );

            // The second triangle starts again at bottom-right because the list has no indices.
            // This vertex and the next one duplicate the diagonal that the first triangle already
            // used.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Backward, world),
                                                new Vector2(1, 1))
                );
            // The top-left corner is repeated with the same UV (0, 0) so that the texture stays
            // continuous across the shared diagonal.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Backward, world),
                                                new Vector2(0, 0))
                );
            // The top-right corner, with UV (1, 0), completes the quad. The two triangles cover
            // the face exactly once.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Backward, world),
                                                new Vector2(1, 0))
                );

            // Back
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Forward, world),
                                                new Vector2(0, 1))
                );
            // The back face starts at xMax because, seen from behind, +X is on the viewer's left.
            // Giving it u = 0 keeps the texture unmirrored for someone looking at this face.
            // Vector3.Forward is (0, 0, -1), the outward normal here.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Forward, world),
                                                new Vector2(0, 0))
                );
            // xMin is on the viewer's right when facing the back, so it gets u = 1.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Forward, world),
                                                new Vector2(1, 1))
                );

            // The second back triangle uses the same bottom-right, top-left, top-right pattern as
            // the front face, mirrored in x.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Forward, world),
                                                new Vector2(1, 1))
                );
            // The diagonal corner is repeated with its original UV so that both back triangles
            // sample the texture consistently.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Forward, world),
                                                new Vector2(0, 0))
                );
            // Top-right as seen from behind is (xMin, yMax), which is why this vertex is built
            // from xMin and not xMax.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Forward, world),
                                                new Vector2(1, 0))
                );

            // Top            
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Up, world),
                                                new Vector2(0, 1))
                );
            // On the top face, the front edge (+Z) counts as "bottom" with v = 1 and the back edge
            // with v = 0. Looking down from above with the back of the box at the top of the view,
            // the texture therefore reads upright.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Up, world),
                                                new Vector2(0, 0))
                );
            // u follows x on the top face, so u = 1 sits at xMax.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Up, world),
                                                new Vector2(1, 1))
                );

            // The second top triangle begins at the front-right corner again, because the vertex
            // list has no indices.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Up, world),
                                                new Vector2(1, 1))
                );
            // The back-left corner repeats its UV (0, 0) so that the texture stays continuous over
            // the diagonal of the top face.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Up, world),
                                                new Vector2(0, 0))
                );
            // The back-right corner closes the top face, at UV (1, 0). Vector3.Up is used because
            // this face points toward +Y before the matrix turns it.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Up, world),
                                                new Vector2(1, 0))
                );

            // Right            
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Right, world),
                                                new Vector2(0, 1))
                );
            // On the right face, the front edge (zMax) has u = 0 and the back edge (-zMax) has u =
            // 1. Seen from +X, the front of the box is on the viewer's left, so the texture is
            // unmirrored.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Right, world),
                                                new Vector2(0, 0))
                );
            // Bottom-right from the +X side is the back-bottom corner, (xMax, yMin, -zMax).
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Right, world),
                                                new Vector2(1, 1))
                );

            // The second right-face triangle reuses the back-bottom and front-top corners as its
            // diagonal.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Right, world),
                                                new Vector2(1, 1))
                );
            // TransformNormal applies only the rotation and scale part of the matrix. Translation
            // moves the positions but leaves this normal unchanged.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Right, world),
                                                new Vector2(0, 0))
                );
            // The back-top corner finishes the right face, at UV (1, 0).
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Right, world),
                                                new Vector2(1, 0))
                );
                        
            // Bottom            
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Down, world),
                                                new Vector2(0, 1))
                );
            // The bottom face is seen from below, with the back edge as its "bottom": (xMin, yMin,
            // -zMax) has v = 1 and the front edge has v = 0. This is the reverse of the top face,
            // so the winding stays clockwise from outside.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Down, world),
                                                new Vector2(0, 0))
                );
            // u follows x on the bottom face, the same as on the top face, so the back-right
            // corner is at UV (1, 1).
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Down, world),
                                                new Vector2(1, 1))
                );

            // The second bottom triangle repeats the back-right and front-left corners that bound
            // the shared diagonal.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Down, world),
                                                new Vector2(1, 1))
                );
            // The front-left corner is repeated with UV (0, 0). Vector3.Down gives (0, -1, 0)
            // before the matrix turns it.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Down, world),
                                                new Vector2(0, 0))
                );
            // The front-right corner completes the bottom face, at UV (1, 0).
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Down, world),
                                                new Vector2(1, 0))
                );
                        
            // Left            
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Left, world),
                                                new Vector2(0, 1))
                );
            // On the left face, the back edge (-zMax) has u = 0 and the front edge has u = 1. Seen
            // from -X, the back of the box is on the viewer's left.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Left, world),
                                                new Vector2(0, 0))
                );
            // Bottom-right from the -X side is the front-bottom corner, (xMin, yMin, zMax).
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Left, world),
                                                new Vector2(1, 1))
                );

            // The second left triangle starts at the front-bottom corner again. This is the last
            // face, so after it the list has grown by 36 vertices.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Left, world),
                                                new Vector2(1, 1))
                );
            // The back-top corner is repeated with UV (0, 0) along the diagonal of the left face.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, -zMax), world), 
                                                Vector3.TransformNormal(Vector3.Left, world),
                                                new Vector2(0, 0))
                );
            // The front-top corner closes the left face. Vector3.Left is (-1, 0, 0), the outward
            // normal of the -X side.
            vertexDataList.Add(
                new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMax), world), 
                                                Vector3.TransformNormal(Vector3.Left, world),
                                                new Vector2(1, 0))
                );
    
        }

        /// <summary>
        /// Uses the same corners, UVs, winding and normals as addCube, but tests one flag per face
        /// before adding it. sides[0] to sides[5] mean front, back, top, right, bottom, left, the
        /// same order that addCube writes them in. The list grows by six vertices for each true
        /// flag, so an all-false array adds nothing. The array must have at least six entries, or
        /// indexing throws; extra entries are ignored.
        /// </summary>
        private void addInCompleteCube(Vector3 dimensions, bool[] sides, Matrix  matrix)
        {
            // These half extents are the same as addCube's. A face built here for given dimensions
            // and matrix therefore coincides with the same face from addCube.
            float yMax = dimensions.Y*.5f;
            float yMin = -yMax;
            float xMin = -dimensions.X * .5f;
            // For dimensions (2, 4, 6), x runs from -1 to 1, y from -2 to 2 and z from -3 to 3.
            float xMax = -xMin;
            float zMax = dimensions.Z * .5f;

            // sides[0] selects the +Z face, whose outward normal is Vector3.Backward. Example: the
            // flags {true, false, false, false, false, true} add only the front and left faces,
            // which is 12 vertices.
            if (sides[0])
            {
                // Front
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Backward, matrix),
                                                    new Vector2(0, 1))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Backward, matrix),
                                                    new Vector2(0, 0))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Backward, matrix),
                                                    new Vector2(1, 1))
                    );

                // As in addCube, the second triangle repeats bottom-right and top-left. This keeps
                // the front face's six vertices in the same order either method produces.
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Backward, matrix),
                                                    new Vector2(1, 1))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Backward, matrix),
                                                    new Vector2(0, 0))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Backward, matrix),
                                                    new Vector2(1, 0))
                    );
            }

            // sides[1] selects the -Z face. Its u runs from xMax to xMin, so the texture is
            // unmirrored when seen from behind.
            if (sides[1])
            {
                
                // Back
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Forward, matrix),
                                                    new Vector2(0, 1))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Forward, matrix),
                                                    new Vector2(0, 0))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Forward, matrix),
                                                    new Vector2(1, 1))
                    );

                // The second back triangle repeats its diagonal corners with their original UVs so
                // that the texture joins without a seam.
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Forward, matrix),
                                                    new Vector2(1, 1))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Forward, matrix),
                                                    new Vector2(0, 0))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Forward, matrix),
                                                    new Vector2(1, 0))
                    );
            }

            // sides[2] selects the +Y face. Its front edge has v = 1, as in addCube.
            if (sides[2])
            {
                
                // Top            
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Up, matrix),
                                                    new Vector2(0, 1))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Up, matrix),
                                                    new Vector2(0, 0))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Up, matrix),
                                                    new Vector2(1, 1))
                    );

                // The front-right corner is repeated because each triangle of the top face is
                // stored on its own.
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Up, matrix),
                                                    new Vector2(1, 1))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Up, matrix),
                                                    new Vector2(0, 0))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Up, matrix),
                                                    new Vector2(1, 0))
                    );
            }

            // sides[3] selects the +X face. Its front edge has u = 0 and its back edge u = 1.
            if (sides[3])
            {
                
                // Right            
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Right, matrix),
                                                    new Vector2(0, 1))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Right, matrix),
                                                    new Vector2(0, 0))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Right, matrix),
                                                    new Vector2(1, 1))
                    );

                // The second right triangle begins at the back-bottom corner, the same as in
                // addCube.
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Right, matrix),
                                                    new Vector2(1, 1))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Right, matrix),
                                                    new Vector2(0, 0))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Right, matrix),
                                                    new Vector2(1, 0))
                    );
            }

            // sides[4] selects the -Y face. Its back edge has v = 1, which keeps the clockwise
            // order as seen from below.
            if (sides[4])
            {
                
                // Bottom            
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Down, matrix),
                                                    new Vector2(0, 1))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Down, matrix),
                                                    new Vector2(0, 0))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Down, matrix),
                                                    new Vector2(1, 1))
                    );

                // The back-right corner is repeated to start the second bottom triangle.
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Down, matrix),
                                                    new Vector2(1, 1))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Down, matrix),
                                                    new Vector2(0, 0))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Down, matrix),
                                                    new Vector2(1, 0))
                    );
            }

            // sides[5] selects the -X face. Its back edge has u = 0 and its front edge u = 1.
            if (sides[5])
            {
                
                // Left            
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Left, matrix),
                                                    new Vector2(0, 1))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Left, matrix),
                                                    new Vector2(0, 0))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Left, matrix),
                                                    new Vector2(1, 1))
                    );

                // The front-bottom corner starts the last triangle. Faces are always appended in
                // flag order, however many of them are enabled.
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Left, matrix),
                                                    new Vector2(1, 1))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, -zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Left, matrix),
                                                    new Vector2(0, 0))
                    );
                vertexDataList.Add(
                    new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMax), matrix),
                                                    Vector3.TransformNormal(Vector3.Left, matrix),
                                                    new Vector2(1, 0))
                    );
            }
                
        }
    }

}
