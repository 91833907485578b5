// Stand-in for the robot controller API: the RAPID record types the view reads (positions, joints, tools).
namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public struct Pos : IRapidData
    {
        public float X;
        public float Y;
        public float Z;

        public void FillFromString(string value)
        {
            string[] p = RapidText.Split(value, 3);
            X = RapidText.ToFloat(p[0]);
            Y = RapidText.ToFloat(p[1]);
            Z = RapidText.ToFloat(p[2]);
        }

        public override string ToString() { return RapidText.Join(X, Y, Z); }
    }

    /// <summary>A rotation as a quaternion, Q1 being the scalar part.</summary>
    public struct Orient : IRapidData
    {
        public double Q1;
        public double Q2;
        public double Q3;
        public double Q4;

        public void FillFromString(string value)
        {
            string[] p = RapidText.Split(value, 4);
            Q1 = RapidText.ToDouble(p[0]);
            Q2 = RapidText.ToDouble(p[1]);
            Q3 = RapidText.ToDouble(p[2]);
            Q4 = RapidText.ToDouble(p[3]);
        }

        public override string ToString() { return RapidText.Join(Q1, Q2, Q3, Q4); }
    }

    public struct Pose : IRapidData
    {
        public Pos Trans;
        public Orient Rot;

        public void FillFromString(string value)
        {
            string[] p = RapidText.Split(value, 2);
            Trans.FillFromString(p[0]);
            Rot.FillFromString(p[1]);
        }

        public override string ToString() { return RapidText.Join(Trans, Rot); }
    }

    public struct ConfData : IRapidData
    {
        public int Cf1;
        public int Cf4;
        public int Cf6;
        public int Cfx;

        public void FillFromString(string value)
        {
            string[] p = RapidText.Split(value, 4);
            Cf1 = RapidText.ToInt(p[0]);
            Cf4 = RapidText.ToInt(p[1]);
            Cf6 = RapidText.ToInt(p[2]);
            Cfx = RapidText.ToInt(p[3]);
        }

        public override string ToString() { return RapidText.Join(Cf1, Cf4, Cf6, Cfx); }
    }

    /// <summary>The six robot axes, in degrees.</summary>
    public struct RobJoint : IRapidData
    {
        public float Rax_1;
        public float Rax_2;
        public float Rax_3;
        public float Rax_4;
        public float Rax_5;
        public float Rax_6;

        public void FillFromString(string value)
        {
            string[] p = RapidText.Split(value, 6);
            Rax_1 = RapidText.ToFloat(p[0]);
            Rax_2 = RapidText.ToFloat(p[1]);
            Rax_3 = RapidText.ToFloat(p[2]);
            Rax_4 = RapidText.ToFloat(p[3]);
            Rax_5 = RapidText.ToFloat(p[4]);
            Rax_6 = RapidText.ToFloat(p[5]);
        }

        public override string ToString() { return RapidText.Join(Rax_1, Rax_2, Rax_3, Rax_4, Rax_5, Rax_6); }
    }

    /// <summary>The six external axes; 9E+09 marks an axis not in use.</summary>
    public struct ExtJoint : IRapidData
    {
        public float Eax_a;
        public float Eax_b;
        public float Eax_c;
        public float Eax_d;
        public float Eax_e;
        public float Eax_f;

        public void FillFromString(string value)
        {
            string[] p = RapidText.Split(value, 6);
            Eax_a = RapidText.ToFloat(p[0]);
            Eax_b = RapidText.ToFloat(p[1]);
            Eax_c = RapidText.ToFloat(p[2]);
            Eax_d = RapidText.ToFloat(p[3]);
            Eax_e = RapidText.ToFloat(p[4]);
            Eax_f = RapidText.ToFloat(p[5]);
        }

        public override string ToString() { return RapidText.Join(Eax_a, Eax_b, Eax_c, Eax_d, Eax_e, Eax_f); }

        internal float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return Eax_a;
                    case 1: return Eax_b;
                    case 2: return Eax_c;
                    case 3: return Eax_d;
                    case 4: return Eax_e;
                    default: return Eax_f;
                }
            }
            set
            {
                switch (index)
                {
                    case 0: Eax_a = value; break;
                    case 1: Eax_b = value; break;
                    case 2: Eax_c = value; break;
                    case 3: Eax_d = value; break;
                    case 4: Eax_e = value; break;
                    default: Eax_f = value; break;
                }
            }
        }
    }

    public struct JointTarget : IRapidData
    {
        public RobJoint RobAx;
        public ExtJoint ExtAx;

        public void FillFromString(string value)
        {
            string[] p = RapidText.Split(value, 2);
            RobAx.FillFromString(p[0]);
            ExtAx.FillFromString(p[1]);
        }

        public override string ToString() { return RapidText.Join(RobAx, ExtAx); }
    }

    public struct RobTarget : IRapidData
    {
        public Pos Trans;
        public Orient Rot;
        public ConfData Robconf;
        public ExtJoint Extax;

        public void FillFromString(string value)
        {
            string[] p = RapidText.Split(value, 4);
            Trans.FillFromString(p[0]);
            Rot.FillFromString(p[1]);
            Robconf.FillFromString(p[2]);
            Extax.FillFromString(p[3]);
        }

        public override string ToString() { return RapidText.Join(Trans, Rot, Robconf, Extax); }
    }

    public struct LoadData : IRapidData
    {
        public float Mass;
        public Pos Cog;
        public Orient Aom;
        public float Ix;
        public float Iy;
        public float Iz;

        public void FillFromString(string value)
        {
            string[] p = RapidText.Split(value, 6);
            Mass = RapidText.ToFloat(p[0]);
            Cog.FillFromString(p[1]);
            Aom.FillFromString(p[2]);
            Ix = RapidText.ToFloat(p[3]);
            Iy = RapidText.ToFloat(p[4]);
            Iz = RapidText.ToFloat(p[5]);
        }

        public override string ToString() { return RapidText.Join(Mass, Cog, Aom, Ix, Iy, Iz); }
    }

    public struct ToolData : IRapidData
    {
        public bool Robhold;
        public Pose Tframe;
        public LoadData Tload;

        public void FillFromString(string value)
        {
            string[] p = RapidText.Split(value, 3);
            Robhold = RapidText.ToBool(p[0]);
            Tframe.FillFromString(p[1]);
            Tload.FillFromString(p[2]);
        }

        public override string ToString() { return RapidText.Join(Robhold, Tframe, Tload); }
    }
}
