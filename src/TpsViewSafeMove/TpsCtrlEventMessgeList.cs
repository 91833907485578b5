/*
 * Shows safety event log messages as list rows with the newest on top, and opens a detail control
 * for the row the user picks. Messages enter through AddMessage, which puts them at the top, or
 * AddSortedMessage, which places them by timestamp; each row keeps its EventLogMessage in Tag.
 * Activating a row calls ShowSelectedMessage, which loads the detail control, sets its prev/next
 * buttons from the selected index and brings it to the front. The detail control's prev/next
 * events move the list selection and show that row again. ClearMessageList disposes the stored
 * messages, and Dispose calls it before releasing the detail control.
 */
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using DRAVEVIO.Robotics.Controllers.EventLogDomain;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Tps.Drawing;

namespace TpsViewSafeMove
{
    /// <summary>
    /// TpsCtrlEventMessgeList shows the event history.
    /// </summary>
    public partial class TpsCtrlEventMessgeList : TpsControl
    {
        /// <summary>
        /// One detail control serves every row; it is created in the constructor, hidden until a
        /// row is shown, and disposed and nulled in Dispose.
        /// </summary>
        private TpsCtrlEventMessage _tpsCtrlEventMessage;
        private TpsLabel lblOpenMessage;
        private TpsLabel lblTitle;
        private ListView lsvEventLog;
        private ColumnHeader colCode;
        private ColumnHeader colTitle;
        private ColumnHeader colDateTime;
        /// <summary>
        /// Image positions matter: 0 is info, 1 warning and 2 error, the indexes
        /// GetEventTypeIconIndex hands to each row.
        /// </summary>
        private System.Windows.Forms.ImageList imlEventIcons;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TpsCtrlEventMessgeList"/> class.
        /// </summary>
        public TpsCtrlEventMessgeList()
        {
            try
            {
                // InitializeComponent has to run first, because InitializeText and the icon adds
                // below use the fields it creates.
                InitializeComponent();
                InitializeText();

                // add event log message icons.
                imlEventIcons.Images.Add(TpsIcon.Info);
                // Keep this add order; reordering would give every row the wrong icon, since rows
                // refer to images only by position.
                imlEventIcons.Images.Add(TpsIcon.Warning);
                imlEventIcons.Images.Add(TpsIcon.Error);

                //  create an event message control
                _tpsCtrlEventMessage = new TpsCtrlEventMessage();
                // Starts hidden so the list is what the user sees; ShowSelectedMessage makes it
                // visible.
                _tpsCtrlEventMessage.Visible = false;
                _tpsCtrlEventMessage.ShowPrevEventClicked +=
                    new EventHandler(_tpsCtrlEventMessage_ShowPrevEventClicked);
                _tpsCtrlEventMessage.ShowNextEventClicked +=
                    new EventHandler(_tpsCtrlEventMessage_ShowNextEventClicked);
                // Added as a child of this control so that BringToFront can lay it over the list.
                this.Controls.Add(_tpsCtrlEventMessage);
            }
            catch (Exception ex)
            {
                // Constructor failures go to ReThrowException, while the other methods here pass
                // errors to HandleException.
                ExceptionHandler.ReThrowException(this, "TpsCtrlEventMessgeList", ex);
            }
        }
        
        private void InitializeText()
        {
            // Replaces the designer's English placeholder texts with the strings GRM returns for
            // these keys.
            colCode.Text = GRM.GetString("TXT_EVTLOG_COL_CODE");
            colTitle.Text = GRM.GetString("TXT_EVTLOG_COL_TITLE");
            colDateTime.Text = GRM.GetString("TXT_EVTLOG_COL_DATE");
            lblTitle.Title = GRM.GetString("TXT_EVTLOG_TITLE");
            lblOpenMessage.Title = GRM.GetString("TXT_EVTLOG_INFOTEXT");
        }


        /// <summary>
        /// Moves one row down, toward older entries. With 3 rows and index 1 selected, index
        /// becomes 2 and that row is shown; at index 2 nothing happens. With no selection the index
        /// is first set to 0 and then advanced, so the first press shows row 1.
        /// </summary>
        private void _tpsCtrlEventMessage_ShowNextEventClicked(object sender, EventArgs e)
        {
            try
            {
                if (lsvEventLog.Items.Count > 0)
                {
                    if (lsvEventLog.SelectedItem == null)
                        lsvEventLog.SelectedIndex = 0;

                    if (lsvEventLog.SelectedIndex < lsvEventLog.Items.Count - 1)
                    {
                        lsvEventLog.SelectedIndex++;
                        lsvEventLog.EnsureVisible(lsvEventLog.SelectedIndex);
                        ShowSelectedMessage();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "_tpsCtrlEventMessage_ShowPrevEventClicked", ex);
            }
        }

        /// <summary>
        /// Mirror of the next handler, moving toward index 0. With no selection the index is set to
        /// 0, the index &gt; 0 test then fails, and nothing new is shown.
        /// </summary>
        private void _tpsCtrlEventMessage_ShowPrevEventClicked(object sender, EventArgs e)
        {
            try
            {
                if (lsvEventLog.Items.Count > 0)
                {
                    if (lsvEventLog.SelectedItem == null)
                        lsvEventLog.SelectedIndex = 0;

                    if (lsvEventLog.SelectedIndex > 0)
                    {
                        lsvEventLog.SelectedIndex--;
                        lsvEventLog.EnsureVisible(lsvEventLog.SelectedIndex);
                        ShowSelectedMessage();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "_tpsCtrlEventMessage_ShowPrevEventClicked", ex);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose( bool disposing )
        {
            // Skips all cleanup on a second call.
            if (!(IsDisposed))
            {
                try
                {
                    if(disposing)
                    {
                        try
                        {
                            // The stored messages are disposed first, then the detail control.
                            // This inner try lets components still be disposed if that step
                            // throws.
                            ClearMessageList();
                            if (_tpsCtrlEventMessage != null)
                                _tpsCtrlEventMessage.Dispose();
                            _tpsCtrlEventMessage = null;
                        }
                        catch(Exception ex)
                        {
                            ExceptionHandler.HandleException(this, "Dispose", ex);
                        }
                        if (components != null)
                        {
                            components.Dispose();
                        }
                    }
                }
                finally
                {
                    // In finally, so the base class is disposed even when the cleanup above
                    // throws.
                    base.Dispose(disposing);
                }
            }
        }


        /// <summary>
        /// Occurs when the native window is requested to draw itself.
        /// </summary>
        /// <param name="e">Graphic event argument</param>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            try
            {
                base.OnPaint(e);
                // Draw own border

                using (Pen borderPen = new Pen(Color.Black))
                {
                    // One pixel is taken off each size because DrawRectangle draws the right and
                    // bottom edges at x+width and y+height; at 640 by 250 the corners are 0,0 and
                    // 639,249, inside the control.
                    Rectangle border = new Rectangle(0, 0, Size.Width - 1, Size.Height - 1);
                    e.Graphics.DrawRectangle(borderPen, border);
                } 
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "OnPaint", ex);
            }
        }

        /// <summary>
        /// Button rules: with 0 or 1 rows both are off; at index 0 only Next is on; at the last
        /// index only Prev is on; anywhere else both are on. Example: 5 rows at index 4 gives Prev
        /// on and Next off.
        /// </summary>
        private void SetEventMessageButtons()
        {
            try
            {
                if (lsvEventLog.Items.Count <= 1)
                {
                    _tpsCtrlEventMessage.PrevButton = false;
                    _tpsCtrlEventMessage.NextButton = false;
                }
                else if (lsvEventLog.SelectedIndex == 0)
                {
                    _tpsCtrlEventMessage.PrevButton = false;
                    _tpsCtrlEventMessage.NextButton = true;
                }
                else if (lsvEventLog.SelectedIndex == lsvEventLog.Items.Count - 1)
                {
                    _tpsCtrlEventMessage.PrevButton = true;
                    _tpsCtrlEventMessage.NextButton = false;
                }
                else
                {
                    _tpsCtrlEventMessage.PrevButton = true;
                    _tpsCtrlEventMessage.NextButton = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "SetEventMessageButtons", ex); 
            }
        }

        private void ShowSelectedMessage()
        {
            try
            {
                // With nothing selected the detail view is hidden rather than left showing an
                // earlier message.
                if (lsvEventLog.SelectedItem == null)
                {
                    _tpsCtrlEventMessage.Hide();
                    return;
                }
                // Buttons are set before the message is loaded, so they match the index being
                // shown.
                SetEventMessageButtons();
                // The as cast yields null when Tag holds some other type.
                _tpsCtrlEventMessage.EventMessage = lsvEventLog.SelectedItem.Tag as EventLogMessage;
                _tpsCtrlEventMessage.Show();
                _tpsCtrlEventMessage.BringToFront();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "lsvEventLog_ItemActivate", ex);  
            }
        }

        /// <summary>
        /// Adds an event in the event log 
        /// the events in the event log are sorted after creation time
        /// newest first
        /// </summary>
        /// <param name="msg">The event message.</param>
        public void AddSortedMessage(EventLogMessage msg)
        {
            // The Code column text is CategoryId * 10000 + Number; category 5 with number 123
            // reads "50123".
            try
            {
                // Add the message
                DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem item = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem((msg.CategoryId * 10000 + msg.Number).ToString("G"));
                item.SubItems.Add(msg.Title);
                // Fixed format and invariant culture, so the column text does not change with the
                // UI culture.
                item.SubItems.Add(msg.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo));
                // Types other than error, warning and information get -1.
                item.ImageIndex = GetEventTypeIconIndex(msg.Type);
                item.Tag = msg;

                // The scan goes down from the top and stops at the first row whose message is
                // strictly older than msg; the new row goes in at that index, which keeps
                // newest-first order. Example: rows stamped 50, 30 and 10 seconds with a new one
                // at 40 gives a negative difference against 50 and a positive one against 30, so
                // foundIndex is 1. An equal timestamp gives a difference of 0, which does not
                // count, so the new row goes below rows with the same time. Rows without a Tag are
                // skipped.
                int foundIndex = -1;//Used to verified that the event should be added to the event list
                for (int i = 0; i < lsvEventLog.Items.Count; i++)
                {
                    if ((lsvEventLog.Items[i] != null) && (lsvEventLog.Items[i].Tag != null))
                    {
                        EventLogMessage evt = (EventLogMessage)lsvEventLog.Items[i].Tag;
                        TimeSpan msErrorTimeSpan = msg.TimeStamp - evt.TimeStamp;
                        if (msErrorTimeSpan.TotalMilliseconds > 0)
                        {
                            foundIndex = i;
                            break;
                        }
                    }
                }
                //Adds the event log if list is empty otherwise sorts the event log
                if (lsvEventLog.Items.Count > 0 && foundIndex > -1)
                {
                    // When no row is older, foundIndex stays -1 and the else branch appends the
                    // row at the bottom.
                    lsvEventLog.Items.Insert(foundIndex, item);
                }
                else
                {
                    lsvEventLog.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "AddSortedMessage", ex);
            }
        }

        /// <summary>
        /// Adds an event in the event log
        ///  the events in the event log are sorted after creation time
        /// the new event is always added to the top of the list
        /// </summary>
        /// <param name="msg">The event message.</param>
        public void AddMessage(EventLogMessage msg)
        {
            try
            {
                //Add the message 
                DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem item =
                    new DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem((msg.CategoryId * 10000 + msg.Number).ToString("G"));
                item.SubItems.Add(msg.Title);
                item.SubItems.Add(msg.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo));
                item.ImageIndex = GetEventTypeIconIndex(msg.Type);
                item.Tag = msg; 

                // Insert the new event at the top 
                if (lsvEventLog.Items.Count > 0)
                {
                    // Index 0 is the top row. Timestamps are not compared, so the list stays
                    // newest-first only if messages arrive in time order.
                    lsvEventLog.Items.Insert(0, item);
                }
                else
                {
                    lsvEventLog.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "AddMessage", ex);
            }
        }

        /// <summary>
        /// Clears the list from all event messages
        /// </summary>
        public void ClearMessageList()
        {
            try
            {
                //Clear the entire list
                foreach (DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem item in lsvEventLog.Items)
                {
                    // Dispose the Tag - it is really a SDK Disposable
                    if (item.Tag != null)
                    {
                        // Each row owns its message, so the messages are disposed here before the
                        // rows are dropped.
                        EventLogMessage msg = item.Tag as EventLogMessage;
                        if (msg != null)
                            msg.Dispose();
                    }
                    // The Tag is cleared so no row is left holding a disposed message if Clear
                    // does not run.
                    item.Tag = null;
                }
                lsvEventLog.Items.Clear();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "ClearMessageList", ex);
            }
        }

        /// <summary>
        /// These return values are positions in imlEventIcons, so they rely on the add order in the
        /// constructor.
        /// </summary>
        private int GetEventTypeIconIndex(EventLogEntryType type)
        {
            switch (type)
            {
                case EventLogEntryType.Error:
                    return 2;//2 is error indeces in the collection
                case EventLogEntryType.Warning:
                    return 1;//1 is warning index in the collection
                case EventLogEntryType.Information:
                    return 0;//0 is information index in collection
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Opens whichever row is selected when the list raises ItemActivate; ShowSelectedMessage
        /// hides the detail view if nothing is selected.
        /// </summary>
        private void lsvEventLog_ItemActivate(object sender, EventArgs e)
        {
            try
            {
                ShowSelectedMessage();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "lsvEventLog_ItemActivate", ex); 
            }
        }  
    }
}
