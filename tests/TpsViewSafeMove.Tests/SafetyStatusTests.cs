/*
 * Opens the safety status view from a started main view by calling its btnSignals_Click handler,
 * then checks its lists, LEDs, row hints, glossary and parameter page. Open pumps after the call
 * so the view exists before the _frmStatusView field is read. Row returns one item of a named
 * list. Two tests change the copied system in the prepare step: one makes the PSC Basic, and one
 * changes a joint's calibration offset in system.xml.
 */
using System;
using System.Drawing;
using System.IO;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;

namespace TpsViewSafeMove.Tests
{
    public class SafetyStatusTests
    {
        /// <summary>Opens the safety status view as the main view's btnSignals does.</summary>
        private static ViewSafetyStatus Open(StartedView started)
        {
            StartedView.Call(started.View, "btnSignals_Click", null, EventArgs.Empty);
            StartedView.Pump();
            return StartedView.Field<ViewSafetyStatus>(started.View, "_frmStatusView");
        }

        private static System.Windows.Forms.ListViewItem Row(ViewSafetyStatus status, string list, int index)
        {
            return StartedView.Field<ListView>(status, list).Items[index];
        }

        [Fact]
        public void SignalsButtonOpensStatusWithActivationTextsAndLedsFollowingSignals()
        {
            using (StartedView started = new StartedView())
            {
                ViewSafetyStatus status = Open(started);
                // Each input row shows the input number and the functions it activates. DI6
                // activates two, STS and SAS, which are joined by a comma.
                Assert.Equal("DI1: STZ2", Row(status, "lsvSafetyInputs", 0).Text);
                Assert.Equal("DI6: STS, SAS", Row(status, "lsvSafetyInputs", 5).Text);
                Assert.Equal("DO7: MTZ3", Row(status, "lsvSafetyOutputs", 6).Text);

                System.Windows.Forms.ListViewItem sst = Row(status, "lsvSafetyState", 0);
                // The LED is compared with its image at start, so the test does not depend on
                // which image the healthy state uses.
                int healthy = sst.ImageIndex;
                using (Controller ctrl = new Controller())
                {
                    // The LED follows the signal at once, without Pump.
                    ctrl.IOSystem.GetSignal("vPSC1SST").Value = 1;
                    Assert.NotEqual(healthy, sst.ImageIndex);

                    // While the host has the view deactivated the LED stays; Activate catches up.
                    started.View.Deactivate();
                    ctrl.IOSystem.GetSignal("vPSC1SST").Value = 0;
                    Assert.NotEqual(healthy, sst.ImageIndex);
                    started.View.Activate();
                    Assert.Equal(healthy, sst.ImageIndex);
                }

                // Back disposes the status view and sets the main view's field back to null.
                StartedView.Field<MenuItem>(status, "mnuBack").PerformClick();
                Assert.Null(StartedView.Field<ViewSafetyStatus>(started.View, "_frmStatusView"));
                Assert.True(status.IsDisposed);
            }
        }

        [Fact]
        public void TappingARowTogglesItsHintAndHelpTogglesTheGlossary()
        {
            using (StartedView started = new StartedView())
            {
                ViewSafetyStatus status = Open(started);
                string title = status.Text;
                // Selecting tab page 1 and pumping shows the inputs list before a row is tapped.
                StartedView.Field<TabControl>(status, "tabControl1").SelectedIndex = 1;
                StartedView.Pump();
                ListView inputs = StartedView.Field<ListView>(status, "lsvSafetyInputs");

                inputs.SelectedIndex = 0;
                StartedView.Call(status, "Listview_ItemActivate", inputs, EventArgs.Empty);
                // The first tap shows the row's signal name and hint in the title on yellow, and
                // the second tap on the same row restores the title.
                Assert.StartsWith("vPSC1DI1: ", status.Text);
                Assert.Equal(Color.Yellow, status.TitleBarColor);
                inputs.SelectedIndex = 0;
                StartedView.Call(status, "Listview_ItemActivate", inputs, EventArgs.Empty);
                Assert.Equal(title, status.Text);

                MenuItem help = StartedView.Field<MenuItem>(status, "mnuHelp");
                TpsCtrlHelpView glossary = StartedView.Field<TpsCtrlHelpView>(status, "_tpsHelpView");
                // Help toggles the glossary's visibility and the menu item's pressed state
                // together.
                help.PerformClick();
                Assert.True(glossary.Visible && help.Pressed);
                help.PerformClick();
                Assert.False(glossary.Visible || help.Pressed);
            }
        }

        [Fact]
        public void BasicPscHasNoSignalsTab()
        {
            using (StartedView started = new StartedView(dir =>
            {
                string file = Path.Combine(dir, "internal", "options", "psc", "psc_user_1.sxml");
                // Rewriting the PSC_Type attribute in the copied file turns the sample Premium
                // controller into a Basic one before the view reads it.
                File.WriteAllText(file, File.ReadAllText(file).Replace("PSC_Type=\"Premium\"", "PSC_Type=\"Basic\""));
            }))
            {
                ViewSafetyStatus status = Open(started);
                TabControl tabs = StartedView.Field<TabControl>(status, "tabControl1");
                // With a Basic PSC only the status and parameter pages remain, in that order.
                Assert.Equal(2, tabs.TabPages.Count);
                Assert.Same(StartedView.Field<TabPage>(status, "tabStatus"), tabs.TabPages[0]);
                Assert.Same(StartedView.Field<TabPage>(status, "tabParameter"), tabs.TabPages[1]);
            }
        }

        [Fact]
        public void ParameterPageShowsSettingsAndMarksTheJointWhoseCalibrationDiffers()
        {
            using (StartedView started = new StartedView(dir =>
            {
                string file = Path.Combine(dir, "system.xml");
                // Only the offset of rob1_2 changes, so joint 2 alone has two different values.
                File.WriteAllText(file, File.ReadAllText(file).Replace("name=\"rob1_2\" cal_offset=\"4.81209\"", "name=\"rob1_2\" cal_offset=\"4.90000\""));
            }))
            {
                ViewSafetyStatus status = Open(started);
                // The parameter page is filled as soon as the view opens, without switching to its
                // tab.
                Assert.Equal("250 mm/s", StartedView.Field<System.Windows.Forms.Control>(status, "txtSTS_Speed").Text);
                Assert.Equal("6", StartedView.Field<System.Windows.Forms.Control>(status, "txtCbcDeactivatedAxies").Text);

                ListView calib = StartedView.Field<ListView>(status, "lsvMotorCalib");
                Assert.Equal(6, calib.Items.Count);
                // Column 1 keeps 4.81209 and column 2 shows the changed 4.90000.
                Assert.Equal("4.81209", calib.Items[1].SubItems[1].Text);
                Assert.Equal("4.90000", calib.Items[1].SubItems[2].Text);
                // Image 1 marks the joint whose two offsets differ, and 0 marks joints whose
                // offsets match.
                Assert.Equal(1, calib.Items[1].ImageIndex);
                Assert.Equal(0, calib.Items[0].ImageIndex);
                Assert.Equal(0, calib.Items[2].ImageIndex);
            }
        }
    }
}
