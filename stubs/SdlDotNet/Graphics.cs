// A small replacement of SDL.NET over Tao.Sdl: surfaces, the window and fonts, with only the members Minima calls.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using SdlDotNet.Core;
using SdlDotNet.Graphics.Primitives;
using Tao.Sdl;

namespace SdlDotNet.Graphics
{
    /// <summary>
    /// An SDL surface: an image, rendered text or the screen. All but the screen are freed when
    /// disposed, or else when collected.
    /// </summary>
    public class Surface : IDisposable
    {
        internal readonly IntPtr Handle;

        private readonly long _bytes;

        public Surface(string file)
            : this(Native.Load(file, SdlImage.IMG_Load), false)
        {
        }

        internal Surface(IntPtr handle, bool isScreen)
        {
            Handle = handle;
            if (isScreen)
            {
                // SDL frees the screen itself on quit.
                GC.SuppressFinalize(this);
            }
            else
            {
                // Tells the collector of the pixels it cannot see, so surfaces left undisposed are
                // collected before they pile up.
                _bytes = (long)Width * Height * 4;
                GC.AddMemoryPressure(_bytes);
            }
        }

        ~Surface()
        {
            Free();
        }

        public void Dispose()
        {
            Free();
            GC.SuppressFinalize(this);
        }

        private void Free()
        {
            Sdl.SDL_FreeSurface(Handle);
            GC.RemoveMemoryPressure(_bytes);
        }

        // Tao's SDL_Surface is packed for 32-bit machines, so the fields are read at SDL's own
        // offsets: flags, then the format pointer, then the width and height.
        private IntPtr Format => Marshal.ReadIntPtr(Handle, IntPtr.Size);

        public int Width => Marshal.ReadInt32(Handle, 2 * IntPtr.Size);

        public int Height => Marshal.ReadInt32(Handle, 2 * IntPtr.Size + 4);

        public Rectangle Rectangle => new Rectangle(0, 0, Width, Height);

        public void Blit(Surface source, Point destination)
        {
            var sourceRectangle = new Sdl.SDL_Rect(0, 0, (short)source.Width, (short)source.Height);
            var destinationRectangle = new Sdl.SDL_Rect((short)destination.X, (short)destination.Y, 0, 0);
            Sdl.SDL_BlitSurface(source.Handle, ref sourceRectangle, Handle, ref destinationRectangle);
        }

        /// <summary>
        /// Draws the box in the colour, blended by its alpha; filled or as an outline.
        /// </summary>
        public void Draw(Box box, Color color, bool antiAlias, bool fill)
        {
            var x2 = (short)(box.Location.X + box.Size.Width - 1);
            var y2 = (short)(box.Location.Y + box.Size.Height - 1);
            var x1 = (short)box.Location.X;
            var y1 = (short)box.Location.Y;
            if (fill)
            {
                SdlGfx.boxRGBA(Handle, x1, y1, x2, y2, color.R, color.G, color.B, color.A);
            }
            else
            {
                SdlGfx.rectangleRGBA(Handle, x1, y1, x2, y2, color.R, color.G, color.B, color.A);
            }
        }

        /// <summary>
        /// Draws the circle in the colour, blended by its alpha; filled or as an outline.
        /// </summary>
        public void Draw(Circle circle, Color color, bool antiAlias, bool fill)
        {
            var x = (short)circle.Center.X;
            var y = (short)circle.Center.Y;
            if (fill)
            {
                SdlGfx.filledCircleRGBA(Handle, x, y, circle.Radius, color.R, color.G, color.B, color.A);
            }
            else
            {
                SdlGfx.circleRGBA(Handle, x, y, circle.Radius, color.R, color.G, color.B, color.A);
            }
        }

        public void Fill(Color color)
        {
            var all = new Sdl.SDL_Rect(0, 0, (short)Width, (short)Height);
            Sdl.SDL_FillRect(Handle, ref all, Sdl.SDL_MapRGB(Format, color.R, color.G, color.B));
        }

        /// <summary>
        /// Shows what was drawn on the screen.
        /// </summary>
        public void Update()
        {
            Sdl.SDL_Flip(Handle);
        }
    }

    /// <summary>
    /// The window.
    /// </summary>
    public static class Video
    {
        public static string WindowCaption
        {
            set => Sdl.SDL_WM_SetCaption(value, value);
        }

        /// <summary>
        /// Opens the window and returns its surface to draw on.
        /// </summary>
        public static Surface SetVideoMode(int width, int height, bool resizable, bool openGL, bool fullScreen, bool hardwareSurface)
        {
            Sdl.SDL_InitSubSystem(Sdl.SDL_INIT_VIDEO);
            var flags = (resizable ? Sdl.SDL_RESIZABLE : 0) |
                        (openGL ? Sdl.SDL_OPENGL : 0) |
                        (fullScreen ? Sdl.SDL_FULLSCREEN : 0) |
                        (hardwareSurface ? Sdl.SDL_HWSURFACE | Sdl.SDL_DOUBLEBUF : Sdl.SDL_SWSURFACE);
            return new Surface(Native.Check(Sdl.SDL_SetVideoMode(width, height, 0, flags), "video mode"), true);
        }
    }

    /// <summary>
    /// A TrueType font at one size.
    /// </summary>
    public class Font
    {
        private readonly IntPtr _font;

        public Font(string file, int pointSize)
        {
            if (SdlTtf.TTF_WasInit() == 0)
            {
                SdlTtf.TTF_Init();
            }
            _font = Native.Load(file, name => SdlTtf.TTF_OpenFont(name, pointSize));
        }

        /// <summary>
        /// Renders the text anti-aliased on a transparent surface.
        /// </summary>
        public Surface Render(string text, Color color)
        {
            var handle = SdlTtf.TTF_RenderUTF8_Blended(_font, text, new Sdl.SDL_Color(color.R, color.G, color.B));
            return new Surface(Native.Check(handle, text), false);
        }
    }
}

namespace SdlDotNet.Graphics.Primitives
{
    /// <summary>
    /// A rectangle to draw.
    /// </summary>
    public struct Box
    {
        public Box(Point location, Size size)
        {
            Location = location;
            Size = size;
        }

        public Point Location { get; }

        public Size Size { get; }
    }

    /// <summary>
    /// A circle to draw.
    /// </summary>
    public struct Circle
    {
        public Circle(Point center, short radius)
        {
            Center = center;
            Radius = radius;
        }

        public Point Center { get; }

        public short Radius { get; }
    }
}
