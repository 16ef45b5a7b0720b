// Stand-in for AnimationAux, the animation library the game was built with, which can't be had: a
// small replacement holding what the game's AnimationPlayer reads. A clip is a duration and, per bone
// name, keyframes of the bone's local pose (relative to its parent), sorted by time.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace AnimationAux
{
    public class AnimationClip
    {
        public struct Keyframe
        {
            public double Time; // seconds from the clip's start
            public Vector3 Scale;
            public Quaternion Rotation;
            public Vector3 Translation;
        }

        public class Track
        {
            public string Name; // the bone the keyframes pose
            public List<Keyframe> Keyframes = new List<Keyframe>();
        }

        public string Name;
        public double Duration; // seconds
        public List<Track> Tracks = new List<Track>();
    }
}
