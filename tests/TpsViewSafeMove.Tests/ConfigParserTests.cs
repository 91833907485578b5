using DRAVEVIO.Robotics.SafeMove;
using Xunit;

namespace TpsViewSafeMove.Tests
{
    public class ConfigParserTests
    {
        [Fact]
        public void SampleConfigurationReadsEverySection()
        {
            SafetyControllerUserData config = new SafetyControllerUserData(TestSystem.PscFile("psc_user_1.sxml"));

            Assert.Equal(SafetyCtrlType.Premium, config.PSC_Type);
            Assert.Equal(3, config.SuperVision.STZ.Zones.Count);
            Assert.Equal(3, config.Monitoring.MTZ.Zones.Count);
            // Two standstill sets written one right after the other are both read.
            Assert.Equal(2, config.SuperVision.SST.StandStillSets.Count);
            Assert.Equal(2, config.Monitoring.MST.StandStillSets.Count);
            // The tool speed section after the joint speed section is still read.
            Assert.NotNull(config.SuperVision.SAS);
            Assert.Equal(6, config.SuperVision.STS.InputId);
            Assert.Equal("200", config.BrakeCheck.MaxSpeed);
        }
    }
}
