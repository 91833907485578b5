/*
 * Shows the live state of one safety controller's signals and its configured safety parameters on
 * a three-tab touch panel view. The private constructor builds and localizes the controls; the
 * public one stores the SafetyCtrl, fills the signal lists and the parameter page from it, then
 * calls Activate to register every list item for signal changes. Every fill step and the title bar
 * read _safetyCtrl. Tapping a list item toggles its info text in the title bar, and for input and
 * output items it also shows a strip of zone descriptions. A tab change or a tap on that strip
 * restores the normal title. The back button calls Deactivate before closing the view.
 */
using System;
using DRAVEVIO.Robotics.Helper;
using System.ComponentModel;
using System.Drawing;
using DRAVEVIO.Robotics.SafeMove;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Resources;
using System.Drawing.Drawing2D;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using System.Text;
using TpsViewSafeMove;
using static DRAVEVIO.Robotics.SafeMove.ToolZoneSupervision;

namespace TpsViewSafeMove
{
	/// <summary>
	/// Safety Signal States
	/// </summary>
    public partial class ViewSafetyStatus : TpsForm, ITpsViewActivation
    {
        // Declaration
        private readonly SafetyCtrl _safetyCtrl;
        /// <summary>
        /// Created hidden in the private constructor, shown or hidden by mnuHelp_Click, and
        /// disposed in Dispose.
        /// </summary>
        private TpsCtrlHelpView _tpsHelpView;
        /// <summary>
        /// The item whose info text is in the title bar. Tapping the same item again restores the
        /// title. ShowFormTitle resets it to null, so after a tab change the next tap always shows
        /// info again.
        /// </summary>
        private ListViewItem _lviHintItem;

        /// <summary>
        /// Always runs first through the this() chain, so every control exists before _safetyCtrl
        /// is read. It sets the wait cursor, and the public constructor's finally block resets it.
        /// </summary>
        private ViewSafetyStatus()
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                this.InitializeComponent();
				// Has to follow InitializeComponent because it writes into the controls created
				// there.
				this.InitializeText();

				// Placed just below the menu strip and hidden. SetChildIndex 0 puts it on top of
				// the z-order, so when shown it covers the tabs.
				this._tpsHelpView = new TpsCtrlHelpView() { Location = new System.Drawing.Point(0, 25), Visible = false };
				this.Controls.Add(this._tpsHelpView);
				this.Controls.SetChildIndex(this._tpsHelpView, 0);
				this.mnuHelp.Click += mnuHelp_Click;
				// Toggle lets the help button stay pressed; mnuHelp_Click keeps Pressed in step
				// with the help view's visibility.
				this.mnuHelp.Toggle = true;
				this.mnuBack.Click += new System.EventHandler(this.mnuBack_Click);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ViewSafetyStatus", ex);
            }
        }
		
        /// <summary>
        /// Creates the view for the given safety controller.
        /// </summary>
        public ViewSafetyStatus(SafetyCtrl safety) : this()
        {
            try
            {
				// Must be set before the calls below: ShowFormTitle reads Name, and the fill
				// methods read Config, the signal arrays and MotorCalibValues.
				this._safetyCtrl = safety;

				ShowFormTitle();
				InitializeSafetyControls();
				FillParameterPage();
				
				panZoneNames.Visible = false;
				panZoneNames.SendToBack();
				
				// The view's own Activate, called only after the lists are filled. Items added to
				// a list after this point would not be registered.
				Activate();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ViewSafetyStatus", ex);
            }
            finally
            {
                // Resets the wait cursor set in the private constructor, on success and on error
                // alike.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

		/// <summary>
		/// Loads localized captions by key through GRM. The value labels get placeholders that
		/// FillParameterPage overwrites. The form Text set here is replaced by ShowFormTitle once a
		/// controller is known.
		/// </summary>
		private void InitializeText()
		{
			Text = GRM.GetString("TXT_STATUSVIEW_TITLE");
			
			tabSignals.Text = GRM.GetString("TXT_STATUSVIEW_SIGNALS");
			tabStatus.Text = GRM.GetString("TXT_STATUSVIEW_SAFETYSTATUS");
            colSafetyOutputs.Text = GRM.GetString("TXT_STATUSVIEW_SAFETY_OUTPUTS");
            // Both signal list columns share one key, so the two columns read as a single titled
            // block.
            colSafetySignal1.Text = GRM.GetString("TXT_STATUSVIEW_SAFETY_SIGNALS");
            colSafetySignal2.Text = GRM.GetString("TXT_STATUSVIEW_SAFETY_SIGNALS");
            colSTZ.Text = GRM.GetString("TXT_STATUSVIEW_STZ");
            colSafetyStatus.Text = GRM.GetString("TXT_STATUSVIEW_SAFETYSTATUS");

			tabParameter.Text = GRM.GetString("TXT_STATUSVIEW_PARAMETER");
			grpPermanent.Title = GRM.GetString("TXT_STATUSVIEW_PERMANT_ACTIVATED");
            lblSTZ.Title = GRM.GetString("TXT_STATUSVIEW_STZ_ACTIVE");
            lblSAR.Title = GRM.GetString("TXT_STATUSVIEW_SAR_ACTIVE");
            grpSettings.Title = GRM.GetString("TXT_STATUSVIEW_SETTINGS");
            lblSTS.Title = GRM.GetString("TXT_STATUSVIEW_SAFETOOLSPEED");
            lblOSR.Title = GRM.GetString("TXT_STATUSVIEW_OSR_ACTIVE");
            lblCbcDeactivatedAxes.Title = GRM.GetString("TXT_STATUSVIEW_DEACT_AXES");
            lblConfigVersion.Title = GRM.GetString("TXT_STATUSVIEW_CFG_VERSION");

			grpMotorCalib.Title = GRM.GetString("TXT_STATUSVIEW_MOTCALOFFS");
			colJoint.Text = GRM.GetString("TXT_STATUSVIEW_COL_JOINT");
			colSafeMove.Text = GRM.GetString("TXT_STATUSVIEW_COL_SAFEMOVE");
			colRobot.Text = GRM.GetString("TXT_STATUSVIEW_COL_IRC5");
			colInputs.Text  = GRM.GetString("TXT_STATUSVIEW_SAFETY_INPUTS");

            // Any value FillParameterPage does not overwrite keeps "--". For example, the config
            // version stays "--" when PSC_ConfigVersion is null, and the CBC axes stay "--" when
            // BrakeCheck is null.
            txtConfigVersion.Title = "--";
            txtSTZ_Permanent.Text = "--";
            txtSTS_Speed.Text = "--";
            txtSAR_Permanent.Text = "--";
            txtOSR.Text = string.Empty;
            txtCbcDeactivatedAxies.Text = "--";
		}

        /// <summary>
        /// The IsDisposed guard makes a second call do nothing. Each signal item is disposed before
        /// its list is cleared, so clearing drops no item that still holds resources. The motor
        /// calibration list holds plain ListViewItems, so it is only cleared.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				if (disposing)
				{
					try
					{
						if (lsvMotorCalib != null)
                            lsvMotorCalib.Items.Clear();

						if (lsvSafetyInputs != null)
						{
							// The cast holds because InitializeSafetyControls and AddSafetySignal
							// only ever add SignalListViewItem objects to these lists.
							foreach (SignalListViewItem lvi in lsvSafetyInputs.Items)
							{
								lvi.Dispose();
							}
							lsvSafetyInputs.Items.Clear();
						}

						if (lsvSafetyOutputs != null)
						{
							foreach (SignalListViewItem lvi in lsvSafetyOutputs.Items)
							{
								lvi.Dispose();
							}
							lsvSafetyOutputs.Items.Clear();
						}

						if (lsvSTZ != null)
						{
							foreach (SignalListViewItem lvi in lsvSTZ.Items)
							{
								lvi.Dispose();
							}
							lsvSTZ.Items.Clear();
						}

						if (lsvSafetySignals1 != null)
						{
							foreach (SignalListViewItem lvi in lsvSafetySignals1.Items)
							{
								lvi.Dispose();
							}
							lsvSafetySignals1.Items.Clear();
						}

						if (lsvSafetySignals2 != null)
						{
							foreach (SignalListViewItem lvi in lsvSafetySignals2.Items)
							{
								lvi.Dispose();
							}
							lsvSafetySignals2.Items.Clear();
						}

						if (lsvSafetyState != null)
						{
							foreach (SignalListViewItem lvi in lsvSafetyState.Items)
							{
								lvi.Dispose();
							}
							lsvSafetyState.Items.Clear();
						}

						if (this._tpsHelpView != null) this._tpsHelpView.Dispose();

					}
					catch(Exception ex)
					{
						// Cleanup errors are handled, not rethrown, so components and the base
						// class are still disposed below.
						ExceptionHandler.HandleException(this, "Dispose", ex);
					}
					if (this.components != null)
					{
						this.components.Dispose();
					}
				}
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Restores the default title: the localized title followed by the controller name in
		/// parentheses, for example "&lt;title&gt; (SC1)", on a white bar. It also hides the zone
		/// strip and forgets the hint item.
		/// </summary>
		private void ShowFormTitle()
		{
			Text = string.Format("{0} ({1})", GRM.GetString("TXT_STATUSVIEW_TITLE"), this._safetyCtrl.Name);
			TitleBarColor = Color.White;

			panZoneNames.Visible = false;
			panZoneNames.SendToBack();
			
			this._lviHintItem = null;
		}

		/// <summary>
		/// Builds the signal lists in one of two layouts chosen by PSC_Type. Basic controllers get
		/// the short layout and lose the signals tab; all other types get inputs, outputs, status,
		/// tool zones and the CBC signals.
		/// </summary>
		private void InitializeSafetyControls()
		{
			try
            {
				// Safety Status
				SignalListViewItem lvi;

				if (this._safetyCtrl.Config.PSC_Type == SafetyCtrlType.Basic)
				{
					// Monitoring activated
					for (int ii = 1; ii <= 5; ii++)
					{
                        // Reads indices 1 to 5, so ActivationOutputs needs at least six slots. An
                        // empty slot gives a low-active entry with offset 2; a filled slot gives a
                        // high-active entry.
                        if (string.IsNullOrEmpty(this._safetyCtrl.ActivationOutputs[ii]))
		           			AddSafetySignal(lsvSafetyState, string.Format("MAR{0}", ii), false, 2);
				        else
            				AddSafetySignal(lsvSafetyState, string.Format("MAR{0}", ii), true);
				    }

					// Calibration
					AddSafetySignal(lsvSafetySignals1, "CALIBRATED", true);
					// The numeric argument is passed unchanged to SignalListViewItem as the colour
					// offset.
					AddSafetySignal(lsvSafetySignals1, "CSPREWARN", false, 6);
					AddSafetySignal(lsvSafetySignals1, "CSS", true);
					// Index 1 is tabSignals given the order in which TabPages were added (status,
					// signals, parameter), so Basic controllers show no input or output lists.
					AddSafetySignal(lsvSafetySignals1, "CSC", false, 2);

					// remove tabPage "Signals"
					tabControl1.RemoveTabPage(1);
				}
				else
				{
					// Inputs received
					for (int ii = 1; ii <= 8; ii++)
					{
                        // Slot ii is used only when the array is longer than ii, and index 0 is
                        // skipped. For example, Length 5 yields DI1 to DI4.
                        if (this._safetyCtrl.ActivationInputs.Length > ii)
						{
							// With ToolChangeInputId 3, inputs DI3 and DI4 are shown low-active
							// with offset 0 whatever their configured text. An id of 0 or less
							// turns this rule off.
							if (this._safetyCtrl.Config.ToolChangeInputId > 0 && (
                                ii == this._safetyCtrl.Config.ToolChangeInputId ||
								ii == this._safetyCtrl.Config.ToolChangeInputId + 1))
							{
								// Item name is the controller's prefix plus "DI<n>". The display
								// text is "DI<n>: <configured text>", and the help text is the DI
								// help string formatted with n.
								lvi = new SignalListViewItem(string.Format("{0}DI{1}", this._safetyCtrl.SignalPrefix, ii),
                                    string.Format("DI{0}: {1}", ii, this._safetyCtrl.ActivationInputs[ii]),
									string.Format(GRM.GetString("TXT_SIGNAL_HELP_DI"), ii), false);
							}
							else
							{
                                // A null or empty activation text marks an unused input: shown as
                                // "DI<n>: --", low-active, offset 2.
                                if (string.IsNullOrEmpty(this._safetyCtrl.ActivationInputs[ii]))
									// unused
									lvi = new SignalListViewItem(string.Format("{0}DI{1}", this._safetyCtrl.SignalPrefix, ii),
										string.Format("DI{0}: --", ii),
										string.Format(GRM.GetString("TXT_SIGNAL_HELP_DI"), ii), false, 2); 
								else
									lvi = new SignalListViewItem(string.Format("{0}DI{1}", this._safetyCtrl.SignalPrefix, ii),
                                        string.Format("DI{0}: {1}", ii, this._safetyCtrl.ActivationInputs[ii]),
										string.Format(GRM.GetString("TXT_SIGNAL_HELP_DI"), ii), true);
							}
							
							// An item whose Signal is null is disposed and not listed, so the
							// lists can hold fewer than eight entries.
							if (lvi.Signal == null)
								lvi.Dispose();
							else
								lsvSafetyInputs.Items.Add(lvi);
						}
					}

					// Outputs given
					for (int ii = 1; ii <= 8; ii++)
				    {
                        // Same pattern as the inputs, but all eight slots are always read and
                        // there is no tool change rule. Used outputs are high-active with offset
                        // 0.
                        if (string.IsNullOrEmpty(this._safetyCtrl.ActivationOutputs[ii]))
							// unused
							lvi = new SignalListViewItem(string.Format("{0}DO{1}", this._safetyCtrl.SignalPrefix, ii),
								string.Format("DO{0}: --", ii),
								string.Format(GRM.GetString("TXT_SIGNAL_HELP_DO"), ii),
								false, 2); 
						else
							lvi = new SignalListViewItem(string.Format("{0}DO{1}", this._safetyCtrl.SignalPrefix, ii),
                                string.Format("DO{0}: {1}", ii, this._safetyCtrl.ActivationOutputs[ii]),
								string.Format(GRM.GetString("TXT_SIGNAL_HELP_DO"), ii),
								true, 0);

						if (lvi.Signal == null)
							lvi.Dispose();
						else
							lsvSafetyOutputs.Items.Add(lvi);
                    }

                    // Safety Status
                    AddSafetySignal(lsvSafetyState, "SST", false);
					// The status signals are all listed as low-active with the default offset.
					AddSafetySignal(lsvSafetyState, "SAS", false);
					AddSafetySignal(lsvSafetyState, "SAR", false);
					AddSafetySignal(lsvSafetyState, "STS", false);
					AddSafetySignal(lsvSafetyState, "STZ", false);

					// Each zone's configured description, if any, is appended to the item's help
					// text in parentheses.
					AddSafetySignal(lsvSTZ, "STZ1", true, GetSTZDescription(1));
					AddSafetySignal(lsvSTZ, "STZ2", true, GetSTZDescription(2));
					AddSafetySignal(lsvSTZ, "STZ3", true, GetSTZDescription(3));
					AddSafetySignal(lsvSTZ, "STZ4", true, GetSTZDescription(4));
					AddSafetySignal(lsvSTZ, "STZ5", true, GetSTZDescription(5));
					AddSafetySignal(lsvSTZ, "STZ6", true, GetSTZDescription(6));
					AddSafetySignal(lsvSTZ, "STZ7", true, GetSTZDescription(7));
					AddSafetySignal(lsvSTZ, "STZ8", true, GetSTZDescription(8));

					// Calibration
					AddSafetySignal(lsvSafetySignals1, "CALIBRATED", true);
					AddSafetySignal(lsvSafetySignals1, "CSPREWARN", false, 6);
					AddSafetySignal(lsvSafetySignals1, "CSS", true);
					AddSafetySignal(lsvSafetySignals1, "CSC", false, 2);

					// Safety Shield
					AddSafetySignal(lsvSafetySignals1, "DIOVR", false, 4);
					AddSafetySignal(lsvSafetySignals1, "OVERRIDE", false, 4);

					// Controllable safety brake check
					if(this._safetyCtrl.Config.BrakeCheck != null)
					{
						// With a brake check configured, the six CBC signals get their own
						// polarity and offsets. Otherwise they are still listed, all low-active
						// with offset 8.
						AddSafetySignal(lsvSafetySignals1, "CBCPREWARN", false, 6);
                        AddSafetySignal(lsvSafetySignals1, "CBCREQ", false);
						AddSafetySignal(lsvSafetySignals2, "CBCACT", false);
						AddSafetySignal(lsvSafetySignals2, "CBCOK", true);
						AddSafetySignal(lsvSafetySignals2, "CBCWAR", false, 6);
						AddSafetySignal(lsvSafetySignals2, "CBCERR", false);
					}
					else
					{
						AddSafetySignal(lsvSafetySignals1, "CBCPREWARN", false, 8);
						AddSafetySignal(lsvSafetySignals1, "CBCREQ", false, 8);
						AddSafetySignal(lsvSafetySignals2, "CBCACT", false, 8);
						AddSafetySignal(lsvSafetySignals2, "CBCOK", false, 8);
						AddSafetySignal(lsvSafetySignals2, "CBCWAR", false, 8);
						AddSafetySignal(lsvSafetySignals2, "CBCERR", false, 8);
					}

					// These three entries are added for every non-Basic controller.
					AddSafetySignal(lsvSafetySignals2, "RESETPB", false, 2);
					AddSafetySignal(lsvSafetySignals2, "STOP0", true);
					AddSafetySignal(lsvSafetySignals2, "STOP1", true);
			}
			}
			catch(Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "InitializeSafetyControls", ex);
            }
        }

        /// <summary>
        /// Walks the config chain with null checks and looks up the tool zone by its integer id. A
        /// missing zone, an empty description, or any exception (handled, not rethrown) gives an
        /// empty string, which callers treat as "no description".
        /// </summary>
        private string GetSTZDescription(int zoneId)
        {
            try
            {
                if (this._safetyCtrl != null && this._safetyCtrl.Config != null &&
                    this._safetyCtrl.Config.SuperVision != null &&
                    this._safetyCtrl.Config.SuperVision.STZ != null)
                {
                    ZoneParameter z = this._safetyCtrl.Config.SuperVision.STZ[zoneId];
                    if (z != null && !String.IsNullOrEmpty(z.Description))
                        return z.Description;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "GetSTZDescription", ex);
            }

            return string.Empty;
        }

        /// <summary>
        /// Like GetSTZDescription, but MTZ is looked up by the zone id as an invariant-culture
        /// string key; for example, 3 becomes "3".
        /// </summary>
        private string GetMTZDescription(int zoneId)
        {
            try
            {
                if (this._safetyCtrl != null && this._safetyCtrl.Config != null &&
                    this._safetyCtrl.Config.Monitoring != null &&
                    this._safetyCtrl.Config.Monitoring.MTZ != null)
                {
                    DRAVEVIO.Robotics.SafeMove.ToolZoneMonitor.ZoneParameter z = this._safetyCtrl.Config.Monitoring.MTZ[zoneId.ToString(System.Globalization.CultureInfo.InvariantCulture)];
                    if (z != null && !String.IsNullOrEmpty(z.Description))
                        return z.Description;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "GetMTZDescription", ex);
            }

            return string.Empty;
        }

        /// <summary>
        /// Fills the parameter tab. The list is cleared first, so a repeated call does not
        /// duplicate rows.
        /// </summary>
        private void FillParameterPage()
        {
            try
            {
                ListViewItem lvi;
                
                lsvMotorCalib.Items.Clear();

                if(this._safetyCtrl.MotorCalibValues != null)
                {
                    foreach(MotorCalibValue motorCalibValue in this._safetyCtrl.MotorCalibValues)
                    {
                        // One row per joint: "J<id>", the SafeMove offset and the robot offset,
                        // each with five decimals (0.1234567 becomes "0.12346").
                        lvi = new ListViewItem(string.Format("J{0}", motorCalibValue.JointID));
                        lvi.SubItems.Add(motorCalibValue.SafetyCalibOffs.ToString("F5"));
                        lvi.SubItems.Add(motorCalibValue.RobotCalibOffs.ToString("F5"));
                        
                        // Image 0 when both offsets match, otherwise image 1, from the shared
                        // signal image list.
                        lvi.ImageIndex = motorCalibValue.ValuesEqual ? 0 : 1;
                        
                        lsvMotorCalib.Items.Add(lvi);
                    }
                    
                    // Row height shrinks as rows are added so they fit the 226 px list: 9 or more
                    // rows use 22, 8 rows use 24 (8 × 24 = 192 px), 7 rows use 28. Fewer rows use
                    // -1, the control's default height.
                    if(this.lsvMotorCalib.Items.Count >= 9)
                        lsvMotorCalib.ItemHeigth = 22;
                    else if(this.lsvMotorCalib.Items.Count == 8)
                        lsvMotorCalib.ItemHeigth = 24;
                    else if(this.lsvMotorCalib.Items.Count == 7)
                        lsvMotorCalib.ItemHeigth = 28;
                    else
                        lsvMotorCalib.ItemHeigth = -1; // using default height
                }

                // Without a Config, all labels keep the placeholders set in InitializeText.
                if (this._safetyCtrl.Config != null)
                {
                    if(this._safetyCtrl.Config.PSC_ConfigVersion != null)
                        txtConfigVersion.Text = this._safetyCtrl.Config.PSC_ConfigVersion;

                    // DeactivatedJoints is compared with string.Empty, so only an empty string
                    // selects TXT_NONE; any other value is shown as it is.
                    if (this._safetyCtrl.Config.BrakeCheck != null)
                        txtCbcDeactivatedAxies.Text = 
                            this._safetyCtrl.Config.BrakeCheck.DeactivatedJoints == string.Empty ? 
                                GRM.GetString("TXT_NONE") :
                                this._safetyCtrl.Config.BrakeCheck.DeactivatedJoints;

                    txtOSR.Text = GRM.GetString(this._safetyCtrl.Config.OSR_Activated ? "TXT_ACTIVATED" : "TXT_DEACTIVATED");

                    // Shows the tool speed limit with its unit (MaxSpeed 250 becomes "250 mm/s"),
                    // or "not used" when there is no STS supervision.
                    txtSTS_Speed.Text = (this._safetyCtrl.Config.SuperVision == null || 
                        this._safetyCtrl.Config.SuperVision.STS == null) ? 
                            GRM.GetString("TXT_NOT_USED") : 
                            string.Format("{0} mm/s", this._safetyCtrl.Config.SuperVision.STS.MaxSpeed);

                    // A missing SAR block or an empty PermanentActivated string both show "not
                    // used".
                    txtSAR_Permanent.Text = (this._safetyCtrl.Config.SuperVision == null || 
                        this._safetyCtrl.Config.SuperVision.SAR == null || 
                        String.IsNullOrEmpty(this._safetyCtrl.Config.SuperVision.SAR.PermanentActivated)) ? 
                            GRM.GetString("TXT_NOT_USED") : 
                            this._safetyCtrl.Config.SuperVision.SAR.PermanentActivated;
                    
                    txtSTZ_Permanent.Text = (this._safetyCtrl.Config.SuperVision == null || 
                        this._safetyCtrl.Config.SuperVision.STZ == null || 
                        String.IsNullOrEmpty(this._safetyCtrl.Config.SuperVision.STZ.PermanentActivated)) ? 
                            GRM.GetString("TXT_NOT_USED") : 
                            this._safetyCtrl.Config.SuperVision.STZ.PermanentActivated;
                }
            }
            catch(Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "FillParameterPage", ex);
            }
        }

        /// <summary>
        /// These three overloads forward to the five-argument form, defaulting the colour offset to
        /// 0 and the extra help text to empty.
        /// </summary>
        private void AddSafetySignal(ListView listView, string signal, bool highActive)
		{
			this.AddSafetySignal(listView, signal, highActive, 0);
		}
        private void AddSafetySignal(ListView listView, string signal, bool highActive, string addHlpText)
        {
			this.AddSafetySignal(listView, signal, highActive, 0, addHlpText);
        }

        private void AddSafetySignal(ListView listView, string signal, bool highActive, int colorOffset)
		{
			this.AddSafetySignal(listView, signal, highActive, colorOffset, string.Empty);
		}

        /// <summary>
        /// Builds one signal item. Its name is the controller's prefix plus the signal, its display
        /// text is the bare signal, and its help text comes from the key
        /// "TXT_SIGNAL_HELP_&lt;signal&gt;". A non-empty addHlpText is appended in parentheses, for
        /// example "&lt;help&gt; (Gripper)". An item with a null Signal is disposed instead of
        /// listed.
        /// </summary>
        private void AddSafetySignal(ListView listView, string signal, bool highActive, int colorOffset, string addHlpText)
		{
			try
			{
				SignalListViewItem lvi = new SignalListViewItem(string.Format("{0}{1}", this._safetyCtrl.SignalPrefix, signal), 
                    signal,
					string.IsNullOrEmpty(addHlpText) ? GRM.GetString(string.Format("TXT_SIGNAL_HELP_{0}", signal)) : 
						string.Format("{0} ({1})", GRM.GetString(string.Format("TXT_SIGNAL_HELP_{0}", signal)), addHlpText),
					highActive, colorOffset);
				lvi.Enabled = true;

				if (lvi.Signal == null)
					lvi.Dispose();
				else
					listView.Items.Add(lvi);
			}
			catch(Exception ex)
			{
				ExceptionHandler.ReThrowException(this, "AddSafetySignal", ex);
			}
		}
		
        /// <summary>
        /// Also wired to Click on both zone name text boxes, so tapping the zone strip restores the
        /// title, hides the strip and clears every selection.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(System.Object sender, System.EventArgs  e)
		{
			try
            {
				// Show TPU Title
				ShowFormTitle();

				DeselectListViews();
            }
			catch(Exception ex)
            {
                ExceptionHandler.HandleException(this, "tabControl1_SelectedIndexChanged", ex);
            }
		}

		/// <summary>
		/// Clears the selection in the six signal lists. lsvMotorCalib is left alone because it has
		/// no ItemActivate handler.
		/// </summary>
		private void DeselectListViews()
		{
			try
			{
				lsvSafetyInputs.SelectedIndex = -1;
				lsvSafetyOutputs.SelectedIndex = -1;
				lsvSTZ.SelectedIndex = -1;
				lsvSafetySignals1.SelectedIndex = -1;
				lsvSafetySignals2.SelectedIndex = -1;
				lsvSafetyState.SelectedIndex = -1;
			}
			catch(Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DeselectListViews", ex);
            }

		}

		/// <summary>
		/// Toggles an item's info text in the title bar. The first tap on item A stores A, shows
		/// "name: info" on a yellow bar and reselects A. A second tap on A finds it in
		/// _lviHintItem, restores the title, and leaves every list deselected.
		/// </summary>
		private void Listview_ItemActivate(object sender, EventArgs e)
		{
            try
            {
				lock(this)
				{
					ListView listView;
                    SignalListViewItem slvi;

                    listView = (ListView) sender;

					if(listView != null && listView.SelectedItem != null)
					{
						// The index is captured first because DeselectListViews sets SelectedIndex
						// to -1 on this list too.
						int index = listView.SelectedIndex;
						
						DeselectListViews();

						if (index == -1 || this._lviHintItem == listView.Items[index])
						{
							ShowFormTitle();
						}
						else
						{
							this._lviHintItem = listView.Items[index];
							slvi = (SignalListViewItem) listView.Items[index];
							// If the title already equals the item's info text, the title is
							// restored and the selection cleared rather than shown again.
							if (this.Text == slvi.InfoText)
							{
								ShowFormTitle();
								listView.SelectedIndex = -1;
							}
							else
							{

								Text = string.Format("{0}: {1}", slvi.SignalName, slvi.InfoText);
								TitleBarColor = Color.Yellow;
								listView.SelectedIndex = index;
								// Only input and output items carry configured activation text, so
								// only they can name zones for the strip.
								if (sender == (object)lsvSafetyInputs || sender == (object)lsvSafetyOutputs)
									UpdateZoneInfoPanel(slvi);
							}

						}
					}
					else
						this._lviHintItem = null;
				}
            }
            catch(Exception ex)
            {
                ExceptionHandler.HandleException(this, "Listview_ItemActivate", ex);
            }
        }

		/// <summary>
		/// Searches the item text (ordinal match) for STZ1 to STZ8 and MTZ1 to MTZ8. For each id
		/// the STZ match is checked first, so if both appear only the STZ is taken. Zones with a
		/// description are dealt alternately into two columns: the 1st, 3rd and later ones go left,
		/// the 2nd, 4th and later ones go right.
		/// </summary>
		private void UpdateZoneInfoPanel(SignalListViewItem item)
		{
			try
			{
                if (item == null)
                    return;

				int counter = 0;
                StringBuilder sb1 = new StringBuilder();
                StringBuilder sb2 = new StringBuilder();
                
                for(int zoneId = 1; zoneId <= 8; zoneId++)
                {
                    if(item.Text.IndexOf(string.Format("STZ{0}", zoneId), StringComparison.Ordinal) > -1)
                    {
                        // STZ
                        string zoneDescription = GetSTZDescription(zoneId);
                        if (!String.IsNullOrEmpty(zoneDescription))
                        {
                            if(counter % 2 == 0)
                            {
                                sb1.Append(string.Format("STZ {0}: {1}\n", zoneId, zoneDescription));
                            }
                            else
                            {
                                sb2.Append(string.Format("STZ {0}: {1}\n", zoneId, zoneDescription));
                            }
                            
                            counter++;
                        }

                    }
                    else if(item.Text.IndexOf(string.Format("MTZ{0}", zoneId), StringComparison.Ordinal) > -1)
                    {
                        // MTZ
                        string zoneDescription = GetMTZDescription(zoneId);
                        if (!String.IsNullOrEmpty(zoneDescription))
                        {
                            if(counter % 2 == 0)
                            {
                                sb1.Append(string.Format("MTZ {0}: {1}\n", zoneId, zoneDescription));
                            }
                            else
                            {
                                sb2.Append(string.Format("MTZ {0}: {1}\n", zoneId, zoneDescription));
                            }
                            
                            counter++;
                        }
                    }
                }
                
                // No described zone found, so the strip stays hidden and the previous text remains
                // unseen.
                if(counter == 0)
                {
			        panZoneNames.Visible = false;
			        panZoneNames.SendToBack();
                }
                else
                {
			        txtZoneNames1.Text = sb1.ToString();
			        txtZoneNames2.Text = sb2.ToString();
			        
			        // One 18 px line per pair of zones, rounded up, plus 2. For example, counter 3
			        // gives 2 + 2 × 18 = 38, and the panel gets 40.
			        txtZoneNames1.Height = 2 + (((counter + 1) / 2) * 18);
			        txtZoneNames2.Height = txtZoneNames1.Height;
			        panZoneNames.Height = txtZoneNames1.Height + 2;
			        
			        panZoneNames.Visible = true;
			        panZoneNames.BringToFront();
                }
			}
			catch(Exception ex)
            {
                // On any error the strip is hidden, so stale zone text is never left showing.
                ExceptionHandler.HandleException(this, "UpdateZoneInfoPanel", ex);
			    panZoneNames.Visible = false;
			    panZoneNames.SendToBack();
            }
		}		

        /// <summary>
        /// Restores the title first, then flips the help view's visibility and z-order and keeps
        /// the button's Pressed state in step. Errors go to an error dialog, not the exception
        /// handler.
        /// </summary>
        private void mnuHelp_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
				ShowFormTitle();
				
				if(this._tpsHelpView != null)
				{
					if(this._tpsHelpView.Visible)
					{
						this._tpsHelpView.Visible = false;
						this._tpsHelpView.SendToBack();
                    	this.mnuHelp.Pressed = false;
					}
					else
					{
						this._tpsHelpView.Visible = true;
						this._tpsHelpView.BringToFront();
                    	this.mnuHelp.Pressed = true;
					}
				}
            }
			catch(Exception ex)
            {
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_MAIN_ERR_MESSAGES"), ex);
            }
		}
		
        private void mnuBack_Click(System.Object sender, System.EventArgs e)
        {
			// Unregisters every list item before the view closes.
			this.Deactivate();
			this.CloseMe();
        }
		
		/// <summary>
		/// Calls Activate on each item of the six signal lists. If one item throws, the error is
		/// handled, and the items after it are left unregistered.
		/// </summary>
		public void Activate()
		{
            try
            {
				// register to I/O changes
				foreach (SignalListViewItem slvi in lsvSafetyInputs.Items)
                {
                    slvi.Activate();
                }
                foreach (SignalListViewItem slvi in lsvSafetyOutputs.Items)
                {
                    slvi.Activate();
                }
                foreach (SignalListViewItem slvi in lsvSTZ.Items)
                {
                    slvi.Activate();
                }
                foreach (SignalListViewItem slvi in lsvSafetySignals1.Items)
                {
                    slvi.Activate();
                }
                foreach (SignalListViewItem slvi in lsvSafetySignals2.Items)
                {
                    slvi.Activate();
                }
                foreach (SignalListViewItem slvi in lsvSafetyState.Items)
                {
                    slvi.Activate();
                }
            }
            catch(Exception ex)
            {
                ExceptionHandler.HandleException(this, "Activate", ex);
            }
        }
		
        /// <summary>
        /// Mirrors Activate by calling Deactivate on every item of the same six lists. A throw
        /// likewise leaves the remaining items registered.
        /// </summary>
        public void Deactivate()
        {
            try
            {
                // deregister to I/O changes
                foreach (SignalListViewItem slvi in lsvSafetyInputs.Items)
                {
                    slvi.Deactivate();
                }
                foreach (SignalListViewItem slvi in lsvSafetyOutputs.Items)
                {
                    slvi.Deactivate();
                }
                foreach (SignalListViewItem slvi in lsvSTZ.Items)
                {
                    slvi.Deactivate();
                }
                foreach (SignalListViewItem slvi in lsvSafetySignals1.Items)
                {
                    slvi.Deactivate();
                }
                foreach (SignalListViewItem slvi in lsvSafetySignals2.Items)
                {
                    slvi.Deactivate();
                }
                foreach (SignalListViewItem slvi in lsvSafetyState.Items)
                {
                    slvi.Deactivate();
                }
            }
            catch(Exception ex)
            {
                ExceptionHandler.HandleException(this, "Deactivate", ex);
            }
        }
    }
}
