// Stand-in for the robot controller API: mechanical units, their current joints and the robot's tool position.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Controllers.MotionDomain
{
    public enum MechanicalUnitType { Robot, Single }

    public class MechanicalUnitCollection : ReadOnlyCollection<MechanicalUnit>
    {
        internal MechanicalUnitCollection(IList<MechanicalUnit> units) : base(units) { }
    }

    /// <summary>
    /// A mechanical unit of the system file: a 6-axis robot, or a single axis whose logical axis
    /// (7 to 12) places it among the external axes of its task.
    /// </summary>
    public class MechanicalUnit : IDisposable
    {
        private readonly double[] _joints;
        private readonly double[] _links;

        internal MechanicalUnit(XmlElement e)
        {
            Name = e.GetAttribute("name");
            Task = e.GetAttribute("task");
            Type = (MechanicalUnitType)Enum.Parse(typeof(MechanicalUnitType), e.GetAttribute("type"));
            NumberOfAxes = int.Parse(e.GetAttribute("axes"), CultureInfo.InvariantCulture);
            Tool = e.HasAttribute("tool") ? e.GetAttribute("tool") : "tool0";
            WorkObject = e.HasAttribute("wobj") ? e.GetAttribute("wobj") : "wobj0";
            LogicalAxis = e.HasAttribute("logicalAxis") ? int.Parse(e.GetAttribute("logicalAxis"), CultureInfo.InvariantCulture) : 7;
            _joints = new double[NumberOfAxes];
            SetJoints(Numbers(e.GetAttribute("joints")));
            _links = Numbers(e.GetAttribute("links"));
            if (Type == MechanicalUnitType.Robot && (NumberOfAxes != 6 || _links.Length != 6))
            {
                throw RobotSystem.Error("Robot " + Name + " needs 6 axes and 6 links: a1 d1 a2 a3 d4 d6");
            }
            if (Type == MechanicalUnitType.Single && (LogicalAxis < 7 || LogicalAxis > 12))
            {
                throw RobotSystem.Error("Single " + Name + " needs a logical axis from 7 to 12");
            }
        }

        public string Name { get; }
        public string Task { get; }
        public MechanicalUnitType Type { get; }
        public int NumberOfAxes { get; }

        /// <summary>The active tool and work object.</summary>
        public string Tool { get; }
        public string WorkObject { get; }

        internal int LogicalAxis { get; }

        internal double[] Joints
        {
            get { lock (_joints) { return (double[])_joints.Clone(); } }
        }

        internal void SetJoints(double[] values)
        {
            if (values.Length > NumberOfAxes)
            {
                throw RobotSystem.Error(string.Format("{0} has {1} axes", Name, NumberOfAxes));
            }
            lock (_joints)
            {
                Array.Copy(values, _joints, values.Length);
            }
        }

        internal void SetJoint(int axis, double value)
        {
            lock (_joints)
            {
                _joints[axis] = value;
            }
        }

        /// <summary>
        /// The flange pose in the base frame. At all joints 0 the upper arm stands upright, the
        /// forearm points along X, and the flange faces X.
        /// </summary>
        internal void Flange(out double[] position, out double[] rotation)
        {
            double[] q = Array.ConvertAll(Joints, d => d * Math.PI / 180.0);
            double a1 = _links[0], d1 = _links[1], a2 = _links[2], a3 = _links[3], d4 = _links[4], d6 = _links[5];
            double[] r1 = Frames.Rz(q[0]);
            double[] r2 = Frames.Mul(r1, Frames.Ry(q[1]));
            double[] r3 = Frames.Mul(r2, Frames.Ry(q[2]));
            double[] rw = Frames.Mul(r3, Frames.Mul(Frames.Rx(q[3]), Frames.Mul(Frames.Ry(q[4]), Frames.Rx(q[5]))));
            position = Frames.Add(Frames.Add(Frames.Apply(r1, a1, 0, d1), Frames.Apply(r2, 0, 0, a2)),
                Frames.Add(Frames.Apply(r3, d4, 0, a3), Frames.Apply(rw, d6, 0, 0)));
            rotation = Frames.Mul(rw, Frames.Ry(Math.PI / 2));
        }

        public void Dispose()
        {
        }

        private static double[] Numbers(string text)
        {
            return Array.ConvertAll(RobotSystem.Words(text), s => double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture));
        }
    }

    public class MotionSystem : IDisposable
    {
        private const float Unused = 9E+09f;

        private readonly List<MechanicalUnit> _units = new List<MechanicalUnit>();

        internal MotionSystem()
        {
        }

        public MechanicalUnitCollection GetMechanicalUnits()
        {
            return new MechanicalUnitCollection(_units.ToArray());
        }

        public void Dispose()
        {
        }

        internal void Add(MechanicalUnit unit)
        {
            _units.Add(unit);
        }

        internal MechanicalUnit GetUnit(string name)
        {
            MechanicalUnit unit = _units.Find(u => u.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (unit == null)
            {
                throw RobotSystem.Error("No mechanical unit " + name);
            }
            return unit;
        }

        private List<MechanicalUnit> UnitsOf(string task)
        {
            List<MechanicalUnit> units = _units.FindAll(u => u.Task.Equals(task, StringComparison.OrdinalIgnoreCase));
            if (units.Count == 0)
            {
                throw RobotSystem.Error("Task " + task + " has no mechanical unit");
            }
            return units;
        }

        /// <summary>Robot axes from the task's robot, external axes from its single axes; 9E+09 for none.</summary>
        internal JointTarget GetJointTarget(string task)
        {
            JointTarget jt = new JointTarget();
            jt.RobAx.FillFromString("[9E+09,9E+09,9E+09,9E+09,9E+09,9E+09]");
            jt.ExtAx.FillFromString("[9E+09,9E+09,9E+09,9E+09,9E+09,9E+09]");
            foreach (MechanicalUnit u in UnitsOf(task))
            {
                double[] j = u.Joints;
                if (u.Type == MechanicalUnitType.Robot)
                {
                    jt.RobAx.FillFromString(RapidText.Join(j[0], j[1], j[2], j[3], j[4], j[5]));
                }
                else
                {
                    jt.ExtAx[u.LogicalAxis - 7] = (float)j[0];
                }
            }
            return jt;
        }

        /// <summary>The tool centre point of the task's robot in the work object (uframe, oframe).</summary>
        internal RobTarget GetRobTarget(string task, Pose tool, Pose uframe, Pose oframe)
        {
            MechanicalUnit robot = UnitsOf(task).Find(u => u.Type == MechanicalUnitType.Robot);
            if (robot == null)
            {
                throw RobotSystem.Error("Task " + task + " has no robot");
            }
            double[] p, r;
            robot.Flange(out p, out r);
            double[] tr = Frames.FromOrient(tool.Rot);
            p = Frames.Add(p, Frames.Apply(r, tool.Trans.X, tool.Trans.Y, tool.Trans.Z));
            r = Frames.Mul(r, tr);

            double[] ur = Frames.Mul(Frames.FromOrient(uframe.Rot), Frames.FromOrient(oframe.Rot));
            double[] up = Frames.Add(new double[] { uframe.Trans.X, uframe.Trans.Y, uframe.Trans.Z },
                Frames.Apply(Frames.FromOrient(uframe.Rot), oframe.Trans.X, oframe.Trans.Y, oframe.Trans.Z));
            double[] urt = Frames.Transpose(ur);
            p = Frames.Apply(urt, p[0] - up[0], p[1] - up[1], p[2] - up[2]);
            r = Frames.Mul(urt, r);

            double[] j = robot.Joints;
            RobTarget target = new RobTarget();
            target.Trans.X = (float)p[0];
            target.Trans.Y = (float)p[1];
            target.Trans.Z = (float)p[2];
            target.Rot = Frames.ToOrient(r);
            target.Robconf.Cf1 = (int)Math.Floor(j[0] / 90.0);
            target.Robconf.Cf4 = (int)Math.Floor(j[3] / 90.0);
            target.Robconf.Cf6 = (int)Math.Floor(j[5] / 90.0);
            target.Extax = GetJointTarget(task).ExtAx;
            return target;
        }

        /// <summary>Moves the task's units to a joint target; axes at 9E+09 stay where they are.</summary>
        internal void Move(string task, JointTarget target, bool robotAxes)
        {
            float[] rob = { target.RobAx.Rax_1, target.RobAx.Rax_2, target.RobAx.Rax_3, target.RobAx.Rax_4, target.RobAx.Rax_5, target.RobAx.Rax_6 };
            foreach (MechanicalUnit u in UnitsOf(task))
            {
                if (u.Type == MechanicalUnitType.Robot)
                {
                    for (int i = 0; robotAxes && i < 6; i++)
                    {
                        if (rob[i] < 8.9E+09f)
                        {
                            u.SetJoint(i, rob[i]);
                        }
                    }
                }
                else if (target.ExtAx[u.LogicalAxis - 7] < 8.9E+09f)
                {
                    u.SetJoint(0, target.ExtAx[u.LogicalAxis - 7]);
                }
            }
        }
    }

    /// <summary>3x3 rotations as row-major arrays of 9, positions as arrays of 3.</summary>
    internal static class Frames
    {
        public static double[] Rx(double a)
        {
            double c = Math.Cos(a), s = Math.Sin(a);
            return new[] { 1, 0, 0, 0, c, -s, 0, s, c };
        }

        public static double[] Ry(double a)
        {
            double c = Math.Cos(a), s = Math.Sin(a);
            return new[] { c, 0, s, 0, 1, 0, -s, 0, c };
        }

        public static double[] Rz(double a)
        {
            double c = Math.Cos(a), s = Math.Sin(a);
            return new[] { c, -s, 0, s, c, 0, 0, 0, 1 };
        }

        public static double[] Mul(double[] a, double[] b)
        {
            double[] m = new double[9];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    m[i * 3 + j] = a[i * 3] * b[j] + a[i * 3 + 1] * b[3 + j] + a[i * 3 + 2] * b[6 + j];
                }
            }
            return m;
        }

        public static double[] Transpose(double[] a)
        {
            return new[] { a[0], a[3], a[6], a[1], a[4], a[7], a[2], a[5], a[8] };
        }

        public static double[] Apply(double[] r, double x, double y, double z)
        {
            return new[] { r[0] * x + r[1] * y + r[2] * z, r[3] * x + r[4] * y + r[5] * z, r[6] * x + r[7] * y + r[8] * z };
        }

        public static double[] Add(double[] a, double[] b)
        {
            return new[] { a[0] + b[0], a[1] + b[1], a[2] + b[2] };
        }

        public static double[] FromOrient(Orient q)
        {
            double n = Math.Sqrt(q.Q1 * q.Q1 + q.Q2 * q.Q2 + q.Q3 * q.Q3 + q.Q4 * q.Q4);
            if (n == 0)
            {
                return new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
            }
            double w = q.Q1 / n, x = q.Q2 / n, y = q.Q3 / n, z = q.Q4 / n;
            return new[]
            {
                1 - 2 * (y * y + z * z), 2 * (x * y - w * z), 2 * (x * z + w * y),
                2 * (x * y + w * z), 1 - 2 * (x * x + z * z), 2 * (y * z - w * x),
                2 * (x * z - w * y), 2 * (y * z + w * x), 1 - 2 * (x * x + y * y),
            };
        }

        public static Orient ToOrient(double[] m)
        {
            Orient q = new Orient();
            double trace = m[0] + m[4] + m[8];
            if (trace > 0)
            {
                double s = Math.Sqrt(trace + 1.0) * 2;
                q.Q1 = s / 4;
                q.Q2 = (m[7] - m[5]) / s;
                q.Q3 = (m[2] - m[6]) / s;
                q.Q4 = (m[3] - m[1]) / s;
            }
            else if (m[0] > m[4] && m[0] > m[8])
            {
                double s = Math.Sqrt(1.0 + m[0] - m[4] - m[8]) * 2;
                q.Q1 = (m[7] - m[5]) / s;
                q.Q2 = s / 4;
                q.Q3 = (m[1] + m[3]) / s;
                q.Q4 = (m[2] + m[6]) / s;
            }
            else if (m[4] > m[8])
            {
                double s = Math.Sqrt(1.0 + m[4] - m[0] - m[8]) * 2;
                q.Q1 = (m[2] - m[6]) / s;
                q.Q2 = (m[1] + m[3]) / s;
                q.Q3 = s / 4;
                q.Q4 = (m[5] + m[7]) / s;
            }
            else
            {
                double s = Math.Sqrt(1.0 + m[8] - m[0] - m[4]) * 2;
                q.Q1 = (m[3] - m[1]) / s;
                q.Q2 = (m[2] + m[6]) / s;
                q.Q3 = (m[5] + m[7]) / s;
                q.Q4 = s / 4;
            }
            return q;
        }
    }
}
