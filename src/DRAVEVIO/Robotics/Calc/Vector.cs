/*
 * A mutable three-component double vector with static arithmetic that returns new values and
 * instance methods that change the vector in place, plus implicit conversions to and from Pos.
 * Because Vector is a struct, the in-place methods only affect the variable they are called on, so
 * calling them on a copy, such as a value returned from a property, leaves the original untouched.
 * Equality, ==, != and Equals all go through Compare.
 */
namespace DRAVEVIO.Robotics.Calc
{
    using DRAVEVIO.Robotics.Controllers.RapidDomain;
    using System;
    using System.Globalization;

    public struct Vector
    {
        /// <summary>
        /// Public mutable fields, so a default Vector is (0, 0, 0) and the static helpers can fill
        /// a local field by field without calling a constructor.
        /// </summary>
        public double X;
        public double Y;
        public double Z;
        /// <summary>
        /// Builds a fresh zero vector on each access; it equals default(Vector).
        /// </summary>
        public static Vector Empty
        {
            get
            {
                return new Vector(0.0, 0.0, 0.0);
            }
        }
        public Vector(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }
        public Vector(Pos trans)
        {
            this.X = trans.X;
            this.Y = trans.Y;
            this.Z = trans.Z;
        }
        public static implicit operator Vector(Pos value)
        {
            Vector vector = new Vector();
            vector.X = value.X;
            vector.Y = value.Y;
            vector.Z = value.Z;
            return vector;
        }
        /// <summary>
        /// Narrows each component to float, so precision beyond float is lost on the way to Pos and
        /// a round trip through Pos can change the value.
        /// </summary>
        public static implicit operator Pos(Vector value)
        {
            Pos pos = new Pos();
            pos.X = (float)value.X;
            pos.Y = (float)value.Y;
            pos.Z = (float)value.Z;
            return pos;
        }
        public static Vector operator +(Vector left, Vector right)
        {
            return Vector.Add(left, right);
        }
        public static Vector operator -(Vector left, Vector right)
        {
            return Vector.Substract(left, right);
        }
        public static bool operator ==(Vector left, Vector right)
        {
            return Vector.Compare(left, right);
        }
        public static bool operator !=(Vector left, Vector right)
        {
            return !Vector.Compare(left, right);
        }
        public static Vector Add(Vector left, Vector right)
        {
            Vector result;
            result.X = left.X + right.X;
            result.Y = left.Y + right.Y;
            result.Z = left.Z + right.Z;
            return result;
        }
        public static Vector Substract(Vector left, Vector right)
        {
            Vector result;
            result.X = left.X - right.X;
            result.Y = left.Y - right.Y;
            result.Z = left.Z - right.Z;
            return result;
        }
        public static Vector Invert(Vector vector)
        {
            Vector result;
            result.X = -vector.X;
            result.Y = -vector.Y;
            result.Z = -vector.Z;
            return result;
        }
        public static Vector Scale(Vector vector, double scale)
        {
            Vector result;
            result.X = scale * vector.X;
            result.Y = scale * vector.Y;
            result.Z = scale * vector.Z;
            return result;
        }
        /// <summary>
        /// For example (1, 0, 0) x (0, 1, 0) gives X = 0*0 - 0*1 = 0, Y = 0*0 - 1*0 = 0, Z = 1*1 -
        /// 0*0 = 1, so (0, 0, 1); swapping the arguments negates the result.
        /// </summary>
        public static Vector CrossProduct(Vector left, Vector right)
        {
            Vector result;
            result.X = left.Y * right.Z - left.Z * right.Y;
            result.Y = left.Z * right.X - left.X * right.Z;
            result.Z = left.X * right.Y - left.Y * right.X;
            return result;
        }
        /// <summary>
        /// Zero for perpendicular vectors; (1, 2, 3) and (4, 5, 6) give 4 + 10 + 18 = 32.
        /// </summary>
        public static double DotProduct(Vector left, Vector right)
        {
            return left.X * right.X + left.Y * right.Y + left.Z * right.Z;
        }
        /// <summary>
        /// double.Epsilon is the smallest positive double, so each component must match exactly or
        /// differ by that one tiny step; (1, 2, 3) and (1, 2, 3.0000001) compare unequal.
        /// </summary>
        public static bool Compare(Vector left, Vector right)
        {
            return (Math.Abs(left.X - right.X) <= double.Epsilon) && ((Math.Abs(left.Y - right.Y) <= double.Epsilon) && (Math.Abs(left.Z - right.Z) <= double.Epsilon));
        }
        public override bool Equals(object obj)
        {
            return obj is Vector && Vector.Compare(this, (Vector)obj);
        }
        public override int GetHashCode()
        {
            return this.X.GetHashCode() ^ this.Y.GetHashCode() ^ this.Z.GetHashCode();
        }
        /// <summary>
        /// Fixed two decimals and invariant culture, so (1, 2.5, -3) prints as "[1.00, 2.50,
        /// -3.00]" whatever the thread culture is.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0:F2}, {1:F2}, {2:F2}]", new object[]
            {
                this.X,
                this.Y,
                this.Z
            });
        }
        /// <summary>
        /// Euclidean length; (3, 4, 0) gives sqrt(9 + 16 + 0) = 5.
        /// </summary>
        public double Length
        {
            get
            {
                return Math.Sqrt(this.X * this.X + this.Y * this.Y + this.Z * this.Z);
            }
        }
        public void Add(Vector value)
        {
            this.X += value.X;
            this.Y += value.Y;
            this.Z += value.Z;
        }
        public void Add(double x, double y, double z)
        {
            this.X += x;
            this.Y += y;
            this.Z += z;
        }
        public void Substract(Vector value)
        {
            this.X -= value.X;
            this.Y -= value.Y;
            this.Z -= value.Z;
        }
        public void Invert()
        {
            this.X = -this.X;
            this.Y = -this.Y;
            this.Z = -this.Z;
        }
        /// <summary>
        /// Multiplies every component in place; a scale of -1 has the same effect as Invert.
        /// </summary>
        public void Scale(double scale)
        {
            this.X = scale * this.X;
            this.Y = scale * this.Y;
            this.Z = scale * this.Z;
        }
    }
}
