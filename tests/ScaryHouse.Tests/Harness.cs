using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ScaryHouse.Tests
{
    // A MonoGame process runs one game only (a second one in the same process crashes), and the game
    // keeps its state in statics: so a test that runs a game runs its body in a child process of its
    // own, `dotnet ScaryHouse.Tests.dll <class> <method>`, which calls the same test method again.
    public static class Child
    {
        const string Marker = "SCARYHOUSE_TEST_CHILD";
        public static bool InChild => Environment.GetEnvironmentVariable(Marker) != null;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Run(Action body)
        {
            if (InChild) { body(); return; }
            MethodBase test = new StackFrame(1).GetMethod();
            var info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet") {
                RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = AppContext.BaseDirectory };
            info.ArgumentList.Add(typeof(Child).Assembly.Location);
            info.ArgumentList.Add(test.DeclaringType.FullName);
            info.ArgumentList.Add(test.Name);
            info.Environment[Marker] = "1";
            using (Process p = Process.Start(info)) {
                var err = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new Exception("the test's game process failed (" + p.ExitCode + "):\n" + output + err.Result);
            }
        }

        // The child's entry point: runs one test method.
        public static int Main(string[] args)
        {
            Type type = typeof(Child).Assembly.GetType(args[0]);
            try { type.GetMethod(args[1]).Invoke(Activator.CreateInstance(type), null); return 0; }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); return 1; }
        }
    }

    // A MonoGame game run headless (SDL_VIDEODRIVER=offscreen) for a test; `frame` runs on every
    // Update, inside Game.Run, until it returns false. Only inside Child.Run:
    //   [Fact] public void Something() => Child.Run(() => { HeadlessGame.Run(...); Assert...; });
    public sealed class HeadlessGame : Game
    {
        public readonly GraphicsDeviceManager Graphics;
        readonly Func<HeadlessGame, GameTime, bool> frame;
        Exception error;

        HeadlessGame(Func<HeadlessGame, GameTime, bool> frame)
        {
            Graphics = new GraphicsDeviceManager(this) { PreferredBackBufferWidth = 1280, PreferredBackBufferHeight = 720 };
            Content.RootDirectory = Path.Combine(AppContext.BaseDirectory, "Content");
            this.frame = frame;
        }

        protected override void Update(GameTime gameTime)
        {
            bool more = false;
            try { more = frame(this, gameTime); }
            catch (Exception e) { error = e; }
            if (!more) Exit();
            base.Update(gameTime);
        }

        public static void Run(Func<HeadlessGame, GameTime, bool> frame)
        {
            if (!Child.InChild) throw new InvalidOperationException("Wrap the whole test body in Child.Run(() => { ... }).");
            using (var game = new HeadlessGame(frame)) {
                game.Run();
                if (game.error != null) ExceptionDispatchInfo.Capture(game.error).Throw();
            }
        }

        public static void Run(Action<HeadlessGame> once) => Run((g, t) => { once(g); return false; });
    }

    // SDL's virtual game controller: GamePad.GetState(PlayerIndex.One) reports it like a
    // real pad. Attach it from inside the game loop, once the game has initialized.
    public static class VirtualPad
    {
        const string SDL = "SDL2";
        [DllImport(SDL)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(SDL)] static extern IntPtr SDL_JoystickOpen(int index);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        static IntPtr joystick;

        static VirtualPad()
        {
            NativeLibrary.SetDllImportResolver(typeof(VirtualPad).Assembly, (name, assembly, path) => {
                if (name != SDL) return IntPtr.Zero;
                string rid = RuntimeInformation.ProcessArchitecture == Architecture.Arm64 ? "linux-arm64" : "linux-x64";
                string file = Path.Combine(AppContext.BaseDirectory, "runtimes", rid, "native", "libSDL2-2.0.so.0");
                return NativeLibrary.Load(File.Exists(file) ? file : "libSDL2-2.0.so.0");
            });
        }

        public static void Attach()
        {
            if (joystick != IntPtr.Zero) return;
            joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
        }

        // SDL's button numbers: A 0, B 1, X 2, Y 3, Back 4, Guide 5, Start 6, LeftStick 7, RightStick 8,
        // LeftShoulder 9, RightShoulder 10, DPadUp 11, DPadDown 12, DPadLeft 13, DPadRight 14.
        static readonly Buttons[] order = {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight };

        public static void Press(Buttons button, bool down)
        {
            if (button == Buttons.LeftTrigger || button == Buttons.RightTrigger) {
                Axis(button == Buttons.LeftTrigger ? 4 : 5, down ? short.MaxValue : (short)0);
                return;
            }
            SDL_JoystickSetVirtualButton(joystick, Array.IndexOf(order, button), (byte)(down ? 1 : 0));
        }

        // Axes: LeftX 0, LeftY 1 (down is positive), RightX 2, RightY 3, LeftTrigger 4, RightTrigger 5.
        public static void Axis(int axis, short value) => SDL_JoystickSetVirtualAxis(joystick, axis, value);

        public static void ReleaseAll()
        {
            foreach (Buttons b in order) Press(b, false);
            for (int a = 0; a < 6; a++) Axis(a, 0);
        }
    }
}
