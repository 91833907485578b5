/*
 * Shows the synchronization and brake-check state of a safety configuration on a teach-pendant
 * panel, and starts the matching controller service routines. The constructor reads the
 * configuration once: it fills the joint list, sets the interval and type texts and looks up the
 * safety signals. A one-second timer compares live joint values with the configured sync
 * positions. Controller, task and signal events then recompute the menu flags through UpdateStatus
 * and the three LEDs through UpdateLED. Service routines run as a chain of dialogs whose callbacks
 * share _strCallRoutineTaskName and _strMechUnit, so each Execute method sets those fields before
 * it opens its dialog.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.Controllers.MotionDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.SafeMove;
using DRAVEVIO.Robotics.Tps;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Helper;
using MechanicalUnit = DRAVEVIO.Robotics.Controllers.MotionDomain.MechanicalUnit;
using String = System.String;

namespace TpsViewSafeMove
{
    /// <summary>
    /// The host view reads its menu state only through the public Enabled and Visible properties,
    /// and it learns of changes from MenuButtonChanged and TaskStateChanged. Activate and
    /// Deactivate attach and detach every controller and signal handler, so each Activate call
    /// should be paired with a Deactivate call.
    /// </summary>
    public class TpsCtrlSynchronize : TpsControl, ITpsViewActivation
    {
        #region Variables

        /// <summary>
        /// These routine names are passed to the controller as they stand. RunToSyncPos is also the
        /// name of the procedure this class generates, and RapidRoutineExists checks that same name
        /// before the routine is called.
        /// </summary>
        private const string RoutineNameSoftwareSync = "SoftwareSync";
        private const string RoutineNameRunToSyncPos = "RunToSyncPos";
        private const string RoutineNameBrakeCheck = "CyclicBrakeCheck";
        /// <summary>
        /// Set once in the constructor: it is true when any configured single has a motion task of
        /// its own. In that case the RunToSyncPos confirmation offers Cancel as well as Yes and No.
        /// </summary>
        private readonly bool _bMultiMotionTasks;

        private TpsLabel lblStatusSync;
        private TpsLabel txtStatusSync;
        private TpsLabel txtSyncType;
        private TpsLabel lblSyncType;
        private TpsLabel txtSyncPreWarning;
        private TpsLabel lblSyncPreWarning;
        private TpsLabel txtSyncInterval;
        private TpsLabel lblSyncInterval;
        private TpsLabel lblStatusBrakeCheck;
        private TpsLabel txtStatusBrakeCheck;
        private TpsLabel lblResultLastCheck;
        private TpsLabel txtResultLastCheck;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox picLED_SyncStatus;
        public DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox picLED_BrakeResult;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox picLED_BrakeStatus;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox grpBrakeCheck;
        private TpsLabel txtBrakePreWarning;
        private TpsLabel lblBrakePreWarning;
        private TpsLabel txtBrakeInterval;
        private TpsLabel lblBrakeInterval;

        private DRAVEVIO.Robotics.Tps.Windows.Forms.ListView lsvSyncPosition;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colJoint;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colSyncPos;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colCurrent;
        private ImageList imlIcons;

        private DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox grpSynchronizing;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Everything in this class reads the configuration, the controller and the tasks through
        /// this object. Dispose sets it to null, so no method may run after the control is
        /// disposed.
        /// </summary>
        private SafetyCtrl _safetyCtrl;

        /// <summary>
        /// These three flags are reset and then set only inside UpdateStatus. Each is combined with
        /// other conditions in the public menu properties, so the flags alone never enable a menu
        /// item.
        /// </summary>
        private bool _bMenuRunToSync;
        private bool _bMenuSoftSync;
        private bool _bMenuBrakeCheck;

        /// <summary>
        /// Used as the parent of every dialog this control opens.
        /// </summary>
        private readonly Control _viewOwner;

        /// <summary>
        /// These signals stay null when the constructor returns early or when brake check is not
        /// configured. Each consumer checks for null and shows the undefined state in that case.
        /// </summary>
        private DigitalSignal _sigCSS;
        private DigitalSignal _sigCSPreWarn;
        private DigitalSignal _sigCBCReq;
        private DigitalSignal _sigCBCPreWarn;
        private DigitalSignal _sigCBCOK;
        private DigitalSignal _sigCBCwarn;
        private DigitalSignal _sigCBCErr;

        // Timer for updating position
        private System.Threading.Timer _timPositionUpdate;

        #endregion

        #region Events

        // Event for disabling or enabling menu button
        public event EventHandler MenuButtonChanged;
        /// <summary>
        /// The event is raised with null arguments, so subscribers must not read e. Copying the
        /// handler to a local first avoids a race with a subscriber that leaves between the null
        /// check and the call.
        /// </summary>
        private void OnMenuButtonChanged(EventArgs e)
        {
            EventHandler handler = MenuButtonChanged;
            if (handler != null) handler(this, e);
        }

        // Event for task state changed
        public event EventHandler TaskStateChanged;
        /// <summary>
        /// Raised from UpdateTaskState after TaskStateImageIndex changes. Subscribers read the new
        /// index from the property, because the arguments are null.
        /// </summary>
        private void OnTaskStateChanged(EventArgs e)
        {
            EventHandler handler = TaskStateChanged;
            if (handler != null) handler(this, e);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        private TpsCtrlSynchronize()
        {
            try
            {
                // The controls must exist before InitializeText and the property defaults below
                // touch them. The public constructor relies on this by chaining through this().
                InitializeComponent();
                InitializeText();
                // -1 means no task-state image, the same value UpdateTaskState uses for None and
                // for unknown states.
                TaskStateImageIndex = -1;

                SoftSyncMenuVisible = false;
                CancelRoutineMenuVisible = false;
                RobotInSyncPos = false;
                _bMenuRunToSync = false;
                _bMenuSoftSync = false;
                _bMenuBrakeCheck = false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "TpsCtrlSynchronize", ex);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public TpsCtrlSynchronize(Control owner, SafetyCtrl ctrl)
            : this()
        {
            try
            {
                // Both fields are readonly or set only here. Everything below depends on
                // _safetyCtrl being non-null.
                _safetyCtrl = ctrl;
                _viewOwner = owner;
                lsvSyncPosition.Items.Clear();

                // With no controller or configuration, the control keeps the "--" texts from
                // InitializeText. It also gets no signals and no LED update, and
                // _bMultiMotionTasks stays false.
                if (_safetyCtrl == null || _safetyCtrl.Config == null)
                    return;

                if (_safetyCtrl.Config.SyncCheck != null)
                {
                    // Each row shows "J" plus the joint number, the sync value with three
                    // decimals, and an empty current-value cell. The SyncPosition is kept in Tag
                    // so that GuiPositionUpdate can compare against it later. For example, JointID
                    // 3 with value 12.5 gives the row "J3", "12.500", "".
                    foreach (SyncPosition sync in _safetyCtrl.Config.SyncCheck.SyncPositions)
                    {
                        DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem item = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem(string.Format("J{0}", sync.JointID));
                        item.SubItems.Add(sync.JointValue.ToString("F3"));
                        item.SubItems.Add("");
                        item.Tag = sync;
                        lsvSyncPosition.Items.Add(item);
                    }

                    // Row height follows the row count: 9 rows use height 25 (225 pixels of rows)
                    // and 8 rows use 28 (224 pixels). Both fit the 251-pixel list. Any other count
                    // sets -1 and leaves the height to the list view.
                    if (lsvSyncPosition.Items.Count == 9)
                        lsvSyncPosition.ItemHeigth = 25;
                    else if (lsvSyncPosition.Items.Count == 8)
                        lsvSyncPosition.ItemHeigth = 28;
                    else
                        lsvSyncPosition.ItemHeigth = -1;

                    // Only the three known sync types change the text, so any other value keeps
                    // the undefined text set in InitializeText.
                    switch (_safetyCtrl.Config.SyncCheck.SyncType)
                    {
                        case SyncCheck.SyncMethod.Single:
                            txtSyncType.Text = GRM.GetString("TXT_SYNC_SYNCTYPE_SINGLE");
                            break;
                        case SyncCheck.SyncMethod.Dual:
                            txtSyncType.Text = GRM.GetString("TXT_SYNC_SYNCTYPE_DUAL");
                            break;
                        case SyncCheck.SyncMethod.Software:
                            txtSyncType.Text = GRM.GetString("TXT_SYNC_SYNCTYPE_SOFTWARE");
                            break;
                        default:
                            break;
                    }
                }

                // Software sync, or no sync check at all, has no cycle to show. Only this case
                // makes the soft-sync menu visible, and SoftSyncMenuEnabled additionally needs the
                // robot in position.
                if (_safetyCtrl.Config.SyncCheck == null ||
                    _safetyCtrl.Config.SyncCheck.SyncType == SyncCheck.SyncMethod.Software)
                {
                    txtSyncInterval.Text = "--";
                    txtSyncPreWarning.Text = "--";
                    SoftSyncMenuVisible = true;
                }
                else
                {
                    // Cycle and PreWarning are shown as plain numbers with an "h" suffix, so a
                    // cycle of 720 reads "720 h".
                    txtSyncInterval.Text = string.Format("{0} h", _safetyCtrl.Config.SyncCheck.Cycle);
                    txtSyncPreWarning.Text = string.Format("{0} h", _safetyCtrl.Config.SyncCheck.PreWarning);
                }

                // Both sync signals are requested whether or not a SyncCheck exists. UpdateLED
                // shows the sync LED only when both lookups return a signal.
                _sigCSS = _safetyCtrl.GetSafetySignal("CSS");
                _sigCSPreWarn  = _safetyCtrl.GetSafetySignal("CSPREWARN");

                // The brake signals are looked up only when brake check is configured. Without it,
                // all five stay null and both brake LEDs show undefined.
                if (_safetyCtrl.Config.BrakeCheck != null)
                {
                    txtBrakeInterval.Text = string.Format("{0} h", _safetyCtrl.Config.BrakeCheck.Cycle);
                    txtBrakePreWarning.Text = string.Format("{0} h", _safetyCtrl.Config.BrakeCheck.PreWarning);

                    _sigCBCReq = _safetyCtrl.GetSafetySignal("CBCREQ");
                    _sigCBCPreWarn = _safetyCtrl.GetSafetySignal("CBCPREWARN");
                    _sigCBCOK = _safetyCtrl.GetSafetySignal("CBCOK");
                    _sigCBCwarn = _safetyCtrl.GetSafetySignal("CBCWAR");
                    _sigCBCErr = _safetyCtrl.GetSafetySignal("CBCERR");
                }
                // The scan stops at the first single with its own motion task, because only the
                // existence of one matters.
                _bMultiMotionTasks = false;
                foreach (DRAVEVIO.Robotics.SafeMove.Single motionSingle in _safetyCtrl.Config.MechUnit.Singles)
                {
                    if (motionSingle.MotionTask != null)
                    {
                        _bMultiMotionTasks = true;
                        break;
                    }
                }

                // Reads the current signal values once so the LEDs are right before any Changed
                // event arrives. UpdateStatus then sets the menu flags and raises both events.
                UpdateLED();
                
                UpdateStatus();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "TpsCtrlSynchronize", ex);
            }
        }
 
        #endregion

        #region Properties

        /// <summary>
        /// Starts false and is changed only by GuiPositionUpdate. Until the position timer has run
        /// once, the robot therefore counts as out of position.
        /// </summary>
        private bool RobotInSyncPos { get; set; }

        /// <summary>
        /// Its value is set once in the constructor and never changed afterwards.
        /// </summary>
        public bool SoftSyncMenuVisible { get; private set; }

        /// <summary>
        /// Example: with software sync, the robot inside tolerance on every joint, and UpdateStatus
        /// having found manual reduced speed with a stopped, non-continuous task, this returns
        /// true. If any one of these is missing, it returns false.
        /// </summary>
        public bool SoftSyncMenuEnabled
        {
            get
            {
                return SoftSyncMenuVisible && RobotInSyncPos && _bMenuSoftSync;
            }
        }

        public bool CancelRoutineMenuVisible { get; private set; }

        /// <summary>
        /// This is the mirror of SoftSyncMenuEnabled: it offers RunToSyncPos only while at least
        /// one listed joint is outside tolerance.
        /// </summary>
        public bool RunToSyncMenuEnabled
        {
            get
            {
                return (RobotInSyncPos == false && _bMenuRunToSync);
            }
        }

        /// <summary>
        /// The configuration is read on every call, so brake check stays disabled when it is not
        /// configured, even if UpdateStatus set the flag.
        /// </summary>
        public bool BrakeCheckMenuEnabled
        {
            get
            {
                return _bMenuBrakeCheck &&
                       _safetyCtrl.Config.BrakeCheck != null;
            }
        }

        /// <summary>
        /// Index into the host's task-state images: -1 none, 0 stopped, 1 running, 2 blocked, 3
        /// paused, as set in UpdateTaskState.
        /// </summary>
        public int TaskStateImageIndex { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// The first tick comes after 50 ms and then every 1000 ms. A second call while the timer
        /// exists does nothing, so repeated calls create only one timer.
        /// </summary>
        public void StartUpdateTimer()
        {
            try
            {
                if (_timPositionUpdate == null)
                {
                    // The callback runs on a thread-pool thread, which is why UpdatePositionValue
                    // marshals to the UI thread before it touches any control.
                    _timPositionUpdate = new System.Threading.Timer(UpdatePositionValue, null, 50, 1000);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "StartUpdateTimer", ex);
            }
        }

        /// <summary>
        /// Called from Deactivate. After this returns, the field is null, so StartUpdateTimer can
        /// create a new timer.
        /// </summary>
        public void StopUpdateTimer()
        {
            try
            {
                if (_timPositionUpdate != null)
                {
                    // Disposing does not wait for a callback already in progress, so one last tick
                    // may still arrive. UpdatePositionValue handles this with its IsDisposed check
                    // and its ObjectDisposedException catch.
                    _timPositionUpdate.Dispose();
                    _timPositionUpdate = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "StopUpdateTimer", ex);
            }
        }
        #endregion

        #region Private update methods

        /// <summary>
        /// Timer callback: it reads the joint target off the UI thread and passes it to
        /// GuiPositionUpdate through a synchronous Invoke.
        /// </summary>
        private void UpdatePositionValue(object state)
        {
            try
            {
                // This check does not close the gap fully, because the control can be disposed
                // between the check and Invoke. The ObjectDisposedException catch below covers
                // that gap.
                if (IsDisposed)
                {
                    return;
                }

                // The read happens before Invoke, so a slow controller call does not hold up the
                // UI thread.
                JointTarget jt = _safetyCtrl.GetJointTarget;
                Invoke(new RobotPositionEventHandler(GuiPositionUpdate),
                    new RobotPositionEventArgs(jt)); 
            }
            catch (ObjectDisposedException)
            {
                // Don't handle message object disposed
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "TimerUpdate", ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread and updates the current-value cell and the icon of every row.
        /// RobotInSyncPos and UpdateStatus change only when the in-position result flips, so steady
        /// ticks raise no menu events.
        /// </summary>
        private void GuiPositionUpdate(RobotPositionEventArgs e)
        {
            try
            {
                // Starts true and becomes false on the first row outside tolerance. An empty list
                // therefore counts as in position.
                bool inSyncPos = true;
                foreach (DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem item in lsvSyncPosition.Items)
                {
                    if (item.Tag != null)
                    {
                        SyncPosition syncPos = (SyncPosition)item.Tag;
                        double jointValue = GetJointValue(syncPos.JointID, e.JointTarget);

                        // Values above 8.9E+09 are shown as "9E+09" rather than in full F3 format,
                        // which keeps the text short in the 92-pixel column.
                        item.SubItems[2].Text = jointValue > 8.9E+009 ? "9E+09" : jointValue.ToString("F3");

                        // The tolerance is 0.05 in the units of the sync value. Example: sync
                        // 90.000 and current 90.040 differ by 0.04, so the row shows icon 1.
                        // Current 90.060 shows icon 0 and marks the robot as out of position. A
                        // difference of exactly 0.05 counts as out here, but
                        // GetTaskNameWhichIsNotInSynPos, which uses a strict greater-than, does
                        // not pick it.
                        if (Math.Abs(jointValue - syncPos.JointValue) < 0.05)
                        {
                            item.ImageIndex = 1;
                        }
                        else
                        {
                            item.ImageIndex = 0;
                            inSyncPos = false;
                        }
                    }
                }
                // Calling UpdateStatus only on a change avoids raising MenuButtonChanged every
                // second.
                if (inSyncPos != RobotInSyncPos)
                {
                    RobotInSyncPos = inSyncPos;
                    UpdateStatus();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "GuiPositionUpdate", ex);
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// The IsDisposed guard makes a second call a no-op. The finally block makes sure the base
        /// control is disposed even if clean-up throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Handlers are not detached here; that happens in Deactivate, which is expected to run
            // before disposal.
            if (!IsDisposed)
            {
                try
                {
                    if (disposing)
                    {
                        try
                        {
                            if (lsvSyncPosition != null)
                                lsvSyncPosition.Items.Clear();
                            if (imlIcons != null)
                            {
                                imlIcons.Images.Clear();
                                imlIcons.Dispose();
                                imlIcons = null;
                            }
                            
                            // Dispose safety signals
                            if (_sigCSS != null)
                                _sigCSS.Dispose();
                            // Each field is set to null after disposal, so a later null-checked
                            // access skips the disposed signal.
                            _sigCSS = null;

                            if (_sigCSPreWarn != null)
                                _sigCSPreWarn.Dispose();
                            _sigCSPreWarn = null;

                            if (_sigCBCReq != null)
                                _sigCBCReq.Dispose();
                            _sigCBCReq = null;

                            if (_sigCBCPreWarn != null)
                                _sigCBCPreWarn.Dispose();
                            _sigCBCPreWarn = null;

                            if (_sigCBCOK != null)
                                _sigCBCOK.Dispose();
                            _sigCBCOK = null;

                            if (_sigCBCwarn != null)
                                _sigCBCwarn.Dispose();
                            _sigCBCwarn = null;

                            if (_sigCBCErr != null)
                                _sigCBCErr.Dispose();
                            _sigCBCErr = null;

                            // Dropping the reference means any later call that reads _safetyCtrl,
                            // such as a menu property, fails rather than touching the controller.
                            _safetyCtrl = null;
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.HandleException(this, "Dispose", ex);
                        }
                        // The components container is disposed outside the inner try, so it is
                        // released even when signal clean-up has thrown and been handled.
                        if (components != null)
                        {
                            components.Dispose();
                        }
                    }
                }
                finally
                {
                    // Runs in finally so that the base class always completes its own disposal.
                    base.Dispose(disposing);
                }
            }
        }
        #endregion

        #region Initialize components
        /// <summary>
        /// This method sets all text in TpsControl
        /// </summary>
        private void InitializeText()
        {
            
            // These localized texts replace the designer defaults. The constructor later
            // overwrites the value fields once it has configuration data.
            colJoint.Text = GRM.GetString("TXT_SYNC_JOINT");
            colSyncPos.Text = GRM.GetString("TXT_SYNC_SYNCPOS");
            colCurrent.Text = GRM.GetString("TXT_SYNC_CURRENTPOS");

            grpSynchronizing.Title = GRM.GetString("TXT_SYNC_GRP_SYNCH");
            lblSyncInterval.Text = GRM.GetString("TXT_SYNC_INTERVAL");
            lblSyncPreWarning.Text = GRM.GetString("TXT_SYNC_PREWARNING");
            lblSyncType.Text = GRM.GetString("TXT_SYNC_TYPE");
            lblStatusSync.Text = GRM.GetString("TXT_SYNC_STATUS");

            grpBrakeCheck.Title = GRM.GetString("TXT_SYNC_GRP_BRAKECHECK");
            lblBrakeInterval.Text = GRM.GetString("TXT_SYNC_INTERVAL");
            lblBrakePreWarning.Text = GRM.GetString("TXT_SYNC_PREWARNING");
            lblResultLastCheck.Text = GRM.GetString("TXT_SYNC_BRAKE_RESULT");
            lblStatusBrakeCheck.Text = GRM.GetString("TXT_SYNC_STATUS");

            // These "--" and undefined texts remain when the configuration has no matching
            // section, for example no BrakeCheck.
            txtSyncType.Text = GRM.GetString("TXT_SYNC_UNDEFINED");
            txtSyncPreWarning.Text = "--";
            txtSyncInterval.Text = "--";
            txtBrakeInterval.Text = "--";
            txtBrakePreWarning.Text = "--";
            txtStatusSync.Text = "--";
            txtStatusBrakeCheck.Text = "--";
            txtResultLastCheck.Text = "--";
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Builds a RAPID system module holding one RunToSyncPos procedure for the robot task and
        /// loads it into _safetyCtrl.TaskName. It is used when the out-of-position joint belongs to
        /// the robot task itself.
        /// </summary>
        private void CreateRunToSyncRoutine()
        {
            try
            {
                StringList strLst = new StringList();

                // The generated text is: a SYSMODULE header, a procedure that declares a
                // jointtarget constant, a move to it, a half-second wait, then ENDPROC and
                // ENDMODULE.
                strLst.Add("Module SafetyVisu(SYSMODULE)");
                strLst.Add("");
                strLst.Add(string.Format("  PROC {0}()", RoutineNameRunToSyncPos));
                // The invariant culture keeps the decimal point as '.', so the constant parses in
                // RAPID on any pendant locale.
                strLst.Add(string.Format(CultureInfo.InvariantCulture, "    CONST jointtarget jtSyncPos:={0};", GetRobotSyncPosition()));
                // The move uses the tool active on the robot's mechanical unit, with speed v100
                // and zone fine, so the robot stops exactly at the sync position.
                strLst.Add(string.Format("    MoveAbsJ jtSyncPos, v100, fine, {0};", GetToolName()));
                strLst.Add("    Waittime 0.5;");
                strLst.Add("  ENDPROC");
                strLst.Add("");
                strLst.Add("ENDMODULE");

                // The steps must run in order: write the local file, copy it to the controller,
                // load it, and delete the remote copy. If the load fails, the exception skips the
                // delete and leaves the remote file in place.
                using (strLst)
                {
                    strLst.WriteToFile(string.Format("{0}/SafetyVisu.SYS", _safetyCtrl.Controller.LocalFilePath));
                    _safetyCtrl.Controller.CopyFileToController("SafetyVisu.SYS", "", "");
                    _safetyCtrl.Controller.LoadRapidModule(_safetyCtrl.TaskName, "SafetyVisu.SYS", RapidLoadMode.Add);
                    _safetyCtrl.Controller.DeleteRemoteFile(string.Format("{0}/SafetyVisu.SYS", _safetyCtrl.Controller.RemoteFilePath));
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "CreateRunToSyncRoutine", ex);
            }
        }

        /// <summary>
        /// This overload serves a single that has its own motion task. It writes a MoveExtJ module
        /// for that task and loads it into the task named taskName, not into the robot task.
        /// </summary>
        private void CreateRunToSyncRoutine(string taskName)
        {
            try
            {
                foreach (DRAVEVIO.Robotics.SafeMove.Single motionSingle in _safetyCtrl.Config.MechUnit.Singles)
                {
                    // Only the first single whose motion task has this name is used. If none
                    // matches, nothing is written, and MsgBoxCreateRoutineClosed then reports that
                    // the routine was not created.
                    if (motionSingle != null && motionSingle.MotionTask != null && motionSingle.MotionTask.Name == taskName)
                    {
                        StringList strLst = new StringList();

                        strLst.Add("Module SafetyVisu(SYSMODULE)");
                        strLst.Add(" ");
                        strLst.Add(string.Format("  PROC {0}()", RoutineNameRunToSyncPos));
                        // Here the joint target comes from GetSingleSyncPosition, so every robot
                        // axis keeps 9E+09 and only the matched single's external axis is set.
                        strLst.Add(string.Format(CultureInfo.InvariantCulture, "    CONST jointtarget jtSyncPos:={0};", GetSingleSyncPosition(taskName)));
                        // The backslash is escaped for C#, so the RAPID line reads MoveExtJ
                        // jtSyncPos\UseEOffs, v500, fine.
                        strLst.Add("    MoveExtJ jtSyncPos\\UseEOffs, v500, fine;");
                        strLst.Add("    Waittime 0.5;");
                        strLst.Add("  ENDPROC");
                        strLst.Add(" ");
                        strLst.Add("ENDMODULE");

                        using (strLst)
                        {
                            strLst.WriteToFile(string.Format("{0}/SafetyVisu.SYS", _safetyCtrl.Controller.LocalFilePath));
                            _safetyCtrl.Controller.CopyFileToController("SafetyVisu.SYS", "", "");
                            _safetyCtrl.Controller.LoadRapidModule(taskName, "SafetyVisu.SYS", RapidLoadMode.Add);
                            _safetyCtrl.Controller.DeleteRemoteFile(string.Format("{0}/SafetyVisu.SYS", _safetyCtrl.Controller.RemoteFilePath));
                            // Leaves the loop after the first matching single, so the module is
                            // loaded only once.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "CreateRunToSyncRoutine", ex);
            }
        }


        /// <summary>
        /// Get tool name from controller.
        /// </summary>
        /// <returns>Tool name</returns>
        private string GetToolName()
        {
            try
            {
                // The mechanical unit is named by the robot entry of the configuration. The using
                // block disposes it once the tool name has been read.
                using (MechanicalUnit mu = 
                    _safetyCtrl.Controller.GetMechanicalUnit(_safetyCtrl.Config.MechUnit.Robot.MechUnitName))
                {
                    if (mu != null)
                    {
                        return mu.Tool;                        
                    }   
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "GetToolName", ex);
            }

            // This fallback is reached when the unit is null, or when HandleException returns
            // instead of throwing.
            return "tool0";
        }

        /// <summary>
        /// Builds the target for the robot-task routine. Axes 1 to 6 come from the sync
        /// configuration, and external axes 7 to 12 come from singles that have no motion task of
        /// their own.
        /// </summary>
        private JointTarget GetRobotSyncPosition()
        {
            // If ReThrowException returns instead of throwing, this partly filled target is what
            // the method returns.
            JointTarget syncPos = new JointTarget();
            try
            {
                // Robot axes
                syncPos.RobAx.Rax_1 = _safetyCtrl.Config.SyncCheck.GetSynPosValue(1);
                syncPos.RobAx.Rax_2 = _safetyCtrl.Config.SyncCheck.GetSynPosValue(2);
                syncPos.RobAx.Rax_3 = _safetyCtrl.Config.SyncCheck.GetSynPosValue(3);
                syncPos.RobAx.Rax_4 = _safetyCtrl.Config.SyncCheck.GetSynPosValue(4);
                syncPos.RobAx.Rax_5 = _safetyCtrl.Config.SyncCheck.GetSynPosValue(5);
                syncPos.RobAx.Rax_6 = _safetyCtrl.Config.SyncCheck.GetSynPosValue(6);

                // Every external axis is pre-filled with 9E+09 first, so an axis that no single
                // sets below keeps that value.
                syncPos.ExtAx.Eax_a = 9E+09F;
                syncPos.ExtAx.Eax_b = 9E+09F;
                syncPos.ExtAx.Eax_c = 9E+09F;
                syncPos.ExtAx.Eax_d = 9E+09F;
                syncPos.ExtAx.Eax_e = 9E+09F;
                syncPos.ExtAx.Eax_f = 9E+09F;

                // Singles with their own motion task are skipped, because their axes are moved by
                // the other overload in their own task.
                foreach (DRAVEVIO.Robotics.SafeMove.Single motionSingle in _safetyCtrl.Config.MechUnit.Singles)
                {
                    if (motionSingle.MotionTask == null)
                    {
                        // The logical axis picks the slot, while JointID picks the configured sync
                        // value. Example: LogicalAxis 8 with JointID 9 stores GetSynPosValue(9) in
                        // Eax_b. Logical axes outside 7 to 12 are ignored.
                        switch (motionSingle.Joint.LogicalAxis)
                        {
                            case 7:
                                syncPos.ExtAx.Eax_a = _safetyCtrl.Config.SyncCheck.GetSynPosValue(motionSingle.Joint.JointID);
                                break;
                            case 8:
                                syncPos.ExtAx.Eax_b = _safetyCtrl.Config.SyncCheck.GetSynPosValue(motionSingle.Joint.JointID);
                                break;
                            case 9:
                                syncPos.ExtAx.Eax_c = _safetyCtrl.Config.SyncCheck.GetSynPosValue(motionSingle.Joint.JointID);
                                break;
                            case 10:
                                syncPos.ExtAx.Eax_d = _safetyCtrl.Config.SyncCheck.GetSynPosValue(motionSingle.Joint.JointID);
                                break;
                            case 11:
                                syncPos.ExtAx.Eax_e = _safetyCtrl.Config.SyncCheck.GetSynPosValue(motionSingle.Joint.JointID);
                                break;
                            case 12:
                                syncPos.ExtAx.Eax_f = _safetyCtrl.Config.SyncCheck.GetSynPosValue(motionSingle.Joint.JointID);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "GetRobotSyncPosition", ex);
            }
            // Reached after a complete build, or if ReThrowException returns.
            return syncPos;
        }

        /// <summary>
        /// Builds the target for a single's own task. All twelve axes start at 9E+09, and only the
        /// first single owned by taskName sets its external axis.
        /// </summary>
        private JointTarget GetSingleSyncPosition(string taskName)
        {
            JointTarget syncPos = new JointTarget();
            // Robot axes
            syncPos.RobAx.Rax_1 = 9E+09F;
            syncPos.RobAx.Rax_2 = 9E+09F;
            syncPos.RobAx.Rax_3 = 9E+09F;
            syncPos.RobAx.Rax_4 = 9E+09F;
            syncPos.RobAx.Rax_5 = 9E+09F;
            syncPos.RobAx.Rax_6 = 9E+09F;

            syncPos.ExtAx.Eax_a = 9E+09F;
            syncPos.ExtAx.Eax_b = 9E+09F;
            syncPos.ExtAx.Eax_c = 9E+09F;
            syncPos.ExtAx.Eax_d = 9E+09F;
            syncPos.ExtAx.Eax_e = 9E+09F;
            syncPos.ExtAx.Eax_f = 9E+09F;

            try
            {
                // Only the first match counts: the break below runs even when its logical axis is
                // outside 7 to 12 and nothing was set.
                foreach (DRAVEVIO.Robotics.SafeMove.Single motionSingle in _safetyCtrl.Config.MechUnit.Singles)
                {
                    if (motionSingle.MotionTask != null && motionSingle.MotionTask.Name == taskName)
                    {
                        switch (motionSingle.Joint.LogicalAxis)
                        {
                            case 7:
                                syncPos.ExtAx.Eax_a = _safetyCtrl.Config.SyncCheck.GetSynPosValue(motionSingle.Joint.JointID);
                                break;
                            case 8:
                                syncPos.ExtAx.Eax_b = _safetyCtrl.Config.SyncCheck.GetSynPosValue(motionSingle.Joint.JointID);
                                break;
                            case 9:
                                syncPos.ExtAx.Eax_c = _safetyCtrl.Config.SyncCheck.GetSynPosValue(motionSingle.Joint.JointID);
                                break;
                            case 10:
                                syncPos.ExtAx.Eax_d = _safetyCtrl.Config.SyncCheck.GetSynPosValue(motionSingle.Joint.JointID);
                                break;
                            case 11:
                                syncPos.ExtAx.Eax_e = _safetyCtrl.Config.SyncCheck.GetSynPosValue(motionSingle.Joint.JointID);
                                break;
                            case 12:
                                syncPos.ExtAx.Eax_f = _safetyCtrl.Config.SyncCheck.GetSynPosValue(motionSingle.Joint.JointID);
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "GetSingleSyncPosition", ex);
            }
            return syncPos;
        }

        /// <summary>
        /// Maps joint numbers 1 to 6 to robot axes and 7 to 12 to external axes a to f. The same
        /// mapping is used for display and for the out-of-position search.
        /// </summary>
        private double GetJointValue(int jointNo, JointTarget joint)
        {
            switch (jointNo)
            {
                case 1:
                    return joint.RobAx.Rax_1;
                case 2:
                    return joint.RobAx.Rax_2;
                case 3:
                    return joint.RobAx.Rax_3;
                case 4:
                    return joint.RobAx.Rax_4;
                case 5:
                    return joint.RobAx.Rax_5;
                case 6:
                    return joint.RobAx.Rax_6;
                case 7:
                    return joint.ExtAx.Eax_a;
                case 8:
                    return joint.ExtAx.Eax_b;
                case 9:
                    return joint.ExtAx.Eax_c;
                case 10:
                    return joint.ExtAx.Eax_d;
                case 11:
                    return joint.ExtAx.Eax_e;
                case 12:
                    return joint.ExtAx.Eax_f;
                // Any other joint number reads as 0. A SyncPosition with such a JointID is
                // therefore compared against 0 and shows 0.000.
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Translates a task state into TaskStateImageIndex and always raises TaskStateChanged,
        /// even when the index has not changed.
        /// </summary>
        private void UpdateTaskState(TaskState state)
        {
            try
            {
                switch (state)
                {
                    case TaskState.None:
                        TaskStateImageIndex = -1;
                        break;
                    case TaskState.Stopped:
                        TaskStateImageIndex = 0;
                        break;
                    case TaskState.Running:
                        TaskStateImageIndex = 1;
                        break;
                    case TaskState.Blocked:
                        TaskStateImageIndex = 2;
                        break;
                    case TaskState.Pause:
                        TaskStateImageIndex = 3;
                        break;
                    default:
                        TaskStateImageIndex = -1;
                        break;
                }
                // Raised with null arguments, like MenuButtonChanged.
                OnTaskStateChanged(null);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "UpdateTaskState", ex);
            }
        }
        #endregion

        #region Public

        /// <summary>
        /// Recomputes every menu flag and the task-state image from the operating mode, execution
        /// status and execution type. It always ends by raising MenuButtonChanged, so the host can
        /// refresh its buttons after any controller or task event.
        /// </summary>
        public void UpdateStatus()
        {
            try
            {
                // All flags start cleared, so every path that does not set them leaves the
                // matching menus disabled.
                _bMenuRunToSync = false;
                _bMenuSoftSync = false;
                _bMenuBrakeCheck = false;
                CancelRoutineMenuVisible = false;

                // Without a sync check, nothing is offered and the state shows as blocked.
                if (_safetyCtrl.Config.SyncCheck == null)
                {
                    UpdateTaskState(TaskState.Blocked);
                }
                else
                {
                    // Every service routine here needs manual reduced speed. Any other mode leads
                    // to the blocked state below.
                    if (_safetyCtrl.Controller.CtrlOpMode == ControllerOperatingMode.ManualReducedSpeed)
                    {
                        if (_safetyCtrl.Controller.CtrlRapidExecStatus == ExecutionStatus.Stopped)
                        {
                            // A stopped task with continuous execution type is treated as a paused
                            // service routine. Only Cancel is offered then, with image index 3.
                            if (_safetyCtrl.RobotTask.ExecutionType == ExecutionType.Continuous)
                            {
                                CancelRoutineMenuVisible = true;
                                UpdateTaskState(TaskState.Pause);
                            }
                            else
                            {
                                // A stopped task that is not continuous is the only state in which
                                // the three service routines can be started. Here the image index
                                // is 0.
                                _bMenuRunToSync = true;
                                _bMenuSoftSync = true;
                                _bMenuBrakeCheck = true;
                                UpdateTaskState(TaskState.Stopped);
                            }
                        }
                        else
                        {
                            // While RAPID is executing, continuous mode shows running (1) and any
                            // other mode shows blocked (2). No menu flag is set either way.
                            if (_safetyCtrl.RobotTask.ExecutionType == ExecutionType.Continuous)
                            {
                                UpdateTaskState(TaskState.Running);
                            }
                            else
                            {
                                UpdateTaskState(TaskState.Blocked);
                            }
                        }
                    }
                    else
                    {
                        UpdateTaskState(TaskState.Blocked);
                    }
                }
                
                // This runs after every branch, including the blocked ones, so the host always
                // receives the cleared flags.
                OnMenuButtonChanged(null);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "UpdateStatus", ex);
            }
        }

        /// <summary>
        /// Reads the current signal values and sets each LED and text to state 0, 1 or 2, or to -1
        /// when the needed signals are absent. It is called from the constructor, from Activate,
        /// and on every signal change.
        /// </summary>
        private void UpdateLED()
        {
            try
            {
                // Update Synchronize LED
                if (_sigCSS != null && _sigCSPreWarn != null)
                {
                    // The sync signal is read inverted: a CSS value below 1 means synchronization
                    // is required (state 2), even if the prewarning signal is also high.
                    if (_sigCSS.Value < 1)
                    {
                        // Required
                        picLED_SyncStatus.SelectedStateIndex = 2;
                        txtStatusSync.Text = GRM.GetString("TXT_SYNC_STATUS_REQUIRED");
                    }
                    else if (_sigCSPreWarn.Value > 0)
                    {
                        // Prewarning
                        picLED_SyncStatus.SelectedStateIndex = 1;
                        txtStatusSync.Text = GRM.GetString("TXT_SYNC_STATUS_PREWARN");
                    }
                    else
                    {
                        // Synchronized
                        picLED_SyncStatus.SelectedStateIndex = 0;
                        txtStatusSync.Text = GRM.GetString("TXT_SYNC_STATUS_OK");
                    }
                }
                else
                {
                    // Undefined in show info
                    picLED_SyncStatus.SelectedStateIndex = -1;
                    txtStatusSync.Text = GRM.GetString("TXT_SYNC_STATUS_UNDEFINED");
                }

                // Update Brake Check LED
                if (_sigCBCReq != null && _sigCBCPreWarn != null)
                {
                    // Check if CBCReq is high
                    if (_sigCBCReq.Value > 0)
                    {
                        // Required
                        picLED_BrakeStatus.SelectedStateIndex = 2;
                        txtStatusBrakeCheck.Text = GRM.GetString("TXT_SYNC_STATUS_CHKREQ");
                    }
                    // No Check needed in CBCReq,  check if CBCpreWarn is high
                    else if (_sigCBCPreWarn.Value > 0)
                    {
                        // Prewarning
                        picLED_BrakeStatus.SelectedStateIndex = 1;
                        txtStatusBrakeCheck.Text = GRM.GetString("TXT_SYNC_STATUS_PREWARN");
                    }
                    // All checks is low
                    else
                    {
                        // Check Complete
                        picLED_BrakeStatus.SelectedStateIndex = 0;
                        txtStatusBrakeCheck.Text = GRM.GetString("TXT_SYNC_STATUS_OK");
                    }
                }
                else
                {
                    // Undefined in show info
                    picLED_BrakeStatus.SelectedStateIndex = -1;
                    txtStatusBrakeCheck.Text = GRM.GetString("TXT_SYNC_STATUS_UNDEFINED");
                }

                // All three result signals must exist. Priority is error over warning over OK, so
                // when CBCERR and CBCOK are both high, the LED shows error.
                if (_sigCBCOK != null && _sigCBCwarn != null && _sigCBCErr != null)
                {
                    // The brake request signal is read directly, unlike CSS: a high value means a
                    // check is required.
                    if (_sigCBCErr.Value > 0)
                    {
                        // Check Complete (Error)
                        picLED_BrakeResult.SelectedStateIndex = 2;
                        txtResultLastCheck.Text = GRM.GetString("TXT_SYNC_RESULT_ERROR");
                    }
                    else if (_sigCBCwarn.Value > 0)
                    {
                        // Check Complete (Warn)
                        picLED_BrakeResult.SelectedStateIndex = 1;
                        txtResultLastCheck.Text = GRM.GetString("TXT_SYNC_RESULT_WARNING");
                    }
                    else if (_sigCBCOK.Value > 0)
                    {
                        // Check Complete (OK)
                        picLED_BrakeResult.SelectedStateIndex = 0;
                        txtResultLastCheck.Text = GRM.GetString("TXT_SYNC_STATUS_OK");
                    }
                    else
                    {
                        // When none of the result signals is high, no check result is known, so
                        // the undefined state is shown even though the signals exist.
                        picLED_BrakeResult.SelectedStateIndex = -1;
                        txtResultLastCheck.Text = GRM.GetString("TXT_SYNC_STATUS_UNDEFINED");
                    }
                }
                else
                {
                    // Undefined in show info
                    picLED_BrakeResult.SelectedStateIndex = -1;
                    txtResultLastCheck.Text = GRM.GetString("TXT_SYNC_STATUS_UNDEFINED");
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "UpdateLED", ex);
            }
        }

        /// <summary>
        /// Execute software sync
        /// </summary>
        public void ExecuteSoftSync()
        {
            try
            {
                // The soft-sync routine always runs in the robot task. Clearing _strMechUnit
                // selects the robot wording in RunServiceroutine's dialog.
                _strCallRoutineTaskName = _safetyCtrl.TaskName;
                _strMechUnit = string.Empty;

                // Execute Service routine SoftwareSync.
                RunServiceroutine(RoutineNameSoftwareSync, MessageBoxButtons.YesNo);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ExecuteSoftSync", ex);
            }
        }

        public void ExecuteBrakeCheck()
        {
            try
            {
                _strCallRoutineTaskName = _safetyCtrl.TaskName;
                _strMechUnit = string.Empty;
                // Brake check is confirmed with Yes or No only. Choosing No reaches
                // RoutineVerifyClosed, which can still move on to RunToSyncPos if a joint is out
                // of position.
                RunServiceroutine(RoutineNameBrakeCheck, MessageBoxButtons.YesNo);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ExecuteBrakeCheck", ex);
            }
        }

        /// <summary>
        /// Finds the next task that owns an out-of-position joint, makes sure RunToSyncPos exists
        /// there, and asks for confirmation. The routine is called from RoutineVerifyClosed.
        /// </summary>
        public void ExecuteRunToSyncPos()
        {
            try
            {
                // Cleared first. GetTaskNameWhichIsNotInSynPos sets it again when the chosen joint
                // belongs to a single with its own task.
                _strMechUnit = string.Empty;
                // The current task name is passed as the previous one, so that a repeat call from
                // RoutineVerifyClosed moves on to a different task if one exists.
                _strCallRoutineTaskName = GetTaskNameWhichIsNotInSynPos(_strCallRoutineTaskName);

                // No need to create RunToSyncPos if every task is in their sync pos.
                if (_strCallRoutineTaskName == string.Empty)
                    return;

                // When the routine is missing, the method offers to create it and then returns
                // without running it. The user has to start RunToSyncPos again after the module is
                // loaded.
                if (!_safetyCtrl.Controller.RapidRoutineExists(_strCallRoutineTaskName, RoutineNameRunToSyncPos))
                {
                    // MsgBoxCreateRoutineClosed handles the answer and reads
                    // _strCallRoutineTaskName to decide which module to build.
                    GTPUMessageBox.Show(_viewOwner, MsgBoxCreateRoutineClosed,
                                                string.Format(GRM.GetString("TXT_SYNC_RUNTOSYNC_NOT_EXISTS"), RoutineNameRunToSyncPos, _strCallRoutineTaskName),
                                                GRM.GetString("TXT_SYNC_CREATE_SYNC_ROUTINE"), MessageBoxIcon.Question,
                                                MessageBoxButtons.YesNo);
                    return;
                }

                // Execute Service Routine RunToSyncPos.
                if (_bMultiMotionTasks)
                {
                    // Cancel is offered only when singles have their own tasks, so the user can
                    // stop the task-by-task chain. Cancel leaves RoutineVerifyClosed without a
                    // call or a follow-up.
                    RunServiceroutine(RoutineNameRunToSyncPos, MessageBoxButtons.YesNoCancel);
                }
                else
                {
                    RunServiceroutine(RoutineNameRunToSyncPos, MessageBoxButtons.YesNo);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ExecuteRunToSyncPos", ex);
            }
        }

        /// <summary>
        /// These two fields are shared by the Execute methods and the dialog callbacks: the task
        /// that will receive the call, and the single named in the prompt. Empty means the robot.
        /// </summary>
        private string _strCallRoutineTaskName = "";
        private string _strMechUnit = "";

        /// <summary>
        /// Returns the task of the first out-of-position joint whose task differs from
        /// previousTaskName. If there is none, it returns the last task found, which may equal
        /// previousTaskName, or empty when every joint is in position. _strMechUnit is set as a
        /// side effect.
        /// </summary>
        private string GetTaskNameWhichIsNotInSynPos(string previousTaskName)
        {
            string taskName = string.Empty;
            // Reset so that a robot-task result leaves no single name from an earlier call.
            _strMechUnit = string.Empty;

            try
            {
                // This reads the live position itself, so it does not depend on the position timer
                // having run.
                JointTarget jt = _safetyCtrl.GetJointTarget;

                foreach (SyncPosition syncPos in _safetyCtrl.Config.SyncCheck.SyncPositions)
                {
                    double jointValue = GetJointValue(syncPos.JointID, jt);
                    // Example: robot task A, J2 off, and J7 off and owned by a single in task B.
                    // With previous "", the method returns A at J2. With previous A, J2 matches
                    // and is skipped, J7 sets _strMechUnit, and B is returned.
                    if (Math.Abs(jointValue - syncPos.JointValue) > 0.05)
                    {
                        // Only joints 7 to 9 are looked up among the singles. Joints 1 to 6 and 10
                        // to 12 always map to the robot task.
                        switch (syncPos.JointID)
                        {
                            case 7:
                            case 8:
                            case 9:
                                // The first single with this JointID decides. If no single has it,
                                // taskName keeps its value from the previous out-of-position
                                // joint, which may be empty.
                                foreach (DRAVEVIO.Robotics.SafeMove.Single motionSingle in _safetyCtrl.Config.MechUnit.Singles)
                                {
                                    if (motionSingle.Joint.JointID == syncPos.JointID)
                                    {
                                        // An owned single returns its task and records its name
                                        // for the prompt. Without a motion task, the axis belongs
                                        // to the robot task.
                                        if (motionSingle.MotionTask != null)
                                        {
                                            taskName = motionSingle.MotionTask.Name;
                                            _strMechUnit = motionSingle.SingleName;
                                            break;
                                        }
                                        taskName = _safetyCtrl.TaskName;
                                        break;
                                    }
                                }
                                break;
                            default:
                                taskName = _safetyCtrl.TaskName;
                                break;
                        }
                        // Equal names are skipped so the search moves on. The last name found is
                        // still returned below when no different task turns up.
                        if (taskName != previousTaskName)
                            return taskName;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "TaskNotInSynPos", ex);
            }
            // Empty only when no joint exceeded the tolerance.
            return taskName;
        }

        /// <summary>
        /// Handles the create-routine question raised by ExecuteRunToSyncPos. On Yes it builds the
        /// module for the stored task and then reports whether the routine now exists there.
        /// </summary>
        private void MsgBoxCreateRoutineClosed(object sender, MessageBoxEventArgs e)
        {
            try
            {
                if (e.DialogResult == DialogResult.Yes)
                {
                    // Create routine RunToSyncPos.
                    if (_strCallRoutineTaskName == _safetyCtrl.TaskName)
                    {
                        // A target equal to the robot task gets the MoveAbsJ version; any other
                        // task gets the MoveExtJ version for its single.
                        CreateRunToSyncRoutine();
                    }
                    else
                    {
                        CreateRunToSyncRoutine(_strCallRoutineTaskName);
                    }
                    

                    // This asks the controller rather than trusting the create call, so a silently
                    // skipped module, such as one with no matching single, is reported as not
                    // created.
                    if (_safetyCtrl.Controller.RapidRoutineExists(_strCallRoutineTaskName, RoutineNameRunToSyncPos))
                    {
                        GTPUMessageBox.Show(_viewOwner, null,
                                            string.Format(GRM.GetString("TXT_SYNC_RUNTOSYNC_CREATED"),
                                                          RoutineNameRunToSyncPos, _strCallRoutineTaskName),
                                            GRM.GetString("TXT_SYNC_CREATE_SYNC_ROUTINE"), MessageBoxIcon.Information,
                                            MessageBoxButtons.OK);
                    }
                    else
                    {
                        GTPUMessageBox.Show(_viewOwner, null,
                                            string.Format(GRM.GetString("TXT_SYNC_RUNTOSYNC_NOT_CREATED"),
                                                          RoutineNameRunToSyncPos, _strCallRoutineTaskName),
                                            GRM.GetString("TXT_SYNC_CREATE_SYNC_ROUTINE"), MessageBoxIcon.Warning,
                                            MessageBoxButtons.OK);
                        
                    }
                    // Clearing the name makes the next ExecuteRunToSyncPos search start again from
                    // the first out-of-position joint.
                    _strCallRoutineTaskName = "";
                }

                // Runs for No as well, so the menus are refreshed whatever the answer.
                UpdateStatus();
            }
            catch (Exception ex)
            {
                // Any failure while writing, copying or loading ends here as an error dialog, and
                // the exception is not passed on.
                GRM.ShowErrorDialog(_viewOwner,
                                    string.Format(GRM.GetString("TXT_SYNC_RUNTOSYNC_NOT_CREATED"),
                                                  RoutineNameRunToSyncPos, _strCallRoutineTaskName),
                                                  GRM.GetString("TXT_SYNC_CREATE_SYNC_ROUTINE"), ex);


            }
        }

        /// <summary>
        /// Checks the preconditions, then asks for confirmation. The routine name is passed as the
        /// dialog's state so that RoutineVerifyClosed knows what to call.
        /// </summary>
        private void RunServiceroutine(string routine, MessageBoxButtons buttons)
        {
            try
            {
                // The mode is checked first, then motor state. Only the first failing condition is
                // reported, and no routine is offered.
                if (_safetyCtrl.Controller.CtrlOpMode != ControllerOperatingMode.ManualReducedSpeed)
                {
                    GTPUMessageBox.Show(_viewOwner, null,
                                        GRM.GetString("TXT_SYNC_RUNSYNC_IN_MAN_MODE"),
                                        GRM.GetString("TXT_SYNC_EXEC_SERV_ROUTINE"),
                                        MessageBoxIcon.Warning, MessageBoxButtons.OK);
                }
                else if (_safetyCtrl.Controller.CtrlStatus != ControllerState.MotorsOn)
                {
                    // Shown when the controller is in the right mode but the motors are not on.
                    GTPUMessageBox.Show(_viewOwner, null,
                                        GRM.GetString("TXT_SYNC_SWITCH_MOTOR_ON"),
                                        GRM.GetString("TXT_SYNC_EXEC_SERV_ROUTINE"),
                                        MessageBoxIcon.Warning, MessageBoxButtons.OK);
                }
                else if (!string.IsNullOrEmpty(_strMechUnit))
                {
                    // A non-empty _strMechUnit selects the single wording, which names the unit,
                    // the routine and the task.
                    GTPUMessageBox.Show(_viewOwner, RoutineVerifyClosed,
                                        string.Format(GRM.GetString("TXT_SYNC_CALL_PROG_SINGLE"), _strMechUnit,
                                                      routine, _strCallRoutineTaskName),
                                        GRM.GetString("TXT_SYNC_EXEC_SERV_ROUTINE"),
                                        MessageBoxIcon.Question, buttons, routine);
                }
                else
                {
                    GTPUMessageBox.Show(_viewOwner, RoutineVerifyClosed,
                                        string.Format(GRM.GetString("TXT_SYNC_CALL_PROG_ROBOT"),
                                                      routine, _strCallRoutineTaskName),
                                        GRM.GetString("TXT_SYNC_EXEC_SERV_ROUTINE"),
                                        MessageBoxIcon.Question, buttons, routine);
                }
                // This runs right after the dialog is shown. RoutineVerifyClosed refreshes the
                // status again once an answer is given.
                UpdateStatus();
            }
            catch (Exception ex)
            {
                // The routine name is added to the exception text so a failure can be traced to
                // the service routine involved.
                ExceptionHandler.GenerateException(this, "RunServiceroutine", ex, String.Format("Routine: {0}", routine));
            }
        }

        /// <summary>
        /// Handles the confirmation for every service routine. Yes calls the routine, No may move
        /// on to the next task for RunToSyncPos, and any other answer only refreshes the status.
        /// </summary>
        private void RoutineVerifyClosed(object sender, MessageBoxEventArgs e)
        {
            // The name comes back from the state passed to GTPUMessageBox.Show in
            // RunServiceroutine.
            string routine = (string)e.State;
            try
            {
                if (e.DialogResult == DialogResult.Yes)
                {
                    // The program pointer is moved to main first, so the routine call starts from
                    // a known pointer in that task.
                    _safetyCtrl.Controller.PPtoMain(_strCallRoutineTaskName, false); 
                    _safetyCtrl.Controller.CallRapidRoutine(_strCallRoutineTaskName, routine);
                }
                else if (e.DialogResult == DialogResult.No)
                {
                    // No applies to whichever routine was asked about. If another task still has
                    // an out-of-position joint, RunToSyncPos is offered for that task next;
                    // otherwise the chain ends.
                    if (GetTaskNameWhichIsNotInSynPos(_strCallRoutineTaskName) != _strCallRoutineTaskName)
                    {
                        ExecuteRunToSyncPos();
                    }
                }
                UpdateStatus();
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(_viewOwner,string.Format(GRM.GetString("TXT_SYNC_ERR_EXEC_SERVROUTINE"),
                                                       routine, _strCallRoutineTaskName), ex, true);
            }
        }

        /// <summary>
        /// Only the robot task is cancelled, and only when its execution type is continuous. That
        /// is the same condition under which UpdateStatus shows the cancel menu.
        /// </summary>
        public void CancelServiceRoutine()
        {
            try
            {
                if (_safetyCtrl.RobotTask.ExecutionType == ExecutionType.Continuous)
                {
                    _safetyCtrl.Controller.CancelRapidRoutine(_safetyCtrl.TaskName);
                }
                UpdateStatus();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "CancelServiceRoutine", ex);
            }
        }
        #endregion

        #region Events

        #region Controller signal changed
        /// <summary>
        /// Signal events can arrive on a non-UI thread. The handler then re-invokes itself on the
        /// UI thread and returns, so UpdateLED only ever runs on the UI thread.
        /// </summary>
        private void SignalChanged(object sender, SignalChangedEventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new SignalChangedEventHandler(SignalChanged), sender, e);
                    return;
                }
                UpdateLED();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "SignalChanged", ex);
            }

        }
        #endregion

        #region Controller events
        /// <summary>
        /// Uses the same marshal-then-return pattern. An operating-mode change can enable or block
        /// every menu, so the whole status is recomputed.
        /// </summary>
        private void _safetyCtrl_CrtlOpModeChanged(object sender, OperatingModeChangedEventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new OperatingModeChangedEventHandler(_safetyCtrl_CrtlOpModeChanged), sender, e);
                    return;
                }
                UpdateStatus();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "_safetyCtrl_CrtlOpModeChanged", ex);
            }
        }

        private void _safetyCtrl_CrtlStateChanged(object sender, StateChangedEventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new StateChangedEventHandler(_safetyCtrl_CrtlStateChanged), sender, e);
                    return;
                }
                UpdateStatus();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "_safetyCtrl_CrtlStateChanged", ex);
            }
        }
        #endregion

        #region Robot Task events
        /// <summary>
        /// Shared by the robot task and every single's motion task, so a start or stop in any of
        /// them refreshes the status.
        /// </summary>
        private void RobotTask_ExecutionStateChanged(object sender, ExecutionStateChangedEventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new ExecutionStateChangedEventHandler(RobotTask_ExecutionStateChanged), sender, e);
                    return;
                }
                UpdateStatus();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "RobotTask_ExecutionStateChanged", ex);
            }
        }

        /// <summary>
        /// The routine is checked before marshalling, so program-pointer moves into other routines
        /// never reach the UI thread.
        /// </summary>
        private void RobotTask_ProgramPointerChanged(object sender, PPChangedEventArgs e)
        {
            
            try
            {
                // Only a pointer in main, or one without a routine name, triggers a refresh.
                if (e.ProgramPointer.Routine == "main" || e.ProgramPointer.Routine == "")
                {
                    if (InvokeRequired)
                    {
                        Invoke(new PPChangedEventHandler(RobotTask_ProgramPointerChanged), sender, e);
                        return;
                    }
                    UpdateStatus();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "RobotTask_ProgramPointerChanged", ex);
            }
        }
        #endregion

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TpsCtrlSynchronize));
            DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject1 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(((object)(0)));
            DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject2 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(((object)(1)));
            DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject3 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(((object)(2)));
            DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject4 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(((object)(null)));
            DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject5 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(((object)(0)));
            DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject6 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(((object)(1)));
            DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject7 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(((object)(2)));
            DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject8 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(((object)(null)));
            DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject9 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(((object)(0)));
            DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject10 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(((object)(1)));
            DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject11 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(((object)(2)));
            DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject12 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(((object)(null)));
            this.lsvSyncPosition = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
            this.colJoint = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.colSyncPos = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.colCurrent = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.imlIcons = new System.Windows.Forms.ImageList();
            this.grpSynchronizing = new DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox();
            this.lblStatusSync = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtStatusSync = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.picLED_SyncStatus = new DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox();
            this.txtSyncType = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblSyncType = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtSyncPreWarning = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblSyncPreWarning = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtSyncInterval = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblSyncInterval = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.grpBrakeCheck = new DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox();
            this.txtStatusBrakeCheck = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtResultLastCheck = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblStatusBrakeCheck = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblResultLastCheck = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.picLED_BrakeStatus = new DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox();
            this.picLED_BrakeResult = new DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox();
            this.txtBrakePreWarning = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblBrakePreWarning = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtBrakeInterval = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblBrakeInterval = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.grpSynchronizing.SuspendLayout();
            this.grpBrakeCheck.SuspendLayout();
            this.SuspendLayout();
            // 
            // lsvSyncPosition
            // 
            this.lsvSyncPosition.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lsvSyncPosition.Columns.Add(this.colJoint);
            this.lsvSyncPosition.Columns.Add(this.colSyncPos);
            this.lsvSyncPosition.Columns.Add(this.colCurrent);
            this.lsvSyncPosition.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lsvSyncPosition.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.lsvSyncPosition.ItemHeigth = 28;
            this.lsvSyncPosition.ListViewItemFont = 12F;
            this.lsvSyncPosition.listviewLoactionWidth = 0;
            this.lsvSyncPosition.Location = new System.Drawing.Point(10, 10);
            this.lsvSyncPosition.ScrollButtonSize = DRAVEVIO.Robotics.Tps.Windows.Forms.ScrollImageSize.Small;
            this.lsvSyncPosition.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.lsvSyncPosition.Size = new System.Drawing.Size(260, 251);
            this.lsvSyncPosition.SmallImageList = this.imlIcons;
            this.lsvSyncPosition.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
            this.lsvSyncPosition.TabIndex = 5;
            this.lsvSyncPosition.TopItemIndex = 0;
            this.lsvSyncPosition.View = System.Windows.Forms.View.Details;
            // 
            // colJoint
            // 
            this.colJoint.HeaderSorter = null;
            this.colJoint.Text = "Joint";
            this.colJoint.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colJoint.Width = 60;
            // 
            // colSyncPos
            // 
            this.colSyncPos.HeaderSorter = null;
            this.colSyncPos.Text = "Sync [°]";
            this.colSyncPos.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colSyncPos.Width = 90;
            // 
            // colCurrent
            // 
            this.colCurrent.HeaderSorter = null;
            this.colCurrent.Text = "Current [°]";
            this.colCurrent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colCurrent.Width = 92;
            // 
            // imlIcons
            // 
            this.imlIcons.ImageSize = new System.Drawing.Size(20, 20);
            this.imlIcons.Images.Clear();
            this.imlIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imlIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            // 
            // grpSynchronizing
            // 
            this.grpSynchronizing.Controls.Add(this.lblStatusSync);
            this.grpSynchronizing.Controls.Add(this.txtStatusSync);
            this.grpSynchronizing.Controls.Add(this.picLED_SyncStatus);
            this.grpSynchronizing.Controls.Add(this.txtSyncType);
            this.grpSynchronizing.Controls.Add(this.lblSyncType);
            this.grpSynchronizing.Controls.Add(this.txtSyncPreWarning);
            this.grpSynchronizing.Controls.Add(this.lblSyncPreWarning);
            this.grpSynchronizing.Controls.Add(this.txtSyncInterval);
            this.grpSynchronizing.Controls.Add(this.lblSyncInterval);
            this.grpSynchronizing.HorizontalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.HorAlign.Left;
            this.grpSynchronizing.LineStyle = DRAVEVIO.Robotics.Tps.Windows.Forms.LineStyle.Basic;
            this.grpSynchronizing.Location = new System.Drawing.Point(284, 10);
            this.grpSynchronizing.Name = "grpSynchronizing";
            this.grpSynchronizing.Size = new System.Drawing.Size(160, 251);
            this.grpSynchronizing.Title = "Synchronization";
            this.grpSynchronizing.VerticalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.VerAlign.Bottom;
            // 
            // lblStatusSync
            // 
            this.lblStatusSync.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblStatusSync.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblStatusSync.Location = new System.Drawing.Point(10, 197);
            this.lblStatusSync.Multiline = true;
            this.lblStatusSync.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.lblStatusSync.Size = new System.Drawing.Size(109, 18);
            this.lblStatusSync.TabIndex = 7;
            this.lblStatusSync.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblStatusSync.Title = "Status:";
            this.lblStatusSync.WordWrap = true;
            // 
            // txtStatusSync
            // 
            this.txtStatusSync.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtStatusSync.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
            this.txtStatusSync.Location = new System.Drawing.Point(41, 222);
            this.txtStatusSync.Multiline = true;
            this.txtStatusSync.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.txtStatusSync.Size = new System.Drawing.Size(109, 20);
            this.txtStatusSync.TabIndex = 6;
            this.txtStatusSync.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.txtStatusSync.Title = "Status";
            // 
            // picLED_SyncStatus
            // 
            this.picLED_SyncStatus.AllowMultipleStates = true;
            this.picLED_SyncStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.picLED_SyncStatus.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this.picLED_SyncStatus.Image = ((System.Drawing.Image)(resources.GetObject("picLED_SyncStatus.Image")));
            this.picLED_SyncStatus.Location = new System.Drawing.Point(10, 220);
            this.picLED_SyncStatus.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.picLED_SyncStatus.Size = new System.Drawing.Size(21, 21);
            this.picLED_SyncStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            stateObject1.Add("Image", ((object)(((System.Drawing.Bitmap)(resources.GetObject("picLED_SyncStatus.States"))))));
            stateObject2.Add("Image", ((object)(((System.Drawing.Bitmap)(resources.GetObject("picLED_SyncStatus.States1"))))));
            stateObject3.Add("Image", ((object)(((System.Drawing.Bitmap)(resources.GetObject("picLED_SyncStatus.States2"))))));
            this.picLED_SyncStatus.States.Add(stateObject1);
            this.picLED_SyncStatus.States.Add(stateObject2);
            this.picLED_SyncStatus.States.Add(stateObject3);
            this.picLED_SyncStatus.TabIndex = 5;
            stateObject4.Add("Image", ((object)(((System.Drawing.Bitmap)(resources.GetObject("picLED_SyncStatus.UndefinedState"))))));
            this.picLED_SyncStatus.UndefinedState = stateObject4;
            // 
            // txtSyncType
            // 
            this.txtSyncType.BackColor = System.Drawing.Color.Silver;
            this.txtSyncType.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSyncType.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
            this.txtSyncType.Location = new System.Drawing.Point(10, 163);
            this.txtSyncType.Multiline = true;
            this.txtSyncType.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.txtSyncType.Size = new System.Drawing.Size(140, 22);
            this.txtSyncType.TabIndex = 5;
            this.txtSyncType.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.txtSyncType.Title = "Software";
            // 
            // lblSyncType
            // 
            this.lblSyncType.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblSyncType.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblSyncType.Location = new System.Drawing.Point(10, 142);
            this.lblSyncType.Multiline = true;
            this.lblSyncType.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.lblSyncType.Size = new System.Drawing.Size(143, 18);
            this.lblSyncType.TabIndex = 4;
            this.lblSyncType.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblSyncType.Title = "Type:";
            // 
            // txtSyncPreWarning
            // 
            this.txtSyncPreWarning.BackColor = System.Drawing.Color.Silver;
            this.txtSyncPreWarning.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSyncPreWarning.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font11;
            this.txtSyncPreWarning.Location = new System.Drawing.Point(10, 107);
            this.txtSyncPreWarning.Multiline = true;
            this.txtSyncPreWarning.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.txtSyncPreWarning.Size = new System.Drawing.Size(140, 22);
            this.txtSyncPreWarning.TabIndex = 3;
            this.txtSyncPreWarning.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.txtSyncPreWarning.Title = "100";
            // 
            // lblSyncPreWarning
            // 
            this.lblSyncPreWarning.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblSyncPreWarning.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblSyncPreWarning.Location = new System.Drawing.Point(10, 86);
            this.lblSyncPreWarning.Multiline = true;
            this.lblSyncPreWarning.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.lblSyncPreWarning.Size = new System.Drawing.Size(143, 18);
            this.lblSyncPreWarning.TabIndex = 2;
            this.lblSyncPreWarning.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblSyncPreWarning.Title = "Prewarning:";
            // 
            // txtSyncInterval
            // 
            this.txtSyncInterval.BackColor = System.Drawing.Color.Silver;
            this.txtSyncInterval.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSyncInterval.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font11;
            this.txtSyncInterval.Location = new System.Drawing.Point(10, 51);
            this.txtSyncInterval.Multiline = true;
            this.txtSyncInterval.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.txtSyncInterval.Size = new System.Drawing.Size(140, 22);
            this.txtSyncInterval.TabIndex = 1;
            this.txtSyncInterval.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.txtSyncInterval.Title = "100";
            // 
            // lblSyncInterval
            // 
            this.lblSyncInterval.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblSyncInterval.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblSyncInterval.Location = new System.Drawing.Point(10, 30);
            this.lblSyncInterval.Multiline = true;
            this.lblSyncInterval.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.lblSyncInterval.Size = new System.Drawing.Size(143, 18);
            this.lblSyncInterval.TabIndex = 0;
            this.lblSyncInterval.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblSyncInterval.Title = "Interval:";
            // 
            // grpBrakeCheck
            // 
            this.grpBrakeCheck.Controls.Add(this.txtStatusBrakeCheck);
            this.grpBrakeCheck.Controls.Add(this.txtResultLastCheck);
            this.grpBrakeCheck.Controls.Add(this.lblStatusBrakeCheck);
            this.grpBrakeCheck.Controls.Add(this.lblResultLastCheck);
            this.grpBrakeCheck.Controls.Add(this.picLED_BrakeStatus);
            this.grpBrakeCheck.Controls.Add(this.picLED_BrakeResult);
            this.grpBrakeCheck.Controls.Add(this.txtBrakePreWarning);
            this.grpBrakeCheck.Controls.Add(this.lblBrakePreWarning);
            this.grpBrakeCheck.Controls.Add(this.txtBrakeInterval);
            this.grpBrakeCheck.Controls.Add(this.lblBrakeInterval);
            this.grpBrakeCheck.HorizontalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.HorAlign.Left;
            this.grpBrakeCheck.LineStyle = DRAVEVIO.Robotics.Tps.Windows.Forms.LineStyle.Basic;
            this.grpBrakeCheck.Location = new System.Drawing.Point(458, 10);
            this.grpBrakeCheck.Name = "grpBrakeCheck";
            this.grpBrakeCheck.Size = new System.Drawing.Size(160, 251);
            this.grpBrakeCheck.Title = "Brake check";
            this.grpBrakeCheck.VerticalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.VerAlign.Bottom;
            // 
            // txtStatusBrakeCheck
            // 
            this.txtStatusBrakeCheck.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtStatusBrakeCheck.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
            this.txtStatusBrakeCheck.Location = new System.Drawing.Point(41, 222);
            this.txtStatusBrakeCheck.Multiline = true;
            this.txtStatusBrakeCheck.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.txtStatusBrakeCheck.Size = new System.Drawing.Size(109, 20);
            this.txtStatusBrakeCheck.TabIndex = 8;
            this.txtStatusBrakeCheck.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.txtStatusBrakeCheck.Title = "123456789012345";
            // 
            // txtResultLastCheck
            // 
            this.txtResultLastCheck.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtResultLastCheck.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
            this.txtResultLastCheck.Location = new System.Drawing.Point(44, 167);
            this.txtResultLastCheck.Multiline = true;
            this.txtResultLastCheck.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.txtResultLastCheck.Size = new System.Drawing.Size(106, 16);
            this.txtResultLastCheck.TabIndex = 9;
            this.txtResultLastCheck.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.txtResultLastCheck.Title = "last brake check";
            // 
            // lblStatusBrakeCheck
            // 
            this.lblStatusBrakeCheck.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblStatusBrakeCheck.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblStatusBrakeCheck.Location = new System.Drawing.Point(10, 197);
            this.lblStatusBrakeCheck.Multiline = true;
            this.lblStatusBrakeCheck.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.lblStatusBrakeCheck.Size = new System.Drawing.Size(109, 18);
            this.lblStatusBrakeCheck.TabIndex = 8;
            this.lblStatusBrakeCheck.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblStatusBrakeCheck.Title = "Status:";
            this.lblStatusBrakeCheck.WordWrap = true;
            // 
            // lblResultLastCheck
            // 
            this.lblResultLastCheck.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblResultLastCheck.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblResultLastCheck.Location = new System.Drawing.Point(10, 141);
            this.lblResultLastCheck.Multiline = true;
            this.lblResultLastCheck.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.lblResultLastCheck.Size = new System.Drawing.Size(140, 18);
            this.lblResultLastCheck.TabIndex = 7;
            this.lblResultLastCheck.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblResultLastCheck.Title = "Last brake check:";
            this.lblResultLastCheck.WordWrap = true;
            // 
            // picLED_BrakeStatus
            // 
            this.picLED_BrakeStatus.AllowMultipleStates = true;
            this.picLED_BrakeStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.picLED_BrakeStatus.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this.picLED_BrakeStatus.Image = ((System.Drawing.Image)(resources.GetObject("picLED_BrakeStatus.Image")));
            this.picLED_BrakeStatus.Location = new System.Drawing.Point(10, 220);
            this.picLED_BrakeStatus.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.picLED_BrakeStatus.Size = new System.Drawing.Size(21, 21);
            this.picLED_BrakeStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            stateObject5.Add("Image", ((object)(((System.Drawing.Bitmap)(resources.GetObject("picLED_BrakeStatus.States"))))));
            stateObject6.Add("Image", ((object)(((System.Drawing.Bitmap)(resources.GetObject("picLED_BrakeStatus.States1"))))));
            stateObject7.Add("Image", ((object)(((System.Drawing.Bitmap)(resources.GetObject("picLED_BrakeStatus.States2"))))));
            this.picLED_BrakeStatus.States.Add(stateObject5);
            this.picLED_BrakeStatus.States.Add(stateObject6);
            this.picLED_BrakeStatus.States.Add(stateObject7);
            this.picLED_BrakeStatus.TabIndex = 6;
            stateObject8.Add("Image", ((object)(((System.Drawing.Bitmap)(resources.GetObject("picLED_BrakeStatus.UndefinedState"))))));
            this.picLED_BrakeStatus.UndefinedState = stateObject8;
            // 
            // picLED_BrakeResult
            // 
            this.picLED_BrakeResult.AllowMultipleStates = true;
            this.picLED_BrakeResult.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.picLED_BrakeResult.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this.picLED_BrakeResult.Image = ((System.Drawing.Image)(resources.GetObject("picLED_BrakeResult.Image")));
            this.picLED_BrakeResult.Location = new System.Drawing.Point(10, 165);
            this.picLED_BrakeResult.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.picLED_BrakeResult.Size = new System.Drawing.Size(21, 21);
            this.picLED_BrakeResult.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            stateObject9.Add("Image", ((object)(((System.Drawing.Bitmap)(resources.GetObject("picLED_BrakeResult.States"))))));
            stateObject10.Add("Image", ((object)(((System.Drawing.Bitmap)(resources.GetObject("picLED_BrakeResult.States1"))))));
            stateObject11.Add("Image", ((object)(((System.Drawing.Bitmap)(resources.GetObject("picLED_BrakeResult.States2"))))));
            this.picLED_BrakeResult.States.Add(stateObject9);
            this.picLED_BrakeResult.States.Add(stateObject10);
            this.picLED_BrakeResult.States.Add(stateObject11);
            this.picLED_BrakeResult.TabIndex = 4;
            stateObject12.Add("Image", ((object)(((System.Drawing.Bitmap)(resources.GetObject("picLED_BrakeResult.UndefinedState"))))));
            this.picLED_BrakeResult.UndefinedState = stateObject12;
            // 
            // txtBrakePreWarning
            // 
            this.txtBrakePreWarning.BackColor = System.Drawing.Color.Silver;
            this.txtBrakePreWarning.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtBrakePreWarning.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font11;
            this.txtBrakePreWarning.Location = new System.Drawing.Point(10, 107);
            this.txtBrakePreWarning.Multiline = true;
            this.txtBrakePreWarning.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.txtBrakePreWarning.Size = new System.Drawing.Size(140, 22);
            this.txtBrakePreWarning.TabIndex = 3;
            this.txtBrakePreWarning.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.txtBrakePreWarning.Title = "100";
            // 
            // lblBrakePreWarning
            // 
            this.lblBrakePreWarning.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblBrakePreWarning.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblBrakePreWarning.Location = new System.Drawing.Point(10, 86);
            this.lblBrakePreWarning.Multiline = true;
            this.lblBrakePreWarning.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.lblBrakePreWarning.Size = new System.Drawing.Size(143, 18);
            this.lblBrakePreWarning.TabIndex = 2;
            this.lblBrakePreWarning.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblBrakePreWarning.Title = "Prewarning:";
            // 
            // txtBrakeInterval
            // 
            this.txtBrakeInterval.BackColor = System.Drawing.Color.Silver;
            this.txtBrakeInterval.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtBrakeInterval.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font11;
            this.txtBrakeInterval.Location = new System.Drawing.Point(10, 51);
            this.txtBrakeInterval.Multiline = true;
            this.txtBrakeInterval.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.txtBrakeInterval.Size = new System.Drawing.Size(140, 22);
            this.txtBrakeInterval.TabIndex = 1;
            this.txtBrakeInterval.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.txtBrakeInterval.Title = "100";
            // 
            // lblBrakeInterval
            // 
            this.lblBrakeInterval.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblBrakeInterval.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblBrakeInterval.Location = new System.Drawing.Point(10, 30);
            this.lblBrakeInterval.Multiline = true;
            this.lblBrakeInterval.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.lblBrakeInterval.Size = new System.Drawing.Size(143, 18);
            this.lblBrakeInterval.TabIndex = 0;
            this.lblBrakeInterval.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblBrakeInterval.Title = "Interval:";
            // 
            // TpsCtrlSynchronize
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.grpBrakeCheck);
            this.Controls.Add(this.grpSynchronizing);
            this.Controls.Add(this.lsvSyncPosition);
            this.Size = new System.Drawing.Size(628, 267);
            this.grpSynchronizing.ResumeLayout(false);
            this.grpBrakeCheck.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region ITpsViewActivation Members
        /// <summary>
        /// Attaches every handler and refreshes the status and the LEDs. It does nothing without
        /// configuration, a controller and a sync check, so a view without a sync check gets no
        /// event updates.
        /// </summary>
        public void Activate()
        {
            try
            {
                if (_safetyCtrl != null && _safetyCtrl.Config != null)
                {
                    // The signal handlers are also attached inside this block, so without a sync
                    // check the LEDs keep the state set in the constructor.
                    if (_safetyCtrl.Controller != null && _safetyCtrl.Config.SyncCheck != null)
                    {
                        _safetyCtrl.Controller.CtrlOpModeChanged += _safetyCtrl_CrtlOpModeChanged;
                        _safetyCtrl.Controller.CtrlStateChanged += _safetyCtrl_CrtlStateChanged;

                        if (_safetyCtrl.RobotTask != null)
                        {
                            _safetyCtrl.RobotTask.ProgramPointerChanged += RobotTask_ProgramPointerChanged;
                            _safetyCtrl.RobotTask.ExecutionStateChanged += RobotTask_ExecutionStateChanged;
                        }
                        // Each single's own motion task gets the same program-pointer and
                        // execution handlers as the robot task.
                        if (_safetyCtrl.Config.MechUnit.Singles.Count > 0)
                        {
                            foreach (DRAVEVIO.Robotics.SafeMove.Single mechSingle in _safetyCtrl.Config.MechUnit.Singles)
                            {
                                if (mechSingle.MotionTask != null)
                                {
                                    mechSingle.MotionTask.ProgramPointerChanged += RobotTask_ProgramPointerChanged;
                                    mechSingle.MotionTask.ExecutionStateChanged += RobotTask_ExecutionStateChanged;
                                }
                            }
                        }

                        // Add event handlers for safety signals
                        if (_sigCSS != null)
                            _sigCSS.Changed += SignalChanged;
                        if (_sigCSPreWarn != null)
                            _sigCSPreWarn.Changed += SignalChanged;
                        if (_sigCBCReq != null)
                            _sigCBCReq.Changed += SignalChanged;
                        if (_sigCBCPreWarn != null)
                            _sigCBCPreWarn.Changed += SignalChanged;
                        if (_sigCBCOK != null)
                            _sigCBCOK.Changed += SignalChanged;
                        if (_sigCBCwarn != null)
                            _sigCBCwarn.Changed += SignalChanged;
                        if (_sigCBCErr != null)
                            _sigCBCErr.Changed += SignalChanged;
                        
                        // Status comes before the LEDs, so the host receives menu and task-state
                        // events for the current controller state on activation.
                        UpdateStatus();
  
                        UpdateLED();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Activate", ex);
            }
        }



        /// <summary>
        /// Stops the position timer and detaches the handlers Activate added. Each removal mirrors
        /// an addition, so handlers never attached are simply not removed.
        /// </summary>
        public void Deactivate()
        {
            try
            {
                // The timer stops first, so no further position ticks reach the UI while handlers
                // are being removed.
                StopUpdateTimer();
                if (_safetyCtrl != null && _safetyCtrl.Config != null)
                {
                    // Uses the same conditions as Activate, so exactly the controller and task
                    // handlers attached there are removed.
                    if (_safetyCtrl.Controller != null && _safetyCtrl.Config.SyncCheck != null)
                    {
                        _safetyCtrl.Controller.CtrlOpModeChanged -= _safetyCtrl_CrtlOpModeChanged;
                        _safetyCtrl.Controller.CtrlStateChanged -= _safetyCtrl_CrtlStateChanged;

                        if (_safetyCtrl.RobotTask != null)
                        {
                            _safetyCtrl.RobotTask.ProgramPointerChanged -= RobotTask_ProgramPointerChanged;
                            _safetyCtrl.RobotTask.ExecutionStateChanged -= RobotTask_ExecutionStateChanged;
                        }
                        if (_safetyCtrl.Config.MechUnit.Singles.Count > 0)
                        {
                            foreach (DRAVEVIO.Robotics.SafeMove.Single mechSingle in _safetyCtrl.Config.MechUnit.Singles)
                            {
                                if (mechSingle.MotionTask != null)
                                {
                                    mechSingle.MotionTask.ProgramPointerChanged -= RobotTask_ProgramPointerChanged;
                                    mechSingle.MotionTask.ExecutionStateChanged -= RobotTask_ExecutionStateChanged;
                                }
                            }
                        }
                    }
                }

                // Remove event handlers for safety signals
                if (_sigCSS != null)
                    _sigCSS.Changed -= SignalChanged;
                // The signal handlers are removed outside the sync-check block, unlike in
                // Activate. Removing a handler that was never added has no effect in C#.
                if (_sigCSPreWarn != null)
                    _sigCSPreWarn.Changed -= SignalChanged;
                if (_sigCBCReq != null)
                    _sigCBCReq.Changed -= SignalChanged;
                if (_sigCBCPreWarn != null)
                    _sigCBCPreWarn.Changed -= SignalChanged;
                if (_sigCBCOK != null)
                    _sigCBCOK.Changed -= SignalChanged;
                if (_sigCBCwarn != null)
                    _sigCBCwarn.Changed -= SignalChanged;
                if (_sigCBCErr != null)
                    _sigCBCErr.Changed -= SignalChanged;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Deactivate", ex);
            }
        }
        #endregion
    }
}
