/*
 * Starts the view on the sample system and checks its main page, a second robot with its own PSC,
 * and the configuration page. AddSecondRobot runs as the StartedView prepare step. It writes
 * system.rob2.xml as a renamed copy of system.xml and copies the PSC user and calibration files
 * under number 2, so the view finds both robots at start.
 */
using System.Drawing;
using System.IO;
using System.Xml.Linq;
using DRAVEVIO.Robotics.Helper;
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
                // GRM resolves resource text ids, and the label must show the same resolved text.
                Assert.Equal("Safety status", GRM.GetString("TXT_MAIN_BTN_STATUS"));
                Assert.Equal("Safety status", StartedView.Field<TpsLabel>(view, "lblSafetyStatus").Text);
                Assert.Equal("PSC 1", StartedView.Field<TpsLabel>(view, "lblSingleCtrlName").Text);

                // The kernel is built from the PSC user file: one Premium controller with the
                // sample's three tool zones and two joint range sets.
                SafetyCtrlKernel kernel = StartedView.Field<SafetyCtrlKernel>(view, "_pscSafetyCtrlKernel");
                Assert.Equal(1, kernel.SafetyCtrlCount);
                Assert.Equal(SafetyCtrlType.Premium, kernel.SafetyCtrl[0].CtrlType);
                Assert.Equal(3, kernel.SafetyCtrl[0].Config.SuperVision.STZ.Zones.Count);
                Assert.Equal(2, kernel.SafetyCtrl[0].Config.Monitoring.MAR.JointRangeValueSets.Count);
                Assert.True(StartedView.Field<Button>(view, "btnSignals").Enabled);
                Assert.True(StartedView.Field<Button>(view, "btnSTZ").Enabled);
                Assert.True(StartedView.Field<MenuItem>(view, "mnuMessage").Enabled);
                Assert.True(StartedView.Field<MenuItem>(view, "mnuSynchronize").Enabled);

                System.Windows.Forms.Panel frame = StartedView.Field<System.Windows.Forms.Panel>(view, "panErrorSTZ");
                // The frame colour is compared with its colour at start. Setting vPSC1STZ through
                // a separate Controller and pumping must change it.
                Color before = frame.BackColor;
                using (Controller ctrl = new Controller())
                {
                    ctrl.IOSystem.GetSignal("vPSC1STZ").Value = 1;
                }
                StartedView.Pump();
                Assert.NotEqual(before, frame.BackColor);
            }
        }
    
        [Fact]
        public void SecondRobotTaskWithItsOwnPscGivesOneTabEach()
        {
            using (StartedView started = new StartedView(AddSecondRobot))
            {
                TabControl tabs = StartedView.Field<TabControl>(started.View, "tabControl1");
                // With two PSCs the tab control is shown with one page per PSC, and the first page
                // stays selected.
                Assert.True(tabs.Visible);
                Assert.Equal(2, tabs.TabPages.Count);
                Assert.Equal("PSC 2", tabs.TabPages[1].Text);
                Assert.Equal(0, tabs.SelectedIndex);
                Assert.True(StartedView.Field<Button>(started.View, "btnSignals").Enabled);
            }
        }

        [Fact]
        public void ConfigMenuOpensTheControlPanelPageAndCloseReturns()
        {
            using (StartedView started = new StartedView())
            {
                // mnuConfig opens the page inside the same host window, and CloseMe sets the main
                // view's field back to null.
                StartedView.Field<MenuItem>(started.View, "mnuConfig").PerformClick();
                TpsForm page = StartedView.Field<TpsForm>(started.View, "_frmSafetyConfig");
                Assert.Same(started.Window, page.FindForm());
                Assert.Equal(GRM.GetString("TXT_SAFETY_CONTROLLER_TITLE"), page.Text);

                page.CloseMe();
                Assert.Null(StartedView.Field<TpsForm>(started.View, "_frmSafetyConfig"));
            }
        }

        /// <summary>
        /// Adds robot ROB_2 in task T_ROB2, with its signals, configuration and PSC 2, made from
        /// those of the first robot.
        /// </summary>
        private static void AddSecondRobot(string system)
        {
            XElement root = XElement.Load(Path.Combine(system, "system.xml"));
            // The EventLog element is removed only from the copy in memory, and system.xml itself
            // is not saved back.
            root.Element("EventLog").Remove();
            // The text replacements rename the robot, the task, the signal prefix and both forms
            // of joint prefix from 1 to 2.
            string text = root.ToString().Replace("ROB_1", "ROB_2").Replace("T_ROB1", "T_ROB2")
                .Replace("vPSC1", "vPSC2").Replace("rob1_", "rob2_").Replace("rob_1", "rob_2");
            File.WriteAllText(Path.Combine(system, "system.rob2.xml"), text);
            string psc = Path.Combine(system, "internal", "options", "psc");
            // The PSC files are numbered by controller. The user file is changed to name ROB_2,
            // and the calibration file is copied unchanged.
            File.WriteAllText(Path.Combine(psc, "psc_user_2.sxml"), File.ReadAllText(Path.Combine(psc, "psc_user_1.sxml")).Replace("ROB_1", "ROB_2"));
            File.Copy(Path.Combine(psc, "psc_calib_1.xml"), Path.Combine(psc, "psc_calib_2.xml"));
        }
    }
}
