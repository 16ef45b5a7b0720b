// Stand-in for AnimationAux, the animation library the game was built with, which can't be had: a
// small replacement. ModelExtra is the Tag the content pipeline's AnimationProcessor
// (stubs/Pipeline) puts on a skinned Model; the readers below load it and its clips from the .xnb.
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace AnimationAux
{
    public class ModelExtra
    {
        // Model.Bones index of each skin bone, in the order of the vertices' blend indices.
        public List<int> Skeleton { get; } = new List<int>();
        public List<AnimationClip> Clips { get; } = new List<AnimationClip>();
    }

    public class ModelExtraReader : ContentTypeReader<ModelExtra>
    {
        protected override ModelExtra Read(ContentReader input, ModelExtra existingInstance)
        {
            var extra = new ModelExtra();
            for (int n = input.ReadInt32(); n > 0; n--) extra.Skeleton.Add(input.ReadInt32());
            for (int n = input.ReadInt32(); n > 0; n--) extra.Clips.Add(input.ReadObject<AnimationClip>());
            return extra;
        }
    }

    public class AnimationClipReader : ContentTypeReader<AnimationClip>
    {
        protected override AnimationClip Read(ContentReader input, AnimationClip existingInstance)
        {
            var clip = new AnimationClip { Name = input.ReadString(), Duration = input.ReadDouble() };
            for (int n = input.ReadInt32(); n > 0; n--)
            {
                var track = new AnimationClip.Track { Name = input.ReadString() };
                for (int k = input.ReadInt32(); k > 0; k--)
                    track.Keyframes.Add(new AnimationClip.Keyframe {
                        Time = input.ReadDouble(), Scale = input.ReadVector3(),
                        Rotation = input.ReadQuaternion(), Translation = input.ReadVector3() });
                clip.Tracks.Add(track);
            }
            return clip;
        }
    }
}
