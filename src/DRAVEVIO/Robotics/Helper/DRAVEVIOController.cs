namespace DRAVEVIO.Robotics.Helper
{
    #region Using directives

    using DRAVEVIO.Robotics.Controllers;
    using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
    using DRAVEVIO.Robotics.Controllers.Discovery;
    using DRAVEVIO.Robotics.Controllers.EventLogDomain;
    using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
    using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
    using DRAVEVIO.Robotics.Controllers.MotionDomain;
    using DRAVEVIO.Robotics.Controllers.RapidDomain;
    using DRAVEVIO.Robotics.Controllers.SafeMoveDomain;
    using DRAVEVIO.Robotics.Controllers.SystemInfoDomain;
    using DRAVEVIO.Robotics.Diagnostics;
    using DRAVEVIO.Robotics.Tps.Resources;
    using DRAVEVIO.Robotics.Tps.Windows.Forms;
    using System;
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Xml;
    using RapidDomain = DRAVEVIO.Robotics.Controllers.RapidDomain;
    using MotionDomain = DRAVEVIO.Robotics.Controllers.MotionDomain;
    using String = System.String;

    #endregion

    #region DRAVEVIOController

    /// <summary>
    /// Encapsulate the controller object controlling a process to communicate with a remote controller.
    /// </summary>
    public class DRAVEVIOController : IDisposable
    {
        #region data

        private static DRAVEVIOController _dravevioController = null;   // singleton object
        private Controller _dravevioCtrl = null;       // Controller object
        private Timer _timUpdateTimer1;
        private Timer _timUpdateTimer2;
        private DigitalSignal _doSignal = null;

        private string _strCallRoutineName = "";
        private string _strCallRoutineTaskName = "";

        private ControllerState m_controllerState;
        private ControllerOperatingMode m_controllerOperatingMode;
        private RapidDomain.ExecutionStatus m_controllerExecutionStatus;
        #endregion

        #region events
        /// <summary>
        /// Event raised when backup is finished
        /// </summary>
        public event EventHandler<BackupEventArgs> BackupFinished;
        /// <summary>
        /// Raised when RAPID execution status has changed (Running, Stopped, Executing)
        /// </summary>
        public event EventHandler<DRAVEVIO.Robotics.Controllers.RapidDomain.ExecutionStatusChangedEventArgs> RapidExecStatusChanged;
        /// <summary>
        /// Raised every second while update timer 1 is running
        /// </summary>
        public event EventHandler TimerUpdate1Event;
        /// <summary>
        /// Raised every second while update timer 2 is running
        /// </summary>
        public event EventHandler TimerUpdate2Event;
        /// <summary>
        /// Raised when new Event Log message is generated
        /// </summary>
        public event EventHandler<MessageWrittenEventArgs> SystemFailMessageChanged;
        /// <summary>
        /// Raised when Controller operating mode has changed
        /// </summary>
        public event EventHandler<OperatingModeChangedEventArgs> CtrlOpModeChanged;
        /// <summary>
        /// Raised when Controller state has changed
        /// </summary>
        public event EventHandler<StateChangedEventArgs> CtrlStateChanged;

        #endregion

        #region singleton access
        /// <summary>
        /// Return an instance of an IRC5 database object
        /// </summary>
        /// <returns> an instance of an IRC5 database object</returns>
        public static DRAVEVIOController GetInstance()
        {
            try
            {
                // The lock makes sure concurrent first calls create only one instance.
                lock (ObjLock)
                {
                    // Dispose sets _dravevioController back to null, so the next call after Dispose
                    // builds a fresh instance.
                    return _dravevioController ?? (_dravevioController = new DRAVEVIOController());
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException("DravevioController", "GetInstance", Ex);
                // Avoid compiler warning.
                throw;
            }
        }
        #endregion

        #region Constructors and destructors

        ///<summary>
        /// Constructor
        ///</summary>
        ///

        protected DRAVEVIOController()
        {
            try
            {
                CreateController();
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "DRAVEVIOController", Ex);
                // Avoid compiler warning.
                throw;
            }
        }

        /// <summary>
        /// Create a new Controller class from the DRAVEVIO SDK unless it has already been created.
        /// </summary>
        private void CreateController()
        {
            try
            {
                // first make sure we don't continuously create new objects without disposing these
                if (_dravevioCtrl != null)
                {
                    return;
                }

                // and then create the new controller object to the controller process
                _dravevioCtrl = new Controller();

                if (_dravevioCtrl != null)
                {
                    // The cached state, mode and execution status are seeded before the change
                    // events are attached. After that, only the events update them.
                    CtrlOpMode = _dravevioCtrl.OperatingMode;
                    CtrlStatus = _dravevioCtrl.State;
                    CtrlRapidExecStatus = _dravevioCtrl.Rapid.ExecutionStatus;
                    // These subscriptions are removed in Dispose. If one is added here, it must
                    // also be removed there, or the controller keeps this object alive.
                    _dravevioCtrl.OperatingModeChanged += _dravevioController_OperatingModeChanged;
                    _dravevioCtrl.StateChanged += _dravevioController_StateChanged;
                    _dravevioCtrl.Rapid.ExecutionStatusChanged += Rapid_ExecutionStatusChanged;
                    _dravevioCtrl.EventLog.MessageWritten += EventLogDomain_MessageWritten;
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "CreateController", Ex);
                // Avoid compiler warning.
                throw;
            }
        }

        #region IDisposable Members
        /// <summary>
        /// Releases the resources of this instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the controller
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Managed resources are released only when disposing is true. A false call does
            // nothing.
            if (disposing)
            {
                // Dispose the managed objects
                try
                {
                    // The pending pulse signal is detached before disposal, so its Changed handler
                    // cannot run on a disposed object.
                    if (_doSignal != null)
                    {
                        _doSignal.Changed -= DoSignalOnChanged;
                        _doSignal.Dispose();
                        _doSignal = null;
                    }

                    if (_timUpdateTimer1 != null)
                    {
                        _timUpdateTimer1.Dispose();
                        _timUpdateTimer1 = null;
                    }

                    if (_timUpdateTimer2 != null)
                    {
                        _timUpdateTimer2.Dispose();
                        _timUpdateTimer2 = null;
                    }

                    if (_dravevioCtrl != null)
                    {
                        _dravevioCtrl.OperatingModeChanged -= _dravevioController_OperatingModeChanged;
                        _dravevioCtrl.StateChanged -= _dravevioController_StateChanged;
                        _dravevioCtrl.Rapid.ExecutionStatusChanged -= Rapid_ExecutionStatusChanged;
                        _dravevioCtrl.EventLog.MessageWritten -= EventLogDomain_MessageWritten;

                        _dravevioCtrl.Dispose();
                        _dravevioCtrl = null;
                    }

                    // Always release any singleton object in _dravevioController
                    _dravevioController = null;

                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this, "Dispose", ex);
                }
            }
        }
        #endregion

        #endregion

        #region Timer update

        /// <summary>
        /// Start Timer used by DRAVEVIOController Classes, Timer = 1s
        /// </summary>
        public void StartUpdateTimer1()
        {
            if (_timUpdateTimer1 == null)
            {
                // System.Threading.Timer raises its callback on a thread-pool thread after 1000 ms
                // and then every 1000 ms. Handlers that touch UI controls must marshal to the UI
                // thread themselves. A second Start call while the timer is running is ignored.
                _timUpdateTimer1 = new Timer(UpDateTimerEvent1, null, 1000, 1000);
            }
        }
        /// <summary>
        /// Stop Timer used by DRAVEVIOController Classes
        /// </summary>
        public void StopUpdateTimer1()
        {
            if (_timUpdateTimer1 != null)
            {
                _timUpdateTimer1.Dispose();
                _timUpdateTimer1 = null;
            }
        }

        private void UpDateTimerEvent1(object obj)
        {
            try
            {
                EventHandler handler = TimerUpdate1Event;
                if (handler != null)
                {
                    // Each subscriber is invoked separately, so one that throws does not stop the
                    // others. The exception is only logged.
                    foreach (EventHandler invoker in handler.GetInvocationList())
                    {
                        try
                        {
                            // Subscribers receive a null sender and null event args.
                            invoker(obj, null);
                        }
                        catch (Exception Ex)
                        {
                            ExceptionHandler.HandleException(this, "UpDateTimerEvent1", Ex);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this, "UpDateTimerEvent1", Ex);
            }
        }

        /// <summary>
        /// Start Timer used by DRAVEVIOController Classes, Timer = 1s
        /// </summary>
        public void StartUpdateTimer2()
        {
            if (_timUpdateTimer2 == null)
            {
                _timUpdateTimer2 = new Timer(UpDateTimerEvent2, null, 1000, 1000);
            }
        }

        /// <summary>
        /// Stop Timer used by DRAVEVIOController Classes
        /// </summary>
        public void StopUpdateTimer2()
        {
            if (_timUpdateTimer2 != null)
            {
                _timUpdateTimer2.Dispose();
                _timUpdateTimer2 = null;
            }
        }

        private void UpDateTimerEvent2(object obj)
        {

            EventHandler handler = TimerUpdate2Event;
            if (handler != null)
            {
                foreach (EventHandler invoker in handler.GetInvocationList())
                {
                    try
                    {
                        invoker(obj, null);
                    }
                    catch (Exception Ex)
                    {
                        ExceptionHandler.HandleException(this, "UpDateTimerEvent2", Ex);
                    }
                }
            }
        }

        #endregion

        #region public RAPID operations

        #region get rapid data operations
        /// <summary>
        /// Return RAPID data type from path.
        /// </summary>
        /// <param name="variablePath">path to the RAPID variable</param>
        /// <remarks>Not part of public TPU API.</remarks>
        internal RapidDataType GetRapidDataType(RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (Rapid rapid = _dravevioCtrl.Rapid) { return rapid.GetRapidDataType(variablePath.Path()); }
            }
            catch (Exception e)
            {
                // The original exception is kept as the inner exception, and the message names the
                // variable path.
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_DATATYPE_UNKNOWN"), variablePath), e);
            }
        }

        /// <summary>
        /// Return RAPID data from path.
        /// </summary>
        /// <param name="variablePath">path to the RAPID variable</param>
        /// <remarks>Not part of public TPU API.</remarks>
        internal RapidData GetRapidData(RapidVariablePath variablePath)
        {
            try
            {
                CreateController();

                using (Rapid rapid = _dravevioCtrl.Rapid)
                {
                    RapidData rd = rapid.GetRapidData(variablePath.Path());

                    if (rd == null)
                    {
                        // A missing variable is only traced here and null is returned. Callers
                        // that dereference the result then fail, and that failure is wrapped in
                        // their own read or write error.
                        DRAVEVIO.Robotics.Diagnostics.Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_VARIABLE_NOTDEF"), variablePath));
                    }

                    return rd;
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "GetRapidData", Ex);
                // Avoid compiler warning.
                throw;
            }
        }

        /// <summary>
        /// Returns data from rapid program with reference to specified routine.
        /// </summary>
        /// <param name="taskName">Name of task</param>
        /// <param name="moduleName">Name of module</param>
        /// <param name="variableName">Rapid variable name</param>
        /// <returns>Data from RAPID</returns>
        public RapidData GetRapidData(string taskName, string moduleName, string variableName)
        {
            return GetRapidData(new RapidVariablePath(taskName, moduleName, variableName));
        }

        /// <summary>
        /// Raised when RAPID execution status has changed (Running, Stopped, Executing)
        /// </summary>
        private void Rapid_ExecutionStatusChanged(object sender, RapidDomain.ExecutionStatusChangedEventArgs e)
        {
            try
            {
                // The cached status is updated before the subscribers run, so CtrlRapidExecStatus
                // already holds the new value inside their handlers.
                CtrlRapidExecStatus = e.NewStatus;

                EventHandler<RapidDomain.ExecutionStatusChangedEventArgs> handler = RapidExecStatusChanged;
                if (handler != null)
                {
                    foreach (EventHandler<RapidDomain.ExecutionStatusChangedEventArgs> invoker in handler.GetInvocationList())
                    {

                        try
                        {
                            invoker(sender, e);
                        }
                        catch (Exception Ex)
                        {
                            ExceptionHandler.HandleException(this, "Rapid_ExecutionStatusChanged", Ex);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this, "Rapid_ExecutionStatusChanged", Ex);
            }
        }

        /// <summary>
        /// Forwards a new event log message to the subscribers
        /// </summary>
        /// <param name="sender">the event source</param>
        /// <param name="e">the message data</param>
        private void EventLogDomain_MessageWritten(object sender, MessageWrittenEventArgs e)
        {
            EventHandler<MessageWrittenEventArgs> handler = SystemFailMessageChanged;
            if (handler != null)
            {
                foreach (EventHandler<MessageWrittenEventArgs> invoker in handler.GetInvocationList())
                {
                    try
                    {
                        // The sender passed on is this wrapper, not the controller event log,
                        // unlike the other forwarded events.
                        invoker(this, e);
                    }
                    catch (Exception Ex)
                    {
                        ExceptionHandler.HandleException(this, "EventLogDomain_MessageWritten", Ex);
                    }
                }
            }
        }

        /// <summary>
        /// Raised when Controller state has changed
        /// </summary>
        private void _dravevioController_StateChanged(object sender, StateChangedEventArgs e)
        {
            // The cache is updated before the subscribers are notified.
            CtrlStatus = e.NewState;

            EventHandler<StateChangedEventArgs> handler = CtrlStateChanged;
            if (handler != null)
            {
                foreach (EventHandler<StateChangedEventArgs> invoker in handler.GetInvocationList())
                {
                    try
                    {
                        invoker(sender, e);
                    }
                    catch (Exception Ex)
                    {
                        ExceptionHandler.HandleException(this, "_dravevioController_StateChanged", Ex);
                    }
                }
            }
        }

        /// <summary>
        /// Raised when Controller operating mode has changed
        /// </summary>
        private void _dravevioController_OperatingModeChanged(object sender, OperatingModeChangedEventArgs e)
        {
            // The cache is updated before the subscribers are notified.
            CtrlOpMode = e.NewOperatingMode;

            EventHandler<OperatingModeChangedEventArgs> handler = CtrlOpModeChanged;
            if (handler != null)
            {
                foreach (EventHandler<OperatingModeChangedEventArgs> invoker in handler.GetInvocationList())
                {
                    try
                    {
                        invoker(sender, e);
                    }
                    catch (Exception Ex)
                    {
                        ExceptionHandler.HandleException(this, "_dravevioController_OperatingModeChanged", Ex);
                    }
                }
            }
        }

        #endregion // get rapid data operations

        #region read rapid data opertions

        /// <summary>
        /// RAPID arrays are 1-based, so items 1..Length are read. Surrounding double quotes are
        /// trimmed from each item. The list is cleared first, so it stays empty when the variable
        /// is not an array.
        /// </summary>
        internal void ReadStringArray(ref Collection<string> stringArray, RapidVariablePath variablePath)
        {
            lock (this)
            {
                string strRead = "";

                // clean list
                stringArray.Clear();
                CreateController();

                try
                {
                    // read value
                    using (RapidData rd = GetRapidData(variablePath))
                    {
                        if (rd.IsArray)
                        {
                            ArrayData ad = (ArrayData)rd.Value;

                            for (int i = 1; i <= ad.Length; i++)
                            {
                                // The cast fails for non-string arrays, and that failure is
                                // reported as a read error for the path.
                                strRead = ((string)(RapidDomain.String)rd.ReadItem(i)).Trim('"');
                                stringArray.Add(strRead);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_VAR_READ_NOK"), variablePath), e);
                }
            }
        }

        /// <summary>
        /// Only the last dimension is walked. With one index the row is fixed, for example ad[2,
        /// i]. With two indexes the first two positions are fixed. With no index a one-dimensional
        /// array is read. A non-array variable returns an empty collection.
        /// </summary>
        internal Collection<string> ReadStringArray(RapidVariablePath variablePath, params int[] index)
        {
            lock (this)
            {
                // create and prepare of return valuee
                Collection<string> stringArray = new Collection<string>();
                stringArray.Clear();

                CreateController();

                try
                {
                    // read value
                    using (RapidData rd = GetRapidData(variablePath))
                    {
                        if (rd.IsArray)
                        {
                            ArrayData ad = (ArrayData)rd.Value;
                            // Rank - 1 selects the last dimension. Example: for a 3x5 array it
                            // gives 5.
                            int iLength = ad.GetLength(ad.Rank - 1);

                            for (int i = 1; i <= iLength; i++)
                            {
                                switch (index.Length)
                                {
                                    case 1:
                                        stringArray.Add(ad[index[0], i].ToString().Trim('"'));
                                        break;
                                    case 2:
                                        stringArray.Add(ad[index[0], index[1], i].ToString().Trim('"'));
                                        break;
                                    default:
                                        stringArray.Add(ad[i].ToString().Trim('"'));
                                        break;
                                }
                            }
                        }
                    }

                    return stringArray;
                }
                catch (Exception e)
                {
                    throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_VAR_READ_NOK"), variablePath), e);
                }
            }
        }

        /// <summary>
        /// The list is cleared first and stays empty for a non-array variable. Unlike the string
        /// readers, this one takes no lock.
        /// </summary>
        internal void ReadBoolArray(ref Collection<bool> boolList, RapidVariablePath variablePath)
        {
            boolList.Clear();

            CreateController();

            try
            {
                // read value
                using (RapidData rd = GetRapidData(variablePath))
                {
                    if (rd.IsArray)
                    {
                        ArrayData ad = (ArrayData)rd.Value;

                        for (int i = 1; i <= ad.Length; i++)
                        {
                            Bool val = (Bool)rd.ReadItem(i);
                            boolList.Add((bool)val);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_VAR_READ_NOK"), variablePath), e);
            }
        }

        /// <summary>
        /// Zero means the variable is not found or is not an array. Length counts all elements of
        /// the array.
        /// </summary>
        internal int GetRapidArraySize(RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    if (rd != null && rd.IsArray)
                    {
                        ArrayData ad = (ArrayData)rd.Value;
                        return ad.Length;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_VAR_READ_NOK"), variablePath), e);
            }

            // non existing
            return 0;
        }

        internal ArrayData ReadRapidArray(RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    if (rd != null && rd.IsArray)
                    {
                        return (ArrayData)rd.Value;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_VAR_READ_NOK"), variablePath), e);
            }
            // Null means the variable is missing or is not an array.
            return null; //raw array not found
        }

        /// <summary>
        /// The index follows the RAPID convention and is 1-based.
        /// </summary>
        internal void WriteArrayValue(RapidVariablePath variablePath, IRapidData ridNewValue, params int[] index)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    rd.WriteItem(ridNewValue, index);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), Ex);
            }
        }

        internal void WriteStringArray(Collection<string> stringArray, RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    if (rd.IsArray)
                    {
                        ArrayData ad = (ArrayData)rd.Value;
                        // Only the overlap is written, starting at item 1. Example: 3 strings into
                        // a 5-element array write items 1..3 and leave 4..5 unchanged. Surplus
                        // strings are ignored.
                        int number = stringArray.Count < ad.Length ? stringArray.Count : ad.Length;
                        for (int i = 0; i < number; i++)
                        {
                            // create RAPID string object for write
                            RapidDomain.String dataRead = new RapidDomain.String(stringArray[i]);
                            rd.WriteItem(dataRead, i + 1);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), Ex);
            }
        }

        internal UserDefined ReadRapidUserDefArrayValue(int index, RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    UserDefined ud = (UserDefined)rd.ReadItem(index);
                    return ud;
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_VAR_READ_NOK"), variablePath), Ex);
            }
        }

        internal void WriteUserDefArrayValue(int index, int component, string value, RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData record = GetRapidData(variablePath))
                {
                    // This is a read-modify-write of one record element, so only the named
                    // component changes. The copy is disposed even when the fill or the write
                    // fails.
                    UserDefined userDefinedRead = (UserDefined)record.ReadItem(index);
                    try
                    {
                        // The component index is 0-based within the record. The value string must
                        // be in the form that the component's FillFromString accepts.
                        userDefinedRead.Components[component].FillFromString(value);
                        record.WriteItem(userDefinedRead, index);
                    }
                    finally
                    {
                        userDefinedRead.Dispose();
                    }
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), Ex);
            }
        }

        internal void WriteUserDefArrayValue(int index, UserDefined value, RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    rd.WriteItem(value, index);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), Ex);
            }
        }

        internal void WriteUserDefArrayValue(int index, String userDefined, RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    // The whole record element is replaced from the string, which must describe
                    // every component.
                    UserDefined userDefinedRead = (UserDefined)rd.ReadItem(index);
                    try
                    {
                        userDefinedRead.FillFromString(userDefined);
                        rd.WriteItem(userDefinedRead, index);
                    }
                    finally
                    {
                        userDefinedRead.Dispose();
                    }
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), Ex);
            }
        }

        internal void WriteRapidString(String value, RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    rd.Value = new RapidDomain.String(value);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), Ex);
            }
        }

        internal void WriteRapidNumValue(Double value, RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    rd.Value = new Num(value);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), Ex);
            }
        }

        internal void WriteRapidDNumValue(Double value, RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    rd.Value = new Dnum(value);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), Ex);
            }
        }

        internal void WriteRapidInt32Value(Int32 value, RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    // The Int32 is stored as a RAPID num.
                    rd.Value = new Num(value);
                }
            }
            catch (GeneralException ex)
            {
                ExceptionHandler.GenerateException(this, "RapidInt32Value", ex, String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath));
                throw;
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), e);
            }
        }

        internal void WriteRapidBoolValue(bool value, RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    rd.Value = new Bool(value);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), Ex);
            }
        }

        internal void WriteRobTargetValue(RobTarget value, RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    rd.Value = value;
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), Ex);
            }
        }

        internal void WriteRapidData(IRapidData value, RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    rd.Value = value;
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), Ex);
            }
        }

        internal bool ReadRapidBooleanValue(RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    return (bool)((Bool)rd.Value);
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_VAR_READ_NOK"), variablePath), e);
            }
        }

        internal int ReadRapidInt32Value(RapidVariablePath variablePath)
        {
            // Convert.ToInt32 rounds to the nearest even number on a .5 tie. Example: 2.5 gives 2
            // and 3.5 gives 4.
            return System.Convert.ToInt32(ReadRapidNumValue(variablePath));
        }

        internal double ReadRapidNumValue(RapidVariablePath variablePath)
        {
            CreateController();
            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    return (double)(Num)rd.Value;
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_VAR_READ_NOK"), variablePath), e);
            }
        }

        internal string ReadRapidStringValue(RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    // Only the surrounding quotes are removed. ReadRapidVariable below returns the
                    // raw text with quotes kept.
                    return rd.Value.ToString().Trim('"');
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_VAR_READ_NOK"), variablePath), e);
            }
        }

        internal string ReadRapidVariable(RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    return rd.Value.ToString();
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_VAR_READ_NOK"), variablePath), e);
            }
        }

        /// <summary>
        /// Returns value of specified data RAPID, which is string
        /// </summary>
        /// <param name="variablePath">Array of paths to rapid variables with data</param>
        /// <returns>Array of value of data, which is string</returns>
        internal string[] ReadRapidStringValues(params RapidVariablePath[] variablePath)
        {
            string[] retValue = new string[variablePath.Length];
            RapidVariablePath currentPath = RapidVariablePath.Empty;

            CreateController();
            try
            {
                for (int i = 0; i < variablePath.Length; i++)
                {
                    // The path is remembered so the error message names the variable that failed.
                    currentPath = variablePath[i];
                    using (RapidData rd = GetRapidData(variablePath[i]))
                    {
                        // A missing variable yields an empty string for that slot instead of
                        // failing the whole batch.
                        retValue[i] = rd == null ? String.Empty : (string)(RapidDomain.String)rd.Value;
                    }
                }

                return retValue;
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_VAR_READ_NOK"), currentPath), e);
            }
        }

        internal RobTarget ReadRapidRobTargetValue(RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    return (RobTarget)rd.Value;
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_VAR_READ_NOK"), variablePath), e);
            }
        }

        internal UserDefined ReadRapidUserDefValue(RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    return (UserDefined)rd.Value;
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_VAR_READ_NOK"), variablePath), e);
            }
        }

        internal void WriteRapidUserDefValue(int component, String value, RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    // The UserDefined copy is modified and then written back as a whole value, so
                    // the other components keep what was read.
                    using (UserDefined ud = (UserDefined)rd.Value)
                    {
                        ud.Components[component].FillFromString(value);
                        rd.Value = ud;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), e);
            }
        }

        internal void WriteRapidUserDefValue(int component, bool value, RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    using (UserDefined ud = (UserDefined)rd.Value)
                    {
                        ud.Components[component] = new Bool(value);
                        rd.Value = ud;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), e);
            }
        }

        internal void WriteRapidUserDefValue(int component, double value, RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    using (UserDefined ud = (UserDefined)rd.Value)
                    {
                        ud.Components[component] = new Num(value);
                        rd.Value = ud;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), e);
            }
        }

        internal void WriteRapidUserDefValue(int component, decimal value, RapidVariablePath variablePath)
        {
            CreateController();

            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    using (UserDefined ud = (UserDefined)rd.Value)
                    {
                        // The decimal is converted to double, because RAPID num is a
                        // floating-point type.
                        ud.Components[component] = new Num(Convert.ToDouble(value));
                        rd.Value = ud;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), e);
            }
        }

        internal void WriteRapidUserDefValue(string userDefined, RapidVariablePath variablePath)
        {
            CreateController();
            try
            {
                using (RapidData rd = GetRapidData(variablePath))
                {
                    // Constants are rejected before any read. The resulting GeneralException is
                    // rethrown unchanged, not wrapped as a write error.
                    if (rd.Type == SymbolTypes.Constant)
                    {
                        throw new GeneralException(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_WRONG_DECLARATION"), variablePath), "WriteRapidUserDefValue", "DravevioController", string.Empty);
                    }

                    using (UserDefined ud = (UserDefined)rd.Value)
                    {
                        ud.FillFromString(userDefined);
                        rd.Value = ud;
                    }
                }
            }
            catch (GeneralException ex)
            {
                ExceptionHandler.ReThrowException(this, "WriteRapidUserDefValue", ex);
                //Avoid compiler warinings
                throw;
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_VAR"), variablePath), e);
            }
        }


        #endregion // read rapid data operations

        #region create rapid data operations

        /// <summary>
        /// Create rapid data
        /// </summary>
        /// <param name="taskName">the task where the data should be created</param>
        /// <param name="moduleName">the module where the data should be created</param>
        /// <param name="variableName">name of the variable</param>
        /// <param name="dataType">the variable type as string, e.g. "bool"</param>
        /// <param name="scope">set scope of variable</param>
        /// <param name="storage">set storage type of variable</param>
        public void CreateRapidData(string taskName, string moduleName, string variableName, string dataType, Scope scope, StorageType storage)
        {
            // An empty dimension array creates a scalar, not an array.
            int[] value = new int[0];
            CreateController();

            try
            {
                using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
                {
                    using (RapidDomain.Module module = task.GetModule(moduleName))
                    {
                        if (null != module)
                        {
                            if (module.CreateRapidData(variableName, dataType, scope, storage, value))
                            {
                                return;
                            }
                        }
                        // A missing module or a false result from CreateRapidData ends here. Both
                        // are reported as the same creation error for the full path.
                        throw new Exception();
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_CREATE_RAPIDDATA"), new RapidVariablePath(taskName, moduleName, variableName)), e);
            }
        }

        #endregion // create rapid data operations

        #region write output signal methods, read signal methods and signal oriented operations

        /// <summary>
        /// Determine if an output signal is writable in auto or manual mode
        /// </summary>
        /// <param name="signal">the signal</param>
        /// <returns>true if the output is writable</returns>
        public bool IsOutputWritable(Signal signal)
        {
            bool writableInManual = false;
            bool writableInAuto = false;

            try
            {
               IsOutputWritable(signal, out writableInManual, out writableInAuto);
            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this, "IsOutputWritable", Ex);
            }

            // This is true only when the output is writable in both manual and auto mode. Any
            // failure, including an unparsable access value, yields false because the exception is
            // handled above.
            return writableInManual ? writableInAuto : false;
        }

        /// <summary>
        /// Determine if an output signal is writable in auto and manual modes
        /// </summary>
        /// <param name="signal">the signal</param>
        /// <param name="writableInManual">true if the signal is writable in manual mode</param>
        /// <param name="writableInAuto">true if the signal is writable in auto mode</param>
        public void IsOutputWritable(Signal signal, out bool writableInManual, out bool writableInAuto)
        {
            CreateController();
            writableInManual = false;
            writableInAuto = false;

            try
            {
                // Input signals keep both flags false, because only output types are checked.
                switch (signal.Type)
                {
                    case SignalType.AnalogOutput:
                    case SignalType.DigitalOutput:
                    case SignalType.GroupOutput:

                        // The access level name comes from the signal's EIO_SIGNAL entry. That
                        // name selects the EIO_ACCESS instance whose LocalManual and LocalAuto
                        // flags are read.
                        string accessLevel = ReadParameter(new ConfigDataPath("EIO", "EIO_SIGNAL", signal.Name, "Access"));

                        string strwriteAccessManual = ReadParameter(new ConfigDataPath("EIO", "EIO_ACCESS", accessLevel, "LocalManual"));
                        string strwriteAccessAuto = ReadParameter(new ConfigDataPath("EIO", "EIO_ACCESS", accessLevel, "LocalAuto"));

                        // the output value
                        writableInAuto = System.Convert.ToBoolean(strwriteAccessAuto, CultureInfo.InvariantCulture);
                        writableInManual = System.Convert.ToBoolean(strwriteAccessManual, CultureInfo.InvariantCulture);
                        
                        break;

                    default:
                        break;
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "IsOutputWritable", Ex);
                // Avoid compiler warning.
                throw;
            }
        }

        /// <summary>
        /// Write a digital signal with a sustained value.
        /// </summary>
        /// <param name="signalName">the signal name</param>
        /// <param name="value">the value to write</param>
        public void WriteDigitalSignal(string signalName, int value)
        {
            WriteDigitalSignal(signalName, value, false);
        }

        /// <summary>
        /// Method for write digital signal.
        /// </summary>
        /// <param name="signalName">name to signal</param>
        /// <param name="value">value to write (0 or 1)</param>
        /// <param name="flank">if it is true so the pulse is created: flank = !flank, after one cycle !flank = flank</param>
        public void WriteDigitalSignal(string signalName, int value, bool flank)
        {
            CreateController();

            try
            {
                // A pulse still pending from an earlier call is dropped here. Its handler is
                // removed before the signal is replaced, so the old restore-inversion never fires.
                if (_doSignal != null)
                {
                    _doSignal.Changed -= DoSignalOnChanged;
                    _doSignal.Dispose();
                }

                _doSignal = (DigitalSignal)_dravevioCtrl.IOSystem.GetSignal(signalName);

                if (_doSignal == null)
                {
                    throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_SIGNAL_NOTDEF"), signalName));
                }
                // This is the pulse path. When flank is set and the output already holds the
                // requested value, Changed is subscribed before Invert, so DoSignalOnChanged can
                // invert it back on the first change. Example: the output is 1 and the request is
                // (1, true), so it goes 1 -> 0 -> 1. In every other case the value is simply
                // written and the signal released.
                if (flank && value == (int)_doSignal.Value)
                {
                    // Subscribing after Invert could miss the change event. The handler would then
                    // never run, and the output would stay inverted.
                    _doSignal.Changed += DoSignalOnChanged;
                    _doSignal.Invert();
                    // The method returns here on purpose. _doSignal must stay alive and subscribed
                    // until DoSignalOnChanged restores the value and disposes it.
                    return;
                }

                _doSignal.Value = (Single)(value);

                _doSignal.Dispose();
                _doSignal = null;

            }
            catch (GeneralException ex)
            {
                if (_doSignal != null)
                {
                    _doSignal.Changed -= DoSignalOnChanged;
                    _doSignal.Dispose();
                    _doSignal = null;
                }

                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_OUTP"), signalName), ex);
            }
        }

        /// <summary>
        /// This runs once per pulse. It unsubscribes first, so the Invert below cannot re-enter
        /// this handler. It then restores the original value and releases the signal.
        /// </summary>
        private void DoSignalOnChanged(object sender, SignalChangedEventArgs e)
        {
            try
            {
                if (_doSignal != null)
                {
                    _doSignal.Changed -= DoSignalOnChanged;
                    _doSignal.Invert();
                    _doSignal.Dispose();
                    _doSignal = null;
                }
            }
            catch (GeneralException ex)
            {
                ExceptionHandler.HandleException(this, "DoSignalOnChanged", ex);
            }
        }

        /// <summary>
        /// Write a digital signal with a sustained value.
        /// </summary>
        /// <param name="signalName">the digital output signal name</param>
        /// <param name="value">the value to write</param>
        public void WriteDigitalSignal(string signalName, bool value)
        {
            WriteDigitalSignal(signalName, System.Convert.ToInt16(value));
        }

        /// <summary>
        /// Pulse a digital output signal.
        /// </summary>
        /// <param name="signalName">the digital output signal name</param>
        /// <param name="pulseDuration">the pulse duration in milli seconds</param>
        public void PulseDigitalSignal(string signalName, int pulseDuration)
        {
            CreateController();

            try
            {
                using (DigitalSignal sig = (DigitalSignal)_dravevioCtrl.IOSystem.GetSignal(signalName))
                {
                    if (sig != null)
                    {
                        sig.Pulse(pulseDuration);
                    }
                    else
                        throw new GeneralException(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_SIGNAL_NOTDEF"), signalName), "PulseDigitalSignal", "DravevioController", string.Empty);
                }
            }
            catch (GeneralException e)
            {
                throw new GeneralException(e, "PulseDigitalSignal", "DravevioController", String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_OUTP"), signalName));
            }
        }

        /// <summary>
        /// Read signal value.
        /// </summary>
        /// <param name="signalNames">names of signals</param>
        /// <returns>Values of signals in sequence as names</returns>
        public string[] GetSignalValues(params string[] signalNames)
        {
            string[] retValue = new string[signalNames.Length];
            string currentSignalName = "";

            CreateController();

            try
            {
                for (int i = 0; i < signalNames.Length; ++i)
                {
                    currentSignalName = signalNames[i];
                    // A signal that is not found reads as "0". Values use the invariant culture,
                    // so the decimal separator is always '.'.
                    using (Signal s = _dravevioCtrl.IOSystem.GetSignal(signalNames[i]))
                    {
                        retValue[i] = s != null ? s.Value.ToString(CultureInfo.InvariantCulture) : "0";
                    }
                }

                return retValue;
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_SIG_READ_NOK"), currentSignalName), e);
            }
        }

        /// <summary>
        /// Read signal value.
        /// </summary>
        /// <param name="signalName">name of signal</param>
        /// <returns>Value of signal</returns>
        public Signal GetSignal(string signalName)
        {
            CreateController();
            try
            {
                // The returned signal belongs to the caller, who must dispose it.
                using (IOSystem io = _dravevioCtrl.IOSystem)
                {
                    return io.GetSignal(signalName);
                }
            }
            catch (GeneralException)
            {
                // Controller errors give null. Other exception types still propagate.
                return null;
            }
        }

        /// <summary>
        /// Write the value to a signal
        /// </summary>
        /// <param name="signalName">the signal name</param>
        /// <param name="value">the value to write</param>
        public void WriteSignal(string signalName, float value)
        {
            CreateController();

            try
            {
                using (Signal signal = _dravevioCtrl.IOSystem.GetSignal(signalName))
                {
                    if (signal != null)
                    {
                        signal.Value = value;
                    }
                    else
                        throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_SIGNAL_NOTDEF"), signalName));
                }
            }
            catch (GeneralException e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_OUTP"), signalName), e);
            }
        }

        /// <summary>
        /// Write group signal .
        /// </summary>
        /// <param name="signalName">Name of signal</param>
        /// <param name="newValue">Value of group signal</param>
        public void WriteGroupSignal(string signalName, uint newValue)
        {
            CreateController();

            try
            {
                // The cast throws InvalidCastException for a non-group signal. That exception is
                // not a GeneralException, so it is not wrapped.
                using (GroupSignal grSignal = (GroupSignal)_dravevioCtrl.IOSystem.GetSignal(signalName))
                {
                    if (grSignal != null)
                    {
                        grSignal.GroupValue = newValue;
                    }
                    else
                        throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_SIGNAL_NOTDEF"), signalName));
                }
            }
            catch (GeneralException e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_OUTP"), signalName), e);
            }
        }

        /// <summary>
        /// Write analog signal.
        /// </summary>
        /// <param name="signalName">Name of signal</param>
        /// <param name="newValue">Value of analog signal</param>
        public void WriteAnalogSignal(string signalName, float newValue)
        {
            CreateController();

            try
            {
                using (AnalogSignal signal = (AnalogSignal)_dravevioCtrl.IOSystem.GetSignal(signalName))
                {
                    if (signal != null)
                    {
                        signal.Value = newValue;
                    }
                    else
                        throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_SIGNAL_NOTDEF"), signalName));
                }
            }
            catch (GeneralException e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_ERR_WRITE_OUTP"), signalName), e);
            }
        }

        /// <summary>
        /// Read value from a signal (digital, analog or group)
        /// </summary>
        /// <param name="signalName">the signal name</param>
        /// <returns>The signal value</returns>
        public float ReadSignalValue(string signalName)
        {
            CreateController();

            try
            {
                // ignore empty paths
                if (!string.IsNullOrEmpty(signalName))
                {
                    using (Signal s = _dravevioCtrl.IOSystem.GetSignal(signalName))
                    {
                        if (s != null)
                        {
                            return s.Value;
                        }
                        else
                            throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_SIGNAL_NOTDEF"), signalName));
                    }
                }
                else
                    return 0.0f;
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_SIG_READ_NOK"), signalName), e);
            }
        }

        /// <summary>
        /// Get a collection of all digital inputs defined in the controller
        /// </summary>
        public SignalCollection GetAllDigitalInputs
        {
            get
            {
                this.CreateController();
                SignalCollection digin = _dravevioCtrl.IOSystem.GetSignals(IOFilterTypes.Digital | IOFilterTypes.Input);
                return digin;
            }
        }

        /// <summary>
        /// Get a collection of all digital outputs defined in the controller
        /// </summary>
        public SignalCollection GetAllDigitalOutputs
        {
            get
            {
                this.CreateController();
                SignalCollection digout = _dravevioCtrl.IOSystem.GetSignals(IOFilterTypes.Digital | IOFilterTypes.Output);
                return digout;
            }
        }

        /// <summary>
        /// Get a collection of all digital signals defined in the controller
        /// </summary>
        public SignalCollection GetAllDigitalSignals
        {
            get
            {
                this.CreateController();
                SignalCollection dig = _dravevioCtrl.IOSystem.GetSignals(IOFilterTypes.Digital);
                return dig;
            }
        }

        #endregion // write output signal methods

        #endregion // public RAPID operations

        #region Support methods for controller commands

        #region File transfer

        /// <summary>
        /// Gets or sets directory path to dirrektory from local context
        /// </summary>
        public string LocalFilePath
        {
            get
            {
                CreateController();
                using (FileSystem fs = _dravevioCtrl.FileSystem)
                {
                    return fs.LocalDirectory;
                }
            }
            set
            {
                CreateController();
                using (FileSystem fs = _dravevioCtrl.FileSystem)
                {
                    fs.LocalDirectory = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets directory path to dirrektory from remote context
        /// </summary>
        public string RemoteFilePath
        {
            get
            {
                CreateController();
                using (FileSystem fs = _dravevioCtrl.FileSystem)
                {
                    return fs.RemoteDirectory;
                }
            }
            set
            {
                CreateController();
                using (FileSystem fs = _dravevioCtrl.FileSystem)
                {
                    fs.RemoteDirectory = value;
                }
            }
        }

        internal String GetEnvironmentPath(EnvironmentPath path)
        {
            CreateController();
            try
            {
                using (FileSystem fs = _dravevioCtrl.FileSystem)
                {
                    switch (path)
                    {
                        case EnvironmentPath.Home:
                            return fs.GetEnvironmentVariableValue("HOME");
                        case EnvironmentPath.System:
                            return fs.GetEnvironmentVariableValue("SYSTEM");
                        case EnvironmentPath.Internal:
                            return fs.GetEnvironmentVariableValue("INTERNAL");
                        case EnvironmentPath.Release:
                            return fs.GetEnvironmentVariableValue("RELEASE");
                        case EnvironmentPath.Temp:
                            return fs.GetEnvironmentVariableValue("TEMP");
                        default:
                            return string.Empty;
                    }
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "GetEnvironmentPath", Ex);
                //Avoid compiler warning!
                throw;
            }
        }

        public string SystemPath
        {
            get
            {
                return GetEnvironmentPath(EnvironmentPath.System);
            }
        }

        /// <summary>
        /// Copy a file from the connected remote controller
        /// </summary>
        /// <param name="remoteFileName">the file name in the remote controller</param>
        /// <param name="localFileName">the local file name to copy to</param>
        public void CopyFileFromController(string remoteFileName, string localFileName)
        {
            CreateController();

            try
            {
                // Paths starting with /USB are copied with File.Copy directly, without going
                // through the controller file system.
                if (IsLocalUsb(remoteFileName))
                {
                    File.Copy(remoteFileName, localFileName, true);
                }
                else
                {
                    using (FileSystem fs = _dravevioCtrl.FileSystem)
                    {
                        fs.GetFile(remoteFileName, localFileName);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_COPY_FROM_REMOTE"), remoteFileName), e);
            }
        }

        /// <summary>
        /// Copy a file from the connected remote controller 
        /// </summary>
        /// <param name="ctrlSubDir">the sub directory to read from in the remote controller</param>
        /// <param name="remoteFileName">the file name to read from</param>
        /// <param name="localFileName">the local file name to write to</param>
        public void CopyFileFromController(string ctrlSubDir, string remoteFileName, string localFileName)
        {
            CreateController();

            try
            {
                using (FileSystem fs = _dravevioCtrl.FileSystem)
                {
                    string localSubDir = fs.LocalDirectory;
                    string remoteSubDir = (!String.IsNullOrEmpty(ctrlSubDir)) ? String.Format(CultureInfo.InvariantCulture, "{0}/{1}", fs.RemoteDirectory, ctrlSubDir) : fs.RemoteDirectory;

                    // The remote sub-directory is created only to make sure it exists. An
                    // already-existing directory raises GeneralException, which is ignored.
                    try               // to make sure "remote sub directory" exists
                    { fs.CreateDirectory(remoteSubDir); }
                    catch (GeneralException)          // do not abort on exception 
                    {
                    }

                    // Remote and local paths are joined with '/'. Example: remote dir "home" and
                    // sub-dir "data" give "home/data/file".
                    fs.GetFile(
                       String.Format(CultureInfo.InvariantCulture, "{0}/{1}", remoteSubDir, remoteFileName),
                       String.Format(CultureInfo.InvariantCulture, "{0}/{1}", localSubDir, localFileName));
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_COPY_FROM_REMOTE"), remoteFileName), e);
            }
        }

        /// <summary>
        /// Copies multiple files from the connected remote controller to the local machine
        /// </summary>
        /// <param name="ctrlSubDir">the sub directory on the remote controller</param>
        /// <param name="fileName">the file names to copy</param>
        public void CopyFilesFromController(string ctrlSubDir, params string[] fileName)
        {
            string currentFile = "";
            CreateController();

            try
            {
                using (FileSystem fs = _dravevioCtrl.FileSystem)
                {
                    string localSubDir = fs.LocalDirectory;
                    string remoteSubDir = (!String.IsNullOrEmpty(ctrlSubDir)) ? String.Format(CultureInfo.InvariantCulture, "{0}/{1}", fs.RemoteDirectory, ctrlSubDir) : fs.RemoteDirectory;

                    // Files are copied in order, and the first failure stops the loop. currentFile
                    // names the file that failed, and earlier files stay copied.
                    for (int i = 0; i < fileName.Length; i++)
                    {
                        currentFile = fileName[i];

                        fs.GetFile(
                           String.Format(CultureInfo.InvariantCulture, "{0}/{1}", remoteSubDir, fileName[i]),
                           String.Format(CultureInfo.InvariantCulture, "{0}/{1}", localSubDir, fileName[i]));
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_COPY_FROM_REMOTE"), currentFile), e);
            }
        }

        /// <summary>
        /// Copies multiple files from the local PC, or mass memory unit, to the remote controller
        /// </summary>
        /// <param name="ctrlSubDir">the sub directory on the remote controller</param>
        /// <param name="fileName">the file names to copy</param>
        public void CopyFilesToController(string ctrlSubDir, params string[] fileName)
        {
            string currentFile = "";
            CreateController();

            try
            {
                using (FileSystem fs = _dravevioCtrl.FileSystem)
                {
                    string localSubDir = fs.LocalDirectory;
                    string remoteSubDir = (!String.IsNullOrEmpty(ctrlSubDir)) ? String.Format(CultureInfo.InvariantCulture, "{0}/{1}", fs.RemoteDirectory, ctrlSubDir) : fs.RemoteDirectory;

                    // The result is ignored, because CreateRemoteDirectory returns false when the
                    // directory already exists.
                    CreateRemoteDirectory(remoteSubDir);

                    for (int i = 0; i < fileName.Length; i++)
                    {
                        currentFile = fileName[i];

                        fs.PutFile(
                           String.Format(CultureInfo.InvariantCulture, "{0}/{1}", localSubDir, fileName[i]),
                           String.Format(CultureInfo.InvariantCulture, "{0}/{1}", remoteSubDir, fileName[i]));
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_COPY_TO_REMOTE"), currentFile), e);
            }
        }

        /// <summary>
        /// Copy file to the connected remote controller
        /// </summary>
        /// <param name="localPathFileName">the local file name</param>
        /// <param name="remotePathFileName">the file name in the remote controller</param>
        public void CopyFileToController(string localPathFileName, string remotePathFileName)
        {
            CreateController();

            try
            {
                using (FileSystem fs = _dravevioCtrl.FileSystem)
                {
                    // make sure there is directory
                    CreateRemoteDirectory(Path.GetDirectoryName(remotePathFileName));

                    // write 
                    DeleteRemoteFile(remotePathFileName);
                    fs.PutFile(
                       localPathFileName,
                       remotePathFileName);
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_COPY_TO_REMOTE"), remotePathFileName), e);
            }
        }

        /// <summary>
        /// Copy a local file to a file in the remote controller.
        /// </summary>
        /// <param name="localFileName">the local file name</param>
        /// <param name="remotePathFileName">the destination file name</param>
        public void CopyLocalFileToController(string localFileName, string remotePathFileName)
        {
            CreateController();

            try
            {
                using (FileSystem fs = _dravevioCtrl.FileSystem)
                {

                    string localSubDir = fs.LocalDirectory;

                    // first make sure dir exits
                    CreateRemoteDirectory(Path.GetDirectoryName(remotePathFileName));

                    DeleteRemoteFile(remotePathFileName);
                    fs.PutFile(
                       String.Format(CultureInfo.InvariantCulture, "{0}/{1}", localSubDir, localFileName), // with local path set from PC
                       remotePathFileName);
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_COPY_TO_REMOTE"), remotePathFileName), e);
            }
        }

        /// <summary>
        /// Copy a local file to a remote file in the controller file system.
        /// </summary>
        /// <param name="fileName">the file name</param>
        /// <param name="localSubDir">local directory to copy from</param>
        /// <param name="remoteSubDir">the remote directory to write to</param>
        public void CopyFileToController(string fileName, string localSubDir, string remoteSubDir)
        {
            CreateController();
            string remotePath = "";

            try
            {
                using (FileSystem fs = _dravevioCtrl.FileSystem)
                {
                    String localPath = (!String.IsNullOrEmpty(localSubDir)) ? String.Format(CultureInfo.InvariantCulture, "{0}/{1}", fs.LocalDirectory, localSubDir) : fs.LocalDirectory;
                    remotePath = (!String.IsNullOrEmpty(remoteSubDir)) ? String.Format(CultureInfo.InvariantCulture, "{0}/{1}", fs.RemoteDirectory, remoteSubDir) : fs.RemoteDirectory;

                    CreateRemoteDirectory(remotePath);

                    fs.PutFile(
                       String.Format(CultureInfo.InvariantCulture, "{0}/{1}", localPath, fileName),
                       String.Format(CultureInfo.InvariantCulture, "{0}/{1}", remotePath, fileName));
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_COPY_TO_REMOTE"), String.Format(CultureInfo.InvariantCulture, "{0}/ {1}", remotePath, fileName)), e);
            }
        }

        /// <summary>
        /// COPY a file located on remote controller.
        /// </summary>
        /// <param name="fileName">the file name</param>
        /// <param name="sourceDirectory">Remote directoty from copy on controller.</param>
        /// <param name="targetDirectory">Remote directoty to which copy on controller.</param>
        public void CopyFileOnController(string fileName, string sourceDirectory, string targetDirectory)
        {
            string strSource = String.Format(CultureInfo.InvariantCulture, "{0}/{1}", sourceDirectory, fileName);
            string strTarget = String.Format(CultureInfo.InvariantCulture, "{0}/{1}", targetDirectory, fileName);
            CopyFileOnController(strSource, strTarget);
        }

        /// <summary>
        /// Copy a file located on remote controller.
        /// </summary>
        /// <param name="sourceFileName">Source file name for copy.</param>
        /// <param name="targetFileName">Target file name for copy.</param>
        public void CopyFileOnController(string sourceFileName, string targetFileName)
        {
            try
            {
                // The copy goes through a local temporary file named Copy.tmp. Two concurrent
                // calls share that same name.
                CopyFileFromController(sourceFileName, "Copy.tmp");
                CopyFileToController("Copy.tmp", targetFileName);
            }
            finally
            {
                // The temporary file is deleted even when one of the copy steps throws.
                // File.Delete does not throw for a missing file.
                File.Delete(
                    String.Format(CultureInfo.InvariantCulture, "{0}/{1}",
                        LocalFilePath,
                        "Copy.tmp"));
            }
        }

        /// <summary>
        /// Tries to delete the specified directory from the remote controller
        /// </summary>
        /// <param name="path">the systems remote path to the directory</param>
        /// <returns>true if the directory was successfully deleted, else false</returns>
        public bool DeleteRemoteDirectory(string path)
        {
            CreateController();
            try
            {
                using (FileSystem fs = _dravevioCtrl.FileSystem)
                {
                    fs.RemoveDirectory(path);
                }
                return true;
            }
            catch
            {
                // Every failure, including a missing directory, is reported as false.
                return false;
            }
        }

        /// <summary>
        /// Tries to delete the specified file from the remote controller
        /// </summary>
        /// <param name="path">the systems remote path to the file</param>
        /// <returns>true if the file was successfully deleted, else false</returns>
        public bool DeleteRemoteFile(string path)
        {
            CreateController();
            try
            {
                _dravevioCtrl.FileSystem.RemoveFile(path);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Tries to find out if the specified file exists in the remote controller
        /// </summary>
        /// <param name="path">the systems remote path to the file</param>
        /// <returns>true if the file was successfully found, else false (or if other exceptions are thrown)</returns>
        public bool RemoteFileExists(string path)
        {
            CreateController();
            try
            {
                // On the pendant (WinCE) the controller file system is queried using forward
                // slashes. Elsewhere the path is checked on the local disk.
                if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    using (FileSystem fs = _dravevioCtrl.FileSystem)
                    {
                        return fs.Exists(path.Replace("\\", "/"));
                    }
                }
                else
                {
                    return File.Exists(path);
                }
            }
            catch (Exception e)
            {
                // Any exception counts as "does not exist".
                ExceptionHandler.TraceHandledSystemExceptions(this, "RemoteFileExists", e);
                return false;
            }
        }

        /// <summary>
        /// Tries to create a directory (big surprise) in the remote controller
        /// </summary>
        /// <param name="path">the systems remote path to the directory</param>
        /// <returns>true if the directory was successfully created, else false</returns>
        public bool CreateRemoteDirectory(string path)
        {
            CreateController();
            try
            {
                using (FileSystem fs = _dravevioCtrl.FileSystem) { fs.CreateDirectory(path); return true; }
            }
            catch { return false; }
        }

        /// <summary>
        /// Sets correct dir sepearator (i.e. changes '/' to '\' on PC-side)
        /// </summary>
        /// <param name="pathName">path which should be changed</param>
        /// <returns>path with correct dir separator</returns>
        public static string SetDirSeparator(string pathName)
        {
            // A separator is appended only when it is missing. Example: on Windows "dir" becomes
            // "dir\", and "dir\" is unchanged.
            if (!pathName.EndsWith(Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase))
            {
                return String.Format(CultureInfo.InvariantCulture, "{0}{1}", pathName, Path.DirectorySeparatorChar);
            }

            return pathName;

        }
        #endregion // file transfer operations

        #region backup/restore

        /// <summary>
        /// Tries to create a system BACKUP in the (MASSMEMORY) remote path of remote controller
        /// </summary>
        /// <param name="backupName">the backup name</param>
        /// <param name="backupPath">the local backup path</param>
        /// <returns>true if the backup was successfully created, else false</returns>
        public bool CreateBackup(out string backupName, out string backupPath)
        {
            backupName = "";
            backupPath = "";

            CreateController();

            try
            {
                int i = 0;
                string s = "";
                String backup = String.Format(CultureInfo.InvariantCulture, "Backup_{0:yyyy_MM_dd}", _dravevioCtrl.DateTime);

                using (FileSystem fs = _dravevioCtrl.FileSystem)
                {
                    // Setting RemoteDirectory here changes the shared file-system remote directory
                    // for later calls too.
                    fs.RemoteDirectory = "(BACKUP$)";
                    try
                    {
                        // This probes for an existing backup by its system.xml. The name gets a
                        // suffix until a free one is found: Backup_<date>, then Backup_<date>_V1,
                        // Backup_<date>_V2, and so on.
                        while (fs.Exists(String.Format(CultureInfo.InvariantCulture, "{0}\\{1}{2}\\system.xml", fs.RemoteDirectory, backup, s)))
                        {
                            i += 1;
                            s = String.Format(CultureInfo.InvariantCulture, "_V{0}", i);
                        }
                    }
                    catch (Exception e)
                    {
                        ExceptionHandler.HandleException(this, "CreateBackup", e);
                    }

                    backupName = String.Format(CultureInfo.InvariantCulture, "{0}{1}", backup, s);
                    backupPath = String.Format(CultureInfo.InvariantCulture, "{0}/{1}", fs.RemoteDirectory, backupName);

                    return CreateBackup(fs.RemoteDirectory, backupName);
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "CreateBackup", Ex);
                // Avoid compiler warning.
                throw;
            }
        }

        /// <summary>
        /// Tries to create a system BACKUP in the remote path and directory specified.
        /// </summary>
        /// <param name="backupDrive">the backup drive</param>
        /// <param name="backupPath">the backup path</param>
        /// <returns>true if the backup was successfully created, else false</returns>
        public bool CreateBackup(string backupDrive, string backupPath)
        {
            CreateController();

            try
            {
                // Any existing directory with the backup name is removed first. Failure, such as
                // the directory not existing, is logged and ignored.
                _dravevioCtrl.FileSystem.RemoveDirectory(String.Format(CultureInfo.InvariantCulture, "{0}/{1}", backupDrive, backupPath));
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(this, "CreateBackup", e);
                //Ignore catched exception!
            }

            try
            {
                // The handler is attached before Backup starts, so a fast completion is not
                // missed. It is detached again if Backup throws, and by the handler itself on
                // completion.
                _dravevioCtrl.BackupFinished += _dravevioController_BackupFinished;
                _dravevioCtrl.Backup(String.Format(CultureInfo.InvariantCulture, "{0}/{1}", backupDrive, backupPath));
            }
            catch
            {
                _dravevioCtrl.BackupFinished -= _dravevioController_BackupFinished;
                return false;
            }

            // True only means the backup was started. Completion is reported through
            // BackupFinished.
            return true;
        }

        private void _dravevioController_BackupFinished(object sender, BackupEventArgs e)
        {
            try
            {
                // The handler unsubscribes itself, so each CreateBackup call forwards at most one
                // completion.
                _dravevioCtrl.BackupFinished -= _dravevioController_BackupFinished;
                if (BackupFinished != null)
                {
                    BackupFinished(sender, e);
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this, "_dravevioController_BackupFinished", Ex);
            }
        }

        /// <summary>
        /// Finds out if a system backup is currently BackupInProgress
        /// </summary>
        public bool BackupInProgress
        {
            get
            {
                CreateController();
                return (_dravevioCtrl.BackupInProgress);
            }
        }
        #endregion // backup/restore

        #region authorization control

        /// <summary>
        /// The function that will be called to work with authorization system.
        /// </summary>
        /// <param name="grant">Grant which asked</param>
        /// <returns>State of access of controller</returns>
        public bool GetAuthorizationSystemUserState(string grant)
        {
            CreateController();

            return (_dravevioCtrl.AuthorizationSystem.CheckDemandGrant(grant));
        }

        /// <summary>
        /// The function that will be called to work with authorization system.
        /// </summary>
        /// <param name="grant">Grant which asked</param>
        /// <returns>State of access of controller</returns>
        public bool GetAuthorizationSystemUserState(Grant grant)
        {
            CreateController();

            return (_dravevioCtrl.AuthorizationSystem.CheckDemandGrant(grant));
        }

        /// <summary>
        /// Checks if the user specified by ControllerUserName is an administrator
        /// </summary>
        public bool IsUserIsAdmin()
        {
            CreateController();
            return (_dravevioCtrl.AuthorizationSystem.CheckDemandGrant(Grant.AdministrateSystem));
        }

        /// <summary>
        /// Check if the grant is given by this controller.
        /// </summary>
        /// <param name="grant">the grant name</param>
        /// <returns>true if the grant is given</returns>
        public static bool CheckControllerGrant(Grant grant)
        {
            // This opens and disposes a separate controller connection for each call, independent
            // of the singleton.
            using (Controller ctrl = new Controller())
            {
                return ctrl.AuthorizationSystem.CheckDemandGrant(grant);
            }
        }

        /// <summary>
        /// Check required grants for writing IO and modifying RAPID data.
        /// </summary>
        /// <returns>true if the grants are given</returns>
        public static bool CheckControllerGrants()
        {
            using (Controller ctrl = new Controller())
            {
                // Both grants are required. The && skips the second check when the first one is
                // denied.
                return ctrl.AuthorizationSystem.CheckDemandGrant(Grant.WriteIO)
                    && ctrl.AuthorizationSystem.CheckDemandGrant(Grant.ModifyRapidDataValue);
            }
        }

        #endregion // authorization control

        #region restart controller

        /// <summary>
        /// restart the connected controller
        /// </summary>
        /// <param name="mode">the restart mode</param>
        public void RestartController(RestartMode mode)
        {
            CreateController();
            _dravevioCtrl.Restart(mode);
        }

        #endregion // restart controller

        #region program operations

        /// <summary>
        /// Set program pointer to Main
        /// </summary>
        public void PPtoMain()
        {
            Task[] tasks = null;
            CreateController();
            try
            {
                _dravevioCtrl.Rapid.ResetProgramPointer();
            }
            catch (Exception)
            {
                bool PPIsMoving = false;
                tasks = _dravevioCtrl.Rapid.GetTasks();
                for (int i = 0; i < tasks.Length; i++)
                {
                    if (tasks[i].TaskType == RapidDomain.TaskType.Normal && tasks[i].ExecutionType == RapidDomain.ExecutionType.Continuous
                        && tasks[i].ExecutionState == RapidDomain.ExecutionState.Running)
                    {
                        PPIsMoving = true;
                        CancelRapidRoutine(tasks[i].Name);
                    }
                }
                if (PPIsMoving == false)
                {
                    throw;
                }
                _dravevioCtrl.Rapid.ResetProgramPointer();
            }
            finally
            {
                if (tasks != null)
                {
                    for (int i = 0; i < tasks.Length; i++)
                    {
                        tasks[i].Dispose();
                        tasks[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Method for set rapid program pointer to main
        /// </summary>
        /// <param name="taskName">Name of task</param>
        public void PPtoMain(string taskName)
        {
            PPtoMain(taskName, true);
        }

        /// <summary>
        /// Method for set rapid program pointer to main
        /// </summary>
        /// <param name="taskName">Name of task</param>
        /// <param name="forceReset">Force pointer to be set to Main even if the program is running</param>
        public void PPtoMain(string taskName, bool forceReset)
        {
            try
            {
                CreateController();
                using (Task t = _dravevioCtrl.Rapid.GetTask(taskName))
                {
                    // Without forceReset, a task that is not Stopped is left alone.
                    if (!forceReset && t.ExecutionState != RapidDomain.ExecutionState.Stopped)
                    {
                        return;
                    }

                    // Only Normal, Continuous tasks have a running routine cancelled before the
                    // reset.
                    if (t.TaskType == RapidDomain.TaskType.Normal && t.ExecutionType == RapidDomain.ExecutionType.Continuous)
                    {
                        if (t.ExecutionState == RapidDomain.ExecutionState.Running)
                        {
                            t.CancelRoutine();
                        }
                    }
                    // check if main exist else throw an exception
                    if (RapidRoutineExists(taskName, "main"))
                    {
                        t.ResetProgramPointer();
                    }
                    else
                       throw new GeneralException(
                       String.Format(GRM.GetString("TXT_ABBCTRL_MAIN_ROUTINE_NOT_EXIST"), taskName), "PPtoMain", "DRAVEVIOController", string.Empty);
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "PPtoMain", Ex);
                // Avoid compiler warning.
                throw;
            }
        }

        /// <summary>
        /// Start the RAPID execution
        /// </summary>
        public void ProgramStart()
        {
            CreateController();
            _dravevioCtrl.Rapid.Start();
        }

        /// <summary>
        /// Stop the RAPID execution. Stop immediately
        /// </summary>
        public void ProgramStop()
        {
            CreateController();
            _dravevioCtrl.Rapid.Stop(RapidDomain.StopMode.Immediate);
        }


        /// <summary>
        /// Set the rapid program pointer.
        /// </summary>
        /// <param name="variablePath">Path to rapid variable.</param>
        internal void SetProgramPointer(RapidVariablePath variablePath)
        {
            SetProgramPointer(variablePath.TaskName, variablePath.ModuleName, variablePath.RoutineName);
        }

        /// <summary>
        /// Set the rapid program pointer.
        /// </summary>
        /// <param name="taskName">Name of task</param>
        /// <param name="moduleName">Name of module</param>
        /// <param name="routineName">Name of routine</param>
        public void SetProgramPointer(string taskName, string moduleName, string routineName)
        {
            CreateController();
            using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
            {
                task.SetProgramPointer(moduleName, routineName);
            }
        }

        /// <summary>
        /// Get the DRAVEVIO Controller status: Init, MotorsOff, MotorsOn, Guardstop, EmergencyStop, EmergencyStopReset, SystemFailure, PowerFailure
        /// </summary>
        public ControllerState CtrlStatus
        {
            get
            {
                return m_controllerState;
            }
            private set
            {
                m_controllerState = value;
            }
        }

        /// <summary>
        /// Get the controller operating mode: Auto, Autonomous or Manual
        /// </summary>
        public ControllerOperatingMode CtrlOpMode
        {
            get
            {
                return m_controllerOperatingMode;
            }
            private set
            {
                m_controllerOperatingMode = value;
            }
        }

        /// <summary>
        /// Get the RAPID execution status: Running or Stopped
        /// </summary>
        public RapidDomain.ExecutionStatus CtrlRapidExecStatus
        {
            get
            {
                return m_controllerExecutionStatus;
            }
            private set
            {
                m_controllerExecutionStatus = value;
            }
        }

        /// <summary>
        /// Get the current execution state for a given task (running, stopped, simstop or uknown)
        /// </summary>
        /// <param name="taskName">the task name</param>
        /// <returns>the execution state</returns>
        public RapidDomain.ExecutionState TaskExecutionState(string taskName)
        {
            CreateController();
            using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
            {
                return task.ExecutionState;
            }
        }

        /// <summary>
        /// Get the current execution type for a given task (continuous, once, forever unknown)
        /// </summary>
        /// <param name="taskName">the task name</param>
        /// <returns>the execution type</returns>
        public RapidDomain.ExecutionType TaskExecutionType(string taskName)
        {
            CreateController();
            using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
            {
                return task.ExecutionType;
            }
        }

        /// <summary>
        /// Gets public controller object from this ABBcontroller
        /// </summary>
        public Controller Ctrl
        {
            get
            {
                CreateController();
                return _dravevioCtrl;
            }
        }

        /// <summary>
        /// Return the systems name
        /// </summary>
        public string SystemName
        {
            get
            {
                CreateController();
                // The value comes from static SystemInfo and does not depend on _dravevioCtrl.
                // CreateController only makes sure the connection exists.
                return DRAVEVIO.Robotics.Controllers.SystemInfoDomain.SystemInfo.SystemName;
            }
        }

        /// <summary>
        /// Return the serial number for the IRC5 Controller
        /// </summary>
        public string SerialNumber
        {
            get
            {
                CreateController();
                return DRAVEVIO.Robotics.Controllers.SystemInfoDomain.SystemInfo.SerialNumber;
            }
        }

        /// <summary>
        /// Find out if the controller is the virtual or not
        /// </summary>
        public static bool IsVirtual
        {
            get
            {
                // Anything not running on WinCE is treated as a virtual controller.
                return !(System.Environment.OSVersion.Platform == PlatformID.WinCE);
            }
        }


        /// <summary>
        /// Check if a rapid routine exist in the given task and module.
        /// Note! A module name might be injected into the routine name: "MODULE:PROC".
        /// </summary>
        /// <param name="taskName">the task name</param>
        /// <param name="routineName">the routine name</param>
        /// <returns>true if the routine exists, else false</returns>
        public bool RapidRoutineExists(string taskName, string routineName)
        {
            // Check if module name is injected into the routine name: "MODULE:PROC"
            // If module name is not found we have to search whole tasks
            string proc = routineName;
            string mod = string.Empty;
            // "MODULE:PROC" is split on ':'. The first part is the module, upper-cased, and the
            // last part is the routine. Example: "MainModule:main" gives module MAINMODULE and
            // routine main.
            if (routineName.IndexOf(':') > -1)
            {
                string[] s = routineName.Split(':');
                mod = s[0].ToUpper(CultureInfo.InvariantCulture);
                proc = s[s.Length - 1];
            }

            Collection<RapidVariablePath> vpList;

            // With no module the search covers global and local procedures in the task. With a
            // module it uses the shared/scope search, and the module is then compared
            // case-insensitively.
            if (string.IsNullOrEmpty(mod))
            {
                // The routine name is anchored as "^name$", so "main" does not match "main2".
                vpList = GetAllRapidData(RapidDataFilter.GlobalAndLocalInTask, taskName, string.Empty, string.Format(CultureInfo.InvariantCulture, "^{0}$", proc), SymbolTypes.Procedure);
            }
            else
            {
                vpList = GetAllRapidData(RapidDataFilter.SharedInTask, taskName, string.Empty, string.Format(CultureInfo.InvariantCulture, "^{0}$", proc), SymbolTypes.Procedure);
            }

            try
            {
                if (vpList != null && vpList.Count > 0)
                {
                    // Return true if no module name is given
                    if (string.IsNullOrEmpty(mod))
                    {
                        return true;
                    }

                    // Look through all modules and return module if found
                    for (int i = 0; i < vpList.Count; i++)
                    {
                        if (vpList[i].ModuleName.Equals(mod, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                    // Not found any matches with module name, then return false
                    return false;
                }

                return false;
            }
            finally
            {
                if (vpList != null)
                {
                    // The local list is cleared after use. The paths already returned are not
                    // affected.
                    vpList.Clear();
                }
            }
        }

        internal RapidVariablePath GetRapidVariablePath(string task, string dataType, string variableName)
        {
            Collection<RapidVariablePath> vpList = GetAllRapidData(RapidDataFilter.SharedInTask, task, dataType, string.Format(CultureInfo.InvariantCulture, "^{0}$", variableName));

            try
            {
                if (vpList != null && vpList.Count > 0)
                {
                    // Only the first match is returned. Empty means no match.
                    return vpList[0];
                }
                return RapidVariablePath.Empty;
            }
            finally
            {
                if (vpList != null)
                {
                    vpList.Clear();
                }
            }
        }

        internal Collection<RapidVariablePath> GetAllRapidData(RapidDataFilter filter, string task, string dataType)
        {
            return GetAllRapidData(filter, task, dataType, string.Empty);
        }

        internal Collection<RapidVariablePath> GetAllRapidData(RapidDataFilter filter, string task, string dataType, SymbolTypes types)
        {
            return GetAllRapidData(filter, task, dataType, string.Empty, types);
        }

        internal Collection<RapidVariablePath> GetAllRapidData(RapidDataFilter filter, string task, string dataType, string regex)
        {
            return GetAllRapidData(filter, task, dataType, regex, SymbolTypes.Variable | SymbolTypes.Persistent | SymbolTypes.Constant);
        }

        internal Collection<RapidVariablePath> GetAllRapidData(RapidDataFilter filter, string task, string dataType, string regex, SymbolTypes types)
        {
            CreateController();

            RapidSymbolSearchProperties srp = RapidSymbolSearchProperties.CreateDefault();
            // IsInUse = false widens the search to modules that are not in use.
            srp.IsInUse = false;                            // include only local data in modules that not are in use...
            srp.Recursive = true;
            srp.GlobalRapidSymbol = false;
            srp.LocalRapidSymbol = true;                    // search only local RAPID programs
            srp.SymbolType = types;
            srp.SearchMethod = RapidDomain.SymbolSearchMethod.Block;

            // first search begins with LOCAL in Task
            int dataSearchCount = 1;

            // additional search for globals
            switch (filter)
            {
                case RapidDataFilter.InTask:
                    srp.GlobalRapidSymbol = true;       // also search for globals in task
                    dataSearchCount = 2;                // make second search for local only
                    break;
                case RapidDataFilter.SharedInTask:      // search for local and shared only
                    srp.SearchMethod = RapidDomain.SymbolSearchMethod.Scope;
                    break;
                case RapidDataFilter.GlobalInTask:      // global only in task
                    srp.LocalRapidSymbol = false;
                    srp.GlobalRapidSymbol = true;
                    break;
                case RapidDataFilter.GlobalAndLocalInTask:
                    srp.GlobalRapidSymbol = true;       // also search for globals in task
                    break;
                default:
                    break;
            }

            RapidSymbol[] listRd = null;
            Collection<RapidVariablePath> dataPath = new Collection<RapidVariablePath>();

            try
            {
                using (Task t = _dravevioCtrl.Rapid.GetTask(task))
                {
                    // For InTask there are two passes, because dataSearchCount starts at 2. The
                    // first pass searches globals and locals by Block. The second pass switches to
                    // locals only with the Scope method. Every other filter runs one pass.
                    do
                    {
                        if (filter == RapidDataFilter.InTask && dataSearchCount == 1)
                        {
                            srp.GlobalRapidSymbol = false;
                            srp.LocalRapidSymbol = true;
                            srp.SearchMethod = RapidDomain.SymbolSearchMethod.Scope;
                        }

                        listRd = t.SearchRapidSymbol(srp, dataType, regex);
                        string localRegex = regex;

                        // If the server-side search with the regex finds nothing, the search is
                        // repeated without it, and the regex is applied locally below,
                        // case-insensitively. When the regex did match on the server, the local
                        // filter is cleared so every returned symbol is accepted as is.
                        if ((listRd.Length == 0) && !String.IsNullOrEmpty(regex))
                        {
                            listRd = t.SearchRapidSymbol(srp, dataType, String.Empty);
                        }
                        else
                        {
                            // Only this pass drops the local filter. The second InTask pass
                            // still searches with the pattern.
                            localRegex = String.Empty;
                        }

                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(localRegex, RegexOptions.IgnoreCase);
                        for (int i = 0; i < listRd.Length; i++)
                        {
                            if (null != listRd[i])
                            {
                                RapidVariablePath vp;
                                // The symbol scope length decides the path shape. A length of 1 is
                                // task-level only. A length of 3 is task/module/name; for routine
                                // types the name goes into the routine slot, so RoutineName is
                                // what gets matched. A length of 4 is
                                // task/module/routine/variable. Any other length is skipped.
                                if (listRd[i].Scope.Length == 1)
                                {
                                    vp = new RapidVariablePath(listRd[i].Scope[0]);
                                }
                                else if (listRd[i].Scope.Length == 3)
                                {
                                    switch (types)
                                    {
                                        case SymbolTypes.Routine:
                                        case SymbolTypes.Function:
                                        case SymbolTypes.Trap:
                                        case SymbolTypes.Procedure:
                                            vp = new RapidVariablePath(listRd[i].Scope[0], listRd[i].Scope[1], listRd[i].Scope[2], string.Empty);
                                            break;
                                        default:
                                            vp = new RapidVariablePath(listRd[i].Scope[0], listRd[i].Scope[1], listRd[i].Scope[2]);
                                            break;
                                    }
                                }
                                else if (listRd[i].Scope.Length == 4)
                                {
                                    vp = new RapidVariablePath(listRd[i].Scope[0], listRd[i].Scope[1], listRd[i].Scope[2], listRd[i].Scope[3]);
                                }
                                else
                                {
                                    continue;
                                }

                                if (!vp.Equals(RapidVariablePath.Empty))
                                {
                                    switch (types)
                                    {
                                        case SymbolTypes.Routine:
                                        case SymbolTypes.Function:
                                        case SymbolTypes.Trap:
                                        case SymbolTypes.Procedure:
                                            // It might inject the module prefix in the routine name.
                                            if (string.IsNullOrEmpty(localRegex) || r.IsMatch(vp.RoutineName))
                                            {
                                                dataPath.Add(vp);
                                            }
                                            break;
                                        default:
                                            if (string.IsNullOrEmpty(localRegex) || r.IsMatch(vp.VariableName))
                                            {
                                                dataPath.Add(vp);
                                            }
                                            break;
                                    }
                                }
                            }
                            // Each symbol is disposed as soon as its path is built. The finally
                            // block below only handles symbols left over when an exception
                            // interrupts the loop.
                            listRd[i].Dispose();
                            listRd[i] = null;
                        }
                        listRd = null;
                        dataSearchCount--;
                    } while (dataSearchCount > 0);

                    return dataPath;
                }
            }
            catch (GeneralException e)
            {
                dataPath.Clear();

                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_SYMBOL_SEARCH"), task, dataType, regex), e);
            }
            finally
            {
                // listRd is set to null after each pass, so this cleanup only runs when an
                // exception leaves a partly processed array.
                if (listRd != null)
                {
                    for (int i = 0; i < listRd.Length; i++)
                    {
                        listRd[i].Dispose();
                        listRd[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Call the technology package specific routine when switching jog mode to step.
        /// </summary>
        /// <param name="routineName">the routine name</param>
        public void CallRapidRoutine(string routineName)
        {
            // The fixed task name "T_ROB1" is used as the default.
            CallRapidRoutine("T_ROB1", routineName);
        }

        /// <summary>
        /// Call the technology package specific routine when switching jog mode to step.
        /// </summary>
        /// <param name="taskName">the task name</param>
        /// <param name="routineName">the routine name</param>
        public void CallRapidRoutine(string taskName, string routineName)
        {
            CreateController();

            // The routine and task are stored for the dialog callbacks, which run after this
            // method has returned. A later call overwrites them.
            _strCallRoutineName = routineName;
            _strCallRoutineTaskName = taskName;

            try
            {
                // The routine is called only when RAPID is stopped. Otherwise the request is
                // silently ignored.
                if (_dravevioCtrl.Rapid.ExecutionStatus == RapidDomain.ExecutionStatus.Stopped)
                {
                    RapidDomain.StartResult result;
                    using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
                    {
                        result = task.CallRoutine(routineName);
                    }
                    switch (result)
                    {
                        case RapidDomain.StartResult.Ok:
                        case RapidDomain.StartResult.NotMechanicalUnitActivate:
                            // The YesNoCancel box decides how the robot regains its path. Yes
                            // calls the routine again with RegainMode.Continue. No opens a second
                            // OK/Cancel box. Cancel does nothing.
                            GTPUMessageBox.Show(null, new MessageBoxEventHandler(CallRoutineMsgBox1_Closing), GRM.GetString("TXT_ABBCTRL_CALLROUT_BACK_TO_PATH"), GRM.GetString("TXT_ABBCTRL_CALLROUT_TITLE"), System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.YesNoCancel);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (InvalidOperationException E)
            {
                GTPUMessageBox.Show(null, null, E.Message, GRM.GetString("TXT_ABBCTRL_CALLROUT_TITLE"), System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.OK, null);
            }
            catch (GeneralException)
            {
                GTPUMessageBox.Show(null, null, GRM.GetString("TXT_ABBCTRL_CALLROUT_ERROR2"), GRM.GetString("TXT_ABBCTRL_CALLROUT_TITLE"), System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.OK, null);
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "CallRapidRoutine", Ex);
                // Avoid compiler warning.
                throw;
            }
        }

        private void CallRoutineMsgBox1_Closing(object sender, MessageBoxEventArgs e)
        {
            try
            {
                // DoEvents lets the closing dialog finish repainting before the controller call
                // blocks.
                System.Windows.Forms.Application.DoEvents();

                if (e.DialogResult == System.Windows.Forms.DialogResult.Yes)
                {
                    using (Task task = _dravevioCtrl.Rapid.GetTask(_strCallRoutineTaskName))
                    {
                        task.CallRoutine(_strCallRoutineName, RapidDomain.RegainMode.Continue);
                    }
                }
                else if (e.DialogResult == System.Windows.Forms.DialogResult.No)
                {
                    GTPUMessageBox.Show(null, new MessageBoxEventHandler(CallRoutineMsgBox2_Closing), GRM.GetString("TXT_ABBCTRL_CALLROUT_CONT_MOVE"), GRM.GetString("TXT_ABBCTRL_CALLROUT_TITLE"), System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.OKCancel, null);
                }
            }
            catch (InvalidOperationException E)
            {
                GTPUMessageBox.Show(null, null, E.Message, GRM.GetString("TXT_ABBCTRL_CALLROUT_TITLE"), System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.OK, null);
            }
            catch (GeneralException)
            {
                GTPUMessageBox.Show(null, null, GRM.GetString("TXT_ABBCTRL_CALLROUT_ERROR2"), GRM.GetString("TXT_ABBCTRL_CALLROUT_TITLE"), System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.OK, null);
            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this, "CallRoutineMsgBox1_Closing", Ex);
            }
        }

        private void CallRoutineMsgBox2_Closing(object sender, MessageBoxEventArgs e)
        {
            try
            {
                System.Windows.Forms.Application.DoEvents();
                using (Task task = _dravevioCtrl.Rapid.GetTask(_strCallRoutineTaskName))
                {
                    if (e.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        // OK calls the routine with RegainMode.Reset. Cancel leaves the task
                        // unchanged.
                        task.CallRoutine(_strCallRoutineName, RapidDomain.RegainMode.Reset);
                    }
                }
            }
            catch (InvalidOperationException E)
            {
                GTPUMessageBox.Show(null, null, E.Message, GRM.GetString("TXT_ABBCTRL_CALLROUT_TITLE"), System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.OK, null);
            }
            catch (GeneralException)
            {
                GTPUMessageBox.Show(null, null, GRM.GetString("TXT_ABBCTRL_CALLROUT_ERROR2"), GRM.GetString("TXT_ABBCTRL_CALLROUT_TITLE"), System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.OK, null);
            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this, "CallRoutineMsgBox2_Closing", Ex);
            }
        }

        /// <summary>
        /// Cancel the rapid routine called by CallRapidRoutine
        /// </summary>
        public void CancelRapidRoutine()
        {
            CancelRapidRoutine("T_ROB1");
        }

        /// <summary>
        /// Cancel the rapid routine called by CallRapidRoutine
        /// </summary>
        /// <param name="taskName">the task name</param>
        public void CancelRapidRoutine(string taskName)
        {
            try
            {
                CreateController();
                using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
                {
                    task.CancelRoutine();
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "CancelRapidRoutine", Ex);
                //Avoid compiler warning
                throw;
            }
        }

        /// <summary>
        /// Get a rapid routine
        /// </summary>
        /// <param name="taskName">Name of task</param>
        /// <param name="moduleName">Name of module</param>
        /// <param name="routineName">Name of routine</param>
        public Routine GetRapidRoutine(string taskName, string moduleName, string routineName)
        {
            try
            {

                // This method does not call CreateController, so it needs a connection that
                // already exists.
                using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
                {
                    RapidSymbolSearchProperties properties = RapidSymbolSearchProperties.CreateDefault();
                    properties.SymbolType = SymbolTypes.Procedure;
                    properties.IsInUse = false;
                    properties.SearchMethod = RapidDomain.SymbolSearchMethod.Block;

                    RapidSymbol[] symbols = task.SearchRapidSymbol(properties, "", routineName);

                    try
                    {
                        foreach (RapidDomain.RapidSymbol symbol in symbols)
                        {
                            if (symbol.Type == SymbolTypes.Procedure)
                            {
                                if (!string.IsNullOrEmpty(moduleName))
                                {
                                    // Return first found if module name match.
                                    if (symbol.Scope[1].Equals(moduleName, StringComparison.OrdinalIgnoreCase))
                                    {
                                        using (RapidDomain.Module module = task.GetModule(symbol.Scope[1]))
                                        {
                                            return module.GetRoutine(symbol.Scope[2]);
                                        }
                                    }
                                }
                                else
                                {
                                    // Return first if module name is not specified!
                                    using (RapidDomain.Module module = task.GetModule(symbol.Scope[1]))
                                    {
                                        return module.GetRoutine(symbol.Scope[2]);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        foreach (RapidDomain.RapidSymbol symbol in symbols)
                        {
                            symbol.Dispose();
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "GetRapidRoutine", Ex);
                // Avoid compiler warning.
                throw;
            }

            // Null means no procedure matched.
            return null;
        }

        /// <summary>
        /// Get the motion pointer for a robtarget instruction or position or null if the movement was a local move.
        /// </summary>
        /// <param name="taskName">the task</param>
        /// <returns>the program pointer or null if the movement was a local move</returns>
        public ProgramPointer MotionPointer(string taskName)
        {
            CreateController();
            using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
            {
                return task.MotionPointer; // this is the interpreter pointer that must be re-calculated against modules!
            }
        }

        /// <summary>
        /// Get the robtarget variable path used for last movement instruction.
        /// </summary>
        /// <param name="taskName">the task name</param>
        /// <param name="robtargetName">the robtarget name</param>
        /// <returns>a variable path</returns>
        internal RapidVariablePath MotionPointer(string taskName, out string robtargetName)
        {
            CreateController();
            robtargetName = string.Empty;
            try
            {
                using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
                {
                    // The routine text between Start and End of the motion pointer is returned as
                    // the robtarget name. Any failure gives Empty and an empty name.
                    ProgramPointer p = task.MotionPointer;
                    using (RapidDomain.Module m = task.GetModule(p.Module))
                    {
                        robtargetName = m.GetText(p.Start, p.End);
                    }
                    return new RapidVariablePath(taskName, p.Module, p.Routine, string.Empty);
                }
            }
            catch
            {
                return RapidVariablePath.Empty;
            }
        }

        /// <summary>
        /// Return list of all tasks
        /// </summary>
        public Collection<string> GetTaskList
        {
            get
            {
                CreateController();
                RapidDomain.Task[] listTask = _dravevioCtrl.Rapid.GetTasks();
                Collection<string> taskList = new Collection<string>();

                try
                {
                    foreach (Task t in listTask)
                    {
                        taskList.Add(t.Name);
                    }
                    return taskList;
                }
                catch (Exception)
                {
                    taskList.Clear();
                    throw;
                }
                finally
                {
                    // The names are copied out first, so every task can be disposed even on the
                    // success path.
                    for (int i = 0; i < listTask.Length; i++)
                    {
                        listTask[i].Dispose();
                        listTask[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets count of all MOC tasks
        /// </summary>
        public int GetMotionTaskCount
        {
            get
            {
                Collection<Task> taskList = null;
                try
                {
                    // The tasks are only counted here and then disposed.
                    taskList = GetMotionTaskList;
                    // return count in list
                    return taskList.Count;
                }
                finally
                {
                    if (taskList != null)
                    {
                        foreach (Task task in taskList)
                        {
                            task.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets count of all tasks
        /// </summary>
        public int GetTaskCount
        {
            get
            {
                Task[] taskList = null;
                try
                {
                    // get count of all rapid tasks
                    taskList = _dravevioCtrl.Rapid.GetTasks();
                    return taskList.Length;
                }
                finally
                {
                    if (taskList != null)
                    {
                        foreach (Task task in taskList)
                        {
                            task.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets count of all robot tasks (use only in motion systems!! MOC)
        /// </summary>
        /// <returns>Count of task</returns>
        public int GetRobotTaskCount()
        {
            Collection<Task> taskList = null;
            try
            {
                // return count in list
                taskList = GetRobotTaskList();
                return taskList.Count;
            }
            finally
            {
                if (taskList != null)
                {
                    foreach (Task task in taskList)
                    {
                        task.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Gets list of all rapid robot tasks
        /// </summary>
        /// <returns>Collection of tasks</returns>
        public Collection<Task> GetRobotTaskList()
        {
            Collection<Task> taskList = new Collection<Task>();
            // The returned tasks belong to the caller and must be disposed. Tasks that are not
            // returned are disposed here. Only Normal tasks whose name starts with "T_ROB" are
            // kept.
            RapidDomain.Task[] listTask = _dravevioCtrl.Rapid.GetTasks();
            try
            {
                foreach (Task t in listTask)
                {
                    if (t.TaskType == RapidDomain.TaskType.Normal && t.Name.StartsWith("T_ROB"))
                    {
                        taskList.Add(t);
                    }
                    else
                    {
                        t.Dispose();
                    }
                }
                return taskList;
            }
            catch (Exception)
            {
                taskList.Clear();
                throw;
            }
        }

        /// <summary>
        /// Gets the count of all program modules in the task.
        /// </summary>
        /// <param name="taskName">the task name</param>
        /// <returns>-1 if an exception is generated while trying to find the list of module for this
        /// task.
        /// <para/>Otherwise, it returns the number of program modules in the task.
        /// </returns>
        public int ProgramModuleCount(string taskName)
        {
            int count = 0;
            RapidDomain.Module[] moduleList = null;

            CreateController();

            try
            {
                using (RapidDomain.Task task = _dravevioCtrl.Rapid.GetTask(taskName))
                {
                    // get count tasks with process modules (program modules)
                    moduleList = task.GetModules();

                    // thisTask count of all Process module in task
                    foreach (RapidDomain.Module module in moduleList)
                    {
                        if (module.ModuleType == RapidDomain.ModuleType.ProgramModule)
                        {
                            count += 1;     // one more process module exist in task 
                        }
                    }

                    return count;
                }
            }
            catch
            {
                // -1 signals any error, so it is distinguishable from a task with zero program
                // modules.
                return -1;
            }
            finally
            {
                if (moduleList != null)
                {
                    for (int i = 0; i < moduleList.Length; i++)
                    {
                        moduleList[i].Dispose();
                        moduleList[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets count of line number of first routine in module
        /// </summary>
        /// <param name="taskName">Name of task</param>
        /// <param name="moduleName">Name of module</param>
        /// <returns>Value of line number of first routine in module</returns>
        public int GetLineNoOfFirstRoutine(string taskName, string moduleName)
        {
            CreateController();

            RapidDomain.Routine[] routineList = null;
            RapidDomain.Module module = null;

            try
            {
                using (RapidDomain.Task task = _dravevioCtrl.Rapid.GetTask(taskName))
                {
                    module = task.GetModule(moduleName);
                    routineList = module.GetRoutines();

                    // The minimum starts at the module row count. A module with no routines
                    // therefore returns its row count.
                    int linenum = module.RowCount;

                    // get begin row for first routine
                    foreach (RapidDomain.Routine routine in routineList)
                    {
                        if (routine.TextRange.Begin.Row < linenum)
                        {
                            linenum = routine.TextRange.Begin.Row;
                        }
                    }

                    return linenum;
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "GetLineNoOfFirstRoutine", Ex);
                // Avoid compiler warning.
                throw;
            }
            finally
            {
                if (routineList != null)
                {
                    for (int i = 0; i < routineList.Length; i++)
                    {
                        routineList[i].Dispose();
                        routineList[i] = null;
                    }

                }

                if (null != module)
                {
                    module.Dispose();
                }
            }
        }

        /// <summary>
        /// Gets list of all modules in the specified task
        /// </summary>
        /// <param name="taskName">the task name to look for modules in</param>
        /// <returns>a list of modules in the given task</returns>
        public string[] GetModulesInTask(string taskName)
        {
            CreateController();
            RapidDomain.Module[] modList = null;

            try
            {
                using (RapidDomain.Task task = _dravevioCtrl.Rapid.GetTask(taskName))
                {
                    modList = task.GetModules();

                    string[] retList = new string[modList.Length];
                    for (int i = 0; i < modList.Length; i++)
                    {
                        retList[i] = modList[i].Name;
                    }
                    return retList;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.ReThrowException(this, "GetModulesInTask", e);
                // Avoid compiler warning.
                throw;
            }
            finally
            {
                if (modList != null)
                {
                    for (int i = 0; i < modList.Length; i++)
                    {
                        modList[i].Dispose();
                        modList[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the described rapid data in the described module.
        /// </summary>
        /// <param name="taskName">Name of task</param>
        /// <param name="moduleName">Name of module</param>
        /// <param name="variableName">Name of data for delete</param>
        /// <param name="dataType">Type of data for delete</param>
        /// <returns>True if data is successfully deleted else false</returns>
        public bool DeleteRapidData(string taskName, string moduleName, string variableName, string dataType)
        {
            CreateController();
            try
            {
                using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
                {
                    using (RapidDomain.Module module = task.GetModule(moduleName))
                    {
                        return module.DeleteRapidData(variableName, dataType);
                    }
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "DeleteRapidData", Ex);
                // Avoid compiler warning.
                throw;
            }
        }

        /// <summary>
        /// Gets list of all MOC tasks
        /// </summary>
        /// <returns>Collection of tasks controlling motion systems</returns>
        public Collection<Task> GetMotionTaskList
        {
            get
            {
                CreateController();

                Collection<Task> taskList = new Collection<Task>();

                try
                {
                    using (MotionDomain.MotionSystem motionSystem = _dravevioCtrl.MotionSystem)
                    {
                        MechanicalUnitCollection mechanicalUnits = motionSystem.GetMechanicalUnits();

                        // loop the mechanical units to look for active tasks
                        foreach (MechanicalUnit m in (ICollection)mechanicalUnits)
                        {
                            try
                            {
                                // Only manipulator systems returns a movable instance (i.e. a valid motion task)!
                                if (m.Type == MechanicalUnitType.Robot)
                                {
                                    taskList.Add(_dravevioCtrl.Rapid.GetTask(m.Task));
                                }
                            }
                            finally
                            {
                                m.Dispose();
                            }
                        }
                        return taskList;
                    }
                }
                catch (Exception Ex)
                {
                    // On error the tasks collected so far are disposed before the rethrow, because
                    // the caller never receives them.
                    for (int i = 0; i < taskList.Count; i++)
                    {
                        taskList[i].Dispose();
                        taskList[i] = null;
                    }

                    taskList.Clear();

                    ExceptionHandler.ReThrowException(this, "GetMotionTaskList", Ex);
                    // Avoid compiler warning.
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the motion task name for the mechanicalUnitName.
        /// </summary>
        /// <param name="mechanicalUnitName">Mechanical unit for which task is searching.</param>
        /// <returns>Return name of task if mechanical unit is found</returns>
        public string GetMotionTaskName(string mechanicalUnitName)
        {
            CreateController();

            using (MotionDomain.MotionSystem motionSystem = _dravevioCtrl.MotionSystem)
            {
                MechanicalUnitCollection mechanicalUnits = motionSystem.GetMechanicalUnits();

                try
                {
                    // loop the mechanical units to look for active tasks
                    foreach (MechanicalUnit m in (ICollection)mechanicalUnits)
                    {
                        // The name comparison is case-insensitive. Empty means no unit matched.
                        if (m.Name.Equals(mechanicalUnitName, StringComparison.OrdinalIgnoreCase))
                        {
                            return m.Task;
                        }
                    }

                    return string.Empty;
                }
                finally
                {
                    foreach (MechanicalUnit m in (ICollection)mechanicalUnits)
                    {
                        m.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Get a MOC mechanical unit given the mechanical unit name
        /// </summary>
        /// <param name="mechunitname">Name of mechanical unit</param>
        /// <returns>Value MechanicalUnit Instance but null if the mechanical unit is not found</returns>
        public MechanicalUnit GetMechanicalUnit(string mechunitname)
        {
            MechanicalUnit foundUnit = null;
            try
            {
                CreateController();
                using (MotionDomain.MotionSystem motionSystem = _dravevioCtrl.MotionSystem)
                {
                    MechanicalUnitCollection mechanicalUnits = motionSystem.GetMechanicalUnits();
                    foreach (MechanicalUnit m in (ICollection)mechanicalUnits)
                    {
                        // The comparison is exact and case-sensitive. The match is handed to the
                        // caller to dispose, and every other unit is disposed here. With duplicate
                        // names the last match is kept, and the earlier one is not disposed.
                        if (m.Name == mechunitname)
                        {
                            foundUnit = m;
                        }
                        else
                        {
                            m.Dispose();
                        }
                    }
                }
            }
            catch (Exception E)
            {
                ExceptionHandler.HandleException(this, "GetMechUnit", E);
            }
            // Errors are only logged, so the caller sees null for both "not found" and "failed".
            return foundUnit; // null if not found!
        }


        /// <summary>
        /// Gets MOC task specified with name of mechanical unit
        /// </summary>
        /// <param name="mechanicalUnitName">MEchanical unit name</param>
        /// <returns>Task search with method GetMotionTaskName</returns>
        public RapidDomain.Task GetMotionTask(string mechanicalUnitName)
        {
            CreateController();
            string taskName = GetMotionTaskName(mechanicalUnitName);

            if (string.IsNullOrEmpty(taskName))
            {
                return null;
            }

            // get a ROB_1 instance
            return _dravevioCtrl.Rapid.GetTask(taskName);
        }

        /// <summary>
        /// Get a ROB_n instance from the connected controller, or null if the task is not found
        /// </summary>
        /// <param name="taskName">Nane of task</param>
        /// <returns>Value Task with specified name but null if task is not found</returns>
        public RapidDomain.Task GetRobotTask(string taskName)
        {
            CreateController();

            if (string.IsNullOrEmpty(taskName))
            {
                return null;
            }

            return _dravevioCtrl.Rapid.GetTask(taskName);
        }

        /// <summary>
        /// Return the controllers serial number
        /// </summary>
        public string CtrlSerialNumber
        {
            get
            {
                return (DRAVEVIO.Robotics.Controllers.SystemInfoDomain.SystemInfo.SerialNumber);
            }
        }

        /// <summary>
        /// Return the serial number for the connected robot (if the controller is set up for it).
        /// Otherwise return string.Empty.
        /// </summary>
        public string RobotSerialNumber(string robot)
        {
            string robotName;
            string robSnHighPart;
            string robSnLowPart;
            try
            {
                // The ROBOT entry names the ROBOT_SERIAL_NUMBER instance to read. The result is
                // "high-low". Because ReadParameter returns empty on failure, missing parts give a
                // bare "-".
                robotName = ReadParameter("MOC", "ROBOT", robot, "use_robot_serial_number").Trim();
                robSnHighPart = ReadParameter("MOC", "ROBOT_SERIAL_NUMBER", robotName, "robot_serial_number_high_part").Trim();
                robSnLowPart = ReadParameter("MOC", "ROBOT_SERIAL_NUMBER", robotName, "robot_serial_number_low_part").Trim();
                return String.Format("{0}-{1}", robSnHighPart, robSnLowPart);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(this, "RobotSerialNumber", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Stops the Controller and loads the specified module in the parameter into
        /// the Task with the specified name.
        /// </summary>
        /// <param name="taskName">the task name</param>
        /// <param name="fileName">the rapid program file name</param>
        /// <param name="mode">the load mode</param>
        public void LoadRapidModule(string taskName, string fileName, RapidDomain.RapidLoadMode mode)
        {
            CreateController();
            try
            {
                // always stop rapid before loading to exec does not copy wrong module into syslib etc...
                _dravevioCtrl.Rapid.Stop();
                using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
                {
                    // load the module
                    task.LoadModuleFromFile(fileName, mode);
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "LoadRapidModule", Ex);
                // Avoid compiler warning.
                throw;
            }
        }

        /// <summary>
        /// Stops the Controller and loads the new Program from file to the Task with
        /// the specified name.
        /// </summary>
        /// <param name="taskName">the task name</param>
        /// <param name="fileName">the rapid program file name to load</param>
        /// <param name="mode">the rapid program load mode</param>
        public void LoadRapidProgram(string taskName, string fileName, RapidDomain.RapidLoadMode mode)
        {
            CreateController();
            try
            {
                // always stop rapid before loading to exec does not copy wrong module into syslib etc...
                _dravevioCtrl.Rapid.Stop();
                using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
                {
                    // load the program
                    task.LoadProgramFromFile(fileName, mode);
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "LoadRapidProgram", Ex);
                // Avoid compiler warning.
                throw;
            }
        }

        /// <summary>
        /// Save the specified (current) Rapid Program to the specified path and file
        /// </summary>
        /// <param name="taskName">the task to save from</param>
        /// <param name="progName">the program name to save to</param>
        /// <param name="directory">the remote directory path to save to</param>
        public void SaveRapidProgram(string taskName, string progName, string directory)
        {
            CreateController();
            try
            {
                //Stop the execution before saving:
                using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
                {
                    // Execution is stopped before the program name is set and the program saved.
                    _dravevioCtrl.Rapid.Stop();
                    task.ProgramName = progName;
                    task.SaveProgramToFile(directory);
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_SAVE_PROG"), progName, directory), e);
            }
        }

        /// <summary>
        /// Delete a rapid program in the specified task in the controller
        /// </summary>
        /// <param name="taskName">Name of Task</param>
        public void DeleteProgram(string taskName)
        {
            CreateController();
            try
            {
                using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
                {
                    task.DeleteProgram();
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_DEL_PROG"), taskName), e);
            }
        }

        /// <summary>
        /// Get the current program name for a task.
        /// </summary>
        /// <param name="taskName">the task</param>
        /// <returns>the current program name</returns>
        public string GetProgramName(string taskName)
        {
            CreateController();
            try
            {
                using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
                {
                    // A null task gives an empty name.
                    return task == null ? string.Empty : task.ProgramName;
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "GetProgramName", Ex);
                // Avoid compiler warning.
                throw;
            }

        }

        /// <summary>
        /// Set the current program name used when saving the program without a specific location.
        /// </summary>
        /// <param name="taskName">the task</param>
        /// <param name="programName">the program name</param>
        public void SetProgramName(string taskName, string programName)
        {
            CreateController();
            try
            {
                using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
                {
                    if (task != null)
                    {
                        task.ProgramName = programName;
                    }
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "SetProgramName", Ex);
                // Avoid compiler warning.
                throw;
            }
        }

        /// <summary>
        /// Saves the program with the specified module name in the target controller with the 
        /// specified file Tasks.
        /// </summary>
        /// <param name="taskName">the task name</param>
        /// <param name="moduleName">the module name</param>
        /// <param name="fileName">the rapid program file name to external save to</param>
        public void SaveModule(string taskName, string moduleName, string fileName)
        {
            CreateController();
            try
            {
                using (Task task = _dravevioCtrl.Rapid.GetTask(taskName))
                {
                    using (RapidDomain.Module module = task.GetModule(moduleName))
                    {
                        // A missing module is skipped without error.
                        if (null != module)
                        {
                            module.SaveToFile(fileName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, GRM.GetString("TXT_ABBCTRL_SAVE_MODULE"), moduleName, taskName, fileName), e);
            }
        }

        #endregion

        #endregion // public support controller command methods

        #region private support methods

        /// <summary>
        /// Check if the path indicates a local USB path
        /// </summary>
        /// <param name="path">Path to chek</param>
        /// <returns>Return true if USB path was found</returns>
        public static bool IsLocalUsb(string path)
        {
            bool val = false;
            // The string must be longer than 3 characters and start with "/USB", ignoring case.
            // Example: "/USB1/a.mod" returns true.
            if (path != null && path.Length > 3)
            {
                val = path.StartsWith("/USB", StringComparison.CurrentCultureIgnoreCase);
            }

            return val;
        }
        #endregion // private support methods

        #region configuration database

        /// <summary>
        /// Reads the configuration present at the given location. The location is specified
        /// by domain, type, instance, attribute. An example of a domain is "MOC", and an
        /// example of type and instance is MECHUNIT XY01.
        /// <para/>Note. Returns an empty string in case of wrong input.
        /// </summary>
        /// <param name="configPath">Path to configuration parameter.</param>
        /// <returns>Configuration value in requested </returns>
        internal string ReadParameter(ConfigDataPath configPath)
        {
            // Create Controller instance if not done yet
            try
            {
                CreateController();
                using (ConfigurationDatabase configDB = _dravevioCtrl.Configuration)
                {
                    // Empty is returned on any error, the same as for an empty stored value.
                    return configDB.Read(configPath.ToArray());
                }
            }
            catch (Exception E)
            {
                ExceptionHandler.HandleException(this, "ReadParameter", E);
            }

            return string.Empty;
        }

        /// <summary>
        /// Reads the value of the specified configuration point. The 
        /// specified configuration point is identified by its full name and
        /// a default value can be specified that is returned in case an exception
        /// is generated.
        /// </summary>
        /// <param name="defaultValue">Default value.</param>
        /// <param name="configPath">Configuration point.</param>
        /// <returns>the parameter value or the default value</returns>
        public double ReadParameter(double defaultValue, params string[] configPath)
        {
            try
            {
                string val = ReadParameter(configPath);
                // An empty or unreadable value returns defaultValue. Parsing uses the invariant
                // culture, so "1.5" parses the same on every locale.
                if (string.IsNullOrEmpty(val))
                    return defaultValue;
                else
                    return Convert.ToDouble(val, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "ReadParameter", ex);
                return defaultValue;
            }
        }

        /// <summary>
        /// Read parameter connected to controller based on parameter name
        /// </summary>
        /// <param name="configPath">Name of parameter like EIO,EIO_SIGNAL,do1,Device</param>
        /// <returns>Value of parameter</returns>
        public string ReadParameter(params string[] configPath)
        {
            // Create Controller instance if not done yet
            try
            {
                CreateController();
                using (ConfigurationDatabase configDB = _dravevioCtrl.Configuration)
                {
                    return configDB.Read(configPath);
                }
            }
            catch (Exception E)
            {
                StringBuilder Str = new StringBuilder();
                // The path is joined with '\' only for the log message. Example:
                // EIO\EIO_SIGNAL\do1\Access.
                for (int i = 0; i < configPath.Length; i++)
                {
                    Str.Append(configPath[i]);
                    if (i < configPath.Length - 1)
                    {
                        Str.Append("\\");
                    }
                }
                ExceptionHandler.HandleException(this, string.Format(CultureInfo.InvariantCulture, "ReadParameter: {0}", Str), E);
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes the value at the specified location in the controller
        /// </summary>
        /// <param name="value">Value to write</param>
        /// <param name="configPath">Path to parameter that should be write.</param>
        internal void WriteParameter(string value, ConfigDataPath configPath)
        {
            // Create Controller instance if not done yet
            try
            {
                CreateController();
                using (ConfigurationDatabase configDB = _dravevioCtrl.Configuration)
                {
                    configDB.Write(value, configPath.ToArray());
                }
            }
            catch (Exception Ex)
            {
                // Unlike the params overload, errors here go through GenerateException instead of
                // being wrapped and thrown directly.
                ExceptionHandler.GenerateException(this, "WriteParameter", Ex, String.Format(CultureInfo.InvariantCulture, "Parameter: {0}", configPath));
            }
        }

        /// <summary>
        /// Write parameter connected to controller based on parameter name
        /// </summary>
        /// <param name="value">Value of parameter</param>
        /// <param name="configPath">Name of parameter like EIO,EIO_SIGNAL,do1,Device</param>
        public void WriteParameter(string value, params string[] configPath)
        {
            // Create Controller instance if not done yet
            try
            {
                CreateController();
                using (ConfigurationDatabase configDB = _dravevioCtrl.Configuration)
                {
                    configDB.Write(value, configPath);
                }
            }
            catch (Exception ex)
            {
                StringBuilder Str = new StringBuilder("");
                for (int i = 0; i < configPath.Length; i++)
                {
                    Str.Append(configPath[i]);
                    if (i < configPath.Length - 1)
                    {
                        Str.Append("\\");
                    }
                }

                // Write errors are thrown, whereas read errors are only logged.
                throw new Exception(String.Format(CultureInfo.InvariantCulture, "Parameter: {0}", Str), ex);
            }
        }
        #endregion

        #region system parameters
        /// <summary>
        /// Saves the system parameters for the specified domain to default directory on the controller.
        /// </summary>
        /// <param name="domainType">Type of domain</param>
        /// <param name="path">Path in wich save domains</param>
        internal void SaveSystemParameter(ConfigDomainType domainType, string path)
        {
            try
            {
                // The file is named after the domain. Example: MOC gives "MOC.cfg".
                SaveSystemParameterAs(domainType, path, string.Format(CultureInfo.InvariantCulture, "{0}.cfg", domainType));
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "SaveSystemParameter", Ex);
                // Remove compiler warning.
                throw;
            }
        }

        /// <summary>
        /// Saves the system parameters for the specified directory on the controller.
        /// </summary>
        /// <param name="domainType">Type of domain</param>
        /// <param name="path">Path in witch save domains</param>
        /// <param name="fileName">Name of file that domain will be saved</param>
        internal void SaveSystemParameterAs(ConfigDomainType domainType, string path, string fileName)
        {
            // Create Controller instance if not done yet
            try
            {
                CreateController();
                using (ConfigurationDatabase configDB = _dravevioCtrl.Configuration)
                {
                    // This is a workaround to get protected access !!
                    Type configType = typeof(ConfigurationDatabase);
                    // SaveAs is reached through reflection on the non-public GetDomain and
                    // CfgDomain members. If the SDK does not provide them, GetMethod or
                    // GetProperty returns null, and the resulting exception is rethrown.
                    MethodInfo configDomain = configType.GetMethod("GetDomain", BindingFlags.NonPublic | BindingFlags.Instance);
                    object tempConfigDB = configDomain.Invoke(configDB, new object[1] { domainType.ToString() });
                    PropertyInfo tpropConfigDB = tempConfigDB.GetType().GetProperty("CfgDomain", BindingFlags.NonPublic | BindingFlags.Instance);
                    object cfgDomainConfigDB = tpropConfigDB.GetValue(tempConfigDB, null);
                    MethodInfo saveAs = cfgDomainConfigDB.GetType().GetMethod("SaveAs", BindingFlags.Public | BindingFlags.Instance);
                    saveAs.Invoke(cfgDomainConfigDB, new object[1] { string.Format(CultureInfo.InvariantCulture, "{0}/{1}", path, fileName) });
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "SaveSystemParameterAs", Ex);
                // To avoid compiler warning
                throw;
            }
        }
        #endregion

        #region others methods
        /// <summary>
        /// Gets error description fromd specified content
        /// </summary>
        /// <param name="xmlBody">Error content</param>
        /// <returns>Value of error</returns>
        public string GetErrorBody(string xmlBody)
        {
            string errorBody;
            try
            {
                StringBuilder Str = new StringBuilder(xmlBody);
                // The <argN> placeholders are replaced with plain text, because otherwise they
                // would be parsed as unclosed XML elements and reading would fail.
                Str.Replace("<arg1>", "arg1");
                Str.Replace("<arg2>", "arg2");
                Str.Replace("<arg3>", "arg3");
                Str.Replace("<arg4>", "arg4");
                Str.Replace("<arg5>", "arg5");

                XmlParserContext context = new XmlParserContext(null, null, null, XmlSpace.None);

                XmlTextReader textReader = new XmlTextReader(Str.ToString(), XmlNodeType.Document, context);

                textReader.WhitespaceHandling = WhitespaceHandling.None;
                // Setting XmlResolver to null stops external entities from being resolved while
                // the message text is parsed.
                textReader.XmlResolver = null;

                Str = new StringBuilder();

                while (textReader.Read())
                {
                    if (textReader.NodeType == XmlNodeType.Element)
                    {
                        switch (textReader.Name)
                        {
                            case "Description":
                            case "Consequences":

                            case "Causes":
                            case "Actions":

                                // Each of the four sections is appended as its name, a line break,
                                // its text and a blank line, in document order.
                                Str.Append(String.Format(CultureInfo.InvariantCulture, "{0}\r\n{1}\r\n\r\n", textReader.Name, textReader.ReadString()));
                                break;
                        }
                    }
                }

                textReader.Close();
                errorBody = Str.ToString();
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "GetErrorBody", Ex);
                // Avoid compiler warning.
                throw;
            }

            return errorBody;
        }

        /// <summary>
        /// Gets error details from speciifed xml error content.
        /// </summary>
        /// <param name="xmlBody">Error content</param>
        /// <param name="description">Out: Error description</param>
        /// <param name="consequences">Out: Error consequences</param>
        /// <param name="causes">Out: Error causes</param>
        /// <param name="actions">Out: Error actions</param>
        public void GetErrorBodyDetails(string xmlBody, out string description, out string consequences, out string causes, out string actions)
        {
            description = "";
            consequences = "";
            causes = "";
            actions = "";

            try
            {
                StringBuilder Str = new StringBuilder(xmlBody);
                Str.Replace("<arg1>", "arg1");
                Str.Replace("<arg2>", "arg2");
                Str.Replace("<arg3>", "arg3");
                Str.Replace("<arg4>", "arg4");
                Str.Replace("<arg5>", "arg5");

                XmlParserContext context = new XmlParserContext(null, null, null, XmlSpace.None);

                using (XmlTextReader textReader = new XmlTextReader(Str.ToString(), XmlNodeType.Document, context))
                {
                    textReader.WhitespaceHandling = WhitespaceHandling.None;
                    textReader.XmlResolver = null;

                    while (textReader.Read())
                    {
                        if (textReader.NodeType == XmlNodeType.Element)
                        {
                            switch (textReader.Name)
                            {
                                case "Description":
                                    // Trailing whitespace is trimmed from every section. If an
                                    // element repeats, the last occurrence wins.
                                    description = textReader.ReadString().TrimEnd();
                                    break;
                                case "Consequences":
                                    consequences = textReader.ReadString().TrimEnd();
                                    break;
                                case "Causes":
                                    causes = textReader.ReadString().TrimEnd();
                                    break;
                                case "Actions":
                                    actions = textReader.ReadString().TrimEnd();
                                    break;
                            }
                        }
                    }

                    textReader.Close();
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "GetErrorBodyDetails", Ex);
                // Avoid compiler warning.
                throw;
            }

        }

        /// <summary>
        /// Gets error details from speciifed xml error content.
        /// </summary>
        /// <param name="xmlBody">Error content</param>
        /// <param name="description">Out: Error description</param>
        /// <param name="consequences">Out: Error consequences</param>
        /// <param name="causes">Out: Error causes</param>
        public void GetErrorBodyDetails(string xmlBody, out string description, out string consequences, out string causes)
        {
            description = "";
            consequences = "";
            causes = "";

            try
            {
                string strRead;
                GetErrorBodyDetails(xmlBody, out description, out consequences, out causes, out strRead);

            }
            catch (Exception e)
            {
                ExceptionHandler.ReThrowException(this, "GetErrorBodyDetails", e);
                // Avoid compiler warning.
                throw;
            }
        }


        /// <summary>
        /// Gets error details from speciifed xml error content.
        /// </summary>
        /// <param name="xmlBody">Error content</param>
        /// <param name="description">Out: Error description</param>
        /// <param name="consequences">Out: Error consequences</param>
        public void GetErrorBodyDetails(string xmlBody, out string description, out string consequences)
        {
            description = "";
            consequences = "";

            try
            {
                string strRead;
                GetErrorBodyDetails(xmlBody, out description, out consequences, out strRead);
            }
            catch (Exception e)
            {
                ExceptionHandler.ReThrowException(this, "GetErrorBodyDetails", e);
                // Avoid compiler warning.
                throw;
            }
        }

        /// <summary>
        /// Gets error details from speciifed xml error content.
        /// </summary>
        /// <param name="xmlBody">Error content</param>
        /// <param name="description">Out: Error description</param>
        public void GetErrorBodyDetails(string xmlBody, out string description)
        {
            description = "";

            try
            {
                string strRead;
                GetErrorBodyDetails(xmlBody, out description, out strRead);
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "GetErrorBodyDetails", Ex);
                // Avoid compiler warning.
                throw;
            }
        }
        #endregion

        #region Eventlog

        /// <summary>
        /// Read information about specified category
        /// </summary>
        /// <param name="catId">Number of category</param>
        /// <returns>Return category based on parameter catId</returns>
        public EventLogCategory GetEventLogCategory(int catId)
        {
            try
            {
                CreateController();
                return (_dravevioCtrl.EventLog.GetCategory(catId));
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "GetEventLogCategory", Ex);
                // Avoid compiler warning.
                throw;
            }
        }

        /// <summary>
        /// Read information about all categories
        /// </summary>
        /// <returns>Return all categorie</returns>
        public EventLogCategory[] GetAllEventLogCategories()
        {
            try
            {
                CreateController();
                return (_dravevioCtrl.EventLog.GetCategories());
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "GetAllEventLogCategories", Ex);
                // Avoid compiler warning.
                throw;
            }
        }

        /// <summary>
        /// Read all argumetns from the Even Log message
        /// </summary>
        /// <param name="msg">Eventlog message</param>
        /// <returns>Returns all argument from even log</returns>
        public object[] GetEventLogArguments(EventLogMessage msg)
        {
            try
            {
                Type evLogMessageType = typeof(EventLogMessage);
                // This reads the private _dclMessage._arguments fields through reflection. It
                // returns null if either field is not found.
                FieldInfo dclMessageFieldInfo = evLogMessageType.GetField("_dclMessage", BindingFlags.NonPublic | BindingFlags.Instance);

                if (dclMessageFieldInfo != null)
                {
                    object dclMessageObject = dclMessageFieldInfo.GetValue(msg);

                    FieldInfo argsFieldInfo = dclMessageObject.GetType().GetField("_arguments", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (argsFieldInfo != null)
                    {
                        object argsObject = argsFieldInfo.GetValue(dclMessageObject);
                        return ((object[])argsObject);
                    }
                }
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "GetEventLogArguments", Ex);
                //Avoid compiler warning.
                throw;
            }
            return null;
        }

        #endregion // Eventlog

        #region system option

        /// <summary>
        /// Check if current system have specified option
        /// </summary>
        /// <param name="optionName">Name of option</param>
        /// <returns>Return true if specified option is found</returns>
        public bool IsOptionPresent(string optionName)
        {
            try
            {
                // Only GeneralException is turned into false. Other exceptions propagate.
                return (SystemInfo.IsOptionPresent(optionName));
            }
            catch (GeneralException e)
            {
                ExceptionHandler.HandleException(this, "IsOptionPresent", e);
            }
            return false;
        }

        #endregion System option
        #region data members

        /// <summary>
        /// Only to ensure thread safty when getting controller object
        /// </summary>
        private static readonly object ObjLock = new object();

        #endregion data members
    }

    #endregion DRAVEVIOController
}
