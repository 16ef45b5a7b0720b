// Stands in for MonoGame's effect compiler (mgfxc), which can't run here (it needs Wine on Linux):
// effects are written straight in GLSL 1.10 in a .glfx file, checked with glslangValidator
// (GlslCompiler.cs) and turned into the MGFX v10 OpenGL data that MonoGame's Effect reads
// (EffectMgfx.cs). The output is CompiledEffectContent, so the pipeline's own effect writer
// makes the .xnb and the runtime's EffectReader loads it.
//
// A .glfx file is GLSL blocks plus lines starting with '@' (blank and // lines between them are skipped):
//   @param NAME float|float2|float3|float4|matrix|texture   an Effect parameter
//   @attribute NAME USAGE INDEX          a vertex attribute, e.g. inNormal Normal 0
//   @sampler NAME wrap|clamp|mirror linear|point   sampler settings for a texture parameter
//   @technique NAME, then @pass NAME VERTEX PIXEL  shader names, '-' for none (SpriteBatch's own)
//   @vertex NAME / @pixel NAME           a shader: the GLSL up to the next '@' line
// In GLSL, a parameter of n registers (a matrix has 4, one per XNA column) is `uniform vec4 NAME[n];`
// or `uniform vec4 NAME;`, a texture `uniform sampler2D NAME;` (pixel shaders only; texture slots
// follow the declaration order). `uniform vec4 posFixup;` is filled by the runtime.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

namespace Pipeline
{
    [ContentImporter(".glfx", DisplayName = "GLSL Effect Importer", DefaultProcessor = nameof(GlfxEffectProcessor))]
    public class GlfxEffectImporter : ContentImporter<EffectContent>
    {
        public override EffectContent Import(string filename, ContentImporterContext context) =>
            new EffectContent { EffectCode = File.ReadAllText(filename), Identity = new ContentIdentity(filename) };
    }

    [ContentProcessor(DisplayName = "GLSL Effect")]
    public class GlfxEffectProcessor : ContentProcessor<EffectContent, CompiledEffectContent>
    {
        public override CompiledEffectContent Process(EffectContent input, ContentProcessorContext context) =>
            new CompiledEffectContent(EffectGlfx.Compile(input.EffectCode, input.Identity.SourceFilename));
    }

    public static class EffectGlfx
    {
        public class Param { public string Name, Type; public int Registers => Type == "matrix" ? 4 : 1; }
        public class Shader
        {
            public string Name, Source; public bool IsVertex; public int FirstLine;
            public List<string> Samplers = new List<string>(), Uniforms = new List<string>();
            public List<(string Name, int Usage, int Index)> Attributes = new List<(string, int, int)>();
        }
        public class Sampler { public byte Address, Filter; }
        public class Technique { public string Name; public List<(string Name, int Vs, int Ps)> Passes = new List<(string, int, int)>(); }

        public class Effect
        {
            public List<Param> Params = new List<Param>();
            public List<Shader> Shaders = new List<Shader>();
            public Dictionary<string, Sampler> Samplers = new Dictionary<string, Sampler>();
            public List<Technique> Techniques = new List<Technique>();
        }

        static readonly string[] types = { "float", "float2", "float3", "float4", "matrix", "texture" };
        // VertexElementUsage in order.
        static readonly string[] usages = { "Position", "Color", "TextureCoordinate", "Normal", "Binormal", "Tangent", "BlendIndices", "BlendWeight" };
        static readonly Regex uniform = new Regex(@"^\s*uniform\s+(\w+)\s+(\w+)\s*(?:\[\s*(\d+)\s*\])?\s*;", RegexOptions.Multiline);
        static readonly Regex attribute = new Regex(@"^\s*attribute\s+\w+\s+(\w+)\s*;", RegexOptions.Multiline);

        /// <summary>Parses and checks a .glfx text and returns the MGFX bytes; throws InvalidContentException with the file line.</summary>
        public static byte[] Compile(string text, string file)
        {
            Effect effect = Parse(text, file);
            foreach (Shader s in effect.Shaders)
                GlslCompiler.Check(s.Source, s.IsVertex, file, s.FirstLine);
            return EffectMgfx.Write(effect);
        }

        static InvalidContentException Error(string file, int line, string message) =>
            new InvalidContentException(message, new ContentIdentity(file, "GlfxEffectProcessor", line + ",1"));

        static Effect Parse(string text, string file)
        {
            var effect = new Effect();
            var attributes = new Dictionary<string, (int, int)>();
            var passes = new List<(int Line, string Vs, string Ps)>();
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            Shader shader = null;
            for (int i = 0; i < lines.Length; i++) {
                string line = lines[i].Trim();
                int at = i + 1;
                if (!line.StartsWith("@")) {
                    if (shader != null) shader.Source += lines[i] + "\n";
                    else if (line.Length > 0 && !line.StartsWith("//")) throw Error(file, at, "GLSL outside a @vertex or @pixel block");
                    continue;
                }
                shader = null;
                string[] t = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                int expected = t[0] switch { "@param" => 3, "@sampler" => 4, "@attribute" => 4, "@pass" => 4, _ => 2 };
                if (t.Length != expected) throw Error(file, at, $"{t[0]} takes {expected - 1} words");
                switch (t[0]) {
                    case "@param":
                        if (!types.Contains(t[2])) throw Error(file, at, $"unknown parameter type '{t[2]}'");
                        effect.Params.Add(new Param { Name = t[1], Type = t[2] });
                        break;
                    case "@attribute":
                        int usage = Array.IndexOf(usages, t[2]);
                        if (usage < 0 || !int.TryParse(t[3], out int index)) throw Error(file, at, "@attribute NAME USAGE INDEX, USAGE one of " + string.Join(", ", usages));
                        attributes[t[1]] = (usage, index);
                        break;
                    case "@sampler":
                        int address = Array.IndexOf(new[] { "wrap", "clamp", "mirror" }, t[2]), filter = Array.IndexOf(new[] { "linear", "point" }, t[3]);
                        if (address < 0 || filter < 0) throw Error(file, at, "@sampler NAME wrap|clamp|mirror linear|point");
                        effect.Samplers[t[1]] = new Sampler { Address = (byte)address, Filter = (byte)filter };
                        break;
                    case "@technique":
                        effect.Techniques.Add(new Technique { Name = t[1] });
                        break;
                    case "@pass":
                        if (effect.Techniques.Count == 0) throw Error(file, at, "@pass before any @technique");
                        effect.Techniques[^1].Passes.Add((t[1], -1, -1));
                        passes.Add((at, t[2], t[3]));
                        break;
                    case "@vertex":
                    case "@pixel":
                        shader = new Shader { Name = t[1], IsVertex = t[0] == "@vertex", FirstLine = at, Source = "" };
                        effect.Shaders.Add(shader);
                        break;
                    default:
                        throw Error(file, at, $"unknown directive {t[0]}");
                }
            }

            foreach (Shader s in effect.Shaders) {
                foreach (Match m in uniform.Matches(s.Source)) {
                    int at = s.FirstLine + LineOf(s.Source, m.Index);
                    string type = m.Groups[1].Value, name = m.Groups[2].Value;
                    Param p = effect.Params.Find(x => x.Name == name);
                    if (name == "posFixup" && type == "vec4") continue;
                    if (p == null) throw Error(file, at, $"uniform '{name}' is no @param");
                    if (p.Type == "texture") {
                        if (type != "sampler2D" || s.IsVertex) throw Error(file, at, $"texture '{name}' must be a sampler2D in a pixel shader");
                        s.Samplers.Add(name);
                    }
                    else {
                        int count = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 1;
                        if (type != "vec4" || count != p.Registers) throw Error(file, at, $"'{name}' ({p.Type}) must be declared uniform vec4 {name}" + (p.Registers > 1 ? $"[{p.Registers}]" : ""));
                        s.Uniforms.Add(name);
                    }
                    if (Regex.Matches(s.Source, $@"\b{name}\b").Count < 2) throw Error(file, at, $"'{name}' is declared but not used");
                }
                foreach (Match m in attribute.Matches(s.Source)) {
                    string name = m.Groups[1].Value;
                    if (!attributes.TryGetValue(name, out var a)) throw Error(file, s.FirstLine + LineOf(s.Source, m.Index), $"attribute '{name}' has no @attribute line");
                    s.Attributes.Add((name, a.Item1, a.Item2));
                }
            }
            foreach (Param p in effect.Params)
                if (!effect.Shaders.Any(s => s.Samplers.Contains(p.Name) || s.Uniforms.Contains(p.Name)))
                    throw Error(file, 1, $"parameter '{p.Name}' is used by no shader");

            int k = 0;
            foreach (Technique t in effect.Techniques) {
                if (t.Passes.Count == 0) throw Error(file, 1, $"technique '{t.Name}' has no @pass");
                for (int i = 0; i < t.Passes.Count; i++, k++)
                    t.Passes[i] = (t.Passes[i].Name, ShaderIndex(effect, passes[k].Vs, true, file, passes[k].Line), ShaderIndex(effect, passes[k].Ps, false, file, passes[k].Line));
            }
            if (effect.Techniques.Count == 0) throw Error(file, 1, "no @technique");
            return effect;
        }

        static int ShaderIndex(Effect effect, string name, bool vertex, string file, int line)
        {
            if (name == "-") return -1;
            int i = effect.Shaders.FindIndex(s => s.Name == name && s.IsVertex == vertex);
            if (i < 0) throw Error(file, line, $"no {(vertex ? "@vertex" : "@pixel")} shader '{name}'");
            return i;
        }

        static int LineOf(string source, int index) => source.Take(index).Count(c => c == '\n') + 1;
    }
}
