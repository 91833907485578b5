/*
 * Checks the safety event message list of a started view in four cases: opening it from the menu,
 * a message written while the view runs, a tapped row's detail page and an event log that holds a
 * restart. Each test starts a StartedView on a fresh copy of the sample system and reaches private
 * fields and handlers by reflection. It calls StartedView.Pump after actions whose effect arrives
 * through the window's queue. Rows reads the list back as "number title" strings. AddMessages
 * edits system.xml in the StartedView prepare step, before the view opens, so the view reads the
 * added messages at start.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.EventLogDomain;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;

namespace TpsViewSafeMove.Tests
{
    public class EventMessageTests
    {
        [Fact]
        public void MenuShowsTheSafetyMessagesOfTheLastDay()
        {
            // The list starts hidden, and the message menu item toggles both the list and its own
            // pressed state.
            using (StartedView started = new StartedView())
            {
                TpsCtrlEventMessgeList list = StartedView.Field<TpsCtrlEventMessgeList>(started.View, "_tpsErrorView");
                MenuItem menu = StartedView.Field<MenuItem>(started.View, "mnuMessage");
                Assert.False(list.Visible);

                menu.PerformClick();
                // The rows are read only after pumping, so the work queued by the click has run.
                StartedView.Pump();
                Assert.True(list.Visible);
                Assert.True(menu.Pressed);
                // 1-12 and 2-17 are no safety messages, 2-476 is older than a day; newest first.
                Assert.Equal(new[] { "20468 Tool zone violation", "20469 Axis range violation" }, Rows(list));

                // A second click hides the list again, and no pump is needed for that.
                menu.PerformClick();
                Assert.False(list.Visible);
            }
        }

        [Fact]
        public void ToolZoneViolationWrittenWhileRunningIsListedAndMarksTheZone()
        {
            using (StartedView started = new StartedView())
            {
                TpsCtrlEventMessgeList list = StartedView.Field<TpsCtrlEventMessgeList>(started.View, "_tpsErrorView");
                // The signals and the log entry are written through a separate Controller, not
                // through the view.
                using (Controller ctrl = new Controller())
                {
                    // The PSC reports the violation on its signals, then logs it: TCP (cause 2) out of STZ 2.
                    ctrl.IOSystem.GetSignal("vPSC1STZ").Value = 1;
                    ctrl.IOSystem.GetSignal("vPSC1STZ2").Value = 0;
                    // Category 2 with message 468 shows as row number 20468, and category 1 with
                    // message 270 later shows as 10270. The trailing arguments are what the view
                    // reads the violation reason and the tool code "01" from.
                    ctrl.EventLog.WriteMessage(2, 468, EventLogEntryType.Error, "Tool zone 2 violation",
                        "<Body><Description>STZ 2 violated.</Description></Body>", 1, "ROB_1", 2, 2, "01");
                }
                StartedView.Pump();

                // The newly written message is the newest, so it comes first. Two rows may share
                // the number 20468 and still differ by title.
                Assert.Equal(new[] { "20468 Tool zone 2 violation", "20468 Tool zone violation", "20469 Axis range violation" }, Rows(list));
                // panErrorSTZ is red only after Pump lets the view handle the signal change and
                // the log entry.
                Assert.Equal(Color.Red, StartedView.Field<System.Windows.Forms.Panel>(started.View, "panErrorSTZ").BackColor);
                SafetyCtrl psc = StartedView.Field<SafetyCtrlKernel>(started.View, "_pscSafetyCtrlKernel")[1];
                Assert.Equal("STZ 2-TCP outside the zone", psc.SafetyViolationReason);
                // The tool code of the message ("01") holds the tool in use at the violation.
                Assert.Equal("tWelder", psc.ActiveTool.ToolName);
            }
        }

        [Fact]
        public void TappedMessageOpensItsDetailWithPrevNextAndClose()
        {
            using (StartedView started = new StartedView())
            {
                TpsCtrlEventMessgeList list = StartedView.Field<TpsCtrlEventMessgeList>(started.View, "_tpsErrorView");
                StartedView.Field<MenuItem>(started.View, "mnuMessage").PerformClick();
                ListView rows = StartedView.Field<ListView>(list, "lsvEventLog");
                TpsCtrlEventMessage detail = StartedView.Field<TpsCtrlEventMessage>(list, "_tpsCtrlEventMessage");

                // Selecting row 0 and calling the ItemActivate handler directly acts as a tap on
                // the newest message, 2-468.
                rows.SelectedIndex = 0;
                StartedView.Call(list, "lsvEventLog_ItemActivate", rows, EventArgs.Empty);
                StartedView.Pump();
                Assert.True(detail.Visible);
                Assert.Equal("Event message 20468", StartedView.Field<TpsLabel>(detail, "lblMessageNumber").Text);
                Assert.Equal("Tool zone violation", StartedView.Field<TpsLabel>(detail, "lblMessageTitle").Text);
                // The detail text has Description, Consequences, Causes and Actions, each with a
                // heading and separated by a blank line. The controller number and robot name are
                // put into the description.
                Assert.Equal("Description\nSafety controller 1: ROB_1 violated tool zone 1 with the tool centre point.\n\n"
                    + "Consequences\nThe robot was stopped.\n\n"
                    + "Causes\nThe tool centre point left the allowed zone.\n\n"
                    + "Actions\nMove the robot back into the zone and confirm.",
                    StartedView.Field<TextBox>(detail, "txtMessageText").Text);
                Button prev = StartedView.Field<Button>(detail, "cmdPrevious");
                Button next = StartedView.Field<Button>(detail, "cmdNext");
                // Previous and Next follow the list order. The first row has no previous, and
                // after Next the second and last row has no next.
                Assert.False(prev.Enabled);
                Assert.True(next.Enabled);

                next.PerformClick();
                Assert.Equal("Axis range violation", StartedView.Field<TpsLabel>(detail, "lblMessageTitle").Text);
                Assert.True(prev.Enabled);
                Assert.False(next.Enabled);

                // Close hides only the detail page, and the list stays visible.
                StartedView.Field<Button>(detail, "cmdClose").PerformClick();
                Assert.False(detail.Visible);
                Assert.True(list.Visible);
            }
        }

        [Fact]
        public void RestartLimitsTheListAndDeactivationMarksThePsc()
        {
            // The 47-minute-old restart bounds the list, so 2-469 at 50 minutes is dropped
            // although it is within a day. The restart message itself is not listed either.
            using (StartedView started = new StartedView(dir => AddMessages(dir,
                "<Category id='1'><Message number='45' type='Information' minutesAgo='47' title='System restarted'/>"
                + "<Message number='270' type='Warning' minutesAgo='20' title='Safety message 270'/></Category>"
                + "<Category id='2'><Message number='476' type='Warning' minutesAgo='30' title='Safety controller deactivated'><Arg type='int'>1</Arg></Message></Category>")))
            {
                // 2-469 (50 min) is older than the restart; messages of several categories are sorted newest first.
                Assert.Equal(new[] { "10270 Safety message 270", "20476 Safety controller deactivated", "20468 Tool zone violation" },
                    Rows(StartedView.Field<TpsCtrlEventMessgeList>(started.View, "_tpsErrorView")));
                // The deactivation message 2-476 turns the signals frame of the PSC red.
                Assert.Equal(Color.Red, StartedView.Field<System.Windows.Forms.Panel>(started.View, "panErrorSignals").BackColor);
            }
        }

        /// <summary>Adds the messages of the given categories to the system's event log.</summary>
        private static void AddMessages(string systemDir, string categories)
        {
            string file = Path.Combine(systemDir, "system.xml");
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            XmlDocument added = new XmlDocument();
            added.LoadXml("<EventLog>" + categories + "</EventLog>");
            // Each category of the fragment is matched by its id to a category that must already
            // exist under /System/EventLog.
            foreach (XmlElement category in added.DocumentElement.ChildNodes)
            {
                XmlElement target = (XmlElement)doc.SelectSingleNode("/System/EventLog/Category[@id='" + category.GetAttribute("id") + "']");
                // ImportNode copies each message into doc, because XmlDocument does not append a
                // node that belongs to another document.
                foreach (XmlNode message in category.ChildNodes)
                    target.AppendChild(doc.ImportNode(message, true));
            }
            doc.Save(file);
        }

        /// <summary>
        /// Each row is read in list order as its first column, the message number, a space, and its
        /// second sub-item, the title.
        /// </summary>
        private static List<string> Rows(TpsCtrlEventMessgeList list)
        {
            List<string> rows = new List<string>();
            ListView view = StartedView.Field<ListView>(list, "lsvEventLog");
            for (int i = 0; i < view.Items.Count; i++)
                rows.Add(view.Items[i].Text + " " + view.Items[i].SubItems[1].Text);
            return rows;
        }
    }
}
