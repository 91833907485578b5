// Stand-in for the robot controller API: the virtual controller's state, loaded from a robot system folder.
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
using DRAVEVIO.Robotics.Controllers.EventLogDomain;
using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.Controllers.MotionDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Controllers
{
    /// <summary>
    /// The state of one robot system folder: system.xml, merged with any system.*.xml beside it
    /// (each with the same layout, e.g. a second robot task). Every Controller opened while the
    /// folder and its system files are unchanged shares the same state.
    /// </summary>
    internal sealed class RobotSystem
    {
        public const string EnvironmentVariable = "TPSVIEW_ROBOT_SYSTEM";

        private static readonly object OpenLock = new object();
        private static RobotSystem _current;

        private readonly string _stamp;

        public string Path { get; }
        public string Name { get; private set; }
        public string SerialNumber { get; private set; }
        public string[] Options { get; private set; }
        public ControllerOperatingMode OperatingMode { get; private set; }
        public ControllerState State { get; private set; }

        public Rapid Rapid { get; }
        public IOSystem IOSystem { get; }
        public ConfigurationDatabase Configuration { get; }
        public MotionSystem MotionSystem { get; }
        public FileSystem FileSystem { get; }
        public EventLog EventLog { get; }
        public UserAuthorizationSystem AuthorizationSystem { get; private set; }

        public event EventHandler<OperatingModeChangedEventArgs> OperatingModeChanged;
        public event EventHandler<StateChangedEventArgs> StateChanged;

        /// <summary>The system the next Controller connects to.</summary>
        public static RobotSystem Open()
        {
            lock (OpenLock)
            {
                string path = FindSystemFolder();
                if (_current == null || _current.Path != path || _current._stamp != Stamp(path))
                {
                    _current = new RobotSystem(path);
                }
                return _current;
            }
        }

        /// <summary>
        /// The folder named by TPSVIEW_ROBOT_SYSTEM, else the first stubs/system folder found
        /// walking up from this assembly's folder.
        /// </summary>
        private static string FindSystemFolder()
        {
            string env = Environment.GetEnvironmentVariable(EnvironmentVariable);
            if (!string.IsNullOrEmpty(env))
            {
                return System.IO.Path.GetFullPath(env);
            }
            string dir = System.IO.Path.GetDirectoryName(typeof(RobotSystem).Assembly.Location);
            while (!string.IsNullOrEmpty(dir))
            {
                string candidate = System.IO.Path.Combine(dir, "stubs", "system");
                if (Directory.Exists(candidate))
                {
                    return candidate;
                }
                dir = System.IO.Path.GetDirectoryName(dir);
            }
            throw Error("No robot system folder found: set " + EnvironmentVariable);
        }

        private static string[] SystemFiles(string path)
        {
            string main = System.IO.Path.Combine(path, "system.xml");
            if (!File.Exists(main))
            {
                throw Error("Missing system file " + main);
            }
            string[] extra = Directory.GetFiles(path, "system.*.xml");
            Array.Sort(extra, StringComparer.Ordinal);
            return new[] { main }.Concat(extra).ToArray();
        }

        private static string Stamp(string path)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string file in SystemFiles(path))
            {
                sb.Append(file).Append('|').Append(File.GetLastWriteTimeUtc(file).Ticks).Append(';');
            }
            return sb.ToString();
        }

        private RobotSystem(string path)
        {
            Path = path;
            _stamp = Stamp(path);
            DateTime loadTime = DateTime.Now;

            Rapid = new Rapid(this);
            IOSystem = new IOSystem();
            Configuration = new ConfigurationDatabase(this);
            MotionSystem = new MotionSystem();
            FileSystem = new FileSystem(path);
            EventLog = new EventLog();

            bool first = true;
            foreach (string file in SystemFiles(path))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(file);
                XmlElement root = doc.DocumentElement;
                if (first)
                {
                    Name = root.GetAttribute("name");
                    SerialNumber = root.GetAttribute("serialNumber");
                    Options = Words(root.GetAttribute("options"));
                    AuthorizationSystem = new UserAuthorizationSystem(Words(root.GetAttribute("grants")));
                    OperatingMode = (ControllerOperatingMode)Enum.Parse(typeof(ControllerOperatingMode), root.GetAttribute("operatingMode"));
                    State = (ControllerState)Enum.Parse(typeof(ControllerState), root.GetAttribute("state"));
                    first = false;
                }
                foreach (XmlElement e in root.SelectNodes("MechanicalUnits/MechanicalUnit"))
                {
                    MotionSystem.Add(new MechanicalUnit(e));
                }
                foreach (XmlElement e in root.SelectNodes("Tasks/Task"))
                {
                    Rapid.AddTask(e);
                }
                foreach (XmlElement e in root.SelectNodes("Signals/Signal"))
                {
                    IOSystem.Add(e);
                }
                foreach (XmlElement e in root.SelectNodes("Configuration/*/*"))
                {
                    Configuration.Add(e);
                }
                foreach (XmlElement e in root.SelectNodes("EventLog/Category"))
                {
                    EventLog.AddCategory(e, loadTime);
                }
            }
            Configuration.AddSignals(IOSystem);
        }

        internal static string[] Words(string text)
        {
            return text.Split(new[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public void SetOperatingMode(ControllerOperatingMode mode)
        {
            if (OperatingMode == mode)
            {
                return;
            }
            OperatingMode = mode;
            OperatingModeChanged?.Invoke(this, new OperatingModeChangedEventArgs(mode));
        }

        public void SetState(ControllerState state)
        {
            if (State == state)
            {
                return;
            }
            State = state;
            StateChanged?.Invoke(this, new StateChangedEventArgs(state));
        }

        /// <summary>The error a controller reports, named after the calling member.</summary>
        public static GeneralException Error(string message, [CallerMemberName] string method = "")
        {
            return new GeneralException(message, method, "Controller", string.Empty);
        }
    }
}
