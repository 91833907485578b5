// Stand-in for the robot controller API: RAPID data values and their text form ("[1,[2,3],TRUE]").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    /// <summary>A RAPID value that can be read from and written as RAPID text.</summary>
    public interface IRapidData
    {
        void FillFromString(string value);
        string ToString();
    }

    /// <summary>Parsing and formatting of the RAPID text form.</summary>
    internal static class RapidText
    {
        /// <summary>Splits "[a,[b,c],"x,y"]" into its top-level items: a, [b,c] and "x,y".</summary>
        public static string[] Split(string text)
        {
            string s = text.Trim();
            if (s.Length < 2 || s[0] != '[' || s[s.Length - 1] != ']')
            {
                throw RobotSystem.Error("Not a RAPID aggregate: " + text);
            }
            List<string> items = new List<string>();
            int depth = 0;
            bool quoted = false;
            int start = 1;
            for (int i = 1; i < s.Length - 1; i++)
            {
                char c = s[i];
                if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted)
                {
                    if (c == '[')
                    {
                        depth++;
                    }
                    else if (c == ']')
                    {
                        depth--;
                    }
                    else if (c == ',' && depth == 0)
                    {
                        items.Add(s.Substring(start, i - start).Trim());
                        start = i + 1;
                    }
                }
            }
            string last = s.Substring(start, s.Length - 1 - start).Trim();
            if (items.Count > 0 || last.Length > 0)
            {
                items.Add(last);
            }
            return items.ToArray();
        }

        public static string[] Split(string text, int count)
        {
            string[] items = Split(text);
            if (items.Length != count)
            {
                throw RobotSystem.Error(string.Format("Expected {0} components: {1}", count, text));
            }
            return items;
        }

        public static string Join(params object[] items)
        {
            StringBuilder sb = new StringBuilder("[");
            for (int i = 0; i < items.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                sb.Append(items[i] is float ? Format((float)items[i])
                    : items[i] is double ? Format((double)items[i])
                    : items[i] is bool ? Format((bool)items[i])
                    : Convert.ToString(items[i], CultureInfo.InvariantCulture));
            }
            return sb.Append(']').ToString();
        }

        public static float ToFloat(string s)
        {
            return float.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static double ToDouble(string s)
        {
            return double.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static int ToInt(string s)
        {
            return int.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static bool ToBool(string s)
        {
            switch (s.Trim().ToUpperInvariant())
            {
                case "TRUE": return true;
                case "FALSE": return false;
                default: throw RobotSystem.Error("Not a RAPID bool: " + s);
            }
        }

        /// <summary>Round-trip text, except 9E+09 (an axis not in use), which a float only nears.</summary>
        public static string Format(float v)
        {
            return v >= 8.9E+09f ? "9E+09" : v.ToString("R", CultureInfo.InvariantCulture);
        }

        public static string Format(double v) { return v.ToString("R", CultureInfo.InvariantCulture); }

        public static string Format(bool v) { return v ? "TRUE" : "FALSE"; }

        /// <summary>A value of the named RAPID type, filled from its text (or its default).</summary>
        public static IRapidData Create(string typeName, string text)
        {
            IRapidData value;
            switch (typeName.ToLowerInvariant())
            {
                case "num": value = new Num(); break;
                case "dnum": value = new Dnum(); break;
                case "bool": value = new Bool(); break;
                case "string": value = new String(); break;
                case "pos": value = new Pos(); break;
                case "orient": value = new Orient(); break;
                case "pose": value = new Pose(); break;
                case "confdata": value = new ConfData(); break;
                case "robjoint": value = new RobJoint(); break;
                case "extjoint": value = new ExtJoint(); break;
                case "jointtarget": value = new JointTarget(); break;
                case "robtarget": value = new RobTarget(); break;
                case "loaddata": value = new LoadData(); break;
                case "tooldata": value = new ToolData(); break;
                default: return new UserDefined(typeName, string.IsNullOrEmpty(text) ? "[]" : text);
            }
            if (!string.IsNullOrEmpty(text))
            {
                value.FillFromString(text);
            }
            return value;
        }

        /// <summary>The type of a record component, guessed from its text.</summary>
        public static IRapidData Infer(string text)
        {
            string t = text.Trim();
            if (t.StartsWith("[", StringComparison.Ordinal))
            {
                return new UserDefined(string.Empty, t);
            }
            if (t.StartsWith("\"", StringComparison.Ordinal))
            {
                return Create("string", t);
            }
            if (t.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || t.Equals("FALSE", StringComparison.OrdinalIgnoreCase))
            {
                return Create("bool", t);
            }
            return Create("num", t);
        }
    }

    public struct Num : IRapidData
    {
        private double _value;

        public Num(double value) { _value = value; }

        public double Value { get { return _value; } set { _value = value; } }

        public static explicit operator double(Num value) { return value._value; }

        public void FillFromString(string value) { _value = RapidText.ToDouble(value); }

        public override string ToString() { return RapidText.Format(_value); }
    }

    public struct Dnum : IRapidData
    {
        private double _value;

        public Dnum(double value) { _value = value; }

        public double Value { get { return _value; } set { _value = value; } }

        public static explicit operator double(Dnum value) { return value._value; }

        public void FillFromString(string value) { _value = RapidText.ToDouble(value); }

        public override string ToString() { return RapidText.Format(_value); }
    }

    public struct Bool : IRapidData
    {
        private bool _value;

        public Bool(bool value) { _value = value; }

        public bool Value { get { return _value; } set { _value = value; } }

        public static explicit operator bool(Bool value) { return value._value; }

        public void FillFromString(string value) { _value = RapidText.ToBool(value); }

        public override string ToString() { return RapidText.Format(_value); }
    }

    /// <summary>A RAPID string; its text form is quoted, with " and \ doubled.</summary>
    public struct String : IRapidData
    {
        private string _value;

        public String(string value) { _value = value; }

        public string Value { get { return _value ?? string.Empty; } set { _value = value; } }

        public static explicit operator string(String value) { return value.Value; }

        public void FillFromString(string value)
        {
            string t = value.Trim();
            if (t.Length < 2 || t[0] != '"' || t[t.Length - 1] != '"')
            {
                throw RobotSystem.Error("Not a RAPID string: " + value);
            }
            _value = t.Substring(1, t.Length - 2).Replace("\"\"", "\"").Replace("\\\\", "\\");
        }

        public override string ToString()
        {
            return "\"" + Value.Replace("\\", "\\\\").Replace("\"", "\"\"") + "\"";
        }
    }

    /// <summary>A record of a type the stand-in has no struct for: a list of components.</summary>
    public class UserDefined : IRapidData, IDisposable
    {
        public UserDefined(string typeName, string value)
        {
            TypeName = typeName;
            FillFromString(value);
        }

        public string TypeName { get; }

        public IRapidData[] Components { get; private set; }

        /// <summary>Refills the components; once known, their number and types are kept.</summary>
        public void FillFromString(string value)
        {
            string[] items = RapidText.Split(value);
            if (Components == null)
            {
                IRapidData[] components = new IRapidData[items.Length];
                for (int i = 0; i < items.Length; i++)
                {
                    components[i] = RapidText.Infer(items[i]);
                }
                Components = components;
                return;
            }
            if (items.Length != Components.Length)
            {
                throw RobotSystem.Error(string.Format("Expected {0} components: {1}", Components.Length, value));
            }
            for (int i = 0; i < items.Length; i++)
            {
                Components[i].FillFromString(items[i]);
            }
        }

        public override string ToString()
        {
            return RapidText.Join(Array.ConvertAll(Components, c => (object)c.ToString()));
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The value of a RAPID array; indexes are 1-based, one per dimension.</summary>
    public class ArrayData : IRapidData
    {
        private readonly string _typeName;
        private readonly int[] _dims;
        private readonly IRapidData[] _items;

        internal ArrayData(string typeName, int[] dims, string value)
        {
            _typeName = typeName;
            _dims = dims;
            int length = 1;
            foreach (int d in dims)
            {
                length *= d;
            }
            _items = new IRapidData[length];
            FillFromString(value);
        }

        public int Length { get { return _items.Length; } }

        public int Rank { get { return _dims.Length; } }

        public int GetLength(int dimension) { return _dims[dimension]; }

        public IRapidData this[params int[] index]
        {
            get { return _items[Offset(index)]; }
            set { _items[Offset(index)] = value; }
        }

        private int Offset(int[] index)
        {
            if (index.Length != _dims.Length)
            {
                throw RobotSystem.Error("Wrong number of array indexes");
            }
            int offset = 0;
            for (int i = 0; i < index.Length; i++)
            {
                if (index[i] < 1 || index[i] > _dims[i])
                {
                    throw RobotSystem.Error("Array index out of range");
                }
                offset = offset * _dims[i] + index[i] - 1;
            }
            return offset;
        }

        public void FillFromString(string value)
        {
            int next = 0;
            Fill(value, 0, ref next);
        }

        private void Fill(string text, int dim, ref int next)
        {
            string[] items = RapidText.Split(text, _dims[dim]);
            foreach (string item in items)
            {
                if (dim == _dims.Length - 1)
                {
                    _items[next++] = RapidText.Create(_typeName, item);
                }
                else
                {
                    Fill(item, dim + 1, ref next);
                }
            }
        }

        public override string ToString()
        {
            int next = 0;
            return Format(0, ref next);
        }

        private string Format(int dim, ref int next)
        {
            object[] parts = new object[_dims[dim]];
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = dim == _dims.Length - 1 ? _items[next++].ToString() : Format(dim + 1, ref next);
            }
            return RapidText.Join(parts);
        }
    }
}
