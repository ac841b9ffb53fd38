// A small replacement of SDL.NET over Tao.Sdl: the event loop, with only the members Minima calls.
using System;
using System.IO;
using Tao.Sdl;

namespace SdlDotNet.Core
{
    /// <summary>
    /// Raised once a frame by Events.Run.
    /// </summary>
    public class TickEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Raised when the window is closed.
    /// </summary>
    public class QuitEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Turns SDL's events into .NET events and drives the frame clock.
    /// </summary>
    public static class Events
    {
        private static bool _isQuitting;

        public static event EventHandler<TickEventArgs> Tick;

        public static event EventHandler<Input.KeyboardEventArgs> KeyboardDown;

        public static event EventHandler<Input.KeyboardEventArgs> KeyboardUp;

        public static event EventHandler<QuitEventArgs> Quit;

        public static int TargetFps { get; set; } = 60;

        /// <summary>
        /// Blocks, raising Tick TargetFps times a second, until QuitApplication; then shuts SDL down.
        /// </summary>
        public static void Run()
        {
            double nextTick = Sdl.SDL_GetTicks();
            while (!_isQuitting)
            {
                while (Sdl.SDL_PollEvent(out var sdlEvent) != 0)
                {
                    switch (sdlEvent.type)
                    {
                        case Sdl.SDL_KEYDOWN:
                            KeyboardDown?.Invoke(null, new Input.KeyboardEventArgs((Input.Key)sdlEvent.key.keysym.sym, true));
                            break;
                        case Sdl.SDL_KEYUP:
                            KeyboardUp?.Invoke(null, new Input.KeyboardEventArgs((Input.Key)sdlEvent.key.keysym.sym, false));
                            break;
                        case Sdl.SDL_QUIT:
                            Quit?.Invoke(null, new QuitEventArgs());
                            break;
                    }
                }
                var now = Sdl.SDL_GetTicks();
                if (now < nextTick)
                {
                    Sdl.SDL_Delay(1);
                }
                else if (!_isQuitting)
                {
                    // A late frame moves the schedule on rather than raising a burst of ticks to catch up.
                    nextTick = Math.Max(nextTick + 1000.0 / TargetFps, now);
                    Tick?.Invoke(null, new TickEventArgs());
                }
            }
            Sdl.SDL_Quit();
        }

        public static void QuitApplication()
        {
            _isQuitting = true;
        }
    }

    /// <summary>
    /// Opens SDL resources by file name, with the game's Windows-style paths made to work here.
    /// </summary>
    internal static class Native
    {
        internal static IntPtr Load(string file, Func<string, IntPtr> open)
        {
            return Check(open(file.Replace('\\', Path.DirectorySeparatorChar)), file);
        }

        internal static IntPtr Check(IntPtr handle, string what)
        {
            if (handle == IntPtr.Zero)
            {
                throw new IOException($"{what}: {Sdl.SDL_GetError()}");
            }
            return handle;
        }
    }
}
