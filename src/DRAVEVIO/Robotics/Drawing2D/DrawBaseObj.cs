/*
 * Provides the shared base for items drawn on a canvas. Each item owns a black pen and brush,
 * which it creates at construction and releases in Dispose. It also carries a text label and a
 * link to the canvas that owns it. Subclasses supply Draw and SetLimits. IsVisible uses the
 * drawing plane and depth reference in Transform to decide whether a 3D point lies on the visible
 * side.
 */
using System;
using System.Drawing;
using DRAVEVIO.Robotics.Calc;
using System.Drawing.Drawing2D;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;

namespace DRAVEVIO.Robotics.Drawing2D
{
    public abstract class DrawBaseObj : IDisposable
    {
        protected Pen _pen;
        protected SolidBrush _brush;

        public abstract void Draw(Graphics g);
        public abstract void SetLimits();

        private string _sLabel;
        public string Text { get { return _sLabel; } set { _sLabel = value; } }

        private DrawCanvas _parent;
        public DrawCanvas Parent { get { return _parent; } set { _parent = value; } }

        protected DrawBaseObj() 
        {
            try
            {
                Text = string.Empty;

                _pen = new Pen(Color.Black);
                _brush = new SolidBrush(Color.Black);
            }
            catch (Exception e) { ExceptionHandler.ReThrowException(this, "DrawBaseObj", e); }
        }

        //DrawLine => Draws a line in a Graphics object acc to given start and end points
        public void DrawLine(Graphics g, Pen pen, Point pStart, Point pEnd) 
          { g.DrawLine(pen, pStart.X, pStart.Y, pEnd.X, pEnd.Y); }
        /// <summary>
        /// Only the coordinate perpendicular to the plane is compared with Transform.Depth3D, and
        /// the reversed planes flip the comparison. Any other plane, and any caught exception, fall
        /// through to true. Example: in XZ with Depth3D.Y = 100, a point at Y = 120 is visible and
        /// one at Y = 80 is not.
        /// </summary>
        public bool IsVisible(Vector position) 
        {
            try
            {
                switch (Transform.Plane)
                {
                    case DrawingPlane.XZ: return position.Y >= Transform.Depth3D.Y;
                    case DrawingPlane.XZR: return position.Y <= Transform.Depth3D.Y;
                    case DrawingPlane.YZ: return position.X <= Transform.Depth3D.X;
                    case DrawingPlane.YZR: return position.X >= Transform.Depth3D.X;
                }
            }
            catch (Exception e) { ExceptionHandler.HandleException(this, "IsVisible", e); }
            return true; 
        }

        public virtual void Dispose()
        {
            try
            {
                // The null assignment runs whether or not a pen existed, so a second Dispose call
                // finds null and skips it.
                if (_pen != null) _pen.Dispose(); _pen = null;
                if (_brush != null) _brush.Dispose(); _brush = null;
            }
            catch (Exception e) { ExceptionHandler.HandleException(this, "Dispose", e); }
        }
    }
}
