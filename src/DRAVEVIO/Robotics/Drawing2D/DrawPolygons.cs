/*
 * Draws a polygon given in world coordinates onto a 2D view. In the XY plane the whole outline of
 * _vtxWorldPoints is projected and filled directly. In the XZ, YZ, XZR and YZR side views the
 * polygon is first clipped against one coordinate of Transform.Depth3D. The part of the clipped
 * outline running from one horizontal extreme to the other becomes an upper edge, and a copy of it
 * dropped to _dblPolygonLowerHeight becomes a lower edge. Draw fills one quadrilateral between
 * each pair of neighbouring edge points, shaded by that edge's slope. Derived classes supply the
 * world points, the lower height and SetBrushColor, and clipping results are cached between draws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Calc;

namespace DRAVEVIO.Robotics.Drawing2D
{
    /// <summary>
    /// Derived classes must fill _vtxWorldPoints with at least one point before a side view is
    /// drawn, because PolygonClipping reads element 0.
    /// </summary>
    public abstract class DrawPolygons : DrawMoving
    {
        /// <summary>
        /// Running extremes of a point sequence: the smallest and largest X and Y seen so far, each
        /// with the position of the point that set it. Call Reset before the first AddLimit.
        /// </summary>
        public struct PolygonLimit
        {
            public Limit XMin;
            public Limit XMax;
            public Limit YMin;
            public Limit YMax;

            /// <summary>
            /// One extreme; an Index of -1 marks it as not yet set, and Value then means nothing.
            /// </summary>
            public struct Limit
            {
                public double Value;
                public int Index;

                public Limit(int index, double value)
                {
                    Value = value;
                    Index = index;
                }
            }

            /// <summary>
            /// Marks all four extremes as unset, so the next AddLimit takes its point for every one
            /// of them whatever its coordinates.
            /// </summary>
            public void Reset()
            {
                try
                {
                    XMin = new Limit(-1, 0);
                    XMax = new Limit(-1, 0);
                    YMin = new Limit(-1, 0);
                    YMax = new Limit(-1, 0);
                }
                catch (System.Exception ex)
                {
                    DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "Reset", ex);
                }
            }

            /// <summary>
            /// Widens the extremes with one point, ignoring Z. Comparisons are strict, so on ties
            /// the earlier index is kept; e.g. X values 3, 1, 1, 5 at indices 0 to 3 give XMin
            /// index 1 and XMax index 3.
            /// </summary>
            public void AddLimit(int index, Vector value)
            {
                try
                {
                    if (value.X < XMin.Value || XMin.Index == -1)
                    {
                        XMin.Value = value.X;
                        XMin.Index = index;
                    }
                    if (value.X > XMax.Value || XMax.Index == -1)
                    {
                        XMax.Value = value.X;
                        XMax.Index = index;
                    }
                    if (value.Y < YMin.Value || YMin.Index == -1)
                    {
                        YMin.Value = value.Y;
                        YMin.Index = index;
                    }
                    if (value.Y > YMax.Value || YMax.Index == -1)
                    {
                        YMax.Value = value.Y;
                        YMax.Index = index;
                    }
                }
                catch (System.Exception ex)
                {
                    DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "AddLimit", ex);
                }
            }
        }

        /// <summary>
        /// Starts visible. The clipping plane and limit get these starting values so that, unless
        /// Transform reports exactly the same ones, the first side-view draw recomputes the
        /// clipping.
        /// </summary>
        protected DrawPolygons()
        {
            try
            {
                _clippingPlane = DrawingPlane.XYT;
                _vtxClippingLimit = new Vector(-99999, -99999, -99999);
                Visible = true;
            }
            catch (System.Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "DrawPolygons", ex);
            }
        }

        /// <summary>
        /// Depth3D value the cached edges were clipped against; compared on each draw to detect a
        /// change.
        /// </summary>
        private Vector _vtxClippingLimit;
        /// <summary>
        /// Plane the cached edges were built for.
        /// </summary>
        private DrawingPlane _clippingPlane;

        /// <summary>
        /// Closed polygon in world coordinates, in drawing order; filled by the derived class.
        /// </summary>
        protected List<Vector> _vtxWorldPoints;
        /// <summary>
        /// Clipped outline from one horizontal extreme to the other, in world coordinates; empty
        /// until a side view has been clipped.
        /// </summary>
        protected List<Vector> _vtxPolygonUpper;
        /// <summary>
        /// Same points as _vtxPolygonUpper with Z replaced by _dblPolygonLowerHeight, index for
        /// index.
        /// </summary>
        protected List<Vector> _vtxPolygonLower;
        /// <summary>
        /// World Z of the lower edge in side views, and of the extra point that SetLimits reports.
        /// </summary>
        protected double _dblPolygonLowerHeight;

        private bool _visible;

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
            }
        }

        /// <summary>
        /// True when the clipped upper edge has at least two points, so that at least one face can
        /// be drawn. It reflects the last clipping, not the current world points.
        /// </summary>
        public bool PolygonVisible
        {
            get
            {
                return (_vtxPolygonUpper != null && _vtxPolygonUpper.Count > 1);
            }
        }

        /// <summary>
        /// First world point at the last clipping; a different first point is taken as a moved
        /// polygon and forces recomputation.
        /// </summary>
        private Vector _vtxFirstPoint;

        /// <summary>
        /// Rebuilds the edges only when the plane, the clipping depth or the first world point has
        /// changed since the last run; otherwise the cached lists stand, so a change that leaves
        /// point 0 in place is not picked up. For a plane not in the switch, the cache keys are
        /// updated but the lists keep their old content.
        /// </summary>
        private void PolygonClipping()
        {
            try
            {
                // The lists are created once and reused; each clipping method clears them before
                // refilling.
                if (_vtxPolygonLower == null)
                {
                    _vtxPolygonLower = new List<Vector>(_vtxWorldPoints.Count + 10);
                }
                if (_vtxPolygonUpper == null)
                {
                    _vtxPolygonUpper = new List<Vector>(_vtxPolygonLower.Count);
                }
                if (Transform.Plane != _clippingPlane || Transform.Depth3D != _vtxClippingLimit ||
                    _vtxWorldPoints[0] != _vtxFirstPoint)
                {
                    _clippingPlane = Transform.Plane;
                    _vtxClippingLimit = Transform.Depth3D;
                    _vtxFirstPoint = _vtxWorldPoints[0];
                    switch (Transform.Plane)
                    {
                        case DrawingPlane.XZ:
                            XZclipping();
                            break;
                        case DrawingPlane.YZ:
                            YZclipping();
                            break;
                        case DrawingPlane.XZR:
                            XZRclipping();
                            break;
                        case DrawingPlane.YZR:
                            YZRclipping();
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "PolygonClipping", ex);
            }
        }

        /// <summary>
        /// Chooses shade 0, 1 or 2 for the face between upper points index and index+1 from the
        /// world slope dY/dX of that edge. An edge with |dX| below 1 or |slope| below 0.001 gets 0;
        /// otherwise the sign decides, with XZ/XZR and YZ/YZR mapping signs the opposite way. E.g.
        /// dX=10, dY=-5 gives slope -0.5: shade 1 in XZ, shade 2 in YZ. The XY view, or no clipping
        /// yet, gives 0.
        /// </summary>
        private int GetColorIndex(int index)
        {
            int colorindex = 0;
            try
            {
                if (Transform.Plane != DrawingPlane.XY && (_vtxPolygonUpper != null))
                {
                    Vector diff;
                    // For the last index the edge wraps back to point 0.
                    if (index == _vtxPolygonUpper.Count - 1)
                    {
                        diff = _vtxPolygonUpper[0] - _vtxPolygonUpper[_vtxPolygonUpper.Count - 1];
                    }
                    else
                    {
                        diff = _vtxPolygonUpper[index + 1] - _vtxPolygonUpper[index];
                    }
                    double m = (Math.Abs(diff.X) < 1.0 ? 0 : diff.Y / diff.X);
                    if (Math.Abs(m) < 0.001)
                    {
                        colorindex = 0;
                    }
                    else if (Transform.Plane == DrawingPlane.XZ || Transform.Plane == DrawingPlane.XZR)
                    {
                        colorindex = m < 0.0f ? 1 : 2;
                    }
                    else
                    {
                        colorindex = m > 0.0f ? 1 : 2;
                    }
                }
            }
            catch (System.Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "GetColorIndex", ex);
            }
            return colorindex;
        }

        /// <summary>
        /// Clips the closed world polygon to Y &gt;= limit.Y, walking each edge from the previous
        /// point i to the current point j. Both inside keeps j, leaving adds the crossing point,
        /// entering adds the crossing point and then j, and both outside adds nothing. It then
        /// finds the least-X and greatest-X points and copies the run between them, going forward
        /// through the clipped list, into the upper edge with a matching lower edge.
        /// </summary>
        private void XZclipping()
        {
            try
            {
                int i;
                int j;
                List<Vector> pntPoints = new List<Vector>(15);
                pntPoints.Clear();
                // i starts at the last point, so the first edge examined is the closing edge from
                // the last point to the first.
                i = _vtxWorldPoints.Count - 1;
                for (j = 0; j < _vtxWorldPoints.Count; j++)
                {
                    if (_vtxWorldPoints[i].Y >= _vtxClippingLimit.Y && _vtxWorldPoints[j].Y >= _vtxClippingLimit.Y)
                    {
                        pntPoints.Add(_vtxWorldPoints[j]);
                    }
                    else if (_vtxWorldPoints[i].Y >= _vtxClippingLimit.Y && _vtxWorldPoints[j].Y < _vtxClippingLimit.Y)
                    {
                        pntPoints.Add(Get_YPlane_Coords(_vtxWorldPoints[i], _vtxWorldPoints[j], _vtxClippingLimit.Y));
                    }
                    else if (_vtxWorldPoints[i].Y < _vtxClippingLimit.Y && _vtxWorldPoints[j].Y >= _vtxClippingLimit.Y)
                    {
                        pntPoints.Add(Get_YPlane_Coords(_vtxWorldPoints[i], _vtxWorldPoints[j], _vtxClippingLimit.Y));
                        pntPoints.Add(_vtxWorldPoints[j]);
                    }
                    i = j;
                }
                _vtxPolygonLower.Clear();
                _vtxPolygonUpper.Clear();
                PolygonLimit limit = new PolygonLimit();
                limit.Reset();
                if (pntPoints.Count > 0)
                {
                    for (i = 0; i < pntPoints.Count; i++)
                    {
                        limit.AddLimit(i, pntPoints[i]);
                    }
                    // If XMax lies before XMin in the list, end is pushed one lap further so j can
                    // run forward and wrap by modulo. E.g. 6 points with XMin at 4 and XMax at 1
                    // give end 7 and indices 4, 5, 0, 1.
                    int end = limit.XMax.Index;
                    if (end < limit.XMin.Index)
                    {
                        end += pntPoints.Count;
                    }
                    for (j = limit.XMin.Index; j <= end; j++)
                    {
                        int index = j % pntPoints.Count;
                        _vtxPolygonUpper.Add(pntPoints[index]);
                        _vtxPolygonLower.Add(new Vector(pntPoints[index].X, pntPoints[index].Y, _dblPolygonLowerHeight));
                    }
                }
            }
            catch (System.Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "XZclipping", ex);
            }
        }

        /// <summary>
        /// Same scheme as XZclipping, but keeps Y &lt;= limit.Y and takes the run from the
        /// greatest-X point forward to the least-X point.
        /// </summary>
        private void XZRclipping()
        {
            try
            {
                int i;
                int j;
                List<Vector> pntPoints = new List<Vector>(15);
                pntPoints.Clear();
                i = _vtxWorldPoints.Count - 1;
                for (j = 0; j < _vtxWorldPoints.Count; j++)
                {
                    if (_vtxWorldPoints[i].Y <= _vtxClippingLimit.Y && _vtxWorldPoints[j].Y <= _vtxClippingLimit.Y)
                    {
                        pntPoints.Add(_vtxWorldPoints[j]);
                    }
                    else if (_vtxWorldPoints[i].Y < _vtxClippingLimit.Y && _vtxWorldPoints[j].Y >= _vtxClippingLimit.Y)
                    {
                        pntPoints.Add(Get_YPlane_Coords(_vtxWorldPoints[i], _vtxWorldPoints[j], _vtxClippingLimit.Y));
                    }
                    else if (_vtxWorldPoints[i].Y >= _vtxClippingLimit.Y && _vtxWorldPoints[j].Y < _vtxClippingLimit.Y)
                    {
                        pntPoints.Add(Get_YPlane_Coords(_vtxWorldPoints[i], _vtxWorldPoints[j], _vtxClippingLimit.Y));
                        pntPoints.Add(_vtxWorldPoints[j]);
                    }
                    i = j;
                }
                _vtxPolygonLower.Clear();
                _vtxPolygonUpper.Clear();
                PolygonLimit limit = new PolygonLimit();
                limit.Reset();
                if (pntPoints.Count > 0)
                {
                    for (i = 0; i < pntPoints.Count; i++)
                    {
                        limit.AddLimit(i, pntPoints[i]);
                    }
                    // Wraps the end index as in XZclipping, with the roles of XMin and XMax
                    // swapped.
                    int end = limit.XMin.Index;
                    if (end < limit.XMax.Index)
                    {
                        end += pntPoints.Count;
                    }
                    for (j = limit.XMax.Index; j <= end; j++)
                    {
                        int index = j % pntPoints.Count;
                        _vtxPolygonUpper.Add(pntPoints[index]);
                        _vtxPolygonLower.Add(new Vector(pntPoints[index].X, pntPoints[index].Y, _dblPolygonLowerHeight));
                    }
                }
            }
            catch (System.Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "XZRclipping", ex);
            }
        }

        /// <summary>
        /// Same scheme as XZclipping on the X axis: keeps X &lt;= limit.X and takes the run from
        /// the least-Y point forward to the greatest-Y point.
        /// </summary>
        private void YZclipping()
        {
            try
            {
                int i;
                int j;
                List<Vector> pntPoints = new List<Vector>(15);
                pntPoints.Clear();
                i = _vtxWorldPoints.Count - 1;
                for (j = 0; j < _vtxWorldPoints.Count; j++)
                {
                    if (_vtxWorldPoints[i].X <= _vtxClippingLimit.X && _vtxWorldPoints[j].X <= _vtxClippingLimit.X)
                    {
                        pntPoints.Add(_vtxWorldPoints[j]);
                    }
                    else if (_vtxWorldPoints[i].X <= _vtxClippingLimit.X && _vtxWorldPoints[j].X > _vtxClippingLimit.X)
                    {
                        pntPoints.Add(Get_XPlane_Coords(_vtxWorldPoints[i], _vtxWorldPoints[j], _vtxClippingLimit.X));
                    }
                    else if (_vtxWorldPoints[i].X > _vtxClippingLimit.X && _vtxWorldPoints[j].X <= _vtxClippingLimit.X)
                    {
                        pntPoints.Add(Get_XPlane_Coords(_vtxWorldPoints[i], _vtxWorldPoints[j], _vtxClippingLimit.X));
                        pntPoints.Add(_vtxWorldPoints[j]);
                    }
                    i = j;
                }
                _vtxPolygonLower.Clear();
                _vtxPolygonUpper.Clear();
                PolygonLimit limit = new PolygonLimit();
                limit.Reset();
                if (pntPoints.Count > 0)
                {
                    for (i = 0; i < pntPoints.Count; i++)
                    {
                        limit.AddLimit(i, pntPoints[i]);
                    }
                    int end = limit.YMax.Index;
                    if (end < limit.YMin.Index)
                    {
                        end += pntPoints.Count;
                    }
                    for (j = limit.YMin.Index; j <= end; j++)
                    {
                        int index = j % pntPoints.Count;
                        _vtxPolygonUpper.Add(pntPoints[index]);
                        _vtxPolygonLower.Add(new Vector(pntPoints[index].X, pntPoints[index].Y, _dblPolygonLowerHeight));
                    }
                }
            }
            catch (System.Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "YZclipping", ex);
            }
        }

        /// <summary>
        /// Keeps X &gt;= limit.X and takes the run from the greatest-Y point forward to the least-Y
        /// point.
        /// </summary>
        private void YZRclipping()
        {
            try
            {
                int i;
                int j;
                List<Vector> pntPoints = new List<Vector>(15);
                pntPoints.Clear();
                i = _vtxWorldPoints.Count - 1;
                for (j = 0; j < _vtxWorldPoints.Count; j++)
                {
                    if (_vtxWorldPoints[i].X >= _vtxClippingLimit.X && _vtxWorldPoints[j].X >= _vtxClippingLimit.X)
                    {
                        pntPoints.Add(_vtxWorldPoints[j]);
                    }
                    else if (_vtxWorldPoints[i].X >= _vtxClippingLimit.X && _vtxWorldPoints[j].X < _vtxClippingLimit.X)
                    {
                        pntPoints.Add(Get_XPlane_Coords(_vtxWorldPoints[i], _vtxWorldPoints[j], _vtxClippingLimit.X));
                    }
                    else if (_vtxWorldPoints[i].X < _vtxClippingLimit.X && _vtxWorldPoints[j].X >= _vtxClippingLimit.X)
                    {
                        pntPoints.Add(Get_XPlane_Coords(_vtxWorldPoints[i], _vtxWorldPoints[j], _vtxClippingLimit.X));
                        pntPoints.Add(_vtxWorldPoints[j]);
                    }
                    i = j;
                }
                _vtxPolygonLower.Clear();
                _vtxPolygonUpper.Clear();
                PolygonLimit limit = new PolygonLimit();
                limit.Reset();
                if (pntPoints.Count > 0)
                {
                    for (i = 0; i < pntPoints.Count; i++)
                    {
                        limit.AddLimit(i, pntPoints[i]);
                    }
                    int end = limit.YMin.Index;
                    if (end < limit.YMax.Index)
                    {
                        end += pntPoints.Count;
                    }
                    for (j = limit.YMax.Index; j <= end; j++)
                    {
                        int index = j % pntPoints.Count;
                        _vtxPolygonUpper.Add(pntPoints[index]);
                        _vtxPolygonLower.Add(new Vector(pntPoints[index].X, pntPoints[index].Y, _dblPolygonLowerHeight));
                    }
                }
            }
            catch (System.Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "YZRclipping", ex);
            }
        }

        /// <summary>
        /// Returns the point on segment p1–p2 whose X equals planeX, by linear interpolation with
        /// k=0 at p2 and k=1 at p1. E.g. p1.X=0, p2.X=10 and planeX=4 give k=0.6, so Y and Z lie
        /// 60% of the way from p2 toward p1. The clipping methods call it only for points on
        /// opposite sides of the plane, so p1.X and p2.X differ.
        /// </summary>
        private Vector Get_XPlane_Coords(Vector p1, Vector p2, double planeX)
        {
            Vector res = Vector.Empty;
            try
            {
                double k = (planeX - p2.X) / (p1.X - p2.X);
                res.X = planeX;
                res.Y = (p1.Y - p2.Y) * k + p2.Y;
                res.Z = (p1.Z - p2.Z) * k + p2.Z;
            }
            catch (System.Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "Get_XPlane_Coords", ex);
            }
            return res;
        }

        /// <summary>
        /// Same interpolation along Y: returns the point on p1–p2 whose Y equals planeY.
        /// </summary>
        private Vector Get_YPlane_Coords(Vector p1, Vector p2, double planeY)
        {
            Vector res = Vector.Empty;
            try
            {
                double k = (planeY - p2.Y) / (p1.Y - p2.Y);
                res.X = (p1.X - p2.X) * k + p2.X;
                res.Y = planeY;
                res.Z = (p1.Z - p2.Z) * k + p2.Z;
            }
            catch (System.Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "Get_YPlane_Coords", ex);
            }
            return res;
        }

        /// <summary>
        /// Draws nothing while Visible is false. The XY view fills the whole projected polygon with
        /// shade 0; side views draw the clipped edges as a strip of side faces.
        /// </summary>
        public override void Draw(Graphics g)
        {
            try
            {
                if (Visible)
                {
                    if (Transform.Plane == DrawingPlane.XY)
                    {
                        // Recording XY as the clipping plane lets the next side-view draw see a
                        // plane change and rebuild its edges.
                        if (_clippingPlane != DrawingPlane.XY)
                        {
                            _clippingPlane = Transform.Plane;
                            _vtxClippingLimit = Transform.Depth3D;
                        }
                        Point[] pntPolygon = Transform.GetScreenPoints(_vtxWorldPoints);
                        SetBrushColor(0);
                        DrawPolygon(g, pntPolygon);
                    }
                    else
                    {
                        PolygonClipping();
                        if (PolygonVisible)
                        {
                            Point[] pntUpper = Transform.GetScreenPoints(_vtxPolygonUpper);
                            Point[] pntLower = Transform.GetScreenPoints(_vtxPolygonLower);
                            Point[] pntPolygon = new Point[4];
                            // Draws one quad per neighbouring pair of upper points: upper[index],
                            // then upper[index+1], then the lower points below them in reverse
                            // order, so the corners go round the quad. n upper points give n-1
                            // faces; e.g. 4 points give 3.
                            for (int index = 0; index < _vtxPolygonUpper.Count - 1; index++)
                            {
                                if (index == _vtxPolygonUpper.Count - 1)
                                {
                                    pntPolygon[0] = pntUpper[_vtxPolygonUpper.Count - 1];
                                    pntPolygon[1] = pntUpper[0];
                                    pntPolygon[2] = pntLower[0];
                                    pntPolygon[3] = pntLower[_vtxPolygonUpper.Count - 1];
                                }
                                else
                                {
                                    pntPolygon[0] = pntUpper[index];
                                    pntPolygon[1] = pntUpper[index + 1];
                                    pntPolygon[2] = pntLower[index + 1];
                                    pntPolygon[3] = pntLower[index];
                                }
                                // The brush is set for each face, so a derived SetBrushColor can
                                // shade each face separately.
                                SetBrushColor(GetColorIndex(index));
                                DrawPolygon(g, pntPolygon);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "Draw", ex);
            }
        }

        /// <summary>
        /// Sets the fill brush for shade 0, 1 or 2 as returned by GetColorIndex; the XY view always
        /// passes 0.
        /// </summary>
        protected abstract void SetBrushColor(int colorIndex);

        /// <summary>
        /// Fills first and outlines afterwards so the outline stays on top. Pen width and dash
        /// style are reset on every call because derived classes change the shared pen between
        /// draws.
        /// </summary>
        protected virtual void DrawPolygon(Graphics g, Point[] pnt)
        {
            try
            {
                _pen.Width = 1;
                _pen.DashStyle = DashStyle.Solid;
                g.FillPolygon(_brush, pnt);
                g.DrawPolygon(_pen, pnt);
            }
            catch (System.Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "DrawPolygon", ex);
            }
        }

        /// <summary>
        /// Reports every world point to the view limits, plus one point below point 0 at
        /// _dblPolygonLowerHeight, so the extent includes the lower edge of the side views. An
        /// empty polygon reports nothing.
        /// </summary>
        public override void SetLimits()
        {
            try
            {
                if (_vtxWorldPoints.Count == 0)
                    return;
                for (int i = 0; i < _vtxWorldPoints.Count; i++)
                {
                    Transform.SetViewLimits(_vtxWorldPoints[i]);
                }
                Transform.SetViewLimits(new Vector(_vtxWorldPoints[0].X, _vtxWorldPoints[0].Y, _dblPolygonLowerHeight));
            }
            catch (System.Exception ex)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "SetLimits", ex);
            }
        }
    }
}
