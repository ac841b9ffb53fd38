/*
 * Shows remaining health as a row of hearts 30 pixels apart, starting at (30, 30); zero or
 * negative health draws none.
 */
using System.Drawing;
using SdlDotNet.Graphics;

namespace Minima
{
    class HealthMeter : GameObject
    {
        private static readonly Surface Surface = new Surface("images\\heart.png");

        public int Health { get; set; }

        public HealthMeter()
        {
            Health = 5;
        }

        public override void Draw(Surface video)
        {
            for (var n = 0; n < Health; n++)
            {
                video.Blit(Surface, new Point(n * 30 + 30, 30));
            }
        }
    }
}
