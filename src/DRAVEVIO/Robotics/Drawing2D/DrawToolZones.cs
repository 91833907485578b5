/*
 * Builds one DrawZone per tool zone in the controller configuration and draws the zones that
 * belong to the current drawing plane. For MTZ it reads the monitoring zones, and for any other
 * type the supervision zones. The same zone objects sit in five lists. The XY list keeps
 * configuration order and serves lookups, visibility, limits, activation and disposal, while four
 * more lists hold the zones sorted for each side view. Draw paints the zones in status layers,
 * with violated zones last. Each zone's status changes are relayed to SafetyStatusChanged
 * subscribers or, when there are none, turned into a parent redraw request.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.SafeMove;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;
using TpsViewSafeMove;

namespace DRAVEVIO.Robotics.Drawing2D
{
    /// <summary>
    /// Draws the tool zones.
    /// </summary>
    public class DrawToolZones : DrawBaseObj, ITpsViewActivation
    {
        /// <summary>
        /// Zones in configuration order. This list holds every zone and carries the event
        /// subscriptions and disposal for all five lists.
        /// </summary>
        private List<DrawZone> _lstToolZonesXY;
        /// <summary>
        /// The same zones sorted by descending YMin, for the XZ view.
        /// </summary>
        private List<DrawZone> _lstToolZonesXZ;
        /// <summary>
        /// The same zones sorted by ascending YMax, for the XZR view.
        /// </summary>
        private List<DrawZone> _lstToolZonesXZR;
        /// <summary>
        /// The same zones sorted by ascending XMax, for the YZ view.
        /// </summary>
        private List<DrawZone> _lstToolZonesYZ;
        /// <summary>
        /// The same zones sorted by descending XMin, for the YZR view.
        /// </summary>
        private List<DrawZone> _lstToolZonesYZR;
        /// <summary>
        /// Selects the configuration source in the constructor, the event rules in
        /// DrawToolZonesSafetyStatusChanged and whether moved zones are painted.
        /// </summary>
        private readonly ZoneType _zoneType;

        /// <summary>
        /// Event to fire when any zone got changed it state to moved, violated or activated.
        /// </summary>
        public event EventHandler SafetyStatusChanged;

        /// <summary>
        /// Starts true, but the constructor does not push it to the zones; only the setter does.
        /// </summary>
        private bool _bShowToolZoneText = true;

        #region constructor
        /// <summary>
        /// Initialises an instance of the <see cref="DrawToolZones"/> class.
        /// </summary>
        /// <param name="parent">DrawCanvas, to tell who to call when something changes.</param>
        /// <param name="ctrl">SafetyCtrl object needed to get zone parameters.</param>
        /// <param name="zoneType">WayPoint or Monitoring</param>
        public DrawToolZones(DrawCanvas parent, SafetyCtrl ctrl, ZoneType zoneType)
        {
            try
            {
                _zoneType = zoneType;
                Parent = parent;
                // Capacity 8 is just an initial size, and the lists grow when more zones are
                // configured.
                _lstToolZonesXY = new List<DrawZone>(8);
                _lstToolZonesXZ = new List<DrawZone>(8);
                _lstToolZonesXZR = new List<DrawZone>(8);
                _lstToolZonesYZ = new List<DrawZone>(8);
                _lstToolZonesYZR = new List<DrawZone>(8);
                DrawZone dwZone;
                // If the matching configuration section is null, all lists stay empty and Draw
                // paints nothing.
                if (zoneType == ZoneType.MTZ)
                {
                    if (ctrl.Config.Monitoring != null && ctrl.Config.Monitoring.MTZ != null)
                    {
                        foreach (ToolZoneMonitor.ZoneParameter zoneParm in ctrl.Config.Monitoring.MTZ.Zones)
                        {
                            dwZone = new DrawZone(ctrl, zoneParm);
                            // Each zone is subscribed once, and Dispose removes the subscription
                            // through the same XY list.
                            dwZone.SafetyStatusChanged += DrawToolZonesSafetyStatusChanged;
                            _lstToolZonesXY.Add(dwZone);
                        }
                    }
                }
                else
                {
                    if (ctrl.Config.SuperVision != null && ctrl.Config.SuperVision.STZ != null)
                    {
                        foreach (ToolZoneSupervision.ZoneParameter zoneParm in ctrl.Config.SuperVision.STZ.Zones)
                        {
                            dwZone = new DrawZone(ctrl, zoneParm);
                            dwZone.SafetyStatusChanged += DrawToolZonesSafetyStatusChanged;
                            _lstToolZonesXY.Add(dwZone);
                        }
                    }
                }
                // The sorted copies are built after the XY list is complete, each through its own
                // insertion sort.
                foreach (DrawZone zone in _lstToolZonesXY)
                {
                    AddZoneOrderXZ(zone);
                    AddZoneOrderXZR(zone);
                    AddZoneOrderYZ(zone);
                    AddZoneOrderYZR(zone);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawToolZones", ex);
            }
        }

        #endregion

        private void DrawToolZonesSafetyStatusChanged(object sender, EventArgs e)
        {
            try
            {
                // Subscribers take over completely: when SafetyStatusChanged has handlers, no
                // parent redraw is requested here.
                if (SafetyStatusChanged != null)
                {
                    SafetyStatusChanged(sender, e);
                }
                else
                {
                    DrawZone zone = sender as DrawZone;
                    if (zone != null)
                    {
                        // Without subscribers, MTZ zones always request a redraw, while STZ zones
                        // request one for every status except Violated.
                        if (_zoneType == ZoneType.MTZ || (_zoneType == ZoneType.STZ && zone.SafetyStatus != SafetyZoneStatus.Violated))
                        {
                            Parent.RequestUpdate(sender, e);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "DrawToolZones_SafetyStatusChanged", ex);
            }
        }
        /// <summary>
        /// For XZ view
        /// </summary>
        /// <param name="zone"></param>
        private void AddZoneOrderXZ(DrawZone zone)
        {
            try
            {
                // Insertion sort into descending YMin: the new zone goes before the first zone
                // with a smaller YMin, or at the end. Example: inserting YMin 100, 300 and then
                // 200 gives 300, 200, 100. Equal values keep the order in which they were added.
                int existingZone = -1;
                for (int i = 0; i < _lstToolZonesXZ.Count; i++)
                {
                    if (zone.ZoneArea.YMin.Value > _lstToolZonesXZ[i].ZoneArea.YMin.Value)
                    {
                        existingZone = i;
                        break;
                    }
                }
                if (existingZone == -1)
                {
                    _lstToolZonesXZ.Add(zone);
                }
                else
                {
                    _lstToolZonesXZ.Insert(existingZone, zone);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "AddZoneOrderXZ", ex);
            }
        }
        /// <summary>
        /// For XZ rotated view
        /// </summary>
        /// <param name="zone"></param>
        private void AddZoneOrderXZR(DrawZone zone)
        {
            try
            {
                // Ascending by YMax: the new zone goes before the first zone with a larger YMax.
                // Example: inserting 300, 100 and then 200 gives 100, 200, 300. Equal values keep
                // insertion order.
                int existingZone = -1;
                for (int i = 0; i < _lstToolZonesXZR.Count; i++)
                {
                    if (zone.ZoneArea.YMax.Value < _lstToolZonesXZR[i].ZoneArea.YMax.Value)
                    {
                        existingZone = i;
                        break;
                    }
                }
                if (existingZone == -1)
                {
                    _lstToolZonesXZR.Add(zone);
                }
                else
                {
                    _lstToolZonesXZR.Insert(existingZone, zone);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "AddZoneOrderXZR", ex);
            }
        }
        /// <summary>
        /// For YZ view
        /// </summary>
        /// <param name="zone"></param>
        private void AddZoneOrderYZ(DrawZone zone)
        {
            try
            {
                // Ascending by XMax, placed before the first zone with a larger XMax, with ties
                // kept in insertion order.
                int existingZone = -1;
                for (int i = 0; i < _lstToolZonesYZ.Count; i++)
                {
                    if (zone.ZoneArea.XMax.Value < _lstToolZonesYZ[i].ZoneArea.XMax.Value)
                    {
                        existingZone = i;
                        break;
                    }
                }
                if (existingZone == -1)
                {
                    _lstToolZonesYZ.Add(zone);
                }
                else
                {
                    _lstToolZonesYZ.Insert(existingZone, zone);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "AddZoneOrderYZ", ex);
            }
        }
        /// <summary>
        /// For YZ rotated view
        /// </summary>
        /// <param name="zone"></param>
        private void AddZoneOrderYZR(DrawZone zone)
        {
            try
            {
                // Descending by XMin, placed before the first zone with a smaller XMin, with ties
                // kept in insertion order.
                int existingZone = -1;
                for (int i = 0; i < _lstToolZonesYZR.Count; i++)
                {
                    if (zone.ZoneArea.XMin.Value > _lstToolZonesYZR[i].ZoneArea.XMin.Value)
                    {
                        existingZone = i;
                        break;
                    }
                }
                if (existingZone == -1)
                {
                    _lstToolZonesYZR.Add(zone);
                }
                else
                {
                    _lstToolZonesYZR.Insert(existingZone, zone);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "AddZoneOrderYZR", ex);
            }
        }

        #region public methods
        /// <summary>
        /// Shows a specified zone
        /// </summary>
        /// <param name="name">The Name of the zone to show</param>
        public void ShowToolZone(string name)
        {
            try
            {
                // Matches on the displayed Text rather than ZoneID and changes only the first zone
                // with that text. The zone object is shared with the sorted lists, so the change
                // shows in every plane.
                foreach (DrawZone zone in _lstToolZonesXY)
                {
                    if (zone.Text == name)
                    {
                        zone.Visible = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ShowToolZone", ex);
            }
        }
        /// <summary>
        /// Hides a specified zone
        /// </summary>
        /// <param name="name">The Name of the zone to hide</param>
        public void HideToolZone(string name)
        {
            try
            {
                // Matches the same way as ShowToolZone: only the first zone whose Text equals name
                // is changed.
                foreach (DrawZone zone in _lstToolZonesXY)
                {
                    if (zone.Text == name)
                    {
                        zone.Visible = false;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "HideToolZone", ex);
            }
        }

        /// <summary>
        /// Hide or show a specified zone
        /// </summary>
        /// <param name="name">Name of zone to hide or show</param>
        /// <param name="hideNotViolated">True to hide not violated zone</param>
        /// <returns>True if visible</returns>
        public bool ShowViolatedToolZone( string name, bool hideNotViolated )
        {
            try
            {
                foreach ( DrawZone zone in _lstToolZonesXY )
                {
                    // A violated zone is always made visible. A zone that is not violated is
                    // hidden only when hideNotViolated is true, and otherwise keeps its current
                    // visibility.
                    if ( zone.Text == name ) {
                        if ( zone.SafetyStatus == SafetyZoneStatus.Violated )
                        {
                            zone.Visible = true;
                        }
                        else if ( hideNotViolated )
                        {
                            zone.Visible = false;
                        }
                        return zone.Visible;
                    }
                }
            }
            catch ( Exception ex )
            {
                ExceptionHandler.ReThrowException( this, "HideToolZone", ex );
            }

            // Reached only when no zone has this Text.
            return false;
        }


        /// <summary>
        /// Find a draw zone specified by the zone ID
        /// </summary>
        /// <param name="zoneID">The ID of the zone</param>
        /// <returns>The found zone or null if not found</returns>
        public DrawZone GetDrawZone(string zoneID)
        {
            // Compares ZoneID, unlike the show and hide methods, which compare Text, and returns
            // the first match.
            foreach (DrawZone zone in _lstToolZonesXY)
            {
                if (zone.ZoneID == zoneID)
                {
                    return zone;
                }
            }
            return null;
        }


        #endregion

        /// <summary>
        /// Draws the object using the specified System.Drawing.Graphics instance.
        /// </summary>
        /// <param name="g">
        /// The System.Drawing.Graphics instance used to draw the WorkZones.
        /// </param>
        public override void Draw(Graphics g)
        {
            try
            {
                // Planes other than the five listed draw nothing.
                switch (Transform.Plane)
                {
                    case DrawingPlane.XY:
                        DrawZones(g, _lstToolZonesXY);
                        break;
                    case DrawingPlane.XZ:
                        DrawZones(g, _lstToolZonesXZ);
                        break;
                    case DrawingPlane.YZ:
                        DrawZones(g, _lstToolZonesYZ);
                        break;
                    case DrawingPlane.XZR:
                        DrawZones(g, _lstToolZonesXZR);
                        break;
                    case DrawingPlane.YZR:
                        DrawZones(g, _lstToolZonesYZR);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Draw", ex);
            }
        }

        /// <summary>
        /// Helping method to draw all zones in defined list
        /// </summary>
        /// <param name="g"></param>
        /// <param name="zones"></param>
        private void DrawZones(Graphics g, List<DrawZone> zones)
        {
            try
            {
                // Moved zones are painted only for STZ, and they go first so that later layers
                // cover them.
                if (_zoneType == ZoneType.STZ)
                {
                    foreach (DrawZone zone in zones)
                    {
                        if (zone.SafetyStatus == SafetyZoneStatus.Moved)
                        {
                            zone.Draw(g);
                        }
                    }
                }
                foreach (DrawZone zone in zones)
                {
                    if (zone.SafetyStatus == SafetyZoneStatus.Activated)
                    {
                        zone.Draw(g);
                    }
                }
                // Violated zones are painted last and end up on top of activated and moved ones.
                // Within each layer, list order decides which zone is painted over another. Zones
                // with any other status are not painted.
                foreach (DrawZone zone in zones)
                {
                    if (zone.SafetyStatus == SafetyZoneStatus.Violated)
                    {
                        zone.Draw(g);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawZones", ex);
            }
        }
        /// <summary>
        /// Calculates the limits for the object.
        /// </summary>
        public override void SetLimits()
        {
            // The XY list is enough because it holds every zone. Hidden zones do not widen the
            // view limits.
            foreach (DrawZone zone in _lstToolZonesXY)
            {
                if (zone.Visible)
                {
                    zone.SetLimits();
                }
            }
        }
        /// <summary>
        /// Disposes of this instance.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // Only the XY list unsubscribes and disposes the zones. The other four hold the
                // same objects and are just cleared, so no zone is disposed twice.
                if (_lstToolZonesXY != null)
                {
                    for (int i = 0; i < _lstToolZonesXY.Count; i++)
                    {
                        _lstToolZonesXY[i].SafetyStatusChanged -= DrawToolZonesSafetyStatusChanged;
                        _lstToolZonesXY[i].Dispose();
                        _lstToolZonesXY[i] = null;
                    }
                    _lstToolZonesXY.Clear();
                    _lstToolZonesXY = null;
                }
                if (_lstToolZonesXZ != null)
                {
                    _lstToolZonesXZ.Clear();
                    _lstToolZonesXZ = null;
                }
                if (_lstToolZonesXZR != null)
                {
                    _lstToolZonesXZR.Clear();
                    _lstToolZonesXZR = null;
                }
                if (_lstToolZonesYZ != null)
                {
                    _lstToolZonesYZ.Clear();
                    _lstToolZonesYZ = null;
                }
                if (_lstToolZonesYZR != null)
                {
                    _lstToolZonesYZR.Clear();
                    _lstToolZonesYZR = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Dispose", ex);
            }
            base.Dispose();
        }

        /// <summary>
        /// If set to true, text on zone will be displayed. If False, no text will be displayed.
        /// </summary>
        public bool ShowToolZoneText
        {
            get { return _bShowToolZoneText; }
            set
            {
                try
                {
                    // The value is stored and then pushed to every zone, and each zone's
                    // TextVisible controls its own label.
                    _bShowToolZoneText = value;
                    foreach (DrawZone zone in _lstToolZonesXY)
                    {
                        zone.TextVisible = value;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this, "ShowToolZoneText.set", ex);
                }
            }
        }

        #region ITpsViewActivation Members

        /// <summary>
        /// Activate
        /// </summary>
        public void Activate()
        {
            // Forwarded to every zone through the XY list, which holds each zone once.
            foreach (DrawZone zone in _lstToolZonesXY)
            {
                zone.Activate();
            }
        }
        /// <summary>
        /// Deactivate
        /// </summary>
        public void Deactivate()
        {
            foreach (DrawZone zone in _lstToolZonesXY)
            {
                zone.Deactivate();
            }
        }
        #endregion
    }
}
