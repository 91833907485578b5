/*
 * Wraps one PSC unit of the controller. The constructor copies that unit's configuration file,
 * reads joint, calibration and base-frame parameters from the controller's MOC settings, fetches
 * the PSC-prefixed digital signals, and merges tracking values and zone descriptions kept as XML
 * files under the SafetyVisu directory. The signal dictionary and the input and output arrays
 * filled by SetupSignals are the shared state that Status, ToolZoneViolated, SafetyViolationReason
 * and the activation logic read on every query. Activate subscribes to change events on those
 * signals, Deactivate removes the same handlers, and the handlers re-raise the changes as this
 * class's three events. Dispose releases the task, the signals and the configuration, and clears
 * the references the other members read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Calc;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.EventLogDomain;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.SafeMove;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

using Single = DRAVEVIO.Robotics.SafeMove.Single;


namespace TpsViewSafeMove
{ 
	#region SafetyCtrl class
	public partial class SafetyCtrl : XmlAttributeReader, IDisposable, ITpsViewActivation
	{
		/// <summary>
		/// Subdirectory of the controller's home path; the constructor creates it, and
		/// SafetyDirectory joins the two, e.g. '&lt;home&gt;/SafetyVisu'.
		/// </summary>
		private const string SafetyVisualizerPath = "SafetyVisu";	// safety 'home' directory in SystemPath

		/// <summary>
		/// Built with a forward slash because it is only passed to the remote controller file
		/// calls, never to the local Path.Combine calls.
		/// </summary>
		public string SafetyDirectory
		{
			get
			{
				return string.Format("{0}/{1}", _dravevioCtrl.GetEnvironmentPath(EnvironmentPath.Home), SafetyVisualizerPath);
			}
		}

		#region events

		#region SafetyStatusChanged event

		/// <summary>
		/// Raised when any dictionary signal, safety output or activation input changes, once
		/// Activate has subscribed to them.
		/// </summary>
		public event EventHandler SafetyStatusChanged;

		/// <summary>
		/// Calls each subscriber on its own through GetInvocationList, so an exception in one
		/// handler goes to ExceptionHandler and the remaining handlers still run.
		/// </summary>
		private void OnSafetyStatusChanged(EventArgs e)
		{
			if (SafetyStatusChanged != null)
			{
				foreach (EventHandler evt in SafetyStatusChanged.GetInvocationList())
				{
					try
					{
						if (evt != null)
						{
							evt(this, e);
						}
					}
					catch (Exception ex)
					{
						ExceptionHandler.HandleException(this, "OnSafetyStatusChanged", ex);
					}
				}
			}
		}

		#endregion SafetyStatusChanged event

		#region ToolActivationChanged event

		public event EventHandler ToolActivationChanged;

		/// <summary>
		/// Same per-handler isolation as OnSafetyStatusChanged; raised when a tool-change input
		/// changes or the STZ signal falls to 0.
		/// </summary>
		private void OnToolActivationChanged(EventArgs e)
		{
			if (ToolActivationChanged != null)
			{
				foreach (EventHandler evt in ToolActivationChanged.GetInvocationList())
				{
					try
					{
						if (evt != null)
						{
							evt(this, e);
						}
					}
					catch (Exception ex)
					{
						ExceptionHandler.HandleException(this, "OnToolActivationChanged", ex);
					}
				}
			}
		}

		#endregion ToolActivationChanged event

		#region SafetyViolationChanged event

		public event EventHandler SafetyViolationChanged;

		/// <summary>
		/// Raised after SetSafetyViolation stores a new reason and whenever the STZ signal changes,
		/// so subscribers can read SafetyViolationReason again.
		/// </summary>
		private void OnSafetyViolationChanged(EventArgs e)
		{
			if (SafetyViolationChanged != null)
			{
				foreach (EventHandler evt in SafetyViolationChanged.GetInvocationList())
				{
					try
					{
						if (evt != null)
						{
							evt(this, e);
						}
					}
					catch (Exception ex)
					{
						ExceptionHandler.HandleException(this, "OnSafetyViolationChanged", ex);
					}
				}
			}
		}

		#endregion SafetyViolationChanged event

		#endregion events

		#region public methods

		/// <summary>
		/// The order of steps matters: PscConfigFileName needs _dravevioCtrl, SignalPrefix depends
		/// on the virtual-signal probe, SetupSignals uses SignalPrefix, and UpdateSafetyActivation
		/// needs the inputs SetupSignals fetched. LoadToolZoneDescription runs before
		/// CheckSerialNumber because it restores the stored serial-check flag. With PSC type None,
		/// or with no robot unit in the configuration, no signals are fetched and the signal fields
		/// stay null.
		/// </summary>
		public SafetyCtrl(PSCUnit pscUnit)
		{
			try
			{
				// save PSC unit
				_pscUnit = pscUnit;
				// Defaults that LoadToolZoneDescription may later replace with the values stored
				// in the SETTINGS element.
				_iView_XY_Rotation = 0;
				_bCheckSerialNumber = true;
				// Starts false so that Status evaluates the signals instead of reporting Error.
				PscDeactivated = false;
				// Every other member relies on this controller access object being set here.
				_dravevioCtrl = DRAVEVIOController.GetInstance();

				// create safety visualizer directory
				_dravevioCtrl.CreateRemoteDirectory(SafetyVisualizerPath);

				// read configurattion file 
				_safetyConfig = new SafetyControllerUserData(PscConfigFileName);

				if (_safetyConfig != null && _safetyConfig.PSC_Type != SafetyCtrlType.None)
				{
					// determine if the virtual PSC signals are available in the controller
					// they are not always for basic PSC configurations and for older RW5 versions
					if (Environment.OSVersion.Platform != PlatformID.WinCE)
					{
						// Set before the probe because SignalPrefix reads this flag, so the
						// GetSignal call below looks up the virtual name, e.g. 'vPSC1DI1' for unit
						// 1.
						_bUseVirtualSignals = true;

						Signal s;
						// Premium units are probed with DI1 and all other types with MAR1, the
						// same names SetupSignals later requests for each type.
						if (_safetyConfig.PSC_Type == SafetyCtrlType.Premium)
						{
							s = _dravevioCtrl.GetSignal(string.Format("{0}DI1", SignalPrefix));
							try
							{
								if (s == null)
								{
									_bUseVirtualSignals = false;
								}
							}
							finally
							{
								// The probe only tests whether the signal exists, so the signal is
								// released at once whatever the outcome.
								if (s != null)
								{
									s.Dispose();
								}
							}
						}
						else
						{
							s = _dravevioCtrl.GetSignal(string.Format("{0}MAR1", SignalPrefix));
							try
							{
								if (s == null)
								{
									_bUseVirtualSignals = false;
								}
							}
							finally
							{
								if (s != null)
								{
									s.Dispose();
								}
							}
						}
					}

					// empty flange and tool frame for robot unit connected to PSC unit
					_flangeEmptyTool = new FlangeSuperPose();

					// Everything that follows needs the robot's mechanical unit name, so it is
					// skipped entirely when no robot is configured.
					if (_safetyConfig.MechUnit != null && _safetyConfig.MechUnit.Robot != null)
					{
						// retrieve robot task connected to PSC unit
						_robotTask = _dravevioCtrl.GetMotionTask(_safetyConfig.MechUnit.Robot.MechUnitName);

						// check for robot type
						_robotDimension = new RobotDimension(
							_dravevioCtrl.ReadParameter(new string[4] {"MOC", "ROBOT", _safetyConfig.MechUnit.Robot.MechUnitName, "use_robot_type"}));

						// Fills MotorCalibValues from the calibration file and from the
						// controller's cal_offset parameters; CheckSafetyConfig compares them
						// later.
						LoadMotorCalibOffsets();

						// Runs after _robotTask is set because it compares each single's motion
						// task name with the robot task's name.
						GetExternalAxisData();

						// Only Basic units have missing joint limits filled in from the
						// controller's ARM bounds.
						if (_safetyConfig.PSC_Type == SafetyCtrlType.Basic)
						{
							SetJointBoundary();
						}

						// setup activation points regarding supervision
						SupervisionActivation();

						// setup activation points regarding monitoring
						MonitoringActivation();

						// setup signals
						SetupSignals();

						// tool zones are only supervised for PM
						LoadToolZoneDescription();

						// just for supervision 
						LoadAxisRangeData();

						// get all tool names
						GetToolDataNames();

						// update safety supervision regarding input activation
						UpdateSafetyActivation();

						// check serial number of configuration file
						CheckSerialNumber();
					}
				}
			}
			catch (InternalException e)
			{
				// On a virtual controller a missing configuration file is tolerated and leaves a
				// partly initialised object; any other internal exception is rethrown.
				if (e.InnerException != null && e.InnerException is FileNotFoundException &&
					this.IsVirtual)
				{
					// ignore exception in virtual environment
				}
				else
				{
					ExceptionHandler.ReThrowException(this, "SafetyCtrl.ctor", e);
				}
			}
			catch (GeneralException ge)
			{
				ExceptionHandler.ReThrowException(this, "SafetyCtrl.ctor", ge);
			}
			catch (Exception e)
			{
				// Any other exception is wrapped with the unit name, e.g. 'PSC1'.
				ExceptionHandler.GenerateException(this, "SafetyCtrl.ctor", e, string.Format("PSC{0}", pscUnit.Id));
			}
		}

		/// <summary>
		/// Compares the serial number stored in the configuration with the one the controller
		/// reports for the robot unit and shows a warning on mismatch. The check is skipped on
		/// virtual controllers and when the user has turned it off. The box carries a check mark
		/// that MsgBoxClosed_CheckSerialNumber evaluates.
		/// </summary>
		private void CheckSerialNumber()
		{
			try
			{
				if (!this.IsVirtual && _bCheckSerialNumber && _dravevioCtrl != null &&
					_safetyConfig != null && _safetyConfig.MechUnit != null && 
					_safetyConfig.MechUnit.Robot != null)
				{
					if (_safetyConfig.MechUnit.Robot.SerialNumber != 
						_dravevioCtrl.RobotSerialNumber(_safetyConfig.MechUnit.Robot.MechUnitName))
					{
						GTPUMessageBox.Show(null, new MessageBoxEventHandler(MsgBoxClosed_CheckSerialNumber),
							string.Format(GRM.GetString("TXT_SAFECTRL_SERIALNO_NOT_EQUAL"),
							_safetyConfig.MechUnit.Robot.MechUnitName, 
							_safetyConfig.MechUnit.Robot.SerialNumber),
							GRM.GetString("TXT_SAFECTRL_CONFIG_CHECK"),
							MessageBoxIcon.Exclamation,
							MessageBoxButtons.OK, true, "Deactivate serial number verification", null);
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(this, "CheckSerialNumber", e);
			}
		}

		/// <summary>
		/// When the check mark is set, the flag is cleared and written into the SETTINGS element of
		/// the zone file through SaveToolZoneDescription, so the next construction reads it back
		/// and skips the check.
		/// </summary>
		private void MsgBoxClosed_CheckSerialNumber(object sender, MessageBoxEventArgs e)
		{
			try
			{
				if (e.CheckMark)
				{
					_bCheckSerialNumber = false;
					SaveToolZoneDescription();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this, "MsgBoxClosed_CheckSerialNumber", ex);
			}
		}

		/// <summary>
		/// Reads the name of the unit the robot's base frame is coordinated with, then each
		/// single's logical axis number and motion task from MOC.
		/// </summary>
		private void GetExternalAxisData()
		{
			try
			{
				// read name of connected track motion
				_strConnectedTrack = _dravevioCtrl.ReadParameter(
					new string[4] { "MOC", "ROBOT", _safetyConfig.MechUnit.Robot.MechUnitName, "base_frame_coordinated" });
				if (_safetyConfig.MechUnit != null)
				{
					// A track is resolved only when a coordinated unit is named; an empty name
					// leaves _trackMotion null and BaseFrameMoveable false.
					_trackMotion = _safetyConfig.MechUnit == null || string.IsNullOrEmpty(_strConnectedTrack) ?
						null : _safetyConfig.MechUnit.TrackMotion(_strConnectedTrack);

					if (_safetyConfig.MechUnit.Singles != null && _safetyConfig.MechUnit.Singles.Count > 0)
					{
						// read logical axis numbers for all external logical axes from controller
						foreach (Single s in _safetyConfig.MechUnit.Singles)
						{
							if (s != null)
							{
								try
								{
									// Two lookups: SINGLE.use_joint names a JOINT entry whose
									// logical_axis is stored on the single's joint, so a
									// logical_axis of '8' gives LogicalAxis 8.
									string jointName = _dravevioCtrl.ReadParameter(new string[4] { "MOC", "SINGLE", s.SingleName, "use_joint" });
									if (!string.IsNullOrEmpty(jointName))
									{
										string logicalAxis = _dravevioCtrl.ReadParameter(new string[4] { "MOC", "JOINT", jointName, "logical_axis" });
										if (!string.IsNullOrEmpty(logicalAxis))
										{
											s.Joint.LogicalAxis = int.Parse(logicalAxis);
										}
									}

									string strTsk = _dravevioCtrl.GetMotionTaskName(s.SingleName);
									// Only singles driven by a task other than the robot's get
									// their own task object; singles in the robot task keep their
									// default.
									if (!string.IsNullOrEmpty(strTsk) && strTsk != _robotTask.Name)
									{
										s.MotionTask = _dravevioCtrl.GetRobotTask(strTsk);
									}
								}
								catch (Exception ex)
								{
									// A failure for one single is handled here so the remaining
									// singles are still read.
									ExceptionHandler.HandleException(this, "SafetyCtrl", ex);
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "GetExternalAxisData", e);
			}
		}
		
		/// <summary>
		/// Basic units get only CSPREWARN and MAR1 to MAR5. Premium units get the software signals,
		/// the eight DI and DO channels and, when configured, the two tool-change inputs. Every
		/// name is prefixed by SignalPrefix, and a signal the controller does not know is stored as
		/// null, which each reader checks.
		/// </summary>
		private void SetupSignals()
		{
			try
			{
				// retieve connected signals, all remaining signals should be disconnected
				if (_safetyConfig.PSC_Type == SafetyCtrlType.Basic)
				{
					_dictSafetySignals = new Dictionary<string, DigitalSignal>(1);

					// output signals
					AddSafetySignal("CSPREWARN");
					AddSafetySignal("MAR1");
					AddSafetySignal("MAR2");
					AddSafetySignal("MAR3");
					AddSafetySignal("MAR4");
					AddSafetySignal("MAR5");
				}
				else
				{
					_dictSafetySignals = new Dictionary<string, DigitalSignal>(22);

					// software signals
					AddSafetySignal("DIOVR");
					AddSafetySignal("OVERRIDE");
					AddSafetySignal("CBCWAR");
					AddSafetySignal("CBCPREWARN");
					AddSafetySignal("CSPREWARN");
					AddSafetySignal("SST");
					AddSafetySignal("SAS");
					AddSafetySignal("SAR");
					AddSafetySignal("STS");
					AddSafetySignal("STZ");
					AddSafetySignal("STZ1");
					AddSafetySignal("STZ2");
					AddSafetySignal("STZ3");
					AddSafetySignal("STZ4");
					AddSafetySignal("STZ5");
					AddSafetySignal("STZ6");
					AddSafetySignal("STZ7");
					AddSafetySignal("STZ8");
					AddSafetySignal("CSS");
					AddSafetySignal("CBCOK");
					AddSafetySignal("CBCERR");
					AddSafetySignal("CALIBRATED");

					// active input and output signals
					for (int i = 1; i <= 8; i++)
					{
						// Inputs used for tool selection are left null: with ToolChangeInputId 3,
						// DI3 and DI4 are skipped here and fetched below as _sigActiveTool1 and
						// _sigActiveTool2; with 0, all eight inputs are fetched.
						if (_safetyConfig == null || _safetyConfig.ToolChangeInputId == 0 ||
							(_safetyConfig.ToolChangeInputId != i && _safetyConfig.ToolChangeInputId + 1 != i))
						{
							_sigSafetyInputs[(i - 1)] = GetSafetySignal(string.Format("DI{0}", i));
						}
					}
					for (int i = 1; i <= 8; i++)
					{
						if (_safetyConfig != null)
						{
							_sigSafetyOutputs[(i - 1)] = GetSafetySignal(string.Format("DO{0}", i));
						}
					}

					// connect signals for active tool's
					if (_safetyConfig != null && _safetyConfig.ToolChangeInputId > 0)
					{
						// The two adjacent inputs form the two-bit tool code that ActiveToolCode
						// reads.
						_sigActiveTool1 = (DigitalSignal)_dravevioCtrl.GetSignal(
							string.Format("{0}DI{1}", SignalPrefix, _safetyConfig.ToolChangeInputId));
						_sigActiveTool2 = (DigitalSignal)_dravevioCtrl.GetSignal(
							string.Format("{0}DI{1}", SignalPrefix, _safetyConfig.ToolChangeInputId + 1));
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "SetupSignals", e);
			}
		}
		
		/// <summary>
		/// Names each configured flange super pose after a global, non-array tooldata variable of
		/// the robot task whose frame equals the pose's tool frame. If several variables match, the
		/// last one read wins. Only Premium units with a robot task are handled.
		/// </summary>
		private void GetToolDataNames()
		{
			try
			{
				if (RobotTask == null || _safetyConfig.PSC_Type != SafetyCtrlType.Premium)
				{
					// disbaled
					return;
				}

				Collection<RapidVariablePath> coll = _dravevioCtrl.GetAllRapidData(RapidDataFilter.GlobalInTask, TaskName, "tooldata");
				for (int i = 0; i < coll.Count; i++)
				{
					try
					{
						// Task-global data has an empty routine name, so data declared inside
						// routines is skipped.
						if (coll[i].RoutineName == string.Empty)
						{
							using (RapidData d = _dravevioCtrl.GetRapidData(coll[i]))
							{
								if (d != null && !d.IsArray)
								{
									Frame toolFrame = new Frame((ToolData)d.Value);
									if (_safetyConfig.FlangeSuperPoses != null)
									{
										foreach (FlangeSuperPose sp in _safetyConfig.FlangeSuperPoses)
										{
											if (sp != null)
											{
												if (sp.ToolFrame == toolFrame)
												{
													sp.ToolName = coll[i].VariableName;
												}
											}
										}
									}
								}
							}
						}
					}
					catch (Exception e)
					{
						// A variable that cannot be read is handled here so the scan continues
						// with the next one.
						ExceptionHandler.HandleException(this, "GetToolDataNames", e);
					}
				}

				coll.Clear();
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(this, "GetToolDataNames", e);
			}
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so each name may be added only once per
		/// SetupSignals call.
		/// </summary>
		private void AddSafetySignal(string signalName)
		{
			_dictSafetySignals.Add(signalName, GetSafetySignal(signalName));
		}

		/// <summary>
		/// Prefixes the name, e.g. 'SST' becomes 'PSC2SST' for unit 2. The cast throws
		/// InvalidCastException if the controller returns a signal that is not digital.
		/// </summary>
		public DigitalSignal GetSafetySignal(string signalName)
		{
			return (DigitalSignal)_dravevioCtrl.GetSignal(string.Format("{0}{1}", SignalPrefix, signalName));
		}
		
		/// <summary>
		/// Sets the Activated flag of every SAR joint-range set and STZ zone from the DI inputs. An
		/// InputId of 99 means always active; otherwise the set is active while its input reads 0,
		/// so a zone with InputId 3 is active when DI3 is 0. A set whose input is null, such as a
		/// tool-change input, keeps its previous flag.
		/// </summary>
		private void UpdateSafetyActivation()
		{
			try
			{
				if (_safetyConfig == null || _safetyConfig.PSC_Type != SafetyCtrlType.Premium)
				{
					return;
				}
				// The outer loop runs once per input, so each set is tested against all eight
				// inputs and the 99 case is simply set again on every pass.
				for (int i = 0; i < 8; i++)
				{
					if (_safetyConfig.SuperVision != null && _safetyConfig.SuperVision.SAR != null &&
						 _safetyConfig.SuperVision.SAR.JointRangeValueSets != null)
					{
						foreach (DRAVEVIO.Robotics.SafeMove.JointRangeSupervision.JointRangeValueSet vset in _safetyConfig.SuperVision.SAR.JointRangeValueSets)
						{
							if (vset.InputId == 99)
							{
								vset.Activated = true;
							}
							else
							{
								if (vset.InputId == (i + 1) && _sigSafetyInputs[i] != null)
								{
									vset.Activated = (_sigSafetyInputs[i].Value < 1);
								}
							}
						}
					}

					if (_safetyConfig.SuperVision != null && _safetyConfig.SuperVision.STZ != null &&
						 _safetyConfig.SuperVision.STZ.Zones != null)
					{
						foreach (DRAVEVIO.Robotics.SafeMove.ToolZoneSupervision.ZoneParameter zone in _safetyConfig.SuperVision.STZ.Zones)
						{
							if (zone.InputId == 99)
							{
								zone.Activated = true;
							}
							else
							{
								if (zone.InputId == (i + 1) && _sigSafetyInputs[i] != null)
								{
									zone.Activated = (_sigSafetyInputs[i].Value < 1);
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(this, "UpdateSafetyActivation", e);
			}
		}

		/// <summary>
		/// Maps joint IDs above 6 to the logical axis stored on the matching single, so ID 7 on a
		/// single whose logical_axis was read as 8 returns 8. Robot joints 1 to 6 and IDs no single
		/// owns return the ID itself.
		/// </summary>
		public int GetLogicicalAxisNo(int jointID)
		{
			try
			{
				if (jointID > 6 && _safetyConfig != null && _safetyConfig.MechUnit != null &&
					_safetyConfig.MechUnit.Singles != null && _safetyConfig.MechUnit.Singles.Count > 0)
				{
					foreach (Single s in _safetyConfig.MechUnit.Singles)
					{
						if (s != null && s.Joint != null && s.Joint.JointID == jointID)
						{
							return s.Joint.LogicalAxis;
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "GetLogicicalAxisNo", e);
			}

			// use joint ID as default value
			return jointID;
		}
		
		/// <summary>
		/// Reads each Motor_Calib element after the first Motor element of the calibration file and
		/// keeps only those values for which GetMotorCalibData found a matching controller joint.
		/// An empty file name leaves the list empty rather than null.
		/// </summary>
		private void LoadMotorCalibOffsets()
		{
			try
			{
				// create calibration offset item list
				this.MotorCalibValues = new List<MotorCalibValue>(12);

				// load data for robot, motor calibration offset is not in use
				if (string.IsNullOrEmpty(PscMotCalFileName))
				{
					// empty file name, not in use
					return;
				}

				using (FileStream fs = new FileStream(PscMotCalFileName, FileMode.Open, FileAccess.Read))
				{
					using (XmlTextReader xmlReader = new XmlTextReader(fs))
					{
						// No external entities are resolved, and whitespace nodes are dropped so
						// Read stops only on content.
						xmlReader.XmlResolver = null;
						xmlReader.WhitespaceHandling = WhitespaceHandling.None;
						xmlReader.ReadToFollowing("Motor");

						while (xmlReader.Read())
						{
							if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Motor_Calib")
							{
								MotorCalibValue mcValue = new MotorCalibValue(xmlReader);
								if (GetMotorCalibData(mcValue))
								{
									this.MotorCalibValues.Add(mcValue);
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "LoadAxisRangeData", e);
			}
		}

		/// <summary>
		/// Fills RobotCalibOffs from MOTOR_CALIB.cal_offset and returns true once the joint is
		/// found, even if the offset is empty; false means no joint matched. Robot joints use
		/// ROBOT.use_joint_N with N one less than the joint ID, so joint 1 reads use_joint_0.
		/// External joints follow the chain SINGLE, JOINT, DRIVE_SYSTEM, MOTOR, MOTOR_CALIB, and
		/// any empty link ends the search.
		/// </summary>
		private bool GetMotorCalibData(MotorCalibValue calib)
		{
			try
			{
				if (calib.JointID <= 6)
				{
					string jointName = this._dravevioCtrl.ReadParameter(new string[4] { "MOC", "ROBOT", this._safetyConfig.MechUnit.Robot.MechUnitName, string.Format("use_joint_{0}", calib.JointID - 1) });
					if (!string.IsNullOrEmpty(jointName))
					{
						string calOffset = this._dravevioCtrl.ReadParameter(new string[4] { "MOC", "MOTOR_CALIB", jointName, "cal_offset" });
						if (!string.IsNullOrEmpty(calOffset))
						{
							// Parsed with the invariant culture because the parameter text uses a
							// decimal point whatever the UI culture.
							calib.RobotCalibOffs = Convert.ToDouble(calOffset, CultureInfo.InvariantCulture);
						}
						return true;
					}
				}
				else
				{
					if (this._safetyConfig.MechUnit.Singles.Count > 0)
					{
						foreach (Single s in this._safetyConfig.MechUnit.Singles)
						{
							if (s.Joint.JointID == calib.JointID)
							{
								string jointName = this._dravevioCtrl.ReadParameter(new string[4] { "MOC", "SINGLE", s.SingleName, "use_joint" });
								if (string.IsNullOrEmpty(jointName))
								{
									// break leaves the loop, and control falls through to return
									// false.
									break;
								}
								string driveSystemName = this._dravevioCtrl.ReadParameter(new string[4] { "MOC", "JOINT", jointName, "use_drive_system" });
								if (string.IsNullOrEmpty(driveSystemName))
								{
									break;
								}
								string motorName = this._dravevioCtrl.ReadParameter(new string[4] { "MOC", "DRIVE_SYSTEM", driveSystemName, "use_motor" });
								if (string.IsNullOrEmpty(motorName))
								{
									break;
								}
								string motorCalibName = this._dravevioCtrl.ReadParameter(new string[4] { "MOC", "MOTOR", motorName, "use_motor_calib" });
								if (string.IsNullOrEmpty(motorCalibName))
								{
									break;
								}
								string calOffset = this._dravevioCtrl.ReadParameter(new string[4] { "MOC", "MOTOR_CALIB", motorCalibName, "cal_offset" });
								if (!string.IsNullOrEmpty(calOffset))
								{
									calib.RobotCalibOffs = Convert.ToDouble(calOffset, CultureInfo.InvariantCulture);
								}
								return true;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "GetMotorCalibData", e);
			}

			return false;
		}
		
		/// <summary>
		/// Writes the tracked minimum and maximum of each joint in MAR and SAR ranges 1 to 8 to a
		/// local temp file, copies it to remoteFile on the controller, and deletes the temp file
		/// whether or not the copy succeeds. LoadAxisRangeData reads the same element and attribute
		/// names back, so the two must stay in step.
		/// </summary>
		public void SaveAxisRangeData(string remoteFile)
		{
			// remoteFile is only the controller target; the local temp name is fixed.
			string localFile = Path.Combine(_dravevioCtrl.LocalFilePath, "AXISRANGE.TMP");

			try
			{
				if (_safetyConfig == null)
				{
					return;
				}

				// A temp file left from an earlier call is removed first.
				if (File.Exists(localFile))
				{
					File.Delete(localFile);
				}

				using (XmlTextWriter xmlWriter = new XmlTextWriter(localFile, Encoding.Unicode))
				{
					xmlWriter.Formatting = Formatting.Indented;

					xmlWriter.WriteStartDocument();
					xmlWriter.WriteComment("SafeMove visualizer V1.0");
					xmlWriter.WriteComment("Tracking value for axis range supervision");
					xmlWriter.WriteComment("");

					xmlWriter.WriteStartElement("JointRangeTracking");
					// The date is only informational; LoadAxisRangeData does not read it.
					xmlWriter.WriteAttributeString("Date", DateTime.Now.ToLongDateString());

					if (_safetyConfig.Monitoring != null && _safetyConfig.Monitoring.MAR != null)
					{
						xmlWriter.WriteStartElement("MARS");

						for (int i = 1; i <= 8; i++)
						{
							// The indexer takes range IDs 1 to 8; a null entry means the range is
							// not configured and produces no element.
							JointRangeMonitoring.JointRangeValueSet vset = _safetyConfig.Monitoring.MAR[i];
							if (vset != null)
							{
								xmlWriter.WriteStartElement("MAR");
								xmlWriter.WriteAttributeString("RangeID", vset.RangeId.ToString("G"));

								foreach (AdvJointRange range in vset.JointRanges)
								{
									if (range != null)
									{
										xmlWriter.WriteStartElement("Joint");
										xmlWriter.WriteAttributeString("JointID", range.JointID.ToString("G"));
										xmlWriter.WriteAttributeString("JMin", FormatAxisValue(range.TrackingMin));
										xmlWriter.WriteAttributeString("JMax", FormatAxisValue(range.TrackingMax));
										xmlWriter.WriteEndElement();
									}
								}

								xmlWriter.WriteEndElement();
							}
						}

						xmlWriter.WriteEndElement();
					}

					if (_safetyConfig.SuperVision != null && _safetyConfig.SuperVision.SAR != null)
					{
						xmlWriter.WriteStartElement("SARS");

						for (int i = 1; i <= 8; i++)
						{
							JointRangeSupervision.JointRangeValueSet vset = _safetyConfig.SuperVision.SAR[i];
							if (vset != null)
							{
								xmlWriter.WriteStartElement("SAR");
								xmlWriter.WriteAttributeString("RangeID", vset.RangeId.ToString("G"));

								foreach (AdvJointRange range in vset.JointRanges)
								{
									if (range != null)
									{
										xmlWriter.WriteStartElement("Joint");
										xmlWriter.WriteAttributeString("JointID", range.JointID.ToString("G"));
										xmlWriter.WriteAttributeString("JMin", FormatAxisValue(range.TrackingMin));
										xmlWriter.WriteAttributeString("JMax", FormatAxisValue(range.TrackingMax));
										xmlWriter.WriteEndElement();
									}
								}

								xmlWriter.WriteEndElement();
							}
						}

						xmlWriter.WriteEndElement();
					}

					xmlWriter.WriteEndElement();
					xmlWriter.Flush();
					xmlWriter.Close();
				}

				_dravevioCtrl.CopyFileToController(localFile, remoteFile);
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "SaveAxisRangeData", e);
			}
			finally
			{
				if (File.Exists(localFile))
				{
					File.Delete(localFile);
				}
			}
		}

		/// <summary>
		/// Values above 8.9E+9 are written as '9E+09' and values below -8.9E+9 as '-9E+09'; all
		/// others get three decimals with a point, e.g. 12.34567 becomes '12.346'.
		/// </summary>
		private string FormatAxisValue(double value)
		{
			if (value > 8.9E+9)
			{
				// max value
				return "9E+09";
			}
			if (value < -8.9E+9)
			{
				// min value
				return "-9E+09";
			}
			else
			{
				return value.ToString("F3", CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Copies psc_axisranges_&lt;id&gt;.xml from the SafetyVisu directory and restores the
		/// tracking values into the matching MAR or SAR set. Without a remote file nothing changes.
		/// Elements whose RangeID is missing or 0 are skipped.
		/// </summary>
		private void LoadAxisRangeData()
		{
			try
			{
				string localFile = Path.Combine(_dravevioCtrl.LocalFilePath, FileNameAxisRange);
				string remoteFile = Path.Combine(SafetyDirectory, FileNameAxisRange);
				if (!_dravevioCtrl.RemoteFileExists(remoteFile))
				{
					return;
				}
				_dravevioCtrl.CopyFileFromController(remoteFile, localFile);

				if (!File.Exists(localFile))
				{
					return;
				}
				// read file
				using (FileStream fs = new FileStream(localFile, FileMode.Open, FileAccess.Read))
				{
					using (XmlTextReader xmlReader = new XmlTextReader(fs))
					{
						xmlReader.XmlResolver = null;
						xmlReader.WhitespaceHandling = WhitespaceHandling.None;
						xmlReader.ReadToFollowing("JointRangeTracking");

						while (xmlReader.Read())
						{
							if (xmlReader.NodeType == XmlNodeType.Element)
							{
								switch (xmlReader.Name)
								{
									case "MAR":
										int iRangeID = ReadAttributeValue(xmlReader, "RangeID", 0);
										if (iRangeID > 0)
										{
											// ReadSubtree hands the helper a reader bounded to
											// this MAR element, so its loop ends at that element's
											// end.
											Read_MAR_TrackingValues(iRangeID, xmlReader.ReadSubtree());
										}
										break;

									case "SAR":
										iRangeID = ReadAttributeValue(xmlReader, "RangeID", 0);
										if (iRangeID > 0)
										{
											Read_SAR_TrackingValues(iRangeID, xmlReader.ReadSubtree());
										}
										break;
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "LoadAxisRangeData", e);
			}
		}
		
		/// <summary>
		/// Copies JMin and JMax of each Joint element into the joint of the MAR set with that ID.
		/// Missing attributes read as 0, and joints not present in the set are ignored.
		/// </summary>
		private void Read_MAR_TrackingValues(int iRangeID, XmlReader xmlReader)
		{
			try
			{
				if (_safetyConfig == null || _safetyConfig.Monitoring == null || 
					_safetyConfig.Monitoring.MAR == null)
				{
					return;
				}
				JointRangeMonitoring.JointRangeValueSet set = _safetyConfig.Monitoring.MAR[iRangeID];
				if (set == null)
				{
					return;
				}

				while (xmlReader.Read())
				{
					if (xmlReader.NodeType == XmlNodeType.Element)
					{
						switch (xmlReader.Name)
						{
							case "Joint":
								int iJointId = ReadAttributeValue(xmlReader, "JointID", 0);
								double dMin = ReadAttributeValue(xmlReader, "JMin", 0.0);
								double dMax = ReadAttributeValue(xmlReader, "JMax", 0.0);

								if (iJointId > 0 && set[iJointId] != null)
								{
									set[iJointId].TrackingMin = dMin;
									set[iJointId].TrackingMax = dMax;
								}
								break;
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "Read_MAR_TrackingValues", e);
			}
		}

		/// <summary>
		/// Same as Read_MAR_TrackingValues, but fills the supervision SAR set.
		/// </summary>
		private void Read_SAR_TrackingValues(int iRangeID, XmlReader xmlReader)
		{
			try
			{
				if (_safetyConfig == null || _safetyConfig.SuperVision == null || 
					_safetyConfig.SuperVision.SAR == null)
				{
					return;
				}
				JointRangeSupervision.JointRangeValueSet set = _safetyConfig.SuperVision.SAR[iRangeID];
				if (set == null)
				{
					return;
				}

				while (xmlReader.Read())
				{
					if (xmlReader.NodeType == XmlNodeType.Element)
					{
						switch (xmlReader.Name)
						{
							case "Joint":
								int iJointId = ReadAttributeValue(xmlReader, "JointID", 0);
								double dMin = ReadAttributeValue(xmlReader, "JMin", 0.0);
								double dMax = ReadAttributeValue(xmlReader, "JMax", 0.0);

								if (iJointId > 0 && set[iJointId] != null)
								{
									set[iJointId].TrackingMin = dMin;
									set[iJointId].TrackingMax = dMax;
								}
								break;
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "Read_SAR_TrackingValues", e);
			}
		}

		/// <summary>
		/// Writes the serial-check flag, the view rotation and the descriptions of all MTZ and STZ
		/// zones to psc_zones_&lt;id&gt;.xml on the controller. It is called when the rotation or
		/// the serial-check flag changes, and LoadToolZoneDescription reads the same names back.
		/// </summary>
		public void SaveToolZoneDescription()
		{
			string remoteFile = string.Format("{0}/psc_zones_{1}.xml", this.SafetyDirectory, _pscUnit.Id);
			string localFile = Path.Combine(_dravevioCtrl.LocalFilePath, "TOOLZONES.TMP");

			try
			{
				if (File.Exists(localFile))
				{
					File.Delete(localFile);
				}

				using (XmlTextWriter xmlWriter = new XmlTextWriter(localFile, Encoding.Unicode))
				{
					xmlWriter.Formatting = Formatting.Indented;

					xmlWriter.WriteStartDocument();
					xmlWriter.WriteComment("SafeMove visualizer V1.0");
					xmlWriter.WriteComment("Tool zone descriptions");
					xmlWriter.WriteComment("");

					xmlWriter.WriteStartElement("ToolZones");
					xmlWriter.WriteAttributeString("Date", DateTime.Now.ToLongDateString());

					xmlWriter.WriteStartElement("SETTINGS");
					// The flag is written as 'true' or 'false' and the rotation in the invariant
					// culture, so ReadAttributeValue can parse both back.
					xmlWriter.WriteAttributeString("CheckSerialNo", _bCheckSerialNumber ? "true" : "false");
					xmlWriter.WriteAttributeString("ViewXYrot", this._iView_XY_Rotation.ToString(CultureInfo.InvariantCulture));
					xmlWriter.WriteEndElement();

					if (_safetyConfig.Monitoring != null && _safetyConfig.Monitoring.MTZ != null)
					{
						xmlWriter.WriteStartElement("Monitoring");

						foreach (DRAVEVIO.Robotics.SafeMove.ToolZoneMonitor.ZoneParameter zone in _safetyConfig.Monitoring.MTZ.Zones)
						{
							xmlWriter.WriteStartElement("MTZ");
							xmlWriter.WriteAttributeString("ZoneID", zone.ZoneID);
							xmlWriter.WriteAttributeString("Description", zone.Description);
							xmlWriter.WriteEndElement();
						}

						xmlWriter.WriteEndElement();
					}

					if (_safetyConfig.SuperVision != null && _safetyConfig.SuperVision.STZ != null)
					{
						xmlWriter.WriteStartElement("Supervision");

						foreach (DRAVEVIO.Robotics.SafeMove.ToolZoneSupervision.ZoneParameter zone in _safetyConfig.SuperVision.STZ.Zones)
						{
							xmlWriter.WriteStartElement("STZ");
							xmlWriter.WriteAttributeString("ZoneID", zone.ZoneID);
							xmlWriter.WriteAttributeString("Description", zone.Description);
							xmlWriter.WriteEndElement();
						}

						xmlWriter.WriteEndElement();
					}

					xmlWriter.WriteEndElement();
					xmlWriter.Flush();
					xmlWriter.Close();
				}

				_dravevioCtrl.CopyFileToController(localFile, remoteFile);
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "SaveToolZoneDescription", e);
			}
			finally
			{
				if (File.Exists(localFile))
				{
					File.Delete(localFile);
				}
			}
		}

		/// <summary>
		/// Premium only. Restores both settings and the zone descriptions, then gives every
		/// configured zone the description stored for its ID. Zones missing from the file therefore
		/// get an empty description. The local temp copy is always deleted.
		/// </summary>
		private void LoadToolZoneDescription()
		{
			if (_safetyConfig.PSC_Type != SafetyCtrlType.Premium)
			{
				return;
			}

			// Nine slots so the zone ID 1 to 8 can be used directly as the index; slot 0 is never
			// used, and IDs outside 1 to 8 are ignored.
			string[] descsSTZ = new string[9] { "", "", "", "", "", "", "", "", "" };
			string[] descsMTZ = new string[9] { "", "", "", "", "", "", "", "", "" };

			string remoteFile = string.Format("{0}/psc_zones_{1}.xml", this.SafetyDirectory, _pscUnit.Id);
			string localFile = Path.Combine(_dravevioCtrl.LocalFilePath, "TOOLZONES.TMP");
			
			try
			{
				if (_dravevioCtrl.RemoteFileExists(remoteFile))
				{
					_dravevioCtrl.CopyFileFromController(remoteFile, localFile);

					if (File.Exists(localFile))
					{
						// read descriptions
						using (FileStream fs = new FileStream(localFile, FileMode.Open, FileAccess.Read))
						{
							using (XmlTextReader xmlReader = new XmlTextReader(fs))
							{
								xmlReader.XmlResolver = null;
								xmlReader.WhitespaceHandling = WhitespaceHandling.None;
								xmlReader.ReadToFollowing("ToolZones");

								while (xmlReader.Read())
								{
									if (xmlReader.NodeType == XmlNodeType.Element)
									{
										switch (xmlReader.Name)
										{
											case "SETTINGS":
												_bCheckSerialNumber = ReadAttributeValue(xmlReader, "CheckSerialNo", true);
												_iView_XY_Rotation = ReadAttributeValue(xmlReader, "ViewXYrot", 0);
												break;

											case "MTZ":
												int iZoneID = ReadAttributeValue(xmlReader, "ZoneID", 0);
												if (iZoneID > 0 && iZoneID <= 8)
												{
													descsMTZ[iZoneID] = ReadAttributeValue(xmlReader, "Description", "");
												}
												break;

											case "STZ":
												iZoneID = ReadAttributeValue(xmlReader, "ZoneID", 0);
												if (iZoneID > 0 && iZoneID <= 8)
												{
													descsSTZ[iZoneID] = ReadAttributeValue(xmlReader, "Description", "");
												}
												break;
										}
									}
								}
							}
						}

						// assign descriptions
						if (_safetyConfig != null && _safetyConfig.Monitoring != null && _safetyConfig.Monitoring.MTZ != null)
						{
							foreach (DRAVEVIO.Robotics.SafeMove.ToolZoneMonitor.ZoneParameter zone in _safetyConfig.Monitoring.MTZ.Zones)
							{
								// ZoneID is a string on the zone and is parsed to an index, e.g.
								// '5' selects descsMTZ[5].
								zone.Description = descsMTZ[int.Parse(zone.ZoneID)];
							}
						}

						if (_safetyConfig != null && _safetyConfig.SuperVision != null && _safetyConfig.SuperVision.STZ != null)
						{
							foreach (DRAVEVIO.Robotics.SafeMove.ToolZoneSupervision.ZoneParameter zone in _safetyConfig.SuperVision.STZ.Zones)
							{
								zone.Description = descsSTZ[int.Parse(zone.ZoneID)];
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "LoadToolZoneDescription", e);
			}
			finally
			{
				if (File.Exists(localFile))
				{
					File.Delete(localFile);
				}
			}
		}
		
		/// <summary>
		/// For Basic units, fills in joint limits the configuration leaves empty from the
		/// controller's ARM upper and lower joint bounds. Robot bounds and rotating singles are
		/// converted from radians to degrees, e.g. 3.1416 gives about 180.0. Linear singles are
		/// scaled by 1000, e.g. 2.5 gives 2500.
		/// </summary>
		private void SetJointBoundary()
		{
			try
			{
				// update missing joint bounds!
				for (int i = 1; i <= 6; i++)
				{
					// get axis boundary from config for this axis
					if (_safetyConfig.MechUnit.JointBoundary(i) == JointLimit.Empty)
					{
						// no values set, read controller limits
						string jointName = this._dravevioCtrl.ReadParameter(new string[4] { "MOC", "ROBOT", this._safetyConfig.MechUnit.Robot.MechUnitName, string.Format("use_joint_{0}", i - 1) });
						if (!string.IsNullOrEmpty(jointName))
						{
							string upper = this._dravevioCtrl.ReadParameter(new string[4] { "MOC", "ARM", jointName, "upper_joint_bound" });
							string lower = this._dravevioCtrl.ReadParameter(new string[4] { "MOC", "ARM", jointName, "lower_joint_bound" });
							if (!string.IsNullOrEmpty(upper) && !string.IsNullOrEmpty(lower))
							{
								double u = Convert.ToDouble(upper, CultureInfo.InvariantCulture);
								double l = Convert.ToDouble(lower, CultureInfo.InvariantCulture);
								_safetyConfig.MechUnit.Robot.JointLimits.Add(
									new JointLimit(i, l * 180.0 / System.Math.PI, u * 180.0 / System.Math.PI));
							}
						}
					}
				}
				// get boundaries from external joints
				if (this._safetyConfig.MechUnit.Singles.Count > 0)
				{
					foreach (Single s in this._safetyConfig.MechUnit.Singles)
					{
						if (this._safetyConfig.MechUnit.JointBoundary(s.Joint.JointID) == JointLimit.Empty)
						{
							// no values set, read controller limits
							string jointName = this._dravevioCtrl.ReadParameter(new string[4] { "MOC", "SINGLE", s.SingleName, "use_joint" });
							if (!string.IsNullOrEmpty(jointName))
							{
								string armName = this._dravevioCtrl.ReadParameter(new string[4] { "MOC", "JOINT", jointName, "use_arm" });
								if (!string.IsNullOrEmpty(armName))
								{
									string upper = this._dravevioCtrl.ReadParameter(new string[4] { "MOC", "ARM", armName, "upper_joint_bound" });
									string lower = this._dravevioCtrl.ReadParameter(new string[4] { "MOC", "ARM", armName, "lower_joint_bound" });
									if (!string.IsNullOrEmpty(upper) && !string.IsNullOrEmpty(lower))
									{
										double u = Convert.ToDouble(upper, CultureInfo.InvariantCulture);
										double l = Convert.ToDouble(lower, CultureInfo.InvariantCulture);
										if (s.Joint.RotatingMove)
										{
											s.JointLimits.Add(new JointLimit(s.Joint.JointID, l * 180.0 / System.Math.PI, u * 180.0 / System.Math.PI));
										}
										else
										{
											s.JointLimits.Add(new JointLimit(s.Joint.JointID, l * 1000, u * 1000));
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "SetJointBoundary", e);
			}
		}

		/// <summary>
		/// Compares the configuration with the live controller and shows a warning for each
		/// difference found: motor calibration values that are not equal, a robot base frame that
		/// differs from MOC, and each single whose non-empty base frame differs. Every differing
		/// single gets its own message box.
		/// </summary>
		public void CheckSafetyConfig(Control owner)
		{
			try
			{
				// any equal motor calibration values
				bool bEqual = true;

				// A null list counts as empty, so no calibration warning appears.
				foreach (MotorCalibValue calib in MotorCalibValues ?? new List<MotorCalibValue>())
				{
					if (!calib.ValuesEqual)
					{
						bEqual = false;
						break;
					}
				}

				if (!bEqual)
				{
					GTPUMessageBox.Show(
						owner, null,
						string.Format(GRM.GetString("TXT_SAFECTRL_MOTCAL_NOT_EQUAL"), _safetyConfig.MechUnit.Robot.MechUnitName),
						GRM.GetString("TXT_SAFECTRL_CONFIG_CHECK"), 
						MessageBoxIcon.Warning, MessageBoxButtons.OK, null);
				}

				if (_safetyConfig != null && _safetyConfig.MechUnit != null)
				{
					if (_safetyConfig.MechUnit.Robot != null &&
						_safetyConfig.MechUnit.Robot.RobotBaseFrame != null)
					{
						// any changes to robot base frame
						if (!CompareToMocBaseFrame(_safetyConfig.MechUnit.Robot.RobotBaseFrame.BaseFrame,
							"ROBOT", _safetyConfig.MechUnit.Robot.MechUnitName))
						{
							GTPUMessageBox.Show(
								owner, null,
								string.Format(GRM.GetString("TXT_SAFECTRL_ROBOT_BASE_NOT_EQUAL"),
									_safetyConfig.MechUnit.Robot.MechUnitName),
								GRM.GetString("TXT_SAFECTRL_CONFIG_CHECK"),
								MessageBoxIcon.Warning, MessageBoxButtons.OK, null);
						}
					}

					if (_safetyConfig.MechUnit.Singles != null)
					{
						foreach (Single s in _safetyConfig.MechUnit.Singles)
						{
							if (s != null)
							{
								// any changes to single point to point base frame
								if (!s.BaseFrame.Equals(Frame.Empty) &&
									!CompareToMocBaseFrame(s.BaseFrame, "SINGLE", s.SingleName))
								{
									GTPUMessageBox.Show(
										owner, null,
										string.Format(GRM.GetString("TXT_SAFECTRL_SINGLE_BASE_NOT_EQUAL"),
											s.SingleName),
										GRM.GetString("TXT_SAFECTRL_CONFIG_CHECK"),
										MessageBoxIcon.Warning, MessageBoxButtons.OK, null);
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "CheckSafetyConfig", e);
			}
		}

		/// <summary>
		/// Returns false at the first component out of tolerance. Positions are read from MOC,
		/// scaled by 1000 and must match within 1.0; quaternion parts must match within 0.001. For
		/// example base_frame_pos_x 1.2005 becomes 1200.5, which matches a configured X of 1200.0.
		/// Missing parameters read as 0.
		/// </summary>
		private bool CompareToMocBaseFrame(Frame baseFrame, string mechUnitType, string mechUnitName)
		{
			try
			{
				double mocVal;

				mocVal = _dravevioCtrl.ReadParameter(0.0, new string[4]
					{"MOC", mechUnitType, mechUnitName, "base_frame_pos_x"});
				if (Math.Abs(baseFrame.Trans.X - (mocVal * 1000.0)) > 1.0)
				{
					return false;
				}

				mocVal = _dravevioCtrl.ReadParameter(0.0, new string[4]
					{"MOC", mechUnitType, mechUnitName, "base_frame_pos_y"});
				if (Math.Abs(baseFrame.Trans.Y - (mocVal * 1000.0)) > 1.0)
				{
					return false;
				}

				mocVal = _dravevioCtrl.ReadParameter(0.0, new string[4]
					{"MOC", mechUnitType, mechUnitName, "base_frame_pos_z"});
				if (Math.Abs(baseFrame.Trans.Z - (mocVal * 1000.0)) > 1.0)
				{
					return false;
				}

				mocVal = _dravevioCtrl.ReadParameter(0.0, new string[4]
					{"MOC", mechUnitType, mechUnitName, "base_frame_orient_u0"});
				// Parameters u0 to u3 are compared with Q1 to Q4 in that order.
				if (Math.Abs(baseFrame.Rot.Q1 - mocVal) > 0.001)
				{
					return false;
				}

				mocVal = _dravevioCtrl.ReadParameter(0.0, new string[4]
					{"MOC", mechUnitType, mechUnitName, "base_frame_orient_u1"});
				if (Math.Abs(baseFrame.Rot.Q2 - mocVal) > 0.001)
				{
					return false;
				}

				mocVal = _dravevioCtrl.ReadParameter(0.0, new string[4]
					{"MOC", mechUnitType, mechUnitName, "base_frame_orient_u2"});
				if (Math.Abs(baseFrame.Rot.Q3 - mocVal) > 0.001)
				{
					return false;
				}

				mocVal = _dravevioCtrl.ReadParameter(0.0, new string[4]
					{"MOC", mechUnitType, mechUnitName, "base_frame_orient_u3"});
				if (Math.Abs(baseFrame.Rot.Q4 - mocVal) > 0.001)
				{
					return false;
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "ReadBaseFrame", e);
			}

			return true;
		}
		#endregion public methods

		#region private class variables

		private DRAVEVIOController	_dravevioCtrl;

		/// <summary>
		/// Motion task of the robot unit; null when no robot is configured. Dispose releases it.
		/// </summary>
		private Task			_robotTask;

		private PSCUnit			_pscUnit;
		
		private SafetyControllerUserData _safetyConfig;

		/// <summary>
		/// Readonly, so only the constructor assigns it; it stays null when no robot unit is
		/// configured.
		/// </summary>
		private readonly RobotDimension	_robotDimension;
	
		/// <summary>
		/// The two tool-change inputs; set only when ToolChangeInputId is above 0.
		/// </summary>
		private DigitalSignal		_sigActiveTool1;
		private DigitalSignal		_sigActiveTool2;

		/// <summary>
		/// Activation texts indexed 1 to 8 with slot 0 unused. GetMonitoredStatus searches slot i+1
		/// for output DO(i+1). Both arrays are returned by reference through ActivationInputs and
		/// ActivationOutputs, so writes by callers change this object's state.
		/// </summary>
		private readonly string[]	_safetyInputActivation = new string[9] { "", "", "", "", "", "", "", "", "" };
		private readonly string[]	_safetyOutputActivation = new string[9] { "", "", "", "", "", "", "", "", "" };

		/// <summary>
		/// Single the robot's base frame is coordinated with; null when there is none or it is not
		/// in the configuration.
		/// </summary>
		private Single				_trackMotion;
		private string				_strConnectedTrack = "";

		/// <summary>
		/// Keyed by the unprefixed name, e.g. 'STZ', and values may be null. Readers index it
		/// directly, so a name not added for this PSC type throws KeyNotFoundException, which the
		/// callers' catch blocks absorb.
		/// </summary>
		private Dictionary<string, DigitalSignal> _dictSafetySignals;
		/// <summary>
		/// Index i holds DI(i+1) or DO(i+1).
		/// </summary>
		private DigitalSignal[]		_sigSafetyInputs = new DigitalSignal[8];
		private DigitalSignal[]		_sigSafetyOutputs = new DigitalSignal[8];

		/// <summary>
		/// Returned by ActiveTool when no super pose matches the tool code.
		/// </summary>
		private readonly FlangeSuperPose	_flangeEmptyTool;

		/// <summary>
		/// SetSafetyViolation stores the arguments of the last accepted 468 message here;
		/// ZoneViolationCause reads index 2 as zone number and index 3 as cause.
		/// </summary>
		private object[]			_objZoneViolationArgs = null;	// store last STZ violation message

		private string				_strSafetyViolationReason;

		/// <summary>
		/// Last computed tool code; kept unchanged while STZ is violated and may be set from a 468
		/// message.
		/// </summary>
		private uint				_uiActiveToolCode;
		
		/// <summary>
		/// Readonly, so only the constructor's probe can set it; it decides the prefix in
		/// SignalPrefix.
		/// </summary>
		private readonly bool		_bUseVirtualSignals;

		private int					_iView_XY_Rotation;

		private bool				_bCheckSerialNumber;
		#endregion private class variables

		#region public properties

		#region safety properties

		public DRAVEVIOController			Controller { get { return _dravevioCtrl; } }

		public SafetyControllerUserData Config { get { return _safetyConfig; } }

		/// <summary>
		/// Empty when no robot task was found.
		/// </summary>
		public string				TaskName
		{
			get
			{
				return _robotTask == null ? string.Empty : _robotTask.Name;
			}
		}

		public Task					RobotTask { get { return _robotTask; } }

		public int					SafetyID
		{
			get
			{
				return _pscUnit.Id;
			}
		}

		public SafetyCtrlType		CtrlType
		{
			get
			{
				if(_safetyConfig != null)
				{
					return _safetyConfig.PSC_Type;
				}

				return SafetyCtrlType.None;
			}
		}

		public string				Name
		{
			get
			{
				return string.Format("PSC {0}", _pscUnit.Id);
			}
		}

		/// <summary>
		/// On a virtual controller the remote path is returned and opened directly. On the device
		/// an existing copy under /temp, e.g. '/temp/psc_calib_1.xml', is reused, otherwise the
		/// file is copied there first. Failures give an empty string, which LoadMotorCalibOffsets
		/// treats as not in use.
		/// </summary>
		private string PscMotCalFileName
		{
			get
			{
				try
				{
					string remoteFile = string.Format("{0}/internal/options/psc/psc_calib_{1}.xml",
						_dravevioCtrl.SystemPath, _pscUnit.Id);
					if (this.IsVirtual)
					{
						return remoteFile;
					}
					else
					{
						string localFile = string.Format("/temp/psc_calib_{0}.xml", _pscUnit.Id);
						if (File.Exists(localFile))
						{
							return localFile;
						}

						_dravevioCtrl.CopyFileFromController(remoteFile, localFile);
						if (File.Exists(localFile))
						{
							return localFile;
						}
					}
				}
				catch (Exception e)
				{
					ExceptionHandler.TraceHandledSystemExceptions(this, "PscMotCalFileName", e);
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Unlike the calibration file, any local copy is deleted and fetched again on every read,
		/// so a changed configuration is always loaded. The remote .sxml file is stored locally
		/// under an .xml name. Failures give an empty string.
		/// </summary>
		private string PscConfigFileName
		{
			get
			{
				try
				{
					string remoteFile = string.Format("{0}/internal/options/psc/psc_user_{1}.sxml", 
						_dravevioCtrl.SystemPath, _pscUnit.Id);
					if (IsVirtual)
					{
						return remoteFile;
					}
					else
					{
						string localFile = string.Format("/temp/psc_user_{0}.xml", _pscUnit.Id);
						if (File.Exists(localFile))
						{
							File.Delete(localFile);
						}

						_dravevioCtrl.CopyFileFromController(remoteFile, localFile);
						if (File.Exists(localFile))
						{
							return localFile;
						}
					}
				}
				catch (Exception e)
				{
					ExceptionHandler.TraceHandledSystemExceptions(this, "PscConfigFileName", e);
				}

				return string.Empty;
			}
		}
		/// <summary>
		/// e.g. 'psc_axisranges_1.xml' for unit 1; used for both the local and the remote copy.
		/// </summary>
		public string			FileNameAxisRange
		{
			get
			{
				return string.Format("psc_axisranges_{0}.xml", _pscUnit.Id);
			}
		}

		/// <summary>
		/// Only settable from outside; once set to true, Status reports Error whatever the signals
		/// show.
		/// </summary>
		public bool	PscDeactivated
		{
			private get;
			set;
		}

		#endregion safety properties
		
		#region view properties
		
		/// <summary>
		/// The new value is stored through SaveToolZoneDescription only when it differs, so setting
		/// the same value causes no file transfer.
		/// </summary>
		public int		ViewXYRotation
		{
			get
			{
				return _iView_XY_Rotation;
			}
			set
			{
				try
				{
					bool bChanged = (_iView_XY_Rotation != value);
					_iView_XY_Rotation = value;
					if(bChanged)
					{
						SaveToolZoneDescription();
					}
				}
				catch(Exception e)
				{
					ExceptionHandler.HandleException(this, "ViewXYRotation.set", e);
				}
			}
		}

		#endregion view properties

		#endregion public properties

		#region Views

		#region activation serices

		public string[]			ActivationInputs
		{
			get
			{
				return _safetyInputActivation;
			}
		}

		public string[]			ActivationOutputs
		{
			get
			{
				return _safetyOutputActivation;
			}
		}

		#endregion activation serices

		/// <summary>
		/// Any platform other than WinCE counts as virtual.
		/// </summary>
		public bool				IsVirtual
		{
			get
			{
				return Environment.OSVersion.Platform != PlatformID.WinCE;
			}
		}

		/// <summary>
		/// Unit 2 gives 'vPSC2' with virtual signals and 'PSC2' otherwise; this prefix goes in
		/// front of every signal name requested.
		/// </summary>
		public string			SignalPrefix
		{
			get
			{
				if(_bUseVirtualSignals)
				{
					return string.Format("vPSC{0}", _pscUnit.Id);
				}
				else
				{
					return string.Format("PSC{0}", _pscUnit.Id);
				}
			}
		}

		/// <summary>
		/// Basic units add Warning when CSPREWARN is above 0 and ErrorMAR for each MAR output at 0.
		/// Premium units start from GetMonitoredStatus, add ErrorSAR or ErrorSTZ with Error, then
		/// return with Error at the first active stop signal or a missing CSS, brake-check or
		/// calibration signal. Only when no flag is set yet do override, brake-check and prewarning
		/// signals give Warning. Any exception, including a missing key, gives OK.
		/// </summary>
		public SafetyStatus	Status
		{
			get
			{
				try
				{
					if (PscDeactivated)
					{
						return SafetyStatus.Error;
					}

					if (_safetyConfig.PSC_Type == SafetyCtrlType.Basic)
					{
						// determine safety status only from outputs
						SafetyStatus sStatus = SafetyStatus.OK;

						// Flags combine with |=, so a prewarning together with MAR2 at 0 yields
						// Warning | ErrorMAR.
						if (_dictSafetySignals["CSPREWARN"] != null)
						{
							if (_dictSafetySignals["CSPREWARN"].Value > 0)
							{
								sStatus |= SafetyStatus.Warning;
							}
						}

						if (_dictSafetySignals["MAR1"] != null)
						{
							if (_dictSafetySignals["MAR1"].Value < 1)
							{
								sStatus |= SafetyStatus.ErrorMAR;
							}
						}

						if (_dictSafetySignals["MAR2"] != null)
						{
							if (_dictSafetySignals["MAR2"].Value < 1)
							{
								sStatus |= SafetyStatus.ErrorMAR;
							}
						}

						if (_dictSafetySignals["MAR3"] != null)
						{
							if (_dictSafetySignals["MAR3"].Value < 1)
							{
								sStatus |= SafetyStatus.ErrorMAR;
							}
						}

						if (_dictSafetySignals["MAR4"] != null)
						{
							if (_dictSafetySignals["MAR4"].Value < 1)
							{
								sStatus |= SafetyStatus.ErrorMAR;
							}
						}

						if (_dictSafetySignals["MAR5"] != null)
						{
							if (_dictSafetySignals["MAR5"].Value < 1)
							{
								sStatus |= SafetyStatus.ErrorMAR;
							}
						}

						return sStatus;
					}
					else if (_safetyConfig.PSC_Type == SafetyCtrlType.Premium)
					{
						// determine monitored status based on signal activation
						SafetyStatus sStatus = GetMonitoredStatus();

						// any violated software signal?
						if (_dictSafetySignals["SAR"] != null)
						{
							if (_dictSafetySignals["SAR"].Value > 0)
							{
								sStatus |= SafetyStatus.ErrorSAR | SafetyStatus.Error;
							}
						}

						if (_dictSafetySignals["STZ"] != null)
						{
							if (_dictSafetySignals["STZ"].Value > 0)
							{
								sStatus |= SafetyStatus.ErrorSTZ | SafetyStatus.Error;
							}
						}

						if (_dictSafetySignals["SST"] != null)
						{
							if (_dictSafetySignals["SST"].Value > 0)
							{
								// From here on each return keeps the flags gathered so far and
								// adds Error.
								return sStatus | SafetyStatus.Error;
							}
						}

						if (_dictSafetySignals["SAS"] != null)
						{
							if (_dictSafetySignals["SAS"].Value > 0)
							{
								return sStatus | SafetyStatus.Error;
							}
						}

						if (_dictSafetySignals["STS"] != null)
						{
							if (_dictSafetySignals["STS"].Value > 0)
							{
								return sStatus | SafetyStatus.Error;
							}
						}

						if (_dictSafetySignals["CSS"] != null)
						{
							if (_dictSafetySignals["CSS"].Value < 1)
							{
								return sStatus | SafetyStatus.Error;
							}
						}

						if (_safetyConfig.BrakeCheck != null && _dictSafetySignals["CBCOK"] != null)
						{
							if (_dictSafetySignals["CBCOK"].Value < 1)
							{
								return sStatus | SafetyStatus.Error;
							}
						}

						if (_dictSafetySignals["CALIBRATED"] != null)
						{
							if (_dictSafetySignals["CALIBRATED"].Value < 1)
							{
								return sStatus | SafetyStatus.Error;
							}
						}
						
						if (sStatus != SafetyStatus.OK)
						{
							// monitored violation/overrides encountered
							return sStatus;
						}

						// Override signals count only while the controller is in the Init
						// operating mode.
						if (_dravevioCtrl.CtrlOpMode == ControllerOperatingMode.Init)
						{
							// active override button
							if (_dictSafetySignals["DIOVR"] != null)
							{
								if (_dictSafetySignals["DIOVR"].Value > 0)
								{
									return SafetyStatus.Warning;
								}
							}

							if (_dictSafetySignals["OVERRIDE"] != null)
							{
								if (_dictSafetySignals["OVERRIDE"].Value > 0)
								{
									return SafetyStatus.Warning;
								}
							}
						}

						// Brake-check warnings are considered only when the configuration has a
						// brake check.
						if (_safetyConfig.BrakeCheck != null)
						{
							// next scheduled time for execution of safety test routine of brake check
							if (_dictSafetySignals["CBCWAR"] != null)
							{
								if (_dictSafetySignals["CBCWAR"].Value > 0)
								{
									return SafetyStatus.Warning;
								}
							}

							// post warning
							if (_dictSafetySignals["CBCPREWARN"] != null)
							{
								if (_dictSafetySignals["CBCPREWARN"].Value > 0)
								{
									return SafetyStatus.Warning;
								}
							}
						}

						// safety pre-warning signal
						if (_dictSafetySignals["CSPREWARN"] != null)
						{
							if (_dictSafetySignals["CSPREWARN"].Value > 0)
							{
								return SafetyStatus.Warning;
							}
						}
					}
				}
				catch (Exception e)
				{
					ExceptionHandler.TraceHandledSystemExceptions(this, "Status.get", e);
				}

				return SafetyStatus.OK;
			}
		}

		/// <summary>
		/// For every DO output reading 0, searches that output's activation text and adds ErrorMTZ,
		/// ErrorMAR or ErrorMST for each MTZ1 to MTZ8, MAR1 to MAR8 or MST1 to MST8 it contains;
		/// any hit also adds Error. For example DO3 at 0 with text containing 'MAR2' gives ErrorMAR
		/// | Error.
		/// </summary>
		private SafetyStatus GetMonitoredStatus()
		{
			SafetyStatus sStatus = SafetyStatus.OK;

			try
			{
				if(_safetyConfig != null && _safetyConfig.PSC_Type == SafetyCtrlType.Premium)
				{
					for(int i = 0; i < 8; i++)
					{
						if(_sigSafetyOutputs[i].Value < 1)
						{
							for(int j = 1; j <= 8; j++)
							{
								if(_safetyOutputActivation[i + 1].IndexOf(string.Format("MTZ{0}", j), StringComparison.Ordinal) > -1)
									sStatus |= SafetyStatus.ErrorMTZ;
								if(_safetyOutputActivation[i + 1].IndexOf(string.Format("MAR{0}", j), StringComparison.Ordinal) > -1)
									sStatus |= SafetyStatus.ErrorMAR;
								if(_safetyOutputActivation[i + 1].IndexOf(string.Format("MST{0}", j), StringComparison.Ordinal) > -1)
									sStatus |= SafetyStatus.ErrorMST;
							}
						}
					}
				}

				if(sStatus != SafetyStatus.OK)
				{
					sStatus |= SafetyStatus.Error;
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(this, "UpdateSafetyActivation", e);
			}

			return sStatus;
		}
				
		/// <summary>
		/// The two inputs form a code from 0 to 3, with the first as bit 0 and the second as bit 1,
		/// so both at 1 give 3. While STZ is violated the stored code is returned unchanged,
		/// keeping the tool that caused the violation. Without both signals, or on error, the code
		/// is 0.
		/// </summary>
		private uint ActiveToolCode
		{
			get
			{
				try
				{
					if (_sigActiveTool1 != null & _sigActiveTool2 != null)
					{
						if (this.ToolZoneViolated)
						{
							return _uiActiveToolCode;
						}
						else
						{
							_uiActiveToolCode = (uint)(_sigActiveTool1.Value + 2 * _sigActiveTool2.Value);
							return _uiActiveToolCode;
						}
					}
				}
				catch (Exception e)
				{
					ExceptionHandler.HandleException(this, "ActiveToolCode.get", e);
				}

				return 0;
			}
		}

		/// <summary>
		/// Looks up the super pose configured for the current tool code; if none matches, no poses
		/// exist, or an error occurs, the empty flange tool is returned.
		/// </summary>
		public FlangeSuperPose		ActiveTool
		{
			get
			{
				try
				{
					if(_safetyConfig.FlangeSuperPoses.Count > 0)
					{
						uint code = this.ActiveToolCode;

						if(code >= 0 && code <= 3)
						{
							FlangeSuperPose sp = _safetyConfig.GetFlangeSuperPose(code);

							if(sp != null)
							{
								return sp;
							}
						}
					}
				}
				catch (Exception e)
				{
					ExceptionHandler.TraceHandledSystemExceptions(this, "Status.get", e);
				}

				return _flangeEmptyTool;
			}
		}

		/// <summary>
		/// True while the prefixed STZ signal is above 0; false when the signal is null or the key
		/// is absent, as on Basic units.
		/// </summary>
		public bool							ToolZoneViolated
		{
			get
			{
				try
				{
					if(_dictSafetySignals != null && _dictSafetySignals["STZ"] != null)
					{
						return _dictSafetySignals["STZ"].Value > 0;
					}
				}
				catch (Exception e)
				{
					ExceptionHandler.HandleException(this, "ToolZoneViolated.get", e);
				}

				return false;
			}
		}

		public List<MotorCalibValue> MotorCalibValues
		{
			get;
			private set;
		}

		public RobotDimension		Dimension
		{
			get
			{
				return _robotDimension;
			}
		}

		/// <summary>
		/// Frame.Empty when the configuration has no robot base frame or no robot.
		/// </summary>
		public Frame				RobotBaseFrame
		{
			get
			{
				try
				{
					if(_safetyConfig.MechUnit.Robot.RobotBaseFrame != null)
					{
						return _safetyConfig.MechUnit.Robot.RobotBaseFrame.BaseFrame;
					}
				}
				catch (Exception e)
				{
					ExceptionHandler.HandleException(this, "RobotBaseFrame.get", e);
				}

				return Frame.Empty;
			}
		} 
		
		/// <summary>
		/// True as soon as a coordinated unit is named, even if no single of that name is
		/// configured; HasTrackMotion also requires that single.
		/// </summary>
		public bool					BaseFrameMoveable
		{
			get
			{
				return !string.IsNullOrEmpty(_strConnectedTrack);
			}
		}
		
		public bool					HasTrackMotion
		{
			get
			{
				return _trackMotion != null;
			}
		}

		public Frame				TrackBaseFrame
		{
			get
			{
				try
				{
					if(_trackMotion != null)
					{
						return _trackMotion.BaseFrame;
					}
				}
				catch (Exception e)
				{
					ExceptionHandler.HandleException(this, "TrackBaseFrame.get", e);
				}

				return Frame.Empty;
			}
		} 
		
		/// <summary>
		/// Always the zero vector.
		/// </summary>
		public Vector				ElbowPosition
		{
			get
			{
				return new Vector(0, 0, 0);
			}
		}

		/// <summary>
		/// Current position of tool0 in wobj0; a default RobTarget when there is no task or the
		/// read fails.
		/// </summary>
		public RobTarget			GetRobtarget
		{
			get
			{
				try
				{
					if (_robotTask != null)
					{
						return _robotTask.GetRobTarget("tool0", "wobj0");
					}
				}
				catch (Exception e)
				{
					ExceptionHandler.HandleException(this, "GetRobtarget.get", e);
				}

				return new RobTarget();
			}
		} 

		/// <summary>
		/// Raw joint target of the robot task, without the external-axis mapping done in
		/// GetJointTarget.
		/// </summary>
		public JointTarget			GetRobJointTarget
		{
			get
			{
				try
				{
					if(_robotTask != null)
					{
						return _robotTask.GetJointTarget();
					}
				}
				catch (Exception e)
				{
					ExceptionHandler.HandleException(this, "GetJointTarget.get", e);
				}

				return new JointTarget();
			}
		} 

		/// <summary>
		/// Joint target whose external axes come from the singles with joint IDs 7, 8 and 9, placed
		/// in Eax_a, Eax_b and Eax_c. Other IDs are ignored, and axes without a single keep the
		/// defaults of a new ExtJoint.
		/// </summary>
		public JointTarget			GetJointTarget
		{
			get
			{
				try
				{
					if (_robotTask != null)
					{
						JointTarget jt = _robotTask.GetJointTarget();

						if (_safetyConfig.MechUnit.Singles.Count > 0)
						{
							ExtJoint extJ = new ExtJoint();
							foreach (Single s in _safetyConfig.MechUnit.Singles)
							{
								switch (s.Joint.JointID)
								{
									case 7:
										extJ.Eax_a = s.GetJointT(jt);
										break;
									case 8:
										extJ.Eax_b = s.GetJointT(jt);
										break;
									case 9:
										extJ.Eax_c = s.GetJointT(jt);
										break;
								}
							}

							jt.ExtAx = extJ;
						}

						return jt;
					}
				}
				catch (Exception e)
				{
					ExceptionHandler.HandleException(this, "GetJointTarget.get", e);
				}

				return new JointTarget();
			}
		} 
		
		/// <summary>
		/// Returns the stored reason only while SAS, STS, SAR, STZ or SST is above 0, so a stale
		/// reason vanishes once those signals clear; otherwise, or when a key is missing, the
		/// result is empty.
		/// </summary>
		public string				SafetyViolationReason
		{
			get
			{
				try
				{
					if((_dictSafetySignals["SAS"] != null && _dictSafetySignals["SAS"].Value > 0) ||
						(_dictSafetySignals["STS"] != null && _dictSafetySignals["STS"].Value > 0) ||
						(_dictSafetySignals["SAR"] != null && _dictSafetySignals["SAR"].Value > 0) ||
						(_dictSafetySignals["STZ"] != null && _dictSafetySignals["STZ"].Value > 0) ||
						(_dictSafetySignals["SST"] != null && _dictSafetySignals["SST"].Value > 0))
					{
						return _strSafetyViolationReason;
					}
				}
				catch (Exception e)
				{
					ExceptionHandler.HandleException(this, "SafetyViolationReason.get", e);
				}

				// default is empty string
				return string.Empty;
			}
		} 

		/// <summary>
		/// Turns event-log messages 465, 467, 468, 469 and 480 into a reason string and raises
		/// SafetyViolationChanged, but only while the matching signal confirms the violation; 466
		/// and any other number change nothing. For 468, args[1] is a unit name, args[2] the zone
		/// number, args[3] the cause and args[4] a binary tool code.
		/// </summary>
		public void			SetSafetyViolation(EventLogMessage msg, object[] args)
		{
			try
			{
				if(args != null && _dictSafetySignals != null)
				{
					switch (msg.Number)
					{
						case 465:
							if (_dictSafetySignals["SAS"] != null && _dictSafetySignals["SAS"].Value > 0)
							{
								_strSafetyViolationReason = GRM.GetString("TXT_VIOLATION_SAS");
								OnSafetyViolationChanged(null);
							}
							break;
						case 466:
							break;
						case 467:
							if (_dictSafetySignals["STS"] != null && _dictSafetySignals["STS"].Value > 0)
							{
								_strSafetyViolationReason = GRM.GetString("TXT_VIOLATION_STS");
								OnSafetyViolationChanged(null);
							}
							break;
						case 468:
							// For 468 the zone's own STZ<n> output must read 0, e.g. args[2] = 3
							// checks STZ3.
							if (args[3] != null && _dictSafetySignals != null && _dictSafetySignals[string.Format("STZ{0}", args[2])] != null &&
								_dictSafetySignals[string.Format("STZ{0}", args[2])].Value < 1)
							{
								// store message arguments and zone cause as a readable string
								_objZoneViolationArgs = args;

								// A violation by the robot itself uses the cause text
								// TXT_TOOLZONE_CAUSE<n>; any other unit name is inserted into the
								// text of cause 20.
								if ((string)args[1] == _safetyConfig.MechUnit.Robot.MechUnitName)
								{
									_strSafetyViolationReason = string.Format("STZ {0}-{1}", args[2], GRM.GetString(string.Format("TXT_TOOLZONE_CAUSE{0}", args[3])));
								}
								else
								{
									_strSafetyViolationReason = string.Format("STZ {0}-{1}", args[2],
										string.Format(GRM.GetString("TXT_TOOLZONE_CAUSE20"), args[1]));
								}

								// max zone violation info...reset active zone
								if ((string)args[4] != "<arg5>")
								{
									try
									{
										// Convert.ToUInt16 throws on text that is not binary; the
										// catch keeps that local so the reason and event still go
										// out.
										uint code = Convert.ToUInt16((args[4] as string), 2);
										if (code >= 0 && code <= 3)
										{
											_uiActiveToolCode = code;
										}
									}
									catch (Exception e)
									{
										ExceptionHandler.HandleException(this, "SetSafetyViolation", e);
									}
								}

								OnSafetyViolationChanged(null);
							}
							break;
						case 469:
							if (_dictSafetySignals["SAR"] != null && _dictSafetySignals["SAR"].Value > 0)
							{
								_strSafetyViolationReason = string.Format(GRM.GetString("TXT_VIOLATION_SAR"), args[2]);
								OnSafetyViolationChanged(null);
							}
							break;
						case 480:
							if (_dictSafetySignals["SST"] != null && _dictSafetySignals["SST"].Value > 0)
							{
								_strSafetyViolationReason = GRM.GetString("TXT_VIOLATION_SST");
								OnSafetyViolationChanged(null);
							}
							break;
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "SetSafetyViolation", e);
			}
		}

		/// <summary>
		/// Creates a five-slot array on first use so ZoneViolationCause can index it before any 468
		/// message arrives.
		/// </summary>
		private object[] ZoneViolationArgs
		{
			get
			{
				if (_objZoneViolationArgs == null)
				{
					_objZoneViolationArgs = new object[5];
				}
				return _objZoneViolationArgs;
			}
		}

		/// <summary>
		/// Returns the cause of the last 468 message while that zone's STZ&lt;n&gt; output reads 0;
		/// otherwise 2 while the general STZ signal is above 0; otherwise -1. The cast needs
		/// args[3] to be a boxed int; any other type throws and yields -1.
		/// </summary>
		public int ZoneViolationCause
		{
			get
			{
				try
				{
					if (ZoneViolationArgs[2] != null && ZoneViolationArgs[3] != null && _dictSafetySignals != null &&
						_dictSafetySignals[string.Format("STZ{0}", ZoneViolationArgs[2])] != null &&
						_dictSafetySignals[string.Format("STZ{0}", ZoneViolationArgs[2])].Value < 1)
					{
						return (int)ZoneViolationArgs[3];
					}
					// default value
					if (_dictSafetySignals != null && _dictSafetySignals["STZ"] != null &&
						_dictSafetySignals["STZ"].Value > 0)
					{
						return 2;
					}
				}
				catch (Exception e)
				{
					ExceptionHandler.HandleException(this, "ZoneViolationCause.get", e);
				}
				// default value
				return -1;
			}
		}

		#endregion Views

		#region event handlers

		/// <summary>
		/// Any DO output change may change the result of GetMonitoredStatus, so it is reported as a
		/// status change.
		/// </summary>
		private void _sigSafetyOutputs_Changed(object sender, DRAVEVIO.Robotics.Controllers.IOSystemDomain.SignalChangedEventArgs e)
		{
			try
			{
				OnSafetyStatusChanged(e);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this, "_sigSafetyOutputs_Changed", ex);
			}
		}

		private void SafetyInput_Changed(object sender, DRAVEVIO.Robotics.Controllers.IOSystemDomain.SignalChangedEventArgs e)
		{
			try
			{
				// Runs before the notification so listeners already see the updated Activated
				// flags.
				UpdateSafetyActivation();
				// The activation input decides whether a safe zone counts, so its change is a
				// status change too.
				OnSafetyStatusChanged(e);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this, "SafetyInput_Changed", ex);
			}
		}

		/// <summary>
		/// Either tool-change input changing may change the tool code behind ActiveTool.
		/// </summary>
		private void _sigActiveTool_Changed(object sender, DRAVEVIO.Robotics.Controllers.IOSystemDomain.SignalChangedEventArgs e)
		{
			try
			{
				OnToolActivationChanged(e);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this, "_sigActiveTool_Changed", ex);
			}
		}

		/// <summary>
		/// Every dictionary signal raises SafetyStatusChanged. The STZ signal also raises
		/// SafetyViolationChanged, and when it falls to 0 it raises ToolActivationChanged, because
		/// ActiveToolCode then reads the inputs again instead of the stored code.
		/// </summary>
		private void SafetySignalValue_Changed(object sender, DRAVEVIO.Robotics.Controllers.IOSystemDomain.SignalChangedEventArgs e)
		{
			try
			{
				OnSafetyStatusChanged(e);

				if (sender != null && sender is DigitalSignal && 
					((DigitalSignal)sender).Name == string.Format("{0}STZ", SignalPrefix))
				{
					OnSafetyViolationChanged(e);

					if (e.NewSignalState.Value < 1)
					{
						// only update active tool if STZ output is set!
						OnToolActivationChanged(e);
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this, "SafetySignalValue_Changed", ex);
			}
		}

		#endregion event handlers

		#region utilities

		#region IDisposable

		/// <summary>
		/// Disposes each held signal and task and sets the fields to null, so later property reads
		/// take their null or exception paths and return defaults.
		/// </summary>
		public void Dispose()
		{
			try
			{
				// dispose of tasks
				if (_robotTask != null)
				{
					_robotTask.Dispose();
					_robotTask = null;
				}

				// dispose of signals
				if (_sigActiveTool1 != null)
				{
					_sigActiveTool1.Dispose();
					_sigActiveTool1 = null;
				}

				if (_sigActiveTool2 != null)
				{
					_sigActiveTool2.Dispose();
					_sigActiveTool2 = null;
				}

				if (_dictSafetySignals != null)
				{
					foreach (KeyValuePair<string, DigitalSignal> kvp in _dictSafetySignals)
					{
						if (kvp.Value != null)
						{
							kvp.Value.Dispose();
						}
					}
					_dictSafetySignals.Clear();
					_dictSafetySignals = null;
				}

				if (_sigSafetyInputs != null)
				{
					for (int i = 0; i < _sigSafetyInputs.Length; i++)
					{
						if (_sigSafetyInputs[i] != null)
							_sigSafetyInputs[i].Dispose();

						_sigSafetyInputs[i] = null;
					}
					_sigSafetyInputs = null;
				}

				if (_sigSafetyOutputs != null)
				{
					for (int i = 0; i < _sigSafetyOutputs.Length; i++)
					{
						if (_sigSafetyOutputs[i] != null)
							_sigSafetyOutputs[i].Dispose();
						_sigSafetyOutputs[i] = null;
					}
					_sigSafetyOutputs = null;
				}

				// dispose of PSC configuration
				if (_safetyConfig != null)
				{
					// The configuration is disposed here because the constructor created it.
					_safetyConfig.Dispose();
				}
				_safetyConfig =  null;

				// object array
				_objZoneViolationArgs = null;

				_dravevioCtrl = null;
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(this, "Dispose", e);
			}
		}

		#endregion

		#region ITpsViewActivation

		/// <summary>
		/// Subscribes handlers on every non-null signal and refreshes the activation flags from the
		/// current inputs. Each call adds the handlers again, so calls need to be paired with
		/// Deactivate to avoid duplicate notifications.
		/// </summary>
		public void Activate()
		{
			try
			{
				if (_dictSafetySignals != null)
				{
					foreach (KeyValuePair<string, DigitalSignal> kvp in _dictSafetySignals)
					{
						if (kvp.Value != null)
						{
							kvp.Value.Changed +=
								new SignalChangedEventHandler(SafetySignalValue_Changed);
						}
					}
				}

				if (_sigSafetyInputs != null)
				{
					// activate notification
					for (int i = 0; i < 8; i++)
					{
						if (_sigSafetyInputs[i] != null)
							_sigSafetyInputs[i].Changed +=
								new SignalChangedEventHandler(SafetyInput_Changed);
					}

					// init activations
					UpdateSafetyActivation();
				}

				if (_sigSafetyOutputs != null)
				{
					// activate notification
					for (int i = 0; i < 8; i++)
					{
						if (_sigSafetyOutputs[i] != null)
							_sigSafetyOutputs[i].Changed +=
								new SignalChangedEventHandler(this._sigSafetyOutputs_Changed);
					}
				}

				if (_safetyConfig != null && _safetyConfig.ToolChangeInputId > 0)
				{
					if (_sigActiveTool1 != null)
						_sigActiveTool1.Changed +=
							new SignalChangedEventHandler(_sigActiveTool_Changed);

					if (_sigActiveTool2 != null)
						_sigActiveTool2.Changed +=
							new SignalChangedEventHandler(_sigActiveTool_Changed);
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(this, "Activate", e);
			}

		}

		/// <summary>
		/// Removes the handlers Activate added; a new delegate for the same method and target
		/// removes one earlier subscription.
		/// </summary>
		public void Deactivate()
		{
			try
			{
				if (_dictSafetySignals != null)
				{
					foreach (KeyValuePair<string, DigitalSignal> kvp in _dictSafetySignals)
					{
						if (kvp.Value != null)
						{
							kvp.Value.Changed -=
								new SignalChangedEventHandler(SafetySignalValue_Changed);
						}
					}
				}

				if (_sigSafetyInputs != null)
				{
					for (int i = 0; i < 8; i++)
					{
						if (_sigSafetyInputs[i] != null)
							_sigSafetyInputs[i].Changed -=
								new SignalChangedEventHandler(SafetyInput_Changed);
					}
				}

				if (_sigSafetyOutputs != null)
				{
					for (int i = 0; i < 8; i++)
					{
						if (_sigSafetyOutputs[i] != null)
							_sigSafetyOutputs[i].Changed -=
								new SignalChangedEventHandler(_sigSafetyOutputs_Changed);
					}
				}

				if (_safetyConfig != null && _safetyConfig.ToolChangeInputId > 0)
				{
					if (_sigActiveTool1 != null)
						_sigActiveTool1.Changed -=
							new SignalChangedEventHandler(_sigActiveTool_Changed);

					if (_sigActiveTool2 != null)
						_sigActiveTool2.Changed -=
							new SignalChangedEventHandler(_sigActiveTool_Changed);
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(this, "Deactivate", e);
			}
		}

		#endregion ITpsViewActivation

		#endregion utilities
	}
	#endregion SafetyCtrl class
}
