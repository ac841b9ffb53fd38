/*
 * The player's ship. During play it turns held arrow or WASD keys into capped, damped velocity and
 * keeps the sprite inside the 800 by 600 screen. While dying it is hidden and counts down before
 * sending the game back to the start menu. Initialize restores position, speed and the countdown,
 * and is called when play begins.
 */
using System;
using System.Drawing;
using SdlDotNet.Graphics;
using SdlDotNet.Input;

namespace Minima
{
    class Ship : GameObjectWithPosition
    {
        private static readonly Surface Surface = new Surface("images\\ship.png");

        private const double MaxSpeed = 2;

        private const double Acceleration = 0.1;

        private const double Damping = 0.02;

        /// <summary>
        /// Ticks spent in Dying: about four seconds at the 120 fps target.
        /// </summary>
        private const int DieTime = 500;

        private double _speedX;
        private double _speedY;

        private int _dieCounter = DieTime;

        public Ship()
        {
            Initialize();
        }

        public void Initialize()
        {
            X = 25;
            Y = 200;
            _speedX = 0;
            _speedY = 0;
            _dieCounter = DieTime;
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
            switch (Program.State)
            {
                case GameState.Play:
                    // If opposite keys are held together, both apply and cancel out.
                    if (Program.KeyStates.ContainsKey(Key.UpArrow) && Program.KeyStates[Key.UpArrow] || 
                        Program.KeyStates.ContainsKey(Key.W) && Program.KeyStates[Key.W])
                    {
                        _speedY = Math.Max(-MaxSpeed, _speedY - Acceleration);
                    }
                    if (Program.KeyStates.ContainsKey(Key.DownArrow) && Program.KeyStates[Key.DownArrow] ||
                        Program.KeyStates.ContainsKey(Key.S) && Program.KeyStates[Key.S])
                    {
                        _speedY = Math.Min(MaxSpeed, _speedY + Acceleration);
                    }
                    if (Program.KeyStates.ContainsKey(Key.LeftArrow) && Program.KeyStates[Key.LeftArrow] ||
                        Program.KeyStates.ContainsKey(Key.A) && Program.KeyStates[Key.A])
                    {
                        _speedX = Math.Max(-MaxSpeed, _speedX - Acceleration);
                    }
                    if (Program.KeyStates.ContainsKey(Key.RightArrow) && Program.KeyStates[Key.RightArrow] ||
                        Program.KeyStates.ContainsKey(Key.D) && Program.KeyStates[Key.D])
                    {
                        _speedX = Math.Min(MaxSpeed, _speedX + Acceleration);
                    }

                    // Damping runs every tick after input, so a held key gains a net 0.08 per
                    // tick: from rest, right gives 0.1 minus 0.02. At the cap the speed settles at
                    // 1.98. Once released it loses 0.02 per tick, taking about 99 ticks to stop.
                    if (Math.Abs(_speedX) > .001)
                    {
                        _speedX -= Damping * (_speedX > 0 ? 1 : -1);
                    }

                    if (Math.Abs(_speedY) > .001)
                    {
                        _speedY -= Damping * (_speedY > 0 ? 1 : -1);
                    }
                    // The clamp uses the image size so the whole sprite stays on screen; hitting
                    // an edge leaves the speed unchanged.
                    X = Math.Max(0, Math.Min(800 - Surface.Width, X + _speedX));
                    Y = Math.Max(0, Math.Min(600 - Surface.Height, Y + _speedY));
                    break;

                case GameState.Dying:
                    _dieCounter--;
                    if (_dieCounter <= 0)
                    {
                        Program.ChangeState(GameState.Start);
                    }
                    break;
            }
        }

        public override void Draw(Surface video)
        {
            // Not drawn outside play, so the ship disappears during the dying pause and on the
            // menu.
            if (Program.State == GameState.Play)
            {
                video.Blit(Surface, new Point((int)X, (int)Y));
            }
        }
    }
}
