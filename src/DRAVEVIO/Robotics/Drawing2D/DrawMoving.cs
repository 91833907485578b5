/*
 * Holds the robot state shared by all moving drawings, plus two drawings that follow that state.
 * DrawMoving keeps the position frame, base frame, joints, external axes and elbow position in
 * static properties, so every instance sees the same values. Subclasses map their fixed local
 * geometry into world vertices in Recalc and project those vertices to pixels in Draw. Draw only
 * reads the vertices cached by the last Recalc, so after the statics change, Recalc must run
 * before Draw can show the new pose. DrawElbow shows a triangle turned by joint one over the base
 * frame, and DrawFlange shows a 20-sided cylinder with axis markers at RobotPosition.
 */
using System;
using System.Drawing;
using DRAVEVIO.Robotics.Calc;

namespace DRAVEVIO.Robotics.Drawing2D
{
    public abstract class DrawMoving : DrawBaseObj
    {
        #region Attributes

        /// <summary>
        /// Static fields, so a single robot state is shared by every subclass instance; DrawFlange
        /// reads RobotPosition, and DrawElbow reads RobotBaseFrame and RobotJoints.J1.
        /// </summary>
        private static Frame _robotPosition;
        private static Joint _robotJoints;
        private static Joint _extAxes;
        private static Vector _elbowPosition;
        private static Frame _robotBaseFrame;

        #endregion

        #region Methods

        /// <summary>
        /// Recomputes the cached world vertices from the static robot state; both subclass
        /// constructors here call it, so Draw has vertices from the start.
        /// </summary>
        public abstract void Recalc();

        #endregion

        #region Properties

        public static Frame RobotPosition
        {
            set { _robotPosition = value; }
            get { return _robotPosition; }
        }

        public static Joint RobotJoints
        {
            set { _robotJoints = value; }
            get { return _robotJoints; }
        }

        public static Joint ExtAxes
        {
            set { _extAxes = value; }
            get { return _extAxes; }
        }

        public static Vector ElbowPosition
        {
            set { _elbowPosition = value; }
            get { return _elbowPosition; }
        }

        public static Frame RobotBaseFrame
        {
            set { _robotBaseFrame = value; }
            get { return _robotBaseFrame; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Starts every shared value at its Empty value, so Recalc can run before any robot data
        /// has been assigned.
        /// </summary>
        static DrawMoving()
        {
            RobotPosition = Frame.Empty;
            RobotBaseFrame = Frame.Empty;
            RobotJoints = Joint.Empty;
            ExtAxes = Joint.Empty;
            ElbowPosition = Vector.Empty;
        }

        protected DrawMoving() : base()
        {
        }

        #endregion
    }

    /// <summary>
    /// This drawing class draws the direction of robot axis one as a triangle.
    /// </summary>
    internal sealed class DrawElbow : DrawMoving
    {
        #region Attributes

        /// <summary>
        /// _pntAxisOne is the triangle in local coordinates; _vtxAxisOne receives the transformed
        /// copy that Draw projects.
        /// </summary>
        private readonly Vector[] _pntAxisOne;
        private readonly Vector[] _vtxAxisOne;
        private readonly double _dblRadius;
        /// <summary>
        /// World frame of axis one, rebuilt by each Recalc; the value assigned in the constructor
        /// is replaced by the Recalc call there.
        /// </summary>
        public Frame BaseFrame;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds a triangle sized from the robot base radius. With radius 300 the points are
        /// (-150, -100, 0), (300, 0, 0) and (-150, 100, 0), so the tip points along local +X.
        /// </summary>
        public DrawElbow(TpsViewSafeMove.SafetyCtrl ctrl)
        {
            try
            {
                BaseFrame = new Frame(0, 0, 0);
                _dblRadius = ctrl.Dimension.RobotBaseRadius;

                _pntAxisOne = new Vector[3];
                _vtxAxisOne = new Vector[3];

                _pntAxisOne[0] = new Vector(-_dblRadius / 2, -_dblRadius / 3, 0);
                _pntAxisOne[1] = new Vector(_dblRadius, 0, 0);
                _pntAxisOne[2] = new Vector(-_dblRadius / 2, _dblRadius / 3, 0);

                // Set once here; Draw never changes the brush colour.
                _brush.Color = Color.Blue;

                Recalc();
            }
            catch (Exception exception)
            {
                Tps.Resources.ExceptionHandler.ReThrowException(this, "DrawElbow", exception);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills the triangle only in the XY plane and only when the radius times
        /// Transform.ScaleFactor is at least 8; for example, radius 300 at scale 0.02 gives 6, so
        /// nothing is drawn.
        /// </summary>
        public override void Draw(Graphics g)
        {
            try
            {
                if (Transform.Plane == DrawingPlane.XY) 
                    if (_dblRadius * (Transform.ScaleFactor) >= 8)      // Skip the drawing if the polygon is to small to see.
                        g.FillPolygon(_brush, Transform.GetScreenPoints(_vtxAxisOne));

            }
            catch (Exception exception)
            {
                Tps.Resources.ExceptionHandler.ReThrowException(this, "Draw", exception);
            }
        }

        public override void SetLimits()
        {
        }

        /// <summary>
        /// Multiplies the base frame by a frame whose only nonzero argument is joint one. Each
        /// local point is then mapped through the result, and its translation part is kept as the
        /// world vertex.
        /// </summary>
        public override void Recalc()
        {
            try
            {
                BaseFrame = RobotBaseFrame*new Frame(0, 0, 0, 0, 0, RobotJoints.J1);
                for (int i = 0; i < _pntAxisOne.Length; i++)
                {
                    _vtxAxisOne[i] = (BaseFrame*_pntAxisOne[i]).Trans;
                }
            }
            catch (Exception exception)
            {
                Tps.Resources.ExceptionHandler.ReThrowException(this, "Recalc", exception);
            }
        }

        #endregion
    }


    /// <summary>
    /// Draws the robot flange
    /// </summary>
    internal sealed class DrawFlange : DrawMoving
    {
        #region Attributes

        /// <summary>
        /// Local geometry: two 20-point rings, the front at Z 0 and the back at minus the flange
        /// height, plus marker points; the _vtx arrays hold their world copies from Recalc.
        /// </summary>
        private readonly Vector[] _pntFlangeFront;
        private readonly Vector[] _pntFlangeBack;
        private readonly Vector[] _pntMidLine;
        private readonly Vector[] _vtxFlangeFront;
        private readonly Vector[] _vtxFlangeBack;
        private readonly Vector[] _vtxMidLine;
        /// <summary>
        /// Stored negated, so the back ring lies on local -Z.
        /// </summary>
        private readonly double _dblHeight;
        private readonly double _dblRadius;

        #endregion

        #region Constructor

        public DrawFlange(TpsViewSafeMove.SafetyCtrl ctrl)
        {
            try
            {
                _dblRadius = ctrl.Dimension.FlangeRadius;
                _dblHeight = -ctrl.Dimension.FlangeHeight;

                // Marker points by index: 0 is the origin, 1 and 2 lie at -1.4 and +1.4 radius on
                // X, 3 and 4 on Y, 5 behind the flange at -1.2 times the height, and 6 at +radius
                // on Z. Draw picks these by position.
                _pntMidLine = new Vector[]
                                  {
                                      new Vector(0, 0, 0),
                                      new Vector(-1.4*_dblRadius, 0, 0),
                                      new Vector(1.4*_dblRadius, 0, 0),
                                      new Vector(0, -1.4*_dblRadius, 0),
                                      new Vector(0, 1.4*_dblRadius, 0),
                                      new Vector(0, 0, -1.2*ctrl.Dimension.FlangeHeight),
                                      new Vector(0, 0, _dblRadius)
                                  };
                _pntFlangeFront = new Vector[20];
                _pntFlangeBack = new Vector[_pntFlangeFront.Length];
                _vtxFlangeFront = new Vector[_pntFlangeFront.Length];
                _vtxFlangeBack = new Vector[_pntFlangeFront.Length];
                _vtxMidLine = new Vector[_pntMidLine.Length];

                // Angles start at 2π and step by -2π/20 (-18°), so the points run clockwise from
                // (radius, 0). The back ring is filled by assigning members in place and copying
                // each front point, which relies on Vector being a value type so every copy gets
                // its own Z.
                double start = 2*Math.PI;
                double angle = -2*Math.PI/_pntFlangeFront.Length;
                for (int i = 0; i < _pntFlangeFront.Length; i++)
                {
                    _pntFlangeFront[i].X = Math.Cos(start)*_dblRadius;
                    _pntFlangeFront[i].Y = Math.Sin(start)*_dblRadius;
                    _pntFlangeFront[i].Z = 0;

                    _pntFlangeBack[i] = _pntFlangeFront[i];
                    _pntFlangeBack[i].Z = _dblHeight;
                    start += angle;
                }

                Recalc();
            }
            catch (Exception exception)
            {
                Tps.Resources.ExceptionHandler.ReThrowException(this, "DrawFlange", exception);
            }
        }

        #endregion

        #region Methods

        public override void Draw(Graphics g)
        {
            try
            {
                double dblScale;
                Point[] wFlangeFront;
                Point[] wFlangeBack;
                Point[] wMidLine;
                Point[] wCover;

                // The whole flange is skipped when its origin is not visible, or when the radius
                // covers fewer than 4 pixels.
                if (!IsVisible(_vtxMidLine[0]))
                    return;

                dblScale = _dblRadius*Transform.ScaleFactor;
                if (dblScale < 4)
                    return; //if robot is far away, don't draw it

                wFlangeFront = Transform.GetScreenPoints(_vtxFlangeFront);
                wFlangeBack = Transform.GetScreenPoints(_vtxFlangeBack);
                wMidLine = Transform.GetScreenPoints(_vtxMidLine);

                wCover = new Point[4];

                // Finds the back-ring point highest on screen, meaning the smallest Y; if none
                // lies above the screen height, index stays 0. The side quads are then drawn from
                // that segment round the ring, so later quads paint over earlier ones.
                int highest = Transform.ScreenSize.Height;
                int index = 0;
                for (int i = 0; i < wFlangeFront.Length; i++)
                    if (wFlangeBack[i].Y < highest)
                    {
                        highest = wFlangeBack[i].Y;
                        index = i;
                    }

                _pen.Width = 1;
                _pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                _pen.Color = Color.Black;
                _brush.Color = Color.Gray;
                for (int i = 0; i < wFlangeFront.Length; i++)
                {
                    // Segment i joins ring points i and i+1; the last segment wraps from point 19
                    // back to point 0.
                    if (index < wFlangeFront.Length - 1)
                    {
                        wCover[0] = wFlangeFront[index];
                        wCover[1] = wFlangeFront[index + 1];
                        wCover[2] = wFlangeBack[index + 1];
                        wCover[3] = wFlangeBack[index];
                    }
                    else
                    {
                        wCover[0] = wFlangeFront[wFlangeFront.Length - 1];
                        wCover[1] = wFlangeFront[0];
                        wCover[2] = wFlangeBack[0];
                        wCover[3] = wFlangeBack[wFlangeFront.Length - 1];
                    }
                    g.FillPolygon(_brush, wCover);
                    g.DrawPolygon(_pen, wCover);

                    index++;
                    if (index > wFlangeFront.Length - 1)
                        index = 0;
                }

                _pen.Width = 2;
                // Draw the X,Y,Z direction indicators on the flange and the cylinder
                bool draw;
                // Chooses which cap faces the viewer by comparing the origin (marker 0) with the
                // point behind the flange (marker 5) along the plane's viewing axis. In XY the
                // front shows when the origin's Z is at least that point's Z, and any unlisted
                // plane always shows the front.
                switch (Transform.Plane)
                {
                    case DrawingPlane.XY:
                        draw = _vtxMidLine[0].Z >= _vtxMidLine[5].Z;
                        break;
                    case DrawingPlane.XZ:
                        draw = _vtxMidLine[0].Y < _vtxMidLine[5].Y;
                        break;
                    case DrawingPlane.XZR:
                        draw = _vtxMidLine[0].Y > _vtxMidLine[5].Y;
                        break;
                    case DrawingPlane.YZ:
                        draw = _vtxMidLine[0].X > _vtxMidLine[5].X;
                        break;
                    case DrawingPlane.YZR:
                        draw = _vtxMidLine[0].X < _vtxMidLine[5].X;
                        break;
                    default:
                        draw = true;
                        //user selection -> draw
                        break;
                }

                if (draw)
                {
                    _brush.Color = Color.DarkGray;
                    g.DrawPolygon(_pen, wFlangeFront);
                    g.FillPolygon(_brush, wFlangeFront);
                    // Axis markers are drawn only when the radius covers at least 10 pixels: red
                    // from the origin to +X, green to +Y and blue to +Z.
                    if (dblScale >= 10)
                    {
                        _pen.Width = 3;
                        _pen.Color = Color.Red;
                        DrawLine(g, _pen, wMidLine[0], wMidLine[2]);
                        _pen.Color = Color.LimeGreen;
                        DrawLine(g, _pen, wMidLine[0], wMidLine[4]);
                        _pen.Color = Color.Blue;
                        DrawLine(g, _pen, wMidLine[0], wMidLine[6]);
                    }
                }
                else
                {
                    // Otherwise only the back cap is filled, and no markers are drawn.
                    _brush.Color = Color.Gray;
                    g.DrawPolygon(_pen, wFlangeBack);
                    g.FillPolygon(_brush, wFlangeBack);
                }
            }
            catch (Exception exception)
            {
                Tps.Resources.ExceptionHandler.ReThrowException(this, "Draw", exception);
            }
        }

        /// <summary>
        ///  Sets the outer limits of the drawing with respect to the current view
        /// </summary>
        public override void SetLimits()
        {
            try
            {
                // The limits form a cube of half-size radius around the world origin;
                // RobotPosition is not applied, so they do not follow the flange.
                Transform.SetViewLimits(new Vector(-_dblRadius, -_dblRadius, -_dblRadius));
                Transform.SetViewLimits(new Vector(_dblRadius, _dblRadius, _dblRadius));
            }
            catch (Exception exception)
            {
                Tps.Resources.ExceptionHandler.ReThrowException(this, "SetLimits", exception);
            }
        }

        /// <summary>
        /// Maps every local point through RobotPosition and keeps its translation part, refreshing
        /// the vertices that Draw projects.
        /// </summary>
        public override void Recalc()
        {
            try
            {
                for (int i = 0; i < _pntMidLine.Length; i++)
                {
                    _vtxMidLine[i] = (RobotPosition*_pntMidLine[i]).Trans;
                }

                for (int i = 0; i < _pntFlangeFront.Length; i++)
                {
                    _vtxFlangeFront[i] = (RobotPosition*_pntFlangeFront[i]).Trans;
                    _vtxFlangeBack[i] = (RobotPosition*_pntFlangeBack[i]).Trans;
                }
            }
            catch (Exception exception)
            {
                Tps.Resources.ExceptionHandler.ReThrowException(this, "Recalc", exception);
            }
        }

        #endregion
    }
}
