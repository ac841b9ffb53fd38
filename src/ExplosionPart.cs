/*
 * Position and size multiplier of one explosion circle; Explosion.Draw changes X to drift it left.
 */
namespace Minima
{
    class ExplosionPart
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double GrowthFactor { get; private set; }

        public ExplosionPart(double x, double y, double growthFactor)
        {
            X = x;
            Y = y;
            GrowthFactor = growthFactor;
        }
    }
}
