/*
 * Builds decoration geometry from textured, lit vertices. The tube builders work out the four
 * corners of one wedge of a hollow, possibly tapered cylinder centred on the Y axis, then hand
 * addQuad a rotated copy of that wedge for each section. addTri transforms a single triangle and
 * appends one or both of its faces straight to vertexDataList, three vertices per face. Every
 * shape is built in local space and placed by the caller's world matrix.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace ScaryHouse
{
    public partial class RoomDecorVertex
    {
        public enum Type
        {
            redCarpet,
        }

        /// <summary>
        /// Static, so every RoomDecorVertex instance shares these arrays; each holds four entries,
        /// indexed 0 to 3.
        /// </summary>
        static int[] roomOrder = new int[4];
        static bool[] outsideWall = new bool[4];

        /// <summary>
        /// Builds a closed ring of identical wedges. Separate top and bottom radii allow cones or
        /// tapers, and inside radii give the wall its thickness. The sealed flags add the flat
        /// annular caps between the inner and outer rims.
        /// </summary>
        void addTube(float radiusTopOutside, float radiusTopInside, float radiusBottomOutside, float radiusBottomInside,
            float length, int sections, bool sealedTop, bool sealedBottom, Matrix world,
            Vector2 minUV, Vector2 maxUV)
        {
            float halfLength = length * 0.5f;
            float negHalfLength = -(length * 0.5f);
            // Angle covered by one wedge; with sections = 8, rot = π/4, so each wedge spans 45°.
            float rot = MathHelper.TwoPi / sections;
            // Corners sit at ±rot/2 around the +Z axis, so the first wedge is centred on +Z. With
            // 8 sections they lie at -22.5° and +22.5°.
            Vector3 outerTopLeft = Vector3.Transform(new Vector3(0, halfLength, radiusTopOutside), Matrix.CreateRotationY(-(rot * 0.5f)));
            Vector3 outerTopRight = Vector3.Transform(new Vector3(0, halfLength, radiusTopOutside), Matrix.CreateRotationY((rot * 0.5f)));
            Vector3 outerBottomLeft = Vector3.Transform(new Vector3(0, negHalfLength, radiusBottomOutside), Matrix.CreateRotationY(-(rot * 0.5f)));
            Vector3 outerBottomRight = Vector3.Transform(new Vector3(0, negHalfLength, radiusBottomOutside), Matrix.CreateRotationY((rot * 0.5f)));
            Vector3 innerTopLeft = Vector3.Transform(new Vector3(0, halfLength, radiusTopInside), Matrix.CreateRotationY(-(rot * 0.5f)));
            Vector3 innerTopRight = Vector3.Transform(new Vector3(0, halfLength, radiusTopInside), Matrix.CreateRotationY((rot * 0.5f)));
            Vector3 innerBottomLeft = Vector3.Transform(new Vector3(0, negHalfLength, radiusBottomInside), Matrix.CreateRotationY(-(rot * 0.5f)));
            Vector3 innerBottomRight = Vector3.Transform(new Vector3(0, negHalfLength, radiusBottomInside), Matrix.CreateRotationY((rot * 0.5f)));
            Vector3 topCenter = new Vector3(0, halfLength, 0);
            Vector3 bottomCenter = new Vector3(0, negHalfLength, 0);

            // The wedge is rotated by i*rot about Y before world is applied, since XNA multiplies
            // row vectors left to right. The inner wall lists left and right in swapped order, so
            // it is wound the opposite way to the outer wall and faces the axis.
            for (int i = 0; i < sections; i++)
            {
                //Outside walls
                addQuad(outerTopLeft, outerTopRight, outerBottomLeft, outerBottomRight, Matrix.CreateRotationY(i * rot) * world, minUV, maxUV);

                //Inside walls
                addQuad(innerTopRight, innerTopLeft, innerBottomRight, innerBottomLeft, Matrix.CreateRotationY(i * rot) * world, minUV, maxUV);

                //Top
                if (sealedTop)
                    addQuad(innerTopLeft, innerTopRight, outerTopLeft, outerTopRight, Matrix.CreateRotationY(i * rot) * world, minUV, maxUV);

                //Bottom
                if (sealedBottom)
                    addQuad(innerBottomRight, innerBottomLeft, outerBottomRight, outerBottomLeft, Matrix.CreateRotationY(i * rot) * world, minUV, maxUV);
            }
        }

        /// <summary>
        /// Same wedge as addTube, but spacing comes from totalSections while only actualSections
        /// wedges are placed, giving an open arc. For example, 8 and 4 give a half tube spanning
        /// 180°.
        /// </summary>
        void addIncompleteTube(float radiusTopOutside, float radiusTopInside, float radiusBottomOutside, float radiusBottomInside,
            float length, int totalSections, int actualSections, bool sealedTop, bool sealedBottom, Matrix world,
            Vector2 minUV, Vector2 maxUV)
        {
            float halfLength = length * 0.5f;
            float negHalfLength = -(length * 0.5f);
            // Dividing by totalSections rather than actualSections keeps each wedge the width it
            // would have in the full tube.
            float rot = MathHelper.TwoPi / totalSections;
            Vector3 outerTopLeft = Vector3.Transform(new Vector3(0, halfLength, radiusTopOutside), Matrix.CreateRotationY(-(rot * 0.5f)));
            Vector3 outerTopRight = Vector3.Transform(new Vector3(0, halfLength, radiusTopOutside), Matrix.CreateRotationY((rot * 0.5f)));
            Vector3 outerBottomLeft = Vector3.Transform(new Vector3(0, negHalfLength, radiusBottomOutside), Matrix.CreateRotationY(-(rot * 0.5f)));
            Vector3 outerBottomRight = Vector3.Transform(new Vector3(0, negHalfLength, radiusBottomOutside), Matrix.CreateRotationY((rot * 0.5f)));
            Vector3 innerTopLeft = Vector3.Transform(new Vector3(0, halfLength, radiusTopInside), Matrix.CreateRotationY(-(rot * 0.5f)));
            Vector3 innerTopRight = Vector3.Transform(new Vector3(0, halfLength, radiusTopInside), Matrix.CreateRotationY((rot * 0.5f)));
            Vector3 innerBottomLeft = Vector3.Transform(new Vector3(0, negHalfLength, radiusBottomInside), Matrix.CreateRotationY(-(rot * 0.5f)));
            Vector3 innerBottomRight = Vector3.Transform(new Vector3(0, negHalfLength, radiusBottomInside), Matrix.CreateRotationY((rot * 0.5f)));
            Vector3 topCenter = new Vector3(0, halfLength, 0);
            Vector3 bottomCenter = new Vector3(0, negHalfLength, 0);


            // Wedges start centred on +Z and advance by rot each step. If actualSections exceeds
            // totalSections, the wedges pass a full turn and overlap earlier ones.
            for (int i = 0; i < actualSections; i++)
            {
                //Outside walls
                addQuad(outerTopLeft, outerTopRight, outerBottomLeft, outerBottomRight, Matrix.CreateRotationY(i * rot) * world, minUV, maxUV);

                //Inside walls
                addQuad(innerTopRight, innerTopLeft, innerBottomRight, innerBottomLeft, Matrix.CreateRotationY(i * rot) * world, minUV, maxUV);

                //Top
                if (sealedTop)
                    addQuad(innerTopLeft, innerTopRight, outerTopLeft, outerTopRight, Matrix.CreateRotationY(i * rot) * world, minUV, maxUV);

                //Bottom
                if (sealedBottom)
                    addQuad(innerBottomRight, innerBottomLeft, outerBottomRight, outerBottomLeft, Matrix.CreateRotationY(i * rot) * world, minUV, maxUV);
            }
        }

        //0 = triangle facing forward, 1 = triangle facing backward, 2 = both
        void addTri(int type, Vector3 top, Vector3 left, Vector3 right, Matrix world, Vector3 Normal, Vector2 minUV, Vector2 maxUV)
        {
            // The UV rectangle arrives in texture pixels and is turned into 0–1 coordinates here.
            // For a 256-pixel-wide texture, minUV.X = 64 becomes 0.25.
            minUV.X /= tex.Width;
            minUV.Y /= tex.Height;
            maxUV.X /= tex.Width;
            maxUV.Y /= tex.Height;

            top = Vector3.Transform(top, world);
            left = Vector3.Transform(left, world);
            right = Vector3.Transform(right, world);

            // TransformNormal uses only the rotation and scale of world, not its translation, so
            // the normal keeps its direction when the triangle is moved.
            Vector3 myNormal = Vector3.TransformNormal(Normal, world);

            if (type != 1)
            {
                vertexDataList.Add(new VertexPositionNormalTexture(left, myNormal, new Vector2(minUV.X, maxUV.Y)));
                // The apex takes the horizontal midpoint of the UV rectangle at its top edge. The
                // base corners take its bottom-left and bottom-right.
                vertexDataList.Add(new VertexPositionNormalTexture(top, myNormal, new Vector2(minUV.X + (Math.Abs(maxUV.X - minUV.X) * 0.5f), minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(right, myNormal, new Vector2(maxUV.X, maxUV.Y)));
            }

            if (type != 0)
            {
                // A half-turn about X maps (x, y, z) to (x, -y, -z). That reverses normals lying
                // in the YZ plane before world is applied.
                myNormal = Vector3.TransformNormal(Normal, Matrix.CreateRotationX(MathHelper.Pi) * world);

                // The corners are listed right, top, left, the reverse of the front face, which
                // flips the winding. The right corner now takes minUV.X and the left takes
                // maxUV.X.
                vertexDataList.Add(new VertexPositionNormalTexture(right, myNormal, new Vector2(minUV.X, maxUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(top, myNormal, new Vector2(minUV.X + (Math.Abs(maxUV.X - minUV.X) * 0.5f), minUV.Y)));
                vertexDataList.Add(new VertexPositionNormalTexture(left, myNormal, new Vector2(maxUV.X, maxUV.Y)));
            }
        }
    }
}
