// Stand-in for the robot controller API: facts about the running robot system.
namespace DRAVEVIO.Robotics.Controllers.SystemInfoDomain
{
    public static class SystemInfo
    {
        public static string SystemName { get { return RobotSystem.Open().Name; } }

        public static string SerialNumber { get { return RobotSystem.Open().SerialNumber; } }

        /// <summary>True for an option listed in the system file's options attribute.</summary>
        public static bool IsOptionPresent(string optionName)
        {
            return System.Array.IndexOf(RobotSystem.Open().Options, optionName) >= 0;
        }
    }
}
