using System;
using System.Globalization;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Calc
{
    /// <summary>
  /// Type to describe the robots six joints position.
  /// </summary>
  public struct Joint
  {
    /// <summary>
    /// Static read only variable to take empty joint values.
    /// </summary>
    public static readonly Joint Empty;

    /// <summary>
    /// J1 joint value
    /// </summary>
    public double J1;
    /// <summary>
    /// J2 joint value.
    /// </summary>
    public double J2;
    /// <summary>
    /// J3 joint value
    /// </summary>
    public double J3;
    /// <summary>
    /// J4 joint value
    /// </summary>
    public double J4;
    /// <summary>
    /// J5 joint value
    /// </summary>
    public double J5;
    /// <summary>
    /// J6 joint value
    /// </summary>
    public double J6;

    //-------------------------------------------------------------------------
    static Joint()
    {
        // All six joints are zero, the same as a default Joint.
        Empty = new Joint(0, 0, 0, 0, 0, 0);
    }

    /// <summary>
    /// Constructor taking J1..J6 as parameters.
    /// </summary>
    /// <param name="j1">j1 joint value as double</param>
    /// <param name="j2">j2 joint value as double</param>
    /// <param name="j3">j3 joint value as double</param>
    /// <param name="j4">j4 joint value as double</param>
    /// <param name="j5">j5 joint value as double</param>
    /// <param name="j6">j6 joint value as double</param>
    public Joint(double j1, double j2, double j3, double j4, double j5, double j6)
    {
      this.J1 = j1;
      this.J2 = j2;
      this.J3 = j3;
      this.J4 = j4;
      this.J5 = j5;
      this.J6 = j6;
    }

    /// <summary>
    /// Constructor taking RobJoint object
    /// </summary>
    /// <param name="joint">RobJoint</param>
    public Joint(RobJoint joint)
    {
      this.J1 = joint.Rax_1;
      this.J2 = joint.Rax_2;
      this.J3 = joint.Rax_3;
      this.J4 = joint.Rax_4;
      this.J5 = joint.Rax_5;
      this.J6 = joint.Rax_6;
    }

    /// <summary>
    /// Constructor taking ExtJoint object
    /// </summary>
    /// <param name="joint">ExtJoint</param>
    public Joint(ExtJoint joint)
    {
      this.J1 = joint.Eax_a;
      this.J2 = joint.Eax_b;
      this.J3 = joint.Eax_c;
      this.J4 = joint.Eax_d;
      this.J5 = joint.Eax_e;
      this.J6 = joint.Eax_f;
    }

    /// <summary>
    /// Same field mapping as the RobJoint constructor, so an implicit conversion and explicit
    /// construction give equal results.
    /// </summary>
    public static implicit operator Joint(RobJoint value)
    {
        Joint joint = new Joint();

        joint.J1 = value.Rax_1;
        joint.J2 = value.Rax_2;
        joint.J3 = value.Rax_3;
        joint.J4 = value.Rax_4;
        joint.J5 = value.Rax_5;
        joint.J6 = value.Rax_6;

        return joint;
    }

    /// <summary>
    /// The values are narrowed from double to float, so converting back does not always give the
    /// same doubles.
    /// </summary>
    public static implicit operator RobJoint(Joint value)
    {
        RobJoint joint = new RobJoint();

        joint.Rax_1 = (float)value.J1;
        joint.Rax_2 = (float)value.J2;
        joint.Rax_3 = (float)value.J3;
        joint.Rax_4 = (float)value.J4;
        joint.Rax_5 = (float)value.J5;
        joint.Rax_6 = (float)value.J6;

        return joint;
    }

    public static implicit operator Joint(ExtJoint value)
    {
        Joint joint = new Joint();

        joint.J1 = value.Eax_a;
        joint.J2 = value.Eax_b;
        joint.J3 = value.Eax_c;
        joint.J4 = value.Eax_d;
        joint.J5 = value.Eax_e;
        joint.J6 = value.Eax_f;

        return joint;
    }

    /// <summary>
    /// The values are narrowed to float just as in the RobJoint conversion.
    /// </summary>
    public static implicit operator ExtJoint(Joint value)
    {
        ExtJoint extJoint = new ExtJoint();

        extJoint.Eax_a = (float)value.J1;
        extJoint.Eax_b = (float)value.J2;
        extJoint.Eax_c = (float)value.J3;
        extJoint.Eax_d = (float)value.J4;
        extJoint.Eax_e = (float)value.J5;
        extJoint.Eax_f = (float)value.J6;

        return extJoint;    
    }

    /// <summary>
    /// Override of == using the internal compare method. 
    /// </summary>
    /// <param name="left">Data type to be compared.</param>
    /// <param name="right">Data type to be compared.</param>
    /// <returns></returns>
    public static bool operator ==(Joint left, Joint right)
    {
      return Compare(left, right);
    }

    /// <summary>
    /// Override of != using the internal compare method. 
    /// </summary>
    /// <param name="left">Data type to be compared.</param>
    /// <param name="right">Data type to be compared.</param>
    /// <returns></returns>
    public static bool operator !=(Joint left, Joint right)
    {
      return !Compare(left, right);
    }

    /// <summary>
    /// Internal method used by override methods == and !=
    /// </summary>
    /// <param name="left">Left side joint values</param>
    /// <param name="right">Right side joint values</param>
    /// <returns>true if Joint left equals Joint right; otherwise false.</returns>
    static bool Compare(Joint left, Joint right)
    {
      // A difference below double.Epsilon only holds when the two values are equal, so == behaves
      // as an exact comparison of all six joints.
      return Math.Abs(left.J1 - right.J1) < double.Epsilon
        && Math.Abs(left.J2 - right.J2) < double.Epsilon
        && Math.Abs(left.J3 - right.J3) < double.Epsilon
        && Math.Abs(left.J4 - right.J4) < double.Epsilon
        && Math.Abs(left.J5 - right.J5) < double.Epsilon
        && Math.Abs(left.J6 - right.J6) < double.Epsilon;
    }

    /// <summary>
    /// this method is used to determine if two joints are equal.
    /// </summary>
    /// <param name="joint">Joint to compare to</param>
    /// <returns>true if Joints is equal; otherwise false</returns>
    public bool Equals(Joint joint)
    {
      // Equals uses double.Equals, so unlike ==, two NaN values count as equal here.
      return  joint.J1.Equals(J1)
        && joint.J2.Equals(J2)
        && joint.J3.Equals(J3)
        && joint.J4.Equals(J4)
        && joint.J5.Equals(J5)
        && joint.J6.Equals(J6);
    }

    /// <summary>
    /// Overriden method to determine whether an object is equal to this joint.
    /// </summary>
    /// <param name="obj">Object to be determined for equality with the current joint.</param>
    /// <returns>true if the two are equal; otherwise false</returns>
    public override bool Equals(object obj)
    {
      if(object.ReferenceEquals(null, obj))
      {
        return false;
      }
      // Only an exact Joint matches; a boxed RobJoint is not converted and compares as unequal.
      if (obj.GetType() != typeof (Joint))
      {
        return false;
      }
      return Equals((Joint)obj);
    }

    /// <summary>
    /// Helper function for the Hashing algorithm in C#
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
      int hashCode = J1.GetHashCode();
      // Each joint is mixed in with the odd multiplier 397, so swapping two joint values usually
      // changes the hash.
      hashCode = (hashCode * 397) ^ J2.GetHashCode();
      hashCode = (hashCode * 397) ^ J3.GetHashCode();
      hashCode = (hashCode * 397) ^ J4.GetHashCode();
      hashCode = (hashCode * 397) ^ J5.GetHashCode();
      hashCode = (hashCode * 397) ^ J6.GetHashCode();
      return hashCode;
    }

    /// <summary>
    /// Gets a cultural independent string of the Joint object.
    /// </summary>
    /// <returns>String representing the Joint object.</returns>
    public override string ToString()
    {
      // The invariant culture always gives a dot as the decimal separator; 12.345 shows as 12.35.
      return string.Format(CultureInfo.InvariantCulture,
        "[{0:f2},{1:f2},{2:f2},{3:f2},{4:f2},{5:f2}]", J1, J2, J3, J4, J5, J6);
    }
  }
}
