/*
 * Turns one configured zone, either an STZ or an MTZ zone parameter, into a drawable polygon whose
 * fill colour follows the zone's live safety status. Both public constructors delegate to the
 * private one, which raises every corner to the upper Z limit and fills ZoneArea; each then sets
 * its label and the digital signal whose low value marks a violation. SafetyStatus derives the
 * status from the parameter's Activated flag and that signal, SetBrushColor turns it into the
 * shades the base polygon drawing asks for, and Draw adds the label at the zone centre. Activate
 * subscribes to two SafetyCtrl events so SafetyStatusChanged fires only when the derived status
 * differs from the last one seen; Deactivate, also run by Dispose, removes them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Calc;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.SafeMove;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;
using TpsViewSafeMove;

namespace DRAVEVIO.Robotics.Drawing2D
{
    /// <summary>
    /// Draws one tool zone: its corner points raised to the upper Z limit, banded down to the
    /// lower one in the side views, coloured by the zone's safety status.
    /// </summary>
    public class DrawZone : DrawPolygons, ITpsViewActivation
    {
        private readonly SafetyCtrl _safetyCtrl;
        /// <summary>
        /// Exactly one of these two is set, by whichever public constructor ran; ZoneID and
        /// ZoneDescription test _stzParameter for null and otherwise use _mtzParameter.
        /// </summary>
        private readonly ToolZoneSupervision.ZoneParameter _stzParameter;
        private readonly ToolZoneMonitor.ZoneParameter _mtzParameter;
        /// <summary>
        /// Stays null for an MTZ zone whose OutputId is not positive, and SafetyStatus then never
        /// reports Violated for it.
        /// </summary>
        private DigitalSignal _sigZone;
        /// <summary>
        /// Status at the last check, so SafetyCtrl_Changed raises SafetyStatusChanged only when the
        /// status really changes.
        /// </summary>
        private SafetyZoneStatus _lastStatus;

        /// <summary>
        /// Shades for flat, rising and falling edges; Activated, Violated and Moved each have
        /// their own set.
        /// </summary>
        private static readonly Color[] _colorActivated = new Color[] { Color.FromArgb(0, 160, 0), Color.FromArgb(0, 130, 0), Color.FromArgb(60, 190, 60) };
        private static readonly Color[] _colorViolated = new Color[] { Color.FromArgb(230, 0, 0), Color.FromArgb(190, 0, 0), Color.FromArgb(255, 70, 70) };
        /// <summary>
        /// Used for every status other than Violated and Activated, so Deactivated zones are drawn
        /// grey.
        /// </summary>
        private static readonly Color[] _colorInactive = new Color[] { Color.FromArgb(160, 160, 160), Color.FromArgb(130, 130, 130), Color.FromArgb(190, 190, 190) };

        /// <summary>
        /// Raised when the zone's safety status changes; the sender is the zone.
        /// </summary>
        public event EventHandler SafetyStatusChanged;

        public DrawZone(SafetyCtrl ctrl, ToolZoneSupervision.ZoneParameter zone)
            : this(ctrl, zone.ZonePositions, zone.Pos_Z_lower, zone.Pos_Z_upper)
        {
            _stzParameter = zone;
            Text = string.Format("STZ {0}", zone.ZoneID);
            // A value below 1 on this signal is read by SafetyStatus as the zone being violated.
            _sigZone = ctrl.GetSafetySignal(string.Format("STZ{0}", zone.ZoneID));
            // Seeded only after _sigZone is set, so the first event compares against the status
            // the zone had when it was built.
            _lastStatus = SafetyStatus;
        }

        public DrawZone(SafetyCtrl ctrl, ToolZoneMonitor.ZoneParameter zone)
            : this(ctrl, zone.ZonePositions, zone.Pos_Z_lower, zone.Pos_Z_upper)
        {
            _mtzParameter = zone;
            Text = string.Format("MTZ {0}", zone.ZoneID);
            // With no positive OutputId no signal is fetched, and the zone always reads as
            // Activated.
            if (zone.OutputId > 0)
            {
                _sigZone = ctrl.GetSafetySignal(string.Format("DO{0}", zone.OutputId));
            }
            _lastStatus = SafetyStatus;
        }

        private DrawZone(SafetyCtrl ctrl, List<ZonePosition> positions, double lower, double upper)
        {
            try
            {
                _safetyCtrl = ctrl;
                TextVisible = true;
                // The lower Z bound is kept for the side-view band, while the stored corner points
                // sit at the upper bound.
                _dblPolygonLowerHeight = lower;
                _vtxWorldPoints = new List<Vector>(positions.Count);
                ZoneArea = new PolygonLimit();
                ZoneArea.Reset();
                for (int i = 0; i < positions.Count; i++)
                {
                    // Each corner keeps its X and Y and is lifted to the upper limit, e.g. (500,
                    // 200) with upper 1200 becomes (500, 200, 1200).
                    Vector v = new Vector(positions[i].X, positions[i].Y, upper);
                    _vtxWorldPoints.Add(v);
                    ZoneArea.AddLimit(i, v);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawZone", ex);
            }
        }

        public string ZoneID
        {
            get { return _stzParameter != null ? _stzParameter.ZoneID : _mtzParameter.ZoneID; }
        }

        public string ZoneDescription
        {
            get { return _stzParameter != null ? _stzParameter.Description : _mtzParameter.Description; }
            set
            {
                if (_stzParameter != null)
                    _stzParameter.Description = value;
                else
                    _mtzParameter.Description = value;
            }
        }

        /// <summary>
        /// Bounding box of the zone's corners in the XY plane.
        /// </summary>
        public PolygonLimit ZoneArea;

        public bool TextVisible { get; set; }

        /// <summary>
        /// A safe zone counts only while its input activates it; its STZn output is low while it is
        /// violated. A monitored zone is always active and its output is low while it is violated.
        /// </summary>
        public SafetyZoneStatus SafetyStatus
        {
            get
            {
                try
                {
                    // A deactivated STZ zone reports Deactivated even while its signal is low,
                    // because this test comes first.
                    if (_stzParameter != null && !_stzParameter.Activated)
                    {
                        return SafetyZoneStatus.Deactivated;
                    }
                    // A missing signal skips this test; a value of 0 means violated.
                    if (_sigZone != null && _sigZone.Value < 1)
                    {
                        return SafetyZoneStatus.Violated;
                    }
                }
                catch (Exception ex)
                {
                    // If HandleException returns, a failure while reading falls through and the
                    // zone reads as Activated.
                    ExceptionHandler.HandleException(this, "SafetyStatus.get", ex);
                }
                return SafetyZoneStatus.Activated;
            }
        }

        public override void Draw(Graphics g)
        {
            try
            {
                _pen.Color = Color.Black;
                base.Draw(g);
                // In the side views the text goes only with a zone that the depth cut leaves.
                if (Visible && TextVisible && _vtxWorldPoints.Count > 0 && (Transform.Plane == DrawingPlane.XY || PolygonVisible))
                {
                    // The label sits at the middle of the XY bounding box at the upper Z, e.g. X
                    // 0..1000 and Y 200..600 give (500, 400).
                    Vector centre = new Vector((ZoneArea.XMin.Value + ZoneArea.XMax.Value) / 2,
                        (ZoneArea.YMin.Value + ZoneArea.YMax.Value) / 2, _vtxWorldPoints[0].Z);
                    Point pnt = Transform.GetScreenPoint(centre);
                    SizeF size = g.MeasureString(Text, Tps.Windows.Forms.TpsFont.Font10b);
                    _brush.Color = Color.Black;
                    // Offsetting by half the measured text size centres the label on that point.
                    g.DrawString(Text, Tps.Windows.Forms.TpsFont.Font10b, _brush, pnt.X - size.Width / 2, pnt.Y - size.Height / 2);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Draw", ex);
            }
        }

        protected override void SetBrushColor(int colorIndex)
        {
            // The status is read on every call, so the fill follows the current signal even before
            // any change event arrives.
            switch (SafetyStatus)
            {
                case SafetyZoneStatus.Violated:
                    _brush.Color = _colorViolated[colorIndex];
                    break;
                case SafetyZoneStatus.Activated:
                    _brush.Color = _colorActivated[colorIndex];
                    break;
                default:
                    _brush.Color = _colorInactive[colorIndex];
                    break;
            }
        }

        /// <summary>
        /// Zones stay where they are configured.
        /// </summary>
        public override void Recalc()
        {
        }

        private void SafetyCtrl_Changed(object sender, EventArgs e)
        {
            SafetyZoneStatus status = SafetyStatus;
            if (status != _lastStatus)
            {
                _lastStatus = status;
                // Handlers receive the zone as sender and the controller's original event args.
                if (SafetyStatusChanged != null)
                {
                    SafetyStatusChanged(this, e);
                }
            }
        }

        public void Activate()
        {
            // Both controller events feed the same handler; a second Activate without Deactivate
            // would subscribe it twice and raise changes twice.
            _safetyCtrl.SafetyStatusChanged += SafetyCtrl_Changed;
            _safetyCtrl.SafetyViolationChanged += SafetyCtrl_Changed;
        }

        public void Deactivate()
        {
            _safetyCtrl.SafetyStatusChanged -= SafetyCtrl_Changed;
            _safetyCtrl.SafetyViolationChanged -= SafetyCtrl_Changed;
        }

        public override void Dispose()
        {
            // Unsubscribing first stops SafetyCtrl from calling back into a zone being disposed.
            Deactivate();
            if (_sigZone != null)
            {
                _sigZone.Dispose();
                // Cleared so a second Dispose does not dispose the signal again.
                _sigZone = null;
            }
            base.Dispose();
        }
    }
}
