// Stand-in for the teach-pendant host's SDK: namespaces that the view only names in using lines.
namespace DRAVEVIO.Robotics.Tps
{
    /// <summary>Marks the pendant SDK's root namespace.</summary>
    public static class TpsNamespace
    {
    }
}

namespace DRAVEVIO.Robotics.Tps.Windows
{
    /// <summary>Marks the pendant SDK's windows namespace.</summary>
    public static class TpsWindowsNamespace
    {
    }
}

namespace DRAVEVIO.Robotics.Tps.Service
{
    /// <summary>Marks the pendant SDK's service namespace.</summary>
    public static class TpsServiceNamespace
    {
    }
}

namespace DRAVEVIO.Robotics.Tps.Script
{
    /// <summary>Marks the pendant SDK's script namespace.</summary>
    public static class TpsScriptNamespace
    {
    }
}

namespace DRAVEVIO.Robotics.Tps.Controllers.ConfigurationDomain
{
    /// <summary>Marks the pendant SDK's configuration helpers namespace.</summary>
    public static class TpsConfigurationNamespace
    {
    }
}

namespace DRAVEVIO.Robotics.Tps.Controllers.MotionDomain
{
    /// <summary>Marks the pendant SDK's motion helpers namespace.</summary>
    public static class TpsMotionNamespace
    {
    }
}
