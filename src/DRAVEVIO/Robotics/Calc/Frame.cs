using System;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Calc
{
    /// <summary>
    /// A pose: translation and rotation, as the controller's pose layout.
    /// </summary>
    public struct Frame
    {
        public Vector Trans;
        public Quaternion Rot;

        /// <summary>
        /// The identity pose: no translation, unit rotation.
        /// </summary>
        public static Frame Empty { get { return new Frame(0, 0, 0); } }

        public Frame(double x, double y, double z)
        {
            Trans = new Vector(x, y, z);
            Rot = Quaternion.Unity;
        }

        /// <summary>
        /// Builds a pose from a position and Euler angles in degrees.
        /// </summary>
        public Frame(double x, double y, double z, double rx, double ry, double rz)
        {
            Trans = new Vector(x, y, z);
            Rot = new Quaternion(rx, ry, rz);
        }

        /// <summary>
        /// The tool frame of a tool.
        /// </summary>
        public Frame(ToolData tool)
        {
            Trans = tool.Tframe.Trans;
            Rot = tool.Tframe.Rot;
        }

        public static implicit operator Frame(RobTarget value)
        {
            Frame frame;
            frame.Trans = value.Trans;
            frame.Rot = value.Rot;
            return frame;
        }

        public static Frame Multiply(Frame left, Frame right)
        {
            return (Matrix)left * (Matrix)right;
        }

        /// <summary>
        /// Moves a point from this pose's coordinates into the coordinates it is given in.
        /// </summary>
        public static Vector Multiply(Frame frame, Vector pos)
        {
            return (Matrix)frame * pos;
        }

        public static Frame operator *(Frame left, Frame right)
        {
            return Multiply(left, right);
        }

        /// <summary>
        /// The moved point, as a pose with this pose's rotation.
        /// </summary>
        public static Frame operator *(Frame frame, Vector pos)
        {
            Frame result = frame;
            result.Trans = Multiply(frame, pos);
            return result;
        }

        public static bool operator ==(Frame left, Frame right)
        {
            return left.Trans == right.Trans && left.Rot == right.Rot;
        }

        public static bool operator !=(Frame left, Frame right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is Frame && this == (Frame)obj;
        }

        public override int GetHashCode()
        {
            return Trans.GetHashCode() ^ Rot.GetHashCode();
        }
    }
}
