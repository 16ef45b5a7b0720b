using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace MyFirstLibrary
{
    /// <summary>
    /// All game-pad input goes through here. Each slot is played by the pad in
    /// returnControllingPlayer[slot]; old and current hold that pad's last two states.
    /// </summary>
    public class ControllingPlayers
    {
        public GamePadState[] current = new GamePadState[1];
        public GamePadState[] old = new GamePadState[1];
        public PlayerIndex[] returnControllingPlayer = new PlayerIndex[1];

        // Every pad is read, so a pad that controls no slot yet can still be seen (the splash screen).
        GamePadState[] padsNow = new GamePadState[4], padsBefore = new GamePadState[4];

        /// <summary>
        /// Called once at the start of every frame.
        /// </summary>
        public void update()
        {
            for (int c = 0; c < padsNow.Length; c++)
            {
                padsBefore[c] = padsNow[c];
                padsNow[c] = GamePad.GetState((PlayerIndex)c);
            }

            for (int c = 0; c < current.Length; c++)
            {
                old[c] = padsBefore[(int)returnControllingPlayer[c]];
                current[c] = padsNow[(int)returnControllingPlayer[c]];
            }
        }

        /// <summary>
        /// True only on the frame the button goes down.
        /// </summary>
        public bool buttonPressed(int player, Buttons button)
        {
            return current[player].IsButtonDown(button) && old[player].IsButtonUp(button);
        }

        public bool buttonHeld(int player, Buttons button)
        {
            return current[player].IsButtonDown(button);
        }

        internal bool anyPadPressed(Buttons button, out PlayerIndex pad)
        {
            for (int c = 0; c < padsNow.Length; c++)
            {
                if (padsNow[c].IsButtonDown(button) && padsBefore[c].IsButtonUp(button))
                {
                    pad = (PlayerIndex)c;
                    return true;
                }
            }
            pad = PlayerIndex.One;
            return false;
        }
    }
}
