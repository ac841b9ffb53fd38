/*
 * A burst of ten circles scattered up to 15 pixels around a point. Each circle grows and fades
 * over the explosion's 100-tick life while drifting left.
 */
using System.Collections.Generic;
using System.Drawing;
using SdlDotNet.Graphics.Primitives;

namespace Minima
{
    class Explosion : GameObjectWithPosition
    {
        /// <summary>
        /// Counts down once per Update; ExplosionManager discards the explosion when it reaches
        /// zero.
        /// </summary>
        public int Timer = 100;

        private readonly List<ExplosionPart> _parts = new List<ExplosionPart>();

        public Explosion(double x, double y)
        {
            X = x;
            Y = y;
            for (var n = 0; n < 10; n++)
            {
                var xDelta = Program.RandomNumber.Next(30) - 15;
                var yDelta = Program.RandomNumber.Next(30) - 15;
                var growthFactor = Program.RandomNumber.NextDouble() * 0.75 + 0.25;
                _parts.Add(new ExplosionPart(X + xDelta, Y + yDelta, growthFactor));
            }
        }

        public override void Draw(SdlDotNet.Graphics.Surface video)
        {
            foreach (var part in _parts)
            {
                // The radius grows from 10 times the part's factor at Timer 100 to 109 times at
                // Timer 1, while alpha falls from 200 to 2.
                video.Draw(
                    new Circle(
                        new Point((int) part.X, (int) part.Y), 
                        (short)((100 - Timer + 10) * part.GrowthFactor)),
                    Color.FromArgb(Timer * 2, 80, 255, 0),
                    false,
                    true);
                part.X -= part.GrowthFactor * 4;
            }
        }

        public override void Update()
        {
            Timer--;
        }
    }
}
