using System.Drawing;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;

namespace TpsViewSafeMove.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainViewShowsTheSamplePscAndFollowsItsSignals()
        {
            using (StartedView started = new StartedView())
            {
                TpsViewSafeMove view = started.View;
                Assert.Equal("Safety Controller View", started.Window.Text);
                Assert.True(StartedView.Field<Button>(view, "btnSignals").Enabled);
                Assert.True(StartedView.Field<Button>(view, "btnSTZ").Enabled);
                Assert.True(StartedView.Field<MenuItem>(view, "mnuMessage").Enabled);
                Assert.True(StartedView.Field<MenuItem>(view, "mnuSynchronize").Enabled);

                System.Windows.Forms.Panel frame = StartedView.Field<System.Windows.Forms.Panel>(view, "panErrorSTZ");
                Color before = frame.BackColor;
                using (Controller ctrl = new Controller())
                {
                    ctrl.IOSystem.GetSignal("vPSC1STZ").Value = 1;
                }
                StartedView.Pump();
                Assert.NotEqual(before, frame.BackColor);
            }
        }
    }
}
