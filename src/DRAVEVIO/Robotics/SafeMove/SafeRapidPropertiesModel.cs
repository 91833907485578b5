using System;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Tps.Controllers.ConfigurationDomain;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Helper;

namespace DRAVEVIO.Robotics.SafeMove
{
    /// <summary>
    /// Zone types.
    /// </summary>
    public enum ZoneType : int
    {
        /// <summary>STOP zone</summary>
        STZ = 0,
        /// <summary>Monitored stop zone</summary>
        MTZ = 1
    }

    /// <summary>
    /// Range types
    /// </summary>
    public enum RangeType : int
    {
        /// <summary>Safe axis range</summary>
        SAR = 0,
        /// <summary>Monitored axis range</summary>
        MAR = 1
    }
}
