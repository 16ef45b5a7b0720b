using Microsoft.Xna.Framework;

namespace ScaryHouse
{
    /// <summary>
    /// One bone of an AnimatedModel. Transform is its pose relative to its parent (the model's bind
    /// pose until an AnimationPlayer sets it); AbsoluteTransform is that pose in model space.
    /// </summary>
    public class Bone
    {
        private readonly Bone parent;

        public string Name { get; }
        public Matrix Transform { get; set; }
        public Matrix AbsoluteTransform { get; private set; }
        /// <summary>Takes a vertex from the bind pose into this bone's space (the inverse bind pose).</summary>
        public Matrix SkinTransform { get; }

        public Bone(string name, Matrix transform, Bone parent)
        {
            Name = name;
            Transform = transform;
            this.parent = parent;
            ComputeAbsoluteTransform();
            SkinTransform = Matrix.Invert(AbsoluteTransform);
        }

        /// <summary>The parent's AbsoluteTransform must be computed first.</summary>
        public void ComputeAbsoluteTransform()
        {
            AbsoluteTransform = parent == null ? Transform : Transform * parent.AbsoluteTransform;
        }
    }
}
