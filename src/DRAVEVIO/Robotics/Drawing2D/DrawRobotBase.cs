/*
 * Draws a robot base as a D-shaped plate at base height: a half circle on the +X side closed by
 * two square corners on the -X side. Dashed centre lines and red, green and blue frame axes are
 * drawn on top. The constructor builds every shape in base coordinates, and Recalc maps them
 * through RobotBaseFrame into world coordinates, which DrawPolygons then clips, fills and shades.
 * The working range box is used only to widen the view limits.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Calc;

namespace DRAVEVIO.Robotics.Drawing2D
{
    internal sealed class DrawRobotBase: DrawPolygons
    {
        public DrawRobotBase(TpsViewSafeMove.SafetyCtrl ctrl)
        {
            try
            {
                // With a moveable base, the track frame and the robot base frame are multiplied to
                // give the base's world frame.
                if (ctrl.BaseFrameMoveable)
                {
                    RobotBaseFrame = ctrl.TrackBaseFrame * ctrl.RobotBaseFrame;
                }
                else
                {
                    RobotBaseFrame = ctrl.RobotBaseFrame;
                }
                double r = ctrl.Dimension.RobotBaseRadius;
                double h = ctrl.Dimension.RobotBaseHeight;
                // Width of the base; Draw scales it to pixels and compares it with 8 and 25 to
                // decide which decorations to draw.
                _dblLength = 2 * r;
                // Points 1 to 15 start at angle 3π/2 and take 14 steps of π/14, running from
                // (0,-r) through (r,0) to (0,r) to form the half circle on the +X side.
                double phi = Math.PI * 3.0 / 2.0;
                _pntRobotBase = new Vector[17];
                _vtxWorldPoints = new List<DRAVEVIO.Robotics.Calc.Vector>(17);
                for (int i = 1; i < _pntRobotBase.Length - 1; i++)
                {
                    _pntRobotBase[i].X = (Math.Cos(phi) * r);
                    _pntRobotBase[i].Y = (Math.Sin(phi) * r);
                    _pntRobotBase[i].Z = h;
                    phi += (Math.PI / 14.0);
                }
                // Points 0 and 16 close the outline with square corners at (-r,-r) and (-r,r).
                _pntRobotBase[0] = new Vector(-r, -r, h);
                _pntRobotBase[_pntRobotBase.Length - 1] = new Vector(-r, r, h);
                // The list is filled with the local points only so that it has 17 entries; Recalc
                // overwrites them by index with world points.
                for (int i = 0; i < _pntRobotBase.Length; i++)
                {
                    _vtxWorldPoints.Add(_pntRobotBase[i]);
                }
                _pntMidLines = new Vector[6];
                _vtxMidLines = new Vector[6];
                // Dashed centre lines: a cross 1.2·r long each way in X and Y, and a vertical line
                // from -0.2·h to 1.2·h.
                _pntMidLines[0] = new Vector(-r * 1.2, 0, 0);
                _pntMidLines[1] = new Vector(r * 1.2, 0, 0);
                _pntMidLines[2] = new Vector(0, r * 1.2, 0);
                _pntMidLines[3] = new Vector(0, -r * 1.2, 0);
                _pntMidLines[4] = new Vector(0, 0, -0.2 * h);
                _pntMidLines[5] = new Vector(0, 0, 1.2 * h);

                _pntBaseFrame = new Vector[4];
                _vtxBaseFrame = new Vector[4];
                // Frame axes from the origin: X and Y 1.4·r long, Z 1.6·h long.
                _pntBaseFrame[0] = new Vector(0, 0, 0);
                _pntBaseFrame[1] = new Vector(r * 1.4, 0, 0);
                _pntBaseFrame[2] = new Vector(0, r * 1.4, 0);
                _pntBaseFrame[3] = new Vector(0, 0, 1.6 * h);

                // Side views draw the plate down to world Z 0.
                _dblPolygonLowerHeight = 0;
                double r2 = ctrl.Dimension.WorkingRangeRadius;
                double h2 = ctrl.Dimension.WorkingRangeHeight;

                // Corners of the working range box in base coordinates: two at Z 0 and two at Z
                // h2.
                _pntLimits = new Vector[4];
                _vtxLimits = new Vector[4];
                _pntLimits[0] = new Vector(-r2, r2, 0);
                _pntLimits[1] = new Vector(r2, r2, 0);
                _pntLimits[2] = new Vector(r2, -r2, h2);
                _pntLimits[3] = new Vector(-r2, -r2, h2);
                // Maps all local points to world coordinates now, so the base can be drawn and
                // limited without a separate Recalc call.
                Recalc();
            }
            catch (System.Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "DrawRobotBase", ex);
            }
        }
        private readonly Vector[] _pntRobotBase;
        private readonly Vector[] _pntMidLines;
        private readonly Vector[] _pntLimits;
        private readonly Vector[] _vtxLimits;
        private readonly Vector[] _vtxMidLines;
        private readonly Vector[] _pntBaseFrame;
        private readonly Vector[] _vtxBaseFrame;
        private readonly double _dblLength;

        private readonly Color[] _colorRobotBase = new Color[]{
			Color.FromArgb(255, 128, 0),
			Color.FromArgb(234, 117, 0),
			Color.FromArgb(255, 140, 26)};

        /// <summary>
        /// Draws the filled plate through DrawPolygons, then adds decorations only if the base is
        /// at least 8 pixels wide. The frame axes need more than 25 pixels. In side views the
        /// vertical centre line and axes are skipped once clipping leaves no face.
        /// </summary>
        public override void Draw(Graphics g)
        {
            try
            {
                // Black outline for the plate faces drawn by the base class.
                _pen.Color = Color.Black;
                base.Draw(g);
                if (Visible)
                {
                    double diameter = _dblLength * Transform.ScaleFactor;
                    if (diameter < 8) return;
                    if (Transform.Plane == DrawingPlane.XY)
                    {
                        _pen.Color = Color.Black;
                        _pen.DashStyle = DashStyle.Dash;
                        _pen.Width = 1.0f;
                        DrawLine(g, _pen, Transform.GetScreenPoint(_vtxMidLines[0]), Transform.GetScreenPoint(_vtxMidLines[1]));
                        DrawLine(g, _pen, Transform.GetScreenPoint(_vtxMidLines[2]), Transform.GetScreenPoint(_vtxMidLines[3]));
                    }
                    else
                    {
                        if (!PolygonVisible) return;
                        _pen.Color = Color.Black;
                        _pen.DashStyle = DashStyle.Dash;
                        _pen.Width = 2.0f;
                        DrawLine(g, _pen, Transform.GetScreenPoint(_vtxMidLines[4]), Transform.GetScreenPoint(_vtxMidLines[5]));
                    }
                    Point[] pntBaseFrame = Transform.GetScreenPoints(_vtxBaseFrame);
                    if (diameter > 25)
                    {
                        _pen.Width = 3.0f;
                        _pen.DashStyle = DashStyle.Solid;
                        _pen.Color = Color.Red;
                        DrawLine(g, _pen, pntBaseFrame[0], pntBaseFrame[1]);
                        _pen.Color = Color.LimeGreen;
                        DrawLine(g, _pen, pntBaseFrame[0], pntBaseFrame[2]);
                        _pen.Color = Color.Blue;
                        DrawLine(g, _pen, pntBaseFrame[0], pntBaseFrame[3]);
                    }
                }
            }
            catch (System.Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "Draw", ex);
            }
        }

        /// <summary>
        /// Picks one of three shades for the face. An index outside them falls back to dark orange,
        /// and the error is handled here rather than passed on.
        /// </summary>
        protected override void SetBrushColor(int colorIndex)
        {
            try
            {
                _brush.Color = _colorRobotBase[colorIndex];
            }
            catch (System.Exception ex)
            {
                _brush.Color = Color.DarkOrange;
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.HandleException(this, "SetBrushColor", ex);
            }
        }
        /// <summary>
        /// Maps each local point through RobotBaseFrame and keeps the translation part of the
        /// result as the world point. Call it after RobotBaseFrame changes; side-view clipping
        /// picks up the move only when point 0 changes.
        /// </summary>
        public override void Recalc()
        {
            try
            {
                for (int i = 0; i < _pntRobotBase.Length; i++)
                {
                    _vtxWorldPoints[i] = (RobotBaseFrame * _pntRobotBase[i]).Trans;
                }
                for (int i = 0; i < _pntMidLines.Length; i++)
                {
                    _vtxMidLines[i] = (RobotBaseFrame * _pntMidLines[i]).Trans;
                }
                for (int i = 0; i < _pntBaseFrame.Length; i++)
                {
                    _vtxBaseFrame[i] = (RobotBaseFrame * _pntBaseFrame[i]).Trans;
                }
                for (int i = 0; i < _pntLimits.Length; i++)
                {
                    _vtxLimits[i] = (RobotBaseFrame * _pntLimits[i]).Trans;
                }
            }
            catch (System.Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.HandleException(this, "Recalc", ex);
            }
        }

        /// <summary>
        /// Widens the view with working range corners 1 to 3; in base coordinates these already
        /// reach both ends of the box in X, Y and Z.
        /// </summary>
        public override void SetLimits()
        {
            try
            {
                for (int i = 1; i < _vtxLimits.Length; i++)
                {
                    Transform.SetViewLimits(_vtxLimits[i]);
                }
            }
            catch (System.Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "SetLimits", ex);
            }
        }
    }
}
