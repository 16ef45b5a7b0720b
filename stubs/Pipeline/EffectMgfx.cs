// Stands in for MonoGame's effect compiler (mgfxc), which can't run here: writes a parsed .glfx
// effect (EffectGlfx.cs) as MGFX version 10 for the OpenGL profile, the data MonoGame's Effect reads.
// Every non-texture parameter gets a constant buffer of its own,
// named after it, which the runtime uploads to the GLSL `uniform vec4 NAME[registers]`.
using System.IO;
using System.Linq;
using System.Text;

namespace Pipeline
{
    static class EffectMgfx
    {
        public static byte[] Write(EffectGlfx.Effect effect)
        {
            var body = new MemoryStream();
            var w = new BinaryWriter(body);
            var buffers = effect.Params.Where(p => p.Type != "texture").ToList();

            w.Write(buffers.Count);
            foreach (var p in buffers) {
                w.Write(p.Name);
                w.Write((short)(16 * p.Registers));
                w.Write(1);
                w.Write(effect.Params.IndexOf(p));
                w.Write((ushort)0);
            }

            w.Write(effect.Shaders.Count);
            foreach (var s in effect.Shaders) {
                w.Write(s.IsVertex);
                byte[] code = Encoding.ASCII.GetBytes(s.Source);
                w.Write(code.Length);
                w.Write(code);
                w.Write((byte)s.Samplers.Count);
                for (int slot = 0; slot < s.Samplers.Count; slot++) {
                    string name = s.Samplers[slot];
                    w.Write((byte)0);               // 2D
                    w.Write((byte)slot);            // texture slot
                    w.Write((byte)slot);            // sampler slot
                    bool hasState = effect.Samplers.TryGetValue(name, out var state);
                    w.Write(hasState);
                    if (hasState) {
                        w.Write(new[] { state.Address, state.Address, state.Address });
                        w.Write(new byte[] { 255, 255, 255, 255 });   // border colour: white
                        w.Write(state.Filter);
                        w.Write(4);                 // max anisotropy
                        w.Write(0);                 // max mip level
                        w.Write(0f);                // mip LOD bias
                    }
                    w.Write(name);
                    w.Write((byte)effect.Params.FindIndex(p => p.Name == name));
                }
                w.Write((byte)s.Uniforms.Count);
                foreach (string u in s.Uniforms) w.Write((byte)buffers.FindIndex(p => p.Name == u));
                w.Write((byte)s.Attributes.Count);
                foreach (var a in s.Attributes) {
                    w.Write(a.Name);
                    w.Write((byte)a.Usage);
                    w.Write((byte)a.Index);
                    w.Write((short)0);
                }
            }

            w.Write(effect.Params.Count);
            foreach (var p in effect.Params) {
                bool texture = p.Type == "texture";
                int rows = texture ? 0 : p.Registers, columns = texture ? 0 : p.Type == "float" ? 1 : p.Type == "matrix" ? 4 : p.Type[5] - '0';
                w.Write((byte)(texture ? 3 : p.Type == "float" ? 0 : p.Type == "matrix" ? 2 : 1));   // object, scalar, matrix, vector
                w.Write((byte)(texture ? 7 : 3));                                                       // Texture2D, Single
                w.Write(p.Name);
                w.Write("");                    // semantic
                w.Write(0);                     // annotations
                w.Write((byte)rows);
                w.Write((byte)columns);
                w.Write(0);                     // array elements
                w.Write(0);                     // struct members
                for (int i = 0; i < rows * columns; i++) w.Write(0f);
            }

            w.Write(effect.Techniques.Count);
            foreach (var t in effect.Techniques) {
                w.Write(t.Name);
                w.Write(0);
                w.Write(t.Passes.Count);
                foreach (var pass in t.Passes) {
                    w.Write(pass.Name);
                    w.Write(0);
                    w.Write(pass.Vs);
                    w.Write(pass.Ps);
                    w.Write(false);             // no blend, depth-stencil or rasterizer state
                    w.Write(false);
                    w.Write(false);
                }
            }
            w.Write(Encoding.ASCII.GetBytes("MGFX"));
            w.Flush();

            // The key names the effect in the device's effect cache: an FNV-1a hash of the body.
            uint key = 2166136261;
            foreach (byte b in body.ToArray()) key = (key ^ b) * 16777619;

            var file = new MemoryStream();
            var h = new BinaryWriter(file);
            h.Write(Encoding.ASCII.GetBytes("MGFX"));
            h.Write((byte)10);
            h.Write((byte)0);                   // OpenGL profile
            h.Write((int)key);
            h.Write(body.ToArray());
            return file.ToArray();
        }
    }
}
