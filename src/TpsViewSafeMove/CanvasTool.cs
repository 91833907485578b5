/*
 * Builds a tool view on the canvas. It resets DrawMoving.RobotPosition to the origin and adds a
 * flange graphic and then a tool graphic as static objects, both fed the same safety controller.
 * It then switches the plane to XZT and renders once. Because the flange is added first, it is
 * drawn first and the tool lies on top of it.
 */
using System;
using DRAVEVIO.Robotics.Calc;
using DRAVEVIO.Robotics.Drawing2D;
using DRAVEVIO.Robotics.Tps.Resources;

namespace TpsViewSafeMove
{
    public sealed class CanvasTool : DrawCanvas
    {
        private DrawFlange _drawFlange;
        private DrawTool _drawTool;
        private SafetyCtrl _safetyCtrl;

        public CanvasTool(SafetyCtrl ctrl)
            : base()
        {
            try
            {
                _safetyCtrl = ctrl;
                DrawMoving.RobotPosition = new Frame(0, 0, 0);

                _drawFlange = new DrawFlange(_safetyCtrl);
                AddStaticGraphicObj(_drawFlange);

                _drawTool = new DrawTool(_safetyCtrl);
                AddStaticGraphicObj(_drawTool);

                // The plane is set after the base constructor has cleared it, and only then does
                // the first full redraw read it.
                Transform.Plane = DrawingPlane.XZT;
                UpdateGraphic(true);
            }
            catch (Exception e) { ExceptionHandler.ReThrowException(this, "CanvasTool", e); }
        }

        public DrawTool ToolGraphic { get { return _drawTool; }}

        /// <summary>
        /// Disposes both graphics and drops the controller reference without disposing the
        /// controller. base.Dispose is called even when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (_drawFlange != null) _drawFlange.Dispose(); _drawFlange = null;
                    if (_drawTool != null) _drawTool.Dispose(); _drawTool = null;
                    _safetyCtrl = null;
                }
                catch (Exception e) { ExceptionHandler.HandleException(this, "Dispose", e); }
            }
            base.Dispose(disposing);
        }
    }
}
