// Stand-in for Microsoft.Xna.Framework.GamerServices (the Xbox LIVE Guide, sign-in and marketplace),
// which MonoGame lacks. Sign-in and billing services are not rebuilt: nobody is signed in, the game is
// unpaid (trial), and the Guide's boxes are written to the console and answered at once.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

[assembly: InternalsVisibleTo("ScaryHouse.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon { None, Error, Warning, Alert }

    public static class Guide
    {
        // Unpaid. Only a test's own call may set it; nothing in the program does.
        public static bool IsTrialMode { get; internal set; } = true;

        public static bool IsVisible => false;

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine("[Guide] " + title + ": " + text + " [" + string.Join(" | ", buttons) + "]");
            var result = new CompletedResult(state, (int?)focusButton);
            callback?.Invoke(result);
            return result;
        }

        public static int? EndShowMessageBox(IAsyncResult result) => (int?)((CompletedResult)result).Value;

        public static void ShowMarketplace(PlayerIndex player) =>
            Console.WriteLine("[Guide] marketplace asked for by " + player);

        public static void ShowComposeMessage(PlayerIndex player, string text, IEnumerable<Gamer> recipients) =>
            Console.WriteLine("[Guide] message from " + player + ": " + text);
    }

    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public sealed class SignedInGamer : Gamer
    {
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public sealed class SignedInGamerCollection
    {
        // Nobody is signed in.
        public SignedInGamer this[PlayerIndex player] => null;
    }

    public sealed class GamerPrivileges
    {
        public bool AllowPurchaseContent => false;
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    // An asynchronous call that has already completed with its value.
    sealed class CompletedResult : IAsyncResult
    {
        public readonly object Value;
        public CompletedResult(object state, object value) { AsyncState = state; Value = value; }
        public object AsyncState { get; }
        public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);
        public bool CompletedSynchronously => true;
        public bool IsCompleted => true;
    }
}
