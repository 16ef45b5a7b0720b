/*
 * Wraps a loaded Model whose Tag carries ModelExtra animation data, and mirrors its bones as Bone
 * objects that an AnimationPlayer drives. The caller constructs it with an asset name, calls
 * LoadContent once, then each frame calls Update and one of the Draw overloads. Each Draw rebuilds
 * absolute bone matrices from the Bone list and multiplies in each skinning bone's SkinTransform
 * for SkinnedEffect. It then sets world, view, projection and lighting on the mesh effects before
 * drawing each mesh. Clips reads modelExtra, so it needs LoadContent first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AnimationAux;
using System.Diagnostics;
using Microsoft.Xna.Framework.Content;

namespace ScaryHouse
{
    public class AnimatedModel
    {
        public Model Model 
        {
            get => model;
        }
        public List<Bone> Bones
        {
            get => bones;
        }
        public List<AnimationClip> Clips
        {
            get => modelExtra.Clips;
        }

        Model model = null;
        ModelExtra modelExtra = null;
        List<Bone> bones = new List<Bone>();
        /// <summary>
        /// These two fields are kept only by the technique overload of Draw, which allocates them
        /// on its first call; the other overloads build local arrays with the same names.
        /// </summary>
        Matrix[] boneTransforms;
        Matrix[] skeleton;
        string assetName = "";

        public AnimatedModel(string assetName)
        {
            this.assetName = assetName;
        }
        public void LoadContent(ContentManager content)
        {
            model = content.Load<Model>(assetName);
            // The as-cast gives null for any other Tag, and the assert catches that only in debug
            // builds; Clips and Draw would then throw on modelExtra.
            modelExtra = model.Tag as ModelExtra;
            Debug.Assert(modelExtra != null);
            ObtainBones();
        }

        private void ObtainBones()
        {
            bones.Clear();
            foreach (var item in model.Bones)
            {
                // The parent is looked up among the bones built so far, so each parent must come
                // before its children in model.Bones, or bones[item.Parent.Index] throws. Bone i
                // always matches model.Bones[i], which Draw relies on through ParentBone.Index and
                // the Skeleton indices.
                Bone bone = new Bone(item.Name, item.Transform, item.Parent != null ? bones[item.Parent.Index] : null);
                bones.Add(bone);
            }
        }

        /// <summary>
        /// Linear search that returns the first bone whose name matches exactly, or null when none
        /// does.
        /// </summary>
        public Bone FindBone(string name)
        {
            for (int i = 0; i < Bones.Count(); i++)
            {
                if (Bones[i].Name == name) return Bones[i];
            }
            return null;
        }

        /// <summary>
        /// Replaces the shared player with a new instance, so a player returned by an earlier call
        /// is no longer advanced by Update.
        /// </summary>
        public AnimationPlayer PlayClip2(AnimationClip clip)
        {
            player = new AnimationPlayer(clip, this);
            return player;
        }
        AnimationPlayer player = new AnimationPlayer();
        /// <summary>
        /// Reuses the single player created with the field and reinitialises it for the clip, so
        /// every call returns the same object.
        /// </summary>
        public AnimationPlayer PlayClip(AnimationClip clip)
        {
            player.reallocate(clip, this);
            return player;
        }
        public bool Update(GameTime gameTime)
        {
            // Passes the player's result through; the result is false only when no player is set.
            if (player != null) { return player.Update(gameTime); }
            return false;
        }
        public void Draw(GraphicsDevice graphics, Camera camera, Matrix world)
        {
            if (model == null) return;
            Matrix[] boneTransforms = new Matrix[bones.Count];

            for (int i = 0; i < bones.Count; i++)
            {
                Bone bone = bones[i];
                bone.ComputeAbsoluteTransform();
                boneTransforms[i] = bone.AbsoluteTransform;
            }

            // Skeleton maps each skinning slot to a bone index. For example, with Skeleton = [3,
            // 5], skeleton[1] = bones[5].SkinTransform * bones[5].AbsoluteTransform, the matrix
            // SetBoneTransforms uses for slot 1.
            Matrix[] skeleton = new Matrix[modelExtra.Skeleton.Count];
            for (int i = 0; i < modelExtra.Skeleton.Count; i++)
            {
                Bone bone = bones[modelExtra.Skeleton[i]];
                skeleton[i] = bone.SkinTransform * bone.AbsoluteTransform;
            }
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    if (effect is BasicEffect e)
                    {
                        // XNA multiplies row vectors, so the mesh's parent bone transform is
                        // applied before the caller's world matrix.
                        e.World = boneTransforms[mesh.ParentBone.Index] * world;
                        e.View = camera.view;
                        e.Projection = camera.projection;
                        e.EnableDefaultLighting();
                        e.PreferPerPixelLighting = true;

                    }
                    // An effect is at most one of these two types, so at most one branch runs;
                    // effects of other types keep their existing settings.
                    if (effect is SkinnedEffect s)
                    {
                        s.World = boneTransforms[mesh.ParentBone.Index] * world;
                        s.View = camera.view;
                        s.Projection = camera.projection;
                        s.EnableDefaultLighting();
                        s.PreferPerPixelLighting = true;
                        s.SetBoneTransforms(skeleton);
                    }
                }
                mesh.Draw();
            }
        }

        public void Draw(GraphicsDevice graphics, Camera camera, Matrix world, Texture2D tex)
        {
            if (model == null) return;
            Matrix[] boneTransforms = new Matrix[bones.Count];

            for (int i = 0; i < bones.Count; i++)
            {
                Bone bone = bones[i];
                bone.ComputeAbsoluteTransform();
                boneTransforms[i] = bone.AbsoluteTransform;
            }

            Matrix[] skeleton = new Matrix[modelExtra.Skeleton.Count];
            for (int i = 0; i < modelExtra.Skeleton.Count; i++)
            {
                Bone bone = bones[modelExtra.Skeleton[i]];
                skeleton[i] = bone.SkinTransform * bone.AbsoluteTransform;
            }
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    if (effect is BasicEffect e)
                    {
                        // BasicEffect samples the texture only when TextureEnabled is set, while
                        // SkinnedEffect always textures, so only its Texture is assigned.
                        e.TextureEnabled = true;
                        e.Texture = tex;

                        e.World = boneTransforms[mesh.ParentBone.Index] * world;
                        e.View = camera.view;
                        e.Projection = camera.projection;
                        e.EnableDefaultLighting();
                        // This is set after EnableDefaultLighting because that call overwrites the
                        // ambient colour.
                        e.AmbientLightColor = new Vector3(Constants.ambientLight);
                        e.PreferPerPixelLighting = true;
                    }
                    if (effect is SkinnedEffect s)
                    {
                        s.Texture = tex;

                        s.World = boneTransforms[mesh.ParentBone.Index] * world;
                        s.View = camera.view;
                        s.Projection = camera.projection;
                        s.EnableDefaultLighting();
                        s.AmbientLightColor = new Vector3(Constants.ambientLight);
                        s.PreferPerPixelLighting = true;
                        s.SetBoneTransforms(skeleton);
                    }
                }
                mesh.Draw();
            }
        }

        public void Draw(GraphicsDevice graphics, Camera camera, Matrix world, Texture2D tex, string technique)
        {
            if (model == null) return;
            // Both arrays are allocated on the first call and reused afterwards, so repeated draws
            // create no new arrays.
            if (boneTransforms == null) { boneTransforms = new Matrix[bones.Count]; }
            for (int i = 0; i < bones.Count; i++)
            {
                bones[i].ComputeAbsoluteTransform();
                boneTransforms[i] = bones[i].AbsoluteTransform;
            }

            if (skeleton == null) { skeleton = new Matrix[modelExtra.Skeleton.Count]; }
            for (int i = 0; i < modelExtra.Skeleton.Count; i++)
            {
                skeleton[i] = bones[modelExtra.Skeleton[i]].SkinTransform * bones[modelExtra.Skeleton[i]].AbsoluteTransform;
            }
            for (int i = 0; i < model.Meshes.Count(); i++)
            {
                for (int j = 0; j < model.Meshes[i].Effects.Count(); j++)
                {
                    // Only SkinnedEffect is configured here, so meshes with BasicEffect are drawn
                    // with whatever state earlier draws left on them.
                    if (model.Meshes[i].Effects[j] is SkinnedEffect s)
                    {
                        s.Texture = tex;

                        s.World = boneTransforms[model.Meshes[i].ParentBone.Index] * world;
                        // The technique string only chooses the matrices: "ShadowMap" renders from
                        // the torch's view and projection, and any other value renders from the
                        // main camera.
                        s.View = technique == "ShadowMap" ? camera.torchView : camera.view;
                        s.Projection = technique == "ShadowMap" ? camera.torchProjection : camera.projection;
                        s.EnableDefaultLighting();
                        s.AmbientLightColor = new Vector3(Constants.ambientLight);
                        s.PreferPerPixelLighting = true;
                        s.SetBoneTransforms(skeleton);
                    }
                }
                model.Meshes[i].Draw();
            }
        }
    }
}
