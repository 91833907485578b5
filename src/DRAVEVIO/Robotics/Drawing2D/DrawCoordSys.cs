/*
 * Draws a fixed-size arrow symbol in screen pixels showing two axis directions, with the axis
 * letters, in a corner of the view. ArrowPosition precomputes four 12-vertex outlines, one for
 * each orientation, and a label anchor for each arrow, all as pixel offsets from a chosen
 * lower-left corner. The constructor calls ArrowPosition with (5, 70). Draw picks one outline from
 * Transform.Plane, and for the XY plane also from Transform.ViewXYRotation, then fills it and
 * picks the letters in a second switch on the plane. Labels are centred with one text size that
 * Draw measures lazily and ArrowPosition invalidates.
 */
using System;
using System.Drawing;

namespace DRAVEVIO.Robotics.Drawing2D
{
    /// <summary>
    ///   This drawing class draws the coordinate system arrow and its axis labels for the current view
    /// </summary>
    internal class DrawCoordSys : DrawBaseObj
    {
        /// <summary>
        /// Pixel inset of the 0° shaft from the corner point; it also sets the left edge of the
        /// 270° shaft.
        /// </summary>
        const int BasicDistance = 7;

        /// <summary>
        /// Each array holds 12 pixel points forming one closed outline of two arrows whose shafts
        /// join at a corner.
        /// </summary>
        private readonly Point[] _wPoint0Deg;
        private readonly Point[] _wPoint90Deg;
        private readonly Point[] _wPoint180Deg;
        private readonly Point[] _wPoint270Deg;

        /// <summary>
        /// Font for the axis letters; its measured size is cached in _sizeText.
        /// </summary>
        private readonly Font _fntTextFont;

        /// <summary>
        /// Size of "X" in _fntTextFont, used to centre every label including Y and Z; a height of
        /// zero or less means Draw must measure it again.
        /// </summary>
        private SizeF _sizeText;

        /// <summary>
        /// Label centres: each sits on the midpoint of the base of one arrowhead. The horizontal
        /// anchor belongs to the arrow pointing sideways and the vertical anchor to the arrow
        /// pointing up or down.
        /// </summary>
        private Point _pntTextHorizontal0Deg;
        private Point _pntTextVertical0Deg;
        private Point _pntTextHorizontal90Deg;
        private Point _pntTextVertical90Deg;
        private Point _pntTextHorizontal180Deg;
        private Point _pntTextVertical180Deg;
        private Point _pntTextHorizontal270Deg;
        private Point _pntTextVertical270Deg;

        /// <summary>
        ///   Constructs a DrawCoordSys object
        /// </summary>
        public DrawCoordSys()
        {
            try
            {
                _fntTextFont = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;

                // The arrays must exist before ArrowPosition writes into them, so this allocation
                // has to come first.
                _wPoint0Deg = new Point[12];
                _wPoint90Deg = new Point[12];
                _wPoint180Deg = new Point[12];
                _wPoint270Deg = new Point[12];

                // Default placement: with corner (5, 70) the 0° outline spans x 5 to 54 and y 21
                // to 70, because screen y grows downward and every point lies at or above y.
                ArrowPosition(5, 70);
            }
            catch (Exception exception)
            {
                // Failures are passed to ExceptionHandler.ReThrowException together with this
                // object and the method name, as in the other methods here.
                Tps.Resources.ExceptionHandler.ReThrowException(this, "DrawCoordSys", exception);
            }
        }

        /// <summary>
        /// Rebuilds all outlines and label anchors relative to (x, y), the lower-left corner of the
        /// symbol; every point lies within x..x+49 and y-49..y. It writes into the existing arrays
        /// in place.
        /// </summary>
        public void ArrowPosition(int x, int y)
        {
            try
            {
                // 0°: one arrow points up (tip at x+14, y-49) and one points right (tip at x+49,
                // y-14).
                _wPoint0Deg[0] = new Point(x + BasicDistance, y - BasicDistance);
                _wPoint0Deg[1] = new Point(x + BasicDistance, y - 35);
                _wPoint0Deg[2] = new Point(x, y - 35);
                _wPoint0Deg[3] = new Point(x + 14, y - 49);
                _wPoint0Deg[4] = new Point(x + 28, y - 35);
                _wPoint0Deg[5] = new Point(x + 21, y - 35);
                _wPoint0Deg[6] = new Point(x + 21, y - 21);
                _wPoint0Deg[7] = new Point(x + 35, y - 21);
                _wPoint0Deg[8] = new Point(x + 35, y - 28);
                _wPoint0Deg[9] = new Point(x + 49, y - 14);
                _wPoint0Deg[10] = new Point(x + 35, y);
                _wPoint0Deg[11] = new Point(x + 35, y - 7);

                // 90°: the arrows point up (tip at x+35, y-49) and left (tip at x, y-14).
                _wPoint90Deg[0] = new Point(x, y - 14);
                _wPoint90Deg[1] = new Point(x + 14, y - 28);
                _wPoint90Deg[2] = new Point(x + 14, y - 21);
                _wPoint90Deg[3] = new Point(x + 28, y - 21);
                _wPoint90Deg[4] = new Point(x + 28, y - 35);
                _wPoint90Deg[5] = new Point(x + 21, y - 35);
                _wPoint90Deg[6] = new Point(x + 35, y - 49);
                _wPoint90Deg[7] = new Point(x + 49, y - 35);
                _wPoint90Deg[8] = new Point(x + 42, y - 35);
                _wPoint90Deg[9] = new Point(x + 42, y - 7);
                _wPoint90Deg[10] = new Point(x + 14, y - 7);
                _wPoint90Deg[11] = new Point(x + 14, y);

                // 180°: the arrows point left (tip at x, y-35) and down (tip at x+35, y).
                _wPoint180Deg[0] = new Point(x, y - 35);
                _wPoint180Deg[1] = new Point(x + 14, y - 49);
                _wPoint180Deg[2] = new Point(x + 14, y - 42);
                _wPoint180Deg[3] = new Point(x + 42, y - 42);
                _wPoint180Deg[4] = new Point(x + 42, y - 14);
                _wPoint180Deg[5] = new Point(x + 49, y - 14);
                _wPoint180Deg[6] = new Point(x + 35, y);
                _wPoint180Deg[7] = new Point(x + 21, y - 14);
                _wPoint180Deg[8] = new Point(x + 28, y - 14);
                _wPoint180Deg[9] = new Point(x + 28, y - 28);
                _wPoint180Deg[10] = new Point(x + 14, y - 28);
                _wPoint180Deg[11] = new Point(x + 14, y - 21);

                // 270°: the arrows point right (tip at x+49, y-35) and down (tip at x+14, y).
                _wPoint270Deg[0] = new Point(x + BasicDistance, y - 42);
                _wPoint270Deg[1] = new Point(x + 35, y - 42);
                _wPoint270Deg[2] = new Point(x + 35, y - 49);
                _wPoint270Deg[3] = new Point(x + 49, y - 35);
                _wPoint270Deg[4] = new Point(x + 35, y - 21);
                _wPoint270Deg[5] = new Point(x + 35, y - 28);
                _wPoint270Deg[6] = new Point(x + 21, y - 28);
                _wPoint270Deg[7] = new Point(x + 21, y - 14);
                _wPoint270Deg[8] = new Point(x + 28, y - 14);
                _wPoint270Deg[9] = new Point(x + 14, y);
                _wPoint270Deg[10] = new Point(x, y - 14);
                _wPoint270Deg[11] = new Point(x + BasicDistance, y - 14);

                // A negative height makes the next Draw measure the text again.
                _sizeText = new SizeF(-1, -1);

                _pntTextVertical0Deg = new Point(x + 14, y - 35);
                _pntTextHorizontal0Deg = new Point(x + 35, y - 14);

                _pntTextVertical90Deg = new Point(x + 35, y - 35);
                _pntTextHorizontal90Deg = new Point(x + 14, y - 14);

                _pntTextVertical180Deg = new Point(x + 35, y - 14);
                _pntTextHorizontal180Deg = new Point(x + 14, y - 35);

                _pntTextVertical270Deg = new Point(x + 14, y - 14);
                _pntTextHorizontal270Deg = new Point(x + 35, y - 35);
            }
            catch (Exception exception)
            {
                Tps.Resources.ExceptionHandler.ReThrowException(this, "ArrowPosition", exception);
            }
        }

        /// <summary>
        /// Draws the outline and fill in CornflowerBlue, then the letters in black. The polygon
        /// must come before the letters because DrawText switches the shared brush to black, and
        /// this method sets the blue again on each call.
        /// </summary>
        public override void Draw(Graphics g)
        {
            try
            {
                _brush.Color = Color.CornflowerBlue;
                // Measured here because a Graphics is needed, and only once per ArrowPosition
                // call. The size of "X" is used for every letter, so all labels share one offset.
                if (_sizeText.Height <= 0)
                {
                    _sizeText = g.MeasureString("X", _fntTextFont);
                }

                // In the XY plane the view rotation chooses the outline, and any rotation other
                // than 90, 180 or 270 uses the 0° shape. The XY labels are drawn inside this
                // switch because the second switch has no XY case.
                switch (Transform.Plane)
                {
                    case DrawingPlane.XY:
                        switch (Transform.ViewXYRotation)
                        {
                            case 90:
                                g.DrawPolygon(_pen, _wPoint90Deg);
                                g.FillPolygon(_brush, _wPoint90Deg);
                                DrawText(g, "Y", _pntTextHorizontal90Deg);
                                DrawText(g, "X", _pntTextVertical90Deg);
                                break;
                            case 180:
                                g.DrawPolygon(_pen, _wPoint180Deg);
                                g.FillPolygon(_brush, _wPoint180Deg);
                                DrawText(g, "X", _pntTextHorizontal180Deg);
                                DrawText(g, "Y", _pntTextVertical180Deg);
                                break;
                            case 270:
                                g.DrawPolygon(_pen, _wPoint270Deg);
                                g.FillPolygon(_brush, _wPoint270Deg);
                                DrawText(g, "Y", _pntTextHorizontal270Deg);
                                DrawText(g, "X", _pntTextVertical270Deg);
                                break;
                            default:
                                g.DrawPolygon(_pen, _wPoint0Deg);
                                g.FillPolygon(_brush, _wPoint0Deg);
                                DrawText(g, "X", _pntTextHorizontal0Deg);
                                DrawText(g, "Y", _pntTextVertical0Deg);
                                break;
                        }
                        break;
                    // XZ and YZ share the 0° shape, XZR and YZR the 90° shape, and every other
                    // plane falls through to the 270° shape.
                    case DrawingPlane.XZ:
                    case DrawingPlane.YZ:
                        g.DrawPolygon(_pen, _wPoint0Deg);
                        g.FillPolygon(_brush, _wPoint0Deg);
                        break;
                    case DrawingPlane.XZR:
                    case DrawingPlane.YZR:
                        g.DrawPolygon(_pen, _wPoint90Deg);
                        g.FillPolygon(_brush, _wPoint90Deg);
                        break;
                    default:
                        g.DrawPolygon(_pen, _wPoint270Deg);
                        g.FillPolygon(_brush, _wPoint270Deg);
                        break;
                }

                // Labels for the non-XY planes; a plane matched by none of these cases gets the
                // 270° outline and no letters.
                switch (Transform.Plane)
                {
                    case DrawingPlane.XZ:
                        DrawText(g, "X", _pntTextHorizontal0Deg);
                        DrawText(g, "Z", _pntTextVertical0Deg);
                        break;
                    case DrawingPlane.YZ:
                        DrawText(g, "Y", _pntTextHorizontal0Deg);
                        DrawText(g, "Z", _pntTextVertical0Deg);
                        break;
                    case DrawingPlane.XZR:
                        DrawText(g, "X", _pntTextHorizontal90Deg);
                        DrawText(g, "Z", _pntTextVertical90Deg);
                        break;
                    case DrawingPlane.YZR:
                        DrawText(g, "Y", _pntTextHorizontal90Deg);
                        DrawText(g, "Z", _pntTextVertical90Deg);
                        break;
                    // The T planes reuse the 270° anchors: the first letter goes on the arrow
                    // pointing right and the second on the one pointing down.
                    case DrawingPlane.XYT:
                        DrawText(g, "Y", _pntTextHorizontal270Deg);
                        DrawText(g, "X", _pntTextVertical270Deg);
                        break;
                    case DrawingPlane.XZT:
                        DrawText(g, "Z", _pntTextHorizontal270Deg);
                        DrawText(g, "X", _pntTextVertical270Deg);
                        break;
                    case DrawingPlane.YZT:
                        DrawText(g, "Y", _pntTextHorizontal270Deg);
                        DrawText(g, "Z", _pntTextVertical270Deg);
                        break;
                }
            }
            catch (Exception exception)
            {
                Tps.Resources.ExceptionHandler.ReThrowException(this, "Draw", exception);
            }
        }

        /// <summary>
        /// Adds no view limits, since the symbol is placed in pixels, not in world coordinates.
        /// </summary>
        public override void SetLimits()
        {
        }

        /// <summary>
        /// Draws text centred on point using the cached size of "X". For example, a 10 by 16 pixel
        /// measure puts the text's top-left at point minus (5, 8). Leaves the brush black.
        /// </summary>
        private void DrawText(Graphics g, string text, Point point)
        {
            try
            {
                _brush.Color = Color.Black;

                g.DrawString(text, _fntTextFont, _brush,
                             point.X - (_sizeText.Width / 2),
                             point.Y - (_sizeText.Height / 2));
            }
            catch (Exception exception)
            {
                Tps.Resources.ExceptionHandler.ReThrowException(this, "DrawText", exception);
            }
        }
    }
}
