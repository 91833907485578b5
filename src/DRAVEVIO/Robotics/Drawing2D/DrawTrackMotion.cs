/*
 * Draws the track motion unit as a rectangle of track width along the track axis, running between
 * the joint limits and extended by the robot base radius. The polygon's lower height is minus
 * TrackHeight. The constructor transforms the corner points and the centre-line endpoints into
 * world coordinates once through BaseFrame. Recalc is empty, so later changes to BaseFrame do not
 * move the drawing. Draw lets DrawPolygons paint the body and then adds yellow dashed centre lines
 * suited to the plane.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAVEVIO.Robotics.Calc;
using DRAVEVIO.Robotics.SafeMove;
using DRAVEVIO.Robotics.Tps.Resources;
using TpsViewSafeMove;

namespace DRAVEVIO.Robotics.Drawing2D
{
    /// <summary>
    /// Used to draw the track motion unit.
    /// </summary>
    internal class DrawTrackMotion : DrawPolygons
    {
        /// <summary>
        /// Centre-line endpoints in track coordinates; they are used only in the constructor to
        /// fill _vtxMidLines.
        /// </summary>
        private readonly Vector[] _pntMidLines;
        /// <summary>
        /// The same endpoints in world coordinates: 0 and 1 run along the track, 2 and 3 across it,
        /// and 4 and 5 vertically.
        /// </summary>
        private readonly Vector[] _vtxMidLines;

        /// <summary>
        /// Read only in the constructor, so assigning it later does not move the drawing.
        /// </summary>
        public Frame BaseFrame;
        /// <summary>
        /// Three shades chosen by index in SetBrushColor; an index outside 0 to 2 lands in the
        /// catch and its brown fallback.
        /// </summary>
        private readonly Color[] _colorTrack = new Color[] { Color.FromArgb(128, 64, 64), Color.FromArgb(99, 50, 50), Color.
                                                                                        FromArgb(156, 78, 78) };

        /// <summary>
        /// Initializes an instance of the DrawTrackMotion class.
        /// </summary>
        /// <param name="ctrl">The SafetyCtrl used to draw the track motion unit.</param>
        public DrawTrackMotion(SafetyCtrl ctrl)
        {
            try
            {
                BaseFrame = ctrl.TrackBaseFrame;
                JointLimit limits = ctrl.Config.MechUnit.JointBoundary(7);
                // Example: bounds of -500 and 2000 with a base radius of 300 give lowerReach 800
                // and upperReach 2300. The rectangle then runs from x = -800 to x = 2300 in track
                // coordinates.
                double upperReach = Math.Abs(limits.UpperBound + ctrl.Dimension.RobotBaseRadius);
                double lowerReach = Math.Abs(limits.LowerBound - ctrl.Dimension.RobotBaseRadius);
                _vtxWorldPoints = new List<Vector>(4);
                #region Points
                // Corners in order around the rectangle, all at z = 0 and half the track width on
                // either side of the axis.
                Vector[] points = new Vector[]{
                                        new Vector(-lowerReach ,                    -ctrl.Dimension.TrackWidth / 2, 0),
                                        new Vector(+upperReach ,                    -ctrl.Dimension.TrackWidth / 2, 0),
                                        new Vector(+upperReach ,                    +ctrl.Dimension.TrackWidth / 2, 0),
                                        new Vector(-lowerReach ,                    +ctrl.Dimension.TrackWidth / 2, 0)
                                    };
                #endregion
                _dblPolygonLowerHeight = -ctrl.Dimension.TrackHeight;
                _pntMidLines = new Vector[6];
                _vtxMidLines = new Vector[6];
                // The along and across lines overshoot the rectangle by 100 units at each end. The
                // vertical line runs from 0.2 TrackHeight above to 1.2 TrackHeight below, 20
                // percent past both the top at 0 and the bottom at -TrackHeight.
                _pntMidLines[0] = new Vector(-lowerReach - 100, 0, 0);
                _pntMidLines[1] = new Vector(upperReach + 100, 0, 0);
                _pntMidLines[2] = new Vector(0, -ctrl.Dimension.TrackWidth / 2 - 100, 0);
                _pntMidLines[3] = new Vector(0, +ctrl.Dimension.TrackWidth / 2 + 100, 0);
                _pntMidLines[4] = new Vector(0, 0, 0.2 * ctrl.Dimension.TrackHeight);
                _pntMidLines[5] = new Vector(0, 0, -1.2 * ctrl.Dimension.TrackHeight);
                for (int i = 0; i < points.Length; i++)
                {
                    // Only the translation of each transformed point is kept as the world vertex.
                    _vtxWorldPoints.Add((BaseFrame*points[i]).Trans);
                }
                for (int i = 0; i < _pntMidLines.Length; i++)
                {
                    _vtxMidLines[i] = (BaseFrame*_pntMidLines[i]).Trans;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawTrackMotion", ex);
            }
        }

        /// <summary>
        /// Draws the object using the specified System.Drawing.Graphics instance.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics instance used to draw the track motion.</param>
        public override void Draw(Graphics g)
        {
            try
            {
                // The shared pen is set to black before the base class draws the polygon, and the
                // centre lines then override its colour and dash style.
                _pen.Color = Color.Black;
                base.Draw(g);
                if (Visible)
                {
                    // In the XY plane both horizontal centre lines are shown. In side views only
                    // the vertical line appears, and only when PolygonVisible is true.
                    if (Transform.Plane == DrawingPlane.XY)
                    {
                        _pen.Color = Color.Yellow;
                        _pen.DashStyle = DashStyle.Dash;
                        _pen.Width = 1;
                        DrawLine(g, _pen, Transform.GetScreenPoint(_vtxMidLines[0]),
                                 Transform.GetScreenPoint(_vtxMidLines[1]));
                        DrawLine(g, _pen, Transform.GetScreenPoint(_vtxMidLines[2]),
                                 Transform.GetScreenPoint(_vtxMidLines[3]));
                    }
                    else if (PolygonVisible)
                    {
                        _pen.Color = Color.Yellow;
                        _pen.DashStyle = DashStyle.Dash;
                        _pen.Width = 1;
                        DrawLine(g, _pen, Transform.GetScreenPoint(_vtxMidLines[4]),
                                 Transform.GetScreenPoint(_vtxMidLines[5]));
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Draw", ex);
            }
        }
        /// <summary>
        /// Sets the color of the brush.
        /// </summary>
        /// <param name="colorIndex">The index of the color.</param>
        protected override void SetBrushColor(int colorIndex)
        {
            try
            {
                _brush.Color = _colorTrack[colorIndex];
            }
            catch (Exception ex)
            {
                // Brown is set inside the catch so the polygon is still filled when the colour
                // lookup throws.
                _brush.Color = Color.Brown;
                ExceptionHandler.HandleException(this, "SetBrushColor", ex);
            }
        }
        /// <summary>
        /// Recalculates the vertices of this instance.
        /// </summary>
        public sealed override void Recalc()
        {
        }
    }
}
