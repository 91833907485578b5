// Stand-in for the robot controller API: IO signals with values and change events.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;
using System.Xml;

namespace DRAVEVIO.Robotics.Controllers.IOSystemDomain
{
    public enum SignalType { DigitalInput, DigitalOutput, AnalogInput, AnalogOutput, GroupInput, GroupOutput }

    [Flags]
    public enum IOFilterTypes
    {
        Digital = 1,
        Analog = 2,
        Group = 4,
        Input = 8,
        Output = 16,
        All = Digital | Analog | Group | Input | Output,
    }

    public class SignalState
    {
        internal SignalState(float value) { Value = value; }
        public float Value { get; }
    }

    public class SignalChangedEventArgs : EventArgs
    {
        internal SignalChangedEventArgs(float value) { NewSignalState = new SignalState(value); }
        public SignalState NewSignalState { get; }
    }

    public delegate void SignalChangedEventHandler(object sender, SignalChangedEventArgs e);

    public class SignalCollection : ReadOnlyCollection<Signal>
    {
        internal SignalCollection(IList<Signal> signals) : base(signals) { }
    }

    /// <summary>
    /// A signal of the virtual controller. Every connection gets the same signal object; setting
    /// Value (inputs too, the IO being simulated) raises Changed on the setting thread.
    /// </summary>
    public abstract class Signal : IDisposable
    {
        private float _value;

        internal Signal(string name, SignalType type, string access)
        {
            Name = name;
            Type = type;
            Access = access;
        }

        public event SignalChangedEventHandler Changed;

        public string Name { get; }
        public SignalType Type { get; }
        internal string Access { get; }

        public virtual float Value
        {
            get { return _value; }
            set
            {
                float v = Normalize(value);
                if (v == _value)
                {
                    return;
                }
                _value = v;
                Changed?.Invoke(this, new SignalChangedEventArgs(v));
            }
        }

        protected virtual float Normalize(float value)
        {
            return value;
        }

        public void Dispose()
        {
        }
    }

    public class DigitalSignal : Signal
    {
        internal DigitalSignal(string name, SignalType type, string access) : base(name, type, access) { }

        protected override float Normalize(float value)
        {
            return value != 0 ? 1 : 0;
        }

        public void Set() { Value = 1; }

        public void Reset() { Value = 0; }

        public void Invert() { Value = Value > 0 ? 0 : 1; }

        /// <summary>Sets the signal, and resets it after the given milliseconds.</summary>
        public void Pulse(int milliseconds)
        {
            Value = 1;
            Timer timer = null;
            timer = new Timer(state =>
            {
                Value = 0;
                timer.Dispose();
            }, null, milliseconds, Timeout.Infinite);
        }
    }

    public class AnalogSignal : Signal
    {
        internal AnalogSignal(string name, SignalType type, string access) : base(name, type, access) { }
    }

    public class GroupSignal : Signal
    {
        internal GroupSignal(string name, SignalType type, string access) : base(name, type, access) { }

        protected override float Normalize(float value)
        {
            return value < 0 ? 0 : (float)Math.Floor(value);
        }

        public uint GroupValue
        {
            get { return (uint)Value; }
            set { Value = value; }
        }
    }

    public class IOSystem : IDisposable
    {
        private readonly List<Signal> _signals = new List<Signal>();

        internal IOSystem()
        {
        }

        internal IEnumerable<Signal> All { get { return _signals; } }

        /// <summary>The signal with that name, or null when there is none.</summary>
        public Signal GetSignal(string name)
        {
            return _signals.Find(s => s.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        public SignalCollection GetSignals(IOFilterTypes filter)
        {
            return new SignalCollection(_signals.FindAll(s => Matches(s.Type, filter)));
        }

        public void Dispose()
        {
        }

        private static bool Matches(SignalType type, IOFilterTypes filter)
        {
            bool input = type == SignalType.DigitalInput || type == SignalType.AnalogInput || type == SignalType.GroupInput;
            IOFilterTypes kind = type == SignalType.DigitalInput || type == SignalType.DigitalOutput ? IOFilterTypes.Digital
                : type == SignalType.AnalogInput || type == SignalType.AnalogOutput ? IOFilterTypes.Analog : IOFilterTypes.Group;
            IOFilterTypes kinds = filter & (IOFilterTypes.Digital | IOFilterTypes.Analog | IOFilterTypes.Group);
            IOFilterTypes directions = filter & (IOFilterTypes.Input | IOFilterTypes.Output);
            return (kinds == 0 || (kinds & kind) != 0) &&
                (directions == 0 || (directions & (input ? IOFilterTypes.Input : IOFilterTypes.Output)) != 0);
        }

        /// <summary>Adds a signal from the system file: name, type DI/DO/AI/AO/GI/GO, value, access.</summary>
        internal void Add(XmlElement e)
        {
            string name = e.GetAttribute("name");
            string access = e.HasAttribute("access") ? e.GetAttribute("access") : "Default";
            Signal signal;
            switch (e.GetAttribute("type"))
            {
                case "DI": signal = new DigitalSignal(name, SignalType.DigitalInput, access); break;
                case "DO": signal = new DigitalSignal(name, SignalType.DigitalOutput, access); break;
                case "AI": signal = new AnalogSignal(name, SignalType.AnalogInput, access); break;
                case "AO": signal = new AnalogSignal(name, SignalType.AnalogOutput, access); break;
                case "GI": signal = new GroupSignal(name, SignalType.GroupInput, access); break;
                case "GO": signal = new GroupSignal(name, SignalType.GroupOutput, access); break;
                default: throw RobotSystem.Error("Unknown type of signal " + name);
            }
            if (e.HasAttribute("value"))
            {
                signal.Value = float.Parse(e.GetAttribute("value"), NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            _signals.RemoveAll(s => s.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            _signals.Add(signal);
        }
    }
}
