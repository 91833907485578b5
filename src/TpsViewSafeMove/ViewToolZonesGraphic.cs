/*
 * Shows the configured tool zones and the live tool position on a drawing canvas, and lets the
 * user choose the plane, depth, zoom, rotation and which zones are drawn. The constructor builds
 * the canvas, the zone menus and the labels, then calls Activate, which subscribes to
 * safety-controller, controller and robot-task events that Deactivate later removes. A periodic
 * thread-pool timer redraws the canvas while AutoUpdate is on and the cached controller state is
 * MotorsOn. Most handlers stop that timer, change the canvas or the static Transform settings
 * (Plane, Depth3D, ViewXYRotation), and restart the timer through UpdateGraphic or a finally
 * block. Two form timers run the press-and-hold activation of auto update and its switch-off after
 * five minutes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.SafeMove;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Drawing2D;
using Button = DRAVEVIO.Robotics.Tps.Windows.Forms.Button;
using GroupBox = DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;
using RadioButton = DRAVEVIO.Robotics.Tps.Windows.Forms.RadioButton;
using Timer = System.Threading.Timer;

namespace TpsViewSafeMove
{
  // ---------------------------------------------------------------------------------------------------------
  /// <summary>
  ///   ViewToolZonesGraphic shows the Tool Zones inside the working area of the safety controller.
  /// </summary>
  public class ViewToolZonesGraphic : TpsForm, ITpsViewActivation
  {
    #region Declaration

    /// <summary>
    /// The depth value is snapped to multiples of DepthSmallStep, and the single-step depth buttons
    /// move it by this amount. The double-step buttons move it by DepthBigStep.
    /// </summary>
    private const int DepthSmallStep = 100;
    private const int DepthBigStep   = 1000;

    /// <summary>View and canvas for tool zones</summary>
    private CanvasToolZones        _picCanvas;   
     /// <summary>Reference to the safety controller</summary>
    private SafetyCtrl             _safetyCtrl;
    /// <summary>Menu items for different zones</summary>
    private List<MenuItem>         _mnuZoneList;
    /// <summary>Flag for supervision type STZ or MTZ</summary>
    private readonly ZoneType      _zoneType;
    /// <summary>Detailed table for defined zones</summary>
    private ViewToolZoneData       _frmToolZoneData;

    /// <summary>Automatic update of the Tool Zone graphic</summary>
    private bool _bAutoUpdate;
    /// <summary>
    /// In milliseconds. It is used both as the first delay and as the period of _timUpdateGraphic,
    /// so a redraw starts 800 ms after the timer is created.
    /// </summary>
    private const int UpdateInterval = 800;

    /// <summary>
    /// _iDepthAxisMax is the end of the depth range that the "up" buttons move toward, and
    /// _iDepthAxisMin is the other end. SetDepthSlider sets Max below Min for the XZR and YZ
    /// planes, so code that uses them checks which one is larger before it clamps or steps.
    /// </summary>
    private int _iDepthAxisValue;
    private int _iDepthAxisMax;
    private int _iDepthAxisMin;
    /// <summary>
    /// Centres text horizontally and vertically for the labels drawn in panDepthLevel_Paint. It is
    /// released in Dispose.
    /// </summary>
    private StringFormat _stringFormat;
    /// <summary>
    /// Holds "X" or "Y", set by SetDepthSlider and drawn as the axis name in the depth panel.
    /// </summary>
    private string _strDepthAxis;
    private System.ComponentModel.IContainer components;
    private MenuItem mnuZones;
    private MenuItem mnuViewSelect;
    private MenuItem mnuDetails;
    private MenuItem mnuBack;
    private MenuItem mnuViewXY;
    private MenuItem mnuViewXZ;
    private MenuItem mnuViewYZ;
    private MenuItem mnuShowViolatedZone;
    private MenuItem mnuZoneHideAll;
    private MenuItem mnuZoneSelectAll;
    private MenuItem mnuSettings;
    private MenuItem mnuToolText;
    private MenuItem mnuGridLines;
    private MenuItem mnuWorldCoord;
    private MenuItem mnuToolPositions;
    private MenuItem mnuViewXZR;
    private MenuItem mnuViewYZR;
    private MenuItem mnuZoneText;
    private MenuItem mnuViewXYrotation;
    private GroupBox grpViewXYrotation;
    private Button btnZoomTCP;
    private Button btnZoomIn;
    private Button btnZoomOut;
    private Button btnZoomAll;
    private Button btnUpdate;
    private Button btnDepthDownMax;
    private Button btnDepthDown;
    private Button btnDepthUp;
    private Button btnDepthUpMax;
    private RadioButton radViewXYRot_180deg;
    private RadioButton radViewXYRot_270deg;
    private RadioButton radViewXYRot_90deg;
    private RadioButton radViewXYRot_0deg;
    private Button btnCloseRotXYDialog;
    private TpsLabel txtActiveTool;
    private TpsLabel lblActiveTool;
    private TpsLabel lblTCP;
    private TpsLabel txtTCP_X;
    private TpsLabel txtViolation;
    private TpsLabel lblTCP_Z;
    private TpsLabel lblTCP_Y;
    private TpsLabel txtTCP_Z;
    private TpsLabel txtTCP_Y;
    private TpsLabel lblTCP_X;
    private TpsLabel lblTimerInfo;
    private System.Windows.Forms.Panel panDepthLevel;
    private System.Windows.Forms.Panel panInfo;
    private System.Windows.Forms.Panel panUpdateInfo;
    private System.Windows.Forms.Panel panDepthView;
    /// <summary>
    /// Runs for 1500 ms after the update button is pressed while auto update is off. If the button
    /// is still held when it ticks, auto update is switched on.
    /// </summary>
    private System.Windows.Forms.Timer timActivateTimer;
    /// <summary>
    /// Interval 300000 ms. It is enabled together with AutoUpdate and switches auto update off
    /// again when it ticks.
    /// </summary>
    private System.Windows.Forms.Timer timStopTimer;

    /// <summary>
    /// Null whenever periodic updating is stopped. StartUpdateTimer creates it only when it is
    /// null, so repeated start calls never stack several timers.
    /// </summary>
    private Timer _timUpdateGraphic;
    /// <summary>
    /// The last known controller state. StartUpdateTimer only creates the periodic timer when this
    /// is MotorsOn.
    /// </summary>
    private ControllerState _ctrlstate;

    #endregion Declaration

    #region Constructors

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    ///   Hide the constructor due to the exception handling in initialize.
    /// </summary>
    private ViewToolZonesGraphic() :
      base()
    {
      
      // The wait cursor is reset in the finally block of the public constructor, which is the only
      // caller of this constructor.
      Cursor.Current = Cursors.WaitCursor;
      InitializeComponent();
      // Both alignments are set to Center, so each depth-panel label is centred on the x and y
      // point it is drawn at.
      this._stringFormat           = new StringFormat();
      this._stringFormat.Alignment = StringAlignment.Center;
      this._stringFormat.LineAlignment = StringAlignment.Center; 
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    ///   ViewToolZonesGraphic shows the Tool Zones inside the working area of the safety controller.
    /// </summary>
    /// <param name="safetyCtrl">Reference to the safety controller instance.</param>
    /// <param name="zonetype">Type of supervision and Type of zone to display.</param>
    public ViewToolZonesGraphic(SafetyCtrl safetyCtrl, ZoneType zonetype) :
      this()
    {
      // Every setup step runs in this try block. A failure is passed to
      // ExceptionHandler.ReThrowException with this method's name, and the finally block restores
      // the cursor in every case.
      try
      {
        this._safetyCtrl = safetyCtrl;
        this._zoneType   = zonetype;
        this.InitializeText();
        // The state is read here so it exists before Activate runs. Activate reads it again after
        // subscribing to state changes.
        this._ctrlstate = this._safetyCtrl.Controller.CtrlStatus;
        
        // Transform is static and read by the canvas, so the stored rotation of this safety
        // controller must be copied in before the canvas is built and zoomed.
        DRAVEVIO.Robotics.Drawing2D.Transform.ViewXYRotation = _safetyCtrl.ViewXYRotation;
        this.Text = string.Format("{0} ({1})", GRM.GetString(zonetype == ZoneType.STZ ? "TXT_TITLE_STZ" : "TXT_TITLE_MTZ"), _safetyCtrl.Name);
        // The canvas starts at (10,60) with size 570x280, which is the XY-plane layout. The other
        // planes move it to (60,60) with width 520 to leave the 50-pixel depth panel free.
        this._picCanvas          = new CanvasToolZones(safetyCtrl, zonetype);
        this._picCanvas.Location = new Point(10, 60);
        this._picCanvas.Size     = new System.Drawing.Size(570, 280);
        this._picCanvas.ZoomLimitReached += new DrawCanvas.ZoomLimitEventHandler(this._picCanvas_ZoomLimitReached);
        this._picCanvas.CanvasUpdated    += new EventHandler(this._picCanvas_CanvasUpdated);
        this._picCanvas.GraphicDepthChanged += new EventHandler(this._picCanvas_GraphicDepthChanged);
        // While the canvas runs its own update, the periodic timer is stopped, and it is restarted
        // when that update finishes. This keeps the timer callback from running over a canvas
        // update that is in progress.
        this._picCanvas.UpdateStarted += (a, b) => this.StopUpdateTimer();
        this._picCanvas.UpdateFinished += (a, b) => this.StartUpdateTimer();
        
        this.Controls.Add(this._picCanvas);
        // Index 0 puts the canvas at the top of the z-order, above the designer-placed controls
        // that share its area.
        this.Controls.SetChildIndex(this._picCanvas, 0);

        // This must run before UpdateZoneSelection and UpdateViolationInfo, because both iterate
        // _mnuZoneList, which is built here.
        this.CreateZoneMenus();
        this.mnuZoneSelectAll.Click += new EventHandler(this.mnuZoneSelectAll_Click);
        this.mnuZoneHideAll.Click   += new EventHandler(this.mnuZoneSelectNone_Click);
        this.mnuShowViolatedZone.Click += new EventHandler(this.mnuShowViolatedZone_Click);
        this.mnuViewXY.Click        += new EventHandler(this.mnuPlane_Click);
        this.mnuViewXZ.Click        += new EventHandler(this.mnuPlane_Click);
        this.mnuViewYZ.Click        += new EventHandler(this.mnuPlane_Click);
        this.mnuViewXZR.Click       += new EventHandler(this.mnuPlane_Click);
        this.mnuViewYZR.Click       += new EventHandler(this.mnuPlane_Click);
        this.mnuDetails.Click       += new EventHandler(this.mnuDetails_Click);
        this.mnuBack.Click          += new EventHandler(this.mnuBack_Click);
        this.mnuToolText.Click      += new EventHandler(this.mnuToolText_Click);
        this.mnuGridLines.Click     += new EventHandler(this.mnuGridLines_Click);
        this.mnuWorldCoord.Click    += new EventHandler(this.mnuWorldCoord_Click);
        this.mnuToolPositions.Click += new EventHandler(this.mnuToolPositions_Click);
        this.mnuZoneText.Click      += new EventHandler(this.mnuZoneText_Click);
        this.mnuViewXYrotation.Click += new EventHandler(MnuViewXYrotationClick);
        // The view menu keeps the entry of the current plane disabled, as mnuPlane_Click does, and
        // the form starts in the XY layout.
        this.mnuViewXY.Enabled = false;
        this.btnUpdate.SelectedStateValue = 0;
        // ToolGraphic can be null, so the tool-related menu checks are only taken from the canvas
        // when it exists. Otherwise they keep their designer value of unchecked.
        if(this._picCanvas.ToolGraphic != null)
        {
          this.mnuToolText.Checked      = this._picCanvas.ToolGraphic.ShowText;
        }
        this.mnuGridLines.Checked     = this._picCanvas.ShowGridLines;
        this.mnuWorldCoord.Checked    = this._picCanvas.ShowWorldCoordSystem;
        if(this._picCanvas.ToolGraphic != null)
        {
          this.mnuToolPositions.Checked = this._picCanvas.ToolGraphic.ShowToolPositions;
        }
        this.mnuZoneText.Checked      = this._picCanvas.ShowToolZoneText;

        // Puts the active tool label, the enabled state of the zone menus and the hidden rotation
        // panel into a consistent first state.
        this.UpdateActiveTool();
        this.UpdateZoneSelection();
        this.HideWorldRotZPanel();

        if(this._picCanvas.ToolGraphic != null)
        {
          this.txtTCP_X.Text = _picCanvas.ToolGraphic.TCP.X.ToString("f2",CultureInfo.InvariantCulture);
          this.txtTCP_Y.Text = _picCanvas.ToolGraphic.TCP.Y.ToString("f2",CultureInfo.InvariantCulture);
          this.txtTCP_Z.Text = _picCanvas.ToolGraphic.TCP.Z.ToString("f2",CultureInfo.InvariantCulture);
        }
        // XY has no depth axis, so the depth panel is shown only after SetDepthSlider runs for one
        // of the other planes.
        this.panDepthView.Visible = false;

        // AutoUpdate is false during Activate and ZoomTCP, so the StartUpdateTimer calls they
        // trigger do not create the periodic timer too early. Setting it true afterwards enables
        // the five-minute stop timer and starts periodic updates if the motors are on.
        this.AutoUpdate = false;
        this.Activate();
        this._picCanvas.ZoomTCP();
        this.AutoUpdate = true;
      }
      catch (Exception exc)
      {
        ExceptionHandler.ReThrowException(this, "ViewToolZonesGraphic", exc); 
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Sets the update button to one of three states from the auto-update flag and the controller:
    /// 1 when periodic updates run, 2 when auto update is on but there is no controller or the
    /// state is not MotorsOn, and 0 when auto update is off. In states 0 and 2 the timer is
    /// stopped.
    /// </summary>
    private void StartUpdateTimer()
    {
      try
      {
        if(this._bAutoUpdate)
        {
          if(this._safetyCtrl != null && this._safetyCtrl.Controller != null && this._ctrlstate == ControllerState.MotorsOn)
          {
            this.btnUpdate.SelectedStateIndex = 1;
            // This null check makes the method safe to call repeatedly. A running timer is kept
            // and keeps its current schedule.
            if(this._timUpdateGraphic == null)
            {
              this._timUpdateGraphic = new Timer(this.TimerUpdate, null, UpdateInterval, UpdateInterval);
            }
          }
          else
          {
            this.btnUpdate.SelectedStateIndex = 2;
            this.StopUpdateTimer();
          }
        }
        else
        {
          this.btnUpdate.SelectedStateIndex = 0;
          this.StopUpdateTimer();
        }
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "StartUpdateTimer", exc);
      }
    }

    /// <summary>
    /// Disposing and clearing the field is how the rest of the class detects a stopped timer, and
    /// the cleared field lets StartUpdateTimer create a new one.
    /// </summary>
    private void StopUpdateTimer()
    {
      try
      {
        if(this._timUpdateGraphic != null)
        {
          this._timUpdateGraphic.Dispose();
          this._timUpdateGraphic = null;
        }
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "StopUpdateTimer", exc);
      }
    }

    /// <summary>
    /// Runs on a thread-pool thread every UpdateInterval ms. It stops the timer first so that a
    /// slow canvas update is not entered again by the next tick, and it restarts the timer
    /// afterwards, which also re-checks AutoUpdate and the motor state.
    /// </summary>
    private void TimerUpdate(object state)
    {
      try
      {
        if(this.IsDisposed)
        {
          return;
        }
        this.StopUpdateTimer();
        // The lock on the form lets only one callback run the canvas update at a time, even if a
        // tick was already queued before the timer was stopped.
        lock(this)
        {
          this._picCanvas.InvokeGraphicUpdate();
        }
        this.StartUpdateTimer();
      }
      catch (ObjectDisposedException)
      {
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "TimerUpdate", exc);
      }
    }

    private void Controller_CrtlStateChanged(object sender, StateChangedEventArgs e)
    {
      try
      {
        // Controller events can arrive on another thread. The handler re-invokes itself on the UI
        // thread with the same arguments and returns, so the rest of the method only runs on the
        // UI thread.
        if(this.InvokeRequired)
        {
          this.Invoke(new EventHandler<StateChangedEventArgs>(this.Controller_CrtlStateChanged), new []{ sender, e });
          return;
        }
        // Re-evaluating the timer with the new state starts periodic updates when the motors go
        // on. Any other state shows button state 2 and stops the timer.
        this._ctrlstate = e.NewState;
        this.StartUpdateTimer();
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "Controller_CrtlStateChanged", exc); 
      }
    }

    private void RobotTask_ExecutionStateChanged(object sender, ExecutionStateChangedEventArgs e)
    {
      try
      {
        if(this.InvokeRequired)
        {
          this.Invoke(new ExecutionStateChangedEventHandler(this.RobotTask_ExecutionStateChanged), new []{ sender, e });
          return;
        }
        // Only the Stopped execution state is handled. The timer is stopped and one canvas update
        // is requested so the drawing reflects the position at the stop.
        if(e.ExecutionState == ExecutionState.Stopped)
        {
          this.StopUpdateTimer();
          this._picCanvas.InvokeGraphicUpdate();
        }
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "RobotTask_ExecutionStateChanged", exc); 
      }
    }

    private void Controller_CrtlOpModeChanged(object sender, OperatingModeChangedEventArgs e)
    {
      try
      {
        if(this.InvokeRequired)
        {
          this.Invoke(new EventHandler<OperatingModeChangedEventArgs>(this.Controller_CrtlOpModeChanged), new []{ sender, e });
          return;
        }
        // Any change of operating mode switches auto update off, which also disables the stop
        // timer and the periodic timer. The user must hold the update button again to restart it.
        this.AutoUpdate = false;
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "RobotTask_ExecutionStateChanged", exc); 
      }
    }

    private void _safetyCtrl_ToolActivationChanged(object sender, EventArgs e)
    {
      try
      {
        if(this.InvokeRequired)
        {
          this.Invoke(new EventHandler(this._safetyCtrl_ToolActivationChanged), new []{ sender, e });
          return;
        }
        this.UpdateActiveTool();
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "_safetyCtrl_ToolActivationChanged", exc);
      }
    }
    
    /// <summary>
    /// Each zoom button is enabled unless the canvas reports its limit. For example, zoomInLimit
    /// true with zoomOutLimit false disables Zoom In and keeps Zoom Out enabled.
    /// </summary>
    private void _picCanvas_ZoomLimitReached(bool zoomInLimit, bool zoomOutLimit)
    {
      this.btnZoomIn.Enabled  = !zoomInLimit;
      this.btnZoomOut.Enabled = !zoomOutLimit;
    }
    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    ///   Update the depth axis value panel
    /// </summary>
    private void _picCanvas_GraphicDepthChanged(object sender, EventArgs e)
    {
      // The canvas changed Transform.Depth3D, so the depth panel is synced to it. Setting
      // DepthAxisValue snaps, clamps, writes the value back and redraws.
      switch (DRAVEVIO.Robotics.Drawing2D.Transform.Plane)
      {
        case DrawingPlane.XZ:
        case DrawingPlane.XZR:
          this.DepthAxisValue = (int)Transform.Depth3D.Y;
          break;
        case DrawingPlane.YZ:
        case DrawingPlane.YZR:
          this.DepthAxisValue = (int)Transform.Depth3D.X;
          break;
        // XY has no depth axis, so nothing is synced.
        default:
          return;
      }
    }

    /// <summary>
    /// Fires only if the update button has been held for 1500 ms, because MouseUp disables this
    /// timer. The info panel is refreshed at once so it paints before AutoUpdate starts the
    /// periodic timer.
    /// </summary>
    private void timActivateTimer_Tick(object sender, System.EventArgs e)
    {
      try
      {
        this.timActivateTimer.Enabled = false;
        this.panUpdateInfo.Visible = true;
        this.panUpdateInfo.BringToFront();
        this.panUpdateInfo.Refresh();
        this.AutoUpdate = true;
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "timActivateTimer_Tick", exc);
      }
    }

    /// <summary>
    /// Ends auto update a fixed time after it was switched on. The IsDisposed check skips a tick
    /// that arrives after the form was released.
    /// </summary>
    private void timStopTimer_Tick(object sender, System.EventArgs e)
    {
      try
      {
        if(this.IsDisposed) 
        {
          return;
        }
        this.timStopTimer.Enabled = false;
        this.AutoUpdate = false;
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "timStopTimer_Tick", exc);
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    ///   Update the violation reason
    /// </summary>
    private void _safetyCtrl_ZoneViolationChanged(object sender, EventArgs e)
    {
      try
      {
        // Activate routes both SafetyViolationChanged and SafetyStatusChanged here. The handler is
        // marshalled to the UI thread before the labels are touched.
        if(this.InvokeRequired)
        {
          this.Invoke(new EventHandler(this._safetyCtrl_ZoneViolationChanged), new []{ sender, e });
          return;
        }
        this.UpdateViolationInfo();
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "_safetyCtrl_ZoneViolationChanged", exc);
      }
    }
    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    ///   Graphic update event to update the TCP position.
    /// </summary>
    private void _picCanvas_CanvasUpdated(object sender, EventArgs e)
    {

      try
      {
        // Nothing is updated when there is no tool graphic. Otherwise the call moves to the UI
        // thread before writing the labels.
        if(this._picCanvas.ToolGraphic != null)
        {
          if(this.InvokeRequired)
          {
            this.Invoke(new EventHandler(this._picCanvas_CanvasUpdated), new []{ sender, e });
            return;
          }
          // Two decimals with the invariant culture, so 1234.5 is shown as "1234.50" with a dot in
          // any UI language.
          this.txtTCP_X.Text = _picCanvas.ToolGraphic.TCP.X.ToString("f2",CultureInfo.InvariantCulture);
          this.txtTCP_Y.Text = _picCanvas.ToolGraphic.TCP.Y.ToString("f2",CultureInfo.InvariantCulture);
          this.txtTCP_Z.Text = _picCanvas.ToolGraphic.TCP.Z.ToString("f2",CultureInfo.InvariantCulture);
        }
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "_picCanvas_CanvasUpdated", exc);
      }
    }

    /// <summary>
    /// Draw the Update Info Panel
    /// </summary>
    private void panUpdateInfo_Paint(object sender, PaintEventArgs e)
    {
      try
      {
        // The rectangle is one pixel smaller than the panel, so the right and bottom edges of the
        // border fall inside the client area and are visible.
        if(sender is System.Windows.Forms.Panel)
        {
          using (Pen p = new Pen(Color.Black))
          {
            Rectangle r = new Rectangle(0, 0, (sender as System.Windows.Forms.Panel).Size.Width - 1, (sender as System.Windows.Forms.Panel).Size.Height - 1);
            e.Graphics.DrawRectangle(p, r);
          }
        }
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "panUpdateInfo_Paint", exc);
      }
    }
    #endregion Constructors

    #region Properties
    
    /// <summary>
    /// Reading returns the last stored value. Writing snaps and clamps the value, stores it in the
    /// Transform.Depth3D axis of the current plane, then repaints the depth panel and redraws the
    /// canvas.
    /// </summary>
    private int DepthAxisValue
    {
      get
      {
        return this._iDepthAxisValue;
      }
      set
      {
        try
        {
          // Integer division truncates toward zero, so the value snaps toward zero to a multiple
          // of 100. For example, 1250 becomes 1200 and -1250 becomes -1200.
          this._iDepthAxisValue = (value / ViewToolZonesGraphic.DepthSmallStep)*ViewToolZonesGraphic.DepthSmallStep;

          // The range can run in either direction, so the clamp picks its comparisons from which
          // end is larger. With min -1550 and max 1550, a value of -1600 stays -1600 after
          // snapping and is clamped to -1550, which is not a multiple of 100.
          if(this._iDepthAxisMin < this._iDepthAxisMax)
          {
            if(this._iDepthAxisValue > this._iDepthAxisMax) this._iDepthAxisValue = this._iDepthAxisMax;
            if(this._iDepthAxisValue < this._iDepthAxisMin) this._iDepthAxisValue = this._iDepthAxisMin;
          }
          else
          {
            // Reversed range. With min 2000 and max -1000, a value of 2500 is clamped down to 2000
            // and -1200 is raised to -1000.
            if(this._iDepthAxisValue < this._iDepthAxisMax) this._iDepthAxisValue = this._iDepthAxisMax;
            if(this._iDepthAxisValue > this._iDepthAxisMin) this._iDepthAxisValue = this._iDepthAxisMin;
          }
          // XZ planes look along Y and YZ planes look along X, so the depth goes into that
          // coordinate of Depth3D.
          switch (DRAVEVIO.Robotics.Drawing2D.Transform.Plane)
          {
            case DrawingPlane.XZ:
            case DrawingPlane.XZR:
              Transform.Depth3D.Y = this._iDepthAxisValue;
              break;
            case DrawingPlane.YZ:
            case DrawingPlane.YZR:
              Transform.Depth3D.X = this._iDepthAxisValue;
              break;
            // In the XY plane nothing is stored and the panel is not repainted or redrawn,
            // although the field already holds the new value.
            default:
              return;
          }
          this.panDepthLevel.Invalidate();
          this.UpdateGraphic(true);
        }
        catch(Exception exc)
        {
          ExceptionHandler.ReThrowException(this, "DepthAxisValue.set", exc);
        }
      }
    }

    /// <summary>
    /// "Up" always moves toward _iDepthAxisMax, so the sign of the step follows the direction of
    /// the range. For example, with min 2000 and max -1000 (XZR), one press subtracts 1000.
    /// Clamping in the setter stops at the limit.
    /// </summary>
    private void btnDepthUpMax_Click(object sender, System.EventArgs e)
    {
      try
      {
        if(this._iDepthAxisMin < this._iDepthAxisMax)
        {
          this.DepthAxisValue += ViewToolZonesGraphic.DepthBigStep;

        }
        else
        {
          this.DepthAxisValue -= ViewToolZonesGraphic.DepthBigStep;
        }
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLZONE_ERR_DEPTH_CHANGE"), exc);
      }
    }

    /// <summary>
    /// Single step toward _iDepthAxisMax. Any failure from the setter is shown to the user in an
    /// error dialog.
    /// </summary>
    private void btnDepthUp_Click(object sender, System.EventArgs e)
    {
      try
      {
        if(this._iDepthAxisMin < this._iDepthAxisMax)
        {
          this.DepthAxisValue += ViewToolZonesGraphic.DepthSmallStep;

        }
        else
        {
          this.DepthAxisValue -= ViewToolZonesGraphic.DepthSmallStep;
        }
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLZONE_ERR_DEPTH_CHANGE"), exc);
      }
    }

    /// <summary>
    /// Single step toward _iDepthAxisMin, with the same direction rule as the up buttons.
    /// </summary>
    private void btnDepthDown_Click(object sender, System.EventArgs e)
    {
      try
      {
        if(this._iDepthAxisMin < this._iDepthAxisMax)
        {
          this.DepthAxisValue -= ViewToolZonesGraphic.DepthSmallStep;

        }
        else
        {
          this.DepthAxisValue += ViewToolZonesGraphic.DepthSmallStep;
        }
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLZONE_ERR_DEPTH_CHANGE"), exc);
      }
    }

    /// <summary>
    /// Big step toward _iDepthAxisMin, clamped by the setter at that limit.
    /// </summary>
    private void btnDepthDownMax_Click(object sender, System.EventArgs e)
    {
      try
      {
        if(this._iDepthAxisMin < this._iDepthAxisMax)
        {
          this.DepthAxisValue -= ViewToolZonesGraphic.DepthBigStep;

        }
        else
        {
          this.DepthAxisValue += ViewToolZonesGraphic.DepthBigStep;
        }
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLZONE_ERR_DEPTH_CHANGE"), exc);
      }
    }

    /// <summary>
    /// Draws the depth gauge. The blue fill grows from the top as the value moves away from
    /// _iDepthAxisMax, then the title, the axis name and the value are written over it, and finally
    /// a border.
    /// </summary>
    private void panDepthLevel_Paint(object sender, PaintEventArgs e)
    {
      try
      {
        if(sender is System.Windows.Forms.Panel)
        {
          using (Pen p = new Pen(Color.Black))
          {
            using(SolidBrush sb = new SolidBrush(Color.DeepSkyBlue))
            {
              // Fill height = |height × (max − value) / (max − min)|, with integer division. With
              // a height of 60, min 0, max 2000 and value 500, this is 60 × 1500 / 2000 = 45. A
              // zero range gives 0, which avoids dividing by zero.
              int yPos = this._iDepthAxisMax - this._iDepthAxisMin == 0 ? 0 : Math.Abs(this.panDepthLevel.Height*(this._iDepthAxisMax - this._iDepthAxisValue)/(this._iDepthAxisMax - this._iDepthAxisMin));
              Point[] points = new []{ new Point(0, 0), new Point(this.panDepthLevel.Width, 0), new Point(this.panDepthLevel.Width, yPos), new Point(0, yPos) };
              e.Graphics.FillPolygon(sb, points);
              // The brush is reused for the text, so its colour changes after the fill. The text
              // is drawn after the fill so it stays on top.
              sb.Color = Color.Black;
              e.Graphics.DrawString(GRM.GetString("TXT_TOOLZONE_DEPTH"), TpsFont.Font9b, sb, this.panDepthLevel.Width/2f , 10f , this._stringFormat);
              e.Graphics.DrawString(this._strDepthAxis, TpsFont.Font9b, sb, this.panDepthLevel.Width/2f , 25f, this._stringFormat);
              e.Graphics.DrawString(this._iDepthAxisValue.ToString(CultureInfo.InvariantCulture), TpsFont.Font9, sb, this.panDepthLevel.Width/2f , 47f, this._stringFormat);

              // The border is drawn last so the fill cannot cover it.
              Rectangle r = new Rectangle(0, 0, (sender as System.Windows.Forms.Panel).Size.Width - 1, (sender as System.Windows.Forms.Panel).Size.Height - 1);
              e.Graphics.DrawRectangle(p, r);
            }
          }
        }
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "panDepthLevel_Paint", exc);
      }
    }

    /// <summary>
    /// Property for update graph automatically.
    /// </summary>
    private bool AutoUpdate
    {
      get { return this._bAutoUpdate; }
      set
      {
        try
        {
          // The flag is stored before StartUpdateTimer runs, because that method reads it to
          // decide whether to start or stop the periodic timer. The stop timer follows the flag,
          // so it counts only while auto update is on.
          this._bAutoUpdate = value;
          this.timStopTimer.Enabled = value;
          this.StartUpdateTimer();
        }
        catch(Exception exc)
        {
          ExceptionHandler.ReThrowException(this, "AutoUpdate.set",exc); 
        }
      }
    }
    #endregion Properties

    #region Methods
    /// <summary>
    /// Must run after _safetyCtrl is assigned, because the rotation menu text and SetViewMenuText
    /// read its ViewXYRotation.
    /// </summary>
    private void InitializeText()
    {
      this.mnuZones.Text          = GRM.GetString("TXT_TOOLVIEW_MENU_ZONES");
      this.mnuZoneHideAll.Text    = GRM.GetString("TXT_TOOLVIEW_MENU_HIDEZONES");
      this.mnuZoneSelectAll.Text  = GRM.GetString("TXT_TOOLVIEW_MENU_SHOWZONES");
      this.mnuShowViolatedZone.Text = GRM.GetString("TXT_TOOLVIEW_MENU_SHOWVIOLATEDZONES");
      this.mnuViewSelect.Text     = GRM.GetString("TXT_TOOLVIEW_PLAN_VIEW");
      this.mnuViewXY.Text         = GRM.GetString("TXT_TOOLZONE_PLAN_XY");

      this.lblTCP.Title           = GRM.GetString("TXT_TOOLVIEW_TCP");
      this.lblActiveTool.Title    = GRM.GetString("TXT_TOOLVIEW_ACTIVETOOL");
      this.mnuZoneText.Text       = GRM.GetString("TXT_TOOLVIEW_SHOW_ZONETEXT");
      this.mnuToolText.Text       = GRM.GetString("TXT_TOOLVIEW_SHOW_TOOLTEXT");
      this.mnuToolPositions.Text  = GRM.GetString("TXT_TOOLVIEW_SHOW_TOOLPOS");
      this.mnuGridLines.Text      = GRM.GetString("TXT_TOOLVIEW_SHOW_GRIDLINE");
      this.mnuWorldCoord.Text     = GRM.GetString("TXT_TOOLVIEW_SHOW_WORLDCOORD");
      this.lblTimerInfo.Title     = GRM.GetString("TXT_TOOLVIEW_UPDATE_TIMER_ACTIVE");
      this.grpViewXYrotation.Title      = GRM.GetString("TXT_TOOLZONE_GRP_VIEW_XY_ROT");
      // The localized format string receives the stored rotation angle as its first argument.
      this.mnuViewXYrotation.Text       = string.Format(GRM.GetString("TXT_TOOLZONE_MENU_VIEW_XY_ROT"), this._safetyCtrl.ViewXYRotation);

      this.txtTCP_X.Title         = "0.00";
      this.txtTCP_Z.Title         = "0.00";
      this.txtTCP_Y.Title         = "0.00";
      this.txtViolation.Title     = "";
      // The four side-view menu labels depend on the current XY rotation, so they are set here and
      // again whenever the rotation changes.
      this.SetViewMenuText();
    }
    
    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Update the graphic canvas with updating of the Tool Zones.
    /// </summary>
    private void UpdateGraphic(bool redrawAll)
    {
      try
      {
        // The timer is stopped so that a tick cannot run alongside this explicit redraw. The
        // finally block restarts it even when the redraw fails, subject to AutoUpdate and the
        // motor state.
        this.StopUpdateTimer();
        this._picCanvas.UpdateGraphic(redrawAll);
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "UpdateGraphic", exc);
      }
      finally
      {
        this.StartUpdateTimer();
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Updates the zone violation info string. Shows only one violation.
    /// </summary>
    private void UpdateViolationInfo()
    {
      try
      {
        // A violation is shown when the zone-violation flag is set or the reason text is not
        // empty.
        string info = this._safetyCtrl.SafetyViolationReason;

        if(this._safetyCtrl.ToolZoneViolated || info != string.Empty)
        {
          this.txtViolation.Text    = info;
          this.txtViolation.Visible = true;
          this.mnuShowViolatedZone.Enabled = true;
          this.lblActiveTool.ForeColor = Color.Red;
          this.txtActiveTool.ForeColor = Color.Red;
          // Only STZ views react by narrowing the drawn zones. Each zone menu is checked only
          // where the canvas reports that zone as violated, then the menus and the graphic are
          // refreshed. MTZ views only change the text and the colours.
          if (this._zoneType == ZoneType.STZ)
          {
            this.StopUpdateTimer();
            foreach (MenuItem mnu in this._mnuZoneList)
            {
              mnu.Checked = this._picCanvas.ShowViolatedToolZone(mnu.Text, false);
            }
            this.UpdateZoneSelection();
            this.UpdateGraphic(true);
          }
        }
        else
        {
          // When there is no violation, the label is hidden, the red marking is removed and "show
          // violated zone" is disabled.
          this.txtViolation.Text    = string.Empty;
          this.txtViolation.Visible = false;
          this.lblActiveTool.ForeColor = Color.Black;
          this.txtActiveTool.ForeColor = Color.Black;
          this.mnuShowViolatedZone.Enabled = false;
        }
      }
      catch (Exception exc)
      {
        ExceptionHandler.ReThrowException(this, "UpdateViolationInfo", exc);
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Update the tool.
    /// </summary>
    private void UpdateActiveTool()
    {
      try
      {
        if(this._safetyCtrl != null)
        {
          // With no controller or no active tool, the code falls through to clear the tool text.
          // The finally block restarts the timer on both paths.
          FlangeSuperPose activeTool = this._safetyCtrl.ActiveTool;
          if(activeTool != null)
          {
            if(this._safetyCtrl.ToolZoneViolated)
            {
              this.lblActiveTool.ForeColor = Color.Red;
              this.txtActiveTool.ForeColor = Color.Red;
            }
            else
            {
              this.lblActiveTool.ForeColor = Color.Black;
              this.txtActiveTool.ForeColor = Color.Black;
            }
            // The binary ID alone is shown when there is no name, otherwise "ID [name]". For
            // example, ID "07" with name "tool1" gives "07 [tool1]".
            this.txtActiveTool.Text = string.IsNullOrEmpty(activeTool.ToolName) ? activeTool.BinaryToolID : $"{activeTool.BinaryToolID} [{activeTool.ToolName}]";
            // The timer is stopped before the canvas switches tools, so a tick does not draw
            // during the change. The early return still passes through the finally block, which
            // restarts the timer.
            this.StopUpdateTimer();
            this._picCanvas.UpdateActiveTool();
            return;
          }
        }
        this.txtActiveTool.Text = string.Empty;
      }
      catch (Exception exc)
      {
        ExceptionHandler.ReThrowException(this, "UpdateActiveTool", exc);
      }
      finally
      {
        this.StartUpdateTimer();
      }
    }


    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Create the menu items according to defined zones from controller.
    /// </summary>
    // ---------------------------------------------------------------------------------------------------------
    private void CreateZoneMenus()
    {
      try
      {
        MenuItem myMenu;
        // Builds one checked menu item per configured zone, appended after the three fixed entries
        // of the zones menu. The item text ("STZ n" or "MTZ n") is the key this form passes to the
        // canvas zone methods. The list is only created when the configuration has at least one
        // zone.
        if(this._zoneType == ZoneType.STZ)
        {
          if(this._safetyCtrl.Config.SuperVision != null && this._safetyCtrl.Config.SuperVision.STZ != null && this._safetyCtrl.Config.SuperVision.STZ.Zones.Count > 0)
          {
            this._mnuZoneList = new List<MenuItem>(this._safetyCtrl.Config.SuperVision.STZ.Zones.Count);
            foreach(ToolZoneSupervision.ZoneParameter item in this._safetyCtrl.Config.SuperVision.STZ.Zones)
            {
              myMenu = new MenuItem{ Checked       =  true, 
                                     DockToRight   =  false, 
                                     Enabled       =  true, 
                                     Image         =  null, 
                                     ImageSelected =  null, 
                                     Index         =  0, 
                                     Pressed       =  false, 
                                     Text          =  string.Format("STZ {0}", item.ZoneID), 
                                     Width         =  128 };
              // All zone items share one click handler, which uses the sender to tell them apart.
              myMenu.Click += new EventHandler(this.mnuZone_Click);
              this._mnuZoneList.Add(myMenu);
              this.mnuZones.MenuItems.Add(myMenu);
            }
          }
        }
        else
        {
          if(this._safetyCtrl.Config.Monitoring != null && this._safetyCtrl.Config.Monitoring.MTZ != null && this._safetyCtrl.Config.Monitoring.MTZ.Zones.Count > 0)
          {
            this._mnuZoneList = new List<MenuItem>(this._safetyCtrl.Config.Monitoring.MTZ.Zones.Count);
            foreach(ToolZoneMonitor.ZoneParameter item in this._safetyCtrl.Config.Monitoring.MTZ.Zones)
            {
              myMenu = new MenuItem{ Checked       =  true,
                                     DockToRight   =  false,
                                     Enabled       =  true,
                                     Image         =  null,
                                     ImageSelected =  null,
                                     Index         =  0,
                                     Pressed       =  false,
                                     Text          =  string.Format("MTZ {0}", item.ZoneID),
                                     Width         =  128 };
              myMenu.Click += new EventHandler(this.mnuZone_Click);
              this._mnuZoneList.Add(myMenu);
              this.mnuZones.MenuItems.Add(myMenu);
            }
          }
        }
      }
      catch (Exception exc)
      {
        ExceptionHandler.ReThrowException(this, "CreateZoneMenus", exc);
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Update the zone selection menu.
    /// </summary>
    private void UpdateZoneSelection()
    {
      try
      {
        // Counts the checked zones and enables only the bulk actions that would change something.
        // For example, 3 of 5 checked enables both, 0 of 5 enables only "select all", and 5 of 5
        // enables only "hide all". An empty list counts as 0.
        int selected = 0;
        foreach(MenuItem mnu in this._mnuZoneList)
        {
          if(mnu.Checked)
          {
            selected++;
          }
        }
        if(selected == 0)
        {
          this.mnuZoneSelectAll.Enabled = true;
          this.mnuZoneHideAll.Enabled   = false;
        }
        else if(selected == this._mnuZoneList.Count)
        {
          this.mnuZoneSelectAll.Enabled = false;
          this.mnuZoneHideAll.Enabled   = true;
        }
        else
        {
          this.mnuZoneSelectAll.Enabled = true;
          this.mnuZoneHideAll.Enabled   = true;
        }
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "UpdateZoneSelection", exc);
      }
    }

    #endregion Methods

    #region Eventhandlers

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Eventhandler for disabling all zones.
    /// </summary>
    private void mnuZoneSelectNone_Click(object sender, System.EventArgs e)
    {
      try
      {
        // Each zone is unchecked and hidden on the canvas, and a single full redraw follows the
        // loop.
        this.StopUpdateTimer();
        this.HideWorldRotZPanel();
        // The timer was already stopped, and UpdateGraphic restarts it after the redraw.
        foreach(MenuItem mnu in this._mnuZoneList)
        {
          mnu.Checked = false;
          this._picCanvas.HideToolZone(mnu.Text);
        }
        this.UpdateZoneSelection();
        this.UpdateGraphic(true);
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLVIEW_ERR_DESELECT_ZONES"), exc);
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Eventhandler for enabling all zones.
    /// </summary>
    private void mnuZoneSelectAll_Click(object sender, System.EventArgs e)
    {
      try
      {
        this.StopUpdateTimer();
        this.HideWorldRotZPanel();
        foreach(MenuItem mnu in this._mnuZoneList)
        {
          mnu.Checked = true;
          this._picCanvas.ShowToolZone(mnu.Text);
        }
        this.UpdateZoneSelection();
        this.UpdateGraphic(true);
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLVIEW_ERR_SELECT_ZONES"), exc);
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Eventhandler for enabling just the violated zone.
    /// </summary>
    private void mnuShowViolatedZone_Click(object sender, System.EventArgs e)
    {
      try
      {
        this.StopUpdateTimer();
        this.HideWorldRotZPanel();
        foreach(MenuItem mnu in this._mnuZoneList)
        {
          // The one-argument call is used here. The canvas return value decides, per zone, whether
          // its menu item stays checked.
          mnu.Checked = this._picCanvas.ShowViolatedToolZone(mnu.Text);
        }
        this.UpdateZoneSelection();
        this.UpdateGraphic(true);
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLVIEW_ERR_SELECT_ZONES"), exc);
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Eventhandler for displaying inside the tool zone view defined tool zones.
    /// </summary>
    private void mnuZone_Click(object sender, System.EventArgs e)
    {
      try
      {
        if(sender != null && sender is MenuItem)
        {
          this.StopUpdateTimer();
          this.HideWorldRotZPanel();
          MenuItem mnu = (MenuItem)sender;
          // The menu check flips first, and the canvas is then told to show or hide the zone to
          // match it.
          mnu.Checked = !mnu.Checked;
          if(mnu.Checked)
          {
            this._picCanvas.ShowToolZone(mnu.Text);
          }
          else
          {
            this._picCanvas.HideToolZone(mnu.Text);
          }
          this.UpdateZoneSelection();
          this.UpdateGraphic(true);
        }
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLVIEW_ERR_SHOW_ZONES"), exc);
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Eventhandler for changing the view.
    /// </summary>
    private void mnuPlane_Click(object sender, System.EventArgs e)
    {
      try
      {
        this.StopUpdateTimer();
        this.HideWorldRotZPanel();
        // Each branch acts only when the chosen plane differs from the current one. Choosing the
        // current plane again only re-zooms to the TCP. XY uses the full-width canvas and hides
        // the depth panel. The other planes narrow the canvas and call SetDepthSlider, which also
        // redraws.
        if(sender == this.mnuViewXY && DRAVEVIO.Robotics.Drawing2D.Transform.Plane != DrawingPlane.XY)
        {
          this._picCanvas.Location   = new Point(10, 60);
          this._picCanvas.Size       = new System.Drawing.Size(570, 280);
          DRAVEVIO.Robotics.Drawing2D.Transform.Plane = DrawingPlane.XY;
          this.panDepthView.Visible  = false;
          this.UpdateGraphic(true);
        }
        else if(sender == this.mnuViewXZ && DRAVEVIO.Robotics.Drawing2D.Transform.Plane != DrawingPlane.XZ)
        {
          this._picCanvas.Location = new Point(60, 60);
          this._picCanvas.Size     = new System.Drawing.Size(520, 280);
          DRAVEVIO.Robotics.Drawing2D.Transform.Plane = DrawingPlane.XZ;
          this.SetDepthSlider();
        }
        else if(sender == this.mnuViewYZ && DRAVEVIO.Robotics.Drawing2D.Transform.Plane != DrawingPlane.YZ)
        {
          this._picCanvas.Location = new Point(60, 60);
          this._picCanvas.Size     = new System.Drawing.Size(520, 280);
          DRAVEVIO.Robotics.Drawing2D.Transform.Plane = DrawingPlane.YZ;
          this.SetDepthSlider();
        }
        else if(sender == this.mnuViewXZR && DRAVEVIO.Robotics.Drawing2D.Transform.Plane != DrawingPlane.XZR)
        {
          this._picCanvas.Location = new Point(60, 60);
          this._picCanvas.Size     = new System.Drawing.Size(520, 280);
          DRAVEVIO.Robotics.Drawing2D.Transform.Plane = DrawingPlane.XZR;
          this.SetDepthSlider();
        }
        else if(sender == this.mnuViewYZR && DRAVEVIO.Robotics.Drawing2D.Transform.Plane != DrawingPlane.YZR)
        {
          this._picCanvas.Location = new Point(60, 60);
          this._picCanvas.Size     = new System.Drawing.Size(520, 280);
          DRAVEVIO.Robotics.Drawing2D.Transform.Plane = DrawingPlane.YZR;
          this.SetDepthSlider();
        }
        // Every plane entry is enabled except the current one, and the rotation setting is only
        // offered in the XY plane.
        this.mnuViewXY.Enabled   = Transform.Plane != DrawingPlane.XY;
        this.mnuViewXZ.Enabled   = Transform.Plane != DrawingPlane.XZ;
        this.mnuViewYZ.Enabled   = Transform.Plane != DrawingPlane.YZ;
        this.mnuViewXZR.Enabled  = Transform.Plane != DrawingPlane.XZR;
        this.mnuViewYZR.Enabled  = Transform.Plane != DrawingPlane.YZR;
        this.mnuViewXYrotation.Enabled = Transform.Plane == DrawingPlane.XY;
        
        // Each plane choice ends centred on the TCP. The finally block then restarts the periodic
        // timer.
        this._picCanvas.ZoomTCP();
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLVIEW_ERR_MNU_PLAN"), exc);
      }
      finally
      {
        this.StartUpdateTimer();
      }
    }

    /// <summary>
    /// Starts the depth at one limit of Transform.AreaLimits and sets the range so that
    /// _iDepthAxisMin is that starting end. The range ends are assigned before DepthAxisValue, so
    /// the setter clamps against the new range.
    /// </summary>
    private void SetDepthSlider()
    {
      try
      {
        switch (Transform.Plane)
        {
          case DrawingPlane.XZ:
            // For example, with area Y limits from -1000 to 2000, XZ starts at depth -1000 with
            // range -1000..2000, and the gauge is fully filled at the start.
            Transform.Depth3D.Y     = Transform.AreaLimits.Min.Y;
            this._iDepthAxisMin     = (int)Transform.AreaLimits.Min.Y;
            this._iDepthAxisMax     = (int)Transform.AreaLimits.Max.Y;
            this.DepthAxisValue     = (int)Transform.Depth3D.Y;
            this._strDepthAxis      = "Y";
            break;
          case DrawingPlane.XZR:
            // The reversed planes start at the opposite limit with a reversed range, so "up" steps
            // go back toward the minimum limit.
            Transform.Depth3D.Y     = Transform.AreaLimits.Max.Y;
            this._iDepthAxisMin     = (int)Transform.AreaLimits.Max.Y;
            this._iDepthAxisMax     = (int)Transform.AreaLimits.Min.Y;
            this.DepthAxisValue     = (int)Transform.Depth3D.Y;
            this._strDepthAxis      = "Y";
            break;
          case DrawingPlane.YZ:
            Transform.Depth3D.X     = Transform.AreaLimits.Max.X;
            this._iDepthAxisMin     = (int)Transform.AreaLimits.Max.X;
            this._iDepthAxisMax     = (int)Transform.AreaLimits.Min.X;
            this.DepthAxisValue     = (int)Transform.Depth3D.X;
            this._strDepthAxis      = "X";
            break;
          case DrawingPlane.YZR:
            Transform.Depth3D.X     = Transform.AreaLimits.Min.X;
            this._iDepthAxisMin     = (int)Transform.AreaLimits.Min.X;
            this._iDepthAxisMax     = (int)Transform.AreaLimits.Max.X;
            this.DepthAxisValue     = (int)Transform.Depth3D.X;
            this._strDepthAxis      = "X";
            break;
        }
        // The panel is shown only after its range and value are valid, so the first paint uses the
        // new numbers.
        this.panDepthView.Visible = true;
        this.UpdateGraphic(true);
      }
      catch (Exception exc)
      {
        ExceptionHandler.ReThrowException(this, "SetDepthSlider", exc);
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Eventhandler for showing tool zone data.
    /// </summary>
    private void mnuDetails_Click(object sender, System.EventArgs e)
    {
      try
      {
        // This handler does not restart the timer. frmToolZoneData_Closed restarts it through
        // UpdateGraphic after the detail view closes.
        this.StopUpdateTimer();
        this.HideWorldRotZPanel();
        // The detail view receives the zone collection of the canvas.
        this._frmToolZoneData = new ViewToolZoneData(this._safetyCtrl, this._zoneType, this._picCanvas.ToolZones);
        this._frmToolZoneData.Closed += new EventHandler(this.frmToolZoneData_Closed);
        this._frmToolZoneData.ShowMe(this);
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLVIEW_ERR_DETAILVIEW"), exc);
      }
    }

    private void frmToolZoneData_Closed(object sender, EventArgs e)
    {
      try
      {
        // The form unsubscribes and releases the detail view, then clears the field so Activate
        // and Deactivate no longer forward to it.
        this._frmToolZoneData.Closed -= new EventHandler(this.frmToolZoneData_Closed);
        this._frmToolZoneData.Dispose();
        this._frmToolZoneData = null;
        this.UpdateGraphic(true);
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "frmToolZoneData_Closed", exc);
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Eventhandler for displaying tool text.
    /// </summary>
    private void mnuToolText_Click(object sender, System.EventArgs e)
    {
      try
      {
        // Tool text and tool positions can only be toggled when the canvas has a tool graphic.
        // Otherwise the click does nothing.
        if( this._picCanvas != null && this._picCanvas.ToolGraphic != null)
        {
          this.StopUpdateTimer();
          this.HideWorldRotZPanel();
          // The menu check is flipped first and then copied to the canvas setting, so the two
          // cannot disagree.
          this.mnuToolText.Checked = !this.mnuToolText.Checked;
          this._picCanvas.ToolGraphic.ShowText = this.mnuToolText.Checked;
          this.UpdateGraphic(true);
        }
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLVIEW_ERR_TOOLTEXT"), exc);
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Eventhandler for displaying tool position.
    /// </summary>
    private void mnuToolPositions_Click(object sender, System.EventArgs e)
    {
      try
      {
        if( this._picCanvas != null && this._picCanvas.ToolGraphic != null )
        {
          this.StopUpdateTimer();
          this.HideWorldRotZPanel();
          this.mnuToolPositions.Checked = !this.mnuToolPositions.Checked;
          this._picCanvas.ToolGraphic.ShowToolPositions = this.mnuToolPositions.Checked;
          this.UpdateGraphic(true);
        }
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLVIEW_ERR_TOOLPOS"), exc);
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Eventhandler for displaying zone text.
    /// </summary>
    private void mnuZoneText_Click(object sender, System.EventArgs e)
    {
      try
      {
        if( this._picCanvas != null )
        {
          this.StopUpdateTimer();
          this.HideWorldRotZPanel();
          this.mnuZoneText.Checked = !this.mnuZoneText.Checked;
          this._picCanvas.ShowToolZoneText = this.mnuZoneText.Checked;
          this.UpdateGraphic(true);
        }
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLVIEW_ERR_ZONETEXT"), exc);
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Eventhandler for displaying world coord system.
    /// </summary>
    private void mnuWorldCoord_Click(object sender, System.EventArgs e)
    {
      try
      {
        this.StopUpdateTimer();
        this.HideWorldRotZPanel();
        this.mnuWorldCoord.Checked = !this.mnuWorldCoord.Checked;
        this._picCanvas.ShowWorldCoordSystem = this.mnuWorldCoord.Checked;
        this.UpdateGraphic(true);
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLVIEW_ERR_WORLD_CS"), exc);
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Eventhandler for displaying grid.
    /// </summary>
    private void mnuGridLines_Click(object sender, System.EventArgs e)
    {
      try
      {
        this.StopUpdateTimer();
        this.HideWorldRotZPanel();
        // The new grid state is the inverse of what the canvas reports, and the menu check is set
        // to match.
        if (_picCanvas.ShowGridLines)
        {
          this.btnUpdate.SelectedStateValue = 0;
          this._picCanvas.ShowGridLines = false; 
          this.mnuGridLines.Checked = false;
        }
        else
        {
          this.btnUpdate.SelectedStateValue = 1;
          this._picCanvas.ShowGridLines = true;
          this.mnuGridLines.Checked = true;
        }
        this.UpdateGraphic(true);
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLVIEW_ERR_BTN_GRID"), exc);
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Eventhandler for going back to main window.
    /// </summary>
    private void mnuBack_Click(object sender, System.EventArgs e)
    {
      try
      {
        // Periodic and hold-to-activate timers are stopped before Deactivate removes the event
        // subscriptions and the form closes itself.
        this.StopUpdateTimer();
        this.HideWorldRotZPanel();
        this.timActivateTimer.Enabled = false;
        this.timStopTimer.Enabled = false;
        this.Deactivate();
        this.CloseMe();
      }
      catch (Exception exc)
      {
        // The form is closed even when releasing it fails.
        ExceptionHandler.HandleException(this, "mnuBack_Click", exc);
        this.CloseMe();
      }
    }

    /// <summary>
    /// Together with MouseUp, this sets up press-and-hold. A press while auto update is off arms
    /// the 1500 ms activation timer. A press while it is on switches it off at once.
    /// </summary>
    private void btnUpdate_MouseDown(object sender, MouseEventArgs e)
    {
      try
      {
        this.HideWorldRotZPanel();
        if(!this.AutoUpdate)
        {
          this.timActivateTimer.Enabled = true;
        }
        else
        {
          this.AutoUpdate = false;
        }
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "btnUpdate_MouseDown", exc);
      }
    }
    
    /// <summary>
    /// On release, the activation timer is disarmed and the info panel hidden. If auto update is
    /// still off (a short press, or a press that just switched it off), one partial redraw with
    /// redrawAll false is done instead.
    /// </summary>
    private void btnUpdate_MouseUp(object sender, MouseEventArgs e)
    {
      try
      {
        this.timActivateTimer.Enabled = false;
        this.panUpdateInfo.Visible = false;
        if(!this.AutoUpdate)
        {
          this.UpdateGraphic(false);
        }
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "btnUpdate_MouseUp", exc);
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Eventhandler for function zoom tcp.
    /// </summary>
    private void btnZoomTCP_Click(object sender, System.EventArgs e)
    {
      try
      {
        // Every zoom handler stops the timer for the zoom and restarts it in finally, so a tick
        // cannot interleave with the change of view.
        this.StopUpdateTimer();
        this.HideWorldRotZPanel();
        _picCanvas.ZoomTCP();
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLVIEW_ERR_BTN_ZOOMTCP"), exc);
      }
      finally
      {
        this.StartUpdateTimer();
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Eventhandler for function zoom in.
    /// </summary>
    private void btnZoomIn_Click(object sender, System.EventArgs e)
    {
      try
      {
        this.StopUpdateTimer();
        this.HideWorldRotZPanel();
        _picCanvas.ZoomIn();
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLVIEW_ERR_BTN_ZOOMIN"), exc);
      }
      finally
      {
        this.StartUpdateTimer();
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Eventhandler for function zoom out.
    /// </summary>
    private void btnZoomOut_Click(object sender, System.EventArgs e)
    {
      try
      {
        this.StopUpdateTimer();
        this.HideWorldRotZPanel();
        _picCanvas.ZoomOut();
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLVIEW_ERR_BTN_ZOOMOUT"), exc);
      }
      finally
      {
        this.StartUpdateTimer();
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Eventhandler for function zoom all.
    /// </summary>
    private void btnZoomAll_Click(object sender, System.EventArgs e)
    {
      try
      {
        this.StopUpdateTimer();
        this.HideWorldRotZPanel();
        _picCanvas.ZoomAll();
        // Outside the XY plane, the depth range and value are reset from the current area limits
        // through SetDepthSlider.
        if(Transform.Plane != DrawingPlane.XY)
        {
          this.SetDepthSlider();
        }
      }
      catch (Exception exc)
      {
        GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLVIEW_ERR_BTN_ZOOMALL"), exc);
      }
      finally
      {
        this.StartUpdateTimer();
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    ///   Releases the timers, the canvas and the detail view.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // The guard makes repeated Dispose calls do nothing. base.Dispose runs in the finally block
      // even if releasing the own resources fails.
      if(!this.IsDisposed)
      {
        try
        {
          if(disposing)
          {
            try
            {
              // The periodic timer is stopped first, before the canvas its callback uses is
              // released.
              this.StopUpdateTimer();

              if(this.timActivateTimer != null)
              {
                this.timActivateTimer.Enabled = false;
                this.timActivateTimer.Dispose();
              }
              this.timActivateTimer = null;

              if(this.timStopTimer != null) 
              {
                this.timStopTimer.Enabled = false;
                this.timStopTimer.Dispose();
              }
              this.timStopTimer = null;

              if(this._picCanvas != null)
              {
                // Delegates are equal when they share the target and method, so removing new
                // instances detaches the handlers added in the constructor.
                this._picCanvas.ZoomLimitReached -= new DrawCanvas.ZoomLimitEventHandler(this._picCanvas_ZoomLimitReached);
                this._picCanvas.CanvasUpdated    -= new EventHandler(this._picCanvas_CanvasUpdated);
                this._picCanvas.GraphicDepthChanged -= new EventHandler(this._picCanvas_GraphicDepthChanged);
                this._picCanvas.Dispose();
              }
              this._picCanvas = null; 

              if(this._frmToolZoneData != null)
              {
                this._frmToolZoneData.Closed -= new EventHandler(this.frmToolZoneData_Closed);
                this._frmToolZoneData.Dispose();
              }
              this._frmToolZoneData = null;

              if(this._stringFormat != null)
              {
                this._stringFormat.Dispose();
              }
              this._stringFormat = null;

              this._safetyCtrl = null;
            }
            catch(Exception exc)
            {
              ExceptionHandler.HandleException(this, "Dispose", exc);
            }

            if (components != null)
              components.Dispose();
          }
        }
        finally
        {
          base.Dispose(disposing);
        }
      }
    }

    #region Windows Forms Designer generated code
    
    // ---------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewToolZonesGraphic));
      DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject1 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(0);
      DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject2 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(1);
      DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject3 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(2);
      DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stateObject4 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(null);
      this.btnUpdate = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
      this.mnuZones = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuShowViolatedZone = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuZoneHideAll = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuZoneSelectAll = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuViewSelect = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuViewYZR = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuViewYZ = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuViewXZR = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuViewXZ = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuViewXY = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuDetails = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuBack = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.btnZoomTCP = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
      this.btnZoomIn = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
      this.btnZoomOut = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
      this.btnZoomAll = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
      this.lblTCP = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
      this.txtTCP_X = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
      this.txtViolation = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
      this.panInfo = new System.Windows.Forms.Panel();
      this.lblTCP_X = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
      this.lblTCP_Z = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
      this.lblTCP_Y = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
      this.txtTCP_Z = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
      this.txtTCP_Y = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
      this.txtActiveTool = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
      this.lblActiveTool = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
      this.mnuSettings = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuViewXYrotation = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuZoneText = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuToolText = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuToolPositions = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuGridLines = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.mnuWorldCoord = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this.timActivateTimer = new System.Windows.Forms.Timer();
      this.panUpdateInfo = new System.Windows.Forms.Panel();
      this.lblTimerInfo = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
      this.timStopTimer = new System.Windows.Forms.Timer();
      this.btnDepthDownMax = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
      this.btnDepthDown = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
      this.btnDepthUp = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
      this.btnDepthUpMax = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
      this.panDepthView = new System.Windows.Forms.Panel();
      this.panDepthLevel = new System.Windows.Forms.Panel();
      this.grpViewXYrotation = new DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox();
      this.radViewXYRot_180deg = new DRAVEVIO.Robotics.Tps.Windows.Forms.RadioButton();
      this.radViewXYRot_270deg = new DRAVEVIO.Robotics.Tps.Windows.Forms.RadioButton();
      this.radViewXYRot_90deg = new DRAVEVIO.Robotics.Tps.Windows.Forms.RadioButton();
      this.radViewXYRot_0deg = new DRAVEVIO.Robotics.Tps.Windows.Forms.RadioButton();
      this.btnCloseRotXYDialog = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
      this.panInfo.SuspendLayout();
      this.panUpdateInfo.SuspendLayout();
      this.panDepthView.SuspendLayout();
      this.grpViewXYrotation.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnUpdate
      // 
      this.btnUpdate.AllowMultipleStates = true;
      this.btnUpdate.BackColor = System.Drawing.SystemColors.Control;
      this.btnUpdate.BackgroundImage = null;
      this.btnUpdate.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.btnUpdate.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
      this.btnUpdate.Image = ((System.Drawing.Image)(resources.GetObject("btnUpdate.Image")));
      this.btnUpdate.Location = new System.Drawing.Point(589, 61);
      this.btnUpdate.Size = new System.Drawing.Size(48, 48);
      stateObject1.Add("Image", ((System.Drawing.Bitmap)(resources.GetObject("btnUpdate.States"))));
      stateObject2.Add("Image", ((System.Drawing.Bitmap)(resources.GetObject("btnUpdate.States1"))));
      stateObject3.Add("Image", ((System.Drawing.Bitmap)(resources.GetObject("btnUpdate.States2"))));
      this.btnUpdate.States.Add(stateObject1);
      this.btnUpdate.States.Add(stateObject2);
      this.btnUpdate.States.Add(stateObject3);
      this.btnUpdate.TabIndex = 4;
      this.btnUpdate.Text = "";
      this.btnUpdate.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.Center;
      stateObject4.Add("Image", ((System.Drawing.Bitmap)(resources.GetObject("btnUpdate.UndefinedState"))));
      this.btnUpdate.UndefinedState = stateObject4;
      this.btnUpdate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnUpdate_MouseDown);
      this.btnUpdate.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnUpdate_MouseUp);
      // 
      // mnuZones
      // 
      this.mnuZones.Checked = false;
      this.mnuZones.DockToRight = false;
      this.mnuZones.Enabled = true;
      this.mnuZones.Image = null;
      this.mnuZones.ImageSelected = null;
      this.mnuZones.Index = 0;
      this.mnuZones.MenuItems.Add(this.mnuShowViolatedZone);
      this.mnuZones.MenuItems.Add(this.mnuZoneHideAll);
      this.mnuZones.MenuItems.Add(this.mnuZoneSelectAll);
      this.mnuZones.Pressed = false;
      this.mnuZones.Text = "Zones";
      this.mnuZones.Width = 128;
      // 
      // mnuShowViolatedZone
      // 
      this.mnuShowViolatedZone.Checked = false;
      this.mnuShowViolatedZone.DockToRight = false;
      this.mnuShowViolatedZone.Enabled = true;
      this.mnuShowViolatedZone.Image = null;
      this.mnuShowViolatedZone.ImageSelected = null;
      this.mnuShowViolatedZone.Index = 0;
      this.mnuShowViolatedZone.Pressed = false;
      this.mnuShowViolatedZone.Text = "Show violated zone";
      this.mnuShowViolatedZone.Width = 128;
      // 
      // mnuZoneHideAll
      // 
      this.mnuZoneHideAll.Checked = false;
      this.mnuZoneHideAll.DockToRight = false;
      this.mnuZoneHideAll.Enabled = true;
      this.mnuZoneHideAll.Image = null;
      this.mnuZoneHideAll.ImageSelected = null;
      this.mnuZoneHideAll.Index = 1;
      this.mnuZoneHideAll.Pressed = false;
      this.mnuZoneHideAll.Text = "Select none";
      this.mnuZoneHideAll.Width = 128;
      // 
      // mnuZoneSelectAll
      // 
      this.mnuZoneSelectAll.Checked = false;
      this.mnuZoneSelectAll.DockToRight = false;
      this.mnuZoneSelectAll.Enabled = true;
      this.mnuZoneSelectAll.Image = null;
      this.mnuZoneSelectAll.ImageSelected = null;
      this.mnuZoneSelectAll.Index = 2;
      this.mnuZoneSelectAll.Pressed = false;
      this.mnuZoneSelectAll.Text = "Select all";
      this.mnuZoneSelectAll.Width = 128;
      // 
      // mnuViewSelect
      // 
      this.mnuViewSelect.Checked = false;
      this.mnuViewSelect.DockToRight = false;
      this.mnuViewSelect.Enabled = true;
      this.mnuViewSelect.Image = null;
      this.mnuViewSelect.ImageSelected = null;
      this.mnuViewSelect.Index = 1;
      this.mnuViewSelect.MenuItems.Add(this.mnuViewYZR);
      this.mnuViewSelect.MenuItems.Add(this.mnuViewYZ);
      this.mnuViewSelect.MenuItems.Add(this.mnuViewXZR);
      this.mnuViewSelect.MenuItems.Add(this.mnuViewXZ);
      this.mnuViewSelect.MenuItems.Add(this.mnuViewXY);
      this.mnuViewSelect.Pressed = false;
      this.mnuViewSelect.Text = "View";
      this.mnuViewSelect.Width = 128;
      // 
      // mnuViewYZR
      // 
      this.mnuViewYZR.Checked = false;
      this.mnuViewYZR.DockToRight = false;
      this.mnuViewYZR.Enabled = true;
      this.mnuViewYZR.Image = null;
      this.mnuViewYZR.ImageSelected = null;
      this.mnuViewYZR.Index = 0;
      this.mnuViewYZR.Pressed = false;
      this.mnuViewYZR.Text = "Plane YZR";
      this.mnuViewYZR.Width = 128;
      // 
      // mnuViewYZ
      // 
      this.mnuViewYZ.Checked = false;
      this.mnuViewYZ.DockToRight = false;
      this.mnuViewYZ.Enabled = true;
      this.mnuViewYZ.Image = null;
      this.mnuViewYZ.ImageSelected = null;
      this.mnuViewYZ.Index = 1;
      this.mnuViewYZ.Pressed = false;
      this.mnuViewYZ.Text = "Plane YZ";
      this.mnuViewYZ.Width = 128;
      // 
      // mnuViewXZR
      // 
      this.mnuViewXZR.Checked = false;
      this.mnuViewXZR.DockToRight = false;
      this.mnuViewXZR.Enabled = true;
      this.mnuViewXZR.Image = null;
      this.mnuViewXZR.ImageSelected = null;
      this.mnuViewXZR.Index = 2;
      this.mnuViewXZR.Pressed = false;
      this.mnuViewXZR.Text = "Plane XZR";
      this.mnuViewXZR.Width = 128;
      // 
      // mnuViewXZ
      // 
      this.mnuViewXZ.Checked = false;
      this.mnuViewXZ.DockToRight = false;
      this.mnuViewXZ.Enabled = true;
      this.mnuViewXZ.Image = null;
      this.mnuViewXZ.ImageSelected = null;
      this.mnuViewXZ.Index = 3;
      this.mnuViewXZ.Pressed = false;
      this.mnuViewXZ.Text = "Plane XZ";
      this.mnuViewXZ.Width = 128;
      // 
      // mnuViewXY
      // 
      this.mnuViewXY.Checked = false;
      this.mnuViewXY.DockToRight = false;
      this.mnuViewXY.Enabled = true;
      this.mnuViewXY.Image = null;
      this.mnuViewXY.ImageSelected = null;
      this.mnuViewXY.Index = 4;
      this.mnuViewXY.Pressed = false;
      this.mnuViewXY.Text = "Plane XY";
      this.mnuViewXY.Width = 128;
      // 
      // mnuDetails
      // 
      this.mnuDetails.Checked = false;
      this.mnuDetails.DockToRight = true;
      this.mnuDetails.Enabled = true;
      this.mnuDetails.Image = ((System.Drawing.Image)(resources.GetObject("mnuDetails.Image")));
      this.mnuDetails.ImageSelected = null;
      this.mnuDetails.Index = 3;
      this.mnuDetails.Pressed = false;
      this.mnuDetails.Width = 128;
      // 
      // mnuBack
      // 
      this.mnuBack.Checked = false;
      this.mnuBack.DockToRight = true;
      this.mnuBack.Enabled = true;
      this.mnuBack.Image = ((System.Drawing.Image)(resources.GetObject("mnuBack.Image")));
      this.mnuBack.ImageSelected = null;
      this.mnuBack.Index = 4;
      this.mnuBack.Pressed = false;
      this.mnuBack.Width = 128;
      // 
      // btnZoomTCP
      // 
      this.btnZoomTCP.BackColor = System.Drawing.SystemColors.Control;
      this.btnZoomTCP.BackgroundImage = null;
      this.btnZoomTCP.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.btnZoomTCP.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
      this.btnZoomTCP.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomTCP.Image")));
      this.btnZoomTCP.Location = new System.Drawing.Point(589, 119);
      this.btnZoomTCP.Size = new System.Drawing.Size(48, 48);
      this.btnZoomTCP.TabIndex = 6;
      this.btnZoomTCP.Text = "";
      this.btnZoomTCP.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.Center;
      this.btnZoomTCP.Click += new System.EventHandler(this.btnZoomTCP_Click);
      // 
      // btnZoomIn
      // 
      this.btnZoomIn.BackColor = System.Drawing.SystemColors.Control;
      this.btnZoomIn.BackgroundImage = null;
      this.btnZoomIn.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.btnZoomIn.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
      this.btnZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomIn.Image")));
      this.btnZoomIn.Location = new System.Drawing.Point(589, 177);
      this.btnZoomIn.Size = new System.Drawing.Size(48, 48);
      this.btnZoomIn.TabIndex = 7;
      this.btnZoomIn.Text = "";
      this.btnZoomIn.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.Center;
      this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
      // 
      // btnZoomOut
      // 
      this.btnZoomOut.BackColor = System.Drawing.SystemColors.Control;
      this.btnZoomOut.BackgroundImage = null;
      this.btnZoomOut.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.btnZoomOut.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
      this.btnZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomOut.Image")));
      this.btnZoomOut.Location = new System.Drawing.Point(589, 235);
      this.btnZoomOut.Size = new System.Drawing.Size(48, 48);
      this.btnZoomOut.TabIndex = 8;
      this.btnZoomOut.Text = "";
      this.btnZoomOut.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.Center;
      this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
      // 
      // btnZoomAll
      // 
      this.btnZoomAll.BackColor = System.Drawing.SystemColors.Control;
      this.btnZoomAll.BackgroundImage = null;
      this.btnZoomAll.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.btnZoomAll.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
      this.btnZoomAll.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomAll.Image")));
      this.btnZoomAll.Location = new System.Drawing.Point(589, 293);
      this.btnZoomAll.Size = new System.Drawing.Size(48, 48);
      this.btnZoomAll.TabIndex = 9;
      this.btnZoomAll.Text = "";
      this.btnZoomAll.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.Center;
      this.btnZoomAll.Click += new System.EventHandler(this.btnZoomAll_Click);
      // 
      // lblTCP
      // 
      this.lblTCP.BackColor = System.Drawing.Color.Silver;
      this.lblTCP.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
      this.lblTCP.Location = new System.Drawing.Point(3, 3);
      this.lblTCP.Size = new System.Drawing.Size(50, 18);
      this.lblTCP.TabIndex = 3;
      this.lblTCP.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
      this.lblTCP.Title = "TCP:";
      // 
      // txtTCP_X
      // 
      this.txtTCP_X.BackColor = System.Drawing.Color.Silver;
      this.txtTCP_X.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
      this.txtTCP_X.Location = new System.Drawing.Point(72, 3);
      this.txtTCP_X.Size = new System.Drawing.Size(66, 18);
      this.txtTCP_X.TabIndex = 0;
      this.txtTCP_X.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
      this.txtTCP_X.Title = "1000.00";
      // 
      // txtViolation
      // 
      this.txtViolation.BackColor = System.Drawing.Color.Silver;
      this.txtViolation.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
      this.txtViolation.ForeColor = System.Drawing.Color.Red;
      this.txtViolation.Location = new System.Drawing.Point(310, 3);
      this.txtViolation.Size = new System.Drawing.Size(326, 18);
      this.txtViolation.TabIndex = 1;
      this.txtViolation.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
      this.txtViolation.Title = "STZ 1: Wrong tool position";
      this.txtViolation.WordWrap = true;
      // 
      // panInfo
      // 
      this.panInfo.BackColor = System.Drawing.Color.Silver;
      this.panInfo.Controls.Add(this.lblTCP_X);
      this.panInfo.Controls.Add(this.lblTCP_Z);
      this.panInfo.Controls.Add(this.lblTCP_Y);
      this.panInfo.Controls.Add(this.txtTCP_Z);
      this.panInfo.Controls.Add(this.txtTCP_Y);
      this.panInfo.Controls.Add(this.txtTCP_X);
      this.panInfo.Controls.Add(this.txtViolation);
      this.panInfo.Controls.Add(this.lblTCP);
      this.panInfo.Location = new System.Drawing.Point(0, 25);
      this.panInfo.Name = "panInfo";
      this.panInfo.Size = new System.Drawing.Size(639, 25);
      // 
      // lblTCP_X
      // 
      this.lblTCP_X.BackColor = System.Drawing.Color.Silver;
      this.lblTCP_X.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
      this.lblTCP_X.Location = new System.Drawing.Point(50, 3);
      this.lblTCP_X.Size = new System.Drawing.Size(20, 18);
      this.lblTCP_X.TabIndex = 8;
      this.lblTCP_X.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
      this.lblTCP_X.Title = "X:";
      // 
      // lblTCP_Z
      // 
      this.lblTCP_Z.BackColor = System.Drawing.Color.Silver;
      this.lblTCP_Z.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
      this.lblTCP_Z.Location = new System.Drawing.Point(220, 3);
      this.lblTCP_Z.Size = new System.Drawing.Size(20, 18);
      this.lblTCP_Z.TabIndex = 7;
      this.lblTCP_Z.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
      this.lblTCP_Z.Title = "Z:";
      // 
      // lblTCP_Y
      // 
      this.lblTCP_Y.BackColor = System.Drawing.Color.Silver;
      this.lblTCP_Y.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
      this.lblTCP_Y.Location = new System.Drawing.Point(135, 3);
      this.lblTCP_Y.Size = new System.Drawing.Size(20, 18);
      this.lblTCP_Y.TabIndex = 6;
      this.lblTCP_Y.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
      this.lblTCP_Y.Title = "Y:";
      // 
      // txtTCP_Z
      // 
      this.txtTCP_Z.BackColor = System.Drawing.Color.Silver;
      this.txtTCP_Z.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
      this.txtTCP_Z.Location = new System.Drawing.Point(242, 3);
      this.txtTCP_Z.Size = new System.Drawing.Size(66, 18);
      this.txtTCP_Z.TabIndex = 5;
      this.txtTCP_Z.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
      this.txtTCP_Z.Title = "1000.00";
      // 
      // txtTCP_Y
      // 
      this.txtTCP_Y.BackColor = System.Drawing.Color.Silver;
      this.txtTCP_Y.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
      this.txtTCP_Y.Location = new System.Drawing.Point(157, 3);
      this.txtTCP_Y.Size = new System.Drawing.Size(66, 18);
      this.txtTCP_Y.TabIndex = 4;
      this.txtTCP_Y.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
      this.txtTCP_Y.Title = "1000.00";
      // 
      // txtActiveTool
      // 
      this.txtActiveTool.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
      this.txtActiveTool.Location = new System.Drawing.Point(500, 3);
      this.txtActiveTool.Size = new System.Drawing.Size(132, 18);
      this.txtActiveTool.TabIndex = 12;
      this.txtActiveTool.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
      this.txtActiveTool.Title = "01 (tGripper)";
      this.txtActiveTool.WordWrap = true;
      // 
      // lblActiveTool
      // 
      this.lblActiveTool.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
      this.lblActiveTool.Location = new System.Drawing.Point(278, 3);
      this.lblActiveTool.Size = new System.Drawing.Size(220, 18);
      this.lblActiveTool.TabIndex = 13;
      this.lblActiveTool.TextAlignment = System.Drawing.ContentAlignment.TopRight;
      this.lblActiveTool.Title = "Active Tool:";
      this.lblActiveTool.WordWrap = true;
      // 
      // mnuSettings
      // 
      this.mnuSettings.Checked = false;
      this.mnuSettings.DockToRight = false;
      this.mnuSettings.Enabled = true;
      this.mnuSettings.Image = ((System.Drawing.Image)(resources.GetObject("mnuSettings.Image")));
      this.mnuSettings.ImageSelected = null;
      this.mnuSettings.Index = 2;
      this.mnuSettings.MenuItems.Add(this.mnuViewXYrotation);
      this.mnuSettings.MenuItems.Add(this.mnuZoneText);
      this.mnuSettings.MenuItems.Add(this.mnuToolText);
      this.mnuSettings.MenuItems.Add(this.mnuToolPositions);
      this.mnuSettings.MenuItems.Add(this.mnuGridLines);
      this.mnuSettings.MenuItems.Add(this.mnuWorldCoord);
      this.mnuSettings.Pressed = false;
      this.mnuSettings.Width = 128;
      // 
      // mnuViewXYrotation
      // 
      this.mnuViewXYrotation.Checked = false;
      this.mnuViewXYrotation.DockToRight = false;
      this.mnuViewXYrotation.Enabled = true;
      this.mnuViewXYrotation.Image = null;
      this.mnuViewXYrotation.ImageSelected = null;
      this.mnuViewXYrotation.Index = 0;
      this.mnuViewXYrotation.Pressed = false;
      this.mnuViewXYrotation.Text = "Rotation angle of the XY-view";
      this.mnuViewXYrotation.Width = 128;
      // 
      // mnuZoneText
      // 
      this.mnuZoneText.Checked = false;
      this.mnuZoneText.DockToRight = false;
      this.mnuZoneText.Enabled = true;
      this.mnuZoneText.Image = null;
      this.mnuZoneText.ImageSelected = null;
      this.mnuZoneText.Index = 1;
      this.mnuZoneText.Pressed = false;
      this.mnuZoneText.Text = "Zone text";
      this.mnuZoneText.Width = 128;
      // 
      // mnuToolText
      // 
      this.mnuToolText.Checked = false;
      this.mnuToolText.DockToRight = false;
      this.mnuToolText.Enabled = true;
      this.mnuToolText.Image = null;
      this.mnuToolText.ImageSelected = null;
      this.mnuToolText.Index = 2;
      this.mnuToolText.Pressed = false;
      this.mnuToolText.Text = "Tool text";
      this.mnuToolText.Width = 128;
      // 
      // mnuToolPositions
      // 
      this.mnuToolPositions.Checked = false;
      this.mnuToolPositions.DockToRight = false;
      this.mnuToolPositions.Enabled = true;
      this.mnuToolPositions.Image = null;
      this.mnuToolPositions.ImageSelected = null;
      this.mnuToolPositions.Index = 3;
      this.mnuToolPositions.Pressed = false;
      this.mnuToolPositions.Text = "Tool Positions";
      this.mnuToolPositions.Width = 128;
      // 
      // mnuGridLines
      // 
      this.mnuGridLines.Checked = false;
      this.mnuGridLines.DockToRight = false;
      this.mnuGridLines.Enabled = true;
      this.mnuGridLines.Image = null;
      this.mnuGridLines.ImageSelected = null;
      this.mnuGridLines.Index = 4;
      this.mnuGridLines.Pressed = false;
      this.mnuGridLines.Text = "Grid lines";
      this.mnuGridLines.Width = 128;
      // 
      // mnuWorldCoord
      // 
      this.mnuWorldCoord.Checked = false;
      this.mnuWorldCoord.DockToRight = false;
      this.mnuWorldCoord.Enabled = true;
      this.mnuWorldCoord.Image = null;
      this.mnuWorldCoord.ImageSelected = null;
      this.mnuWorldCoord.Index = 5;
      this.mnuWorldCoord.Pressed = false;
      this.mnuWorldCoord.Text = "World coord sys";
      this.mnuWorldCoord.Width = 128;
      // 
      // timActivateTimer
      // 
      this.timActivateTimer.Interval = 1500;
      this.timActivateTimer.Tick += new System.EventHandler(this.timActivateTimer_Tick);
      // 
      // panUpdateInfo
      // 
      this.panUpdateInfo.BackColor = System.Drawing.Color.Cyan;
      this.panUpdateInfo.Controls.Add(this.lblTimerInfo);
      this.panUpdateInfo.Location = new System.Drawing.Point(173, 166);
      this.panUpdateInfo.Name = "panUpdateInfo";
      this.panUpdateInfo.Size = new System.Drawing.Size(302, 59);
      this.panUpdateInfo.Visible = false;
      this.panUpdateInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.panUpdateInfo_Paint);
      // 
      // lblTimerInfo
      // 
      this.lblTimerInfo.BackColor = System.Drawing.Color.Cyan;
      this.lblTimerInfo.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
      this.lblTimerInfo.Location = new System.Drawing.Point(3, 21);
      this.lblTimerInfo.Size = new System.Drawing.Size(296, 18);
      this.lblTimerInfo.TabIndex = 9;
      this.lblTimerInfo.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
      this.lblTimerInfo.Title = "Update timer is activated !";
      // 
      // timStopTimer
      // 
      this.timStopTimer.Interval = 300000;
      this.timStopTimer.Tick += new System.EventHandler(this.timStopTimer_Tick);
      // 
      // btnDepthDownMax
      // 
      this.btnDepthDownMax.BackColor = System.Drawing.SystemColors.Control;
      this.btnDepthDownMax.BackgroundImage = null;
      this.btnDepthDownMax.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.btnDepthDownMax.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
      this.btnDepthDownMax.Image = ((System.Drawing.Image)(resources.GetObject("btnDepthDownMax.Image")));
      this.btnDepthDownMax.Location = new System.Drawing.Point(1, 243);
      this.btnDepthDownMax.Size = new System.Drawing.Size(48, 48);
      this.btnDepthDownMax.TabIndex = 23;
      this.btnDepthDownMax.Text = "";
      this.btnDepthDownMax.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.Center;
      this.btnDepthDownMax.Click += new System.EventHandler(this.btnDepthDownMax_Click);
      // 
      // btnDepthDown
      // 
      this.btnDepthDown.BackColor = System.Drawing.SystemColors.Control;
      this.btnDepthDown.BackgroundImage = null;
      this.btnDepthDown.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.btnDepthDown.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
      this.btnDepthDown.Image = ((System.Drawing.Image)(resources.GetObject("btnDepthDown.Image")));
      this.btnDepthDown.Location = new System.Drawing.Point(1, 185);
      this.btnDepthDown.Size = new System.Drawing.Size(48, 48);
      this.btnDepthDown.TabIndex = 22;
      this.btnDepthDown.Text = "";
      this.btnDepthDown.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.Center;
      this.btnDepthDown.Click += new System.EventHandler(this.btnDepthDown_Click);
      // 
      // btnDepthUp
      // 
      this.btnDepthUp.BackColor = System.Drawing.SystemColors.Control;
      this.btnDepthUp.BackgroundImage = null;
      this.btnDepthUp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.btnDepthUp.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
      this.btnDepthUp.Image = ((System.Drawing.Image)(resources.GetObject("btnDepthUp.Image")));
      this.btnDepthUp.Location = new System.Drawing.Point(1, 127);
      this.btnDepthUp.Size = new System.Drawing.Size(48, 48);
      this.btnDepthUp.TabIndex = 21;
      this.btnDepthUp.Text = "";
      this.btnDepthUp.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.Center;
      this.btnDepthUp.Click += new System.EventHandler(this.btnDepthUp_Click);
      // 
      // btnDepthUpMax
      // 
      this.btnDepthUpMax.BackColor = System.Drawing.SystemColors.Control;
      this.btnDepthUpMax.BackgroundImage = null;
      this.btnDepthUpMax.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.btnDepthUpMax.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
      this.btnDepthUpMax.Image = ((System.Drawing.Image)(resources.GetObject("btnDepthUpMax.Image")));
      this.btnDepthUpMax.Location = new System.Drawing.Point(1, 69);
      this.btnDepthUpMax.Size = new System.Drawing.Size(48, 48);
      this.btnDepthUpMax.TabIndex = 20;
      this.btnDepthUpMax.Text = "";
      this.btnDepthUpMax.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.Center;
      this.btnDepthUpMax.Click += new System.EventHandler(this.btnDepthUpMax_Click);
      // 
      // panDepthView
      // 
      this.panDepthView.BackColor = System.Drawing.Color.White;
      this.panDepthView.Controls.Add(this.panDepthLevel);
      this.panDepthView.Controls.Add(this.btnDepthUpMax);
      this.panDepthView.Controls.Add(this.btnDepthDownMax);
      this.panDepthView.Controls.Add(this.btnDepthUp);
      this.panDepthView.Controls.Add(this.btnDepthDown);
      this.panDepthView.Location = new System.Drawing.Point(0, 50);
      this.panDepthView.Name = "panDepthView";
      this.panDepthView.Size = new System.Drawing.Size(50, 296);
      // 
      // panDepthLevel
      // 
      this.panDepthLevel.BackColor = System.Drawing.Color.White;
      this.panDepthLevel.Location = new System.Drawing.Point(0, 0);
      this.panDepthLevel.Name = "panDepthLevel";
      this.panDepthLevel.Size = new System.Drawing.Size(50, 60);
      this.panDepthLevel.Paint += new System.Windows.Forms.PaintEventHandler(this.panDepthLevel_Paint);
      // 
      // grpViewXYrotation
      // 
      this.grpViewXYrotation.Controls.Add(this.btnCloseRotXYDialog);
      this.grpViewXYrotation.Controls.Add(this.radViewXYRot_180deg);
      this.grpViewXYrotation.Controls.Add(this.radViewXYRot_270deg);
      this.grpViewXYrotation.Controls.Add(this.radViewXYRot_90deg);
      this.grpViewXYrotation.Controls.Add(this.radViewXYRot_0deg);
      this.grpViewXYrotation.HorizontalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.HorAlign.Left;
      this.grpViewXYrotation.LineStyle = DRAVEVIO.Robotics.Tps.Windows.Forms.LineStyle.Solid;
      this.grpViewXYrotation.Location = new System.Drawing.Point(50, 60);
      this.grpViewXYrotation.Name = "grpViewXYrotation";
      this.grpViewXYrotation.Size = new System.Drawing.Size(492, 75);
      this.grpViewXYrotation.Title = "Rotation angle of the XY-view";
      this.grpViewXYrotation.VerticalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.VerAlign.Center;
      // 
      // radViewXYRot_180deg
      // 
      this.radViewXYRot_180deg.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
      this.radViewXYRot_180deg.Location = new System.Drawing.Point(225, 26);
      this.radViewXYRot_180deg.Size = new System.Drawing.Size(95, 36);
      this.radViewXYRot_180deg.TabIndex = 3;
      this.radViewXYRot_180deg.Text = "180°";
      this.radViewXYRot_180deg.CheckedChanged += new System.EventHandler(this.radWorldRotZ_CheckedChanged);
      // 
      // radViewXYRot_270deg
      // 
      this.radViewXYRot_270deg.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
      this.radViewXYRot_270deg.Location = new System.Drawing.Point(325, 26);
      this.radViewXYRot_270deg.Size = new System.Drawing.Size(95, 36);
      this.radViewXYRot_270deg.TabIndex = 2;
      this.radViewXYRot_270deg.Text = "270°";
      this.radViewXYRot_270deg.CheckedChanged += new System.EventHandler(this.radWorldRotZ_CheckedChanged);
      // 
      // radViewXYRot_90deg
      // 
      this.radViewXYRot_90deg.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
      this.radViewXYRot_90deg.Location = new System.Drawing.Point(125, 26);
      this.radViewXYRot_90deg.Size = new System.Drawing.Size(95, 36);
      this.radViewXYRot_90deg.TabIndex = 1;
      this.radViewXYRot_90deg.Text = "90°";
      this.radViewXYRot_90deg.CheckedChanged += new System.EventHandler(this.radWorldRotZ_CheckedChanged);
      // 
      // radViewXYRot_0deg
      // 
      this.radViewXYRot_0deg.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
      this.radViewXYRot_0deg.Location = new System.Drawing.Point(25, 26);
      this.radViewXYRot_0deg.Size = new System.Drawing.Size(95, 36);
      this.radViewXYRot_0deg.TabIndex = 0;
      this.radViewXYRot_0deg.Text = "0°";
      this.radViewXYRot_0deg.CheckedChanged += new System.EventHandler(this.radWorldRotZ_CheckedChanged);
      // 
      // btnCloseRotXYDialog
      // 
      this.btnCloseRotXYDialog.BackColor = System.Drawing.SystemColors.Control;
      this.btnCloseRotXYDialog.BackgroundImage = null;
      this.btnCloseRotXYDialog.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.btnCloseRotXYDialog.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
      this.btnCloseRotXYDialog.Image = ((System.Drawing.Image)(resources.GetObject("btnCloseRotXYDialog.Image")));
      this.btnCloseRotXYDialog.Location = new System.Drawing.Point(429, 18);
      this.btnCloseRotXYDialog.Size = new System.Drawing.Size(48, 46);
      this.btnCloseRotXYDialog.TabIndex = 15;
      this.btnCloseRotXYDialog.Text = "";
      this.btnCloseRotXYDialog.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.Center;
      this.btnCloseRotXYDialog.Click += new System.EventHandler(this.btnCloseRotXYDialog_Click);
      // 
      // ViewToolZonesGraphic
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.panDepthView);
      this.Controls.Add(this.panUpdateInfo);
      this.Controls.Add(this.txtActiveTool);
      this.Controls.Add(this.lblActiveTool);
      this.Controls.Add(this.grpViewXYrotation);
      this.Controls.Add(this.panInfo);
      this.Controls.Add(this.btnZoomAll);
      this.Controls.Add(this.btnZoomOut);
      this.Controls.Add(this.btnZoomIn);
      this.Controls.Add(this.btnZoomTCP);
      this.Controls.Add(this.btnUpdate);
      this.MainMenu.MenuItems.Add(this.mnuZones);
      this.MainMenu.MenuItems.Add(this.mnuViewSelect);
      this.MainMenu.MenuItems.Add(this.mnuSettings);
      this.MainMenu.MenuItems.Add(this.mnuDetails);
      this.MainMenu.MenuItems.Add(this.mnuBack);
      this.Size = new System.Drawing.Size(640, 390);
      this.Text = "Safety Tool Zones";
      this.Controls.SetChildIndex(this.btnUpdate, 0);
      this.Controls.SetChildIndex(this.btnZoomTCP, 0);
      this.Controls.SetChildIndex(this.btnZoomIn, 0);
      this.Controls.SetChildIndex(this.btnZoomOut, 0);
      this.Controls.SetChildIndex(this.btnZoomAll, 0);
      this.Controls.SetChildIndex(this.panInfo, 0);
      this.Controls.SetChildIndex(this.grpViewXYrotation, 0);
      this.Controls.SetChildIndex(this.lblActiveTool, 0);
      this.Controls.SetChildIndex(this.txtActiveTool, 0);
      this.Controls.SetChildIndex(this.panUpdateInfo, 0);
      this.Controls.SetChildIndex(this.panDepthView, 0);
      this.panInfo.ResumeLayout(false);
      this.panUpdateInfo.ResumeLayout(false);
      this.panDepthView.ResumeLayout(false);
      this.grpViewXYrotation.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    
    #endregion Windows Forms Designer generated code

    #endregion Eventhandlers

    #region ITpsViewActivation

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>Method for activation.</summary>
    public void Activate()
    {
      try
      {
        // Called by the constructor and whenever the view is activated again. The canvas and any
        // open detail view are activated, then the form subscribes to the safety controller, the
        // controller and the robot task.
        if(this._picCanvas != null)
        {
          this._picCanvas.Activate();
        }
        if(this._frmToolZoneData != null)
        {
          this._frmToolZoneData.Activate();
        }
        if(this._safetyCtrl != null)
        {
          // Both violation and status changes go to the same handler, which refreshes the
          // violation info.
          this._safetyCtrl.SafetyViolationChanged += new EventHandler(this._safetyCtrl_ZoneViolationChanged);
          this._safetyCtrl.SafetyStatusChanged    += new EventHandler(this._safetyCtrl_ZoneViolationChanged);
          this._safetyCtrl.ToolActivationChanged  += new EventHandler(this._safetyCtrl_ToolActivationChanged);
          if(this._safetyCtrl.Controller != null)
          {
            this._safetyCtrl.Controller.CtrlStateChanged += new EventHandler<StateChangedEventArgs>(this.Controller_CrtlStateChanged);
            this._safetyCtrl.Controller.CtrlOpModeChanged += new EventHandler<OperatingModeChangedEventArgs>(this.Controller_CrtlOpModeChanged);
            // The state may have changed while the view was inactive, so it is read again before
            // the timer is re-evaluated.
            this._ctrlstate = this._safetyCtrl.Controller.CtrlStatus;
          }
          if(this._safetyCtrl.RobotTask != null)
          {
            this._safetyCtrl.RobotTask.ExecutionStateChanged += new ExecutionStateChangedEventHandler(this.RobotTask_ExecutionStateChanged);
          }
          // The timer decision and the violation labels are brought up to date with the state just
          // read.
          this.StartUpdateTimer();
          this.UpdateViolationInfo();
        }
      }
      catch(Exception exc)
      {
        ExceptionHandler.HandleException(this, "Activate", exc); 
      }
    }

    // ---------------------------------------------------------------------------------------------------------
    /// <summary>Method for deactivation.</summary>
    public void Deactivate()
    {
      try
      {
        // Mirrors Activate. The timers are stopped and every subscription that Activate added is
        // removed, then the canvas and detail view are deactivated.
        this.StopUpdateTimer();
        this.timActivateTimer.Enabled = false;
        if(this._safetyCtrl != null)
        {
          this._safetyCtrl.SafetyViolationChanged -= new EventHandler(this._safetyCtrl_ZoneViolationChanged);
          this._safetyCtrl.SafetyStatusChanged    -= new EventHandler(this._safetyCtrl_ZoneViolationChanged);
          this._safetyCtrl.ToolActivationChanged  -=  new EventHandler(this._safetyCtrl_ToolActivationChanged);

          if(this._safetyCtrl.Controller != null)
          {
            this._safetyCtrl.Controller.CtrlStateChanged -= new EventHandler<StateChangedEventArgs>(this.Controller_CrtlStateChanged);
            this._safetyCtrl.Controller.CtrlOpModeChanged -= new EventHandler<OperatingModeChangedEventArgs>(this.Controller_CrtlOpModeChanged);
          }
          if(this._safetyCtrl.RobotTask != null)
          {
            this._safetyCtrl.RobotTask.ExecutionStateChanged -= new ExecutionStateChangedEventHandler(this.RobotTask_ExecutionStateChanged);
          }
        }
        if(this._picCanvas != null)
        {
          this._picCanvas.Deactivate();
        }
        if(this._frmToolZoneData != null)
        {
          this._frmToolZoneData.Deactivate();
        }
      }
      catch (Exception exc)
      {
        ExceptionHandler.HandleException(this, "Deactivate", exc);
      }
    }
    #endregion ITpsViewActivation

    #region World Rotation Z menu

    /// <summary>
    /// Sets the fix rotation angle is the XY-view [deg]
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event arguments</param>
    private void radWorldRotZ_CheckedChanged(object sender, EventArgs e)
    {
      // A radio button fires this both when it becomes checked and when it becomes unchecked. Only
      // the button that is now checked changes the rotation. Any other case returns through the
      // final else.
      if (sender == null)
      {
        return;
      }

      if (sender == this.radViewXYRot_0deg && radViewXYRot_0deg.Checked)
      {
        this._safetyCtrl.ViewXYRotation = 0;
      }
      else if (sender == this.radViewXYRot_90deg && radViewXYRot_90deg.Checked)
      {
        this._safetyCtrl.ViewXYRotation = 90;
      }
      else if (sender == this.radViewXYRot_180deg && radViewXYRot_180deg.Checked)
      {
        this._safetyCtrl.ViewXYRotation = 180;
      }
      else if (sender == this.radViewXYRot_270deg && radViewXYRot_270deg.Checked)
      {
        this._safetyCtrl.ViewXYRotation = 270;
      }
      else
      {
        return;
      }
      this.mnuViewXYrotation.Text = string.Format(GRM.GetString("TXT_TOOLZONE_MENU_VIEW_XY_ROT"), this._safetyCtrl.ViewXYRotation);
      Transform.ViewXYRotation = this._safetyCtrl.ViewXYRotation;
      this.SetViewMenuText();
      // btnZoomAll_Click also hides the rotation panel, so the panel is shown and brought to front
      // again afterwards to stay open while the user tries angles.
      this.btnZoomAll_Click(sender, e);
      this.grpViewXYrotation.Visible = true;
      this.grpViewXYrotation.BringToFront();
    }


    /// <summary>
    /// Event handler for the rotation angle of the XY-view
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event arguments</param>
    private void MnuViewXYrotationClick(object sender, EventArgs e)
    {
      // The menu entry toggles the panel. When it is already visible, the entry hides it.
      if (this.grpViewXYrotation.Visible)
      {
        this.HideWorldRotZPanel();
        return;
      }
      // The radio button matching the stored angle is preselected, and an angle other than 90, 180
      // or 270 selects 0°. Checking a button raises CheckedChanged, which applies the rotation and
      // zooms to all.
      switch (this._safetyCtrl.ViewXYRotation)
      {
        case 90:
          this.radViewXYRot_90deg.Checked = true;
          break;
        case 180:
          this.radViewXYRot_180deg.Checked = true;
          break;
        case 270:
          this.radViewXYRot_270deg.Checked = true;
          break;
        default:
          this.radViewXYRot_0deg.Checked = true;
          break;
      }
      this.grpViewXYrotation.Visible = true;
      this.grpViewXYrotation.BringToFront();
    }

    /// <summary>
    /// Hides the "World coordinate system rotation" panel
    /// </summary>
    private void HideWorldRotZPanel()
    {
      // SendToBack puts the panel below the canvas in the z-order, so it cannot cover the drawing
      // while it is hidden.
      this.grpViewXYrotation.Visible = false;
      this.grpViewXYrotation.SendToBack();
    }

    private void btnCloseRotXYDialog_Click(object sender, EventArgs e)
    {
      this.HideWorldRotZPanel();
    }

    /// <summary>
    /// Changes the "View" menu text for the current view rotation
    /// </summary>
    private void SetViewMenuText()
    {
      // The same plane gets a different front, rear or side label as the XY view turns. For
      // example, at 90° XZ is labelled right side and YZ rear. For angles other than 0, 90, 180
      // and 270 the labels stay unchanged.
      switch (_safetyCtrl.ViewXYRotation)
      {
        case 0:
          mnuViewXZ.Text = string.Format(GRM.GetString("TXT_TOOLZONE_PLAN_FRONT_VIEW"), "XZ");
          mnuViewXZR.Text = string.Format(GRM.GetString("TXT_TOOLZONE_PLAN_REAR_VIEW"), "-XZ");
          mnuViewYZ.Text = string.Format(GRM.GetString("TXT_TOOLZONE_PLAN_RIGHT_SIDE"), "YZ");
          mnuViewYZR.Text = string.Format(GRM.GetString("TXT_TOOLZONE_PLAN_LEFT_SIDE"), "-YZ");
          break;
        case 90:
          mnuViewXZ.Text = string.Format(GRM.GetString("TXT_TOOLZONE_PLAN_RIGHT_SIDE"), "XZ");
          mnuViewXZR.Text = string.Format(GRM.GetString("TXT_TOOLZONE_PLAN_LEFT_SIDE"), "-XZ");
          mnuViewYZ.Text = string.Format(GRM.GetString("TXT_TOOLZONE_PLAN_REAR_VIEW"), "YZ");
          mnuViewYZR.Text = string.Format(GRM.GetString("TXT_TOOLZONE_PLAN_FRONT_VIEW"), "-YZ");
          break;
        case 180:
          mnuViewXZ.Text = string.Format(GRM.GetString("TXT_TOOLZONE_PLAN_REAR_VIEW"), "XZ");
          mnuViewXZR.Text = string.Format(GRM.GetString("TXT_TOOLZONE_PLAN_FRONT_VIEW"), "-XZ");
          mnuViewYZ.Text = string.Format(GRM.GetString("TXT_TOOLZONE_PLAN_LEFT_SIDE"), "YZ");
          mnuViewYZR.Text = string.Format(GRM.GetString("TXT_TOOLZONE_PLAN_RIGHT_SIDE"), "-YZ");
          break;
        case 270:
          mnuViewXZ.Text = string.Format(GRM.GetString("TXT_TOOLZONE_PLAN_LEFT_SIDE"), "XZ");
          mnuViewXZR.Text = string.Format(GRM.GetString("TXT_TOOLZONE_PLAN_RIGHT_SIDE"), "-XZ");
          mnuViewYZ.Text = string.Format(GRM.GetString("TXT_TOOLZONE_PLAN_FRONT_VIEW"), "YZ");
          mnuViewYZR.Text = string.Format(GRM.GetString("TXT_TOOLZONE_PLAN_REAR_VIEW"), "-YZ");
          break;
      }
    }
    
    #endregion
  }
}
