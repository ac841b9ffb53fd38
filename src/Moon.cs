/*
 * A still backdrop image fixed at (650, 100). It keeps the empty default Update, so it never
 * moves.
 */
using System.Drawing;
using SdlDotNet.Graphics;

namespace Minima
{
    class Moon : GameObjectWithPosition
    {
        private static readonly Surface Surface = new Surface("images\\moon.png");

        public Moon()
        {
            X = 650;
            Y = 100;
        }

        public override void Draw(Surface video)
        {
            video.Blit(Surface, new Point((int)X, (int)Y));
        }
    }
}
