/*
 * Lays out nine joint-range row controls, one per joint J1 to J9, in a vertical stack, and feeds
 * them a supervision or monitoring value set. Assigning SafetyAxisRange or MonitoredAxisRange
 * calls ActivateAxisRanges. That method disables every row, then enables and shows one row per
 * joint range whose configured boundary from the SafetyCtrl is not empty, and then repacks the
 * rows for joints 7 to 9 in AdjustExtAxRows. UpdateValues and UpdateActivation are then called to
 * push the ranges' current tracking and position values into the enabled rows. SARisViolated
 * combines the rows' violation flags using the supervision set's AllowInside rule.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TpsViewSafeMove {
    public class TpsCtrlAxesRanges : DRAVEVIO.Robotics.Tps.Windows.Forms.TpsControl 
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the nine rows created in the constructor; element i shows joint i+1, so a range
        /// with JointID n is drawn by element n-1.
        /// </summary>
        private readonly List<TpsCtrlAxisRangeCtrl> _tpsAxisRanges;
        private DRAVEVIO.Robotics.SafeMove.JointRangeSupervision.JointRangeValueSet _sarValueSet;
        private DRAVEVIO.Robotics.SafeMove.JointRangeMonitoring.JointRangeValueSet _marValueSet;
        /// <summary>
        /// Supplies per-joint safe boundaries through Config.MechUnit.JointBoundary; it must be set
        /// before a value set is assigned, because ActivateAxisRanges reads it for every range.
        /// </summary>
        private SafetyCtrl _safetyCtrl;

        #endregion
        #region Constructor/Destructor

        /// <summary>
        /// Only reached through the public constructor, which chains here first to build the rows
        /// and then stores the SafetyCtrl.
        /// </summary>
        private TpsCtrlAxesRanges()
            : base() {
            try {

                InitializeComponent();

                _tpsAxisRanges = new List<TpsCtrlAxisRangeCtrl>(9);

                // Rows are stacked 35 pixels apart: J1 at y 0, J2 at y 35, up to J9 at y 280. All
                // start disabled until a value set activates them.
                int vertical = 0;
                for (int i = 0; i < 9; i++) {
                    TpsCtrlAxisRangeCtrl item = new TpsCtrlAxisRangeCtrl(string.Format("J{0}", i + 1)) {
                        Location = new System.Drawing.Point(0, vertical),
                        Visible = i <= 6,
                        Enabled = false
                    };
                    _tpsAxisRanges.Add(item);
                    Controls.Add(item);
                    Controls.SetChildIndex(item, 0);
                    vertical += 35;
                }
            }
            catch (Exception exc) {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "TpsCtrlAxesRanges", exc);
            }
        }

        public TpsCtrlAxesRanges(SafetyCtrl ctrl)
            : this() {
            _safetyCtrl = ctrl;
        }

        #endregion
        #region Properties

        public DRAVEVIO.Robotics.SafeMove.JointRangeSupervision.JointRangeValueSet SafetyAxisRange {
            get { return _sarValueSet; }
            set {

                try {
                    _sarValueSet = value;
                    // Every row, including disabled ones, receives the supervision set before
                    // ActivateAxisRanges decides which rows are used.
                    for (int i = 0; i < _tpsAxisRanges.Count; i++) {
                        _tpsAxisRanges[i].SAR = value;
                    }
                    // A null value makes this dereference throw, and the exception is rethrown
                    // through ExceptionHandler.
                    ActivateAxisRanges(_sarValueSet.JointRanges, _sarValueSet.AllowInside);
                }
                catch (Exception exc) {
                    DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "SafetyAxisRange.set", exc);
                }
            }
        }

        public DRAVEVIO.Robotics.SafeMove.JointRangeMonitoring.JointRangeValueSet MonitoredAxisRange {
            get { return _marValueSet; }
            set {

                try {
                    _marValueSet = value;
                    // Unlike SafetyAxisRange, this setter leaves the rows' SAR property untouched,
                    // so they keep the supervision set last assigned.
                    ActivateAxisRanges(_marValueSet.JointRanges, _marValueSet.AllowInside);
                }
                catch (Exception exc) {
                    DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "MonitoredAxisRange.set", exc);
                }
            }
        }

        public bool ShowTrackingBars {
            // The getter reports only the first row's setting, which matches the others as long as
            // changes go through this setter.
            get { return _tpsAxisRanges[0].ShowTrackingBars; }
            set {

                try {
                    foreach (TpsCtrlAxisRangeCtrl tpsAxisRange in _tpsAxisRanges) {
                        tpsAxisRange.ShowTrackingBars = value;
                    }
                }
                catch (Exception exc) {
                    DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "ShowTrackingBars.set", exc);
                }
            }
        }

        /// <summary>
        /// Counts rows reporting IsViolated. When AllowInside is false, the set counts as violated
        /// only if that count equals the number of joint ranges; when it is true, one violated row
        /// is enough. Example: three ranges with two violated rows give false with AllowInside
        /// false and true with AllowInside true. Without a supervision set the result is false.
        /// </summary>
        public bool SARisViolated {
            get {
                if (SafetyAxisRange != null) {
                    int violationCounter = 0;
                    foreach (TpsCtrlAxisRangeCtrl tpsAxisRange in _tpsAxisRanges) {
                        if (tpsAxisRange.IsViolated) {
                            violationCounter++;
                        }
                    }
                    if (!SafetyAxisRange.AllowInside) {
                        if (violationCounter == _sarValueSet.JointRanges.Count) {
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

        #endregion
        #region Private Methods

        //*****************************************************************************

        private void ActivateAxisRanges(IEnumerable<DRAVEVIO.Robotics.SafeMove.AdvJointRange> axisRange, bool allowInside) {

            try {
                SuspendLayout();
                // Every row is reset to disabled first, so joints absent from the new set stay
                // inactive. Rows J7 to J9 are also hidden and reappear only if the set contains
                // them.
                for (int i = 0; i < _tpsAxisRanges.Count; i++) {
                    _tpsAxisRanges[i].Enabled = false;
                    if (i >= 6) {
                        _tpsAxisRanges[i].Visible = false;
                    }
                }

                // With no ranges the method returns here; the finally block still resumes layout,
                // but the extended rows are not repacked.
                if (axisRange == null) {
                    return;
                }

                foreach (DRAVEVIO.Robotics.SafeMove.AdvJointRange ar in axisRange) {
                    // JointID is one-based; a value outside 1 to 9 makes the indexer throw, and
                    // the exception is rethrown through ExceptionHandler.
                    TpsCtrlAxisRangeCtrl axRangeControl = _tpsAxisRanges[ar.JointID - 1];
                    DRAVEVIO.Robotics.SafeMove.JointLimit safeBoundary = _safetyCtrl.Config.MechUnit.JointBoundary(ar.JointID);
                    // A joint whose configured boundary equals JointLimit.Empty gets no visible
                    // row, even when the set lists a range for it.
                    if (safeBoundary.Equals(DRAVEVIO.Robotics.SafeMove.JointLimit.Empty)) {
                        axRangeControl.Enabled = false;
                        axRangeControl.Visible = false;
                        continue;
                    }
                    // When either tracking value has a magnitude above 8.9e+09, both are
                    // overwritten on the range object itself with the joint boundary's bounds, so
                    // later UpdateValues calls read the replaced values.
                    if (Math.Abs(ar.TrackingMin) > 8.9e+09 
                        || Math.Abs(ar.TrackingMax) > 8.9e+09) {
                        ar.TrackingMin = safeBoundary.UpperBound;
                        ar.TrackingMax = safeBoundary.LowerBound;
                    }
                    axRangeControl.AllowInside = allowInside;
                    axRangeControl.Enabled = true;
                    axRangeControl.Visible = true;
                    axRangeControl.JointBounds = safeBoundary;
                    axRangeControl.JointRange = ar;
                }

                // Runs only after the rows have been enabled and shown, because it places rows by
                // their Visible state.
                AdjustExtAxRows();                
            }
            catch (Exception exc) {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "ActivateAxisRanges", exc);
            }
            finally {
                // Layout is resumed in finally so it is restored even when an exception is
                // rethrown.
                ResumeLayout();
            }
        }

        /// <summary>
        /// Copies tracking min, tracking max and current value from each row's JointRange into its
        /// display properties. Disabled rows and rows without a range are skipped, so this is
        /// meaningful only after a value set has activated rows.
        /// </summary>
        public void UpdateValues() {

            try {
                foreach (TpsCtrlAxisRangeCtrl axRangeControl in _tpsAxisRanges) {
                    if (axRangeControl != null && axRangeControl.JointRange != null && axRangeControl.Enabled) {
                        axRangeControl.TrackingMinValue = axRangeControl.JointRange.TrackingMin;
                        axRangeControl.TrackingMaxValue = axRangeControl.JointRange.TrackingMax;
                        axRangeControl.Value = axRangeControl.JointRange.Value;
                    }
                }
            }
            catch (Exception exc) {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "UpdateValues", exc);
            }
        }

        /// <summary>
        /// Asks each enabled row that has a range to refresh its position slider, using the same
        /// filter as UpdateValues.
        /// </summary>
        public void UpdateActivation() {

            try {
                foreach (TpsCtrlAxisRangeCtrl axRangeControl in _tpsAxisRanges) {
                    if (axRangeControl != null && axRangeControl.JointRange != null && axRangeControl.Enabled) {
                        axRangeControl.UpdatePositionSlider();
                    }
                }
            }
            catch (Exception exc) {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "UpdateActivation", exc);
            }
        }

        /// <summary>
        /// Packs the visible rows for J7 to J9 directly under the six fixed rows, 35 pixels apart,
        /// so hidden joints leave no gap. With only J7 and J9 visible, J7 goes to y 210 and J9 to y
        /// 245. When all three are visible, J9 is moved beside J8 and both get half the client
        /// width minus 5: for a width of 640 and rows at x 0 that is 315 each, with J9 starting at
        /// x 325.
        /// </summary>
        private void AdjustExtAxRows() {
            try {
                int rowNr = 6;
                for (int i = 7; i <= 9; i++) {
                    if (_tpsAxisRanges[i - 1].Visible) {
                        _tpsAxisRanges[i - 1].Location = new System.Drawing.Point(_tpsAxisRanges[0].Location.X, rowNr * 35);
                        rowNr++;
                        if (rowNr == 9) {
                            int width = (ClientSize.Width - _tpsAxisRanges[0].Location.X) / 2 - 5;
                            _tpsAxisRanges[8].Location = new System.Drawing.Point(_tpsAxisRanges[0].Location.X + width + 10, _tpsAxisRanges[7].Location.Y);
                            // The split rows take their height from J7 so they keep the normal row
                            // height.
                            _tpsAxisRanges[7].ClientSize = new System.Drawing.Size(width, _tpsAxisRanges[6].ClientSize.Height);
                            _tpsAxisRanges[8].ClientSize = _tpsAxisRanges[7].ClientSize;
                        }
                    }
                }

            }
            catch (Exception exc) {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException(this, "AdjustExtAxRows", exc);
            }
        }

        //*****************************************************************************

        #endregion
        #region IDisposable Members

        protected override void Dispose(bool disposing) {

            // Rows are disposed and the list cleared only on the first explicit disposal. Errors
            // during that cleanup are handled rather than rethrown, so components and the base
            // class are still disposed.
            if (!IsDisposed) {
                if (disposing) {
                    try {
                        if (_tpsAxisRanges != null) {
                            foreach (TpsCtrlAxisRangeCtrl axRangeControl in _tpsAxisRanges) {
                                axRangeControl.Dispose();
                            }
                            _tpsAxisRanges.Clear();
                        }
                        _sarValueSet = null;
                        _marValueSet = null;
                        _safetyCtrl = null;
                    }
                    catch (Exception exc) {
                        DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.HandleException(this, "Dispose", exc);
                    }
                    if (components != null) {
                        components.Dispose();
                    }
                }
            }

            // Runs on every call, including repeated ones after the control is already disposed.
            base.Dispose(disposing);
        }

        #endregion
        #region Component Designer generated code

        /// <summary>
        /// Makes the control a white 640 by 280 surface; the rows are added afterwards by the
        /// constructor.
        /// </summary>
        private void InitializeComponent() {

            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = System.Drawing.Color.White;
            Size = new System.Drawing.Size(640, 280);
            ResumeLayout(false);
        }

        #endregion
    }
}
