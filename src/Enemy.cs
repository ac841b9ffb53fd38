/*
 * An enemy ship that appears at the right edge at a random height and moves left at its own fixed
 * speed. Its hit box is its image inset by 5 pixels on each side.
 */
using System.Drawing;
using SdlDotNet.Graphics;

namespace Minima
{
    class Enemy : GameObjectWithPosition
    {
        private static readonly Surface Surface = new Surface("images\\enemy.png");

        public double Speed { get; private set; }

        public Enemy(double speed)
        {
            X = 800;
            Y = Program.RandomNumber.Next(600);
            // The base speed is scaled randomly by 0.75 to 1.25.
            Speed = (Program.RandomNumber.NextDouble() * .5 + .75) * speed;
        }

        public Rectangle GetCollisionRectangle()
        {
            var rectangle = Surface.Rectangle;
            rectangle.Inflate(-5, -5);
            rectangle.Offset((int)X, (int)Y);
            return rectangle;
        }

        public override void Update()
        {
            X -= Speed;
        }

        public override void Draw(Surface video)
        {
            video.Blit(Surface, new Point((int) X, (int) Y));
        }
    }
}
