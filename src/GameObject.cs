/*
 * Base for everything the main loop updates and draws each tick.
 */
using SdlDotNet.Graphics;

namespace Minima
{
    abstract class GameObject
    {
        public abstract void Draw(Surface video);

        public virtual void Update()
        {
        }
    }
}
