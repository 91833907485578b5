// Stand-in for the robot controller API: the controller object, its state and mode, and their events.
using System;
using System.IO;
using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
using DRAVEVIO.Robotics.Controllers.EventLogDomain;
using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.Controllers.MotionDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Controllers
{
    public enum ControllerState { Unknown, Init, MotorsOff, MotorsOn, GuardStop, EmergencyStop, EmergencyStopReset, SystemFailure }

    public enum ControllerOperatingMode { NotApplicable, Init, Auto, ManualReducedSpeed, ManualFullSpeed, AutoChange, ManualFullSpeedChange }

    public enum RestartMode { Warm, Cold, Reset, ResetRapid }

    public enum Grant { AdministrateSystem, WriteIO, ModifyRapidDataValue, ExecuteProgram, ModifyConfiguration, EditRapidCode }

    public class OperatingModeChangedEventArgs : EventArgs
    {
        public OperatingModeChangedEventArgs(ControllerOperatingMode newMode) { NewOperatingMode = newMode; }
        public ControllerOperatingMode NewOperatingMode { get; }
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(ControllerState newState) { NewState = newState; }
        public ControllerState NewState { get; }
    }

    public class BackupEventArgs : EventArgs
    {
        public BackupEventArgs(bool succeeded) { Succeeded = succeeded; }
        public bool Succeeded { get; }
    }

    public delegate void OperatingModeChangedEventHandler(object sender, OperatingModeChangedEventArgs e);
    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs e);

    /// <summary>
    /// A connection to the virtual controller. All connections share the state of the robot
    /// system folder they were opened on (see <see cref="RobotSystem"/>).
    /// </summary>
    public class Controller : IDisposable
    {
        private readonly RobotSystem _system;

        public Controller()
        {
            _system = RobotSystem.Open();
        }

        public bool IsVirtual { get { return true; } }

        /// <summary>The robot system folder this controller runs.</summary>
        public string SystemPath { get { return _system.Path; } }

        public string SystemName { get { return _system.Name; } }

        public DateTime DateTime { get { return DateTime.Now; } }

        public ControllerOperatingMode OperatingMode { get { return _system.OperatingMode; } }

        public ControllerState State { get { return _system.State; } }

        public event EventHandler<OperatingModeChangedEventArgs> OperatingModeChanged
        {
            add { _system.OperatingModeChanged += value; }
            remove { _system.OperatingModeChanged -= value; }
        }

        public event EventHandler<StateChangedEventArgs> StateChanged
        {
            add { _system.StateChanged += value; }
            remove { _system.StateChanged -= value; }
        }

        public event EventHandler<BackupEventArgs> BackupFinished;

        public Rapid Rapid { get { return _system.Rapid; } }

        public IOSystem IOSystem { get { return _system.IOSystem; } }

        public ConfigurationDatabase Configuration { get { return _system.Configuration; } }

        public MotionSystem MotionSystem { get { return _system.MotionSystem; } }

        public FileSystem FileSystem { get { return _system.FileSystem; } }

        public EventLog EventLog { get { return _system.EventLog; } }

        public UserAuthorizationSystem AuthorizationSystem { get { return _system.AuthorizationSystem; } }

        public bool BackupInProgress { get { return false; } }

        /// <summary>Copies the system folder to the given folder and reports the end.</summary>
        public void Backup(string path)
        {
            string target = _system.FileSystem.ResolveRemote(path);
            CopyDirectory(_system.Path, target);
            BackupFinished?.Invoke(this, new BackupEventArgs(true));
        }

        /// <summary>A restart passes the controller through Init and leaves the motors off.</summary>
        public void Restart(RestartMode mode)
        {
            _system.SetState(ControllerState.Init);
            _system.SetState(ControllerState.MotorsOff);
        }

        /// <summary>Test hook: switches the operating mode, raising OperatingModeChanged.</summary>
        public void SetOperatingMode(ControllerOperatingMode mode)
        {
            _system.SetOperatingMode(mode);
        }

        /// <summary>Test hook: switches the controller state, raising StateChanged.</summary>
        public void SetState(ControllerState state)
        {
            _system.SetState(state);
        }

        /// <summary>
        /// Test hook: moves a mechanical unit to the given joint values (degrees, or mm for linear
        /// axes), in axis order; axes not given keep their value.
        /// </summary>
        public void MoveJoints(string mechanicalUnit, params double[] values)
        {
            _system.MotionSystem.GetUnit(mechanicalUnit).SetJoints(values);
        }

        public void Dispose()
        {
        }

        private static void CopyDirectory(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(source))
            {
                CopyDirectory(dir, Path.Combine(target, Path.GetFileName(dir)));
            }
        }
    }

    /// <summary>The grants of the logged-on user, as listed in the system file.</summary>
    public class UserAuthorizationSystem
    {
        private readonly string[] _grants;

        internal UserAuthorizationSystem(string[] grants)
        {
            _grants = grants;
        }

        public bool CheckDemandGrant(Grant grant)
        {
            return CheckDemandGrant(grant.ToString());
        }

        public bool CheckDemandGrant(string grant)
        {
            return Array.IndexOf(_grants, grant) >= 0;
        }
    }
}
