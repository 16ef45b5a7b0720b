/*
 * A collectible key that brightens while the player's torch covers it and, once taken, flies to
 * the camera, spins, rests and drops into the inventory. loadContent loads five shared models, one
 * per lock index, and gives every mesh part its own clone of the game effect. setUp places a key
 * and builds its bounding sphere and world matrix from the resulting position. update and draw
 * both switch on state: hiddenInSight changes currentLight and culls by frustum, pickupAnimation
 * runs a four-stage sequence that rebuilds world each frame, and the last stage sets playerHas,
 * after which the key is neither updated nor drawn.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace ScaryHouse {
    public class Key {
        public enum State {
            hiddenInSight, hiddenInside, pickupAnimation, playerHas, inactive
        }

        public State state = State.inactive;

        /// <summary>
        /// Indexed by lockIndex, so setUp's Index must lie in 0 to 4.
        /// </summary>
        static Model[] models;
        static Texture2D texture;

        public int lockIndex;

        public Vector3 position;
        public Vector3 rotation;

        private Vector3 targetPosition;
        private Vector3 targetRotation;

        /// <summary>
        /// Glow passed to the shader as xAmbient; it starts at 0 and is raised or lowered in steps
        /// of 0.01.
        /// </summary>
        float currentLight;
        /// <summary>
        /// Countdown in milliseconds shared by every light change; adding the period back instead
        /// of resetting keeps leftover time, though at most one step happens per update.
        /// </summary>
        float timer;

        BoundingSphere boundingSphere;

        Matrix world;

        public static void loadContent(ContentManager Content) {
            models = new Model[5];
            texture = Content.Load<Texture2D>("Models/keyTexture");
            for (int c = 0; c < models.Length; c++) {
                models[c] = loadModel(Content, "Models/key" + (c + 1), c);
            }
        }

        private static Model loadModel(ContentManager Content, string assetName, int index) {
            Model model = Content.Load<Model>(assetName);
            foreach(ModelMesh mesh in model.Meshes) {
                foreach(ModelMeshPart meshPart in mesh.MeshParts) {
                    meshPart.Effect = Game1.effect.Clone();
                }
            }
            return model;
        }

        public void setUp(int Index, Room room) {
            rotation = Vector3.Zero;

            room.positionKey(this);
            lockIndex = Index;
            // Sphere comes from the first mesh only and is moved to position; it is built once
            // here and not moved during the pickup animation.
            boundingSphere = models[lockIndex].Meshes[0].BoundingSphere;
            boundingSphere.Center = position;
            // Yaw, pitch, roll come from rotation.Y, X and Z, the same order updatePickupAnimation
            // uses when it rebuilds world.
            world = Matrix.CreateFromYawPitchRoll(rotation.Y, rotation.X, rotation.Z) * Matrix.CreateTranslation(position);
        }

        public void interaction() {
            // Same steps as pickUp, taken only when controllingPlayers reports X pressed for index
            // 0.
            if(Game1.controllingPlayers.buttonPressed(0, Buttons.X)) {
                SoundEffects.playHorrorChillBreath();
                SoundEffects.keyPickUp.Play();
                state = State.pickupAnimation;
                animationState = 0;
                animationTimer = 1000;
                targetRotation = Vector3.Zero;
                // The door opens at the moment of pickup, before the animation ends and before
                // playerHasKey would report the key as held.
                Game1.gameplay.house.unlockDoor(lockIndex);
            }
        }

        public void pickUp() {
            SoundEffects.playHorrorChillBreath();
            SoundEffects.keyPickUp.Play();
            state = State.pickupAnimation;
            animationState = 0;
            animationTimer = 1000;
            targetRotation = Vector3.Zero;
            Game1.gameplay.house.unlockDoor(lockIndex);
        }

        int animationState;
        float animationTimer;

        public void update(GameTime gt) {
            switch(state) {
                case State.inactive:
                    break;
                case State.hiddenInSight:
                    // While the torch frustum covers the key it brightens 0.01 every 250 ms, e.g.
                    // from 0.2 to 1 takes 80 steps, about 20 s; out of view it fades 0.01 every
                    // 100 ms down to the ambient level.
                    if(Game1.gameplay.camera.torchFrustum.Intersects(boundingSphere)) {
                        if(currentLight < 1) {
                            timer -= gt.ElapsedGameTime.Milliseconds;
                            if(timer <= 0) {
                                timer += 250;
                                currentLight += 0.01f;
                            }
                        }
                    } else {
                        if(currentLight > Constants.ambientLight) {
                            timer -= gt.ElapsedGameTime.Milliseconds;
                            if(timer <= 0) {
                                timer += 100;
                                currentLight -= 0.01f;
                            }
                        }
                    }
                    break;
                case State.pickupAnimation:
                    updatePickupAnimation(gt);
                    break;
                case State.playerHas:
                    break;
            }
        }

        private void updatePickupAnimation(GameTime gt) {
            switch(animationState) {
                    //Move toward player's face.
                    //Light up
                case 0:
                    animationTimer -= gt.ElapsedGameTime.Milliseconds;
                    if(animationTimer <= 0) {
                        animationState++;
                    } else {
                        // Target is a point 50 units along the camera's forward axis: the offset
                        // is turned by the negated camera pitch, then yaw.
                        targetPosition = Game1.gameplay.camera.position + Vector3.Transform(new Vector3(0, 0, -50), Matrix.CreateRotationX(-Game1.gameplay.camera.rotation.X) * Matrix.CreateRotationY(-Game1.gameplay.camera.rotation.Y));
                        // A fixed 25 percent step per update, so the approach speed depends on
                        // frame rate and never lands exactly on the target.
                        position = Vector3.Lerp(position, targetPosition, 0.25f);
                        // Subtracting a quarter turn from the negated pitch tilts the model to
                        // face the camera.
                        targetRotation.X = -Game1.gameplay.camera.rotation.X - MathHelper.PiOver2;
                        targetRotation.Y = -Game1.gameplay.camera.rotation.Y;
                        // Shifts the current yaw by a full turn so the lerp takes the short way,
                        // e.g. rotation 3.0 and target -3.0 differ by 6 > pi, so rotation becomes
                        // about -3.28 and the key turns 0.28 rad, not 6.
                        if(Math.Abs(rotation.Y - targetRotation.Y) > Math.PI) {
                            rotation.Y += rotation.Y < targetRotation.Y ? MathHelper.TwoPi : -MathHelper.TwoPi;
                        }
                        rotation = Vector3.Lerp(rotation, targetRotation, 0.25f);
                        if(currentLight < 1) {
                            timer -= gt.ElapsedGameTime.Milliseconds;
                            if(timer <= 0) {
                                // Brightens far faster than in hiding: 0.01 per 32 ms, roughly
                                // 0.31 over this stage's 1000 ms.
                                timer += 32;
                                currentLight += 0.01f;
                            }
                        }
                    }
                    break;
                    //Spin, go to player's face.
                case 1:
                    targetPosition = Game1.gameplay.camera.position + Vector3.Transform(new Vector3(0, 0, -50), Matrix.CreateRotationX(-Game1.gameplay.camera.rotation.X) * Matrix.CreateRotationY(-Game1.gameplay.camera.rotation.Y));
                    position = Vector3.Lerp(position, targetPosition, 0.25f);
                    targetRotation.X = -Game1.gameplay.camera.rotation.X - MathHelper.PiOver2;
                    targetRotation.Y = -Game1.gameplay.camera.rotation.Y;
                    // No timer here; the target roll grows 0.25 per update up to 4 pi, so the spin
                    // lasts about 52 updates whatever the frame time.
                    if(targetRotation.Z  < MathHelper.PiOver2 * 8) {
                        targetRotation.Z += 0.25f;
                    } else {
                        targetRotation.Z = 0;
                        // The roll is folded into the range from minus one turn up to 0, so
                        // lerping back to the target of 0 keeps turning the same way and makes
                        // less than one turn.
                        rotation.Z %= MathHelper.TwoPi;
                        if(rotation.Z > 0) rotation.Z -= MathHelper.TwoPi;
                        animationState++;
                        // The rest at the camera lasts 500 ms, then stage 2 sets 1000 ms for the
                        // drop.
                        animationTimer = 500;
                    }
                    if(Math.Abs(rotation.Y - targetRotation.Y) > Math.PI) {
                        rotation.Y += rotation.Y < targetRotation.Y ? MathHelper.TwoPi : -MathHelper.TwoPi;
                    }
                    rotation = Vector3.Lerp(rotation, targetRotation, 0.25f);
                    break;
                    //Rest at player's face.
                case 2:
                    animationTimer -= gt.ElapsedGameTime.Milliseconds;
                    if(animationTimer <= 0) {
                        animationState++;
                        animationTimer = 1000;
                    } else {
                        targetPosition = Game1.gameplay.camera.position + Vector3.Transform(new Vector3(0, 0, -50), Matrix.CreateRotationX(-Game1.gameplay.camera.rotation.X) * Matrix.CreateRotationY(-Game1.gameplay.camera.rotation.Y));
                        position = Vector3.Lerp(position, targetPosition, 0.25f);
                        targetRotation.X = -Game1.gameplay.camera.rotation.X - MathHelper.PiOver2;
                        targetRotation.Y = -Game1.gameplay.camera.rotation.Y;
                        if(Math.Abs(rotation.Y - targetRotation.Y) > Math.PI) {
                            rotation.Y += rotation.Y < targetRotation.Y ? MathHelper.TwoPi : -MathHelper.TwoPi;
                        }
                        rotation = Vector3.Lerp(rotation, targetRotation, 0.25f);
                    }
                    break;
                    //Fly into player's inventory.
                case 3:
                    animationTimer -= gt.ElapsedGameTime.Milliseconds;
                    if(animationTimer <= 0) {
                        state = State.playerHas;
                        // Handing over happens once; animationState stays 3, but update no longer
                        // calls this method after state changes.
                        Game1.gameplay.keyObtainedNotification(lockIndex);
                    } else {
                        // Target is 100 units below the point in front of the camera, and the 5
                        // percent step makes the key sink slowly out of view.
                        targetPosition = Game1.gameplay.camera.position + Vector3.Transform(new Vector3(0, -100, -50), Matrix.CreateRotationX(-Game1.gameplay.camera.rotation.X) * Matrix.CreateRotationY(-Game1.gameplay.camera.rotation.Y));
                        position = Vector3.Lerp(position, targetPosition, 0.05f);
                        targetRotation.X = -Game1.gameplay.camera.rotation.X - MathHelper.PiOver2;
                        targetRotation.Y = -Game1.gameplay.camera.rotation.Y;
                        if(Math.Abs(rotation.Y - targetRotation.Y) > Math.PI) {
                            rotation.Y += rotation.Y < targetRotation.Y ? MathHelper.TwoPi : -MathHelper.TwoPi;
                        }
                        rotation = Vector3.Lerp(rotation, targetRotation, 0.25f);
                    }
                    break;
            }
            // Runs after every stage so both draw overloads see this update's transform.
            world = Matrix.CreateFromYawPitchRoll(rotation.Y, rotation.X, rotation.Z) * Matrix.CreateTranslation(position);
        }

        public void draw(string technique) {
            switch(state) {
                case State.inactive:
                    break;
                case State.hiddenInSight:
                    // Shadow passes cull against the torch frustum and other passes against the
                    // camera frustum, so a key outside both is neither drawn nor shadowed.
                    if((technique == "ShadowMap" ? Game1.gameplay.camera.torchFrustum : Game1.gameplay.camera.cameraFrustum).Intersects(boundingSphere)) {
                        for(int c = 0; c < models[lockIndex].Meshes.Count(); c++) {
                            for(int f = 0; f < models[lockIndex].Meshes[c].Effects.Count(); f++) {
                                // Each effect is a per-part clone, so every parameter is set again
                                // before each draw rather than relying on values left by another
                                // key.
                                models[lockIndex].Meshes[c].Effects[f].CurrentTechnique = models[lockIndex].Meshes[c].Effects[f].Techniques[technique];
                                models[lockIndex].Meshes[c].Effects[f].Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
                                models[lockIndex].Meshes[c].Effects[f].Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
                                models[lockIndex].Meshes[c].Effects[f].Parameters["xWorld"].SetValue(world);
                                models[lockIndex].Meshes[c].Effects[f].Parameters["xTexture"].SetValue(texture);
                                models[lockIndex].Meshes[c].Effects[f].Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
                                models[lockIndex].Meshes[c].Effects[f].Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
                                models[lockIndex].Meshes[c].Effects[f].Parameters["xAmbient"].SetValue(currentLight);
                                models[lockIndex].Meshes[c].Effects[f].Parameters["xShadowMap"].SetValue(Game1.shadowMap);
                                models[lockIndex].Meshes[c].Effects[f].Parameters["xCarLightTexture"].SetValue(Game1.torchLight);
                            }
                            models[lockIndex].Meshes[c].Draw();
                        }
                    }
                    break;
                case State.pickupAnimation:
                    // No culling here, since the key is held in front of the camera during the
                    // animation.
                    for(int c = 0; c < models[lockIndex].Meshes.Count(); c++) {
                        for(int f = 0; f < models[lockIndex].Meshes[c].Effects.Count(); f++) {
                            models[lockIndex].Meshes[c].Effects[f].CurrentTechnique = models[lockIndex].Meshes[c].Effects[f].Techniques[technique];
                            models[lockIndex].Meshes[c].Effects[f].Parameters["xCamerasViewProjection"].SetValue(Game1.gameplay.camera.view * Game1.gameplay.camera.projection);
                            models[lockIndex].Meshes[c].Effects[f].Parameters["xLightsViewProjection"].SetValue(Game1.gameplay.camera.torchView * Game1.gameplay.camera.torchProjection);
                            models[lockIndex].Meshes[c].Effects[f].Parameters["xWorld"].SetValue(world);
                            models[lockIndex].Meshes[c].Effects[f].Parameters["xTexture"].SetValue(texture);
                            models[lockIndex].Meshes[c].Effects[f].Parameters["xLightPos"].SetValue(Game1.gameplay.camera.torchPosition);
                            models[lockIndex].Meshes[c].Effects[f].Parameters["xLightPower"].SetValue(Game1.gameplay.camera.torchPower);
                            models[lockIndex].Meshes[c].Effects[f].Parameters["xAmbient"].SetValue(currentLight);
                            models[lockIndex].Meshes[c].Effects[f].Parameters["xShadowMap"].SetValue(Game1.shadowMap);
                            models[lockIndex].Meshes[c].Effects[f].Parameters["xCarLightTexture"].SetValue(Game1.torchLight);
                        }
                        models[lockIndex].Meshes[c].Draw();
                    }
                    break;
                case State.playerHas:
                    break;
            }
        }

        /// <summary>
        /// This draw uses a fixed ambient light. The glow and the pickup animation are not shown
        /// here. The loaded meshes carry clones of the custom effect, which keep what
        /// draw(technique) last set; only a BasicEffect takes these settings.
        /// </summary>
        public void draw() {
            switch(state) {
                case State.inactive:
                    break;
                case State.hiddenInSight:
                    if(Game1.gameplay.camera.cameraFrustum.Intersects(boundingSphere)) {
                        foreach(ModelMesh mesh in models[lockIndex].Meshes) {
                            foreach(BasicEffect effect in mesh.Effects.OfType<BasicEffect>()) {
                                effect.EnableDefaultLighting();
                                effect.AmbientLightColor = new Vector3(Constants.ambientLight, Constants.ambientLight, Constants.ambientLight);
                                effect.World = world;
                                effect.View = Game1.gameplay.camera.view;
                                effect.Projection = Game1.gameplay.camera.projection;
                            }
                            mesh.Draw();
                        }
                    }
                    break;
                case State.pickupAnimation:
                    break;
                case State.playerHas:
                    break;
            }
        }
    }
}
