// Stands in for MonoGame's effect compiler (mgfxc), which can't run here: compiles each GLSL shader
// of a .glfx effect with glslangValidator (Debian package glslang-tools) at build time, so a shader
// that doesn't compile fails the content build with its line instead of failing on the first draw.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework.Content.Pipeline;

namespace Pipeline
{
    public static class GlslCompiler
    {
        /// <summary>Throws InvalidContentException at file line firstLine + n for an error on GLSL line n.</summary>
        public static void Check(string source, bool vertex, string file, int firstLine)
        {
            // -d: a shader without #version is desktop GLSL 1.10, as OpenGL takes it.
            var start = new ProcessStartInfo("glslangValidator", $"-d --stdin -S {(vertex ? "vert" : "frag")}") {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            Process p;
            try { p = Process.Start(start); }
            catch (Win32Exception) {
                throw new InvalidContentException("glslangValidator not found: install glslang-tools (apt-get install glslang-tools)", new ContentIdentity(file));
            }
            p.StandardInput.Write(source);
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode == 0) return;

            Match m = Regex.Match(output, @"ERROR: \d+:(\d+): (.*)");
            int line = m.Success ? firstLine + int.Parse(m.Groups[1].Value) : firstLine;
            string message = m.Success ? m.Groups[2].Value.Trim() : output.Trim();
            throw new InvalidContentException($"GLSL error at line {line}: {message}", new ContentIdentity(file, "glslangValidator", line + ",1"));
        }
    }
}
