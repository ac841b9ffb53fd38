/*
 * Adds a fractional position; subclasses truncate it to pixels when drawing.
 */
namespace Minima
{
    abstract class GameObjectWithPosition : GameObject
    {
        internal double X { get; set; }
        internal double Y { get; set; }
    }
}
