/*
 * Appends textured triangles to the shared vertexDataList: a box with any chosen subset of its six
 * faces, and a cylinder or cone built from rotated wedges. Box faces are written directly, six
 * vertices each, with texture corners given in pixels of tex and divided by its size. setQuadUVs
 * later rewrites the texture coordinates of a six-vertex quad already in the list, by index. It
 * must therefore be called after that geometry is added, with the index of the quad's first
 * vertex. The cylinder methods pass each wedge to addQuad or addDoubleSidedQuad, and each cap
 * slice to addTri, placed by a per-wedge Y rotation followed by the world matrix.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using MyFirstLibrary;

namespace ScaryHouse
{
    public partial class RoomDecorVertex
    {
        #region add incomplete cube
        /// <summary>
        /// Appends the enabled faces of a box centred on the origin, with positions and normals
        /// both sent through matrix. All six entries of sides are read, so it needs at least six;
        /// minUV[n] and maxUV[n] are only read for enabled faces. Faces are appended in index
        /// order, so a face starts at the list count before the call plus 6 times the number of
        /// enabled faces before it. For example, with only sides 0 and 2 on, Top starts 6 vertices
        /// after the starting count.
        /// </summary>
        void addInCompleteCube(Vector3 dimensions, bool[] sides, Matrix matrix, Vector2[] minUV, Vector2[] maxUV)
        {
            // Turns pixel rectangles into texture coordinates by dividing by tex's size, writing
            // into the caller's arrays, so passing the same arrays again would divide them twice.
            // maxUV needs at least minUV.Length entries. Example: on a 256×128 texture, minUV[0]
            // (64, 0) and maxUV[0] (128, 32) become (0.25, 0) and (0.5, 0.25).
            for(int i = 0; i< minUV.Length; i++)
            {
                minUV[i].X = minUV[i].X / tex.Width;
                minUV[i].Y = minUV[i].Y / tex.Height;
                maxUV[i].X = maxUV[i].X / tex.Width;
                maxUV[i].Y = maxUV[i].Y / tex.Height;
            }
            // 0-Backward, 1-Forward, 2-Top, 3-Right, 4-Bottom, 5-Left; side n uses minUV[n] & maxUV[n]
            
            float yMax = dimensions.Y / 2;
            // Each bound is half the dimension, which centres the box on the origin before matrix
            // is applied; dimensions (2, 4, 6) give x in ±1, y in ±2 and z in ±3.
            float yMin = -(dimensions.Y / 2 );

            // Side 0 (Backward) sits at +Z with normal (0,0,1), and side 3 (Right) sits at +X.
            float xMin = -(dimensions.X / 2);
            float xMax = (dimensions.X / 2);

            float zMax = (dimensions.Z / 2);
            float zMin = -(dimensions.Z / 2);

            // Every face uses the same corner pattern seen from outside: bottom-left, top-left,
            // bottom-right, then bottom-right, top-left, top-right, so two triangles share the
            // diagonal corners and both wind clockwise from outside. V grows downward in the
            // texture, so lower corners take maxUV.Y and upper corners minUV.Y.
            if (sides[0])
            {
                // TransformNormal applies matrix without its translation and does not renormalise,
                // so a scaling matrix changes the normal's length.
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMax), matrix), Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(minUV[0].X, maxUV[0].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMax), matrix), Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(minUV[0].X, minUV[0].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMax), matrix), Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(maxUV[0].X, maxUV[0].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMax), matrix), Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(maxUV[0].X, maxUV[0].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMax), matrix), Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(minUV[0].X, minUV[0].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMax), matrix), Vector3.TransformNormal(Vector3.Backward, matrix), new Vector2(maxUV[0].X, minUV[0].Y)));
            }

            // The Forward face at zMin is seen from -Z, where xMax is the left edge, so it starts
            // there to keep the texture unmirrored from outside.
            if (sides[1])
            {
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMin), matrix), Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(minUV[1].X, maxUV[1].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMin), matrix), Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(minUV[1].X, minUV[1].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMin), matrix), Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(maxUV[1].X, maxUV[1].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMin), matrix), Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(maxUV[1].X, maxUV[1].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMin), matrix), Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(minUV[1].X, minUV[1].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMin), matrix), Vector3.TransformNormal(Vector3.Forward, matrix), new Vector2(maxUV[1].X, minUV[1].Y)));
            }

            // The Top face lies at yMax; its near edge at zMax takes the lower texture edge and
            // zMin the upper one.
            if (sides[2])
            {
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMax), matrix), Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(minUV[2].X, maxUV[2].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMin), matrix), Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(minUV[2].X, minUV[2].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMax), matrix), Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(maxUV[2].X, maxUV[2].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMax), matrix), Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(maxUV[2].X, maxUV[2].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMin), matrix), Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(minUV[2].X, minUV[2].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMin), matrix), Vector3.TransformNormal(Vector3.Up, matrix), new Vector2(maxUV[2].X, minUV[2].Y)));
            }

            // The Right face at xMax is seen from +X, where zMax is the left edge.
            if (sides[3])
            {
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMax), matrix), Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(minUV[3].X, maxUV[3].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMax), matrix), Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(minUV[3].X, minUV[3].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMin), matrix), Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(maxUV[3].X, maxUV[3].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMin), matrix), Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(maxUV[3].X, maxUV[3].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMax), matrix), Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(minUV[3].X, minUV[3].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMax, zMin), matrix), Vector3.TransformNormal(Vector3.Right, matrix), new Vector2(maxUV[3].X, minUV[3].Y)));
            }

            // The Bottom face at yMin maps zMin to the lower texture edge and zMax to the upper
            // one, the reverse of Top, matching how it is seen from below.
            if (sides[4])
            {
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMin), matrix), Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(minUV[4].X, maxUV[4].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMax), matrix), Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(minUV[4].X, minUV[4].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMin), matrix), Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(maxUV[4].X, maxUV[4].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMin), matrix), Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(maxUV[4].X, maxUV[4].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMax), matrix), Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(minUV[4].X, minUV[4].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMax, yMin, zMax), matrix), Vector3.TransformNormal(Vector3.Down, matrix), new Vector2(maxUV[4].X, minUV[4].Y)));
            }

            // The Left face at xMin is seen from -X, where zMin is the left edge.
            if (sides[5])
            {
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMin), matrix), Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(minUV[5].X, maxUV[5].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMin), matrix), Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(minUV[5].X, minUV[5].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMax), matrix), Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(maxUV[5].X, maxUV[5].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMin, zMax), matrix), Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(maxUV[5].X, maxUV[5].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMin), matrix), Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(minUV[5].X, minUV[5].Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(Vector3.Transform(new Vector3(xMin, yMax, zMax), matrix), Vector3.TransformNormal(Vector3.Left, matrix), new Vector2(maxUV[5].X, minUV[5].Y)));
            }
        }
        #endregion

        /// <summary>
        /// Overwrites only the texture coordinates of the six vertices from index i, and i + 5 must
        /// be inside the list. The quad is assumed to use the same corner pattern as the faces from
        /// addInCompleteCube. min and max are pixel corners of a region of tex, and orientation
        /// picks how the region is turned on the quad. Any orientation outside 0–5 leaves the
        /// vertices unchanged.
        /// </summary>
        void setQuadUVs(int i, Vector2 min, Vector2 max, int orientation)
        {
            // min and max are copies of the caller's vectors, so dividing them here leaves the
            // caller's values alone; max (512, 256) on a 512×256 texture becomes (1, 1).
            min.X = min.X / tex.Width;
            min.Y = min.Y / tex.Height;
            max.X = max.X / tex.Width;
            max.Y = max.Y / tex.Height;
            // The vertex is a struct, so each case reads a copy into v, sets its coordinate and
            // stores the copy back; without that store the list would keep its old coordinates.
            VertexPositionNormalTexture v = new VertexPositionNormalTexture();
            switch (orientation)
            {
                // Case 0 gives the layout addInCompleteCube writes: bottom-left (min.X, max.Y),
                // top-left min, bottom-right max, top-right (max.X, min.Y). The repeated corners
                // at i+1/i+4 and i+2/i+3 get equal values.
                case 0: v = vertexDataList[i];
                    v.TextureCoordinate = new Vector2(min.X, max.Y);
                    vertexDataList[i] = v;

                    v = vertexDataList[i + 1];
                    v.TextureCoordinate = new Vector2(min.X, min.Y);
                    vertexDataList[i + 1] = v;
                    v = vertexDataList[i + 2];
                    v.TextureCoordinate = new Vector2(max.X, max.Y);
                    vertexDataList[i + 2] = v;
                    v = vertexDataList[i + 3];
                    v.TextureCoordinate = new Vector2(max.X, max.Y);
                    vertexDataList[i + 3] = v;
                    v = vertexDataList[i + 4];
                    v.TextureCoordinate = new Vector2(min.X, min.Y);
                    vertexDataList[i + 4] = v;
                    v = vertexDataList[i + 5];
                    v.TextureCoordinate = new Vector2(max.X, min.Y);
                    vertexDataList[i + 5] = v;
                    break;
                // Case 1 swaps the U values of case 0, mirroring the image left to right.
                case 1: v = vertexDataList[i];
                    v.TextureCoordinate = new Vector2(max.X, max.Y);
                    vertexDataList[i] = v;
                    v = vertexDataList[i + 1];
                    v.TextureCoordinate = new Vector2(max.X, min.Y);
                    vertexDataList[i + 1] = v;
                    v = vertexDataList[i + 2];
                    v.TextureCoordinate = new Vector2(min.X, max.Y);
                    vertexDataList[i + 2] = v;
                    v = vertexDataList[i + 3];
                    v.TextureCoordinate = new Vector2(min.X, max.Y);
                    vertexDataList[i + 3] = v;
                    v = vertexDataList[i + 4];
                    v.TextureCoordinate = new Vector2(max.X, min.Y);
                    vertexDataList[i + 4] = v;
                    v = vertexDataList[i + 5];
                    v.TextureCoordinate = new Vector2(min.X, min.Y);
                    vertexDataList[i + 5] = v;
                    break;
                // Case 2 swaps both U and V of case 0, turning the image through a half turn.
                case 2: v = vertexDataList[i];
                    v.TextureCoordinate = new Vector2(max.X, min.Y);
                    vertexDataList[i] = v;
                    v = vertexDataList[i + 1];
                    v.TextureCoordinate = new Vector2(max.X, max.Y);
                    vertexDataList[i + 1] = v;
                    v = vertexDataList[i + 2];
                    v.TextureCoordinate = new Vector2(min.X, min.Y);
                    vertexDataList[i + 2] = v;
                    v = vertexDataList[i + 3];
                    v.TextureCoordinate = new Vector2(min.X, min.Y);
                    vertexDataList[i + 3] = v;
                    v = vertexDataList[i + 4];
                    v.TextureCoordinate = new Vector2(max.X, max.Y);
                    vertexDataList[i + 4] = v;
                    v = vertexDataList[i + 5];
                    v.TextureCoordinate = new Vector2(min.X, max.Y);
                    vertexDataList[i + 5] = v;
                    break;
                // Case 3 puts the image's top-left at the quad's top-left and its top-right at the
                // bottom-left, flipping the image across that diagonal.
                case 3: v = vertexDataList[i];
                    v.TextureCoordinate = new Vector2(max.X, min.Y);
                    vertexDataList[i] = v;
                    v = vertexDataList[i + 1];
                    v.TextureCoordinate = new Vector2(min.X, min.Y);
                    vertexDataList[i + 1] = v;
                    v = vertexDataList[i + 2];
                    v.TextureCoordinate = new Vector2(max.X, max.Y);
                    vertexDataList[i + 2] = v;
                    v = vertexDataList[i + 3];
                    v.TextureCoordinate = new Vector2(max.X, max.Y);
                    vertexDataList[i + 3] = v;
                    v = vertexDataList[i + 4];
                    v.TextureCoordinate = new Vector2(min.X, min.Y);
                    vertexDataList[i + 4] = v;
                    v = vertexDataList[i + 5];
                    v.TextureCoordinate = new Vector2(min.X, max.Y);
                    vertexDataList[i + 5] = v;
                    break;
                // Case 4 puts the image's top-left at the quad's bottom-left and its top-right at
                // the top-left: a quarter turn counterclockwise as seen from the front.
                case 4: v = vertexDataList[i];
                    v.TextureCoordinate = new Vector2(min.X, min.Y);
                    vertexDataList[i] = v;
                    v = vertexDataList[i + 1];
                    v.TextureCoordinate = new Vector2(max.X, min.Y);
                    vertexDataList[i + 1] = v;
                    v = vertexDataList[i + 2];
                    v.TextureCoordinate = new Vector2(min.X, max.Y);
                    vertexDataList[i + 2] = v;
                    v = vertexDataList[i + 3];
                    v.TextureCoordinate = new Vector2(min.X, max.Y);
                    vertexDataList[i + 3] = v;
                    v = vertexDataList[i + 4];
                    v.TextureCoordinate = new Vector2(max.X, min.Y);
                    vertexDataList[i + 4] = v;
                    v = vertexDataList[i + 5];
                    v.TextureCoordinate = new Vector2(max.X, max.Y);
                    vertexDataList[i + 5] = v;
                    break;
                // Case 5 puts the image's top-left at the quad's top-right and its top-right at
                // the bottom-right: a quarter turn clockwise as seen from the front.
                case 5: v = vertexDataList[i];
                    v.TextureCoordinate = new Vector2(max.X, max.Y);
                    vertexDataList[i] = v;
                    v = vertexDataList[i + 1];
                    v.TextureCoordinate = new Vector2(min.X, max.Y);
                    vertexDataList[i + 1] = v;
                    v = vertexDataList[i + 2];
                    v.TextureCoordinate = new Vector2(max.X, min.Y);
                    vertexDataList[i + 2] = v;
                    v = vertexDataList[i + 3];
                    v.TextureCoordinate = new Vector2(max.X, min.Y);
                    vertexDataList[i + 3] = v;
                    v = vertexDataList[i + 4];
                    v.TextureCoordinate = new Vector2(min.X, max.Y);
                    vertexDataList[i + 4] = v;
                    v = vertexDataList[i + 5];
                    v.TextureCoordinate = new Vector2(min.X, min.Y);
                    vertexDataList[i + 5] = v;
                    break;
            }
        }

        #region add cylinder
        /// <summary>
        /// Builds a cylinder, cone or truncated cone around the local Y axis, centred on the origin
        /// and split into sections wedges. radiusTop and radiusBottom size the two ends, so a zero
        /// radius closes that end to a point. Each wedge is one side quad plus, when asked, a top
        /// and a bottom cap triangle, all with minUV and maxUV. If sections is 0 or less, the loop
        /// adds nothing.
        /// </summary>
        void addCylinder(float radiusTop, float radiusBottom, float length,
            int sections, bool doubleSided,
            bool sealedTop, bool sealedBottom, 
            Matrix world, Vector2 minUV,
            Vector2 maxUV)
        {
            float top = length / 2;
            float bottom = -(length / 2);
            // theta is the angle per wedge; with 8 sections it is 45°, so the template edges sit
            // 22.5° either side of +Z.
            float theta = MathHelper.TwoPi / sections;
            // The template wedge faces +Z: each rim corner is the point at the given radius on +Z,
            // turned half a wedge each way about Y, so the wedge spans exactly theta.
            Vector3 backLeftTop = Vector3.Transform(new Vector3(0, top, radiusTop), Matrix.CreateRotationY(-(theta / 2)));
            Vector3 backRightTop = Vector3.Transform(new Vector3(0, top, radiusTop), Matrix.CreateRotationY((theta / 2)));
            Vector3 backLeftBottom = Vector3.Transform(new Vector3(0, bottom, radiusBottom), Matrix.CreateRotationY(-(theta / 2)));
            Vector3 backRightBottom = Vector3.Transform(new Vector3(0, bottom, radiusBottom), Matrix.CreateRotationY((theta / 2)));
            // The cap centres lie on the axis, so they need no turning.
            Vector3 backCenterTop = new Vector3(0, top, 0);
            Vector3 backCenterBottom = new Vector3(0, bottom, 0);

            // Each pass reuses the template points and turns them by i * theta before world. XNA
            // multiplies row vectors, so in CreateRotationY(i * theta) * world the rotation is
            // applied first, about the shape's own axis.
            for (int i = 0; i < sections; i++)
            {
                // Both quad calls get the corners in the order left-top, right-top, left-bottom,
                // right-bottom.
                if (doubleSided)
                    addDoubleSidedQuad(backLeftTop, backRightTop, backLeftBottom, backRightBottom,
                        Matrix.CreateRotationY(i * theta) * world, minUV, maxUV);
                else
                    addQuad(backLeftTop, backRightTop, backLeftBottom, backRightBottom,
                        Matrix.CreateRotationY(i * theta) * world, minUV, maxUV);

                // The top cap passes 0 and the bottom cap passes 1 as addTri's first argument.
                // Each cap is one triangle per wedge, from the centre to the two rim points, so
                // all the wedges' slices together cover a full disc.
                if (sealedTop)
                    addTri(0, backCenterTop, backLeftTop, backRightTop,
                    Matrix.CreateRotationY(i * theta) * world,
                    Vector3.Up, minUV, maxUV);

                if (sealedBottom)
                    addTri(1, backCenterBottom, backLeftBottom, backRightBottom,
                    Matrix.CreateRotationY(i * theta) * world,
                    Vector3.Up, minUV, maxUV);
            }
        }
        /// <summary>
        /// Same construction as the overload above, except the cap triangles take minUVTop and
        /// maxUVTop, letting caps use a different texture region from the sides. The bottom cap
        /// uses that same top region.
        /// </summary>
        void addCylinder(float radiusTop, float radiusBottom, float length,
            int sections, bool doubleSided,
            bool sealedTop, bool sealedBottom,
            Matrix world, Vector2 minUV,
            Vector2 maxUV, Vector2 minUVTop, Vector2 maxUVTop)
        {
            float top = length / 2;
            float bottom = -(length / 2);
            float theta = MathHelper.TwoPi / sections;
            Vector3 backLeftTop = Vector3.Transform(new Vector3(0, top, radiusTop), Matrix.CreateRotationY(-(theta / 2)));
            Vector3 backRightTop = Vector3.Transform(new Vector3(0, top, radiusTop), Matrix.CreateRotationY((theta / 2)));
            Vector3 backLeftBottom = Vector3.Transform(new Vector3(0, bottom, radiusBottom), Matrix.CreateRotationY(-(theta / 2)));
            Vector3 backRightBottom = Vector3.Transform(new Vector3(0, bottom, radiusBottom), Matrix.CreateRotationY((theta / 2)));
            Vector3 backCenterTop = new Vector3(0, top, 0);
            Vector3 backCenterBottom = new Vector3(0, bottom, 0);

            for (int i = 0; i < sections; i++)
            {
                if (doubleSided)
                    addDoubleSidedQuad(backLeftTop, backRightTop, backLeftBottom, backRightBottom,
                        Matrix.CreateRotationY(i * theta) * world, minUV, maxUV);
                else
                    addQuad(backLeftTop, backRightTop, backLeftBottom, backRightBottom,
                        Matrix.CreateRotationY(i * theta) * world, minUV, maxUV);

                if (sealedTop)
                    addTri(0, backCenterTop, backLeftTop, backRightTop,
                    Matrix.CreateRotationY(i * theta) * world,
                    Vector3.Up, minUVTop, maxUVTop);

                if (sealedBottom)
                    addTri(1, backCenterBottom, backLeftBottom, backRightBottom,
                    Matrix.CreateRotationY(i * theta) * world,
                    Vector3.Up, minUVTop, maxUVTop);
            }
        }
        #endregion
    }
}
