/*
 * Shows a two-dimensional drawing of one configured tool from a safety controller, with its flange
 * positions and TCP, and lets the user step through the configured tools, switch the drawing
 * plane, zoom, toggle grid and flange lines, and open a detail form. The constructor builds the
 * CanvasTool and records one set of area limits per FlangeSuperPose with DefineZoomAreas.
 * UpdateToolInfo then pushes the selected tool's limits into the shared Transform object and gives
 * that tool to the canvas. _iToolIndex indexes both _toolAreaLimits and Config.FlangeSuperPoses,
 * so the two lists must stay in the same order. Activate and Deactivate add and remove the
 * SafetyViolationChanged handler, and Dispose removes ToolActivationChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.SafeMove;
using DRAVEVIO.Robotics.Drawing2D;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Helper = DRAVEVIO.Robotics.Helper;

namespace TpsViewSafeMove
{
    /// <summary>
    /// A form implementing ITpsViewActivation, so its host can activate and deactivate it, and this
    /// form does the same to its canvas and its open detail form.
    /// </summary>
    public class ViewToolGraphic : TpsForm, ITpsViewActivation
    {

        #region Controls
        private System.ComponentModel.IContainer components;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem mnuPrevTool;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem mnuPlanView;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem mnuNextTool;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem mnuDetails;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem mnuBack;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem mnuPlanXY;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem mnuPlanXZ;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem mnuPlanYZ;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.Button btnToolLines;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.Button btnZoomIn;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.Button btnZoomOut;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.Button btnZoomAll;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.Button btnGridLines;
        private TpsLabel txtActiveTool;
        private TpsLabel lblActiveTool;
        private TpsLabel lblRobotPosition;
        private TpsLabel txtRobotPosition;
        private TpsLabel txtTCPName;
        private TpsLabel lblCurrentTool;
        private TpsLabel lblTCPName;
        private System.Windows.Forms.Panel panInfo;
        #endregion


        #region Private fields
        /// <summary>
        /// Assigned only in the public constructor. It is null if construction fails before the
        /// assignment, which is why Activate and Deactivate check it.
        /// </summary>
        private readonly CanvasTool _picCanvas = null;
        private readonly SafetyCtrl _safetyCtrl = null;
        /// <summary>
        /// Detail form for the current tool while it is open. It is set back to null when that form
        /// closes, so Activate, Deactivate and Dispose skip it.
        /// </summary>
        private ViewToolData _frmToolDataViewer;

        /// <summary>
        /// Shared index into Config.FlangeSuperPoses and _toolAreaLimits, which DefineZoomAreas
        /// fills in the same order as the poses.
        /// </summary>
        private int _iToolIndex;
        /// <summary>
        /// One AreaLimitData per FlangeSuperPose, in configuration order. It is null after Dispose.
        /// </summary>
        private List<AreaLimitData> _toolAreaLimits = null;
        #endregion


        #region Private constructor
        /// <summary>
        /// Sets the wait cursor; the public constructor restores the default cursor in its finally
        /// block, even when construction throws.
        /// </summary>
        private ViewToolGraphic()
        {
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();
            InitializeText();
        }
        #endregion


        #region Public constructor
        /// <summary>
        /// Order matters here: the canvas must exist and DefineZoomAreas must fill _toolAreaLimits
        /// before UpdateToolInfo reads both. Any exception is passed to
        /// ExceptionHandler.ReThrowException, so it is not swallowed.
        /// </summary>
        public ViewToolGraphic(SafetyCtrl safetyCtrl) : this()
        {
            try 
            {
                _safetyCtrl = safetyCtrl;
                if (_safetyCtrl != null)
                {
                    // Overwrites the plain title set by InitializeText and appends the controller
                    // name.
                    Text = String.Format("{0} ({1})", Helper.GRM.GetString("TXT_TOOLVIEW_TITLE"), _safetyCtrl.Name);
                }

                // Define graphic canvas
                CanvasTool poPic = new CanvasTool(_safetyCtrl);
                poPic.Location = new System.Drawing.Point(3, 60);
                poPic.Name = "_picCanvas";
                poPic.Size = new System.Drawing.Size(565, 280);
                _picCanvas = poPic;
                _picCanvas.ScreenClicked += new MouseEventHandler(_picCanvas_ScreenClicked);
                _picCanvas.ZoomLimitReached += new DRAVEVIO.Robotics.Drawing2D.DrawCanvas.ZoomLimitEventHandler(_picCanvas_ZoomLimitReached);
                Controls.Add(_picCanvas);
                // Child index 0 brings the canvas to the front of the form's z-order, above the
                // designer-added controls.
                Controls.SetChildIndex(_picCanvas, 0);

                // Initial settings
                btnGridLines.SelectedStateValue = 0;
                btnToolLines.SelectedStateValue = 0;

                // Stays 0 when tool switching is not possible or when no configured pose matches
                // the active tool.
                _iToolIndex = 0;

                // Define zoom areas for tools and position calculations
                DefineZoomAreas();

                // Connect buttons
                mnuPlanXY.Click += new EventHandler(mnuPlane_Click);
                mnuPlanXZ.Click += new EventHandler(mnuPlane_Click);
                mnuPlanYZ.Click += new EventHandler(mnuPlane_Click);

                mnuDetails.Click += new EventHandler(mnuDetails_Click);
                mnuBack.Click += new EventHandler(mnuBack_Click);

                // Tool change possible
                if (_safetyCtrl != null && _safetyCtrl.Config != null && _safetyCtrl.Config.ToolChangeInputId > 0 && 
                                            _safetyCtrl.Config.FlangeSuperPoses != null && _safetyCtrl.Config.FlangeSuperPoses.Count > 1)
                {
                    // Cycling is wired up only when the tool-change input id is positive and there
                    // is more than one FlangeSuperPose. With a single pose, both menu items are
                    // disabled instead.
                    mnuPrevTool.Click += new EventHandler(mnuPrevTool_Click);
                    mnuNextTool.Click += new EventHandler(mnuNextTool_Click);

                    // Subscribed only in this branch. Dispose removes it unconditionally, and
                    // removing a handler that was never added leaves the event unchanged.
                    _safetyCtrl.ToolActivationChanged += new EventHandler(_safetyCtrl_ToolActivationChanged);

                    // Selected tool is active tool
                    for (int i=0; i<_safetyCtrl.Config.FlangeSuperPoses.Count;i++)
                    {
                        // Starts the view on the pose whose ToolID matches the controller's active
                        // tool; the first match wins.
                        if (_safetyCtrl.Config.FlangeSuperPoses[i].ToolID == _safetyCtrl.ActiveTool.ToolID)
                        {
                            _iToolIndex = i;
                            break;
                        }
                    }
                }
                else 
                {
                    mnuPrevTool.Enabled = false;
                    mnuNextTool.Enabled = false;
                }

                // Starts in the XZ plane, and that plane's menu item is disabled, matching the
                // rule in mnuPlane_Click that the current plane's item is never selectable.
                Transform.Plane = DrawingPlane.XZT;
                mnuPlanXZ.Enabled = false;

                // Update tool info according to initial config
                UpdateToolInfo();

                // Activate form
                Activate();
            }
            catch (Exception ex)
            {
                // Pattern used throughout this form: handlers called by the UI catch exceptions
                // and show an error dialog, while construction and update helpers rethrow them.
                ExceptionHandler.ReThrowException(this, "ViewToolGraphic", ex);
            }
            finally
            {
                // Restore cursor
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion


        #region Events
        /// <summary>
        /// SelectToolPosition returns -1 when nothing was hit. A return of 8 is shown as the TCP
        /// using ToolFrame.Trans; any other value indexes ToolPositions of the currently displayed
        /// pose.
        /// </summary>
        void _picCanvas_ScreenClicked(object sender, MouseEventArgs e)
        {
            try
            {
                if (_picCanvas.ToolGraphic != null)
                {
                    // Select flange position
                    int iFlangePos = _picCanvas.ToolGraphic.SelectToolPosition(e.X, e.Y);
                    if (_safetyCtrl != null && iFlangePos > -1)
                    {
                        // Redraws first, so the selection change on the canvas is visible before
                        // the labels are rewritten.
                        _picCanvas.UpdateGraphic(true);

                        FlangeSuperPose poSuperPose = _safetyCtrl.Config.FlangeSuperPoses[_iToolIndex];
                        if (poSuperPose != null)
                        {
                            if (iFlangePos == 8)
                            {
                                lblRobotPosition.Text = Helper.GRM.GetString("TXT_TOOLVIEW_POS_TCP");
                                txtRobotPosition.Text = String.Format("{0}", poSuperPose.ToolFrame.Trans);
                            }
                            else
                            {
                                // The label carries the position's PosID, and the text shows its
                                // Position value.
                                lblRobotPosition.Text = String.Format("{0} {1}:", Helper.GRM.GetString("TXT_TOOLVIEW_POS_TOOL"), poSuperPose.ToolPositions[iFlangePos].PosID);
                                txtRobotPosition.Text = String.Format("{0}", poSuperPose.ToolPositions[iFlangePos].Position);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_TOOLVIEW_ERR_SELTOOLPOS"), ex);
            }
        }
        
        /// <summary>
        /// Keeps the zoom buttons in step with the canvas. For example, zoomInLimit true and
        /// zoomOutLimit false disables Zoom In and re-enables Zoom Out.
        /// </summary>
        void _picCanvas_ZoomLimitReached(bool zoomInLimit, bool zoomOutLimit)
        {
            btnZoomIn.Enabled = !zoomInLimit;
            btnZoomOut.Enabled = !zoomOutLimit;
        }

        /// <summary>
        /// May arrive on a non-UI thread. Invoke re-runs this same handler on the UI thread, and
        /// the return stops the original call from touching controls itself.
        /// </summary>
        void _safetyCtrl_ToolActivationChanged(object sender, EventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new EventHandler(_safetyCtrl_ToolActivationChanged), new object[] { sender, e });
                    return;
                }

                UpdateActiveTool();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "_safetyCtrl_ToolActivationChanged", ex);
            }
        }

        /// <summary>
        /// Uses the same marshalling as above. It also redraws the canvas, because a zone violation
        /// changes both the label colors and the graphic.
        /// </summary>
        void _safetyCtrl_ZoneViolationChanged(object sender, EventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new EventHandler(_safetyCtrl_ZoneViolationChanged), new object[] { sender, e });
                    return;
                }

                UpdateActiveTool();
                _picCanvas.UpdateGraphic(true);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "_safetyCtrl_ZoneViolationChanged", ex);
            }
        }
        #endregion


        #region Initialize
        /// <summary>
        /// Replaces the designer texts with resource strings. The value labels start empty until
        /// UpdateToolInfo and UpdateActiveTool fill them.
        /// </summary>
        private void InitializeText()
        {
            Text = Helper.GRM.GetString("TXT_TOOLVIEW_TITLE");
            mnuPrevTool.Text = Helper.GRM.GetString("TXT_TOOLVIEW_PREVTOOL");
            mnuPlanView.Text = Helper.GRM.GetString("TXT_TOOLVIEW_PLAN_VIEW");
            mnuPlanXY.Text = Helper.GRM.GetString("TXT_TOOLVIEW_PLAN_XY");
            mnuPlanXZ.Text = Helper.GRM.GetString("TXT_TOOLVIEW_PLAN_XZ");
            mnuPlanYZ.Text = Helper.GRM.GetString("TXT_TOOLVIEW_PLAN_YZ");
            mnuNextTool.Text = Helper.GRM.GetString("TXT_TOOLVIEW_NEXTTOOL");

            lblRobotPosition.Text = Helper.GRM.GetString("TXT_TOOLVIEW_POS_TCP");
            lblCurrentTool.Text = Helper.GRM.GetString("TXT_TOOLVIEW_CUR_TOOL");
            lblTCPName.Text = Helper.GRM.GetString("TXT_TOOLVIEW_TCP_NAME");
            lblActiveTool.Text = Helper.GRM.GetString("TXT_TOOLVIEW_ACTIVETOOL");

            txtRobotPosition.Text = "";
            txtTCPName.Text = "";
            txtActiveTool.Text = "";
        }
        #endregion


        #region Methods
        /// <summary>
        /// Color code for the active tool: red if a tool zone is violated; otherwise blue when the
        /// active tool is not the one displayed, and green when it is. With no controller, the text
        /// is cleared and shown in black. With a null ActiveTool, the previous text and color are
        /// kept.
        /// </summary>
        private void UpdateActiveTool()
        {
            try
            { 
                if (_safetyCtrl != null)
                {
                    FlangeSuperPose poActiveSuperPose = _safetyCtrl.ActiveTool;
                    if (poActiveSuperPose != null)
                    {
                        // Active tool
                        if (_safetyCtrl.ToolZoneViolated)
                            txtActiveTool.ForeColor = System.Drawing.Color.Red;
                        else
                        {
                            // Compares ToolIDs, so browsing with Prev/Next can turn the active
                            // tool's label blue without any change on the controller.
                            if (poActiveSuperPose.ToolID != _safetyCtrl.Config.FlangeSuperPoses[_iToolIndex].ToolID)
                                txtActiveTool.ForeColor = System.Drawing.Color.Blue;
                            else
                                txtActiveTool.ForeColor = System.Drawing.Color.Green;
                        }

                        txtActiveTool.Text = poActiveSuperPose.BinaryToolID;
                    }
                }
                else
                {
                    txtActiveTool.Text = string.Empty;
                    txtActiveTool.ForeColor = System.Drawing.Color.Black;
                }
                // The caption label always takes the same color as the value, including black when
                // there is no controller.
                lblActiveTool.ForeColor = txtActiveTool.ForeColor;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "UpdateActiveTool", ex);
            }
        }
        
        /// <summary>
        /// Refreshes everything that depends on _iToolIndex: colors, area limits, the canvas tool,
        /// the header texts and the position text. ZoomAll comes last so that it fits the limits
        /// just set.
        /// </summary>
        private void UpdateToolInfo()
        {
            try
            {
                UpdateActiveTool();

                // Show data
                Transform.AreaLimits = _toolAreaLimits[_iToolIndex];
                _picCanvas.ToolGraphic.CurrentTool = _safetyCtrl.Config.FlangeSuperPoses[_iToolIndex];

                lblCurrentTool.Text = String.Format("{0} {1}", Helper.GRM.GetString("TXT_TOOLVIEW_CUR_TOOL"), _safetyCtrl.Config.FlangeSuperPoses[_iToolIndex].BinaryToolID);
                // An empty or null ToolName hides both the TCP name caption and its value instead
                // of showing an empty field.
                if (String.IsNullOrEmpty(_safetyCtrl.Config.FlangeSuperPoses[_iToolIndex].ToolName))
                {
                    lblTCPName.Visible = false;
                    txtTCPName.Visible = false;
                }
                else
                {
                    lblTCPName.Visible = true;
                    txtTCPName.Visible = true;
                    txtTCPName.Text = _safetyCtrl.Config.FlangeSuperPoses[_iToolIndex].ToolName;
                }
                // Resets the position display to the TCP, discarding any position picked earlier
                // by clicking the canvas.
                lblRobotPosition.Text = Helper.GRM.GetString("TXT_TOOLVIEW_POS_TCP");
                txtRobotPosition.Text = String.Format("{0}", _safetyCtrl.Config.FlangeSuperPoses[_iToolIndex].ToolFrame.Trans);
                _picCanvas.ZoomAll();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "UpdateToolInfo", ex);
            }
        }

        /// <summary>
        /// For each pose, the Transform is reset and then given the corners of a cube of
        /// ±FlangeRadius, every tool position and the TCP translation. The resulting AreaLimits are
        /// stored, so each tool gets its own zoom area. The Transform is left on the first tool's
        /// limits with its maximum zoom calculated.
        /// </summary>
        private void DefineZoomAreas()
        {
            try
            {
                // 4 is only the initial capacity; the list grows to match however many poses are
                // configured.
                _toolAreaLimits = new List<AreaLimitData>(4);

                double dRad = _safetyCtrl.Dimension.FlangeRadius;
                if (_safetyCtrl.Config.FlangeSuperPoses != null)
                {
                    foreach (FlangeSuperPose poSuperPose in _safetyCtrl.Config.FlangeSuperPoses)
                    {
                        // Define area limits
                        Transform.ResetGraphic();
                        // The two opposite cube corners make sure the flange itself fits in view
                        // even for a pose without tool positions.
                        Transform.SetViewLimits(new DRAVEVIO.Robotics.Calc.Vector(-dRad, -dRad, -dRad));
                        Transform.SetViewLimits(new DRAVEVIO.Robotics.Calc.Vector(dRad, dRad, dRad));

                        if (poSuperPose.ToolPositions != null)
                        {
                            for (int i = 0; i < poSuperPose.ToolPositions.Count; i++)
                                Transform.SetViewLimits(poSuperPose.ToolPositions[i].Position);
                        }
                        Transform.SetViewLimits(poSuperPose.ToolFrame.Trans);

                        _toolAreaLimits.Add(Transform.AreaLimits);
                    }
                }
                // Indexing [0] throws when no poses were added, for example when FlangeSuperPoses
                // is null, and the exception is rethrown to the constructor.
                Transform.AreaLimits = _toolAreaLimits[0];
                Transform.CalculateMaxZoom();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DefineZoomAreas", ex);
            }
        }
        #endregion


        #region Button click events

        /// <summary>
        /// Wraps around at the start: with 3 tools, index 0 goes to 2, then 1.
        /// </summary>
        void mnuPrevTool_Click(object sender, EventArgs e)
        {
            try 
            {
                if (_iToolIndex > 0)
                    _iToolIndex--;
                else
                    _iToolIndex = _safetyCtrl.Config.FlangeSuperPoses.Count - 1;

                UpdateToolInfo();
            }
            catch (Exception ex)
            {
                Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_TOOLVIEW_ERR_MNU_PREV"), ex);
            }
        }

        /// <summary>
        /// Wraps around at the end: with 3 tools, index 2 goes to 0.
        /// </summary>
        void mnuNextTool_Click(object sender, EventArgs e)
        {
            try 
            {
                if (_iToolIndex < _safetyCtrl.Config.FlangeSuperPoses.Count - 1)
                    _iToolIndex++;
                else
                    _iToolIndex = 0;

                UpdateToolInfo();
            }
            catch (Exception ex)
            {
                Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_TOOLVIEW_ERR_MNU_NEXT"), ex);
            }
        }

        /// <summary>
        /// Switches the plane and redraws only when the chosen plane differs from the current one.
        /// It then enables exactly the two items for the other planes.
        /// </summary>
        void mnuPlane_Click(object sender, EventArgs e)
        {
            try
            {
                if (sender == mnuPlanXY && Transform.Plane != DrawingPlane.XYT)
                {
                    Transform.Plane = DrawingPlane.XYT;
                    _picCanvas.UpdateGraphic(true);
                }
                else if (sender == mnuPlanXZ && Transform.Plane != DrawingPlane.XZT)
                {
                    Transform.Plane = DrawingPlane.XZT;
                    _picCanvas.UpdateGraphic(true);
                }
                else if (sender == mnuPlanYZ && Transform.Plane != DrawingPlane.YZT)
                {
                    Transform.Plane = DrawingPlane.YZT;
                    _picCanvas.UpdateGraphic(true);
                }

                mnuPlanXY.Enabled = Transform.Plane != DrawingPlane.XYT;
                mnuPlanXZ.Enabled = Transform.Plane != DrawingPlane.XZT;
                mnuPlanYZ.Enabled = Transform.Plane != DrawingPlane.YZT;
            }
            catch (Exception ex)
            {
                Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_TOOLVIEW_ERR_MNU_PLANE"), ex);
            }
        }

        /// <summary>
        /// Opens the detail form for the tool currently displayed. The Closed handler releases it
        /// afterwards.
        /// </summary>
        void mnuDetails_Click(object sender, EventArgs e)
        {
            try 
            {
                //Show data
                _frmToolDataViewer = new ViewToolData(_safetyCtrl, _iToolIndex);
                _frmToolDataViewer.Closed += new EventHandler(_frmToolDataViewer_Closed);
                _frmToolDataViewer.ShowMe(this);
            }
            catch (Exception ex)
            {
                Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_TOOLVIEW_ERR_MNU_DETAILS"), ex);
            }
        }

        /// <summary>
        /// Unhooks and disposes the closed detail form. Setting the field to null stops Activate,
        /// Deactivate and Dispose from reaching the disposed form.
        /// </summary>
        void _frmToolDataViewer_Closed(object sender, EventArgs e)
        {
            try
            {
                _frmToolDataViewer.Closed -= new EventHandler(_frmToolDataViewer_Closed);
                _frmToolDataViewer.Dispose();
                _frmToolDataViewer = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "_frmToolDataViewer_Closed", ex);
            }
        }

        /// <summary>
        /// Deactivates before closing, so the SafetyViolationChanged handler is removed before the
        /// form goes away.
        /// </summary>
        void mnuBack_Click(object sender, EventArgs e)
        {
            Deactivate();
            CloseMe();
        }

        #endregion


        #region Zoom ctrl events

        /// <summary>
        /// The button state mirrors the flag: state 1 shows grid lines, state 0 hides them. A
        /// redraw is needed for the change to appear.
        /// </summary>
        void btnGridLines_Click(object sender, EventArgs e)
        {
            try
            {
                if (_picCanvas.ShowGridLines)
                {
                    btnGridLines.SelectedStateValue = 0;
                    _picCanvas.ShowGridLines = false;
                }
                else
                {
                    btnGridLines.SelectedStateValue = 1;
                    _picCanvas.ShowGridLines = true;
                }
                _picCanvas.UpdateGraphic(true);
            }
            catch (Exception ex)
            {
                Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_TOOLVIEW_ERR_BTN_GRID"), ex);
            }
        }

        /// <summary>
        /// Same toggle as the grid button, but for the flange lines of the tool graphic.
        /// </summary>
        void btnToolLines_Click(object sender, EventArgs e)
        {
            try
            {
                if (_picCanvas.ToolGraphic.ShowFlangeLines)
                {
                    btnToolLines.SelectedStateValue = 0;
                    _picCanvas.ToolGraphic.ShowFlangeLines = false;
                }
                else
                {
                    btnToolLines.SelectedStateValue = 1;
                    _picCanvas.ToolGraphic.ShowFlangeLines = true;
                }
                _picCanvas.UpdateGraphic(true);
            }
            catch (Exception ex)
            {
                Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_TOOLVIEW_ERR_BTN_TLINES"), ex);
            }
        }

        /// <summary>
        /// Whether this button is enabled is managed by _picCanvas_ZoomLimitReached.
        /// </summary>
        void btnZoomIn_Click(object sender, EventArgs e)
        {
            try
            {
                _picCanvas.ZoomIn();
            }
            catch (Exception ex)
            {
                Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_TOOLVIEW_ERR_BTN_ZOOMIN"), ex);
            }
        }

        void btnZoomOut_Click(object sender, EventArgs e)
        {
            try
            {
                _picCanvas.ZoomOut();
            }
            catch (Exception ex)
            {
                Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_TOOLVIEW_ERR_BTN_ZOOMOUT"), ex);
            }
        }

        /// <summary>
        /// Fits the view to the current tool's area limits and keeps the plane.
        /// </summary>
        void btnZoomAll_Click(object sender, EventArgs e)
        {
            try
            {
                _picCanvas.ZoomAll();
            }
            catch (Exception ex)
            {
                Helper.GRM.ShowErrorDialog(this, Helper.GRM.GetString("TXT_TOOLVIEW_ERR_BTN_ZOOMALL"), ex);
            }
        }
        #endregion


        #region Resouce handling

        /// <summary>
        /// Runs at most once, guarded by IsDisposed. Cleanup failures are reported rather than
        /// thrown, so base.Dispose in the finally block always runs. SafetyViolationChanged is not
        /// touched here; Deactivate removes it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                try
                {
                    if (disposing)
                    {
                        try
                        {
                            if (_frmToolDataViewer != null)
                            {
                                _frmToolDataViewer.Closed -= new EventHandler(_frmToolDataViewer_Closed);
                                _frmToolDataViewer.Dispose();
                            }
                            _frmToolDataViewer = null;

                            if (_safetyCtrl != null)
                                _safetyCtrl.ToolActivationChanged -= new EventHandler(_safetyCtrl_ToolActivationChanged);

                            if (_toolAreaLimits != null)
                                _toolAreaLimits.Clear();
                            _toolAreaLimits = null;

                            if (components != null)
                                components.Dispose();
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.HandleException(this, "Dispose", ex);
                        }
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }
        #endregion


        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. The grid-lines and tool-lines buttons get two image states each (0 and
        /// 1) plus an undefined state, and the click handlers switch between them through
        /// SelectedStateValue.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewToolGraphic));
            StateObject gridLinesState0 = new StateObject(0);
            StateObject gridLinesState1 = new StateObject(1);
            StateObject gridLinesUndefinedState = new StateObject(null);
            StateObject toolLinesState0 = new StateObject(0);
            StateObject toolLinesState1 = new StateObject(1);
            StateObject toolLinesUndefinedState = new StateObject(null);
            btnGridLines = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
            mnuPrevTool = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            mnuPlanView = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            mnuPlanXY = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            mnuPlanXZ = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            mnuPlanYZ = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            mnuNextTool = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            mnuDetails = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            mnuBack = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            btnToolLines = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
            btnZoomIn = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
            btnZoomOut = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
            btnZoomAll = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
            lblRobotPosition = new TpsLabel();
            txtRobotPosition = new TpsLabel();
            txtTCPName = new TpsLabel();
            lblCurrentTool = new TpsLabel();
            panInfo = new System.Windows.Forms.Panel();
            lblTCPName = new TpsLabel();
            txtActiveTool = new TpsLabel();
            lblActiveTool = new TpsLabel();
            panInfo.SuspendLayout();
            SuspendLayout();
            // 
            // btnGridLines
            // 
            btnGridLines.AllowMultipleStates = true;
            btnGridLines.BackColor = System.Drawing.SystemColors.Control;
            btnGridLines.BackgroundImage = null;
            btnGridLines.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            btnGridLines.Font = TpsFont.Font12b;
            btnGridLines.Image = (System.Drawing.Image)resources.GetObject("btnGridLines.Image");
            btnGridLines.Location = new System.Drawing.Point(589, 77);
            btnGridLines.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            btnGridLines.Size = new System.Drawing.Size(48, 48);
            gridLinesState0.Add("Image", (System.Drawing.Bitmap)resources.GetObject("btnGridLines.States"));
            gridLinesState1.Add("Image", (System.Drawing.Bitmap)resources.GetObject("btnGridLines.States1"));
            btnGridLines.States.Add(gridLinesState0);
            btnGridLines.States.Add(gridLinesState1);
            btnGridLines.TabIndex = 4;
            btnGridLines.Text = "";
            btnGridLines.TextAlign = ContentAlignmentDRAVEVIO.MiddleCenter;
            gridLinesUndefinedState.Add("Image", (System.Drawing.Bitmap)resources.GetObject("btnGridLines.UndefinedState"));
            btnGridLines.UndefinedState = gridLinesUndefinedState;
            btnGridLines.Click += new EventHandler(btnGridLines_Click);
            // 
            // mnuPrevTool
            // 
            mnuPrevTool.Checked = false;
            mnuPrevTool.DockToRight = false;
            mnuPrevTool.Enabled = true;
            mnuPrevTool.Image = null;
            mnuPrevTool.ImageSelected = null;
            mnuPrevTool.Index = 0;
            mnuPrevTool.Pressed = false;
            mnuPrevTool.Text = "<<Tool";
            mnuPrevTool.Width = 128;
            // 
            // mnuPlanView
            // 
            mnuPlanView.Checked = false;
            mnuPlanView.DockToRight = false;
            mnuPlanView.Enabled = true;
            mnuPlanView.Image = null;
            mnuPlanView.ImageSelected = null;
            mnuPlanView.Index = 2;
            mnuPlanView.MenuItems.Add(mnuPlanXY);
            mnuPlanView.MenuItems.Add(mnuPlanXZ);
            mnuPlanView.MenuItems.Add(mnuPlanYZ);
            mnuPlanView.Pressed = false;
            mnuPlanView.Text = "Plane";
            mnuPlanView.Width = 128;
            // 
            // mnuPlanXY
            // 
            mnuPlanXY.Checked = false;
            mnuPlanXY.DockToRight = false;
            mnuPlanXY.Enabled = true;
            mnuPlanXY.Image = null;
            mnuPlanXY.ImageSelected = null;
            mnuPlanXY.Index = 0;
            mnuPlanXY.Pressed = false;
            mnuPlanXY.Text = "Plane XY";
            mnuPlanXY.Width = 128;
            // 
            // mnuPlanXZ
            // 
            mnuPlanXZ.Checked = false;
            mnuPlanXZ.DockToRight = false;
            mnuPlanXZ.Enabled = true;
            mnuPlanXZ.Image = null;
            mnuPlanXZ.ImageSelected = null;
            mnuPlanXZ.Index = 1;
            mnuPlanXZ.Pressed = false;
            mnuPlanXZ.Text = "Plane XZ";
            mnuPlanXZ.Width = 128;
            // 
            // mnuPlanYZ
            // 
            mnuPlanYZ.Checked = false;
            mnuPlanYZ.DockToRight = false;
            mnuPlanYZ.Enabled = true;
            mnuPlanYZ.Image = null;
            mnuPlanYZ.ImageSelected = null;
            mnuPlanYZ.Index = 2;
            mnuPlanYZ.Pressed = false;
            mnuPlanYZ.Text = "Plane YZ";
            mnuPlanYZ.Width = 128;
            // 
            // mnuNextTool
            // 
            mnuNextTool.Checked = false;
            mnuNextTool.DockToRight = false;
            mnuNextTool.Enabled = true;
            mnuNextTool.Image = null;
            mnuNextTool.ImageSelected = null;
            mnuNextTool.Index = 1;
            mnuNextTool.Pressed = false;
            mnuNextTool.Text = "Tool>>";
            mnuNextTool.Width = 128;
            // 
            // mnuDetails
            // 
            mnuDetails.Checked = false;
            mnuDetails.DockToRight = false;
            mnuDetails.Enabled = true;
            mnuDetails.Image = (System.Drawing.Image)resources.GetObject("mnuDetails.Image");
            mnuDetails.ImageSelected = null;
            mnuDetails.Index = 3;
            mnuDetails.Pressed = false;
            mnuDetails.Width = 128;
            // 
            // mnuBack
            // 
            mnuBack.Checked = false;
            mnuBack.DockToRight = false;
            mnuBack.Enabled = true;
            mnuBack.Image = (System.Drawing.Image)resources.GetObject("mnuBack.Image");
            mnuBack.ImageSelected = null;
            mnuBack.Index = 4;
            mnuBack.Pressed = false;
            mnuBack.Width = 128;
            // 
            // btnToolLines
            // 
            btnToolLines.AllowMultipleStates = true;
            btnToolLines.BackColor = System.Drawing.SystemColors.Control;
            btnToolLines.BackgroundImage = null;
            btnToolLines.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            btnToolLines.Font = TpsFont.Font12b;
            btnToolLines.Image = (System.Drawing.Image)resources.GetObject("btnToolLines.Image");
            btnToolLines.Location = new System.Drawing.Point(589, 131);
            btnToolLines.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            btnToolLines.Size = new System.Drawing.Size(48, 48);
            toolLinesState0.Add("Image", (System.Drawing.Bitmap)resources.GetObject("btnToolLines.States"));
            toolLinesState1.Add("Image", (System.Drawing.Bitmap)resources.GetObject("btnToolLines.States1"));
            btnToolLines.States.Add(toolLinesState0);
            btnToolLines.States.Add(toolLinesState1);
            btnToolLines.TabIndex = 6;
            btnToolLines.Text = "";
            btnToolLines.TextAlign = ContentAlignmentDRAVEVIO.MiddleCenter;
            toolLinesUndefinedState.Add("Image", (System.Drawing.Bitmap)resources.GetObject("btnToolLines.UndefinedState"));
            btnToolLines.UndefinedState = toolLinesUndefinedState;
            btnToolLines.Click += new EventHandler(btnToolLines_Click);
            // 
            // btnZoomIn
            // 
            btnZoomIn.BackColor = System.Drawing.SystemColors.Control;
            btnZoomIn.BackgroundImage = null;
            btnZoomIn.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            btnZoomIn.Font = TpsFont.Font12b;
            btnZoomIn.Image = (System.Drawing.Image)resources.GetObject("btnZoomIn.Image");
            btnZoomIn.Location = new System.Drawing.Point(589, 185);
            btnZoomIn.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            btnZoomIn.Size = new System.Drawing.Size(48, 48);
            btnZoomIn.TabIndex = 7;
            btnZoomIn.Text = "";
            btnZoomIn.TextAlign = ContentAlignmentDRAVEVIO.MiddleCenter;
            btnZoomIn.Click += new EventHandler(btnZoomIn_Click);
            // 
            // btnZoomOut
            // 
            btnZoomOut.BackColor = System.Drawing.SystemColors.Control;
            btnZoomOut.BackgroundImage = null;
            btnZoomOut.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            btnZoomOut.Font = TpsFont.Font12b;
            btnZoomOut.Image = (System.Drawing.Image)resources.GetObject("btnZoomOut.Image");
            btnZoomOut.Location = new System.Drawing.Point(589, 239);
            btnZoomOut.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            btnZoomOut.Size = new System.Drawing.Size(48, 48);
            btnZoomOut.TabIndex = 8;
            btnZoomOut.Text = "";
            btnZoomOut.TextAlign = ContentAlignmentDRAVEVIO.MiddleCenter;
            btnZoomOut.Click += new EventHandler(btnZoomOut_Click);
            // 
            // btnZoomAll
            // 
            btnZoomAll.BackColor = System.Drawing.SystemColors.Control;
            btnZoomAll.BackgroundImage = null;
            btnZoomAll.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            btnZoomAll.Font = TpsFont.Font12b;
            btnZoomAll.Image = (System.Drawing.Image)resources.GetObject("btnZoomAll.Image");
            btnZoomAll.Location = new System.Drawing.Point(589, 293);
            btnZoomAll.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            btnZoomAll.Size = new System.Drawing.Size(48, 48);
            btnZoomAll.TabIndex = 9;
            btnZoomAll.Text = "";
            btnZoomAll.TextAlign = ContentAlignmentDRAVEVIO.MiddleCenter;
            btnZoomAll.Click += new EventHandler(btnZoomAll_Click);
            // 
            // lblRobotPosition
            // 
            lblRobotPosition.BackColor = System.Drawing.Color.Silver;
            lblRobotPosition.BorderStyle = System.Windows.Forms.BorderStyle.None;
            lblRobotPosition.Font = TpsFont.Font10b;
            lblRobotPosition.Location = new System.Drawing.Point(278, 6);
            lblRobotPosition.Multiline = true;
            lblRobotPosition.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            lblRobotPosition.Size = new System.Drawing.Size(160, 18);
            lblRobotPosition.TabIndex = 3;
            lblRobotPosition.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            lblRobotPosition.Title = "Tool position 8:";
            // 
            // txtRobotPosition
            // 
            txtRobotPosition.BackColor = System.Drawing.Color.Silver;
            txtRobotPosition.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtRobotPosition.Font = TpsFont.Font10;
            txtRobotPosition.Location = new System.Drawing.Point(444, 6);
            txtRobotPosition.Multiline = true;
            txtRobotPosition.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            txtRobotPosition.Size = new System.Drawing.Size(190, 18);
            txtRobotPosition.TabIndex = 0;
            txtRobotPosition.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            txtRobotPosition.Title = "[1000.00,2000.00, 1000.00]";
            // 
            // txtTCPName
            // 
            txtTCPName.BackColor = System.Drawing.Color.Silver;
            txtTCPName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtTCPName.Font = TpsFont.Font10;
            txtTCPName.Location = new System.Drawing.Point(179, 6);
            txtTCPName.Multiline = true;
            txtTCPName.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            txtTCPName.Size = new System.Drawing.Size(129, 18);
            txtTCPName.TabIndex = 1;
            txtTCPName.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            txtTCPName.Title = "tool0";
            // 
            // lblCurrentTool
            // 
            lblCurrentTool.BackColor = System.Drawing.Color.Silver;
            lblCurrentTool.BorderStyle = System.Windows.Forms.BorderStyle.None;
            lblCurrentTool.Font = TpsFont.Font12b;
            lblCurrentTool.Location = new System.Drawing.Point(3, 6);
            lblCurrentTool.Multiline = true;
            lblCurrentTool.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            lblCurrentTool.Size = new System.Drawing.Size(85, 18);
            lblCurrentTool.TabIndex = 2;
            lblCurrentTool.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            lblCurrentTool.Title = "Tool 00";
            // 
            // panInfo
            // 
            panInfo.BackColor = System.Drawing.Color.Silver;
            panInfo.Controls.Add(lblRobotPosition);
            panInfo.Controls.Add(txtTCPName);
            panInfo.Controls.Add(lblTCPName);
            panInfo.Controls.Add(txtRobotPosition);
            panInfo.Controls.Add(lblCurrentTool);
            panInfo.Location = new System.Drawing.Point(0, 25);
            panInfo.Name = "panInfo";
            panInfo.Size = new System.Drawing.Size(639, 30);
            // 
            // lblTCPName
            // 
            lblTCPName.BackColor = System.Drawing.Color.Silver;
            lblTCPName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            lblTCPName.Font = TpsFont.Font10b;
            lblTCPName.Location = new System.Drawing.Point(89, 6);
            lblTCPName.Multiline = true;
            lblTCPName.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            lblTCPName.Size = new System.Drawing.Size(84, 18);
            lblTCPName.TabIndex = 4;
            lblTCPName.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            lblTCPName.Title = "Tooldata:";
            // 
            // txtActiveTool
            // 
            txtActiveTool.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtActiveTool.Font = TpsFont.Font10b;
            txtActiveTool.Location = new System.Drawing.Point(600, 3);
            txtActiveTool.Multiline = true;
            txtActiveTool.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            txtActiveTool.Size = new System.Drawing.Size(35, 18);
            txtActiveTool.TabIndex = 12;
            txtActiveTool.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            txtActiveTool.Title = "01";
            // 
            // lblActiveTool
            // 
            lblActiveTool.BorderStyle = System.Windows.Forms.BorderStyle.None;
            lblActiveTool.Font = TpsFont.Font10b;
            lblActiveTool.Location = new System.Drawing.Point(266, 3);
            lblActiveTool.Multiline = true;
            lblActiveTool.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            lblActiveTool.Size = new System.Drawing.Size(334, 18);
            lblActiveTool.TabIndex = 13;
            lblActiveTool.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            lblActiveTool.Title = "Active Tool:";
            // 
            // ViewToolGraphic
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            Controls.Add(txtActiveTool);
            Controls.Add(lblActiveTool);
            Controls.Add(panInfo);
            Controls.Add(btnZoomAll);
            Controls.Add(btnZoomOut);
            Controls.Add(btnZoomIn);
            Controls.Add(btnToolLines);
            Controls.Add(btnGridLines);
            MainMenu.MenuItems.Add(mnuPrevTool);
            MainMenu.MenuItems.Add(mnuNextTool);
            MainMenu.MenuItems.Add(mnuPlanView);
            MainMenu.MenuItems.Add(mnuDetails);
            MainMenu.MenuItems.Add(mnuBack);
            Size = new System.Drawing.Size(640, 390);
            Controls.SetChildIndex(btnGridLines, 0);
            Controls.SetChildIndex(btnToolLines, 0);
            Controls.SetChildIndex(btnZoomIn, 0);
            Controls.SetChildIndex(btnZoomOut, 0);
            Controls.SetChildIndex(btnZoomAll, 0);
            Controls.SetChildIndex(panInfo, 0);
            Controls.SetChildIndex(lblActiveTool, 0);
            Controls.SetChildIndex(txtActiveTool, 0);
            panInfo.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion


        #region ITpsViewActivation Members

        /// <summary>
        /// Activates the canvas and any open detail form, subscribes to SafetyViolationChanged,
        /// then redraws and refreshes the active-tool label. Each call adds the handler again, so
        /// every call needs a matching Deactivate.
        /// </summary>
        public void Activate()
        {
            try
            {
                if (_picCanvas != null)
                    _picCanvas.Activate();

                if (_frmToolDataViewer != null)
                    _frmToolDataViewer.Activate();
                if (_safetyCtrl != null)
                {
                    _safetyCtrl.SafetyViolationChanged += new EventHandler(_safetyCtrl_ZoneViolationChanged);
                }

                //	Ensure visibility also after possibly being closed
                if (_picCanvas != null)
                    _picCanvas.UpdateGraphic(true);
                
                // Refreshes the colors here, because violations that happened while the form was
                // deactivated raised no event to this form.
                UpdateActiveTool();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Activate", ex);
            }
        }

        /// <summary>
        /// Mirrors Activate: it deactivates the canvas and detail form and removes the violation
        /// handler, so a deactivated view receives no updates.
        /// </summary>
        public void Deactivate()
        {
            try
            {
                if (_picCanvas != null)
                    _picCanvas.Deactivate();

                if (_frmToolDataViewer != null)
                    _frmToolDataViewer.Deactivate();
                if (_safetyCtrl != null)
                {
                    _safetyCtrl.SafetyViolationChanged -= new EventHandler(_safetyCtrl_ZoneViolationChanged);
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
