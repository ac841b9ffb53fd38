// A small replacement of SDL.NET over Tao.Sdl: keyboard input, with only the members Minima calls.
using System;

namespace SdlDotNet.Input
{
    /// <summary>
    /// Keys the game reads; the values are SDL's key codes, so an SDL key maps by a cast.
    /// </summary>
    public enum Key
    {
        Escape = 27,
        Space = 32,
        A = 97,
        D = 100,
        M = 109,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    /// <summary>
    /// A key pressed (Down) or released.
    /// </summary>
    public class KeyboardEventArgs : EventArgs
    {
        public KeyboardEventArgs(Key key, bool down)
        {
            Key = key;
            Down = down;
        }

        public Key Key { get; }

        public bool Down { get; }
    }
}
