/*
 * Opens the synchronize view by calling the main view's mnuSynchronize_Click, then checks its
 * service routines against a separate Controller connection. The tests cover creating and calling
 * RunToSyncPos, refusing routines in manual full speed, and cancelling a stopped routine. Each
 * test replaces the StartedView's OK auto-answer so that message boxes get Yes, or so that their
 * text is recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;

namespace TpsViewSafeMove.Tests
{
    public class SynchronizeTests
    {
        /// <summary>Opens the synchronize view the way the main view's menu does.</summary>
        private static ViewSynchronize Open(StartedView started)
        {
            StartedView.Call(started.View, "mnuSynchronize_Click", null, EventArgs.Empty);
            StartedView.Pump();
            return StartedView.Field<ViewSynchronize>(started.View, "_frmSynchronize");
        }

        private static MenuItem Menu(ViewSynchronize view, string name)
        {
            return StartedView.Field<MenuItem>(view, name);
        }

        [Fact]
        public void RunToSyncPosCreatesTheMissingRoutineFromTheSyncPositionAndCallsIt()
        {
            using (StartedView started = new StartedView())
            using (Controller ctrl = new Controller())
            {
                // Every message box is answered Yes, so each confirmation the routine run asks for
                // goes ahead.
                GTPUMessageBox.AutoAnswer = text => DialogResult.Yes;
                ViewSynchronize view = Open(started);
                MenuItem run = Menu(view, "mnuRunToSync");

                // The sample system has no RunToSyncPos: the first click creates and loads it.
                run.PerformClick();
                // The created routine is written to SafetyVisu.SYS in the controller's local
                // directory, with jtSyncPos holding the sync position 0, -10, 15, 0, 45, 0.
                string module = File.ReadAllText(Path.Combine(ctrl.FileSystem.LocalDirectory, "SafetyVisu.SYS"));
                Assert.Contains("CONST jointtarget jtSyncPos:=[[0,-10,15,0,45,0],", module);

                // The second click, with the routine now present, calls it in task T_ROB1.
                run.PerformClick();
                Assert.Contains("T_ROB1/RunToSyncPos", ctrl.Rapid.CalledRoutines);

                Menu(view, "mnuBack").PerformClick();
                Assert.Null(StartedView.Field<ViewSynchronize>(started.View, "_frmSynchronize"));
            }
        }

        [Fact]
        public void ServiceRoutinesAreRefusedOutsideManualReducedSpeed()
        {
            using (StartedView started = new StartedView())
            using (Controller ctrl = new Controller())
            {
                List<string> shown = new List<string>();
                GTPUMessageBox.AutoAnswer = text => { shown.Add(text); return DialogResult.Yes; };
                ViewSynchronize view = Open(started);
                Assert.True(Menu(view, "mnuBrakeCheck").Enabled);

                // Switching to manual full speed disables the routine menu items without Pump.
                ctrl.SetOperatingMode(ControllerOperatingMode.ManualFullSpeed);
                Assert.False(Menu(view, "mnuBrakeCheck").Enabled);
                Assert.False(Menu(view, "mnuRunToSync").Enabled);

                // A tap that reaches the page before the menu follows the mode is refused too.
                StartedView.Call(view, "mnuBrakeCheck_Click", null, EventArgs.Empty);
                // The handler checks the mode itself, shows exactly one message and calls no
                // routine.
                Assert.Equal(new[] { GRM.GetString("TXT_SYNC_RUNSYNC_IN_MAN_MODE") }, shown);
                Assert.Empty(ctrl.Rapid.CalledRoutines);
            }
        }

        [Fact]
        public void CancelIsOfferedForAStoppedRoutineAndEndsIt()
        {
            using (StartedView started = new StartedView())
            using (Controller ctrl = new Controller())
            {
                GTPUMessageBox.AutoAnswer = text => DialogResult.Yes;
                // With RoutineDuration -1 the started brake check does not end by itself, as the
                // state image and the cancel item after the click show.
                ctrl.Rapid.RoutineDuration = -1;
                ViewSynchronize view = Open(started);
                TpsCtrlSynchronize page = StartedView.Field<TpsCtrlSynchronize[]>(view, "_tpsCtrlSyncPages")[0];
                MenuItem cancel = Menu(view, "mnuCancelRoutine");

                Menu(view, "mnuBrakeCheck").PerformClick();
                // Task state image 1 shows while the routine runs, 3 once it is stopped, and 0
                // after cancel, when the task has no execution.
                Assert.Equal(1, page.TaskStateImageIndex);
                Assert.False(cancel.Enabled);

                ctrl.Rapid.Stop();
                Assert.Equal(3, page.TaskStateImageIndex);
                Assert.True(cancel.Enabled);

                cancel.PerformClick();
                Assert.Equal(ExecutionType.None, ctrl.Rapid.GetTask("T_ROB1").ExecutionType);
                Assert.Equal(0, page.TaskStateImageIndex);
                Assert.True(Menu(view, "mnuBrakeCheck").Enabled);
            }
        }
    }
}
