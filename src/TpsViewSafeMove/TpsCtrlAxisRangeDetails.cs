/*
 * Shows the joint ranges of a supervision or monitoring value set as a table with one row per
 * joint, sorted by axis label. Its eight columns are axis, tracking min, tracking max, current
 * value, range limits and the configured safe boundary. Assigning SafetyAxisRange or
 * MonitoredAxisRange rebuilds the rows through FillListView, which keeps each AdvJointRange in the
 * row's Tag. UpdateValues rereads those objects to refresh the value columns and set a warning
 * icon per row, and SARisViolated counts the rows showing that icon. Clicking in the table raises
 * HelpTextChanged with the help text for the column under the pointer; clicking the same column
 * again clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.SafeMove;
using DRAVEVIO.Robotics.Tps.Resources;
using ListView = DRAVEVIO.Robotics.Tps.Windows.Forms.ListView;
using ListViewItem = DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem;
using ColumnHeader = DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader;

namespace TpsViewSafeMove {
    public class TpsCtrlAxisRangeDetails : TpsControl {
        #region Delegates, (internal) Events

        public delegate void HelpTextChangedEventhandler(string hlpText);
        public event HelpTextChangedEventhandler HelpTextChanged;

        /// <summary>
        /// The delegate is copied to a local before the null check, so the invoked list cannot
        /// change between the check and the call. Exceptions thrown by handlers are handled here
        /// and are not passed on to the caller.
        /// </summary>
        private void OnHelpTextChanged(string hlpText) {

            try {
                HelpTextChangedEventhandler handler = HelpTextChanged;
                if (handler != null) {
                    handler(hlpText);
                }
            }
            catch (Exception exc) {
                ExceptionHandler.HandleException(this, "OnHelpTextChanged", exc);
            }
        }


        #endregion
        #region Fields

        private ListView lsvJointRange;
        private ColumnHeader colAxis;
        private ColumnHeader colJMin;
        private ColumnHeader colJMax;
        private ColumnHeader colJCurrent;
        private ColumnHeader colLower;
        private ColumnHeader colUpper;
        private ColumnHeader colPMin;
        private ColumnHeader colPMax;
        private ImageList imlInfo;
        /// <summary>
        /// Index of the column whose help text is currently shown, or -1 when none is.
        /// ShowColumnHelpText uses it to toggle the text off on a second click.
        /// </summary>
        private int _iLastHelpColumn = -1;

        private IContainer components;
        private DRAVEVIO.Robotics.SafeMove.JointRangeSupervision.JointRangeValueSet _sarValueSet;
        private DRAVEVIO.Robotics.SafeMove.JointRangeMonitoring.JointRangeValueSet _marValueSet;
        /// <summary>
        /// Source of the safe boundaries shown in the last two columns; FillListView needs it to be
        /// set.
        /// </summary>
        private SafetyCtrl _safetyCtrl;

        #endregion
        #region Constructor/Destructor

        private TpsCtrlAxisRangeDetails()
            : base() {
            try {

                InitializeComponent();
                // Must follow InitializeComponent, which creates the column headers with fixed
                // texts that this call replaces with localized strings.
                InitializeText();

                lsvJointRange.Items.Clear();
            }
            catch (Exception exc) {
                ExceptionHandler.ReThrowException(this, "TpsCtrlAxisRangeDetails", exc);
            }
        }

        /// <summary>
        /// Runs the private constructor first, so the table exists before the SafetyCtrl is stored.
        /// </summary>
        public TpsCtrlAxisRangeDetails(SafetyCtrl ctrl)
            : this() {
            _safetyCtrl = ctrl;
        }

        #endregion
        #region Private Methods

        private void InitializeText() {

            colAxis.Text = GRM.GetString("TXT_AXISRANGE_COL_AXIS");
            colJMin.Text = GRM.GetString("TXT_AXISRANGE_COL_JMIN");
            colJMax.Text = GRM.GetString("TXT_AXISRANGE_COL_JMAX");
            colJCurrent.Text = GRM.GetString("TXT_AXISRANGE_COL_JCURRENT");
            colLower.Text = GRM.GetString("TXT_AXISRANGE_COL_LOWERLIMIT");
            colUpper.Text = GRM.GetString("TXT_AXISRANGE_COL_UPPERLIMIT");
            colPMin.Text = GRM.GetString("TXT_AXISRANGE_COL_PMIN");
            colPMax.Text = GRM.GetString("TXT_AXISRANGE_COL_PMAX");
        }

        public DRAVEVIO.Robotics.SafeMove.JointRangeSupervision.JointRangeValueSet SafetyAxisRange {
            get { return _sarValueSet; }
            set {

                try {
                    _sarValueSet = value;
                    // The table is rebuilt on every assignment, and a null value throws here and
                    // is rethrown. Any monitoring set already assigned is kept, and UpdateValues
                    // prefers it for AllowInside and for deciding whether icons are evaluated.
                    FillListView(value.JointRanges);
                }
                catch (Exception exc) {
                    ExceptionHandler.ReThrowException(this, "SafetyAxisRange.set", exc);
                }
            }
        }

        public DRAVEVIO.Robotics.SafeMove.JointRangeMonitoring.JointRangeValueSet MonitoredAxisRange {
            get { return _marValueSet; }
            set {

                try {
                    _marValueSet = value;
                    FillListView(value.JointRanges);
                }
                catch (Exception exc) {
                    ExceptionHandler.ReThrowException(this, "MonitoredAxisRange.set", exc);
                }
            }
        }

        /// <summary>
        /// Counts rows whose ImageIndex is 0, the icon UpdateValues sets, against the number of
        /// table rows. With AllowInside false, every row must be marked; otherwise one marked row
        /// is enough. An empty table with AllowInside false gives true, since zero equals zero.
        /// </summary>
        public bool SARisViolated {
            get {
                if (SafetyAxisRange != null) {
                    int violationCounter = 0;
                    foreach (ListViewItem lvi in lsvJointRange.Items) {
                        if (lvi.ImageIndex == 0) {
                            violationCounter++;
                        }
                    }
                    if (!SafetyAxisRange.AllowInside) {
                        if (violationCounter == lsvJointRange.Items.Count) {
                            return true;
                        }
                    }
                    else if (violationCounter > 0) {
                        return true;
                    }
                }
                return false;
            }
        }

        private void FillListView(IEnumerable<AdvJointRange> jointRange) {
            try {

                // Old rows are removed first, so the table holds only the newly assigned set.
                lsvJointRange.Items.Clear();

                ListViewItem newItem;
                JointLimit safeBoundary;
                foreach (AdvJointRange ar in jointRange) {
                    newItem = new ListViewItem("J" + ar.JointID.ToString("G"));

                    // When the current value is below 8.999e+09, tracking min is shown unless it
                    // is at or above 8.999e+09, and tracking max unless it is at or below
                    // -8.999e+09; either one shows a dash otherwise. When the current value
                    // reaches 8.999e+09, all three value columns show dashes.
                    if (ar.Value < 8.999e+09) {
                        newItem.SubItems.Add((ar.TrackingMin >= 8.999e+09) ? "-" : ar.TrackingMin.ToString("F1"));
                        newItem.SubItems.Add((ar.TrackingMax <= -8.999e+09) ? "-" : ar.TrackingMax.ToString("F1"));
                        newItem.SubItems.Add(ar.Value.ToString("F1"));
                    }
                    else {
                        newItem.SubItems.Add("-");
                        newItem.SubItems.Add("-");
                        newItem.SubItems.Add("-");
                    }
                    newItem.SubItems.Add(ar.LowerLimit.ToString("F1"));
                    newItem.SubItems.Add(ar.UpperLimit.ToString("F1"));
                    // The safe boundary comes from the per-joint configuration, not from the
                    // range, so PMin and PMax can differ from Lower and Upper.
                    safeBoundary = _safetyCtrl.Config.MechUnit.JointBoundary(ar.JointID);
                    newItem.SubItems.Add(safeBoundary.LowerBound.ToString("F1"));
                    newItem.SubItems.Add(safeBoundary.UpperBound.ToString("F1"));
                    // The Tag keeps a reference to the range, so UpdateValues can reread its
                    // current values without rebuilding the rows.
                    newItem.Tag = ar;

                    // Insertion by ordinal comparison of the axis label: the new row goes before
                    // the first existing row with a greater label, or at the end. Example: with J1
                    // and J4 present, J3 is inserted at index 1. Rows with equal labels keep their
                    // arrival order, because only a strictly greater label sets the insertion
                    // point.
                    int insertIndex = -1;
                    for (int i = 0; i < lsvJointRange.Items.Count; i++) {
                        if (string.CompareOrdinal(lsvJointRange.Items[i].SubItems[0].Text, newItem.SubItems[0].Text) > 0) {
                            insertIndex = i;
                            break;
                        }
                    }
                    if (insertIndex == -1) {
                        lsvJointRange.Items.Add(newItem);
                    }
                    else {
                        lsvJointRange.Items.Insert(insertIndex, newItem);
                    }
                }
            }
            catch (Exception exc) {
                ExceptionHandler.ReThrowException(this, "FillListView", exc);
            }
        }

        //*****************************************************************************

        public void UpdateValues() {

            try {
                // Layout is suspended during the bulk text updates; the finally block resumes it
                // and invalidates the list so it repaints even after a handled exception.
                SuspendLayout();
                lsvJointRange.SuspendLayout();

                // When both sets are assigned, the monitoring set's AllowInside wins; with neither
                // set, false is used.
                bool allowInside = false;
                if (_marValueSet != null) {
                    allowInside = _marValueSet.AllowInside;
                }
                else if (_sarValueSet != null) {
                    allowInside = _sarValueSet.AllowInside;
                }

                AdvJointRange ar;
                foreach (ListViewItem lvi in lsvJointRange.Items) {

                    ar = (AdvJointRange)lvi.Tag;

                    // A current value above 8.999e+09 blanks all three value columns. Tracking min
                    // or max alone shows a dash here only at positive or negative infinity.
                    lvi.SubItems[1].Text = (ar.Value > 8.999e+09 || ar.TrackingMin >= Double.PositiveInfinity) ? "-" : ar.TrackingMin.ToString("F1");
                    lvi.SubItems[2].Text = (ar.Value > 8.999e+09 || ar.TrackingMax <= Double.NegativeInfinity) ? "-" : ar.TrackingMax.ToString("F1");
                    lvi.SubItems[3].Text = (ar.Value > 8.999e+09) ? "-" : ar.Value.ToString("F1");

                    // Icons are evaluated only when a monitoring set exists, or when the
                    // supervision set is Activated or its InputId is 99. Otherwise each row keeps
                    // the icon it already had.
                    if ((_marValueSet != null) || ((_sarValueSet != null) && (_sarValueSet.Activated || (_sarValueSet.InputId == 99)))) {
                                        
                        // Icon 0 marks a violation and -1 clears it. When exactly one of Invert
                        // and allowInside is true, a value strictly outside the limits is marked;
                        // otherwise a value strictly inside them is marked. Example with limits
                        // -10 and 10: a value of 12 is marked in the first case but not the
                        // second, a value of 5 the reverse, and a value of 10 in neither.
                        if (ar.Value > 8.999e+09) {
                            lvi.ImageIndex = -1;
                        }
                        else if (ar.Invert ^ allowInside) {
                            //jointrange
                            if (ar.Value < ar.LowerLimit || ar.Value > ar.UpperLimit) {
                                lvi.ImageIndex = 0;
                            }
                            else {
                                lvi.ImageIndex = -1;
                            }
                        }
                        else {
                            //jointture space
                            if (ar.Value <= ar.LowerLimit || ar.Value >= ar.UpperLimit) {
                                lvi.ImageIndex = -1;
                            }
                            else {
                                lvi.ImageIndex = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception exc) {
                ExceptionHandler.HandleException(this, "UpdateValues", exc);
            }
            finally {
                lsvJointRange.ResumeLayout();
                ResumeLayout();
                lsvJointRange.Invalidate();
            }
        }

        /// <summary>
        /// Choosing the column already shown clears the help text and resets the tracker to -1, so
        /// repeated clicks toggle the text. Indices 0 to 7 map to the eight help strings. Any other
        /// index raises nothing but is still remembered, so a second identical call clears the
        /// text.
        /// </summary>
        private void ShowColumnHelpText(int column) {
            try {
                if (_iLastHelpColumn == column) {
                    _iLastHelpColumn = -1;
                    OnHelpTextChanged(string.Empty);
                    return;
                }

                switch (column) {
                    case 0:
                        OnHelpTextChanged(GRM.GetString("TXT_AXISRANGE_HLP_AXIS"));
                    break;
                    case 1:
                        OnHelpTextChanged(GRM.GetString("TXT_AXISRANGE_HLP_JMIN"));
                    break;
                    case 2:
                        OnHelpTextChanged(GRM.GetString("TXT_AXISRANGE_HLP_JMAX"));
                    break;
                    case 3:
                        OnHelpTextChanged(GRM.GetString("TXT_AXISRANGE_HLP_JCUR"));
                    break;
                    case 4:
                        OnHelpTextChanged(GRM.GetString("TXT_AXISRANGE_HLP_SMIN"));
                    break;
                    case 5:
                        OnHelpTextChanged(GRM.GetString("TXT_AXISRANGE_HLP_SMAX"));
                    break;
                    case 6:
                        OnHelpTextChanged(GRM.GetString("TXT_AXISRANGE_HLP_PMIN"));
                    break;
                    case 7:
                        OnHelpTextChanged(GRM.GetString("TXT_AXISRANGE_HLP_PMAX"));
                    break;
                    default:
                    break;
                }

                _iLastHelpColumn = column;
            }
            catch (Exception exc) {
                ExceptionHandler.HandleException(this, "ShowColumnHelpText", exc);
            }
        }

        //*****************************************************************************

        private void lsvJointRange_MouseDown(object sender, MouseEventArgs e) {
            
            try {
                base.OnMouseDown(e);

                // Hit test over the columns: each column adds its width plus 6 pixels, and help is
                // shown for the first column whose running right edge lies past the click.
                // Example: the edges fall at 66 for Axis and 148 for JMin, so a click at x 100
                // selects column 1. Clicks beyond the last edge go to the last column.
                int columnRight = 0;
                ColumnHeader column;
                for (int i = 0; i < lsvJointRange.Columns.Count; i++) {
                    column = lsvJointRange.Columns[i];
                    columnRight += column.Width + 6;    // column witdh and spacing between columns
                    if (columnRight > e.X || i == lsvJointRange.Columns.Count - 1) {
                        ShowColumnHelpText(i);
                        return;
                    }
                }

                // Reached only when the list has no columns; the loop body then never runs, and 0
                // is passed.
                ShowColumnHelpText(lsvJointRange.Columns.Count);
            }
            catch (Exception exc) {
                ExceptionHandler.HandleException(this, "lsvJointRange_MouseDown", exc);                
            }
        }

        //*****************************************************************************

        #endregion
        #region IDisposable Members

        protected override void Dispose(bool disposing) {

            // Cleanup and base disposal run only on the first call. The finally block ensures
            // base.Dispose still runs if clearing the items throws.
            if (!IsDisposed) {
                try {
                    if (disposing) {
                        if (lsvJointRange != null) { lsvJointRange.Items.Clear(); }
                        _safetyCtrl = null;
                        _marValueSet = null;
                        _sarValueSet = null;
                        if (components != null) {
                            components.Dispose();
                        }
                    }
                }
                finally {
                    base.Dispose(disposing);
                }
            }
        }

        #endregion
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {

            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof (TpsCtrlAxisRangeDetails));
            this.lsvJointRange = new ListView();
            this.colAxis = new ColumnHeader();
            this.colJMin = new ColumnHeader();
            this.colJMax = new ColumnHeader();
            this.colJCurrent = new ColumnHeader();
            this.colLower = new ColumnHeader();
            this.colUpper = new ColumnHeader();
            this.colPMin = new ColumnHeader();
            this.colPMax = new ColumnHeader();
            this.imlInfo = new ImageList();
            SuspendLayout();
            this.lsvJointRange.Columns.Add(this.colAxis);
            this.lsvJointRange.Columns.Add(this.colJMin);
            this.lsvJointRange.Columns.Add(this.colJMax);
            this.lsvJointRange.Columns.Add(this.colJCurrent);
            this.lsvJointRange.Columns.Add(this.colLower);
            this.lsvJointRange.Columns.Add(this.colUpper);
            this.lsvJointRange.Columns.Add(this.colPMin);
            this.lsvJointRange.Columns.Add(this.colPMax);
            this.lsvJointRange.Font = TpsFont.Font10b;
            this.lsvJointRange.HeaderStyle = ColumnHeaderStyle.Clickable;
            this.lsvJointRange.ItemHeigth = 27;
            this.lsvJointRange.Location = new System.Drawing.Point(3, 1);
            this.lsvJointRange.Size = new System.Drawing.Size(635, 279);
            this.lsvJointRange.SmallImageList = this.imlInfo;
            this.lsvJointRange.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
            this.lsvJointRange.TabIndex = 0;
            this.lsvJointRange.TopItemIndex = 0;
            this.lsvJointRange.View = View.Details;
            this.lsvJointRange.MouseDown += new MouseEventHandler(this.lsvJointRange_MouseDown);
            this.colAxis.HeaderSorter = null;
            this.colAxis.Text = "Axis";
            this.colAxis.TextAlign = HorizontalAlignment.Center;
            this.colAxis.Width = 60;
            this.colJMin.HeaderSorter = null;
            this.colJMin.Text = "JMin";
            this.colJMin.TextAlign = HorizontalAlignment.Right;
            this.colJMin.Width = 76;
            this.colJMax.HeaderSorter = null;
            this.colJMax.Text = "JMax";
            this.colJMax.TextAlign = HorizontalAlignment.Right;
            this.colJMax.Width = 76;
            this.colJCurrent.HeaderSorter = null;
            this.colJCurrent.Text = "JCur";
            this.colJCurrent.TextAlign = HorizontalAlignment.Right;
            this.colJCurrent.Width = 76;
            this.colLower.HeaderSorter = null;
            this.colLower.Text = "Lower";
            this.colLower.TextAlign = HorizontalAlignment.Right;
            this.colLower.Width = 76;
            this.colUpper.HeaderSorter = null;
            this.colUpper.Text = "Upper";
            this.colUpper.TextAlign = HorizontalAlignment.Right;
            this.colUpper.Width = 76;
            this.colPMin.HeaderSorter = null;
            this.colPMin.Text = "PMin";
            this.colPMin.TextAlign = HorizontalAlignment.Right;
            this.colPMin.Width = 76;
            this.colPMax.HeaderSorter = null;
            this.colPMax.Text = "PMax";
            this.colPMax.TextAlign = HorizontalAlignment.Right;
            this.colPMax.Width = 76;
            this.imlInfo.ImageSize = new System.Drawing.Size(20, 20);
            this.imlInfo.Images.Clear();
            this.imlInfo.Images.Add((System.Drawing.Image)resources.GetObject("resource"));
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(this.lsvJointRange);
            Size = new System.Drawing.Size(640, 280);
            ResumeLayout(false);
        }
        #endregion
    }
}
