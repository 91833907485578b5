/*
 * Tests the tool view of the started main view by reaching its private fields and handlers by name
 * through StartedView. Each test opens the view the way the tools button does, and pumps messages
 * after clicks so the forms can update. It then steps between tools, opens the detail data, taps
 * points on the canvas and closes the view again. Message box texts are captured by a global
 * auto-answer. One test edits the system's configuration before start, so that only the first tool
 * is left.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Drawing2D;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using Button = DRAVEVIO.Robotics.Tps.Windows.Forms.Button;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;
using TabControl = DRAVEVIO.Robotics.Tps.Windows.Forms.TabControl;

namespace TpsViewSafeMove.Tests
{
    public class ToolViewTests
    {
        [Fact]
        public void ToolViewDrawsTheToolStepsToTheNextAndShowsItsData()
        {
            using (StartedView started = new StartedView())
            {
                // Set up before the view opens, so every error dialog raised during the test lands
                // in this list and none blocks the run.
                List<string> messages = RecordMessages();
                ViewToolGraphic tools = OpenToolView(started);
                CanvasTool canvas = StartedView.Field<CanvasTool>(tools, "_picCanvas");
                // The view starts on tool 0, and DeepPink at the TCP shows the canvas has drawn
                // its TCP marker.
                Assert.Equal(0u, canvas.ToolGraphic.CurrentTool.ToolID);
                Assert.Equal(Color.DeepPink.ToArgb(), TcpPixel(canvas));

                // Without the pump the click's follow-up work has not run, and the labels and
                // canvas would still show tool 0.
                StartedView.Field<MenuItem>(tools, "mnuNextTool").PerformClick();
                StartedView.Pump();
                Assert.Equal(1u, canvas.ToolGraphic.CurrentTool.ToolID);
                // The tool number is shown two digits wide, so tool 1 reads " 01" after the
                // localized prefix.
                Assert.Equal(GRM.GetString("TXT_TOOLVIEW_CUR_TOOL") + " 01", StartedView.Field<TpsLabel>(tools, "lblCurrentTool").Text);
                Assert.Equal("tWelder", StartedView.Field<TpsLabel>(tools, "txtTCPName").Text);
                Assert.Equal(Color.DeepPink.ToArgb(), TcpPixel(canvas));

                // Opening the details keeps the data form in _frmToolDataViewer, and that field
                // goes back to null once the form is closed.
                StartedView.Field<MenuItem>(tools, "mnuDetails").PerformClick();
                StartedView.Pump();
                ViewToolData data = StartedView.Field<ViewToolData>(tools, "_frmToolDataViewer");
                TabControl tabs = StartedView.Field<TabControl>(data, "tabControl1");
                Assert.Equal(4, tabs.TabPages.Count);
                // The data form has one tab per tool and opens on the tab of the tool shown in the
                // graphic, which is index 1 here.
                Assert.Equal(1, tabs.SelectedIndex);
                TpsCtrlToolData shown = StartedView.Field<TpsCtrlToolData[]>(data, "_tpsToolDatas")[1];
                Assert.Equal("tWelder", StartedView.Field<TpsLabel>(shown, "txtToolName").Text);
                Assert.Equal("150.00", StartedView.Field<TpsLabel>(shown, "txtTrans_X").Text);
                Assert.Equal("320.00", StartedView.Field<TpsLabel>(shown, "txtTrans_Z").Text);
                Assert.Equal(5, StartedView.Field<DRAVEVIO.Robotics.Tps.Windows.Forms.ListView>(shown, "lsvToolPositions").Items.Count);

                StartedView.Field<MenuItem>(data, "mnuBack").PerformClick();
                StartedView.Pump();
                Assert.Null(StartedView.Field<ViewToolData>(tools, "_frmToolDataViewer"));
                // There is no pump after this click, so the main view's field is already cleared
                // when the click returns.
                StartedView.Field<MenuItem>(tools, "mnuBack").PerformClick();
                Assert.Null(StartedView.Field<ViewToolGraphic>(started.View, "_frmToolViewer"));
                // An empty list proves no error dialog came up during any of the steps above.
                Assert.Empty(messages);
            }
        }

        [Fact]
        public void TappingAToolPointShowsItsPositionAndTappingTheTcpShowsTheTcp()
        {
            using (StartedView started = new StartedView())
            {
                ViewToolGraphic tools = OpenToolView(started);
                CanvasTool canvas = StartedView.Field<CanvasTool>(tools, "_picCanvas");
                TpsLabel label = StartedView.Field<TpsLabel>(tools, "lblRobotPosition");
                TpsLabel value = StartedView.Field<TpsLabel>(tools, "txtRobotPosition");

                // Tool 0, plane XZ: point 6 (-60, 0, 260) lies apart from the TCP (0, 0, 250).
                Tap(canvas, Transform.GetScreenPoint(canvas.ToolGraphic.CurrentTool.ToolPositions[5].Position));
                // A tool point is labelled by its one-based number, so ToolPositions[5] is shown
                // as point 6.
                Assert.Equal(GRM.GetString("TXT_TOOLVIEW_POS_TOOL") + " 6:", label.Text);
                Assert.Equal("[-60.00, 0.00, 260.00]", value.Text);

                Tap(canvas, Transform.GetScreenPoint(canvas.ToolGraphic.TCP));
                Assert.Equal(GRM.GetString("TXT_TOOLVIEW_POS_TCP"), label.Text);
                Assert.Equal("[0.00, 0.00, 250.00]", value.Text);
            }
        }

        [Fact]
        public void WithoutAToolChangeInputOnlyTheFirstToolIsShown()
        {
            // RemoveToolChange is handed to StartedView, which changes the configuration for this
            // run.
            using (StartedView started = new StartedView(RemoveToolChange))
            {
                ViewToolGraphic tools = OpenToolView(started);
                // With a single tool there is nothing to step to, so both stepping menu items stay
                // disabled.
                Assert.False(StartedView.Field<MenuItem>(tools, "mnuPrevTool").Enabled);
                Assert.False(StartedView.Field<MenuItem>(tools, "mnuNextTool").Enabled);

                StartedView.Field<MenuItem>(tools, "mnuDetails").PerformClick();
                ViewToolData data = StartedView.Field<ViewToolData>(tools, "_frmToolDataViewer");
                Assert.Equal(1, StartedView.Field<TabControl>(data, "tabControl1").TabPages.Count);
            }
        }

        /// <summary>Opens the tool view as the main view's tool button does.</summary>
        private static ViewToolGraphic OpenToolView(StartedView started)
        {
            // The button must be enabled, or calling its handler directly would test a path a user
            // cannot reach.
            Assert.True(StartedView.Field<Button>(started.View, "btnTools").Enabled);
            StartedView.Call(started.View, "btnTools_Click", null, EventArgs.Empty);
            StartedView.Pump();
            // The handler keeps the new form in _frmToolViewer, and that is how the test gets hold
            // of it.
            return StartedView.Field<ViewToolGraphic>(started.View, "_frmToolViewer");
        }

        /// <summary>Error dialogs the view shows from now on.</summary>
        private static List<string> RecordMessages()
        {
            List<string> messages = new List<string>();
            // Every dialog is answered OK at once, and its text is kept in the list.
            GTPUMessageBox.AutoAnswer = text => { messages.Add(text); return DialogResult.OK; };
            return messages;
        }

        /// <summary>The colour the canvas has drawn at the current tool's TCP.</summary>
        private static int TcpPixel(CanvasTool canvas)
        {
            // The canvas draws into a private back buffer declared on DrawCanvas, so the field is
            // looked up on that type.
            Bitmap drawn = (Bitmap)typeof(DrawCanvas).GetField("_bmpDoubleBuffer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(canvas);
            Point tcp = Transform.GetScreenPoint(canvas.ToolGraphic.TCP);
            // The pixel three to the right of the TCP's screen point is sampled, not the point
            // itself.
            return drawn.GetPixel(tcp.X + 3, tcp.Y).ToArgb();
        }

        /// <summary>A short press and release on the canvas, as a finger tap.</summary>
        private static void Tap(CanvasTool canvas, Point at)
        {
            // One left-button event at the same point serves as both the press and the release, so
            // the pointer does not move between them.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0);
            StartedView.Call(canvas, "OnMouseDown", e);
            StartedView.Call(canvas, "OnMouseUp", e);
        }

        private static void RemoveToolChange(string system)
        {
            string file = Path.Combine(system, "internal", "options", "psc", "psc_user_1.sxml");
            // Only this exact element text is removed; if the file does not contain it, the file
            // is written back unchanged.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<ToolChange Input_ID=\"7\"/>", ""));
        }
    }
}
