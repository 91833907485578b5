// Stand-in for the robot controller API: namespaces the view names in using directives only.
namespace DRAVEVIO.Robotics.Controllers.Discovery { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.Controllers.UserDomain { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.Controllers.PanelDomain { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.Controllers.InstallationDomain { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.Controllers.IdentityDomain { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.Controllers.SafeMoveDomain { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.Controllers.RapidDomain.Constants { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.Controllers.IOSystemDomain.ServiceInfoSignals { internal static class NamespaceMarker { } }
namespace DRAVEVIO.Robotics.Exceptions { internal static class NamespaceMarker { } }
