/*
 * Builds a box-shaped room as arrays of world-space triangles and draws them through the shared
 * effect held in Game1. The constructor loads the ceiling, wall and floor textures and stores the
 * size and centre. It then fills the ceiling and floor arrays and one array per wall, and joins
 * the four wall arrays into one. Every vertex is placed in world coordinates once, so drawing uses
 * an identity world matrix. Drawing only sets the technique, camera, torch and shadow parameters
 * before each draw call, and draw makes one drawInstance call per texture.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace ScaryHouse
{
    /// <summary>
    /// Holds the geometry and textures for one room. The arrays are built only in the constructor,
    /// so later changes to dimensions or centre don't move the drawn surfaces.
    /// </summary>
    public class SimpleRoom
    {
        /// <summary>
        /// Full size along X, Y and Z. Y is also the repeat length of every texture, so a zero
        /// height would give infinite or NaN texture coordinates.
        /// </summary>
        public Vector3 dimensions;
        public Vector3 centre;
        Texture2D wall;
        Texture2D floor;
        Texture2D ceiling;

        VertexPositionNormalTexture[] ceilingVertices;
        VertexPositionNormalTexture[] floorVertices;
        VertexPositionNormalTexture[] northWallVertices;
        VertexPositionNormalTexture[] eastWallVertices;
        VertexPositionNormalTexture[] southWallVertices;
        VertexPositionNormalTexture[] westWallVertices;
        /// <summary>
        /// All four walls joined by tidy in north, east, south, west order, 24 vertices in all.
        /// This lets the walls draw with one texture in one call per pass.
        /// </summary>
        VertexPositionNormalTexture[] wallVertices;
        /// <summary>
        /// Scratch array for createWall. Each call allocates a new array before handing it to a
        /// wall field, so earlier walls keep their own vertices.
        /// </summary>
        VertexPositionNormalTexture[] tempWallVertices;

        public SimpleRoom(ContentManager Content, Vector3 Dimensions,Vector3 Centre)
        {

            ceiling = Content.Load<Texture2D>("ceiling1");
            wall = Content.Load<Texture2D>("wall1");
            floor = Content.Load<Texture2D>("floor1");

            // Size and centre must be stored before the create methods run, because each one reads
            // them to place its vertices.
            dimensions = Dimensions;
            centre = Centre;


            createCeiling();
            createFloor();

            // Indices 0 to 3 map to north, east, south and west in createWall. tidy needs all four
            // wall arrays filled, so it must come after this loop.
            for (byte i = 0; i < 4; i++)
            {
                createWall(i);
            }

            tidy();
        }

        //pretty much a box with wall textures over it
        void createCeiling()
        {
            // Two triangles, vertices 0-2 and 3-5, sharing the diagonal from (-X,+Z) to (+X,-Z).
            // The plane sits 1 unit below the top of the box, level with the walls' top edge, and
            // its normal points down into the room.
            ceilingVertices = new VertexPositionNormalTexture[6];

            ceilingVertices[0] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2, centre.Y + dimensions.Y / 2 - 1,
                centre.Z - dimensions.Z / 2), Vector3.Down, new Vector2(0, 0));
            // U spans X/Y and V spans Z/Y, so the texture repeats once per room height across the
            // ceiling.
            ceilingVertices[1] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2, centre.Y + dimensions.Y / 2 - 1,
                centre.Z + dimensions.Z / 2), Vector3.Down, new Vector2(0, dimensions.Z/dimensions.Y));
            ceilingVertices[2] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2, centre.Y + dimensions.Y / 2 - 1,
                centre.Z - dimensions.Z / 2), Vector3.Down, new Vector2(dimensions.X / dimensions.Y, 0));

            ceilingVertices[3] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2, centre.Y + dimensions.Y / 2 - 1,
                centre.Z - dimensions.Z / 2), Vector3.Down, new Vector2(dimensions.X / dimensions.Y, 0));
            ceilingVertices[4] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2, centre.Y + dimensions.Y / 2 - 1,
                centre.Z + dimensions.Z / 2), Vector3.Down, new Vector2(0, dimensions.Z / dimensions.Y));
            ceilingVertices[5] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2, centre.Y + dimensions.Y / 2 - 1,
                centre.Z + dimensions.Z / 2), Vector3.Down, new Vector2(dimensions.X / dimensions.Y, dimensions.Z / dimensions.Y));
        }
        void createFloor()
        {
            // Uses the same two-triangle layout as the ceiling, but at the exact bottom of the box
            // with an upward normal. Each triangle lists its corners in the opposite order to the
            // ceiling's. The walls reach 1 unit below this plane.
            floorVertices = new VertexPositionNormalTexture[6];

            floorVertices[0] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2, centre.Y - dimensions.Y / 2,
                centre.Z - dimensions.Z / 2), Vector3.Up, new Vector2(0, 0));
            floorVertices[1] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2, centre.Y - dimensions.Y / 2,
                centre.Z - dimensions.Z / 2),Vector3.Up, new Vector2(dimensions.X / dimensions.Y, 0));
            floorVertices[2] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2, centre.Y - dimensions.Y / 2,
                centre.Z + dimensions.Z / 2),Vector3.Up, new Vector2(0, dimensions.Z / dimensions.Y));

            floorVertices[3] = new VertexPositionNormalTexture(new Vector3(centre.X - dimensions.X / 2, centre.Y - dimensions.Y / 2,
                centre.Z + dimensions.Z / 2),Vector3.Up, new Vector2(0, dimensions.Z / dimensions.Y));
            floorVertices[4] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2, centre.Y - dimensions.Y / 2,
                centre.Z - dimensions.Z / 2),Vector3.Up, new Vector2(dimensions.X / dimensions.Y, 0));
            floorVertices[5] = new VertexPositionNormalTexture(new Vector3(centre.X + dimensions.X / 2, centre.Y - dimensions.Y / 2,
                centre.Z + dimensions.Z / 2),Vector3.Up, new Vector2(dimensions.X / dimensions.Y, dimensions.Z / dimensions.Y));
        }


        // all but one lot of statements differ only by normal and x/z dimensions
        void createWall(byte wallIndex)
        {
            // Each normal points into the room from its wall: north at -Z faces +Z, east at +X
            // faces -X, south faces -Z and west faces +X. Only positions are transformed below, so
            // the normals are chosen here directly.
            Vector3 normal = wallIndex == 0 ? Vector3.Backward:
                wallIndex ==1? Vector3.Left :
                wallIndex == 2? Vector3.Forward:Vector3.Right;

            // North and south walls span the room's X size; east and west walls span its Z size.
            float halfWidth = (wallIndex == 0 || wallIndex == 2) ? dimensions.X*0.5f : dimensions.Z*0.5f;
            // Both edges are lowered by 1, so the top meets the ceiling plane and the bottom sits
            // 1 unit below the floor. centre.Y is applied here, which is why the translations
            // below use 0 for Y.
            float bottom = centre.Y - dimensions.Y*0.5f - 1;
            float top = centre.Y+ dimensions.Y*0.5f - 1;
            // The quad is built in a local plane 2 units in front of the origin. Each rotation
            // turns that offset into the room, so every wall ends up 2 units inside its edge of
            // the box.
            float z = 2;
            float minU =0;
            // Horizontal coordinates run from minU to maxU, one repeat per room height, about 3.33
            // times here; vertical runs 0 to 1.
            float maxU = halfWidth*2/dimensions.Y;

            tempWallVertices = new VertexPositionNormalTexture[6];
            // V is 1 on the bottom edge and 0 on the top edge, so the top row of the image maps to
            // the top of the wall.
            tempWallVertices[0] = new VertexPositionNormalTexture(new Vector3(-halfWidth, bottom, z), normal,new Vector2(minU,1));
            tempWallVertices[1] = new VertexPositionNormalTexture(new Vector3(-halfWidth, top, z), normal, new Vector2(minU, 0));
            tempWallVertices[2] = new VertexPositionNormalTexture(new Vector3(halfWidth, bottom, z), normal, new Vector2(maxU,1));

            tempWallVertices[3] = new VertexPositionNormalTexture(new Vector3(halfWidth, bottom, z), normal, new Vector2(maxU,1));
            tempWallVertices[4] = new VertexPositionNormalTexture(new Vector3(-halfWidth, top, z), normal, new Vector2(minU,0));
            tempWallVertices[5] = new VertexPositionNormalTexture(new Vector3(halfWidth, top, z), normal, new Vector2(maxU,0));

            Matrix m = new Matrix();
            // Rotation is multiplied before translation, so each quad turns about the local origin
            // first and is then moved to its side of the room.
            switch (wallIndex)
            {
                case 0://NORTH
                    m = Matrix.CreateTranslation(new Vector3(centre.X,0,centre.Z-dimensions.Z*.5f));
                    break;
                case 1://EAST
                    // A -90 degree turn about Y maps local (0,0,2) to (-2,0,0). After the move to
                    // centre.X + X/2, the east wall therefore stands 2 units in from that edge.
                    m = Matrix.CreateRotationY(MathHelper.ToRadians(-90))*
                        Matrix.CreateTranslation(new Vector3(centre.X+dimensions.X*.5f,0,centre.Z));
                    break;
                case 2://SOUTH
                    m = Matrix.CreateRotationY(MathHelper.Pi)*Matrix.CreateTranslation(new Vector3(centre.X, 0, centre.Z+dimensions.Z*.5f));
                    break;
                case 3://WEST
                    m = Matrix.CreateRotationY(MathHelper.PiOver2)*
                        Matrix.CreateTranslation(new Vector3(centre.X-dimensions.X*.5f, 0, centre.Z));
                    break;
            }
            // Only positions change here; normals and texture coordinates keep the values set
            // above.
            for (int i = 0; i < tempWallVertices.Count(); i++)
            {
                tempWallVertices[i].Position = Vector3.Transform(tempWallVertices[i].Position, m);
            }
            switch (wallIndex)
            {
                case 0:
                    northWallVertices = tempWallVertices;
                    break;
                case 1:
                    eastWallVertices = tempWallVertices;
                    break;
                case 2:
                    southWallVertices = tempWallVertices;
                    break;
                case 3:
                    westWallVertices = tempWallVertices;
                    break;
            }

        }

        void tidy()
        {
            // Sized from the four wall arrays, 4 × 6 = 24 vertices, so it relies on every
            // createWall call having run.
            wallVertices = new VertexPositionNormalTexture[northWallVertices.Length + eastWallVertices.Length + southWallVertices.Length +
                westWallVertices.Length];

            for (int i = 0; i < wallVertices.Length; i++)
            {
                // The source wall is chosen by index range. For example, i = 8 is not below 6 but
                // is below 12, so it copies eastWallVertices[2].
                if (i < northWallVertices.Length)
                {
                    wallVertices[i] = northWallVertices[i];
                }
                else if (i < northWallVertices.Length + eastWallVertices.Length)
                {
                    wallVertices[i] = eastWallVertices[i - northWallVertices.Length];
                }
                else if (i < northWallVertices.Length + eastWallVertices.Length + southWallVertices.Length)
                {
                    wallVertices[i] = southWallVertices[i - (northWallVertices.Length + eastWallVertices.Length)];
                }
                else
                {
                    wallVertices[i] = westWallVertices[i - (northWallVertices.Length + eastWallVertices.Length + southWallVertices.Length)];
                }
            }
        }
        /// <summary>
        /// Draws ceiling, floor and walls with one technique. TitleAnimation calls it once with
        /// "ShadowMap" and once with "ShadowedScene".
        /// </summary>
        public void draw(string technique)
        {
            drawInstance(technique, ceiling, ceilingVertices);
            drawInstance(technique, floor, floorVertices);
            drawInstance(technique, wall, wallVertices);
        }

        public void drawInstance(string technique, Texture2D tex, VertexPositionNormalTexture[] vertexData)
        {
            // technique must name one of the effect's techniques. Every parameter is set again on
            // each call because the texture changes per surface and the shadow map changes per
            // pass.
            Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];

            // Camera and torch matrices are read from Game1.titleAnimation.camera, so the room can
            // only be drawn once that object exists.
            Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.titleAnimation.camera.view * Game1.titleAnimation.camera.projection);
            Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.titleAnimation.camera.torchView * Game1.titleAnimation.camera.torchProjection);
            // Identity, because every vertex was already placed in world space at construction.
            Game1.effect.Parameters["xWorld"].SetValue(Matrix.Identity);
            Game1.effect.Parameters["xTexture"].SetValue(tex);
            Game1.effect.Parameters["xLightPos"].SetValue(Game1.titleAnimation.camera.torchPosition);
            Game1.effect.Parameters["xLightPower"].SetValue(Game1.titleAnimation.camera.torchPower);
            Game1.effect.Parameters["xAmbient"].SetValue(Game1.titleAnimation.camera.ambientLight);
            // Game1.shadowMap is set by TitleAnimation.draw only for the scene pass and cleared
            // after it.
            Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
            Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);

            foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // Every three vertices form one triangle: 6 vertices give 2 triangles, and the 24
                // wall vertices give 8.
                Game1.graphics.GraphicsDevice.DrawUserPrimitives<VertexPositionNormalTexture>
                    (PrimitiveType.TriangleList, vertexData, 0, vertexData.Length / 3);
            }
        }
    }
}
