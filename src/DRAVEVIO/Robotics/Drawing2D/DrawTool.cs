/*
 * Draws the active tool's TCP and its tool positions onto the 2D safety view, and lets a tap
 * select one of those positions. Setting CurrentTool resets the selection and calls Recalc, which
 * caches world coordinates by multiplying the robot position frame with the tool frame and with
 * each tool position. Draw then projects those cached vectors through Transform on every paint.
 * Violation codes from SafetyCtrl are shown with a star symbol and crimson labels, but only when
 * the drawn tool is the controller's active tool. SelectToolPosition writes the selected index
 * that Draw uses to colour a position green.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAVEVIO.Robotics.Calc;
using DRAVEVIO.Robotics.SafeMove;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using TpsViewSafeMove;

namespace DRAVEVIO.Robotics.Drawing2D
{
    /// <summary>
    /// Draws the TCP and tool.
    /// </summary>
    public sealed class DrawTool : DrawMoving
    {
        /// <summary>
        /// Base mark size in world units; Draw multiplies it by Transform.ScaleFactor and caps the
        /// result at 30 pixels.
        /// </summary>
        private const int ToolRadius = 25;
        private readonly SafetyCtrl _safeCtrl;
        /// <summary>
        /// Eight fixed slots of world positions. Recalc fills the first _iToolPosCount of them, and
        /// Draw's overlap array in Draw also has eight entries.
        /// </summary>
        private readonly Vector[] _vtxToolPos;
        private Vector _vtxTCP;
        /// <summary>
        /// Unit-radius star outline, built once by InitViolationSymbol and scaled on each call to
        /// DrawViolation.
        /// </summary>
        private PointD[] _pntViolation;
        /// <summary>
        /// Number of valid entries in _vtxToolPos, taken from the tool's ToolPositions count in
        /// Recalc and used as the loop bound in Draw and SelectToolPosition.
        /// </summary>
        private decimal _iToolPosCount;
        /// <summary>
        /// Index of the selected tool position, or -1 for none. The private constructor sets 0, but
        /// the public constructor's CurrentTool assignment resets it to -1.
        /// </summary>
        private int _iSeletectedPos;
        private FlangeSuperPose _currentTool;
        /// <summary>
        /// A width of -1 marks the label size as not yet measured; Draw measures it once with the
        /// first Graphics it receives.
        /// </summary>
        private SizeF _sizeText = new SizeF(-1, -1);
        private bool _bShowFlangeLines;
        private bool _bShowText;
        private bool _bShowToolPositions;
        #region Constructors
        /// <summary>
        /// Initializes an instance of the DrawTool class.
        /// </summary>
        private DrawTool()
        {
            try
            {
                _iSeletectedPos = 0;
                _vtxToolPos = new Vector[8];
                ShowText = true;
                ShowToolPositions = true;
                // The star points must exist before any Draw call reaches DrawViolation.
                InitViolationSymbol();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawTool", ex);
            }
        }
        /// <summary>
        /// Initializes an instance of the DrawTool class.
        /// </summary>
        public DrawTool(SafetyCtrl ctrl)
            : this()
        {
            try
            {
                _safeCtrl = ctrl;
                // Assigning through the property rather than the field makes Recalc run, so TCP
                // and the tool positions hold values right after construction.
                CurrentTool = _safeCtrl.ActiveTool;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawTool", ex);
            }
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Gets or set whether the flange lines should be displayed.
        /// </summary>
        public bool ShowFlangeLines
        {
            get { return _bShowFlangeLines; }
            set { _bShowFlangeLines = value; }
        }
        /// <summary>
        /// Gets the current tool.
        /// </summary>
        public FlangeSuperPose CurrentTool
        {
            get { return _currentTool; }
            set
            {
                try
                {
                    _currentTool = value;
                    // A different tool has different positions, so a kept index could point at an
                    // unrelated or missing position.
                    _iSeletectedPos = -1;
                    Recalc();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ReThrowException(this, "CurrentTool.set", ex);
                }
            }
        }
        /// <summary>
        /// Gets the TCP position of the tool (world coordinates)
        /// </summary>
        public Vector TCP
        {
            // Cached by Recalc; it keeps its last value until Recalc runs again with a non-null
            // tool.
            get { return _vtxTCP; }
        }
        /// <summary>
        /// Gets or sets whether the text should be drawn or not.
        /// </summary>
        public bool ShowText
        {
            get { return _bShowText; }
            set { _bShowText = value; }
        }
        /// <summary>
        /// Gets or sets whether the tool positions should be drawn or not.
        /// </summary>
        public bool ShowToolPositions
        {
            get { return _bShowToolPositions; }
            set { _bShowToolPositions = value; }
        }
        #endregion
        #region DrawMoving overrides
        /// <summary>
        /// Draws the object using the specified System.Drawing.Graphics instance.
        /// </summary>
        /// <param name="g">
        /// The System.Drawing.Graphics instance used to draw the tool.
        /// </param>
        public override void Draw(Graphics g)
        {
            try
            {
                if (_currentTool == null)
                {
                    return;
                }
                // Example: ScaleFactor 0.4 gives size 10, iRadius 15 and iTcpHalfSize 20.
                // ScaleFactor 2 gives 50, which is capped to 30, so iRadius is 45 and the half
                // size is 60.
                float size = (float) (ToolRadius*Transform.ScaleFactor);
                if (size > 30)
                {
                    size = 30;
                }
                if (size < 1)
                {
                    // Below one pixel nothing is drawn, not even the tool positions.
                    return; // Too small to be drawn.
                }
                int iRadius = (int) (1.5*size);
                int iTcpHalfSize = (int) (2.0*size);
                // A value of -1 suppresses every violation mark when this drawing shows a tool
                // other than the active one. Codes 2 and 3 mark the TCP, and i + 11 marks tool
                // position i, so 11 is the first position and 12 the second.
                int zoneViolationCause = _safeCtrl.ActiveTool.ToolID == _currentTool.ToolID ? _safeCtrl.ZoneViolationCause : -1;
                // Screen point of the robot position, used as the start of every flange line.
                Point robPnt = Transform.GetScreenPoint(RobotPosition.Trans);
                // The XY plane always draws the TCP; other planes first ask IsVisible.
                if (Transform.Plane == DrawingPlane.XY || Transform.Plane != DrawingPlane.XY && IsVisible(_vtxTCP))
                {
                    Point tcpPnt = Transform.GetScreenPoint(_vtxTCP);
                    if ((zoneViolationCause == 2) || (zoneViolationCause == 3))
                    {
                        // The star is drawn first so that the thin black cross lies on top of it.
                        // The cross is added only when size exceeds 11.
                        DrawViolation(g, tcpPnt, iRadius);
                        if (size > 11)
                        {
                            // _pen and _brush are shared by every block here, so each block sets
                            // colour, width and dash style before it draws.
                            _pen.Color = Color.Black;
                            _pen.Width = 1;
                            _pen.DashStyle = DashStyle.Solid;
                            g.DrawLine(_pen, tcpPnt.X - iTcpHalfSize, tcpPnt.Y, tcpPnt.X + iTcpHalfSize, tcpPnt.Y);
                            g.DrawLine(_pen, tcpPnt.X, tcpPnt.Y + iTcpHalfSize, tcpPnt.X, tcpPnt.Y - iTcpHalfSize);
                        }
                    }
                    else
                    {
                    
                    // Normal TCP mark: a pink cross with arms of iTcpHalfSize in each direction.
                    _pen.Color = Color.DeepPink;
                    _pen.Width = 2;
                    _pen.DashStyle = DashStyle.Solid;
                    g.DrawLine(_pen, tcpPnt.X - iTcpHalfSize, tcpPnt.Y, tcpPnt.X + iTcpHalfSize, tcpPnt.Y);
                    g.DrawLine(_pen, tcpPnt.X, tcpPnt.Y + iTcpHalfSize, tcpPnt.X, tcpPnt.Y - iTcpHalfSize);
                    }
                    // A violated TCP gets its label even when ShowText is off, provided size is at
                    // least 3.
                    if (ShowText || (zoneViolationCause == 2) || (zoneViolationCause == 3))
                    {
                        if (size >= 3)
                        {
                            _brush.Color = Color.Black;
                            g.DrawString(" TCP", TpsFont.Font10b, _brush, tcpPnt.X + 5, tcpPnt.Y + 5);
                        }
                    }
                    if (ShowFlangeLines)
                    {
                        _pen.Color = Color.ForestGreen;
                        _pen.Width = 1;
                        g.DrawLine(_pen, robPnt.X, robPnt.Y, tcpPnt.X, tcpPnt.Y);
                    }
                }
                // Returns only when positions are hidden and there is no violation code. With a
                // code present, the loop still runs so the violated position can be marked.
                if (!(ShowToolPositions || zoneViolationCause != -1))
                {
                    return;
                }
                // All eight slots are projected, but only the first _iToolPosCount are read.
                Point[] toolPnts = Transform.GetScreenPoints(_vtxToolPos);
                // Overlap counters. For each point i still at 1, every other point whose screen
                // position is within one pixel in both X and Y is bumped. A bumped point loses its
                // cross and moves its label to another corner. Example: positions 0 and 1 on the
                // same pixel leave direction[0] at 1 and set direction[1] to 2.
                int[] direction = {1, 1, 1, 1, 1, 1, 1, 1};
                for (int i = 0; i < _iToolPosCount; i++)
                {
                    if (direction[i] == 1)
                    {
                        for (int j = 0; j < _iToolPosCount; j++)
                        {
                            if ((i != j) && (Math.Abs(toolPnts[i].X - toolPnts[j].X) < 2)
                                && (Math.Abs(toolPnts[i].Y - toolPnts[j].Y) < 2))
                            {
                                direction[j]++;
                            }
                        }
                    }
                }
                // Measured once and reused on later paints, since every label uses
                // TpsFont.Font10b.
                if (_sizeText.Width ==-1)
                {
                    _sizeText = g.MeasureString("4", TpsFont.Font10b);
                }
                for (int i = 0; i < _iToolPosCount; i++)
                {
                    if (Transform.Plane == DrawingPlane.XY || IsVisible(_vtxToolPos[i]))
                    {
                        // With ShowToolPositions off, only the violated position is drawn; the
                        // others are skipped here.
                        if (zoneViolationCause > -1)
                        {
                            if (zoneViolationCause == i + 11)
                            {
                                DrawViolation(g, toolPnts[i], iRadius);
                            }
                            else if (!ShowToolPositions)
                            {
                                continue;
                            }
                        }
                        _pen.DashStyle = DashStyle.Solid;
                        _pen.Width = 2;
                        // Overlapped positions draw no cross unless they are selected, so a
                        // selected position stays visible in a stack.
                        if ((direction[i] == 1) || (_iSeletectedPos == i))
                        {
                            // On a violated position the cross is drawn only when iRadius exceeds
                            // 10, so it does not cover a small star.
                            if ((zoneViolationCause != (i + 11)) || ((iRadius) > 10))
                            {
                                if (_iSeletectedPos == i)
                                {
                                    // LimeGreen marks the selection made by SelectToolPosition;
                                    // unselected positions are DarkViolet.
                                    _pen.Color = Color.LimeGreen;
                                    g.DrawLine(_pen, toolPnts[i].X - iRadius, toolPnts[i].Y, toolPnts[i].X + iRadius, toolPnts[i].Y);
                                    g.DrawLine(_pen, toolPnts[i].X, toolPnts[i].Y + iRadius, toolPnts[i].X, toolPnts[i].Y - iRadius);
                                }
                                else
                                {
                                    _pen.Color = Color.DarkViolet;
                                    g.DrawLine(_pen, toolPnts[i].X - iRadius, toolPnts[i].Y, toolPnts[i].X + iRadius, toolPnts[i].Y);
                                    g.DrawLine(_pen, toolPnts[i].X, toolPnts[i].Y + iRadius, toolPnts[i].X, toolPnts[i].Y - iRadius);
                                }
                            }
                        }
                        if (ShowFlangeLines)
                        {
                            _pen.Color = Color.ForestGreen;
                            _pen.Width = 1;
                            g.DrawLine(_pen, robPnt.X, robPnt.Y, toolPnts[i].X, toolPnts[i].Y);
                        }
                        if ((ShowText) || (zoneViolationCause == i + 11))
                        {
                            // Labels appear only when size is 2.5 or more.
                            if (size >= 2.5)
                            {
                                // Crimson labels the violated position, even when ShowText is off.
                                _brush.Color = zoneViolationCause == i + 11 ? Color.Crimson : Color.Black;
                                // The label corner follows the overlap count: 1 is below right, 2
                                // above right, 3 above left, and anything higher below left. Left
                                // and upper placements are shifted by one measured character so
                                // the label clears the point.
                                switch (direction[i])
                                {
                                    case 1:
                                        g.DrawString(String.Format(" {0}", i + 1), TpsFont.Font10b, _brush,
                                                     toolPnts[i].X + size, toolPnts[i].Y + size/2);
                                        break;
                                    case 2:
                                        g.DrawString(String.Format(" {0}", i + 1), TpsFont.Font10b, _brush,
                                                     toolPnts[i].X + size, toolPnts[i].Y - _sizeText.Height - size/2);
                                        break;
                                    case 3:
                                        g.DrawString(String.Format(" {0}", i + 1), TpsFont.Font10b, _brush,
                                                     toolPnts[i].X - size - _sizeText.Width,
                                                     toolPnts[i].Y - _sizeText.Height - size/2);
                                        break;
                                    default:
                                        g.DrawString(String.Format(" {0}", i + 1), TpsFont.Font10b, _brush,
                                                     toolPnts[i].X - size - _sizeText.Width, toolPnts[i].Y + size/2);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Draw", ex);
            }
        }
        /// <summary>
        /// Sets the limits used to calculate the best fit during zoom and pan.
        /// <see cref="DrawTransform.SetViewLimits">DrawTransform.SetViewLimits</see>
        /// </summary>
        public override void SetLimits()
        {
            try
            {
                if (_currentTool != null)
                {
                    // Uses the same products as Recalc but computes them afresh, so the limits
                    // follow the current RobotPosition rather than the cached vectors.
                    Transform.SetViewLimits(Frame.Multiply(RobotPosition, _currentTool.ToolFrame.Trans));
                    for (int i = 0; i < _currentTool.ToolPositions.Count; i++)
                    {
                        Transform.SetViewLimits(Frame.Multiply(RobotPosition,
                                                               _currentTool.ToolPositions[i].Position));
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "SetLimits", ex);
            }
        }
        #endregion
        #region public methods
        /// <summary>
        /// Handles the selection of a tool position when the user note-dbl-clicks on a 
        /// tool position.
        /// </summary>
        /// <param name="x">X coordinate for event caller</param>
        /// <param name="y">Y coordinate for event caller</param>
        /// <returns></returns>
        public int SelectToolPosition(int x, int y)
        {
            try
            {
                // Hit radius in pixels is 50 world units scaled, never below 15; for ScaleFactor
                // 0.2 the computed 10 becomes 15. The method returns 8 for a TCP hit, the index of
                // a newly selected position, or -1.
                int markSize = (int) (50.0*Transform.ScaleFactor);
                if (markSize < 15)
                {
                    markSize = 15;
                }
                bool bSelectionChanged = false;
                Point TCPcoords = Transform.GetScreenPoint(_vtxTCP);
                // The TCP is tested before any position, so a tap covering both clears the
                // position selection and returns 8 without requesting a redraw.
                if ((Math.Abs(TCPcoords.X - x) < markSize) && (Math.Abs(TCPcoords.Y - y) < markSize))
                {
                    _iSeletectedPos = -1;
                    return 8;
                }
                Point[] toolPnts = Transform.GetScreenPoints(_vtxToolPos);
                // Scans in index order. The first hit that is not already selected becomes the
                // selection and is returned at once.
                for (int i = 0; i < _iToolPosCount; i++)
                {
                    if ((Math.Abs(toolPnts[i].X - x) < markSize) && (Math.Abs(toolPnts[i].Y - y) < markSize))
                    {
                        bSelectionChanged = true;
                        if (_iSeletectedPos != i)
                        {
                            _iSeletectedPos = i;
                            return i;
                        }
                    }
                }
                // Reached when only the already selected position was hit, so tapping it again
                // clears the selection and asks the parent to redraw. A tap with no hit at all
                // leaves the selection unchanged and returns -1.
                if (bSelectionChanged)
                {
                    _iSeletectedPos = -1;
                    if (Parent != null)
                    {
                        Parent.RequestUpdate(this, null);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "SelectToolPosition", ex);
            }
            return -1;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Initialises the points used to draw the violation symbols.
        /// </summary>
        private void InitViolationSymbol()
        {
            try
            {
                // The ten points alternate between radius 1 and radius 1/2.3 (about 0.43),
                // stepping by π/5 (36 degrees) from -π/2. This yields a five-pointed star, and
                // because screen Y grows downward the first spike points up.
                _pntViolation = new PointD[10];
                double cSpike = -Math.PI/2;
                for (int i = 0; i < _pntViolation.Length; i++)
                {
                    if (i%2 == 0)
                    {
                        _pntViolation[i].X = Math.Cos(cSpike);
                        _pntViolation[i].Y = Math.Sin(cSpike);
                    }
                    else
                    {
                        _pntViolation[i].X = Math.Cos(cSpike)/2.3;
                        _pntViolation[i].Y = Math.Sin(cSpike)/2.3;
                    }
                    cSpike += Math.PI/5;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "InitViolationSymbol", ex);
            }
        }
        /// <summary>
        /// Draws a serrated circle around the current TCP position. This is used when a violation is detected
        /// </summary>
        /// <param name="g"></param>
        /// <param name="midPnt"></param>
        /// <param name="radius"></param>
        private void DrawViolation(Graphics g, Point midPnt, int radius)
        {
            try
            {
                Point[] spikePnts = new Point[10];
                // Small radii are enlarged by half, so radius 6 puts the spikes 9 pixels out.
                // Radius 15 stays 15, with the inner points truncated to 6 pixels.
                double iRadius = radius < 10 ? radius*1.5 : radius;
                for (int i = 0; i < spikePnts.Length; i++)
                {
                    spikePnts[i].X = midPnt.X + (int) (_pntViolation[i].X*iRadius);
                    spikePnts[i].Y = midPnt.Y + (int) (_pntViolation[i].Y*iRadius);
                }
                // The star is filled first and then outlined in black, so the outline stays on
                // top.
                _brush.Color = Color.DarkSalmon;
                g.FillPolygon(_brush, spikePnts);
                _pen.Color = Color.Black;
                _pen.Width = 2;
                g.DrawPolygon(_pen, spikePnts);
            }
            catch (Exception ex)
            {
                // Unlike the other methods here, failures go to HandleException rather than
                // ReThrowException.
                ExceptionHandler.HandleException(this, "DrawViolation", ex);
            }
        }
        /// <summary>
        /// Recalculates the world coordinates of the tool, TCP and tool position.
        /// </summary>
        public override void Recalc()
        {
            try
            {
                if (_currentTool != null)
                {
                    // The TCP is the robot pose applied to the tool frame's translation. With a
                    // null tool nothing changes and the previous values stay.
                    _vtxTCP = Frame.Multiply(RobotPosition, _currentTool.ToolFrame.Trans);
                    _iToolPosCount = _currentTool.ToolPositions.Count;
                    for (int i = 0; i < _iToolPosCount; i++)
                    {
                        // Each tool position writes one of the eight slots.
                        _vtxToolPos[i] = Frame.Multiply(RobotPosition, _currentTool.ToolPositions[i].Position);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Recalc", ex);
            }
        }
        #endregion
    }
}
