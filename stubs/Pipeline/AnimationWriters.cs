// Part of the stand-in for AnimationAux (see AnimationProcessor.cs): the writers for the Tag that
// AnimationProcessor makes, read back by AnimationAux's ModelExtraReader and AnimationClipReader.
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

namespace Pipeline
{
    [ContentTypeWriter]
    public class ModelExtraWriter : ContentTypeWriter<ModelExtraContent>
    {
        protected override void Write(ContentWriter output, ModelExtraContent value)
        {
            output.Write(value.Skeleton.Count);
            foreach (int bone in value.Skeleton) output.Write(bone);
            output.Write(value.Clips.Count);
            foreach (AnimationClipContent clip in value.Clips) output.WriteObject(clip);
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform) => "AnimationAux.ModelExtraReader, AnimationAux";
        public override string GetRuntimeType(TargetPlatform targetPlatform) => "AnimationAux.ModelExtra, AnimationAux";
    }

    [ContentTypeWriter]
    public class AnimationClipWriter : ContentTypeWriter<AnimationClipContent>
    {
        protected override void Write(ContentWriter output, AnimationClipContent value)
        {
            output.Write(value.Name ?? "");
            output.Write(value.Duration);
            output.Write(value.Tracks.Count);
            foreach (var track in value.Tracks)
            {
                output.Write(track.Key);
                output.Write(track.Value.Count);
                foreach (AnimationClipContent.Keyframe key in track.Value)
                {
                    output.Write(key.Time);
                    output.Write(key.Scale);
                    output.Write(key.Rotation);
                    output.Write(key.Translation);
                }
            }
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform) => "AnimationAux.AnimationClipReader, AnimationAux";
        public override string GetRuntimeType(TargetPlatform targetPlatform) => "AnimationAux.AnimationClip, AnimationAux";
    }
}
