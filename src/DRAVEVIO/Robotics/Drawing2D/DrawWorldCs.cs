using System;
using System.Drawing;
using DRAVEVIO.Robotics.Calc;
using DRAVEVIO.Robotics.Tps.Resources;

namespace DRAVEVIO.Robotics.Drawing2D
{
    /// <summary>
    /// Draws the world coordinate system's axes at the world origin: X red, Y green, Z blue.
    /// </summary>
    internal class DrawWorldCs : DrawBaseObj
    {
        /// <summary>
        /// Axis length in world units (mm).
        /// </summary>
        private const double AxisLength = 300.0;

        private readonly Vector[] _vtxAxes = new Vector[]
        {
            new Vector(0, 0, 0),
            new Vector(AxisLength, 0, 0),
            new Vector(0, AxisLength, 0),
            new Vector(0, 0, AxisLength)
        };

        private readonly Color[] _colorAxes = new Color[] { Color.Red, Color.LimeGreen, Color.Blue };

        public DrawWorldCs()
        {
            Visible = true;
        }

        public bool Visible { get; set; }

        public override void Draw(Graphics g)
        {
            try
            {
                if (Visible)
                {
                    Point[] pnt = Transform.GetScreenPoints(_vtxAxes);
                    _pen.Width = 2.0f;
                    for (int i = 1; i < pnt.Length; i++)
                    {
                        _pen.Color = _colorAxes[i - 1];
                        DrawLine(g, _pen, pnt[0], pnt[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Draw", ex);
            }
        }

        /// <summary>
        /// The axes do not widen the view.
        /// </summary>
        public override void SetLimits()
        {
        }
    }
}
