/*
 * Holds a double-precision 2D point that converts implicitly to and from System.Drawing.Point.
 */
using System.Drawing;

namespace  DRAVEVIO.Robotics.Calc
{
    public struct PointD
    {
        public double X;
        public double Y;

        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }

        public static implicit operator PointD(Point value)
        {
            return new PointD(value.X, value.Y);
        }

        public static implicit operator Point(PointD value)
        {
            // The casts truncate toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
            return new Point((int)value.X, (int)value.Y);
        }

        public static PointD Empty
        {
            get
            {
                return new PointD(0, 0);
            }
        }
    }
}
