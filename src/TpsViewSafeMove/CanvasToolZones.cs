/*
 * Draws a robot cell with its safety tool zones on a canvas, and keeps the moving parts in step
 * with the robot position read from the safety controller. The public constructor chains into the
 * private one, which registers the moving objects (elbow, flange, tool, and the robot base when it
 * rides a movable track base). It then adds the fixed objects, computes the drawing limits and
 * does a first full draw. UpdateGraphic and InvokeGraphicUpdate copy robot state into DrawMoving
 * under a lock on the canvas, then redraw. ZoomAll recomputes the limits only when a zone change
 * has set _bUpdateZoomAllRequest; ZoomTCP zooms in on the TCP or on the violating tool point.
 */
using System;

using DRAVEVIO.Robotics.Calc;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.SafeMove;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Drawing2D;


namespace TpsViewSafeMove
{
    public class CanvasToolZones : DrawCanvas
    {
        /// <summary>
        /// This event is being invoked when the depth of the displayed virtual
        /// environment is being changed automatically by invoking the
        /// <see cref="ZoomTCP"/> method. The owner of this object must handle
        /// this event and ensure that a complete graphic update is being triggered.
        /// </summary>
        public event EventHandler GraphicDepthChanged;


        private DrawWorldCs _drawWorldCs;
        /// <summary>
        /// Created in exactly one constructor: as a moving object when the controller has track
        /// motion and a movable base frame, otherwise as a fixed object. Dispose therefore releases
        /// it once, whichever list holds it.
        /// </summary>
        private DrawRobotBase _drawRobotBase;
        /// <summary>
        /// Stays null unless the controller has track motion and a movable base frame; the position
        /// updates test for null before using its BaseFrame.
        /// </summary>
        private DrawTrackMotion _drawTrackMotion;
        private DrawToolZones _drawToolZones;
        private DrawTool _drawTool;

        private SafetyCtrl _safetyCtrl;

        /// <summary>
        /// Set when the visible zones change, and again at the end of construction; UpdateLimits
        /// clears it. While it is set, the next ZoomAll recomputes the drawing limits before
        /// zooming.
        /// </summary>
        private bool _bUpdateZoomAllRequest = false;
        /// <summary>
        /// Joint values seen at the last position update; an equal reading lets the update skip all
        /// work, so a robot standing still costs no redraw.
        /// </summary>
        private JointTarget _jointLastUpdate = new JointTarget();

        /// <summary>
        /// Private standard constructor.
        /// </summary>
        /// <param name="ctrl">The safety control instance.</param>
        private CanvasToolZones(SafetyCtrl ctrl)
        {
            try
            {
                _safetyCtrl = ctrl;

                // This condition matches the one in the public constructor, so the robot base is
                // added to only one of the two object lists.
                if ((ctrl.HasTrackMotion) &&
                    (_safetyCtrl.BaseFrameMoveable))
                {
                    _drawRobotBase = new DrawRobotBase(ctrl);
                    this.AddDynGraphicObj(_drawRobotBase);
                }

                this.AddDynGraphicObj(new DrawElbow(ctrl));
                this.AddDynGraphicObj(new DrawFlange(ctrl));

                _drawTool = new DrawTool(_safetyCtrl);
                this.AddDynGraphicObj(_drawTool);
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "CanvasToolZones", exc);
            }
        }

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="ctrl">The safety control instance.</param>
        /// <param name="zoneType">The type of the tool zones to be displayed.</param>
        public CanvasToolZones(SafetyCtrl ctrl, ZoneType zoneType)
            : this(ctrl)
        {
            try
            {
                // Everything added from here on is fixed graphics; the private constructor has
                // already run through this(ctrl), so the moving objects exist before the limits
                // are computed below.
                _drawToolZones = new DrawToolZones(this, ctrl, zoneType);
                this.AddStaticGraphicObj(_drawToolZones);

                if ((ctrl.HasTrackMotion) &&
                    (_safetyCtrl.BaseFrameMoveable))
                {
                    _drawTrackMotion = new DrawTrackMotion(ctrl);
                    this.AddStaticGraphicObj(_drawTrackMotion);
                }
                else
                {
                    _drawRobotBase = new DrawRobotBase(ctrl);
                    this.AddStaticGraphicObj(_drawRobotBase);
                }

                _drawWorldCs = new DrawWorldCs();
                this.AddStaticGraphicObj(_drawWorldCs);

                Transform.Plane = DrawingPlane.XY;

                // UpdateLimits clears _bUpdateZoomAllRequest, so it is set again afterwards and
                // the first ZoomAll recomputes the limits once more.
                this.UpdateLimits();
                this.UpdateGraphic(true);
                _bUpdateZoomAllRequest = true;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "CanvasToolZones", exc);
            }
        }

        /// <summary>
        /// Indicates if the world coordinate system shall be displayed.
        /// </summary>
        public bool ShowWorldCoordSystem
        {
            get
            {
                // Returns false when no world coordinate system object exists; the setter then has
                // no effect.
                return ((_drawWorldCs != null) ? _drawWorldCs.Visible : false);
            }
            set
            {
                if (_drawWorldCs != null)
                    _drawWorldCs.Visible = value;
            }
        }

        public DrawTool ToolGraphic
        {
            get { return _drawTool; }
        }

        public bool ShowToolZoneText
        {
            get { return _drawToolZones.ShowToolZoneText; }
            set { _drawToolZones.ShowToolZoneText = value; }
        }

        public DrawToolZones ToolZones
        {
            get { return _drawToolZones; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Errors here are only handled, not rethrown, so base.Dispose still runs even if a
                // child object fails to dispose.
                try
                {
                    if (_drawWorldCs != null)
                        _drawWorldCs.Dispose();
                    _drawWorldCs = null;

                    if (_drawToolZones != null)
                        _drawToolZones.Dispose();
                    _drawToolZones = null;

                    if (_drawRobotBase != null)
                        _drawRobotBase.Dispose();
                    _drawRobotBase = null;

                    if (_drawTool != null)
                        _drawTool.Dispose();
                    _drawTool = null;

                    if (_drawTrackMotion != null)
                        _drawTrackMotion.Dispose();
                    _drawTrackMotion = null;

                    _safetyCtrl = null;
                }
                catch (Exception exc)
                {
                    ExceptionHandler.HandleException(this, "Dispose", exc);
                }
            }

            base.Dispose(disposing);
        }

        public sealed override void ZoomAll()
        {
            try
            {
                // Passes the pending request flag, so the limits are recomputed only after a zone
                // has been shown, hidden or highlighted since the last recomputation.
                this.ZoomAll(_bUpdateZoomAllRequest);
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "ZoomAll", exc);
            }
        }

        private void ZoomAll(bool updateLimits)
        {
            try
            {
                if (updateLimits)
                    this.UpdateLimits();

                base.ZoomAll();
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "ZoomAll", exc);
            }
        }

        private void UpdateLimits()
        {
            try
            {
                // The graphic is reset first so that each object's SetLimits starts from a clean
                // area. AdjustAreaLimits and CalculateMaxZoom then work on the combined limits of
                // every fixed and moving object.
                Transform.ResetGraphic();

                foreach (DrawBaseObj drawObj in this.StaticDrawObjects)
                    drawObj.SetLimits();

                foreach (DrawBaseObj drawObj in this.DynamicDrawObjects)
                    drawObj.SetLimits();

                Transform.AdjustAreaLimits();
                Transform.CalculateMaxZoom();

                _bUpdateZoomAllRequest = false;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "UpdateLimits", exc);
            }
        }

        /// <summary>
        /// Position update for callers off the GUI thread. It reads and stores the robot state
        /// under the lock, then marshals the actual drawing to GuiUpdate through Invoke. GuiUpdate
        /// takes the same lock on the GUI thread, so the lock is released before Invoke is called.
        /// </summary>
        public void InvokeGraphicUpdate()
        {
            try
            {
                JointTarget jointTarget;
                RobTarget robTarget;
                Frame drawBaseFrame;

                lock (this)
                {
                    jointTarget = _safetyCtrl.GetRobJointTarget;
                    // An unchanged joint target returns before Invoke, so no GUI work is queued
                    // for a robot standing still.
                    if (jointTarget.Equals(_jointLastUpdate))
                        return; // no movement, nothing to update

                    _jointLastUpdate = jointTarget;

                    robTarget = _safetyCtrl.GetRobtarget;
                    DrawMoving.RobotPosition = robTarget;
                    DrawMoving.ExtAxes = robTarget.Extax;
                    DrawMoving.RobotJoints = jointTarget.RobAx;
                    DrawMoving.ElbowPosition = _safetyCtrl.ElbowPosition;

                    // Replaces the drawn tool only when the active tool's ID differs, so the tool
                    // object is not rebuilt on every position update.
                    if (_drawTool.CurrentTool.ToolID != _safetyCtrl.ActiveTool.ToolID)
                        _drawTool.CurrentTool = _safetyCtrl.ActiveTool;

                    // The base frame is moved only with a track present, a movable base frame and
                    // Eax_a below 8.999E+9. Otherwise DrawMoving.RobotBaseFrame keeps its previous
                    // value.
                    if ((_drawTrackMotion != null) &&
                        (_safetyCtrl.BaseFrameMoveable) &&
                        (robTarget.Extax.Eax_a < 8.999E+9))
                    {
                        drawBaseFrame = new Frame(robTarget.Extax.Eax_a, 0, 0);
                        // The drawn base is the track's base frame, times a frame built from Eax_a
                        // alone, times the controller's robot base frame, in that order.
                        DrawMoving.RobotBaseFrame = _drawTrackMotion.BaseFrame * drawBaseFrame * _safetyCtrl.RobotBaseFrame;
                    }

                    this.RecalcPosition();
                }

                // update on GUI thread
                this.Invoke(new EventHandler(GuiUpdate), new object[] { this, EventArgs.Empty });
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "UpdateGraphic", exc);
            }
        }

        private void GuiUpdate(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    base.UpdateGraphic(false);
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "GuiUpdate", exc);
            }
        }

        /// <summary>
        /// Same state refresh as InvokeGraphicUpdate, but it runs on the calling thread and then
        /// draws directly. With redrawAll true the joint comparison is bypassed, so a full redraw
        /// happens even when the robot has not moved.
        /// </summary>
        public sealed override void UpdateGraphic(bool redrawAll)
        {
            try
            {
                JointTarget jointTarget;
                RobTarget robTarget;
                Frame drawBaseFrame;

                lock (this)
                {
                    jointTarget = _safetyCtrl.GetRobJointTarget;
                    if (jointTarget.Equals(_jointLastUpdate) &&
                        !redrawAll)
                        return; // no movement, nothing to update

                    _jointLastUpdate = jointTarget;

                    robTarget = _safetyCtrl.GetRobtarget;
                    DrawMoving.RobotPosition = robTarget;
                    DrawMoving.ExtAxes = robTarget.Extax;
                    DrawMoving.RobotJoints = jointTarget.RobAx;
                    DrawMoving.ElbowPosition = _safetyCtrl.ElbowPosition;

                    if (_drawTool.CurrentTool.ToolID != _safetyCtrl.ActiveTool.ToolID)
                        _drawTool.CurrentTool = _safetyCtrl.ActiveTool;

                    if ((_drawTrackMotion != null) &&
                        (_safetyCtrl.BaseFrameMoveable) &&
                        (robTarget.Extax.Eax_a < 8.999E+9))
                    {
                        drawBaseFrame = new Frame(robTarget.Extax.Eax_a, 0, 0);
                        DrawMoving.RobotBaseFrame = _drawTrackMotion.BaseFrame * drawBaseFrame * _safetyCtrl.RobotBaseFrame;
                    }
 
                    this.RecalcPosition();
                }

                // Called outside the lock, after the moving state has been stored and positions
                // recalculated.
                base.UpdateGraphic(redrawAll);
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "UpdateGraphic", exc);
            }
        }

        /// <summary>
        /// Unlike the position updates, this sets the active tool without comparing tool IDs. It
        /// then redraws without reading a new robot position.
        /// </summary>
        public void UpdateActiveTool()
        {
            try
            {
                _drawTool.CurrentTool = _safetyCtrl.ActiveTool;
                base.UpdateGraphic(false);
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "UpdateActiveTool", exc);
            }
        }

        /// <summary>
        /// The target point is the robot frame times the active tool frame. When a tool zone is
        /// violated and the cause is above 10, a tool point is used instead. The point is then
        /// placed in the view and the view depth is moved to match it.
        /// </summary>
        public void ZoomTCP()
        {
            try
            {
                Frame robotFrame = _safetyCtrl.GetRobtarget;
                FlangeSuperPose activeTool = _safetyCtrl.ActiveTool;

                Vector vPosition = Frame.Multiply(robotFrame, activeTool.ToolFrame).Trans;

                if (_safetyCtrl.ToolZoneViolated)
                {
                    int toolPoint = _safetyCtrl.ZoneViolationCause;
                    // Causes above 10 map to ToolPositions[cause - 11]; for example, cause 11
                    // selects ToolPositions[0] and cause 13 selects ToolPositions[2]. If the
                    // lookup fails, the error is only handled and the TCP position is kept.
                    if (toolPoint > 10)
                    {
                        try
                        {
                            vPosition = Frame.Multiply(robotFrame, activeTool.ToolPositions[toolPoint - 11].Position);
                        }
                        catch (Exception exc)
                        {
                            ExceptionHandler.HandleException(this, "ZoomTCP", exc);
                        }
                    }
                }

                // One scale comes from the client width over 3000 and the other is 30 percent of
                // the zoom-all scale; the larger wins. For example, a width of 640 gives 0.213,
                // and a zoom-all factor of 1.0 gives 0.3, so 0.3 is used and ZoomLimitation
                // becomes ZoomOut.
                double dMaxScale = ((double)this.ClientSize.Width) / 3000.0;
                double dMinScale = Transform.ZoomAllScaleFactor * 0.3;

                if (dMaxScale < dMinScale)
                {
                    Transform.ScaleFactor = dMinScale;
                    this.ZoomLimitation = ZoomLimit.ZoomOut;
                }
                else
                {
                    Transform.ScaleFactor = dMaxScale;
                    this.ZoomLimitation = ZoomLimit.None;
                }

                switch (Transform.Plane)
                {
                    case DrawingPlane.XY:
                        Vector vTcpXY = Transform.GetRotatedWorldPoint(vPosition);
                        // Subtracts half the client size in world units from the point's rotated
                        // coordinates. For example, a width of 640 at scale 0.3 gives 640 / 0.6 =
                        // 1066.7, so Offset.X = X - 1066.7. The XZ and YZ planes use the raw
                        // coordinates of the point instead of the rotated ones.
                        Transform.Offset.X = vTcpXY.X - ((double)this.ClientSize.Width / (2 * Transform.ScaleFactor));
                        Transform.Offset.Y = vTcpXY.Y - ((double)this.ClientSize.Height / (2 * Transform.ScaleFactor));
                        break;
                    case DrawingPlane.XZ:
                    case DrawingPlane.XZR:
                        Transform.Offset.X = vPosition.X - ((double)this.ClientSize.Width / (2 * Transform.ScaleFactor));
                        Transform.Offset.Y = vPosition.Z - ((double)this.ClientSize.Height / (2 * Transform.ScaleFactor));
                        break;
                    case DrawingPlane.YZ:
                    case DrawingPlane.YZR:
                        Transform.Offset.X = vPosition.Y - ((double)this.ClientSize.Width / (2 * Transform.ScaleFactor));
                        Transform.Offset.Y = vPosition.Z - ((double)this.ClientSize.Height / (2 * Transform.ScaleFactor));
                        break;
                    default:
                        break;
                }

                this.SetDepthByPosition(vPosition);
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "ZoomTCP", exc);
            }
        }

        /// <summary>
        /// Moves the view depth along the axis normal to the plane so the point is not hidden. On a
        /// violation the depth is set 100 from the point. Otherwise the depth is only pulled to
        /// 1000 from the point when it lies nearer than that. On the branches that change the
        /// depth, no redraw is done here; that falls to the GraphicDepthChanged handler.
        /// </summary>
        private void SetDepthByPosition(Vector position)
        {
            try
            {
                switch (Transform.Plane)
                {
                    case DrawingPlane.XZ:
                        if (_safetyCtrl.ToolZoneViolated)
                        {
                            Transform.Depth3D.Y = position.Y - 100;
                            this.OnGraphicDepthChanged();
                        }
                        else
                        {
                            // For example, with position.Y = 500 the limit is -500. A depth of 0
                            // is moved to -500 and the event is raised, while a depth of -800 is
                            // kept and a full redraw is done instead.
                            if (Transform.Depth3D.Y > (position.Y - 1000))
                            {
                                Transform.Depth3D.Y = position.Y - 1000;
                                this.OnGraphicDepthChanged();
                            }
                            else
                            {
                                this.UpdateGraphic(true);
                            }
                        }
                        break;
                    // The XZR and YZ planes use the opposite sign from XZ and YZR: the depth is
                    // kept at or above the point plus 1000.
                    case DrawingPlane.XZR:
                        if (_safetyCtrl.ToolZoneViolated)
                        {
                            Transform.Depth3D.Y = position.Y + 100;
                            this.OnGraphicDepthChanged();
                        }
                        else
                        {
                            if (Transform.Depth3D.Y < (position.Y + 1000))
                            {
                                Transform.Depth3D.Y = position.Y + 1000;
                                this.OnGraphicDepthChanged();
                            }
                            else
                            {
                                this.UpdateGraphic(true);
                            }
                        }
                        break;
                    case DrawingPlane.YZ:
                        if (_safetyCtrl.ToolZoneViolated)
                        {
                            Transform.Depth3D.X = position.X + 100;
                            this.OnGraphicDepthChanged();
                        }
                        else
                        {
                            if (Transform.Depth3D.X < (position.X + 1000))
                            {
                                Transform.Depth3D.X = position.X + 1000;
                                this.OnGraphicDepthChanged();
                            }
                            else
                            {
                                this.UpdateGraphic(true);
                            }
                        }
                        break;
                    case DrawingPlane.YZR:
                        if (_safetyCtrl.ToolZoneViolated)
                        {
                            Transform.Depth3D.X = position.X - 100;
                            this.OnGraphicDepthChanged();
                        }
                        else
                        {
                            if (Transform.Depth3D.X > (position.X - 1000))
                            {
                                Transform.Depth3D.X = position.X - 1000;
                                this.OnGraphicDepthChanged();
                            }
                            else
                            {
                                this.UpdateGraphic(true);
                            }
                        }
                        break;
                    default:
                        // Planes without a depth rule, such as XY, only get a full redraw.
                        this.UpdateGraphic(true);
                        break;
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this, "SetDepthByPosition", exc);
            }
        }

        #region ToolZone methods
        public void ShowToolZone(string name)
        {
            try
            {
                _drawToolZones.ShowToolZone(name);
                // Changing the visible zones changes the drawing limits, so the next ZoomAll is
                // flagged to recompute them.
                _bUpdateZoomAllRequest = true;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "ShowToolZone", exc);
            }
        }

        public void HideToolZone(string name)
        {
            try
            {
                _drawToolZones.HideToolZone(name);
                _bUpdateZoomAllRequest = true;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "HideToolZone", exc);
            }
        }

        /// <summary>
        /// Highlights the violated tool zone, if any specified tool zone
        /// is currently violated.
        /// </summary>
        /// <param name="name">The zone name representing the tool zone</param>
        /// <returns><c>true</c> if the specified tool zone is violated or deactivated,
        /// otherwise <c>false</c>.</returns>
        public bool ShowViolatedToolZone(string name)
        {
            return ShowViolatedToolZone(name, true);
        }

        /// <summary>
        /// Highlights the violated tool zone, if any specified tool zone
        /// is currently violated.
        /// </summary>
        /// <param name="name">The zone name representing the tool zone</param>
        /// <param name="hideNotViolated">Indicates that not violated zones shall be hidden.</param>
        /// <returns><c>true</c> if the specified tool zone is violated or deactivated,
        /// otherwise <c>false</c>.</returns>
        public bool ShowViolatedToolZone(string name, bool hideNotViolated)
        {
            try
            {
                // The flag is set before delegating, so it is set even if the call to
                // ShowViolatedToolZone throws.
                _bUpdateZoomAllRequest = true;
                return _drawToolZones.ShowViolatedToolZone(name, hideNotViolated);
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "ShowViolatedToolZone", exc);
            }
            // Reached only if ExceptionHandler.ReThrowException returns without throwing.
            return false;
        }
        #endregion

        #region Event invocation members
        private void OnGraphicDepthChanged()
        {
            // Sends null instead of an EventArgs instance, so handlers must not rely on the second
            // argument.
            if (this.GraphicDepthChanged != null)
                this.GraphicDepthChanged(this, null);
        }
        #endregion
    }
}
