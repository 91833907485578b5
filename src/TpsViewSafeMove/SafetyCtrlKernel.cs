/*
 * Tps.SafeMove
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Controllers.EventLogDomain;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Exceptions;
using DRAVEVIO.Robotics.Dcl;
using System.Windows.Forms;

namespace TpsViewSafeMove
{
    /// <summary>
    /// Main class, contains all SafetyCtrls, which are used by SafeMove add-in.
    /// </summary>
    public class SafetyCtrlKernel : IDisposable, ITpsViewActivation
    {
        #region Member Variables
        /// <summary>
        /// Filled in the constructor with only the controllers that loaded successfully; set to
        /// null by Dispose.
        /// </summary>
        private List<SafetyCtrl> _pscCtrlList;
        /// <summary>
        /// Used to count robot tasks off WinCE and to fetch event log arguments.
        /// </summary>
        private readonly DRAVEVIOController _dravevioCtrl;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyCtrlKernel"/> class.
        /// </summary>
        public SafetyCtrlKernel()
        {
            try
            {
                // Obtained before the unit list is built, because GetPscUnits depends on it.
                _dravevioCtrl = DRAVEVIOController.GetInstance();
                using (Controller ctrl = new Controller())
                {
                    PSCUnit[] pscunits;
                    // Off WinCE the unit list is built from the robot task count; on WinCE it is
                    // requested from the controller.
                    if (Environment.OSVersion.Platform != PlatformID.WinCE)
                    {
                        pscunits = GetPscUnits();
                    }
                    else
                    {
                        ctrl.GetPSCUnits(out pscunits);
                    }
                    _pscCtrlList = new List<SafetyCtrl>(pscunits.Length);
                    for (int i = 0; i < pscunits.Length; i++)
                    {
                        // Each unit is tried separately: an exception for one unit is shown in an
                        // error dialog, and the loop moves on to the next unit.
                        try
                        {
                            SafetyCtrl safetyCtrl = new SafetyCtrl(pscunits[i]);
                            // A unit is disposed and left out when its configuration did not load.
                            // Off WinCE it is also left out when its type is None or it has no
                            // robot task; on WinCE a loaded configuration is enough.
                            if ((safetyCtrl.Config == null) || (Environment.OSVersion.Platform != PlatformID.WinCE
                                                                && (safetyCtrl.Config.PSC_Type == SafetyCtrlType.None
                                                                    || safetyCtrl.RobotTask == null)))
                            {
                                safetyCtrl.Dispose();
                                continue;
                            }
                            _pscCtrlList.Add(safetyCtrl);
                        }
                        catch (Exception ex)
                        {
                            GRM.ShowErrorDialog(null, ex, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "SafetyCtrlKernel.ctor", ex);
            }
        }


        private PSCUnit[] GetPscUnits()
        {
            try
            {
                // There is some issue with the dcl.
                // It is measured that getPSCUnites only returns one PSC
                // even if there are more than one PSC in that system
                int noOfPsc = _dravevioCtrl.GetRobotTaskCount();
                // One unit per robot task, with 1-based Ids; for example, 3 tasks give Ids 1, 2
                // and 3.
                PSCUnit[] psc = new PSCUnit[noOfPsc];
                for (int i = 0; i < noOfPsc; i++)
                {
                    psc[i] = new PSCUnit { Id = (i + 1) };
                }
                return psc;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "GetPscUnits", ex);
                // throw; rethrows the caught exception, so no value is ever returned from the
                // catch.
                throw;
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Returns the live list rather than a copy; it is null after Dispose.
        /// </summary>
        public List<SafetyCtrl> SafetyCtrl
        {
            get
            {
                return _pscCtrlList;
            }
        }

        /// <summary>
        /// Gets the number of SafetyCtrl in Kernel.
        /// </summary>
        /// <value>
        /// Typically 1 is returned for Basic, and can be up to four for Premium
        /// </value>
        public int SafetyCtrlCount
        {
            get
            {
                // Reports 0 once Dispose has dropped the list.
                if (_pscCtrlList == null)
                    return 0;
                return _pscCtrlList.Count;
            }
        }
        #endregion

        #region Indexator
        /// <summary>
        /// Gets the <see cref="TpsViewSafeMove.SafetyCtrl"/> with the specified safety id.
        /// </summary>
        /// <value>SCx ID.</value>
        public SafetyCtrl this[int safetyId]
        {
            get
            {
                try
                {
                    // Returns the first controller whose SafetyID matches; if none does, the
                    // result is null.
                    foreach (SafetyCtrl psc in _pscCtrlList)
                    {
                        if (psc != null && psc.SafetyID == safetyId)
                        {
                            return psc;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this, "this.get", ex);
                }
                return null;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Checks the safety configuration. Other than configuring/loading, the robot should be stopped from performing any action.
        /// </summary>
        /// <param name="owner">The owner control, which is used for display of dialogs</param>
        public void CheckSafetyConfig(Control owner)
        {
            try
            {
                // Forwards to each controller in list order; an exception from one skips the rest
                // and goes to ReThrowException.
                foreach (SafetyCtrl psc in _pscCtrlList)
                {
                    if (psc != null)
                    {
                        psc.CheckSafetyConfig(owner);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "CheckSafetyConfig", ex);
            }
        }

        /// <summary>
        /// Sets the SCX deactivated flag.
        /// </summary>
        /// <param name="msg">The msg.</param>
        public void SetSCxDeactivated(EventLogMessage msg)
        {
            // Only event number 476 is handled. For any other number nothing is done, and the
            // message is not disposed here.
            if (msg.Number == 476)
            {
                try
                {
                    object[] args = _dravevioCtrl.GetEventLogArguments(msg);
                    if (args != null)
                    {
                        // The first event argument is the reporting safety controller's ID; only
                        // the first controller with that SafetyID is flagged.
                        int eventReportingId = (int)args[0];
                        if (_pscCtrlList != null)
                        {
                            foreach (SafetyCtrl psc in _pscCtrlList)
                            {
                                if (psc != null && psc.SafetyID == eventReportingId)
                                {
                                    psc.PscDeactivated = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this, "SetSCxDeactivated", ex);
                }
                finally
                {
                    // For handled messages the message is disposed whether or not a controller
                    // matched, so callers must not use it afterwards.
                    msg.Dispose();
                }
            }
        }

        /// <summary>
        /// Sets the safety violation.
        /// </summary>
        /// <param name="msg">The msg.</param>
        public void SetSafetyViolation(EventLogMessage msg)
        {
            try
            {
                object[] args = _dravevioCtrl.GetEventLogArguments(msg);
                if (args != null)
                {
                    int reportingID = (int)args[0];
                    // The first argument picks the controller through the indexer; the message and
                    // its full argument array are forwarded to it.
                    this[reportingID].SetSafetyViolation(msg, args);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "SetSafetyViolation", ex);
            }
            finally
            {
                // The message is disposed here in every case, so the receiving controller must not
                // keep it beyond the call.
                msg.Dispose();
            }
        }

        public void Dispose()
        {
            try
            {
                if (_pscCtrlList != null)
                {
                    for (int i = 0; i < _pscCtrlList.Count; i++)
                    {
                        // Each controller is disposed and its slot cleared before the list is
                        // dropped; afterwards SafetyCtrlCount is 0.
                        _pscCtrlList[i].Dispose();
                        _pscCtrlList[i] = null;
                    }
                    _pscCtrlList.Clear();
                    _pscCtrlList = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Dispose", ex);
            }
        }

        #endregion
        #region ITpsViewActivation

        public void Activate()
        {
            try
            {
                // Activates controllers in list order. An exception from one ends the loop, so the
                // later ones stay inactive, and it is passed to HandleException.
                foreach (SafetyCtrl ctrl in _pscCtrlList)
                {
                    if (ctrl != null)
                    {
                        ctrl.Activate();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Activate", ex);
            }
        }

        public void Deactivate()
        {
            try
            {
                // Same order and failure behavior as Activate: an exception stops the loop and
                // leaves the later controllers still active.
                foreach (SafetyCtrl ctrl in _pscCtrlList)
                {
                    if (ctrl != null)
                    {
                        ctrl.Deactivate();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Deactivate", ex);
            }
        }

        #endregion
    }
}
