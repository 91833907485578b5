/*
 * Teach-pendant form that shows one SafeMove axis-range value set at a time, either supervised
 * (SAR) or monitored (MAR) as fixed at construction, as bars or as a value table, with LEDs for
 * the range's activation and violation signals. ShowAxisRange binds the value set at
 * _iSelectedAxisRange to both display controls and takes the matching signals, and the previous
 * and next menu items move that index with wrap-around. While the controller reports MotorsOn, a
 * thread-pool timer polls the joint target and feeds it to the shown range, or to range tracking
 * when tracking is on, under lock(this), then marshals GuiUpdate onto the UI thread. Signal and
 * controller-state events are re-invoked onto the UI thread before they touch controls. Activate
 * and Deactivate attach and detach those events and start and stop the timer, and Dispose releases
 * controls, signals and the save dialog.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.SafeMove;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;

using WinType = System.Drawing;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;
using PictureBox = DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox;
using Helper = DRAVEVIO.Robotics.Helper;

namespace TpsViewSafeMove
{

	#region ViewAxisRange

	/// <summary>
	/// Summary description for ViewSafetyAxisRange.
	/// </summary>
	public class ViewAxisRange : TpsForm, ITpsViewActivation
	{
		#region Fields
		
		/// <summary>
		/// Delay in milliseconds before the first timer tick when StartUpdateTimer is called
		/// without an argument.
		/// </summary>
		const int UpdateStartInterval = 1500;
		/// <summary>
		/// Period in milliseconds between timer ticks; mnuDetails_Click also uses it as the first
		/// delay so a view switch refreshes sooner than the 1500 ms default.
		/// </summary>
		const int UpdateInterval = 350;				
		
		private MenuItem mnuPreviousRange;
		private MenuItem mnuNextRange;
		private MenuItem mnuDetails;
		private MenuItem mnuTracking;
		private MenuItem mnuBack;
		private MenuItem mnuTrackingReset;
		private MenuItem mnTrackingSave;
		private MenuItem mnuTrackingMarker;
		private MenuItem mnuTrackingActive;
		private PictureBox picLEDviolation;
		private TpsLabel lblViolation;
		private TpsLabel lblActive;
		private TpsLabel lblAxisRangeName;
		private TpsLabel lblAreaLogic;
        private TpsLabel txtAreaLogic;
        private PictureBox picLEDactive;
        private GTPUSaveFileDialog _gtpuSaveFileDialog;

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// 0 = first axis range
		/// </summary>
		private int _iSelectedAxisRange ;
		private SafetyCtrl _safetyCtrl;
		/// <summary>
		/// Chosen once in the constructor; it decides which configuration branch every method reads
		/// and which signals are taken.
		/// </summary>
		private readonly RangeType _rangeType;
		private TpsCtrlAxisRangeDetails _tpsAxisRangeDetails;
		private TpsCtrlAxesRanges _tpsAxesRangeBars;
		/// <summary>
		/// For SAR this is the signal named "SAR"; for MAR it is rebuilt per value set from its
		/// OutputId in ShowAxisRange.
		/// </summary>
		private DigitalSignal _sigViolation;
		/// <summary>
		/// Taken only for SAR, from the value set's InputId; it stays null for MAR, which hides the
		/// active LED.
		/// </summary>
		private DigitalSignal _sigActivation;
        private bool _bTrackingActive;
		/// <summary>
		/// Last joint target read from the controller; TimerUpdate compares each new reading with
		/// it and skips the tick when no axis has moved more than 0.1.
		/// </summary>
		private JointTarget _jointLastUpdate;
		/// <summary>
		/// Null whenever polling is off; Signal_Changed uses this to decide whether it must read
		/// joints itself.
		/// </summary>
		private System.Threading.Timer _timUpdateJointRange;
        /// <summary>
        /// Last known controller state; StartUpdateTimer only creates the timer when this is
        /// MotorsOn.
        /// </summary>
        private ControllerState _ctrlstate;
		

		#endregion

		#region Construction

		/// <summary>
		/// Create an empty ViewAxisRange
		/// </summary>
		private ViewAxisRange()
		{
			// The wait cursor set here is reset in the public constructor's finally block, which
			// runs after this chained constructor.
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				InitializeComponent();

				// Must precede InitializeText, which sets the save dialog's Title and would hit a
				// null dialog otherwise.
				InitDialogs();
				InitializeText();

				mnuPreviousRange.Click += new System.EventHandler(mnuPreviousRange_Click);
				mnuNextRange.Click += new System.EventHandler(mnuNextRange_Click);
				mnuTrackingActive.Click +=new System.EventHandler(this.mnuStartTracking_Click);
				mnTrackingSave.Click += new System.EventHandler(mnuSaveTracking_Click);
				mnuTrackingReset.Click +=new System.EventHandler(this.mnuResetTracking_Click);
				mnuTrackingMarker.Click +=new System.EventHandler(this.mnuHideTracking_Click);
				mnuDetails.Click +=new System.EventHandler(this.mnuDetails_Click);
				mnuBack.Click +=new System.EventHandler(this.mnuBack_Click);
				this.Click +=new System.EventHandler(this.ViewAxisRange_Click);

				// Makes the details item a toggle button; mnuDetails_Click flips Pressed to show
				// which view is up.
				mnuDetails.Toggle = true;
				mnuDetails.Pressed = false;
			}
			catch(Exception exc)
			{
				ExceptionHandler.ReThrowException(this, "ViewAxisRange", exc);
			}
		}
		/// <summary>
		/// Initialize a ViewAxisRange with the selected SAR or MAR
		/// </summary>
		/// <param name="ctrl"></param>
		/// <param name="rangeType">SAR or MAR range</param>
		public ViewAxisRange(SafetyCtrl ctrl, RangeType rangeType):this()
		{
			// Runs after the private constructor has built the controls and wired the menu
			// handlers.
			try
			{
				_safetyCtrl = ctrl;
				_rangeType = rangeType;
                // Captured early so state checks have a value before the state-changed event first
                // fires.
                _ctrlstate = _safetyCtrl.Controller.CtrlStatus;

				// The details control starts hidden; both controls sit at the same location and
				// mnuDetails_Click swaps their visibility.
				_tpsAxisRangeDetails = new TpsCtrlAxisRangeDetails(ctrl);
				_tpsAxisRangeDetails.Location = new WinType.Point(0, 64);
				_tpsAxisRangeDetails.Visible = false;
				this.Controls.Add(_tpsAxisRangeDetails);
				// Child index 0 puts the control on top of the form's z-order, above the
				// designer-created labels.
				this.Controls.SetChildIndex(_tpsAxisRangeDetails,0);

				_tpsAxesRangeBars = new TpsCtrlAxesRanges(ctrl);
				_tpsAxesRangeBars.Location = new WinType.Point(0, 64);
				_tpsAxesRangeBars.Visible = true;
                _tpsAxesRangeBars.ShowTrackingBars = true;
				this.Controls.Add(_tpsAxesRangeBars);
				this.Controls.SetChildIndex(_tpsAxesRangeBars,0);
				_tpsAxesRangeBars.BringToFront();
                // Range stepping is only useful with more than one value set of the chosen type,
                // so both menu items are disabled for zero or one set, or when the configuration
                // section is missing.
                if ((rangeType == RangeType.SAR && _safetyCtrl.Config.SuperVision != null
                    && _safetyCtrl.Config.SuperVision.SAR != null
                    && _safetyCtrl.Config.SuperVision.SAR.JointRangeValueSets.Count > 1)
                    ||
                    (rangeType == RangeType.MAR && _safetyCtrl.Config.Monitoring != null
                    && _safetyCtrl.Config.Monitoring.MAR != null
                    && _safetyCtrl.Config.Monitoring.MAR.JointRangeValueSets.Count > 1)
                    )
                {
                    mnuPreviousRange.Enabled = true;
					mnuNextRange.Enabled = true;
				}
				else
				{
					mnuPreviousRange.Enabled = false;
					mnuNextRange.Enabled = false;
				}
				// The first value set is shown initially; ShowAxisRange below reads this index.
				_iSelectedAxisRange = 0;
                // Registers the controller-state handler once at construction, before any signal
                // is taken: InitViolationSignal and InitActivationSignal subscribe their own
                // signals. Deactivate must remove them again.
                this.Activate();
				// Details are disabled only when the supervision section exists but has no SAR or
				// an empty set list; a missing supervision section leaves the item enabled.
				if(rangeType == RangeType.SAR)
				{
					if(_safetyCtrl.Config.SuperVision != null
                        && (_safetyCtrl.Config.SuperVision.SAR == null
						|| _safetyCtrl.Config.SuperVision.SAR.JointRangeValueSets.Count == 0))
					{
						this.mnuDetails.Enabled = false;
					}
					// Takes the controller signal named "SAR" as the violation source for every
					// SAR value set, and subscribes to its changes.
					InitViolationSignal("SAR");
				}
				else
				{
					// MAR has no activation input, so the active LED and its label are hidden and
					// UpdateSignalState never reads an activation signal.
					this.picLEDactive.Visible = false;
					this.lblActive.Visible = false;
					// Same rule as the SAR branch: details are disabled when monitoring exists but
					// MAR is missing or empty.
					if(_safetyCtrl.Config.Monitoring!=null
                        && (_safetyCtrl.Config.Monitoring.MAR == null
						|| _safetyCtrl.Config.Monitoring.MAR.JointRangeValueSets.Count == 0))
					{
						this.mnuDetails.Enabled = false;
					}
				}
				ShowFormTitle();
                // Tracking starts off so the first updates move the live joint values rather than
                // the tracked min and max.
                _bTrackingActive = false;
                mnuTrackingActive.Checked = _bTrackingActive;
                mnuTrackingMarker.Checked = true;
                _tpsAxesRangeBars.ShowTrackingBars = true;

				// Binds value set 0, reads joints once and starts polling if motors are on.
				ShowAxisRange();
			}
			catch(Exception exc)
			{
				ExceptionHandler.ReThrowException(this, "ctor", exc);
			}
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
		}
		
		/// <summary>
		/// Initializes text for menus, labels
		/// </summary>
		private void InitializeText()
		{
			//Menu			
			mnuPreviousRange.Text = Helper.GRM.GetString("TXT_AXISRANGE_MENU_PREV");
			mnuNextRange.Text = Helper.GRM.GetString("TXT_AXISRANGE_MENU_NEXT");
            mnuTracking.Text = Helper.GRM.GetString("TXT_AXISRANGE_MENU_TRACKING");
			mnuTrackingReset.Text = Helper.GRM.GetString("TXT_AXISRANGE_MENU_RESET");
			mnTrackingSave.Text = Helper.GRM.GetString("TXT_AXISRANGE_MENU_SAVE");
			mnuTrackingMarker.Text = Helper.GRM.GetString("TXT_AXISRANGE_MENU_MARKER");
			mnuTrackingActive.Text = Helper.GRM.GetString("TXT_AXISRANGE_MENU_TRACKING_ACTIVE");
			//Controls
			lblActive.Title = Helper.GRM.GetString("TXT_AXISRANGE_SUP_AVTIVE");
			lblViolation.Title = Helper.GRM.GetString("TXT_AXISRANGE_SUP_VIOLATION");
			lblAreaLogic.Title = Helper.GRM.GetString("TXT_AXISRANGE_AREA_LOGIC");
            _gtpuSaveFileDialog.Title = Helper.GRM.GetString("TXT_AXISRANGE_SAVE_AS");
            txtAreaLogic.Title = "";
        }
        
        private void InitDialogs()
        {
            this._gtpuSaveFileDialog = new GTPUSaveFileDialog();
            this._gtpuSaveFileDialog.AddExtension = true;
            this._gtpuSaveFileDialog.ControlBorderStyle = BorderStyle.None;
            this._gtpuSaveFileDialog.DefaultExt = "";
            this._gtpuSaveFileDialog.Filter = "";
            this._gtpuSaveFileDialog.FilterIndex = 1;
            this._gtpuSaveFileDialog.FormAppearance = false;
            this._gtpuSaveFileDialog.Icon = null;
            this._gtpuSaveFileDialog.OverwritePrompt = true;
            this._gtpuSaveFileDialog.ShowHiddenDevices = false;
            this._gtpuSaveFileDialog.Size = new System.Drawing.Size(639, 390);
            this._gtpuSaveFileDialog.Title = "Save As";
            this._gtpuSaveFileDialog.Closed += new System.EventHandler(this.gtpuSaveFileDialog1_Closed);
        }

        #endregion
        #region Control event handling

        
        /// <summary>
        /// Steps back one value set, wrapping from the first to the last; for example with three
        /// sets, index 0 becomes 2.
        /// </summary>
        private void mnuPreviousRange_Click(object sender, System.EventArgs e)
		{
			try
			{
                // Stops polling so no tick reads the range while the index changes; ShowAxisRange
                // restarts it.
                StopUpdateTimer();
				if(_iSelectedAxisRange>0)
				{
					_iSelectedAxisRange--;
				}
                else if(_rangeType == RangeType.SAR
                    && _safetyCtrl.Config.SuperVision!=null
                    && _safetyCtrl.Config.SuperVision.SAR!=null)
                {
                    _iSelectedAxisRange = _safetyCtrl.Config.SuperVision.SAR.JointRangeValueSets.Count - 1;
                }
                else if(_rangeType == RangeType.MAR
                    && _safetyCtrl.Config.Monitoring !=null
                    && _safetyCtrl.Config.Monitoring.MAR!=null)
                {
                    _iSelectedAxisRange = _safetyCtrl.Config.Monitoring.MAR.JointRangeValueSets.Count-1;
                }
                else
                {
                    // Neither configuration section is present, so there is nothing to display.
                    return;
                }
                ShowAxisRange();
			}
			catch(Exception exc)
			{
				Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_AXISRANGE_ERR_CHANGERANGE"), exc);
			}
		}

		/// <summary>
		/// Steps forward one value set, wrapping from the last back to 0; with three sets, index 2
		/// becomes 0.
		/// </summary>
		private void mnuNextRange_Click(object sender, System.EventArgs e)
		{
			try
			{
                StopUpdateTimer();
                if (_rangeType == RangeType.SAR
                    && _safetyCtrl.Config.SuperVision != null
                    && _safetyCtrl.Config.SuperVision.SAR != null)
                {
                    if (_iSelectedAxisRange < _safetyCtrl.Config.SuperVision.SAR.JointRangeValueSets.Count - 1)
                    {
                        _iSelectedAxisRange++;
                    }
                    else
                    {
                        _iSelectedAxisRange = 0;
                    }
                }
                else if (_rangeType == RangeType.MAR
                    && _safetyCtrl.Config.Monitoring != null
                    && _safetyCtrl.Config.Monitoring.MAR != null)
                {
                    if (_iSelectedAxisRange < _safetyCtrl.Config.Monitoring.MAR.JointRangeValueSets.Count - 1)
                    {
                        _iSelectedAxisRange++;
                    }
                    else
                    {
                        _iSelectedAxisRange = 0;
                    }
                }
                else
                {
                    return;
                }
				ShowAxisRange();
			}
			catch(Exception exc)
			{
				Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_AXISRANGE_ERR_CHANGERANGE"), exc);
			}
		}

        /// <summary>
        /// shows bars or value view
        /// stops joint,update timer for faster refresh
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void mnuDetails_Click(object sender, System.EventArgs e)
		{
			try
			{
                StopUpdateTimer();
                // Each branch refreshes the control about to appear before making it visible, so
                // it never shows stale values.
                if (_tpsAxisRangeDetails.Visible)
				{
					mnuDetails.Pressed = false;
					// The title follows the details control's help text only while details are
					// shown, so the handler is detached when switching back to bars.
					_tpsAxisRangeDetails.HelpTextChanged -= new TpsCtrlAxisRangeDetails.HelpTextChangedEventhandler(_tpsAxisRangeDetails_HelpTextChanged);
					
					_tpsAxesRangeBars.UpdateValues();
					_tpsAxisRangeDetails.Visible = false;
					_tpsAxesRangeBars.Visible = true;
					_tpsAxesRangeBars.BringToFront();
				}
				else
				{
					mnuDetails.Pressed = true;
					_tpsAxisRangeDetails.HelpTextChanged +=new TpsCtrlAxisRangeDetails.HelpTextChangedEventhandler(_tpsAxisRangeDetails_HelpTextChanged);
					_tpsAxisRangeDetails.UpdateValues();
					_tpsAxisRangeDetails.Visible = true;
					_tpsAxesRangeBars.Visible = false;
					_tpsAxisRangeDetails.BringToFront();
				}
				ShowFormTitle();
			}
			catch(Exception exc)
			{
				Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_AXISRANGE_ERR_CHANGEVIEW"), exc);
			}
            finally
            {
                // Runs even after an error, restarting polling with the shorter 350 ms first
                // delay.
                StartUpdateTimer(UpdateInterval);
            }
        }

		private void mnuBack_Click(object sender, System.EventArgs e)
		{
            // Polling stops and events are detached before the form closes so no tick or signal
            // event reaches a closing form.
            StopUpdateTimer();
			this.Deactivate();
			this.CloseMe();
		}
		

		private void mnuResetTracking_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The message box is asynchronous; ResetTrackDialogClosed receives the answer. The
				// prompt names the range from the label text set by ShowAxisRange.
				GTPUMessageBox.Show(  
					this,
					new MessageBoxEventHandler(ResetTrackDialogClosed),
					string.Format(Helper.GRM.GetString("TXT_AXISRANGE_DLG_RESET_VALUES"),lblAxisRangeName.Text),
					Helper.GRM.GetString("TXT_AXISRANGE_DLG_RESET_VALUES_TITLE"),
					MessageBoxIcon.Question,
					MessageBoxButtons.YesNo,
					null);
			}
			catch(Exception exc)
			{
				ExceptionHandler.HandleException(this,"mnuResetTracking_Click", exc);
			}
		}

		private void ResetTrackDialogClosed(object sender, MessageBoxEventArgs e)
		{
			try
			{
				// Only a Yes reply resets anything; No still reaches the finally block.
				if(e.DialogResult == DialogResult.Yes)
				{
					// Polling is halted so a tick cannot write tracking values while they are
					// being reset.
					this.StopUpdateTimer();
					if(this._rangeType == RangeType.SAR)
					{
						if(this._safetyCtrl.Config.SuperVision != null
                            && this._safetyCtrl.Config.SuperVision.SAR != null)
						{
							// Only the joints of the currently selected value set are reset; other
							// sets keep their tracked values.
							foreach(AdvJointRange range in this._safetyCtrl.Config.SuperVision.SAR.JointRangeValueSets[this._iSelectedAxisRange].JointRanges)
							{
								// Limits come from the mechanical unit per joint ID, not from the
								// configured axis range.
								JointLimit limit = this._safetyCtrl.Config.MechUnit.JointBoundary(range.JointID);
								// axis ranges may have been modified so use actual mech limits
								range.TrackingMin = limit.UpperBound;
								range.TrackingMax = limit.LowerBound;
							}
						}
					}
					else
					{
						if(this._safetyCtrl.Config.Monitoring!=null && this._safetyCtrl.Config.Monitoring.MAR != null)
						{
							foreach(AdvJointRange range in this._safetyCtrl.Config.Monitoring.MAR.JointRangeValueSets[this._iSelectedAxisRange].JointRanges)
							{
								JointLimit limit = this._safetyCtrl.Config.MechUnit.JointBoundary(range.JointID);
								// axis ranges may have been modified so use actual mech limits
								range.TrackingMin = limit.UpperBound;
								range.TrackingMax = limit.LowerBound;
							}
						}
					}
					// Both views are refreshed since either may become visible.
					this._tpsAxesRangeBars.UpdateValues();
					this._tpsAxisRangeDetails.UpdateValues();
				}
			}
			catch(Exception exc)
			{
				Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_AXISRANGE_ERR_RESETVALUES"), exc);
			}
			finally
			{
				// Restarts with the 1500 ms default delay; if a timer still exists the call leaves
				// it running.
				this.StartUpdateTimer();
			}
		}

		/// <summary>
		/// Stops polling while the save dialog is open; gtpuSaveFileDialog1_Closed restarts it
		/// whichever way the dialog closes.
		/// </summary>
		private void mnuSaveTracking_Click(object sender, System.EventArgs e)
		{
			try
			{
                StopUpdateTimer();
                // Proposes the safety controller's directory and its axis-range file name,
                // restricted to XML files.
                _gtpuSaveFileDialog.InitialDirectory = this._safetyCtrl.SafetyDirectory;
				_gtpuSaveFileDialog.FileName = this._safetyCtrl.FileNameAxisRange;
				_gtpuSaveFileDialog.Filter = "XML(*.xml)|*.xml";
				_gtpuSaveFileDialog.DefaultExt = "xml";
                // The dialog is non-modal; the file is written in the Closed handler, not here.
                _gtpuSaveFileDialog.ShowMe(this);
			}
			catch(Exception exc)
			{
				ExceptionHandler.HandleException(this,"mnuSaveTracking_Click", exc);
			}
		}


		private void gtpuSaveFileDialog1_Closed(object sender, System.EventArgs e)
		{
			try
			{
				// Cancel or an empty file name writes nothing.
				if(_gtpuSaveFileDialog.DialogResult==DialogResult.OK && !string.IsNullOrEmpty(_gtpuSaveFileDialog.FileName))
				{
					this._safetyCtrl.SaveAxisRangeData(_gtpuSaveFileDialog.FileName);
				

					// The confirmation shows the success text, then the directory followed by a
					// backslash, then the file name, each on its own line.
					GTPUMessageBox.Show(
						this,
						null,
						string.Format("{0}\n{1}\\\n{2}",
						Helper.GRM.GetString("TXT_AXISRANGE_DLG_SAVING_OK"),
						System.IO.Path.GetDirectoryName(_gtpuSaveFileDialog.FileName),
						System.IO.Path.GetFileName(_gtpuSaveFileDialog.FileName)
						),
						"",
						MessageBoxIcon.Exclamation,
						MessageBoxButtons.OK,
						null);
				}
			}
			catch(Exception exc)
			{
				Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_AXISRANGE_DLG_SAVING_ERROR"), exc);
			}
			finally
			{
				this.StartUpdateTimer();
			}
		}

		/// <summary>
		/// Flips tracking mode; while on, ticks feed joint targets to range tracking instead of the
		/// live joint display.
		/// </summary>
		private void mnuStartTracking_Click(object sender, System.EventArgs e)
		{
			try
			{
				_bTrackingActive = !_bTrackingActive;
				mnuTrackingActive.Checked = _bTrackingActive;
				
				StartUpdateTimer(); //stops and starts new timer
			}
			catch(Exception exc)
			{
				Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_AXISRANGE_ERR_STARTTRACKING"), exc);
			}
		}
		private void mnuHideTracking_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Toggles only the tracking markers on the bars view; the check mark mirrors the
				// control's property.
				_tpsAxesRangeBars.ShowTrackingBars = !_tpsAxesRangeBars.ShowTrackingBars;
				mnuTrackingMarker.Checked = _tpsAxesRangeBars.ShowTrackingBars;
			}
			catch(Exception exc)
			{
				Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_AXISRANGE_ERR_SHOWMARKER"), exc);
			}
		}

		/// <summary>
		/// Raised off the UI thread; Invoke calls this same handler again on the UI thread and the
		/// original call returns.
		/// </summary>
		private void Controller_CrtlStateChanged(object sender, StateChangedEventArgs e)
		{
			try
			{
				// We are not in the same thread as GUI, use invoke to update values
				if (this.InvokeRequired)
				{
					this.Invoke(new StateChangedEventHandler(Controller_CrtlStateChanged), new object[] { sender, e });
					return;
				}

                // StartUpdateTimer reads this state: MotorsOn creates the timer, any other state
                // stops it after a final joint read.
                _ctrlstate = e.NewState;
				UpdateJointValues();
				StartUpdateTimer();
			}
			catch(Exception exc)
			{
				ExceptionHandler.HandleException(this, "RobotTask_ExecutionStateChanged", exc);
			}
		}

		/// <summary>
		/// Handles changes of both the activation and violation signals.
		/// </summary>
		private void Signal_Changed(object sender, SignalChangedEventArgs e)
		{
			try
			{
				// We are not in the same thread as GUI, use invoke to update values
				if (this.InvokeRequired)
				{
					this.Invoke(new SignalChangedEventHandler(Signal_Changed), new object[] { sender, e });
					return; 
				}

                // Without a running timer nothing else reads joints, so a full joint update is
                // done; with a timer only the LEDs need refreshing.
                if (_timUpdateJointRange == null)
                {
                    UpdateJointValues();
                }
                else
                {
                    UpdateSignalState();
                }
            }
			catch(Exception exc)
			{
				ExceptionHandler.HandleException(this, "Signal_Changed", exc);
			}
		}

		/// <summary>
		/// Treats two joint targets as equal when each of the six robot axes and the three external
		/// axes differ by at most 0.1. For example, Rax_1 values 10.00 and 10.05 differ by 0.05 and
		/// compare equal, while 10.00 and 10.20 differ.
		/// </summary>
		private bool JointsEqual(JointTarget joint1, JointTarget joint2)
		{
			if(System.Math.Abs(joint1.RobAx.Rax_1 -joint2.RobAx.Rax_1)>0.1)
			{
				return false;
			}
			if(System.Math.Abs(joint1.RobAx.Rax_2 -joint2.RobAx.Rax_2)>0.1)
			{
				return false;
			}
			if(System.Math.Abs(joint1.RobAx.Rax_3 -joint2.RobAx.Rax_3)>0.1)
			{
				return false;
			}
			if(System.Math.Abs(joint1.RobAx.Rax_4 -joint2.RobAx.Rax_4)>0.1)
			{
				return false;
			}
			if(System.Math.Abs(joint1.RobAx.Rax_5 -joint2.RobAx.Rax_5)>0.1)
			{
				return false;
			}
			if(System.Math.Abs(joint1.RobAx.Rax_6 -joint2.RobAx.Rax_6)>0.1)
			{
				return false;
			}
			if(System.Math.Abs(joint1.ExtAx.Eax_a -joint2.ExtAx.Eax_a)>0.1)
			{
				return false;
			}
			if(System.Math.Abs(joint1.ExtAx.Eax_b -joint2.ExtAx.Eax_b)>0.1)
			{
				return false;
			}
			if(System.Math.Abs(joint1.ExtAx.Eax_c -joint2.ExtAx.Eax_c)>0.1)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Clicking the form restores the normal title, for example after a help text from the
		/// details view.
		/// </summary>
		private void ViewAxisRange_Click(object sender, System.EventArgs e)
		{
			try
			{
				ShowFormTitle();
			}
			catch(Exception exc)
			{
				ExceptionHandler.HandleException(this, "ViewAxisRange_Click", exc);
			}			
		}
		/// <summary>
		/// An empty help text restores the normal white title; any other text replaces the title
		/// and turns the title bar yellow.
		/// </summary>
		private void _tpsAxisRangeDetails_HelpTextChanged(string hlpText)
		{
			try
			{
				if(hlpText == string.Empty)
				{
					ShowFormTitle();
				}
				else
				{
					this.Text = hlpText;
					this.TitleBarColor = WinType.Color.Yellow;
				}
			}
			catch(Exception exc)
			{
				ExceptionHandler.HandleException(this, "_tpsAxisRangeDetails_HelpTextChanged", exc);
			}
		}
		/// <summary>
		/// Builds a title such as "&lt;SAR or MAR title&gt; (&lt;controller name&gt;)" from
		/// resource strings.
		/// </summary>
		private void ShowFormTitle()
		{
			Text = string.Format("{0} ({1})",_rangeType == RangeType.MAR ? Helper.GRM.GetString("TXT_TITLE_MAR"):Helper.GRM.GetString("TXT_TITLE_SAR"),_safetyCtrl.Name);
			TitleBarColor = WinType.Color.White;
		}

        /// <summary>
        /// UI update for LED signals
        /// </summary>
        private void UpdateSignalState()
        {
            try
            {
                // Signal events can arrive after disposal has begun; disposed controls must not be
                // touched.
                if (this.IsDisposed)
                {
                    return;
                }
                if (_sigActivation != null)
                {
                    // The signal value is used directly as the LED state index.
                    picLEDactive.SelectedStateIndex = (int)_sigActivation.Value;
                }

                //Violation, LED stuff
                if (this._rangeType == RangeType.MAR)
                {
                    // For MAR, the violation LED mirrors the violation signal value directly,
                    // or shows state 2 when there is no violation signal.
                    picLEDviolation.SelectedStateIndex = _sigViolation != null ? (int)_sigViolation.Value : 2;
                }
                else
                {
                    //show undefined if activation is not active
                    if (picLEDactive.SelectedStateIndex == 0)
                    {
                        // For SAR, index 0 of the active LED is the state in which a violation is
                        // evaluated; any other index makes the violation LED show state 2.
                        UpdateSARViolationLED();
                    }
                    else
                    {
                        picLEDviolation.SelectedStateIndex = 2;
                    }
                }
                // The bars view shows activation only for SAR and only refreshes it when visible.
                if (this._rangeType == RangeType.SAR
                    && _tpsAxesRangeBars.Visible)
                {
                    _tpsAxesRangeBars.UpdateActivation();
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this, "UpdateSignalState", exc);
            }
        }
		/// <summary>
		/// Find out if any joint is outside the range
		/// </summary>
		private void UpdateSARViolationLED()
		{
			try
			{
				if(this.IsDisposed)
				{
					return;
				}
				// Asks whichever view is visible whether the SAR is violated, mapping violated to
				// state 0 and not violated to state 1.
				if(this._rangeType == RangeType.SAR)
				{
					int iOldIndex = picLEDviolation.SelectedStateIndex;
					if(picLEDactive.SelectedStateIndex == 0)
					{
                        if (_tpsAxesRangeBars.Visible)
                        {
					        picLEDviolation.SelectedStateIndex = _tpsAxesRangeBars.SARisViolated ? 0 : 1;
                        }
                        else
                        {
                            picLEDviolation.SelectedStateIndex = _tpsAxisRangeDetails.SARisViolated ? 0 : 1;
                        }
					}
					else
					{
						picLEDviolation.SelectedStateIndex = 2;
					}
					// Repaints only when the state changed, since this runs on every timer tick.
					if(iOldIndex != picLEDviolation.SelectedStateIndex)
					{
						picLEDviolation.Invalidate();
					}
				}
			}
			catch(Exception exc)
			{
				ExceptionHandler.HandleException(this, "UpdateSignalState", exc);
			}
		}

        /// <summary>
        /// Reads current controller posiion data, updates activation and tracking joints
        /// </summary>
        private void UpdateJointValues()
		{
			try
			{
                // Returns until ShowAxisRange has handed a value set to the bars control. The
                // timer tick checks the same property before using it.
                if ((this._rangeType == RangeType.SAR && _tpsAxesRangeBars.SafetyAxisRange == null)
                    || (_rangeType == RangeType.MAR && _tpsAxesRangeBars.MonitoredAxisRange == null))
                {
                    return;
                }

				// Shares the lock with TimerUpdate and GuiUpdate so the joint reading and the
				// range updates are not interleaved with a tick.
				lock(this)
		        {									
					// Stored so the next timer tick sees no movement and skips until the robot
					// actually moves.
					this._jointLastUpdate = this._safetyCtrl.GetJointTarget;
					if(_bTrackingActive)
					{
						// With tracking on, both the SAR and the MAR configurations are fed,
						// whichever type this form shows.
						if(!(_safetyCtrl.Config == null))
						{
							if(this._safetyCtrl.Config.SuperVision != null
							&& this._safetyCtrl.Config.SuperVision.SAR!=null)
							{
								_safetyCtrl.Config.SuperVision.SAR.UpdateRangeTracking(this._jointLastUpdate);
							}
							if(this._safetyCtrl.Config.Monitoring != null
							&& this._safetyCtrl.Config.Monitoring.MAR!=null)
							{
								_safetyCtrl.Config.Monitoring.MAR.UpdateRangeTracking(this._jointLastUpdate);
							}
						}
					}
					else
					{
						// Without tracking only the shown range gets the live joint value.
						if(this._rangeType == RangeType.SAR)
						{
                            _tpsAxesRangeBars.SafetyAxisRange.UpdateJointValue(this._jointLastUpdate);
						}
						else
						{
							_tpsAxesRangeBars.MonitoredAxisRange.UpdateJointValue(this._jointLastUpdate);
						}

					}

                    this._tpsAxesRangeBars.UpdateValues();
					this._tpsAxisRangeDetails.UpdateValues();
				
					//update activation and signal
					this.UpdateSignalState();						
				}
			}
			catch(Exception exc)
			{
				// Rethrows, so callers such as ShowAxisRange and Activate get the failure in their
				// own handlers.
				ExceptionHandler.ReThrowException(this, "UpdateJointValues", exc);
			}
		}

		/// <summary>
		/// Replaces the activation signal for the current value set; the old one is unsubscribed
		/// and disposed first so switching ranges keeps one subscription.
		/// </summary>
		private void InitActivationSignal(int inputId)
		{
			try
			{
				if(_sigActivation!=null)
				{
					_sigActivation.Changed-= new SignalChangedEventHandler(Signal_Changed);
					_sigActivation.Dispose();
					_sigActivation = null;
				}
				// An input ID of 99 takes no signal and sets the active LED to index 0, the index
				// under which the SAR violation is computed.
				if(inputId==99)
				{
					this.picLEDactive.SelectedStateIndex = 0;
				}
				else
				{
                    // The signal name is "DI" plus the input ID, for example "DI3" for InputId 3.
                    _sigActivation = _safetyCtrl.GetSafetySignal(string.Format("DI{0}", inputId));
					if(_sigActivation!=null)
					{
						_sigActivation.Changed +=new SignalChangedEventHandler(Signal_Changed);
						this.picLEDactive.SelectedStateIndex = (int)_sigActivation.Value;
					}
					else
					{
						// A name the controller does not return leaves the LED in state 2.
						this.picLEDactive.SelectedStateIndex = 2;
					}
				}
			}
			catch(Exception exc)
			{
				ExceptionHandler.ReThrowException(this, "InitActivationSignal", exc);
			}
		}

		/// <summary>
		/// Replaces the violation signal by name; the previous one is unsubscribed and disposed
		/// first.
		/// </summary>
		private void InitViolationSignal(string signalName)
		{
			try
			{
				if(_sigViolation!=null)
				{
					_sigViolation.Changed-= new SignalChangedEventHandler(Signal_Changed);
					_sigViolation.Dispose();
					_sigViolation = null;
				}
				_sigViolation = _safetyCtrl.GetSafetySignal(signalName);
				if(_sigViolation!=null)
				{
					_sigViolation.Changed +=new SignalChangedEventHandler(Signal_Changed);
					this.picLEDviolation.SelectedStateIndex = (int)_sigViolation.Value;
				}
				else
				{
					picLEDviolation.SelectedStateIndex = 2;
				}
			}
			catch(Exception exc)
			{
				ExceptionHandler.ReThrowException(this, "InitViolationSignal", exc);
			}
		}

		/// <summary>
		/// Binds the value set at _iSelectedAxisRange to both views, updates the name and logic
		/// labels, takes its signals, reads joints once and restarts polling.
		/// </summary>
		private void ShowAxisRange()
		{
			try
            {
                // Stops polling so no tick uses the old value set during the swap.
                StopUpdateTimer();
				if(this._rangeType == RangeType.SAR)
				{
					if(_safetyCtrl.Config.SuperVision!=null && _safetyCtrl.Config.SuperVision.SAR!=null
						&& _safetyCtrl.Config.SuperVision.SAR.JointRangeValueSets.Count>0)
					{
                        this.lblAxisRangeName.Text = "SAR " + _safetyCtrl.Config.SuperVision.SAR.JointRangeValueSets[_iSelectedAxisRange].RangeId.ToString("G");
						// AllowInside true shows the OR logic text, false the AND text.
						txtAreaLogic.Title = _safetyCtrl.Config.SuperVision.SAR.JointRangeValueSets[_iSelectedAxisRange].AllowInside
												? Helper.GRM.GetString("TXT_AXISRANGE_LOGIC_OR")
												: Helper.GRM.GetString("TXT_AXISRANGE_LOGIC_AND");
                        // The bars control gets the value set before UpdateJointValues runs; that
                        // method returns early while the bars have none.
                        this._tpsAxesRangeBars.SafetyAxisRange = _safetyCtrl.Config.SuperVision.SAR.JointRangeValueSets[_iSelectedAxisRange];

                        this._tpsAxisRangeDetails.SafetyAxisRange = _safetyCtrl.Config.SuperVision.SAR.JointRangeValueSets[_iSelectedAxisRange];
						InitActivationSignal(this._tpsAxisRangeDetails.SafetyAxisRange.InputId);
                    }
                }
				else
				{
					if(_safetyCtrl.Config.Monitoring !=null && _safetyCtrl.Config.Monitoring.MAR!=null
						&& _safetyCtrl.Config.Monitoring.MAR.JointRangeValueSets.Count>0)
					{
						this.lblAxisRangeName.Text = string.Format("MAR {0}", _safetyCtrl.Config.Monitoring.MAR.JointRangeValueSets[_iSelectedAxisRange].RangeId);
						txtAreaLogic.Title = _safetyCtrl.Config.Monitoring.MAR.JointRangeValueSets[_iSelectedAxisRange].AllowInside
												? Helper.GRM.GetString("TXT_AXISRANGE_LOGIC_OR")
												: Helper.GRM.GetString("TXT_AXISRANGE_LOGIC_AND");
                        this._tpsAxisRangeDetails.MonitoredAxisRange = _safetyCtrl.Config.Monitoring.MAR.JointRangeValueSets[_iSelectedAxisRange];
                        this._tpsAxesRangeBars.MonitoredAxisRange = _safetyCtrl.Config.Monitoring.MAR.JointRangeValueSets[_iSelectedAxisRange];
                        // Premium controllers expose the MAR violation as "DO" plus the output ID,
                        // others as "MAR" plus it; OutputId 2 gives "DO2" or "MAR2".
                        if (_safetyCtrl.CtrlType == SafetyCtrlType.Premium)
                        {
                            this.InitViolationSignal(string.Format("DO{0}", this._tpsAxisRangeDetails.MonitoredAxisRange.OutputId));
                        }
                        else
                        {
                            this.InitViolationSignal(string.Format("MAR{0}", this._tpsAxisRangeDetails.MonitoredAxisRange.OutputId));
                        }
                    }
				}
                // With no value sets configured, labels keep their old text and this call returns
                // early because the bars have no range.
                UpdateJointValues();

                StartUpdateTimer();
			}
			catch(Exception exc)
			{
				ExceptionHandler.ReThrowException(this, "ShowAxisRange", exc);
			}
		}

		#endregion

		#region Fini
		/// <summary>
		///  Free up resources, stop updating timers etc.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Guards against a second disposal; the timer is stopped first so no tick reaches the
			// controls disposed below.
			if(!this.IsDisposed)
			{
				if( disposing )
				{
                    try
					{
                        this.StopUpdateTimer();
                        if(this._tpsAxesRangeBars !=null )
						{
							_tpsAxesRangeBars.Dispose();
						}
						this._tpsAxesRangeBars = null;
						
						if(this._tpsAxisRangeDetails !=null)
						{
							this._tpsAxisRangeDetails.Dispose();
						}
						this._tpsAxisRangeDetails = null;

                        if(this._sigActivation !=null)
						{
							this._sigActivation.Dispose();
						}
						this._sigActivation = null;
						if(this._sigViolation != null)
						{
							this._sigViolation.Dispose();
						}
						this._sigViolation = null;
						
						if(this._gtpuSaveFileDialog !=null)
						{
							this._gtpuSaveFileDialog.Dispose();
						}
						this._gtpuSaveFileDialog = null;
                        
						this._safetyCtrl = null;
					}
					catch(Exception exc)
					{
						ExceptionHandler.HandleException(this, "Dispose", exc);
					}
				}
				
				// Designer components are released whenever the form is not yet disposed, even
				// when disposing is false.
				if(this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
			
		}
		#endregion
        #region Timer handling
        /// <summary>
        /// Uses the 1500 ms first delay.
        /// </summary>
        private void StartUpdateTimer()
        {
            StartUpdateTimer(UpdateStartInterval);
        }
        /// <summary>
        /// Starts the update timer for joint value (not GUI) updates
        /// </summary>
        private void StartUpdateTimer(int delay)
        {
            try
            {
                // Polling only runs with motors on; in any other state the timer is stopped and
                // joints are read once so the display shows the final position.
                if (this._safetyCtrl != null
                    && _safetyCtrl.Controller != null
                    && this._ctrlstate == ControllerState.MotorsOn)
                {                   

                    // An existing timer is left running untouched; joints are read once before
                    // creating it so the display is current before the first tick.
                    if (this._timUpdateJointRange == null)
                    {
                        UpdateJointValues();
                        // The callback runs on a thread-pool thread after delay milliseconds and
                        // then every 350 ms.
                        _timUpdateJointRange = new System.Threading.Timer(new System.Threading.TimerCallback(TimerUpdate), null, delay, UpdateInterval);
                    }
                }
                else
                {
                    this.StopUpdateTimer();
                    this.UpdateJointValues();

                }
            }
            catch (Exception exc)			
            {
                ExceptionHandler.HandleException(this, "StartUpdateTimer", exc);
                // A failure while starting leaves polling off rather than half started.
                StopUpdateTimer();
            }
        }
        private void StopUpdateTimer()
        {
            try
            {
                if (_timUpdateJointRange != null)
                {
                    // Disposing the timer stops future ticks, but a callback already running may
                    // still finish; TimerUpdate's disposal checks cover that.
                    _timUpdateJointRange.Dispose();
                    _timUpdateJointRange = null;
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this, "StopUpdateTimer", exc);
            }
        }

		/// <summary>
		/// Runs on a thread-pool thread: reads joints and updates range data under the lock, then
		/// marshals GuiUpdate to the UI thread.
		/// </summary>
		private void TimerUpdate(object state)
		{
            if (this.IsDisposed)
            {
                return;
            }
            try
			{
                // The same lock as UpdateJointValues and GuiUpdate keeps joint data consistent
                // between the timer and UI threads.
                lock (this)
                {
                    JointTarget jointLatValue = this._safetyCtrl.GetJointTarget;
                    if (this.JointsEqual(jointLatValue, this._jointLastUpdate))
                    {
                        // same position as last time, just wait until it has changed
						return;
                    }
                    else
                    {
                        this._jointLastUpdate = jointLatValue;
                    }

					// joint positions uptade 
					if(_bTrackingActive)
					{
						if(!(this._safetyCtrl.Config.SuperVision == null) 
							&& this._safetyCtrl.Config.SuperVision.SAR!=null)
						{
							_safetyCtrl.Config.SuperVision.SAR.UpdateRangeTracking(this._jointLastUpdate);
						}
						if(!(this._safetyCtrl.Config.Monitoring == null)
							&& this._safetyCtrl.Config.Monitoring.MAR!=null)
						{
							_safetyCtrl.Config.Monitoring.MAR.UpdateRangeTracking(this._jointLastUpdate);
						}
					}
					else
					{
                        // The null checks cover ticks that arrive before ShowAxisRange has bound a
                        // value set.
                        if (this._rangeType == RangeType.SAR)
                        {
                            if (_tpsAxesRangeBars.SafetyAxisRange != null)
                            {
                                _tpsAxesRangeBars.SafetyAxisRange.UpdateJointValue(this._jointLastUpdate);
                            }
                        }
                        else if (_tpsAxesRangeBars.MonitoredAxisRange != null)
                        {
                            _tpsAxesRangeBars.MonitoredAxisRange.UpdateJointValue(this._jointLastUpdate);
                        }

					}
				}

                // GUI update
				this.Invoke(new System.EventHandler(GuiUpdate),new object[] { this, System.EventArgs.Empty });
            }
			catch(System.ObjectDisposedException){}
			catch(Exception exc)			
			{
				ExceptionHandler.HandleException(this, "TimerUpdate", exc);
			}
		}

        /// <summary>
        /// Gets called by timer, updates bars and LEDs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GuiUpdate(object sender, System.EventArgs e)
        {
            try
            {
                // Runs on the UI thread through Invoke and shares the lock with the timer thread's
                // joint updates.
                lock (this)//parent
                {
                    //GUI update
                    if (this._tpsAxesRangeBars.Visible)
                    {
                        this._tpsAxesRangeBars.UpdateValues();
                    }
                    else
                    {
                        this._tpsAxisRangeDetails.UpdateValues();
                    }
                    if (this._rangeType == RangeType.SAR)
                    {
                        this.UpdateSARViolationLED();
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "GuiUpdate", exc);
            }
        }
        #endregion
        #region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewAxisRange));
			DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject1 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(0);
			DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject2 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(1);
			DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject3 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(2);
			DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject7 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(null);
			DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject4 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(0);
			DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject5 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(1);
			DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject8 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(null);
            this.mnuPreviousRange = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this.mnuNextRange = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this.mnuDetails = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this.mnuTracking = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this.mnuTrackingReset = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this.mnTrackingSave = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this.mnuTrackingMarker = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this.mnuTrackingActive = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this.mnuBack = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this.lblAxisRangeName = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.picLEDviolation = new DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox();
            this.lblViolation = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.picLEDactive = new DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox();
            this.lblActive = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblAreaLogic = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtAreaLogic = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.SuspendLayout();
            // 
            // mnuPreviousRange
            // 
            this.mnuPreviousRange.Checked = false;
            this.mnuPreviousRange.DockToRight = false;
            this.mnuPreviousRange.Enabled = true;
            this.mnuPreviousRange.Image = null;
            this.mnuPreviousRange.ImageSelected = null;
            this.mnuPreviousRange.Index = 0;
            this.mnuPreviousRange.Pressed = false;
            this.mnuPreviousRange.Text = "< SAR";
            this.mnuPreviousRange.Width = 128;
            // 
            // mnuNextRange
            // 
            this.mnuNextRange.Checked = false;
            this.mnuNextRange.DockToRight = false;
            this.mnuNextRange.Enabled = true;
            this.mnuNextRange.Image = null;
            this.mnuNextRange.ImageSelected = null;
            this.mnuNextRange.Index = 1;
            this.mnuNextRange.Pressed = false;
            this.mnuNextRange.Text = "SAR >";
            this.mnuNextRange.Width = 128;
            // 
            // mnuDetails
            // 
            this.mnuDetails.Checked = false;
            this.mnuDetails.DockToRight = false;
            this.mnuDetails.Enabled = true;
            this.mnuDetails.Image = ((System.Drawing.Image)(resources.GetObject("mnuDetails.Image")));
            this.mnuDetails.ImageSelected = null;
            this.mnuDetails.Index = 3;
            this.mnuDetails.Pressed = false;
            this.mnuDetails.Width = 128;
            // 
            // mnuTracking
            // 
            this.mnuTracking.Checked = false;
            this.mnuTracking.DockToRight = false;
            this.mnuTracking.Enabled = true;
            this.mnuTracking.Image = null;
            this.mnuTracking.ImageSelected = null;
            this.mnuTracking.Index = 2;
            this.mnuTracking.MenuItems.Add(this.mnuTrackingReset);
            this.mnuTracking.MenuItems.Add(this.mnTrackingSave);
            this.mnuTracking.MenuItems.Add(this.mnuTrackingMarker);
            this.mnuTracking.MenuItems.Add(this.mnuTrackingActive);
            this.mnuTracking.Pressed = false;
            this.mnuTracking.Text = "Tracking";
            this.mnuTracking.Width = 128;
            // 
            // mnuTrackingReset
            // 
            this.mnuTrackingReset.Checked = false;
            this.mnuTrackingReset.DockToRight = false;
            this.mnuTrackingReset.Enabled = true;
            this.mnuTrackingReset.Image = null;
            this.mnuTrackingReset.ImageSelected = null;
            this.mnuTrackingReset.Index = 0;
            this.mnuTrackingReset.Pressed = false;
            this.mnuTrackingReset.Text = "Reset values";
            this.mnuTrackingReset.Width = 128;
            // 
            // mnTrackingSave
            // 
            this.mnTrackingSave.Checked = false;
            this.mnTrackingSave.DockToRight = false;
            this.mnTrackingSave.Enabled = true;
            this.mnTrackingSave.Image = null;
            this.mnTrackingSave.ImageSelected = null;
            this.mnTrackingSave.Index = 1;
            this.mnTrackingSave.Pressed = false;
            this.mnTrackingSave.Text = "Save values";
            this.mnTrackingSave.Width = 128;
            // 
            // mnuTrackingMarker
            // 
            this.mnuTrackingMarker.Checked = false;
            this.mnuTrackingMarker.DockToRight = false;
            this.mnuTrackingMarker.Enabled = true;
            this.mnuTrackingMarker.Image = null;
            this.mnuTrackingMarker.ImageSelected = null;
            this.mnuTrackingMarker.Index = 2;
            this.mnuTrackingMarker.Pressed = false;
            this.mnuTrackingMarker.Text = "Show markers";
            this.mnuTrackingMarker.Width = 128;
            // 
            // mnuTrackingActive
            // 
            this.mnuTrackingActive.Checked = false;
            this.mnuTrackingActive.DockToRight = false;
            this.mnuTrackingActive.Enabled = true;
            this.mnuTrackingActive.Image = null;
            this.mnuTrackingActive.ImageSelected = null;
            this.mnuTrackingActive.Index = 3;
            this.mnuTrackingActive.Pressed = false;
            this.mnuTrackingActive.Text = "Tracking active";
            this.mnuTrackingActive.Width = 128;
            // 
            // mnuBack
            // 
            this.mnuBack.Checked = false;
            this.mnuBack.DockToRight = false;
            this.mnuBack.Enabled = true;
            this.mnuBack.Image = ((System.Drawing.Image)(resources.GetObject("mnuBack.Image")));
            this.mnuBack.ImageSelected = null;
            this.mnuBack.Index = 4;
            this.mnuBack.Pressed = false;
            this.mnuBack.Width = 128;
            // 
            // lblAxisRangeName
            // 
            this.lblAxisRangeName.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font14b;
            this.lblAxisRangeName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(192)))));
            this.lblAxisRangeName.Location = new System.Drawing.Point(3, 28);
            this.lblAxisRangeName.Size = new System.Drawing.Size(116, 30);
            this.lblAxisRangeName.TabIndex = 22;
            this.lblAxisRangeName.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblAxisRangeName.Title = "SAR 1";
            // 
            // picLEDviolation
            // 
            this.picLEDviolation.AllowMultipleStates = true;
            this.picLEDviolation.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this.picLEDviolation.Image = ((System.Drawing.Image)(resources.GetObject("picLEDviolation.Image")));
            this.picLEDviolation.Location = new System.Drawing.Point(600, 30);
            this.picLEDviolation.Size = new System.Drawing.Size(24, 24);
            this.picLEDviolation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            stateObject1.Add("Image", ((System.Drawing.Bitmap)(resources.GetObject("picLEDviolation.States"))));
            stateObject2.Add("Image", ((System.Drawing.Bitmap)(resources.GetObject("picLEDviolation.States1"))));
            stateObject3.Add("Image", ((System.Drawing.Bitmap)(resources.GetObject("picLEDviolation.States2"))));
            this.picLEDviolation.States.Add(stateObject1);
            this.picLEDviolation.States.Add(stateObject2);
            this.picLEDviolation.States.Add(stateObject3);
            this.picLEDviolation.TabIndex = 25;
            stateObject7.Add("Image", ((System.Drawing.Bitmap)(resources.GetObject("picLEDviolation.UndefinedState"))));
            this.picLEDviolation.UndefinedState = stateObject7;
            // 
            // lblViolation
            // 
            this.lblViolation.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblViolation.Location = new System.Drawing.Point(480, 34);
            this.lblViolation.Size = new System.Drawing.Size(115, 18);
            this.lblViolation.TabIndex = 26;
            this.lblViolation.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this.lblViolation.Title = "Violation";
            this.lblViolation.WordWrap = true;
            // 
            // picLEDactive
            // 
            this.picLEDactive.AllowMultipleStates = true;
            this.picLEDactive.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this.picLEDactive.Image = ((System.Drawing.Image)(resources.GetObject("picLEDactive.Image")));
            this.picLEDactive.Location = new System.Drawing.Point(450, 30);
            this.picLEDactive.Size = new System.Drawing.Size(24, 24);
            this.picLEDactive.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            stateObject4.Add("Image", ((System.Drawing.Bitmap)(resources.GetObject("picLEDactive.States"))));
            stateObject5.Add("Image", ((System.Drawing.Bitmap)(resources.GetObject("picLEDactive.States1"))));
            this.picLEDactive.States.Add(stateObject4);
            this.picLEDactive.States.Add(stateObject5);
            this.picLEDactive.TabIndex = 27;
            stateObject8.Add("Image", ((System.Drawing.Bitmap)(resources.GetObject("picLEDactive.UndefinedState"))));
            this.picLEDactive.UndefinedState = stateObject8;
            // 
            // lblActive
            // 
            this.lblActive.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblActive.Location = new System.Drawing.Point(352, 34);
            this.lblActive.Size = new System.Drawing.Size(92, 18);
            this.lblActive.TabIndex = 28;
            this.lblActive.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this.lblActive.Title = "Active";
            this.lblActive.WordWrap = true;
            // 
            // lblAreaLogic
            // 
            this.lblAreaLogic.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblAreaLogic.Location = new System.Drawing.Point(96, 34);
            this.lblAreaLogic.Size = new System.Drawing.Size(190, 18);
            this.lblAreaLogic.TabIndex = 29;
            this.lblAreaLogic.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this.lblAreaLogic.Title = "Axis range logic:";
            this.lblAreaLogic.WordWrap = true;
            // 
            // txtAreaLogic
            // 
            this.txtAreaLogic.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.txtAreaLogic.Location = new System.Drawing.Point(292, 34);
            this.txtAreaLogic.Size = new System.Drawing.Size(66, 18);
            this.txtAreaLogic.TabIndex = 30;
            this.txtAreaLogic.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.txtAreaLogic.Title = "\"OR\"";
            this.txtAreaLogic.WordWrap = true;
            // 
            // ViewAxisRange
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.txtAreaLogic);
            this.Controls.Add(this.lblAreaLogic);
            this.Controls.Add(this.lblActive);
            this.Controls.Add(this.picLEDactive);
            this.Controls.Add(this.lblViolation);
            this.Controls.Add(this.picLEDviolation);
            this.Controls.Add(this.lblAxisRangeName);
            this.MainMenu.MenuItems.Add(this.mnuPreviousRange);
            this.MainMenu.MenuItems.Add(this.mnuNextRange);
            this.MainMenu.MenuItems.Add(this.mnuTracking);
            this.MainMenu.MenuItems.Add(this.mnuDetails);
            this.MainMenu.MenuItems.Add(this.mnuBack);
            this.Size = new System.Drawing.Size(640, 390);
            this.Controls.SetChildIndex(this.lblAxisRangeName, 0);
            this.Controls.SetChildIndex(this.picLEDviolation, 0);
            this.Controls.SetChildIndex(this.lblViolation, 0);
            this.Controls.SetChildIndex(this.picLEDactive, 0);
            this.Controls.SetChildIndex(this.lblActive, 0);
            this.Controls.SetChildIndex(this.lblAreaLogic, 0);
            this.Controls.SetChildIndex(this.txtAreaLogic, 0);
            this.ResumeLayout(false);
        }
		
		#endregion

		/// <summary>
		/// Called each time form is shown, registers events
		/// </summary>
        /// <remarks>Must remove all events in Deactivate</remarks>
		public void Activate()
		{
			try
			{
				// Signal handlers are attached only for signals already taken; in the constructor
				// both are still null, and InitViolationSignal and InitActivationSignal subscribe
				// their own signals later.
				if(this._rangeType == RangeType.SAR && this._sigActivation != null)
				{
					this._sigActivation.Changed +=new SignalChangedEventHandler(Signal_Changed);
				}
                if (this._sigViolation != null)
				{
					this._sigViolation.Changed +=new SignalChangedEventHandler(Signal_Changed);
				}
				
				// update signals and joint values
				this.UpdateJointValues();
				
				// attach event handling and start update timer
				if(this._safetyCtrl !=null)
				{
                    // The controller state is read fresh so StartUpdateTimer below decides on the
                    // current state, not on one saved before hiding.
                    _ctrlstate = _safetyCtrl.Controller.CtrlStatus;
					if(this._safetyCtrl != null && _safetyCtrl.Controller!=null)
					{
						this._safetyCtrl.Controller.CtrlStateChanged +=new EventHandler<StateChangedEventArgs>(Controller_CrtlStateChanged);
					}
					this.StartUpdateTimer();
				}
			}
			catch(Exception exc)
			{
				ExceptionHandler.HandleException(this, "Activate", exc);
			}
		}

		/// <summary>
		/// Called by framework not to close down but to hide the form, unregister events
		/// </summary>
		public void Deactivate()
		{
			try
			{
				// Stops polling first so no tick runs while the events are being detached.
				this.StopUpdateTimer();

                if (this._safetyCtrl != null && _safetyCtrl.Controller != null)
				{
					this._safetyCtrl.Controller.CtrlStateChanged -= Controller_CrtlStateChanged;
				}
                // Mirrors Activate: the activation handler is removed only for SAR, the only type
                // that takes that signal.
                if (this._rangeType == RangeType.SAR && this._sigActivation != null)
				{
					this._sigActivation.Changed-= Signal_Changed;
				}
				if(this._sigViolation != null)
				{
					this._sigViolation.Changed-= Signal_Changed;
				}
			}
			catch(Exception exc)
			{
				ExceptionHandler.HandleException(this, "Deactivate", exc);
			}

		}

	}

	#endregion

}
