using System;
using Microsoft.Xna.Framework;
using AnimationAux;

namespace ScaryHouse
{
    /// <summary>
    /// Plays an AnimationClip on an AnimatedModel's bones, matched by name; bones the clip does not
    /// name keep their pose.
    /// </summary>
    public class AnimationPlayer
    {
        private AnimationClip clip;
        private Bone[] bones; // the model's bone for each of the clip's tracks, or null
        private double position; // seconds into the clip
        private bool ended;

        public bool Looping { get; set; }
        public AnimatedModel Model { get; private set; }

        public AnimationPlayer() { }

        public AnimationPlayer(AnimationClip clip, AnimatedModel model)
        {
            reallocate(clip, model);
        }

        /// <summary>Starts clip on model from its beginning.</summary>
        public void reallocate(AnimationClip clip, AnimatedModel model)
        {
            this.clip = clip;
            Model = model;
            position = 0;
            ended = false;
            bones = new Bone[clip.Tracks.Count];
            for (int i = 0; i < bones.Length; i++) bones[i] = model.FindBone(clip.Tracks[i].Name);
            pose();
        }

        /// <summary>
        /// Advances the clip and poses the bones. A looping clip wraps round; one that does not loop
        /// stops on its last pose and returns true on the update that reaches its end, and only then.
        /// </summary>
        public bool Update(GameTime gameTime)
        {
            if (clip == null || ended) return false;
            position += gameTime.ElapsedGameTime.TotalSeconds;
            if (position >= clip.Duration)
            {
                if (Looping && clip.Duration > 0) position %= clip.Duration;
                else { position = clip.Duration; ended = true; }
            }
            pose();
            return ended;
        }

        private void pose()
        {
            for (int i = 0; i < bones.Length; i++)
            {
                var keys = clip.Tracks[i].Keyframes;
                if (bones[i] == null || keys.Count == 0) continue;
                int k = 0;
                while (k < keys.Count - 1 && keys[k + 1].Time <= position) k++;
                AnimationClip.Keyframe a = keys[k], b = keys[Math.Min(k + 1, keys.Count - 1)];
                float t = b.Time > a.Time ? MathHelper.Clamp((float)((position - a.Time) / (b.Time - a.Time)), 0f, 1f) : 0f;
                bones[i].Transform = Matrix.CreateScale(Vector3.Lerp(a.Scale, b.Scale, t))
                    * Matrix.CreateFromQuaternion(Quaternion.Slerp(a.Rotation, b.Rotation, t))
                    * Matrix.CreateTranslation(Vector3.Lerp(a.Translation, b.Translation, t));
            }
        }
    }
}
