using System;
using System.Linq;
using AnimationAux;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ScaryHouse.Tests
{
    // The enemy's animation: the Enemy Models assets built by stubs/Pipeline's
    // AnimationProcessor from src/Content/Enemy Models/mutant.dae, loaded as Enemy.loadContent loads
    // them, and a clip played through AnimationPlayer as Enemy.changeAnimation plays it.
    public class AnimationTests
    {
        static readonly string[] clipAssets = { "mutant@idle", "mutant@preparation_for_attack_idle",
            "mutant@return_idle", "mutant@anger", "mutant@walk", "mutant@preparation_for_attack", "mutant@attack(2)" };

        static AnimatedModel Load(HeadlessGame game, string name)
        {
            var model = new AnimatedModel("Enemy Models/" + name);
            model.LoadContent(game.Content);
            return model;
        }

        [Fact]
        public void EnemyModelsLoadWithSkeletonClipsAndEyeBone() => Child.Run(() => HeadlessGame.Run(game => {
            AnimatedModel mesh = Load(game, "mutantMesh");
            var extra = Assert.IsType<ModelExtra>(mesh.Model.Tag);
            Assert.InRange(extra.Skeleton.Count, 1, SkinnedEffect.MaxBones);
            Assert.All(extra.Skeleton, i => Assert.InRange(i, 0, mesh.Bones.Count - 1));
            Assert.All(mesh.Model.Meshes.SelectMany(m => m.Effects), e => Assert.IsType<SkinnedEffect>(e));
            Assert.NotNull(mesh.FindBone("Mesh_eyes"));
            foreach (string name in clipAssets) {
                AnimationClip clip = Load(game, name).Clips[0];
                Assert.True(clip.Duration > 0, name);
                Assert.All(clip.Tracks, t => Assert.NotNull(mesh.FindBone(t.Name)));
            }
        }));

        // The placeholder's clip (its comment): 2 s, keys at 0, 1 and 2 s; Hips turns about Y by
        // 0, 0.3, 0 rad; Spine leans about X by 0.05, 0.2, 0.05; Head by 0.1 about X and 0, -0.4, 0
        // about Y; Mesh_eyes sits at (0, 2, 5) under Head.
        [Fact]
        public void ClipPosesTheBonesLoopsAndEndsOnce() => Child.Run(() => HeadlessGame.Run(game => {
            AnimatedModel mesh = Load(game, "mutantMesh");
            var step = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.5));
            Matrix hips(float y) => Matrix.CreateRotationY(y) * Matrix.CreateTranslation(0, 30, 0);
            Matrix eyes(float spine, float headY, float hipsY) => Matrix.CreateTranslation(0, 2, 5)
                * Matrix.CreateRotationX(0.1f) * Matrix.CreateRotationY(headY) * Matrix.CreateTranslation(0, 12, 0)
                * Matrix.CreateRotationX(spine) * Matrix.CreateTranslation(0, 15, 0) * hips(hipsY);
            void pose(string bone, Matrix expected)
            {
                foreach (Bone b in mesh.Bones) b.ComputeAbsoluteTransform(); // as AnimatedModel.Draw does
                Matrix actual = mesh.FindBone(bone).AbsoluteTransform;
                for (int i = 0; i < 16; i++) Assert.Equal(expected[i], actual[i], 3);
            }

            AnimationPlayer player = mesh.PlayClip(Load(game, "mutant@walk").Clips[0]);
            player.Looping = true;
            Assert.False(mesh.Update(step));
            pose("Hips", hips(0.15f)); // half way between two keys
            Assert.False(mesh.Update(step));
            pose("Mesh_eyes", eyes(0.2f, -0.4f, 0.3f)); // on a key, down the whole chain
            for (int i = 0; i < 3; i++) Assert.False(mesh.Update(step)); // 2.5 s wraps to 0.5 s
            pose("Hips", hips(0.15f));

            player = mesh.PlayClip(Load(game, "mutant@anger").Clips[0]);
            player.Looping = false;
            bool[] ended = Enumerable.Range(0, 6).Select(_ => mesh.Update(step)).ToArray();
            Assert.Equal(new[] { false, false, false, true, false, false }, ended);
            pose("Mesh_eyes", eyes(0.05f, 0f, 0f)); // held on the last key
        }));
    }
}
