#region File Description
//-----------------------------------------------------------------------------
// Gameplay Object to represent a room
//-----------------------------------------------------------------------------
#endregion
#region Using Statements
using System;
using System.Linq;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace ScaryHouse
{
    public partial class Room
    {

        public enum Type { unassigned, general, mainHallGF, mainHall1F, hallWay, livingRoom, downStairsToilet, storeRoom, kitchen, diningRoom, bedroom, bathroom, dressingroom, office}

        /// <summary>
        /// Static, so these three fields are shared by every Room instance rather than held per
        /// room; both arrays have two slots, so any index into them must be 0 or 1.
        /// </summary>
        static bool[] groundFloorUniqueRooms = new bool[2];
        static int[] groundFloorUniqueRoomOrder = new int[2];
        static int groundFloorUniqueRoomIndex = 0;

        /// <summary>
        /// Texture pools shared by all rooms, and each room picks one entry by its own index field.
        /// The array sizes bound those indexes: ceilingIndex can only be 0, floorIndex 0 to 3,
        /// wallIndex 0 to 2 and doorFrameIndex 0 or 1, and any other value throws
        /// IndexOutOfRangeException at draw time.
        /// </summary>
        static Texture2D[] ceilingTextures = new Texture2D[1];
        static Texture2D[] floorTextures =new Texture2D[4];
        static Texture2D[] wallTextures = new Texture2D[3];
        static Texture2D[] doorFrames = new Texture2D[2];
        static int[] wallOrderCheck = new int[4];

        /// <summary>
        /// Renders the room with the given effect technique: ceiling, floor, walls and door frames
        /// first, then the doors in the four slots, then the exit if this room has it, then the
        /// decor models and finally the decor vertex batch.
        /// </summary>
        public void draw(string technique)
        {
            // Ceiling and floor pass slot 0 and slot 1 of surfacePrimitives, so they draw a set
            // triangle count; walls and door frames draw every triangle in their arrays.
            drawInstance(technique, ceilingTextures[ceilingIndex], ceilingVertices, 0);
            drawInstance(technique, floorTextures[floorIndex], floorVertices, 1);
            drawInstance(technique, wallTextures[wallIndex], wallVertices);
            drawInstance(technique, doorFrames[doorFrameIndex], doorFrameVertices);

            // A second door in a slot is only drawn when door1Present is true for that same slot.
            // In slots 0 and 1 the first door also needs northDoor or eastDoor to be set, while
            // slots 2 and 3 draw it on door1Present alone.
            if (door1Present[0])
            {
                if (northDoor) doors[0].draw(technique);
                if (door2Present[0])    doors2[0].draw(technique);
            }
            if (door1Present[1])
            {
                if (eastDoor)   doors[1].draw(technique);
                if (door2Present[1]) doors2[1].draw(technique);
            }
            if (door1Present[2])
            {
                doors[2].draw(technique);
                if (door2Present[2]) doors2[2].draw(technique);
            }
            if (door1Present[3])
            {
                doors[3].draw(technique);
                if (door2Present[3]) doors2[3].draw(technique);
            }
            // The exit geometry belongs to the house, so the room only asks the house to draw it
            // with the same technique.
            if (hasExit)
            {
                Game1.gameplay.house.drawExit(technique);
            }

             
            // Count() is the LINQ extension, so this loop works whether roomDecorModel is an array
            // or a list, and it draws each decor model once per frame.
            for (int index = 0; index < roomDecorModel.Count(); index++)
            {
                roomDecorModel[index].draw(technique);
            }
            roomDecorVertex.draw(technique);
        }

        /// <summary>
        /// Same drawing sequence as the other overload. It also sets the enemy's shouldDraw flag
        /// when the enemy's roomIndex equals this room's index, and it does so before any geometry
        /// is drawn.
        /// </summary>
        public void draw(string technique, Ray[] ray)
        {
            if (Game1.gameplay.enemy.roomIndex == this.index)
            {
                Game1.gameplay.enemy.shouldDraw = true;
            }

            drawInstance(technique, ceilingTextures[ceilingIndex], ceilingVertices,0);
            drawInstance(technique, floorTextures[floorIndex], floorVertices,1); 
            drawInstance(technique, wallTextures[wallIndex], wallVertices);
            drawInstance(technique, doorFrames[doorFrameIndex], doorFrameVertices);

            if (door1Present[0])
            {
                if (northDoor) doors[0].draw(technique);
                if (door2Present[0]) doors2[0].draw(technique);
            }
            if (door1Present[1])
            {
                if (eastDoor) doors[1].draw(technique);
                if (door2Present[1]) doors2[1].draw(technique);
            }
            if (door1Present[2])
            {
                if (door1Present[2]) doors[2].draw(technique);
                if (door2Present[2]) doors2[2].draw(technique);
            }
            if (door1Present[3])
            {
                if(door1Present[3])    doors[3].draw(technique);
                if (door2Present[3]) doors2[3].draw(technique);
            }
            if (hasExit)
            {
                Game1.gameplay.house.drawExit(technique);
            }

            for (int index = 0; index < roomDecorModel.Count(); index++)
            {
                roomDecorModel[index].draw(technique);
            }

            
            roomDecorVertex.draw(technique);
        }

        /// <summary>
        /// Binds the technique and every shader parameter again on each call, so each surface is
        /// drawn with the current camera and torch state. The triangle count comes from
        /// surfacePrimitives[index] and not from the array length, so only that many triangles from
        /// the start of vertexData are drawn. For example, a value of 2 draws the first 6 vertices.
        /// </summary>
        public void drawInstance(string technique, Texture2D tex, VertexPositionNormalTexture[] vertexData,int index)
        {
            Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
            // View and projection are multiplied here on the CPU, so the shader receives a single
            // combined matrix for the camera and another for the torch.
            Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
            Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);

            // Room geometry is already in world space, so the world matrix is identity.
            Game1.effect.Parameters["xWorld"].SetValue(Matrix.Identity);
            Game1.effect.Parameters["xTexture"].SetValue(tex);
            Game1.effect.Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
            Game1.effect.Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
            Game1.effect.Parameters["xAmbient"].SetValue(Constants.ambientLight);
            // The torch's view-projection and the shadow map together let the shader test whether
            // a pixel is lit by the torch.
            Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
            Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);

            // Each pass is applied before its draw call so that its render states are active; a
            // technique with several passes draws the same geometry once per pass.
            foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                Game1.graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, vertexData, 0, surfacePrimitives[index]);
            }
        }

        /// <summary>
        /// The primitive count is vertexData.Length / 3 as a TriangleList. For example, 36 vertices
        /// give 12 triangles, and with 37 the integer division still gives 12, so the extra vertex
        /// is left out.
        /// </summary>
        public void drawInstance(string technique, Texture2D tex,VertexPositionNormalTexture[] vertexData)
        {
            Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
            Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
            Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
            Game1.effect.Parameters["xWorld"].SetValue(Matrix.Identity);
            Game1.effect.Parameters["xTexture"].SetValue(tex);
            Game1.effect.Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
            Game1.effect.Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
            Game1.effect.Parameters["xAmbient"].SetValue(Constants.ambientLight);
            Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
            Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);

            foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                Game1.graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, vertexData, 0, vertexData.Length / 3);
            }
        }

        /// <summary>
        /// Does the same work as the three-argument drawInstance, but the texture is always
        /// doorFrames[doorFrameIndex] instead of a caller-supplied one, so doorFrameIndex must be 0
        /// or 1.
        /// </summary>
        private void drawDoorFrame (string technique, VertexPositionNormalTexture[] vertexData)
        {
            Game1.effect.CurrentTechnique = Game1.effect.Techniques[technique];
            Game1.effect.Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
            Game1.effect.Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
            Game1.effect.Parameters["xWorld"].SetValue(Matrix.Identity);
            Game1.effect.Parameters["xTexture"].SetValue(doorFrames[doorFrameIndex]);
            Game1.effect.Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
            Game1.effect.Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
            Game1.effect.Parameters["xAmbient"].SetValue(Constants.ambientLight);
            Game1.effect.Parameters["xShadowMap"].SetValue(Game1.shadowMap);
            Game1.effect.Parameters["xCarLightTexture"].SetValue(Game1.torchLight);

            foreach (EffectPass pass in Game1.effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                Game1.graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, vertexData, 0, vertexData.Length / 3);
            }
        }
    }
}
