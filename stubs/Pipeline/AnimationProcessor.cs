// Part of the stand-in for AnimationAux, the animation library the game was built with, which can't
// be had: a model processor for skinned models. It builds the model as ModelProcessor does, with
// SkinnedEffect parts, and puts in its Tag the skin bones (Model.Bones indices in blend-index order)
// and every animation clip found on the model's nodes. The writers are in AnimationWriters.cs; the
// runtime types and readers in stubs/AnimationAux.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

namespace Pipeline
{
    public class ModelExtraContent
    {
        public List<int> Skeleton = new List<int>();
        public List<AnimationClipContent> Clips = new List<AnimationClipContent>();
    }

    public class AnimationClipContent
    {
        public struct Keyframe
        {
            public double Time;
            public Vector3 Scale;
            public Quaternion Rotation;
            public Vector3 Translation;
        }

        public string Name;
        public double Duration;
        public List<KeyValuePair<string, List<Keyframe>>> Tracks = new List<KeyValuePair<string, List<Keyframe>>>();
    }

    [ContentProcessor(DisplayName = "Animation Processor (AnimationAux)")]
    public class AnimationProcessor : ModelProcessor
    {
        public AnimationProcessor()
        {
            DefaultEffect = MaterialProcessorDefaultEffect.SkinnedEffect;
        }

        public override ModelContent Process(NodeContent input, ContentProcessorContext context)
        {
            var extra = new ModelExtraContent();
            addClips(input, extra.Clips);
            BoneContent skeleton = MeshHelper.FindSkeleton(input);
            ModelContent model = base.Process(input, context);
            if (skeleton != null)
                foreach (BoneContent bone in MeshHelper.FlattenSkeleton(skeleton))
                    extra.Skeleton.Add(model.Bones.First(b => b.Name == bone.Name).Index);
            model.Tag = extra;
            return model;
        }

        private static void addClips(NodeContent node, List<AnimationClipContent> clips)
        {
            foreach (KeyValuePair<string, AnimationContent> animation in node.Animations)
            {
                var clip = new AnimationClipContent { Name = animation.Key, Duration = animation.Value.Duration.TotalSeconds };
                foreach (KeyValuePair<string, AnimationChannel> channel in animation.Value.Channels)
                {
                    var keys = new List<AnimationClipContent.Keyframe>();
                    foreach (AnimationKeyframe key in channel.Value.OrderBy(k => k.Time))
                    {
                        key.Transform.Decompose(out Vector3 scale, out Quaternion rotation, out Vector3 translation);
                        keys.Add(new AnimationClipContent.Keyframe { Time = key.Time.TotalSeconds, Scale = scale, Rotation = rotation, Translation = translation });
                    }
                    clip.Tracks.Add(new KeyValuePair<string, List<AnimationClipContent.Keyframe>>(channel.Key, keys));
                }
                clips.Add(clip);
            }
            foreach (NodeContent child in node.Children) addClips(child, clips);
        }
    }
}
