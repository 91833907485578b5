/*
 * Declares three internal enums with no behavior of their own: a filter naming scopes of RAPID
 * data within a task or its routines, the configuration domain types EIO through PROC, and named
 * environment path kinds.
 */
using System;
using System.IO;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Controllers.InstallationDomain;
using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
using DRAVEVIO.Robotics.Controllers.PanelDomain;
using DRAVEVIO.Robotics.Controllers.UserDomain;
using Win32 = Microsoft.Win32;
using DRAVEVIO.Robotics.Controllers.Discovery;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain.ServiceInfoSignals;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Controllers.MotionDomain;
using DRAVEVIO.Robotics.Tps.Controllers.ConfigurationDomain;
using DRAVEVIO.Robotics.Tps.Controllers.MotionDomain;


namespace DRAVEVIO.Robotics.Helper
{
    /// <summary>
    /// Backed by int with implicit numbering from InTask as 0, so GlobalAndLocalInTask is 5;
    /// inserting a member shifts the integer value of every member after it.
    /// </summary>
    internal enum RapidDataFilter:int
    {
        InTask = 0,
        SharedInTask,
        GlobalInTask,
        LocalInTask,
        LocalInRoutines,
        GlobalAndLocalInTask,
    }

    /// <summary>
    /// Configuration domains.
    /// </summary>
    internal enum ConfigDomainType
    {
        /// <summary>
        /// EIO Domain
        /// </summary>
        EIO,
        /// <summary>
        /// MOC Domain
        /// </summary>
        MOC,
        /// <summary>
        /// SIO Domain
        /// </summary>
        SIO,
        /// <summary>
        /// SYS Domain
        /// </summary>
        SYS,
        /// <summary>
        /// MMC Domain
        /// </summary>
        MMC,
        /// <summary>
        /// PROC Domain
        /// </summary>
        PROC
    }

    /// <summary>
    /// Environment Path
    /// </summary>
    internal enum EnvironmentPath
    {
        /// <summary>
        /// Home is fixed at 0 and the rest count up, giving System 1, Release 2, Internal 3 and
        /// Temp 4.
        /// </summary>
        Home = 0,
        System,
        Release,
        Internal,
        Temp
    }
}
