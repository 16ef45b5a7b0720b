/*
 * Loads the case board model and texture and draws the model with the shared game effect. The
 * constructor gives every mesh part its own copy of that effect and fixes the world transform
 * once. Each draw call then pushes the current camera, torch, ambient and shadow map values into
 * those copies before drawing each mesh.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System;
using System.Linq;

namespace ScaryHouse
{
    public class CaseBoard
    {
        Model caseBoard;
        Vector3 position;

        Texture2D caseBoardTex;

        /// <summary>
        /// Computed once in the constructor, so later changes to position do not move the drawn
        /// model.
        /// </summary>
        private Matrix world;

        public CaseBoard(ContentManager Content, Vector3 Position, float rotation)    
        {
            caseBoard = loadModel(Content, "Models/caseBoard");
            caseBoardTex = Content.Load<Texture2D>("Models/caseBoardTex");
            position = Position;
            // XNA multiplies row vectors, so the model is first turned a quarter turn clockwise
            // about Y and then moved; a point at (1,0,0) becomes (0,0,1) before the translation is
            // added.
            world = Matrix.CreateRotationY(-MathHelper.Pi / 2) * Matrix.CreateTranslation(position);
        }

        private static Model loadModel(ContentManager Content, string assetName)
        {
            Model newModel = Content.Load<Model>(assetName);

            // Each mesh part gets a cloned effect, so parameters set here do not change
            // Game1.effect or other models using it.
            foreach (ModelMesh mesh in newModel.Meshes)
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                    meshPart.Effect = Game1.effect.Clone();

            return newModel;
        }

        public void draw(string technique)
        {
            drawModel(technique, caseBoard, caseBoardTex);
        }

        /// <summary>
        /// The technique name picks the shader pass for this call; all parameters are set again on
        /// every call because the camera and torch values can change between frames.
        /// </summary>
        private void drawModel(string technique, Model model, Texture2D tex)
        {
            for (int j = 0; j < model.Meshes.Count(); j++)
            {
                for (int i = 0; i < model.Meshes[j].Effects.Count(); i++)
                {
                    model.Meshes[j].Effects[i].CurrentTechnique = model.Meshes[j].Effects[i].Techniques[technique];
                    model.Meshes[j].Effects[i].Parameters["xCamerasViewProjection"].SetValue(Game1.titleAnimation.camera.view * Game1.titleAnimation.camera.projection);
                    // The torch's view-projection lets the shader find each vertex's position in
                    // the shadow map.
                    model.Meshes[j].Effects[i].Parameters["xLightsViewProjection"].SetValue(Game1.titleAnimation.camera.torchView * Game1.titleAnimation.camera.torchProjection);
                    model.Meshes[j].Effects[i].Parameters["xWorld"].SetValue(world);
                    model.Meshes[j].Effects[i].Parameters["xTexture"].SetValue(tex);
                    model.Meshes[j].Effects[i].Parameters["xLightPos"].SetValue(Game1.titleAnimation.camera.torchPosition);
                    model.Meshes[j].Effects[i].Parameters["xLightPower"].SetValue(Game1.titleAnimation.camera.torchPower);
                    model.Meshes[j].Effects[i].Parameters["xAmbient"].SetValue(Game1.titleAnimation.camera.ambientLight);
                    model.Meshes[j].Effects[i].Parameters["xShadowMap"].SetValue(Game1.shadowMap);
                    model.Meshes[j].Effects[i].Parameters["xCarLightTexture"].SetValue(Game1.torchLight);
                }
                // Draw runs only after every effect of this mesh has its parameters set.
                model.Meshes[j].Draw();
            }
        }
    }
}
