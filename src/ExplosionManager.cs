/*
 * Holds the live explosions, ticks each one and discards those whose timer has run out. It draws
 * the rest in insertion order, so newer ones paint on top.
 */
using System.Collections.Generic;
using SdlDotNet.Graphics;

namespace Minima
{
    class ExplosionManager : GameObject
    {
        public readonly List<Explosion> Explosions = new List<Explosion>();

        public override void Update()
        {
            // Removal waits until after the loop, because a List cannot change while foreach
            // enumerates it.
            var explosionsToRemove = new List<Explosion>(); 
            foreach (var explosion in Explosions)
            {
                explosion.Update();
                if (explosion.Timer <= 0)
                {
                    explosionsToRemove.Add(explosion);
                }
            }
            foreach (var explosionToRemove in explosionsToRemove)
            {
                Explosions.Remove(explosionToRemove);
            }
        }

        public override void Draw(Surface video)
        {
            foreach (var explosion in Explosions)
            {
                explosion.Draw(video);
            }
        }
    }
}
