using System;
using System.Globalization;
using DRAVEVIO.Robotics.Calc;
using DRAVEVIO.Robotics.Helper;

namespace DRAVEVIO.Robotics.Calc
{
  /**
   * <summary>Describes a quaternion.</summary>
   */
  public struct Quaternion
  {
    /// <summary>
    /// Q1 is the scalar part; Q2 to Q4 are the vector part, as in the controller orient layout.
    /// </summary>
    public double Q1;
    public double Q2;
    public double Q3;
    public double Q4;

    /**
     * <summary>Returns unity.</summary>
     */
    public static Quaternion Unity { get { return new Quaternion(1.0f, 0, 0, 0); } }

    /**
     * <summary>Returns empty.</summary>
     */
    public static Quaternion Empty { get { return new Quaternion(0, 0, 0, 0); } }

    /**
     * <summary>Constructor.</summary>
     * <param name="q1">Orientation part 1.</param>
     * <param name="q2">Orientation part 2.</param>
     * <param name="q3">Orientation part 3.</param>
     * <param name="q4">Orientation part 4.</param>
     */
    public Quaternion(double q1, double q2, double q3, double q4) { Q1 = q1; Q2 = q2; Q3 = q3; Q4 = q4; }

    /**
     * <summary>Constructor.</summary>
     * <param name="orient">Orientation in controller quaternion format.</param>
     */
    public Quaternion(Controllers.RapidDomain.Orient orient) { Q1 = orient.Q1; Q2 = orient.Q2; Q3 = orient.Q3; Q4 = orient.Q4; }

    /**
     * <summary>Creates a quaternion from Euler angles.</summary>
     * <param name="rx">Euler angle in degrees.</param>
     * <param name="ry">Euler angle in degrees.</param>
     * <param name="rz">Euler angle in degrees.</param>
     */
    public Quaternion(double rx, double ry, double rz) { Q1 = 0; Q2 = 0; Q3 = 0; Q4 = 0; FromEulerAngles(rx, ry, rz); }

    /**
     * <summary>Impicit convert from orientation to quaternion.</summary>
     * <param name="value">The orientation.</param>
     */
    public static implicit operator Quaternion(Controllers.RapidDomain.Orient value)
    {
      Quaternion quaternion;
      quaternion.Q1 = value.Q1;
      quaternion.Q2 = value.Q2;
      quaternion.Q3 = value.Q3;
      quaternion.Q4 = value.Q4;

      return quaternion;
    }

    /**
     * <summary>Impicit convert from quaternion to orientation.</summary>
     * <param name="value">The quaternion.</param>
     */
    public static implicit operator Controllers.RapidDomain.Orient(Quaternion value)
    {
      Controllers.RapidDomain.Orient orient = new Controllers.RapidDomain.Orient();
      orient.Q1 = value.Q1;
      orient.Q2 = value.Q2;
      orient.Q3 = value.Q3;
      orient.Q4 = value.Q4;

      return orient;
    }

    /**
     * <summary>Overloaded operator. Multiplies the specified orientation with another.</summary>
     * <param name="left">The first orientation.</param>
     * <param name="right">The second orientation.</param>
     */
    public static Quaternion operator +(Quaternion left, Quaternion right)
    {
      // The + operator performs quaternion multiplication, not addition, so operand order matters.
      return Multiply(left, right);
    }

    /**
     * <summary>Overloaded operator. Compares equality between two orientations.</summary>
     * <param name="left">The first orientation.</param>
     * <param name="right">The second orientation.</param>
     * <returns>True if they are equal, false if not.</returns>
    */
    public static bool operator ==(Quaternion left, Quaternion right)
    {
      return Compare(left, right);
    }

    /**
    * <summary>Overloaded operator. Compares unequality between two orientations.</summary>
    * <param name="left">The first orientation.</param>
    * <param name="right">The second orientation.</param>
    * <returns>True if they are unequal, false if not.</returns>
   */
    public static bool operator !=(Quaternion left, Quaternion right)
    {
      return !Compare(left, right);
    }

    /**
    * <summary>Multiplies two orientations. The method expects that the sizes of
    * the orientations are non-zero. Multiplication is not cummutative,
    * that is, q1*q2 != q2*q1. Computed value is not normalized.</summary>
    * <param name="left">The first orientation.</param>
    * <param name="right">The second orientation.</param>
    * <returns>The multiplied orientation.</returns>
    */
    public static Quaternion Multiply(Quaternion left, Quaternion right)
    {
      Quaternion product = new Quaternion();

      // A is the dot product of the two vector parts, which the scalar part of the Hamilton
      // product needs.
      double A = left.Q2 * right.Q2 + left.Q3 * right.Q3 + left.Q4 * right.Q4;
      product.Q1 = left.Q1 * right.Q1 - A;
      product.Q2 = left.Q1 * right.Q2 + left.Q2 * right.Q1 + left.Q3 * right.Q4 - left.Q4 * right.Q3;
      product.Q3 = left.Q1 * right.Q3 + left.Q3 * right.Q1 + left.Q4 * right.Q2 - left.Q2 * right.Q4;
      product.Q4 = left.Q1 * right.Q4 + left.Q4 * right.Q1 + left.Q2 * right.Q3 - left.Q3 * right.Q2;

      // q and -q describe the same rotation. Flipping the sign so that the scalar part is never
      // negative gives one agreed form for the result.
      if (product.Q1 < 0)
      {
        product.Q1 = -product.Q1;
        product.Q2 = -product.Q2;
        product.Q3 = -product.Q3;
        product.Q4 = -product.Q4;
      }

      return product;
    }

    /**
    * <summary>Normalizes an orientation so that its size will be one.</summary>
    * <param name="quat">The orientation to normalize.</param>
    * <returns>The normalized quaternion.</returns>
    */
    public static Quaternion Normalize(Quaternion quat)
    {
      double dist = Math.Sqrt(quat.Q1 * quat.Q1 + quat.Q2 * quat.Q2 + quat.Q3 * quat.Q3 + quat.Q4 * quat.Q4);

      // Check for divide-by-zero.
      if (dist > 0.00001)
      {
        Quaternion q;

        // Example: (2,0,0,0) has length 2 and becomes (1,0,0,0).
        q.Q1 = quat.Q1 / dist;
        q.Q2 = quat.Q2 / dist;
        q.Q3 = quat.Q3 / dist;
        q.Q4 = quat.Q4 / dist;

        return q;
      }
      else
        throw new GeneralException(GRM.GetString("TXT_CALC_QUATERNION_DIVZERO"),
          "Normalize", "Quaternion", "");
    }

    /**
    * <summary>Inverts an orientation. Inverting a orientation returns inverted orientation.</summary>
    * <param name="quat">The orientation to invert.</param>
    * <returns>The inverted orientation.</returns>
    */
    public static Quaternion Invert(Quaternion quat)
    {
      Quaternion invQuat;

      // This is the conjugate. It equals the true inverse only for unit quaternions, which is why
      // Rotate expects a normalized input.
      invQuat.Q1 = quat.Q1;
      invQuat.Q2 = -quat.Q2;
      invQuat.Q3 = -quat.Q3;
      invQuat.Q4 = -quat.Q4;

      return invQuat;
    }

    /**
    * <summary>Rotates a vector defined with a orientation to a position. The method
    * expects that the size of the orientation is non-zero. Computed value is not normalized.</summary>
    * <param name="quat">The orientation to use when rotating.</param>
    * <param name="pos">The position to rotate.</param>
    * <returns>Translated position.</returns>
    */
    public static Vector Rotate(Quaternion quat, Vector pos)
    {
      Vector rotPos = new Vector();

      // Translate the vector to a quaternion.
      Quaternion vec;

      // This is the product q * (0, pos). Its result is then multiplied by the conjugate, giving q
      // * v * q⁻¹; only the vector part is kept.
      vec.Q1 = -quat.Q2 * pos.X - quat.Q3 * pos.Y - quat.Q4 * pos.Z;
      vec.Q2 = quat.Q1 * pos.X + quat.Q3 * pos.Z - quat.Q4 * pos.Y;
      vec.Q3 = quat.Q1 * pos.Y - quat.Q2 * pos.Z + quat.Q4 * pos.X;
      vec.Q4 = quat.Q1 * pos.Z + quat.Q2 * pos.Y - quat.Q3 * pos.X;

      // Get the invert quaternion.
      Quaternion invQuat = Invert(quat);

      // Multiply the vector quaternion by the conjugate quaternion and take the vector part.
      rotPos.X = vec.Q1 * invQuat.Q2 + vec.Q2 * invQuat.Q1 + vec.Q3 * invQuat.Q4 - vec.Q4 * invQuat.Q3;
      rotPos.Y = vec.Q1 * invQuat.Q3 + vec.Q3 * invQuat.Q1 + vec.Q4 * invQuat.Q2 - vec.Q2 * invQuat.Q4;
      rotPos.Z = vec.Q1 * invQuat.Q4 + vec.Q4 * invQuat.Q1 + vec.Q2 * invQuat.Q3 - vec.Q3 * invQuat.Q2;

      return rotPos;
    }

    /**
     * <summary>Compares between orientations.</summary>
     * <param name="left">The first orientation.</param>
     * <param name="right">The second orientation.</param>
     * <returns>True if equal, false if not.</returns>
    */
    public static bool Compare(Quaternion left, Quaternion right)
    {
      // Because the tolerance is double.Epsilon, this is in effect an exact comparison, so values
      // built by different calculations seldom compare equal.
      if (Math.Abs(left.Q1 - right.Q1) > double.Epsilon) return false;
      if (Math.Abs(left.Q2 - right.Q2) > double.Epsilon) return false;
      if (Math.Abs(left.Q3 - right.Q3) > double.Epsilon) return false;
      if (Math.Abs(left.Q4 - right.Q4) > double.Epsilon) return false;

      return true;
    }

    /**
     * <summary>Compares this orientation with an object.</summary>
     * <param name="obj">The object to compare with.</param>
     * <returns>True if the object is an equal quaternion, false if not.</returns>
     */
    public override bool Equals(object obj)
    {
      if (obj is Quaternion)
        return Compare(this, (Quaternion)obj);
      else
        return false;
    }

    /**
     * <summary>Get the hash code.</summary>
     * <returns>The hash code.</returns>
     */
    public override int GetHashCode()
    {
      // Components that compare equal are bit-identical apart from the sign of zero, so equal
      // quaternions normally hash alike.
      return Q1.GetHashCode() ^ Q2.GetHashCode() ^ Q3.GetHashCode() ^ Q4.GetHashCode();
    }

    /**
     * <summary>Gets a string that describes the current object.</summary>
     * <returns>A string description.</returns>
     */
    public override string ToString()
    {
      return string.Format(CultureInfo.InvariantCulture, "[{0:f5},{1:f5},{2:f5},{3:f5}]", Q1, Q2, Q3, Q4);
    }

    /**
     * <summary>
     * Creates an orientation from euler angels.
     * </summary>
     * <param name="x">Euler angel in degrees.</param>
     * <param name="y">Euler angel in degrees.</param>
     * <param name="z">Euler angel in degrees.</param>
     */
    public void FromEulerAngles(double x, double y, double z)
    {
      double[,] prop = new double[3, 3];

      // Inputs are in degrees and are converted to radians here.
      x = (x * Math.PI) / 180.0;
      y = (y * Math.PI) / 180.0;
      z = (z * Math.PI) / 180.0;
      double cosz = Math.Cos(z);
      double sinz = Math.Sin(z);
      double cosy = Math.Cos(y);
      double siny = Math.Sin(y);
      double cosx = Math.Cos(x);
      double sinx = Math.Sin(x);

      // The matrix is Rz·Ry·Rx, meaning x is applied first, then y, then z. For example, (0,0,90)
      // gives about (0.7071,0,0,0.7071).
      prop[0, 0] = cosz * cosy;
      prop[0, 1] = cosz * siny * sinx - sinz * cosx;
      prop[0, 2] = cosz * siny * cosx + sinz * sinx;

      prop[1, 0] = sinz * cosy;
      prop[1, 1] = sinz * siny * sinx + cosz * cosx;
      prop[1, 2] = sinz * siny * cosx - cosz * sinx;

      prop[2, 0] = -siny;
      prop[2, 1] = cosy * sinx;
      prop[2, 2] = cosy * cosx;

      // Convert to quaternion.
      Matrix.RotationToQuaternion(prop, ref this);
    }

    /**
     * <summary>
     * Gets the euler angels from this rotation matrix.
     * </summary>
     * <param name="x">Euler angle in degrees.</param>
     * <param name="y">Euler angle in degrees.</param>
     * <param name="z">Euler angle in degrees.</param>
     */
    public void ToEulerAngles(out double x, out double y, out double z)
    {
      double[,] prop = new double[3, 3];

      Matrix.QuaternionToRotation(ref prop, this);

      // D equals |cos y|, which is never negative, so y stays within -90° to 90°.
      double D = Math.Sqrt(prop[0, 0] * prop[0, 0] + prop[1, 0] * prop[1, 0]);

      y = Math.Atan2(-prop[2, 0], D);
      // Near y = ±90° the z and x angles cannot be separated (gimbal lock). z is fixed at 0 and
      // the whole turn is given to x.
      if (Math.Abs(y - Math.PI / 2) <= 1e-4)
      {
        // Cos(Y) is zero.
        z = 0;
        x = Math.Atan2(prop[0, 1], prop[1, 1]);
      }
      else if (Math.Abs(y + Math.PI / 2) <= 1e-4)
      {
        // Cos(Y) is zero.
        z = 0;
        x = -Math.Atan2(prop[0, 1], prop[1, 1]);
      }
      else
      {
        z = Math.Atan2(prop[1, 0], prop[0, 0]);
        x = Math.Atan2(prop[2, 1], prop[2, 2]);
      }

      // Convert to degrees.
      x = (x * 180.0) / Math.PI;
      y = (y * 180.0) / Math.PI;
      z = (z * 180.0) / Math.PI;
    }
  }
}
