/*
 * These xUnit tests drive the tool zone views through StartedView, which starts the main view,
 * pumps its messages and reads or calls private members by name. Each test opens the zone viewer
 * by calling one of the main view's button handlers. It then changes signals, the event log or the
 * controller state through a Controller. After pumping, it checks zone statuses, menu checks,
 * timers, labels or the saved zone file. AlphaPad.AutoEnter and CheckForIllegalCrossThreadCalls
 * are static, so the tests that change them restore them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.EventLogDomain;
using DRAVEVIO.Robotics.Drawing2D;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;

namespace TpsViewSafeMove.Tests
{
    public class ToolZoneTests
    {
        /// <summary>Opens the zone view with the main view's button handler and returns it.</summary>
        private static ViewToolZonesGraphic OpenZones(StartedView started, string handler)
        {
            // The handler is called with a null sender and EventArgs.Empty. Pump runs before the
            // read so that work queued by the handler is done before _frmZoneViewer is fetched.
            StartedView.Call(started.View, handler, null, EventArgs.Empty);
            StartedView.Pump();
            return StartedView.Field<ViewToolZonesGraphic>(started.View, "_frmZoneViewer");
        }

        private static DrawToolZones Zones(ViewToolZonesGraphic view)
        {
            // GetDrawZone on the returned model looks zones up by their number as a string, such
            // as "2".
            return StartedView.Field<CanvasToolZones>(view, "_picCanvas").ToolZones;
        }

        private static string[] ZoneMenus(ViewToolZonesGraphic view)
        {
            // Each menu item becomes its text plus "+" if checked or "-" if not, for example "STZ
            // 1+". A whole menu state can then be compared as one array.
            return StartedView.Field<List<MenuItem>>(view, "_mnuZoneList").Select(m => m.Text + (m.Checked ? "+" : "-")).ToArray();
        }

        [Fact]
        public void SafeZonesFollowTheirActivationSignalAndViolationMessage()
        {
            using (StartedView started = new StartedView())
            {
                ViewToolZonesGraphic view = OpenZones(started, "btnSTZ_Click");
                DrawToolZones zones = Zones(view);
                Assert.Equal(new[] { "STZ 1+", "STZ 2+", "STZ 3+" }, ZoneMenus(view));

                // The details of STZ 2 show its status as it changes.
                StartedView.Field<MenuItem>(view, "mnuDetails").PerformClick();
                ViewToolZoneData data = StartedView.Field<ViewToolZoneData>(view, "_frmToolZoneData");
                // The details form opens on the first zone, so one click moves it to STZ 2.
                StartedView.Field<MenuItem>(data, "mnuNextZone").PerformClick();
                PictureBox led = StartedView.Field<PictureBox>(data, "picLEDZoneStatus");
                // Before any signal changes, the status LED of STZ 2 shows state index 1.
                Assert.Equal(1, led.SelectedStateIndex);

                using (Controller ctrl = new Controller())
                {
                    // DI1 activates STZ 2 while low.
                    ctrl.IOSystem.GetSignal("vPSC1DI1").Value = 1;
                    // Setting DI1 to 1 deactivates STZ 2, and its LED drops to state index 0.
                    Assert.Equal(SafetyZoneStatus.Deactivated, zones.GetDrawZone("2").SafetyStatus);
                    Assert.Equal(0, led.SelectedStateIndex);
                    StartedView.Field<MenuItem>(data, "mnuBack").PerformClick();

                    // STZ3 low: zone 3 violated; the message names it and its cause.
                    ctrl.IOSystem.GetSignal("vPSC1STZ3").Value = 0;
                    // The violation is raised three ways: the zone's own signal goes low, the
                    // general STZ signal goes high, and an error entry is written to the event
                    // log.
                    ctrl.IOSystem.GetSignal("vPSC1STZ").Value = 1;
                    ctrl.EventLog.WriteMessage(2, 468, EventLogEntryType.Error, "Tool zone violation", "", 1, "ROB_1", 3, 1, "<arg5>");
                }
                // Pump runs after the Controller is disposed so that the queued status and
                // violation updates reach the view before the asserts.
                StartedView.Pump();
                Assert.Equal(SafetyZoneStatus.Violated, zones.GetDrawZone("3").SafetyStatus);
                Assert.StartsWith("STZ 3-", StartedView.Field<TpsLabel>(view, "txtViolation").Text);

                // Showing the violated zone unchecks every other zone, so only STZ 3 stays
                // checked.
                StartedView.Field<MenuItem>(view, "mnuShowViolatedZone").PerformClick();
                Assert.Equal(new[] { "STZ 1-", "STZ 2-", "STZ 3+" }, ZoneMenus(view));
            }
        }

        [Fact]
        public void MonitoredZonesFollowTheirOutputAndBackLeavesTheEvents()
        {
            using (StartedView started = new StartedView())
            {
                ViewToolZonesGraphic view = OpenZones(started, "btnMTZ_Click");
                DrawToolZones zones = Zones(view);
                SafetyCtrl safetyCtrl = StartedView.Field<SafetyCtrl>(view, "_safetyCtrl");
                Assert.Equal(new[] { "MTZ 1+", "MTZ 2+", "MTZ 3+" }, ZoneMenus(view));

                // MTZ 3 reports on DO7.
                using (Controller ctrl = new Controller())
                {
                    // DO7 at 0 marks MTZ 3 as violated, while MTZ 1 stays Activated.
                    ctrl.IOSystem.GetSignal("vPSC1DO7").Value = 0;
                }
                StartedView.Pump();
                Assert.Equal(SafetyZoneStatus.Violated, zones.GetDrawZone("3").SafetyStatus);
                Assert.Equal(SafetyZoneStatus.Activated, zones.GetDrawZone("1").SafetyStatus);

                // Back must close the viewer, clear _frmZoneViewer and detach the view from both
                // SafetyCtrl events.
                StartedView.Field<MenuItem>(view, "mnuBack").PerformClick();
                StartedView.Pump();
                Assert.Null(StartedView.Field<ViewToolZonesGraphic>(started.View, "_frmZoneViewer"));
                foreach (string name in new[] { "SafetyStatusChanged", "SafetyViolationChanged" })
                {
                    EventHandler handlers = StartedView.Field<EventHandler>(safetyCtrl, name);
                    // A null delegate field means there are no subscribers and is treated as an
                    // empty list. Otherwise no invocation target may be the closed view.
                    Assert.DoesNotContain(view, handlers == null ? new object[0] : handlers.GetInvocationList().Select(d => d.Target));
                }
            }
        }

        [Fact]
        public void XyViewTurnedBy90DegreesKeepsTheAreaCentred()
        {
            using (StartedView started = new StartedView())
            {
                ViewToolZonesGraphic view = OpenZones(started, "btnSTZ_Click");
                StartedView.Field<MenuItem>(view, "mnuViewXY").PerformClick();
                StartedView.Field<MenuItem>(view, "mnuViewXYrotation").PerformClick();
                StartedView.Field<RadioButton>(view, "radViewXYRot_90deg").Checked = true;

                // The midpoint of the area limits, mapped to the screen after the 90 degree turn,
                // must fall within one pixel of the screen centre to allow for integer rounding.
                // For example, a width of 640 accepts X from 319 to 321.
                AreaLimitData area = Transform.AreaLimits;
                System.Drawing.Point centre = Transform.GetScreenPoint(new DRAVEVIO.Robotics.Calc.Vector(
                    (area.Min.X + area.Max.X) / 2, (area.Min.Y + area.Max.Y) / 2, 0));
                Assert.InRange(centre.X, Transform.ScreenSize.Width / 2 - 1, Transform.ScreenSize.Width / 2 + 1);
                Assert.InRange(centre.Y, Transform.ScreenSize.Height / 2 - 1, Transform.ScreenSize.Height / 2 + 1);
            }
        }

        [Fact]
        public void MotorsOnRaisedOnTheControllerThreadStartsTheRefreshAgain()
        {
            // The global flag is saved here and restored in finally, so other tests keep their
            // setting.
            bool checkThreads = System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls;
            try
            {
                // Controls refuse access from a thread other than their own.
                System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = true;
                using (StartedView started = new StartedView())
                {
                    ViewToolZonesGraphic view = OpenZones(started, "btnSTZ_Click");
                    using (Controller ctrl = new Controller())
                    {
                        ctrl.SetState(ControllerState.MotorsOff);
                        // With the motors off, the view holds no refresh timer.
                        Assert.Null(StartedView.Field<Timer>(view, "_timUpdateGraphic"));
                        Thread raise = new Thread(() => ctrl.SetState(ControllerState.MotorsOn));
                        raise.Start();
                        // MotorsOn is raised on a separate thread while this thread keeps pumping
                        // until that thread ends. Work sent to the UI thread can run, and with the
                        // check enabled any direct control access from the raising thread would
                        // throw.
                        while (raise.IsAlive)
                            StartedView.Pump();
                    }
                    Assert.NotNull(StartedView.Field<Timer>(view, "_timUpdateGraphic"));
                    // Once the motors are on, the timer exists again and the update button shows
                    // state index 1.
                    Assert.Equal(1, StartedView.Field<Button>(view, "btnUpdate").SelectedStateIndex);
                }
            }
            finally
            {
                System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = checkThreads;
            }
        }

        [Fact]
        public void EditedZoneNameIsSavedOnBackAndReadByTheNextStart()
        {
            string saved;
            try
            {
                // AutoEnter answers every text prompt with a fixed name, so the zone name menu can
                // run without a keyboard.
                AlphaPad.AutoEnter = text => "Welding cell";
                using (StartedView started = new StartedView())
                {
                    ViewToolZoneData data = OpenDetails(started);
                    StartedView.Field<MenuItem>(data, "mnuNextZone").PerformClick();
                    StartedView.Field<MenuItem>(data, "mnuZoneName").PerformClick();
                    StartedView.Field<MenuItem>(data, "mnuBack").PerformClick();
                    // Back has written the zone names to this file under the started system's
                    // directory.
                    saved = Path.Combine(started.SystemDir, "HOME", "SafetyVisu", "psc_zones_1.xml");
                    // Zone 2 is checked because the name was entered after moving to the next
                    // zone.
                    Assert.Contains("<STZ ZoneID=\"2\" Description=\"Welding cell\" />", File.ReadAllText(saved));
                }
            }
            finally
            {
                AlphaPad.AutoEnter = null;
            }

            // A new start copies the saved file into its own system directory through PutSaved.
            // The name must therefore come from the file, not from memory.
            using (StartedView started = new StartedView(dir => TestSystem.PutSaved(dir, saved)))
            {
                ViewToolZoneData data = OpenDetails(started);
                StartedView.Field<MenuItem>(data, "mnuNextZone").PerformClick();
                Assert.Equal("STZ 2 (Welding cell)", StartedView.Field<TpsLabel>(data, "lblZoneName1").Text);
            }
        }

        /// <summary>
        /// Opens the STZ viewer, then its details form, and returns that form with the first zone
        /// selected.
        /// </summary>
        private static ViewToolZoneData OpenDetails(StartedView started)
        {
            ViewToolZonesGraphic view = OpenZones(started, "btnSTZ_Click");
            StartedView.Field<MenuItem>(view, "mnuDetails").PerformClick();
            StartedView.Pump();
            return StartedView.Field<ViewToolZoneData>(view, "_frmToolZoneData");
        }
    }
}
