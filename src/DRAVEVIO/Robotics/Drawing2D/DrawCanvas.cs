/*
 * Renders a 2D view into a PictureBox through three bitmaps of the same size. Static objects are
 * painted into a background bitmap. That bitmap is copied, together with the dynamic objects,
 * optional grid lines and the coordinate arrow, into a double buffer that OnPaint copies to the
 * screen. Pan, zoom and plane live in the shared Transform that every drawing step reads, so
 * changes there show only after UpdateGraphic runs. Mouse drags draw a red arrow while moving and
 * pan on release, while short drags count as clicks.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using DRAVEVIO.Robotics.Calc;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;
using System.Globalization;
using PictureBox = System.Windows.Forms.PictureBox;

namespace DRAVEVIO.Robotics.Drawing2D
{
    public class DrawCanvas : PictureBox, ITpsViewActivation
    {
        /// <summary>
        /// Holds the fully composed frame. OnPaint copies it to the screen, OnMouseMove uses it as
        /// the layer under the drag arrow, and OnResize replaces it.
        /// </summary>
        private Bitmap _bmpDoubleBuffer;
        /// <summary>
        /// Caches the static objects and is redrawn only when UpdateGraphic is called with
        /// updateAll true.
        /// </summary>
        private Bitmap _bmpBackGround;
        /// <summary>
        /// Scratch image for the drag arrow, which keeps the arrow out of the double buffer itself.
        /// </summary>
        private Bitmap _bmpScrolling;
        private List<DrawBaseObj> _drawStaticObj;
        private List<DrawBaseObj> _drawDynamicObj;
        private DrawCoordSys _drawCoordArrow;
        /// <summary>
        /// Press point set in OnMouseDown, read by OnMouseMove while a drag is active and by
        /// OnMouseUp to compute the pan delta.
        /// </summary>
        private Point _pntMouseStart;
        private bool _bScrollingActive;
        private ZoomLimit _zoomLimitation;
        /// <summary>
        /// Shared by both grid-line painters, which replace it with a gray dashed pen on every
        /// call.
        /// </summary>
        private Pen _pen;
        private SolidBrush _brush;

        /// <summary>
        /// Raised with the two limit flags only when the limit state changes, through the
        /// ZoomLimitation setter.
        /// </summary>
        public event ZoomLimitEventHandler ZoomLimitReached;
        public event MouseEventHandler ScreenClicked;
        public event EventHandler UpdateStarted;
        public event EventHandler UpdateFinished;
        public event EventHandler CanvasUpdated;

        private void OnZoomLimitReached(bool zoomInLimit, bool zoomOutLimit)
        {
            // Copies the delegate to a local before the null test, so a handler removed between
            // the test and the call cannot leave a null to invoke. The other raisers below follow
            // the same pattern.
            ZoomLimitEventHandler handler = ZoomLimitReached;
            if (handler != null) 
                handler(zoomInLimit, zoomOutLimit);
        }

        private void OnScreenClicked(MouseEventArgs e)
        {
            MouseEventHandler handler = ScreenClicked;
            if (handler != null) 
                handler(this, e);
        }

        private void OnUpdateStarted(EventArgs e)
        {
            EventHandler handler = UpdateStarted;
            if (handler != null) 
                handler(this, e);
        }

        private void OnUpdateFinished(EventArgs e)
        {
            EventHandler handler = UpdateFinished;
            if (handler != null) 
                handler(this, e);
        }

        private void OnCanvasUpdated(EventArgs e)
        {
            EventHandler handler = CanvasUpdated;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Resets the shared Transform and clears the plane, so each new canvas starts from reset
        /// view state and subclasses set their own plane afterwards. The bitmaps are sized from the
        /// initial ClientSize and rebuilt in OnResize.
        /// </summary>
        protected DrawCanvas()
            : base()
        {
            try
            {
                Transform.ResetGraphic();
                Transform.Plane = DrawingPlane.None;
                _drawDynamicObj = new List<DrawBaseObj>(15);
                _drawStaticObj = new List<DrawBaseObj>(15);
                _drawCoordArrow = new DrawCoordSys();
                _bmpDoubleBuffer = new Bitmap(ClientSize.Width, ClientSize.Height);
                _bmpBackGround = new Bitmap(ClientSize.Width, ClientSize.Height);
                _bmpScrolling = new Bitmap(ClientSize.Width, ClientSize.Height);
                _zoomLimitation = ZoomLimit.None;
                _pen = new Pen(Color.Black);
                _brush = new SolidBrush(Color.Black);
            }
            catch (Exception e) { ExceptionHandler.ReThrowException(this, "DrawCanvas", e); }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            try
            {
                // UpdateStarted is raised before the press is recorded, and the matching
                // UpdateFinished comes from OnMouseUp.
                OnUpdateStarted(e);
                base.OnMouseDown(e);
                _pntMouseStart = new Point(e.X, e.Y);
                _bScrollingActive = true;
            }
            catch (Exception e1) { ExceptionHandler.HandleException(this, "OnMouseDown", e1); }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            try
            {
                base.OnMouseUp(e);
                _bScrollingActive = false;
                // X is press minus release, and Y is release minus press because screen Y grows
                // downward. Example: press (100,100) and release (60,130) give delta (40,30). That
                // exceeds 10 on X, so it is handed to Transform.ScreenOffset and the view redraws.
                // A move of at most 10 pixels on both axes is reported as ScreenClicked instead.
                PointD delta = new PointD(_pntMouseStart.X - e.X, -(_pntMouseStart.Y - e.Y));

                if ((Math.Abs(delta.X) > 10) || (Math.Abs(delta.Y) > 10))
                {
                    Transform.ScreenOffset = delta;
                    UpdateGraphic(true);
                }
                else OnScreenClicked(e);
                // UpdateFinished is raised for both drags and clicks, after the redraw or click
                // handlers have run.
                OnUpdateFinished(e);
            }
            catch (Exception e1) { ExceptionHandler.HandleException(this, "OnMouseUp", e1); }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                base.OnMouseMove(e);

                // Each move rebuilds the scratch image from the last composed frame before drawing
                // the arrow, so earlier arrows do not accumulate.
                if (_bScrollingActive)
                {
                    int SIZE = 20;
                    using (Graphics g = this.CreateGraphics())
                    {
                        using (Graphics g1 = Graphics.FromImage(_bmpScrolling))
                        {
                            g1.Clear(Color.White);
                            if (_bmpDoubleBuffer != null) g1.DrawImage(_bmpDoubleBuffer, 0, 0);
                            // Uses the same sign convention as OnMouseUp. Atan2 with X first gives
                            // the drag direction in degrees measured from the Y axis. That angle
                            // rotates the arrow frame, whose outline points along local +Y.
                            Vector deltaLength = new Vector((_pntMouseStart.X - e.X), (e.Y - _pntMouseStart.Y), 0);
                            double angle = Math.Atan2(deltaLength.X, deltaLength.Y) * 180.0 / Math.PI;
                            double length = deltaLength.Length;
                            // Narrows the arrow for short drags so the head still fits. Example:
                            // at length 40, SIZE drops from 20 to 10 and the head starts at length
                            // - 2*SIZE = 20.
                            if (length < (4 * SIZE)) SIZE = (int)length / 4;

                            Frame tool = new Frame(_pntMouseStart.X, _pntMouseStart.Y, 0, 0, 0, angle);
                            // Arrow outline in local coordinates: a shaft of half-width SIZE up to
                            // length - 2*SIZE, a head twice as wide, the tip at (0, length), and a
                            // notch at (0, SIZE) at the base.
                            Frame[] arrowToolLocal = new Frame[8];
                            arrowToolLocal[0] = new Frame(-SIZE, 0, 0);
                            arrowToolLocal[1] = new Frame(-SIZE, length - 2 * SIZE, 0);
                            arrowToolLocal[2] = new Frame(-2 * SIZE, length - 2 * SIZE, 0);
                            arrowToolLocal[3] = new Frame(0, length, 0);
                            arrowToolLocal[4] = new Frame(2 * SIZE, length - 2 * SIZE, 0);
                            arrowToolLocal[5] = new Frame(SIZE, length - 2 * SIZE, 0);
                            arrowToolLocal[6] = new Frame(SIZE, 0, 0);
                            arrowToolLocal[7] = new Frame(0, SIZE, 0);
                            Point[] arrowToolScreen = new Point[8];
                            for (int i = 0; i < arrowToolLocal.Length; ++i)
                            {
                                // Each local point is placed by the frame at the press point, and
                                // only its truncated X and Y are kept as pixels.
                                Frame pos = tool * arrowToolLocal[i];
                                arrowToolScreen[i] = new Point((int)pos.Trans.X, (int)pos.Trans.Y);
                            }

                            _brush.Color = Color.Red;
                            g1.FillPolygon(_brush, arrowToolScreen);
                            // Draws straight onto the control and bypasses OnPaint, so the arrow
                            // vanishes at the next repaint from the double buffer.
                            g.DrawImage(_bmpScrolling, 0, 0);
                        }
                    }
                }
            }
            catch (Exception e1) { ExceptionHandler.HandleException(this, "OnMouseMove", e1); }
        }

        protected ZoomLimit ZoomLimitation
        {
            get { return _zoomLimitation; }
            set
            {
                try
                {
                    // The early return makes ZoomLimitReached fire only on transitions. None
                    // reports both flags as false.
                    if (_zoomLimitation == value) return;
                    _zoomLimitation = value;
                    switch (_zoomLimitation)
                    {
                        case ZoomLimit.ZoomIn:  OnZoomLimitReached(true, false); break;
                        case ZoomLimit.ZoomOut: OnZoomLimitReached(false, true); break;
                        default: OnZoomLimitReached(false, false); break;
                    }
                }
                catch (Exception e) { ExceptionHandler.HandleException(this, "ZoomLimitation.set", e); }
            }
        }

        /// <summary>
        /// Read by UpdateGraphic. Setting it does not redraw, so a call to UpdateGraphic must
        /// follow.
        /// </summary>
        private bool _showGridLines = false;
        public bool ShowGridLines
        {
            get { return _showGridLines; }
            set { _showGridLines = value; }
        }

        public delegate void ZoomLimitEventHandler(bool zoomInLimit, bool zoomOutLimit);

        /// <summary>
        /// Returns the live lists. Items added here directly get no Parent, unlike those added
        /// through AddStaticGraphicObj and AddDynGraphicObj, and static items appear only after
        /// UpdateGraphic(true).
        /// </summary>
        public List<DrawBaseObj> StaticDrawObjects { get { return _drawStaticObj; } }
        public List<DrawBaseObj> DynamicDrawObjects { get { return _drawDynamicObj; } }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                if (_bmpDoubleBuffer != null)
                {
                    lock (_bmpDoubleBuffer)
                    {
                        e.Graphics.DrawImage(_bmpDoubleBuffer, 0, 0);
                    }
                }
                base.OnPaint(e);
            }
            catch (Exception e1) { ExceptionHandler.HandleException(this, "OnPaint", e1); }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Every child object in both lists is disposed here, along with the bitmaps and
                // pens. base.Dispose sits outside the try, so it is still reached after the
                // handler returns.
                if (disposing)
                {
                    if (_pen != null) _pen.Dispose(); _pen = null;
                    if (_brush != null) _brush.Dispose(); _brush = null;
                    if (_bmpDoubleBuffer != null) { _bmpDoubleBuffer.Dispose(); _bmpDoubleBuffer = null; }
                    if (_bmpBackGround != null) { _bmpBackGround.Dispose(); _bmpBackGround = null; }
                    if (_bmpScrolling != null) { _bmpScrolling.Dispose(); _bmpScrolling = null; }
                    if (_drawCoordArrow != null) _drawCoordArrow.Dispose(); _drawCoordArrow = null;
                    if (_drawDynamicObj != null)
                    {
                        foreach (DrawBaseObj obj in _drawDynamicObj)
                            if (obj != null) obj.Dispose();
                        _drawDynamicObj.Clear();
                        _drawDynamicObj = null;
                    }
                    if (_drawStaticObj != null)
                    {
                        foreach (DrawBaseObj obj in _drawStaticObj)
                            if (obj != null) obj.Dispose();
                        _drawStaticObj.Clear();
                        _drawStaticObj = null;
                    }
                }
            }
            catch (Exception e1) { ExceptionHandler.HandleException(this, "Dispose", e1); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rebuilds all three bitmaps at the new client size and places the coordinate arrow at (5,
        /// height - 5). It then stores the size in Transform.ScreenSize, which the vertical grid
        /// reads, before a full redraw. A zero width or height makes the Bitmap constructor throw
        /// before any bitmap is assigned. The bitmaps then stay null, and UpdateGraphic and OnPaint
        /// skip drawing until a later resize succeeds.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            try
            {
                if (_bmpDoubleBuffer != null) _bmpDoubleBuffer.Dispose(); _bmpDoubleBuffer = null;
                if (_bmpBackGround != null) _bmpBackGround.Dispose(); _bmpBackGround = null;
                if (_bmpScrolling != null) _bmpScrolling.Dispose(); _bmpScrolling = null;
                _bmpDoubleBuffer = new Bitmap(ClientSize.Width, ClientSize.Height);
                _bmpBackGround = new Bitmap(ClientSize.Width, ClientSize.Height);
                _bmpScrolling = new Bitmap(ClientSize.Width, ClientSize.Height);
                _drawCoordArrow.ArrowPosition(5, ClientSize.Height - 5);
                Transform.ScreenSize = ClientSize;
                UpdateGraphic(true);
            }
            catch (Exception e1) { ExceptionHandler.HandleException(this, "OnResize", e1); }
        }

        /// <summary>
        /// Matches the EventHandler signature so it can be subscribed to events raised on other
        /// threads. In that case it calls itself again through a blocking Invoke on the control's
        /// thread, and the else branch runs there.
        /// </summary>
        public virtual void RequestUpdate(object sender, EventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    EventHandler handler = new EventHandler(RequestUpdate);
                    Invoke(handler, new object[] { sender, e });
                }
                else
                {
                    OnUpdateStarted(e);
                    UpdateGraphic(true);
                    OnUpdateFinished(e);
                }
            }
            catch (Exception e1) { ExceptionHandler.HandleException(this, "RequestUpdate", e1); }
        }

        /// <summary>
        /// With updateAll false, the cached background is reused and only the dynamic objects, grid
        /// and arrow are redrawn, which suits changes to moving items only. The drawing order sets
        /// the layering: background, dynamic objects, grid lines, and the coordinate arrow on top.
        /// Invalidate then schedules OnPaint to show the new buffer.
        /// </summary>
        public virtual void UpdateGraphic(bool updateAll)
        {
            // The bitmaps are null after a failed resize or after Dispose, and in that case
            // nothing is drawn.
            if (_bmpDoubleBuffer == null || _bmpBackGround == null) return;
            try
            {
                    if(updateAll)
                        using (Graphics gBackground = Graphics.FromImage(_bmpBackGround))
                        {
                            gBackground.Clear(BackColor);
                            foreach (DrawBaseObj obj in _drawStaticObj)
                                obj.Draw(gBackground);
                        }

                    using (Graphics g = Graphics.FromImage(_bmpDoubleBuffer))
                    {
                        g.Clear(BackColor);
                        g.DrawImage(_bmpBackGround, 0, 0);
                        foreach (DrawBaseObj obj in _drawDynamicObj)
                                obj.Draw(g);
                        if (ShowGridLines)
                        {
                            DrawHorizontalGridLines(g);
                            DrawVerticalGridLines(g);
                        }
                        _drawCoordArrow.Draw(g);
                    }
                    OnCanvasUpdated(EventArgs.Empty);
                    Invalidate();
            }
            catch (Exception e1) { ExceptionHandler.HandleException(this, "OnPaint", e1); }
        }

        protected void AddStaticGraphicObj(DrawBaseObj obj)
        {
            try
            {
                _drawStaticObj.Add(obj);
                obj.Parent = this;
            }
            catch (Exception e) { ExceptionHandler.ReThrowException(this, "AddStaticGraphicObj", e); }
        }
        protected void AddDynGraphicObj(DrawBaseObj obj)
        {
            try
            {
                _drawDynamicObj.Add(obj);
                obj.Parent = this;
            }
            catch (Exception e) { ExceptionHandler.ReThrowException(this, "AddDynGraphicObj", e); }
        }

        /// <summary>
        /// Divides the scale by 0.85, enlarging it by about 17.6%, caps it at 5.0, then shifts
        /// Transform.Offset so the world point at the view centre stays centred. Example: width 800
        /// and scale 1 becoming 1.1765 give a half-span change from 400 to 340, so Offset.X grows
        /// by 60.
        /// </summary>
        public virtual void ZoomIn()
        {
            try
            {
                double previousScale = Transform.ScaleFactor;
                double targetScale = previousScale / 0.85;

                if (targetScale > 5.0)
                {
                    Transform.ScaleFactor = 5.0;
                    ZoomLimitation = ZoomLimit.ZoomIn;
                }
                else
                {
                    Transform.ScaleFactor = targetScale;
                    ZoomLimitation = ZoomLimit.None;
                }

                double halfWidth = ClientSize.Width / (2.0 * previousScale);
                double halfHeight = ClientSize.Height / (2.0 * previousScale);
                Transform.Offset.X = halfWidth + Transform.Offset.X - (ClientSize.Width / (2.0 * Transform.ScaleFactor));
                Transform.Offset.Y = halfHeight + Transform.Offset.Y - (ClientSize.Height / (2.0 * Transform.ScaleFactor));
                UpdateGraphic(true);
            }
            catch (Exception e) { ExceptionHandler.ReThrowException(this, "ZoomIn", e); }
        }
        /// <summary>
        /// Mirrors ZoomIn. It multiplies the scale by 0.85 and floors it at 30% of
        /// Transform.ZoomAllScaleFactor, with the same shift that keeps the centre fixed. Example:
        /// with ZoomAllScaleFactor 2 the floor is 0.6, so from 0.65 the target 0.5525 is clamped to
        /// 0.6 and the ZoomOut limit is reported.
        /// </summary>
        public virtual void ZoomOut()
        {
            try
            {
                double previousScale = Transform.ScaleFactor;
                double targetScale = previousScale * 0.85;
                double limitScale = Transform.ZoomAllScaleFactor * 0.30;
                if (targetScale < limitScale)
                {
                    Transform.ScaleFactor = limitScale;
                    ZoomLimitation = ZoomLimit.ZoomOut;
                }
                else
                {
                    Transform.ScaleFactor = targetScale;
                    ZoomLimitation = ZoomLimit.None;
                }

                double halfWidth = ClientSize.Width / (2.0 * previousScale);
                double halfHeight = ClientSize.Height / (2.0 * previousScale);
                Transform.Offset.X = halfWidth + Transform.Offset.X - (ClientSize.Width / (2.0 * Transform.ScaleFactor));
                Transform.Offset.Y = halfHeight + Transform.Offset.Y - (ClientSize.Height / (2.0 * Transform.ScaleFactor));
                UpdateGraphic(true);
            }
            catch (Exception e) { ExceptionHandler.ReThrowException(this, "ZoomOut", e); }
        }
        /// <summary>
        /// Transform picks its fit-all scale and offset. Any limit state is then cleared, so both
        /// zoom directions are reported as open.
        /// </summary>
        public virtual void ZoomAll()
        {
            try
            {
                Transform.SetZoomAll();
                ZoomLimitation = ZoomLimit.None;
                UpdateGraphic(true);
            }
            catch (Exception e) { ExceptionHandler.ReThrowException(this, "ZoomAll", e); }
        }
        /// <summary>
        /// Expects every dynamic object to be a DrawMoving, because the foreach casts each element.
        /// It does not redraw, so UpdateGraphic has to follow.
        /// </summary>
        protected void RecalcPosition()
        {
            try
            {
                foreach (DrawMoving dmov in _drawDynamicObj)
                    dmov.Recalc();
            }
            catch (Exception e) { ExceptionHandler.ReThrowException(this, "RecalcPosition", e); }
        }

        //DrawHorizontalGridLines
        private void DrawHorizontalGridLines(Graphics g)
        {
            try
            {
                // Swaps the shared pen and brush for gray ones on each call, using dark slate gray
                // on Windows CE.
                if (_pen != null) _pen.Dispose();
                if (_brush != null) _brush.Dispose();
                _pen = Environment.OSVersion.Platform == System.PlatformID.WinCE ? new Pen(Color.DarkSlateGray) : new Pen(Color.DarkGray);
                _brush = Environment.OSVersion.Platform == System.PlatformID.WinCE ? new SolidBrush(Color.DarkSlateGray) : new SolidBrush(Color.DarkGray);
                _pen.DashStyle = DashStyle.Dash;

                // Picks a round label step. space is the number of 100-pixel columns, and delta is
                // the world units per column, divided by ten until it is at most 10. The step
                // snaps to 5, 2.5, 2, 1.5 or 1 times that power of ten. Example: width 800 and
                // scale 0.5 give space 8 and delta 200, which becomes 20 and then 2 with scale
                // 100, so the step is 200.
                int space = ClientSize.Width / 100;
                double delta = (int)(ClientSize.Width / Transform.ScaleFactor / space);

                int step;
                int scale = 1;
                do
                {
                    delta /= 10;
                    scale *= 10;
                } while (delta > 10);
                if (delta >= 5.0) step = 5 * scale;
                else if (delta >= 2.5) step = (int)(2.5 * scale);
                else if (delta >= 2.0) step = (int)(2.0 * scale);
                else if (delta >= 1.5) step = (int)(1.5 * scale);
                else step = scale;

                // Starts from ScreenOffset.X truncated toward zero to a multiple of step, so lines
                // fall on round values. Example: offset 430 with step 200 starts at 400.
                int screenOffsetX = (int)(Transform.ScreenOffset.X / step) * step;

                // In the XZR and YZR planes world X grows leftward, so x is measured from the
                // right edge and the loop ends once x drops to 20 or below.
                bool inverted = Transform.Plane == DrawingPlane.XZR || Transform.Plane == DrawingPlane.YZR;
                int x;
                SizeF size = g.MeasureString(screenOffsetX.ToString(CultureInfo.InvariantCulture), TpsFont.Font8);
                do
                {
                    if (inverted)
                        x = (int)(ClientSize.Width - (screenOffsetX - Transform.ScreenOffset.X) * Transform.ScaleFactor);
                    else
                        x = (int)Math.Round((screenOffsetX - Transform.ScreenOffset.X) * Transform.ScaleFactor);
                    // Lines within 15 pixels of either edge are skipped, but the loop keeps
                    // advancing.
                    if (x > 15 && x < ClientSize.Width - 15)
                    {
                        g.DrawLine(_pen, x, 0, x, ClientSize.Height);
                        size = g.MeasureString(screenOffsetX.ToString(CultureInfo.InvariantCulture), TpsFont.Font8);
                        // In an XY view with a positive rotation, the label shows the X of the
                        // rotated point built from the grid value on all three axes, not the raw
                        // grid value.
                        if (Transform.Plane == DrawingPlane.XY && Transform.ViewXYRotation > 0)
                        {
                            Vector rotatedPosition = Transform.GetRotatedWorldPoint(new Vector(screenOffsetX, screenOffsetX, screenOffsetX));
                            g.DrawString(rotatedPosition.X.ToString(CultureInfo.InvariantCulture), TpsFont.Font8, _brush, x + 2, 1);
                        }
                        else
                            g.DrawString(screenOffsetX.ToString(CultureInfo.InvariantCulture), TpsFont.Font8, _brush, x + 2, 1);
                    }
                    // The exit test uses the width of the most recently measured label, so the
                    // last line leaves room for its text.
                    screenOffsetX += step;
                } while ((inverted ? x > 20 : x < (ClientSize.Width - size.Width - 5)));
            }
            catch (Exception e) { ExceptionHandler.ReThrowException(this, "DrawHorizontalGridLines", e); }
        }
        //DrawVerticalGridLines
        private void DrawVerticalGridLines(Graphics g)
        {
            try
            {
                if (_pen != null) _pen.Dispose();
                if (_brush != null) _brush.Dispose();
                _pen = Environment.OSVersion.Platform == System.PlatformID.WinCE ? new Pen(Color.DarkSlateGray) : new Pen(Color.DarkGray);
                _brush = Environment.OSVersion.Platform == System.PlatformID.WinCE ? new SolidBrush(Color.DarkSlateGray) : new SolidBrush(Color.DarkGray);
                _pen.DashStyle = DashStyle.Dash;

                // The vertical grid aims for about four divisions over the height, using the same
                // round-step rule. Example: height 400 at scale 1 gives delta 100, which becomes
                // 10 with scale 10, so the step is 50.
                double delta = (int)(ClientSize.Height / Transform.ScaleFactor / 4);
                
                int step;
                int scale = 1;
                do
                {
                    delta /= 10;
                    scale *= 10;
                } while (delta > 10);
                if (delta >= 5.0) step = 5 * scale;
                else if (delta >= 2.5) step = (int)(2.5 * scale);
                else if (delta >= 2.0) step = (int)(2.0 * scale);
                else if (delta >= 1.5) step = (int)(1.5 * scale);
                else step = scale;
                // Starts from ScreenOffset.Y truncated toward zero to a multiple of step, the same
                // way as the horizontal grid.
                int screenOffsetY = (int)(Transform.ScreenOffset.Y / step) * step;

                // For XYT, XZT and YZT, y is measured from the top. Otherwise it is measured
                // upward from Transform.ScreenSize.Height, and the loop ends when y reaches 20
                // from the near edge.
                bool inverted = Transform.Plane == DrawingPlane.XYT || Transform.Plane == DrawingPlane.XZT || Transform.Plane == DrawingPlane.YZT;
                int y;
                do
                {
                    if (inverted)
                        y = (int)Math.Round((screenOffsetY - Transform.ScreenOffset.Y) * Transform.ScaleFactor);
                    else
                        y = (int)Math.Round(Transform.ScreenSize.Height - (screenOffsetY - Transform.ScreenOffset.Y) * Transform.ScaleFactor);
                    if (y > 15 && y < ClientSize.Height - 15)
                    {
                        g.DrawLine(_pen, 0, y, ClientSize.Width, y);
                        SizeF size = g.MeasureString(screenOffsetY.ToString(CultureInfo.InvariantCulture), TpsFont.Font8);
                        if (Transform.Plane == DrawingPlane.XY && Transform.ViewXYRotation > 0)
                        {
                            Vector rotatedPosition = Transform.GetRotatedWorldPoint(new Vector(screenOffsetY, screenOffsetY, screenOffsetY));
                            // The label is right-aligned 2 pixels from the right edge, just below
                            // its line.
                            g.DrawString(rotatedPosition.Y.ToString(CultureInfo.InvariantCulture), TpsFont.Font8, _brush, ClientSize.Width - (size.Width + 2), y);
                        }
                        else
                            g.DrawString(screenOffsetY.ToString(CultureInfo.InvariantCulture), TpsFont.Font8, _brush, ClientSize.Width - (size.Width + 2), y);
                    }
                    screenOffsetY += step;
                } while (inverted ? y < ClientSize.Height - 20 : y > 20);
            }
            catch (Exception e) { ExceptionHandler.ReThrowException(this, "DrawVerticalGridLines", e); }
        }

        //Calls Activate for all Sub-Graphics.
        public void Activate()
        {
            try
            {
                // Only children implementing ITpsViewActivation are forwarded, static ones first
                // and then dynamic ones. Deactivate keeps the same order.
                foreach (DrawBaseObj staticObj in _drawStaticObj)
                {
                    if (staticObj is ITpsViewActivation)
                        (staticObj as ITpsViewActivation).Activate();
                }
                foreach (DrawBaseObj movingObj in _drawDynamicObj)
                {
                    if (movingObj is ITpsViewActivation)
                        (movingObj as ITpsViewActivation).Activate();
                }
            }
            catch (Exception e) { ExceptionHandler.HandleException(this, "Activate", e); }
        }

        //Calls Deactivate for all Sub-Graphics.
        public void Deactivate()
        {
            try
            {
                foreach (DrawBaseObj staticObj in _drawStaticObj)
                {
                    if (staticObj is ITpsViewActivation)
                        (staticObj as ITpsViewActivation).Deactivate();
                }
                foreach (DrawBaseObj movingObj in _drawDynamicObj)
                {
                    if (movingObj is ITpsViewActivation)
                        (movingObj as ITpsViewActivation).Deactivate();
                }
            }
            catch (Exception e) { ExceptionHandler.HandleException(this, "Deactivate", e); }
        }
    }
}
