using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.MotionDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using System;

namespace DRAVEVIO.Robotics.Drawing2D
{
    /// <summary>
    /// This enum define the possible status of the safetyzone.
    /// </summary>
    public enum SafetyZoneStatus : int
    {
        /// <summary>Safety zone not activated.</summary>
        Deactivated = 0,
        /// <summary>Safety zone activated but not violated.</summary>
        Activated,
        /// <summary>Safety zone activated and is violated.</summary>
        Violated,
        /// <summary>Safety zone moved.</summary>
        Moved
    }

    /// <summary>
    /// None is 0, so a DrawingPlane field that was never assigned reads as None rather than as a
    /// real plane.
    /// </summary>
    enum DrawingPlane
    {
        None = 0,
        /// <summary>
        /// Every member has an explicit value, so reordering the members does not change the number
        /// behind any of them.
        /// </summary>
        XY = 1,
        XZ = 2,
        YZ = 3,
        XZR = 4,
        YZR = 5,
        XYT = 6,
        XZT = 7,
        YZT = 8,
    }
    /// <summary>
    /// The zoom limit
    /// </summary>
    public enum ZoomLimit : int
    {
        /// <summary>
        /// The viewport is not limited by any safety zone
        /// </summary>
        None = 0,
        /// <summary>
        /// The viewport is limited by a safety zone.
        /// </summary>
        ZoomIn = 1,
        /// <summary>
        /// The vioewport is limited by the limitzone
        /// </summary>
        ZoomOut = 2
    }
}
