/*
 * Draws one background skyscraper: a box of random height and shade, standing on the bottom of the
 * 600-pixel screen, with a grid of windows. Update slides it left by 2 each tick. Once it is fully
 * off the left edge, it jumps back to the right and picks a new height and colour.
 */
using System;
using System.Drawing;
using SdlDotNet.Graphics;
using SdlDotNet.Graphics.Primitives;

namespace Minima
{
    class Building : GameObjectWithPosition
    {
        /// <summary>
        /// Program places buildings 160 apart, so this width leaves a 5-pixel gap between
        /// neighbours.
        /// </summary>
        private const int Width = 155;

        private readonly Color[] _availableColors =
        {
            Color.FromArgb(72, 65, 91),
            Color.FromArgb(100, 90, 127),
            Color.FromArgb(130, 117, 165)
        };

        private int _height;

        private Color _color;

        public Building()
        {
            SetRandomProperties();
        }

        private void SetRandomProperties()
        {
            // Next's upper bound is exclusive, so the height is 200 to 499 pixels.
            _height = Program.RandomNumber.Next(200, 500);
            _color = _availableColors[Program.RandomNumber.Next(3)];
        }

        public override void Draw(Surface video)
        {
            var x = (int)X;
            var top = 600 - _height;
            video.Draw(new Box(new Point(x, top), new Size(Width, _height)), _color, false, true);
            // Seeding with the height gives the same window pattern every frame, so windows do not
            // flicker; the pattern changes only when the height is re-rolled.
            var random = new Random(_height);
            for (var y = 1; y < _height / 20; y = y + 2)
            {
                for (var rX = 1; rX < 13; rX += 2)
                {
                    var rectangle = new Rectangle(new Point(0, 0), new Size(10, 20));
                    rectangle.Inflate(-2, -2);
                    rectangle.Offset(x + rX * 10, top + y * 20);
                    // Of the ten values, 0 gives a lit yellow window, 1 to 4 a black one and 5 to
                    // 9 dark grey.
                    switch (random.Next(0, 10))
                    {
                        case 0:
                            video.Draw(new Box(new Point(rectangle.X, rectangle.Y), new Size(rectangle.Width, rectangle.Height)), Color.Yellow, false, true);
                            break;
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                            video.Draw(new Box(new Point(rectangle.X, rectangle.Y), new Size(rectangle.Width, rectangle.Height)), Color.Black, false, true);
                            break;
                        default:
                            video.Draw(new Box(new Point(rectangle.X, rectangle.Y), new Size(rectangle.Width, rectangle.Height)), Color.FromArgb(25, 25, 25), false, true);
                            break;
                    }
                }
            }
        }

        public override void Update()
        {
            X -= 2;
            if (X < -160)
            {
                X = 799;
                SetRandomProperties();
            }
        }
    }
}
