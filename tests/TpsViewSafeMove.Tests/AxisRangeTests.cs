/*
 * Drives the axis range view through the main view by reflection and checks what it shows, saves
 * and follows. Each test starts the view in a StartedView, opens the range view by calling a
 * main-view click handler by name, and reads private fields such as menu items and range bars
 * through StartedView.Field. Controller moves the robot's joints and reaches the IO signals, while
 * WaitFor and Pump let the view's queued work run before values are read. In the second test, the
 * file saved during the first start is handed to a new start, so its two using blocks must run in
 * order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;

namespace TpsViewSafeMove.Tests
{
    public class AxisRangeTests
    {
        /// <summary>
        /// Each row gives the handler to call, the set and joint expected after one step to the
        /// next set, that joint's limits and bar bounds, the signal the set follows, and whether
        /// inside is allowed; row one expects joint 1 of SAR 2 at 100.0 to 180.0 within -180.0 to
        /// 180.0.
        /// </summary>
        [Theory]
        [InlineData("btnSAR_Click", "SAR 2", 1, 100.0, 180.0, -180.0, 180.0, "vPSC1SAR", false)]
        [InlineData("btnMAR_Click", "MAR 2", 6, -270.0, 270.0, -400.0, 400.0, "vPSC1DO4", true)]
        public void OpensFromMainViewAndShowsTheNextValueSet(string button, string rangeName, int joint,
            double lower, double upper, double lowerBound, double upperBound, string violationSignal, bool insideAllowed)
        {
            using (StartedView started = new StartedView())
            {
                // Counted before opening, so the one handler the view adds shows as a difference
                // of one, and closing must bring the count back.
                int handlersBefore = Handlers(violationSignal);
                ViewAxisRange view = Open(started, button);
                StartedView.Field<MenuItem>(view, "mnuNextRange").PerformClick();
                Assert.Equal(rangeName, StartedView.Field<TpsLabel>(view, "lblAxisRangeName").Text);

                // Joints are 1-based in the data and 0-based in the bar list, so joint 6 reads
                // index 5.
                TpsCtrlAxisRangeCtrl bar = Bars(view)[joint - 1];
                Assert.True(bar.Enabled);
                // Order is lower limit, upper limit, then the bar's lower and upper bounds.
                Assert.Equal(new[] { lower, upper, lowerBound, upperBound }, new[] {
                    StartedView.Field<double>(bar, "_dblMinLimitValue"), StartedView.Field<double>(bar, "_dblMaxLimitValue"),
                    StartedView.Field<double>(bar, "_dblMinValue"), StartedView.Field<double>(bar, "_dblMaxValue") });
                // The set's AllowInside decides which part of the bar is drawn allowed.
                Assert.Equal(StartedView.Field<Color>(bar, insideAllowed ? "_colorAllowedRange" : "_colorForbiddenRange"),
                    StartedView.Field<System.Windows.Forms.Panel>(bar, "panInnerRange").BackColor);

                StartedView.Field<MenuItem>(view, "mnuDetails").PerformClick();
                System.Windows.Forms.ListView table = StartedView.Field<System.Windows.Forms.ListView>(
                    StartedView.Field<TpsCtrlAxisRangeDetails>(view, "_tpsAxisRangeDetails"), "lsvJointRange");
                Assert.True(table.Visible);
                System.Windows.Forms.ListViewItem row = table.FindItemWithText("J" + joint);
                // Sub-items 4 and 5 of the joint's row hold its limits with one decimal, so 100.0
                // must read as 100.0.
                Assert.Equal(lower.ToString("F1"), row.SubItems[4].Text);
                Assert.Equal(upper.ToString("F1"), row.SubItems[5].Text);

                // The shown range's violation signal is followed once while the view is open.
                Assert.Equal(handlersBefore + 1, Handlers(violationSignal));
                StartedView.Field<MenuItem>(view, "mnuBack").PerformClick();
                // A null field shows the main view has let go of the closed range view.
                Assert.Null(StartedView.Field<ViewAxisRange>(started.View, "_frmAxisRange"));
                Assert.Equal(handlersBefore, Handlers(violationSignal));
            }
        }

        [Fact]
        public void TrackedRangeIsSavedAndReadBackOnTheNextStart()
        {
            // Declared outside the first using so the path outlives that start and reaches the
            // second.
            string saved = null;
            using (StartedView started = new StartedView())
            {
                ViewAxisRange view = Open(started, "btnSAR_Click");
                TpsCtrlAxisRangeCtrl j1 = Bars(view)[0];
                // Tracking is switched on before the moves, so the bar records the lowest and
                // highest positions reached, -35.0 and 25.0.
                StartedView.Field<MenuItem>(view, "mnuTrackingActive").PerformClick();
                using (Controller ctrl = new Controller())
                {
                    ctrl.MoveJoints("ROB_1", -35.0);
                    WaitFor(() => j1.JointRange.TrackingMin == -35.0);
                    ctrl.MoveJoints("ROB_1", 25.0);
                    WaitFor(() => j1.JointRange.TrackingMax == 25.0);
                }
                // Set only around the save click and cleared in finally, so the path is captured
                // here and no later test keeps the hook.
                GTPUSaveFileDialog.AutoFileName = path => saved = path;
                try
                {
                    StartedView.Field<MenuItem>(view, "mnTrackingSave").PerformClick();
                }
                finally
                {
                    GTPUSaveFileDialog.AutoFileName = null;
                }
                Assert.True(File.Exists(saved));
            }

            // The new start gets the saved path through TestSystem.PutSaved, so the tracked values
            // it shows must come from that file.
            using (StartedView next = new StartedView(dir => TestSystem.PutSaved(dir, saved)))
            {
                TpsCtrlAxisRangeCtrl j1 = Bars(Open(next, "btnSAR_Click"))[0];
                Assert.Equal(-35.0, j1.TrackingMinValue);
                Assert.Equal(25.0, j1.TrackingMaxValue);
            }
        }

        [Fact]
        public void BarFollowsTheAxisAgainAfterAPositionBeyondItsBounds()
        {
            using (StartedView started = new StartedView())
            {
                TpsCtrlAxisRangeCtrl j1 = Bars(Open(started, "btnSAR_Click"))[0];
                using (Controller ctrl = new Controller())
                {
                    // 181.0 is one degree past the upper bound of 180.0; the test then checks that
                    // the value label follows the joint back to 10.0.
                    ctrl.MoveJoints("ROB_1", 181.0);
                    WaitFor(() => j1.JointRange.Value == 181.0);
                    StartedView.Pump();
                    ctrl.MoveJoints("ROB_1", 10.0);
                    WaitFor(() => StartedView.Field<TpsLabel>(j1, "lblValue").Text == "10.0");
                }
            }
        }

        private static ViewAxisRange Open(StartedView started, string button)
        {
            // The handler is invoked with a null sender, then Pump lets the opened view finish
            // before its field is read.
            StartedView.Call(started.View, button, null, EventArgs.Empty);
            StartedView.Pump();
            return StartedView.Field<ViewAxisRange>(started.View, "_frmAxisRange");
        }

        private static List<TpsCtrlAxisRangeCtrl> Bars(ViewAxisRange view)
        {
            return StartedView.Field<List<TpsCtrlAxisRangeCtrl>>(
                StartedView.Field<TpsCtrlAxesRanges>(view, "_tpsAxesRangeBars"), "_tpsAxisRanges");
        }

        /// <summary>Number of handlers on a signal's Changed event.</summary>
        private static int Handlers(string signalName)
        {
            using (Controller ctrl = new Controller())
            {
                // Changed is read as a private instance field of Signal; a null value means no
                // handler, giving 0.
                Delegate changed = (Delegate)typeof(Signal).GetField("Changed", BindingFlags.Instance | BindingFlags.NonPublic)
                    .GetValue(ctrl.IOSystem.GetSignal(signalName));
                return changed == null ? 0 : changed.GetInvocationList().Length;
            }
        }

        /// <summary>Lets the view's update timer run until done holds.</summary>
        private static void WaitFor(Func<bool> done)
        {
            // Ten seconds bounds the wait, and the final assert turns a condition that never holds
            // into a failure rather than a hang.
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < end)
            {
                StartedView.Pump();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }
    }
}
