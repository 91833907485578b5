// Stand-in for the robot controller API: the RAPID domain (tasks, execution, program pointer, data, symbol search).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    /// <summary>
    /// Models a robot controller's program domain in memory. Rapid holds tasks built from XML
    /// elements, and each task holds modules parsed from RAPID text. Calling a routine records
    /// "TASK/ROUTINE" and moves the program pointer to it. Running that routine ends at once, after
    /// a timer, or only when stopped, as RoutineDuration sets. At its end, each MoveAbsJ or
    /// MoveExtJ statement with a named jointtarget moves the task's units through the owner's
    /// motion system, and the pointer goes back to main. State changes happen under the shared
    /// SyncRoot lock, and their events are raised after it is released. Data handles look up their
    /// declaration again on each access and write values back as text.
    /// </summary>
    public enum ExecutionStatus { Unknown, Running, Stopped }

    public enum ExecutionState { Uninitialized, Running, Stopped }

    public enum ExecutionType { None, Continuous, Once, StepIn, StepOver, StepOut }

    public enum TaskType { Normal, Static, SemiStatic }

    public enum StopMode { Cycle, Instruction, Immediate }

    public enum StartResult { Ok, NotMechanicalUnitActivate, Error }

    public enum RegainMode { Regain, Continue, Reset, Clear }

    public enum RapidLoadMode { Add, Replace }

    public enum SymbolSearchMethod { Block, Scope }

    [Flags]
    public enum SymbolTypes
    {
        None = 0,
        Constant = 1,
        Variable = 2,
        Persistent = 4,
        Function = 8,
        Procedure = 16,
        Trap = 32,
        Data = Constant | Variable | Persistent,
        Routine = Function | Procedure | Trap,
        Any = Data | Routine,
    }

    public class ExecutionStatusChangedEventArgs : EventArgs
    {
        public ExecutionStatusChangedEventArgs(ExecutionStatus newStatus) { NewStatus = newStatus; }
        public ExecutionStatus NewStatus { get; }
    }

    public class ExecutionStateChangedEventArgs : EventArgs
    {
        public ExecutionStateChangedEventArgs(ExecutionState state) { ExecutionState = state; }
        public ExecutionState ExecutionState { get; }
    }

    public class PPChangedEventArgs : EventArgs
    {
        public PPChangedEventArgs(ProgramPointer pointer) { ProgramPointer = pointer; }
        public ProgramPointer ProgramPointer { get; }
    }

    public delegate void ExecutionStateChangedEventHandler(object sender, ExecutionStateChangedEventArgs e);
    public delegate void PPChangedEventHandler(object sender, PPChangedEventArgs e);

    /// <summary>A place in a module: empty Module and Routine when the task has no pointer.</summary>
    public class ProgramPointer
    {
        internal static readonly ProgramPointer Empty = new ProgramPointer(string.Empty, string.Empty, new TextPosition(), new TextPosition());

        internal ProgramPointer(string module, string routine, TextPosition start, TextPosition end)
        {
            Module = module;
            Routine = routine;
            Start = start;
            End = end;
        }

        public string Module { get; }
        public string Routine { get; }
        public TextPosition Start { get; }
        public TextPosition End { get; }
    }

    public class RapidDataType
    {
        internal RapidDataType(string name) { Name = name; }
        public string Name { get; }
    }

    public class RapidSymbol : IDisposable
    {
        internal RapidSymbol(string name, SymbolTypes type, string dataType, string[] scope)
        {
            Name = name;
            Type = type;
            DataType = dataType;
            Scope = scope;
        }

        public string Name { get; }
        public SymbolTypes Type { get; }
        public string DataType { get; }

        /// <summary>Task, module[, routine], name.</summary>
        public string[] Scope { get; }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// What a symbol search returns. Block searches keep to the Local/Global flags; Scope
    /// searches return everything seen from the task. Recursive also takes routine data.
    /// </summary>
    public class RapidSymbolSearchProperties
    {
        public static RapidSymbolSearchProperties CreateDefault()
        {
            return new RapidSymbolSearchProperties
            {
                SearchMethod = SymbolSearchMethod.Block,
                SymbolType = SymbolTypes.Any,
                Recursive = true,
                GlobalRapidSymbol = true,
                LocalRapidSymbol = true,
                IsInUse = true,
            };
        }

        public SymbolSearchMethod SearchMethod { get; set; }
        public SymbolTypes SymbolType { get; set; }
        public bool Recursive { get; set; }
        public bool GlobalRapidSymbol { get; set; }
        public bool LocalRapidSymbol { get; set; }
        public bool IsInUse { get; set; }
    }

    /// <summary>
    /// The RAPID domain. Routine calls are recorded in CalledRoutines; RoutineDuration sets how
    /// long a started routine runs: 0 completes at once, more than 0 after that many
    /// milliseconds, less than 0 only when stopped or cancelled.
    /// </summary>
    public class Rapid : IDisposable
    {
        private readonly List<Task> _tasks = new List<Task>();
        private readonly List<string> _calls = new List<string>();
        private ExecutionStatus _status = ExecutionStatus.Stopped;

        internal Rapid(RobotSystem owner)
        {
            Owner = owner;
        }

        internal RobotSystem Owner { get; }
        internal object SyncRoot { get; } = new object();

        public event EventHandler<ExecutionStatusChangedEventArgs> ExecutionStatusChanged;

        public ExecutionStatus ExecutionStatus { get { return _status; } }

        /// <summary>Test hook: how long a started routine runs, in milliseconds.</summary>
        public int RoutineDuration { get; set; }

        /// <summary>Test hook: every routine call so far, as "TASK/ROUTINE".</summary>
        public ReadOnlyCollection<string> CalledRoutines
        {
            get { lock (SyncRoot) { return new List<string>(_calls).AsReadOnly(); } }
        }

        public Task GetTask(string name)
        {
            Task task = _tasks.Find(t => t.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (task == null)
            {
                throw RobotSystem.Error("No RAPID task " + name);
            }
            return task;
        }

        public Task[] GetTasks()
        {
            return _tasks.ToArray();
        }

        /// <summary>
        /// The data at a path: name (global data of any task), task/module/name, or
        /// task/module/routine/name. Null when there is no such data.
        /// </summary>
        public RapidData GetRapidData(params string[] path)
        {
            switch (path.Length)
            {
                case 1:
                    foreach (Task t in _tasks)
                    {
                        foreach (Module m in t.Modules)
                        {
                            DataDecl d = m.FindData(null, path[0]);
                            if (d != null && !d.IsLocal)
                            {
                                return new RapidData(m, null, d.Name);
                            }
                        }
                    }
                    return null;
                case 3:
                case 4:
                    Module module = GetTask(path[0]).GetModule(path[1]);
                    string routine = path.Length == 4 ? path[2] : null;
                    DataDecl data = module == null ? null : module.FindData(routine, path[path.Length - 1]);
                    return data == null ? null : new RapidData(module, routine, data.Name);
                default:
                    throw RobotSystem.Error("Bad RAPID data path");
            }
        }

        public RapidDataType GetRapidDataType(params string[] path)
        {
            RapidData data = GetRapidData(path);
            if (data == null)
            {
                throw RobotSystem.Error("No RAPID data " + string.Join("/", path));
            }
            return new RapidDataType(data.RapidType);
        }

        public void ResetProgramPointer()
        {
            foreach (Task t in _tasks)
            {
                if (t.TaskType == TaskType.Normal)
                {
                    t.ResetProgramPointer();
                }
            }
        }

        /// <summary>Starts the normal tasks at their program pointer.</summary>
        public void Start()
        {
            foreach (Task t in _tasks)
            {
                if (t.TaskType == TaskType.Normal)
                {
                    t.Start();
                }
            }
        }

        public void Stop()
        {
            Stop(StopMode.Instruction);
        }

        /// <summary>
        /// This stub ignores the mode: every task stops where it is, whatever StopMode is given.
        /// The controller API uses the mode to choose between stopping at the end of the cycle,
        /// after the current instruction, or at once.
        /// </summary>
        public void Stop(StopMode mode)
        {
            foreach (Task t in _tasks)
            {
                t.Halt();
            }
        }

        /// <summary>
        /// Does nothing in this stub, and the same holds for the other Dispose methods here. The
        /// controller API uses Dispose to release the controller resources the object holds.
        /// </summary>
        public void Dispose()
        {
        }

        internal void AddTask(XmlElement e)
        {
            string name = e.GetAttribute("name");
            Task task = _tasks.Find(t => t.Name == name);
            if (task == null)
            {
                task = new Task(this, name, e.HasAttribute("type") ? (TaskType)Enum.Parse(typeof(TaskType), e.GetAttribute("type")) : TaskType.Normal);
                _tasks.Add(task);
            }
            foreach (XmlElement m in e.SelectNodes("Module"))
            {
                task.Add(new Module(task, m.InnerText.Trim()));
            }
        }

        internal void RecordCall(string task, string routine)
        {
            _calls.Add(task + "/" + routine);
        }

        /// <summary>Recomputes the status from the tasks and raises ExecutionStatusChanged on a change.</summary>
        internal void UpdateStatus()
        {
            ExecutionStatus status;
            lock (SyncRoot)
            {
                status = _tasks.Any(t => t.ExecutionState == ExecutionState.Running) ? ExecutionStatus.Running : ExecutionStatus.Stopped;
                if (status == _status)
                {
                    return;
                }
                _status = status;
            }
            ExecutionStatusChanged?.Invoke(this, new ExecutionStatusChangedEventArgs(status));
        }
    }

    /// <summary>
    /// A RAPID task. A called routine keeps the task in Continuous execution type until it ends
    /// or is cancelled; when it ends, its MoveAbsJ/MoveExtJ to named jointtarget data move the
    /// task's mechanical units.
    /// </summary>
    public class Task : IDisposable
    {
        private static readonly Regex MoveRx = new Regex(@"^\s*(MoveAbsJ|MoveExtJ)\s+(\w+)", RegexOptions.IgnoreCase);

        private readonly Rapid _rapid;
        private readonly List<Module> _modules = new List<Module>();
        private Module _runModule;
        private RoutineDecl _runRoutine;
        private bool _inCall;
        private Timer _timer;
        private ProgramPointer _pointer = ProgramPointer.Empty;

        internal Task(Rapid rapid, string name, TaskType type)
        {
            _rapid = rapid;
            Name = name;
            TaskType = type;
            ExecutionState = ExecutionState.Stopped;
            ExecutionType = ExecutionType.None;
            MotionPointer = ProgramPointer.Empty;
            ProgramName = string.Empty;
        }

        internal RobotSystem Owner { get { return _rapid.Owner; } }
        internal IEnumerable<Module> Modules { get { return _modules.ToArray(); } }

        public event ExecutionStateChangedEventHandler ExecutionStateChanged;
        public event PPChangedEventHandler ProgramPointerChanged;

        public string Name { get; }
        public TaskType TaskType { get; }
        public ExecutionState ExecutionState { get; private set; }
        public ExecutionType ExecutionType { get; private set; }
        public string ProgramName { get; set; }
        public ProgramPointer ProgramPointer { get { return _pointer; } }

        /// <summary>The target of the last move instruction executed.</summary>
        public ProgramPointer MotionPointer { get; private set; }

        public Module GetModule(string name)
        {
            return _modules.Find(m => m.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        public Module[] GetModules()
        {
            return _modules.ToArray();
        }

        public void LoadModuleFromFile(string fileName, RapidLoadMode mode)
        {
            string path = Owner.FileSystem.ResolveRemote(fileName);
            if (!File.Exists(path))
            {
                throw RobotSystem.Error("No module file " + fileName);
            }
            Module module = new Module(this, File.ReadAllText(path));
            Module old = GetModule(module.Name);
            if (old != null)
            {
                if (mode != RapidLoadMode.Replace)
                {
                    throw RobotSystem.Error("Module " + module.Name + " is already loaded in " + Name);
                }
                _modules.Remove(old);
            }
            Add(module);
        }

        /// <summary>Loads a module file as the program; Replace removes the program modules first.</summary>
        public void LoadProgramFromFile(string fileName, RapidLoadMode mode)
        {
            if (mode == RapidLoadMode.Replace)
            {
                DeleteProgram();
            }
            LoadModuleFromFile(fileName, mode);
            ProgramName = Path.GetFileNameWithoutExtension(fileName);
        }

        public void SaveProgramToFile(string directory)
        {
            string dir = Owner.FileSystem.ResolveRemote(directory);
            Directory.CreateDirectory(dir);
            foreach (Module m in _modules.Where(m => m.ModuleType == ModuleType.ProgramModule))
            {
                m.SaveToFile(Path.Combine(dir, m.Name + ".mod"));
            }
        }

        public void DeleteProgram()
        {
            _modules.RemoveAll(m => m.ModuleType == ModuleType.ProgramModule);
            lock (_rapid.SyncRoot)
            {
                _inCall = false;
                _runRoutine = null;
                ExecutionType = ExecutionType.None;
                _pointer = ProgramPointer.Empty;
            }
        }

        public RapidSymbol[] SearchRapidSymbol(RapidSymbolSearchProperties properties, string dataType, string regex)
        {
            Regex r = string.IsNullOrEmpty(regex) ? null : new Regex(regex, RegexOptions.IgnoreCase);
            List<RapidSymbol> found = new List<RapidSymbol>();
            foreach (Module m in _modules)
            {
                foreach (DataDecl d in m.Data)
                {
                    if ((d.Routine != null && !properties.Recursive) ||
                        !Visible(properties, d.IsLocal || d.Routine != null) ||
                        (properties.SymbolType & d.Storage) == 0 ||
                        (!string.IsNullOrEmpty(dataType) && !d.TypeName.Equals(dataType, StringComparison.OrdinalIgnoreCase)) ||
                        (r != null && !r.IsMatch(d.Name)))
                    {
                        continue;
                    }
                    string[] scope = d.Routine == null ? new[] { Name, m.Name, d.Name } : new[] { Name, m.Name, d.Routine, d.Name };
                    found.Add(new RapidSymbol(d.Name, d.Storage, d.TypeName, scope));
                }
                foreach (RoutineDecl rt in m.Routines)
                {
                    if (!string.IsNullOrEmpty(dataType) || !Visible(properties, rt.IsLocal) ||
                        (properties.SymbolType & rt.Kind) == 0 || (r != null && !r.IsMatch(rt.Name)))
                    {
                        continue;
                    }
                    found.Add(new RapidSymbol(rt.Name, rt.Kind, string.Empty, new[] { Name, m.Name, rt.Name }));
                }
            }
            return found.ToArray();
        }

        private static bool Visible(RapidSymbolSearchProperties properties, bool local)
        {
            return properties.SearchMethod == SymbolSearchMethod.Scope ||
                (local ? properties.LocalRapidSymbol : properties.GlobalRapidSymbol);
        }

        /// <summary>The current joints of the task's mechanical units.</summary>
        public JointTarget GetJointTarget()
        {
            return Owner.MotionSystem.GetJointTarget(Name);
        }

        /// <summary>The current tool position of the task's robot, in the work object.</summary>
        public RobTarget GetRobTarget(string tool, string wobj)
        {
            object toolData = FindValue(tool, "tooldata", null, null);
            UserDefined wobjData = FindValue(wobj, "wobjdata", null, null) as UserDefined;
            if (toolData == null || wobjData == null || wobjData.Components.Length != 5)
            {
                throw RobotSystem.Error(string.Format("No tooldata {0} or wobjdata {1} in {2}", tool, wobj, Name));
            }
            Pose uframe = new Pose();
            Pose oframe = new Pose();
            uframe.FillFromString(wobjData.Components[3].ToString());
            oframe.FillFromString(wobjData.Components[4].ToString());
            return Owner.MotionSystem.GetRobTarget(Name, ((ToolData)toolData).Tframe, uframe, oframe);
        }

        /// <summary>Sets the program pointer into the routine, without starting it.</summary>
        public StartResult CallRoutine(string routine)
        {
            Call(routine);
            return StartResult.Ok;
        }

        /// <summary>Sets the program pointer into the routine and starts it.</summary>
        public StartResult CallRoutine(string routine, RegainMode mode)
        {
            // This stub ignores the RegainMode argument and starts the routine the same way for
            // any mode. The result is Ok whenever no exception is thrown. The controller API uses
            // the regain mode to decide how motion resumes before the routine starts.
            Call(routine);
            Run();
            return StartResult.Ok;
        }

        public void CancelRoutine()
        {
            lock (_rapid.SyncRoot)
            {
                if (!_inCall)
                {
                    throw RobotSystem.Error("No routine call to cancel in " + Name);
                }
                EndRun();
            }
            RaiseState();
            RaisePointer();
        }

        public void ResetProgramPointer()
        {
            SetProgramPointer(null, "main");
        }

        public void SetProgramPointer(string moduleName, string routineName)
        {
            lock (_rapid.SyncRoot)
            {
                if (ExecutionState == ExecutionState.Running)
                {
                    throw RobotSystem.Error("Task " + Name + " is running");
                }
                Module module;
                RoutineDecl routine = FindRoutine(moduleName, routineName, out module);
                if (routine == null)
                {
                    throw RobotSystem.Error(string.Format("No routine {0} in task {1}", routineName, Name));
                }
                _inCall = false;
                _runRoutine = null;
                ExecutionType = ExecutionType.None;
                _pointer = PointerAt(module, routine);
            }
            RaisePointer();
        }

        public void Dispose()
        {
        }

        internal void Add(Module module)
        {
            _modules.Add(module);
            if (_pointer == ProgramPointer.Empty)
            {
                Module m;
                RoutineDecl main = FindRoutine(null, "main", out m);
                _pointer = main == null ? ProgramPointer.Empty : PointerAt(m, main);
            }
        }

        /// <summary>Starts the called routine, or main when no routine is called.</summary>
        internal void Start()
        {
            lock (_rapid.SyncRoot)
            {
                if (ExecutionState == ExecutionState.Running)
                {
                    return;
                }
                if (_runRoutine == null)
                {
                    _runRoutine = FindRoutine(null, "main", out _runModule);
                    if (_runRoutine == null)
                    {
                        throw RobotSystem.Error("No routine main in task " + Name);
                    }
                }
            }
            Run();
        }

        /// <summary>Stops a running routine where it is; a called routine stays called.</summary>
        internal void Halt()
        {
            lock (_rapid.SyncRoot)
            {
                if (ExecutionState != ExecutionState.Running)
                {
                    return;
                }
                StopTimer();
                ExecutionState = ExecutionState.Stopped;
            }
            RaiseState();
        }

        private void Call(string routineName)
        {
            lock (_rapid.SyncRoot)
            {
                if (ExecutionState == ExecutionState.Running)
                {
                    throw RobotSystem.Error("Task " + Name + " is running");
                }
                Module module;
                RoutineDecl routine = FindRoutine(null, routineName, out module);
                if (routine == null)
                {
                    throw RobotSystem.Error(string.Format("No routine {0} in task {1}", routineName, Name));
                }
                _rapid.RecordCall(Name, routine.Name);
                _inCall = true;
                _runModule = module;
                _runRoutine = routine;
                ExecutionType = ExecutionType.Continuous;
                _pointer = PointerAt(module, routine);
            }
            RaisePointer();
        }

        private void Run()
        {
            int duration;
            lock (_rapid.SyncRoot)
            {
                StopTimer();
                ExecutionState = ExecutionState.Running;
                duration = _rapid.RoutineDuration;
                if (duration > 0)
                {
                    _timer = new Timer(CompleteOnTimer, null, duration, Timeout.Infinite);
                }
            }
            RaiseState();
            if (duration == 0)
            {
                Complete();
            }
        }

        private void CompleteOnTimer(object state)
        {
            try
            {
                Complete();
            }
            catch (GeneralException)
            {
                // The routine has ended all the same; there is no caller to report to.
            }
        }

        /// <summary>Runs the routine's moves and ends it, leaving the pointer at main.</summary>
        private void Complete()
        {
            Module module;
            RoutineDecl routine;
            lock (_rapid.SyncRoot)
            {
                if (ExecutionState != ExecutionState.Running || _runRoutine == null)
                {
                    return;
                }
                StopTimer();
                module = _runModule;
                routine = _runRoutine;
            }
            try
            {
                foreach (KeyValuePair<int, string> statement in routine.Statements)
                {
                    Match m = MoveRx.Match(statement.Value);
                    if (!m.Success)
                    {
                        continue;
                    }
                    string targetName = m.Groups[2].Value;
                    object target = FindValue(targetName, "jointtarget", module, routine.Name);
                    if (target == null)
                    {
                        throw RobotSystem.Error("No jointtarget " + targetName + " in task " + Name);
                    }
                    Owner.MotionSystem.Move(Name, (JointTarget)target, m.Groups[1].Value.Equals("MoveAbsJ", StringComparison.OrdinalIgnoreCase));
                    string line = module.Line(statement.Key);
                    int column = line.IndexOf(targetName, line.IndexOf(m.Groups[1].Value, StringComparison.OrdinalIgnoreCase) + m.Groups[1].Length, StringComparison.Ordinal) + 1;
                    MotionPointer = new ProgramPointer(module.Name, routine.Name,
                        new TextPosition(statement.Key + 1, column), new TextPosition(statement.Key + 1, column + targetName.Length));
                }
            }
            finally
            {
                lock (_rapid.SyncRoot)
                {
                    EndRun();
                }
                RaiseState();
                RaisePointer();
            }
        }

        private void EndRun()
        {
            StopTimer();
            ExecutionState = ExecutionState.Stopped;
            ExecutionType = ExecutionType.None;
            _inCall = false;
            _runRoutine = null;
            Module m;
            RoutineDecl main = FindRoutine(null, "main", out m);
            _pointer = main == null ? ProgramPointer.Empty : PointerAt(m, main);
        }

        private void StopTimer()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        private void RaiseState()
        {
            _rapid.UpdateStatus();
            ExecutionStateChanged?.Invoke(this, new ExecutionStateChangedEventArgs(ExecutionState));
        }

        private void RaisePointer()
        {
            ProgramPointerChanged?.Invoke(this, new PPChangedEventArgs(_pointer));
        }

        private static ProgramPointer PointerAt(Module module, RoutineDecl routine)
        {
            return new ProgramPointer(module.Name, routine.Name,
                new TextPosition(routine.FirstLine + 1, 1), new TextPosition(routine.FirstLine + 1, 1));
        }

        private RoutineDecl FindRoutine(string moduleName, string routineName, out Module module)
        {
            foreach (Module m in _modules)
            {
                if (moduleName != null && !m.Name.Equals(moduleName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                RoutineDecl r = m.FindRoutine(routineName);
                if (r != null)
                {
                    module = m;
                    return r;
                }
            }
            module = null;
            return null;
        }

        /// <summary>
        /// The value of data seen from a routine: its routine data, then its module's data, then
        /// global data of the task. Null when not found.
        /// </summary>
        internal object FindValue(string name, string typeName, Module module, string routine)
        {
            DataDecl d = null;
            if (module != null)
            {
                d = (routine == null ? null : module.FindData(routine, name)) ?? module.FindData(null, name);
            }
            foreach (Module m in _modules)
            {
                if (d != null)
                {
                    break;
                }
                d = m.FindData(null, name);
                if (d != null && d.IsLocal && m != module)
                {
                    d = null;
                }
            }
            if (d == null || d.Dims != null || !d.TypeName.Equals(typeName, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return RapidText.Create(d.TypeName, d.ValueText);
        }
    }

    /// <summary>A handle on a data declaration; reads parse its current value text.</summary>
    public class RapidData : IDisposable
    {
        private readonly Module _module;
        private readonly string _routine;

        internal RapidData(Module module, string routine, string name)
        {
            _module = module;
            _routine = routine;
            Name = name;
        }

        public string Name { get; }

        private DataDecl Decl
        {
            get
            {
                DataDecl d = _module.FindData(_routine, Name);
                if (d == null)
                {
                    throw RobotSystem.Error("RAPID data " + Name + " no longer exists");
                }
                return d;
            }
        }

        public string RapidType { get { return Decl.TypeName; } }

        /// <summary>Constant, Variable or Persistent.</summary>
        public SymbolTypes Type { get { return Decl.Storage; } }

        public bool IsArray { get { return Decl.Dims != null; } }

        public IRapidData Value
        {
            get
            {
                DataDecl d = Decl;
                return d.Dims != null ? new ArrayData(d.TypeName, d.Dims, d.ValueText) : RapidText.Create(d.TypeName, d.ValueText);
            }
            set
            {
                DataDecl d = Decl;
                if (d.Storage == SymbolTypes.Constant)
                {
                    throw RobotSystem.Error("RAPID data " + Name + " is a constant");
                }
                string text = value.ToString();
                IRapidData check = d.Dims != null ? new ArrayData(d.TypeName, d.Dims, text) : RapidText.Create(d.TypeName, text);
                _module.WriteValue(d, check.ToString());
            }
        }

        public IRapidData ReadItem(params int[] index)
        {
            return ((ArrayData)Value)[index];
        }

        public void WriteItem(IRapidData value, params int[] index)
        {
            ArrayData array = (ArrayData)Value;
            array[index] = value;
            Value = array;
        }

        public void Dispose()
        {
        }
    }
}
