/*
 * Draws one robot axis as a horizontal range bar with a marker for the current value, optional
 * tracking markers for the lowest and highest values reached, and an inner span for the limit
 * range. JointBounds sets the display range and JointRange sets the limits, tracking values,
 * inversion, value and activation; Value then moves the marker during operation. InitRangeControl
 * turns the display range and the outer panel's width into a shared scale factor that
 * PixelPosition and GetValuePosition use, so it must run again after the bounds or the size
 * change. UpdatePositionSlider colours the marker red, green or silver, and IsViolated reads that
 * colour back.
 */
using System;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Resources;
using System.Drawing;
using System.Windows.Forms;

namespace TpsViewSafeMove
{
/// <summary>
/// Only the constructor that takes a name is public, so every instance gets an axis label before
/// use.
/// </summary>
public class TpsCtrlAxisRangeCtrl : TpsControl
{
    private DRAVEVIO.Robotics.Tps.Windows.Forms.CheckBox chkActivated;
    private TpsLabel lblAxis;
    private TpsLabel lblValue;
    /// <summary>
    /// panRangeFrame is a black frame holding panOuterRange, which holds panInnerRange; panPosition
    /// is a black marker holding panPositionInside, whose colour shows the status.
    /// </summary>
    private Panel panOuterRange;
    private Panel panInnerRange;
    private Panel panPosition;
    private Panel panPositionInside;
    private Panel panRangeFrame;
    /// <summary>
    /// The tracking markers sit in the strip above the frame and are centred on their values
    /// horizontally.
    /// </summary>
    private DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox picTrackingMin;
    private DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox picTrackingMax;
    private System.ComponentModel.IContainer components;

    //! True when axis limit control has been first activated
    private bool _bActivated;

    //! The range to the axis limit control
    private DRAVEVIO.Robotics.SafeMove.AdvJointRange _jointRange;

    //! The minimum value displayed
    private double _dblMinValue;

    //! The minimum limit value displayed
    private double _dblMinLimitValue;

    //! The maximum limit value displayed
    private double _dblMaxLimitValue;

    //! The minimum tracking value displayed
    private double _dblTrackingMinValue;

    //! The maximum tracking value displayed
    private double _dblTrackingMaxValue;

    //! True when range is inverted
    private bool _bRangeInverted;

    //! Scalefactor
    private double _dblScaleFactor;

    //! Show tracking bars
    private bool _bShowTrackingBars;

    //! True when safety running
    private bool _bSafetyActive;

    //! Reference to SAR test result value set
    private DRAVEVIO.Robotics.SafeMove.JointRangeSupervision.JointRangeValueSet _set;

    //! True when allow inside
    private bool _bAllowInside = false;

    /// <summary>
    /// In each state the forbidden and allowed colours are kept apart, so the bar still shows which
    /// side is which when the range is greyed out.
    /// </summary>
    private readonly Color _colorForbiddenDisabled = Color.DarkGray;
    private readonly Color _colorAllowedDisabled = Color.Gray;
    private readonly Color _colorForbiddenRange = Color.Yellow;
    private readonly Color _colorAllowedRange = Color.DarkBlue;

    //! The maximum value displayed
    private double _dblMaxValue = 100.0;

    //! The value displayed
    private double _dblValue = 50.0;



    /// <summary>
    /// Default constructor
    /// </summary>
    private TpsCtrlAxisRangeCtrl()
    {
        try
        {

            InitializeComponent();

            _bActivated = false;
            chkActivated.Enabled = true;
            chkActivated.Visible = true;
            base.Text = "";
            lblValue.Text = "0";
            _dblValue = 0.0;
            _dblMaxValue = 180.0;
            _dblMinValue = -180.0;
            _dblMaxLimitValue = 180.0;
            _dblMinLimitValue = -180.0;
            _dblScaleFactor = 1;
            // The tracking values start crossed, with the maximum at -180 and the minimum at 180.
            _dblTrackingMaxValue = _dblMinValue;
            _dblTrackingMinValue = _dblMaxValue;
            // The field starts false, so this setter runs; because _bActivated is still false, it
            // leaves both markers hidden.
            ShowTrackingBars = true;
            picTrackingMin.Visible = false;
            picTrackingMax.Visible = false;
            picTrackingMin.BackColor = Color.Transparent;
            picTrackingMax.BackColor = Color.Transparent;

            SAR = null;

            // _bActivated is false here, so this takes the greyed-out branch and sets the marker
            // to DimGray.
            SetRangeColors();
        }
        catch (Exception e)
        {
            ExceptionHandler.ReThrowException(this, "TpsCtrlAxisRangeCtrl", e);
        }
    }

    /// <summary>
    /// Constructor with axis name
    /// </summary>
    public TpsCtrlAxisRangeCtrl(string name)
        : this()
    {
        // This uses the private Text setter, which writes the name to both the base text and
        // lblAxis.
        this.Text = name;
    }

    /// <summary>
    /// Reference to SAR test results.
    /// </summary>
    public DRAVEVIO.Robotics.SafeMove.JointRangeSupervision.JointRangeValueSet SAR
    {
        get
        {
            return this._set;
        }
        set
        {
            this._set = value;
        }
    }

    //! Activated
    private bool Activated
    {
        set
        {
            try
            {
                if (value == _bActivated)
                    return;

                _bActivated = value;
                // The flag is written into the shared AdvJointRange object, so the caller's object
                // follows clicks on the checkbox or label.
                if (_jointRange != null)
                    _jointRange.Activated = value;

                // Checking the box fires CheckStateChanged, which sets Activated again with the
                // same value; because _bActivated was already updated, that nested call stops at
                // the early return.
                chkActivated.Checked = value;

                if (value == true)
                {
                    panInnerRange.Visible = true;
                    panPosition.Left = GetValuePosition(_dblValue);
                    lblValue.Text = _dblValue.ToString("f1");
                }

                // The tracking markers are visible only when the range is active and
                // ShowTrackingBars is true.
                if (_bShowTrackingBars == false)
                {
                    picTrackingMax.Visible = false;
                    picTrackingMin.Visible = false;
                }
                else
                {
                    picTrackingMax.Visible = value;
                    picTrackingMin.Visible = value;
                }

                lblValue.Visible = value;

                // When active, SetRangeColors picks the live palette and recolours the marker;
                // when inactive, it picks the grey palette.
                SetRangeColors();
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "Activated.set", exc);
            }
        }
    }

    /// <summary>
    /// Setting AllowInside does not redraw; the new value takes effect at the next SetRangeColors
    /// or UpdatePositionSlider call.
    /// </summary>
    public bool AllowInside
    {
        set
        {
            _bAllowInside = value;
        }
        private get
        {
            return _bAllowInside;
        }
    }

    //! True when range inverted
    private bool RangeInverted
    {
        set
        {
            try
            {
                // The range is recoloured only when the flag actually changes.
                if (_bRangeInverted == value)
                    return;

                _bRangeInverted = value;
                SetRangeColors();
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "RangeInverted.set", exc);
            }
        }
    }

    /// <summary>
    /// Enable or disable control
    /// </summary>
    public bool Enabled
    {
        get
        {
            return base.Enabled;
        }
        set
        {
            try
            {
                // The base flag is set first, so the SetRangeColors call inside Activated already
                // sees the new enabled state.
                base.Enabled = value;
                // Enabling the control also activates the range, and disabling deactivates it;
                // either way the change is written through to _jointRange.Activated.
                Activated = value;
                lblValue.Visible = value;
                chkActivated.Visible = value;
                panInnerRange.Visible = value;
                panPosition.Visible = value;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "Enabled.set", exc);
            }
        }
    }

    /// <summary>
    /// Set axis text
    /// </summary>
    private new string Text
    {
        set
        {
            base.Text = value;
            lblAxis.Text = value;
        }
    }

    /// <summary>
    /// Set safety range in range control.
    /// </summary>
    public DRAVEVIO.Robotics.SafeMove.JointLimit JointBounds
    {
        set
        {
            try
            {
                // Maximum is set before Minimum; if the new maximum lies below the old minimum,
                // the minimum is pulled down to it before the real minimum arrives.
                Maximum = value.UpperBound;
                Minimum = value.LowerBound;
                // The scale factor and every pixel position are recomputed for the new display
                // range.
                InitRangeControl();
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "JointBounds.set", exc);
            }
        }
    }


    //! RangeMinimum
    private double Minimum
    {
        get
        {
            return _dblMinValue;
        }
        set
        {
            try
            {
                // Changes smaller than 1.0 are ignored; for example, moving from -180 to -179.5
                // leaves the minimum at -180.
                if (Math.Abs(_dblMinValue - value) < 1.0)
                    return;
                _dblMinValue = value;
                // This keeps minimum <= maximum by raising the maximum to match the new minimum.
                if (_dblMinValue > _dblMaxValue)
                    _dblMaxValue = value;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "Minimum.set", exc);
            }
        }
    }

    //! RangeMaximum
    private double Maximum
    {
        get
        {
            return _dblMaxValue;
        }
        set
        {
            try
            {
                if (Math.Abs(_dblMaxValue - value) < 1.0)
                    return;
                _dblMaxValue = value;
                if (_dblMinValue > _dblMaxValue)
                    _dblMinValue = value;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "Maximum.set", exc);
            }
        }
    }

    /// <summary>
    /// Range limit control
    /// </summary>
    public DRAVEVIO.Robotics.SafeMove.AdvJointRange JointRange
    {
        get
        {
            return _jointRange;
        }
        set
        {
            try
            {
                _jointRange = value;

                MaxLimit = value.UpperLimit;
                MinLimit = value.LowerLimit;
                // A tracking value at or beyond ±8.999e+009 counts as not yet recorded and is
                // replaced in the caller's object itself: the maximum becomes the display minimum
                // and the minimum becomes the display maximum.
                if (value.TrackingMax >= 8.999e+009 || value.TrackingMax <= -8.999e+009)
                {
                    value.TrackingMax = Minimum;
                }
                if (value.TrackingMin >= 8.999e+009 || value.TrackingMin <= -8.999e+009)
                {
                    value.TrackingMin =  Maximum;
                }
                TrackingMaxValue = value.TrackingMax;
                TrackingMinValue = value.TrackingMin;
                RangeInverted = value.Invert;
                // Value is applied before Activated, so it is accepted or ignored according to the
                // activation state the control had before this call.
                Value = value.Value;
                Activated = value.Activated;
                InitRangeControl();
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "JointRange.set", exc);
            }
        }
    }

    /// <summary>
    /// Set MaxLimit
    /// </summary>
    private double MaxLimit
    {
        set
        {
            try
            {
                // Same 1.0 deadband as the display bounds; the limits are clamped into the display
                // range later, in InitRangeControl.
                if (Math.Abs(_dblMaxLimitValue - value) < 1.0)
                    return;
                _dblMaxLimitValue = value;
                if (_dblMinLimitValue > _dblMaxLimitValue)
                    _dblMinLimitValue = value;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "MaxLimit.set", exc);
            }
        }
    }

    /// <summary>
    /// Set MinLimit
    /// </summary>
    private double MinLimit
    {
        set
        {
            try
            {
                if (Math.Abs(_dblMinLimitValue - value) < 1.0)
                    return;
                _dblMinLimitValue = value;
                // This keeps the minimum limit <= the maximum limit by raising the maximum to
                // match.
                if (_dblMinLimitValue > _dblMaxLimitValue)
                    _dblMaxLimitValue = value;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "MinLimit.set", exc);
            }
        }
    }

    /// <summary>
    /// Set value
    /// </summary>
    public double Value
    {
        set
        {
            try
            {
                // While the control is disabled or inactive, incoming values are dropped and the
                // marker stays where it was.
                if (this.Enabled && _bActivated)
                {
                    // A value at or beyond ±8.999e+009 disables the whole control; through the
                    // Enabled setter this also deactivates the range and hides the marker.
                    if (value < -8.999e+009 || value > 8.999e+009)
                    {
                        this.Enabled = false;
                        return;
                    }

                    // The move is skipped when the new value is within 0.02 of the shown one, or
                    // when the new value lies outside [minimum, maximum]. In those cases only a
                    // change in the safety state of the value set triggers a recolour.
                    if (!(!_bActivated || Math.Abs(_dblValue - value) < 0.02 || value > _dblMaxValue || value < _dblMinValue))
                    {
                    // The field is updated before UpdatePositionSlider, so the red or green test
                    // uses the new value.
                    _dblValue = value;
                    panPosition.Left = GetValuePosition(_dblValue);
                    lblValue.Text = _dblValue.ToString("f1");
                    UpdatePositionSlider();
                    }
                    else if (_set != null)
                    {
                    if (_set.Activated != _bSafetyActive)
                        UpdatePositionSlider();
                }
            }
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "Value.set", exc);
            }
        }
    }


    //! Tracking value maximum
    public double TrackingMaxValue
    {
        get
        {
            return _dblTrackingMaxValue;
        }
        set
        {
            try
            {
                // Changes smaller than 1.0 are ignored, like the range bounds.
                if (Math.Abs(_dblTrackingMaxValue - value) < 1.0)
                    return;
                // A value below the display minimum snaps to the display maximum rather than the
                // minimum; with -180..180, -200 becomes 180, while 200 is clamped to 180.
                if (value < _dblMinValue)
                    _dblTrackingMaxValue = _dblMaxValue;
                else
                    _dblTrackingMaxValue = value > _dblMaxValue ? _dblMaxValue : value;
                // The marker is shown here even when the range is inactive; only the Activated and
                // ShowTrackingBars setters tie its visibility to activation.
                if (_bShowTrackingBars)
                {
                    picTrackingMax.Visible = true;
                    picTrackingMax.Left = PixelPosition(_dblTrackingMaxValue) - picTrackingMax.Width / 2;
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "TrackingMaxValue.set", exc);
            }
        }
    }

    //! Tracking value minimum
    public double TrackingMinValue
    {
        get
        {
            return _dblTrackingMinValue;
        }
        set
        {
            try
            {
                if (Math.Abs(_dblTrackingMinValue - value) < 1.0)
                    return;
                // A value above the display maximum snaps to that maximum, and a value below the
                // minimum is clamped to the minimum; with -180..180, both 200 and 180 give 180.
                if (value > _dblMaxValue)
                    _dblTrackingMinValue = _dblMaxValue;
                else
                    _dblTrackingMinValue = value < _dblMinValue ? _dblMinValue : value;
                if (_bShowTrackingBars)
                {
                    picTrackingMin.Visible = true;
                    picTrackingMin.Left = PixelPosition(_dblTrackingMinValue) - picTrackingMin.Width / 2;
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "TrackingMinValue.set", exc);
            }
        }
    }

    //! True when show tracking bars
    public bool ShowTrackingBars
    {
        get
        {
            return _bShowTrackingBars;
        }
        set
        {
            try
            {
                if (_bShowTrackingBars == value)
                    return;

                _bShowTrackingBars = value;
                // Turning the bars on shows them only while the range is active.
                picTrackingMax.Visible = !_bActivated ? false : value;
                picTrackingMin.Visible = !_bActivated ? false : value;
                // The positions are recomputed only when the bars are turned on, because hidden
                // markers need no placement.
                if (!value)
                    return;
                picTrackingMin.Left = PixelPosition(_dblTrackingMinValue) - picTrackingMin.Width / 2;
                picTrackingMax.Left = PixelPosition(_dblTrackingMaxValue) - picTrackingMax.Width / 2;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "ShowTrackingBars.set", exc);
            }
        }
    }

    /// <summary>
    /// Check if restricted area has been violated.
    /// </summary>
    public bool IsViolated
    {
        get
        {
            // A hidden or disabled control never reports a violation, whatever colour its marker
            // last had.
            if (!Visible || !Enabled)
                return false;
            // The marker colour is the only record of a violation; red is set only by
            // UpdatePositionSlider.
            return panPositionInside.BackColor == Color.Red;
        }
    }

    /// <summary>
    /// Check status change
    /// </summary>
    private void chkEnabled_CheckStateChanged(object sender, EventArgs e)
    {
        try
        {
            // When the Activated setter itself changed the checkbox, this call finds the same
            // value and returns at once.
            Activated = chkActivated.Checked;
        }
        catch (Exception exc)
        {
            ExceptionHandler.HandleException(this, "chkEnabled_CheckStateChanged", exc);
        }
    }

    private void lblAxis_Click(object sender, EventArgs e)
    {
        try
        {
            // Toggling through the setter also updates the checkbox, whose change event then
            // re-enters with the same value and stops.
            Activated = !_bActivated;
        }
        catch (Exception exc)
        {
            ExceptionHandler.HandleException(this, "lblAxis_Click", exc);
        }        
    }

    /// <summary>
    ///  Update slider when SMA status changed.
    /// This method assumes that range has been activated.
    /// </summary>
    public void UpdatePositionSlider()
    {
        try
        {
            // The marker is coloured only when the control is enabled, the range is active, and a
            // joint range is attached and active; otherwise it falls through to silver.
            if (Enabled && _bActivated && (_jointRange != null && _jointRange.Activated))
            {
                // With no value set attached, supervision is treated as running.
                if (_set == null || _set.Activated)
                {
                    // _bSafetyActive stays true only on this branch; the Value setter compares it
                    // with _set.Activated to decide whether to recolour.
                    _bSafetyActive = true;
                    // When exactly one of inversion and AllowInside is true, the limit span is the
                    // allowed zone and the boundaries count as inside; with limits -90..90, a
                    // value of 90 is green and 95 is red.
                    if (_bRangeInverted ^ AllowInside)
                    {
                        if (_dblValue < _dblMinLimitValue || _dblValue > _dblMaxLimitValue)
                        {
                            panPositionInside.BackColor = Color.Red;
                        }
                        else
                        {
                            panPositionInside.BackColor = Color.LimeGreen;
                        }

                    }
                    else
                    {
                        _bSafetyActive = false;
                        // Otherwise the span is forbidden and the boundaries count as allowed;
                        // with limits -90..90, 0 is red while -90 and 90 are green.
                        if (_dblValue <= _dblMinLimitValue || _dblValue >= _dblMaxLimitValue)
                        {
                            panPositionInside.BackColor = Color.LimeGreen;
                        }
                        else
                        {
                            panPositionInside.BackColor = Color.Red;
                        }
                    }
                    // Returning here keeps the silver fallback below from overwriting the colour
                    // just set.
                    return;
                }
            }

            _bSafetyActive = false;
            panPositionInside.BackColor = Color.Silver;
        }
        catch (Exception exc)
        {
            ExceptionHandler.HandleException(this, "UpdatePositionSlider", exc);
        }
    }

    //! Set range colors
    private void SetRangeColors()
    {
        try
        {
            // The same exclusive-or as in UpdatePositionSlider: true means the inner span is the
            // allowed zone.
            bool DisplayAllowInside = _bRangeInverted ^ AllowInside;
            if (Enabled && _bActivated)
            {
                // The inner panel is a child of the outer one and covers it, so the outer colour
                // shows only outside the limit span.
                panOuterRange.BackColor = DisplayAllowInside ? _colorForbiddenRange : _colorAllowedRange;
                panInnerRange.BackColor = DisplayAllowInside ? _colorAllowedRange : _colorForbiddenRange;
                UpdatePositionSlider();
                return;
            }
            panOuterRange.BackColor = DisplayAllowInside ? _colorForbiddenDisabled : _colorAllowedDisabled;
            panInnerRange.BackColor = DisplayAllowInside ? _colorAllowedDisabled : _colorForbiddenDisabled;
            // An inactive marker is DimGray, and IsViolated reports no violation for it.
            panPositionInside.BackColor = Color.DimGray;
            lblValue.Text = "0.0";
            // When inactive, the label and marker are reset to zero, though the stored _dblValue
            // is kept.
            panPosition.Left = GetValuePosition(0.0);
        }
        catch (Exception exc)
        {
            ExceptionHandler.ReThrowException(this, "SetRangeColors", exc);
        }
    }

    /// <summary>
    /// Initialize ranges
    /// </summary>
    private void InitRangeControl()
    {
        try
        {
            // The scale is pixels per unit; an outer width of 498 over -180..180 gives 498 / 360 ≈
            // 1.383.
            _dblScaleFactor = (double)panOuterRange.Width / (_dblMaxValue - _dblMinValue);
            // Limits outside the display range are clamped into it; this writes the stored limit
            // fields.
            if (_dblMinLimitValue < _dblMinValue)
                _dblMinLimitValue = _dblMinValue;
            if (_dblMaxLimitValue > _dblMaxValue)
                _dblMaxLimitValue = _dblMaxValue;
            // With limits -90..90 at scale 1.383, the width is round(180 × 1.383) = 249 and the
            // offset below is (int)124.5 = 124.
            int width = (int)Math.Round((_dblMaxLimitValue - _dblMinLimitValue) * _dblScaleFactor);
            // A negative width becomes 1, so the inner panel never gets a negative size from this
            // step.
            if (width < 0)
                width = 1;
            int innerOffset = (int)((_dblMinLimitValue - _dblMinValue) * _dblScaleFactor);
            if (innerOffset < 0)
                innerOffset = 0;
            // The width is cut so the inner span ends at the outer panel's right edge.
            if (innerOffset + width > panOuterRange.Width)
                width = panOuterRange.Width - innerOffset;
            panInnerRange.Location = new Point(innerOffset, 0);
            panInnerRange.Size = new Size(width, panOuterRange.Height);
            // Every marker and the label are repositioned with the new scale before the recolour.
            panPosition.Left = GetValuePosition(_dblValue);
            picTrackingMin.Left = PixelPosition(_dblTrackingMinValue) - picTrackingMin.Width / 2;
            picTrackingMax.Left = PixelPosition(_dblTrackingMaxValue) - picTrackingMax.Width / 2;
            lblValue.Text = _dblValue.ToString("f1");
            SetRangeColors();
        }
        catch (Exception exc)
        {
            ExceptionHandler.ReThrowException(this, "InitializeRanges", exc);
        }
    }

    //! Return Position in slider corresponding to value
    private int GetValuePosition(double value)
    {
        int markerLeft;
        try
        {
            // The marker is centred on the value's pixel by shifting it left by half its width.
            int centredLeft = PixelPosition(value) - panPosition.Width / 2;
            // A centred marker that would start left of panOuterRange.Left is clamped to that
            // value.
            markerLeft = centredLeft < panOuterRange.Left ? panOuterRange.Left : centredLeft;
        }
        catch (Exception exc)
        {
            ExceptionHandler.ReThrowException(this, "GetValuePosition", exc);
            // If the exception handler returns instead of throwing, 0 is used as the position.
            markerLeft = 0;
        }
        return markerLeft;
    }

    //! Calculate pixel position for given value
    private int PixelPosition(double value)
    {
        int pixel;
        try
        {
            // The value is clamped to the display range, so the result never passes the ends of
            // the bar.
            if (value < _dblMinValue)
                value = _dblMinValue;
            if (value > _dblMaxValue)
                value = _dblMaxValue;
            // The offset is value - min. Example: -180..180 at 1.383 maps 0 to frame.Left + 249.
            pixel = panRangeFrame.Left + Convert.ToInt32((value - _dblMinValue) * _dblScaleFactor);
        }
        catch (Exception exc)
        {
            ExceptionHandler.ReThrowException(this, "PixelPosition", exc);
            pixel = 0;
        }
        return pixel;
    }


    /// <summary>
    /// Clean up any resources being used
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // A second Dispose call returns at once.
        if (IsDisposed)
            return;
        try
        {
            if (disposing)
            {
                try
                {
                    // Only the reference to the shared AdvJointRange is dropped; that object
                    // itself is not disposed.
                    _jointRange = null;
                }
                catch (Exception exc)
                {
                    ExceptionHandler.HandleException(this, "Dispose", exc);
                }
                if (components != null)
                    components.Dispose();
            }
        }
        finally
        {
            // The base class is always disposed, even if cleanup above throws.
            base.Dispose(disposing);
        }
    }

    //! Resize control
    protected override void OnResize(EventArgs e)
    {
        try
        {
            base.OnResize(e);
            // The strip above the frame is kept for the tracking markers; a 34-pixel-high control
            // with 8-pixel markers gives a frame height of 22.
            int height = ClientSize.Height - picTrackingMin.Size.Height - 4;
            // A width of 130 pixels is kept for the checkbox and axis label on the left and the
            // value label on the right.
            panRangeFrame.Size = new Size(ClientSize.Width - 130, height);
            // The outer range is 2 pixels smaller than the frame, leaving a 1-pixel black border
            // because it sits at (1, 1).
            panOuterRange.Width = panRangeFrame.Width - 2;
            panOuterRange.Height = panRangeFrame.Height - 2;
            // The inner panel is reset to cover the whole outer panel; InitRangeControl then cuts
            // it back to the limit span.
            panInnerRange.Location = panOuterRange.Location;
            panInnerRange.Size = panOuterRange.Size;
            lblValue.Left = ClientSize.Width - lblValue.Width - 2;
            // The marker is 2 pixels taller than the frame, and its coloured inner panel leaves a
            // 1-pixel black edge at top and bottom.
            panPosition.Height = panRangeFrame.Height + 2;
            panPositionInside.Height = panPosition.Height - 2;
            // A resize changes the outer width and therefore the scale factor, so every position
            // must be recomputed.
            InitRangeControl();
        }
        catch (Exception exc)
        {
            ExceptionHandler.HandleException(this, "OnResize", exc);
        }
    }
    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TpsCtrlAxisRangeCtrl));
        this.lblAxis = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
        this.chkActivated = new DRAVEVIO.Robotics.Tps.Windows.Forms.CheckBox();
        this.lblValue = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
        this.panOuterRange = new System.Windows.Forms.Panel();
        this.panInnerRange = new System.Windows.Forms.Panel();
        this.panPosition = new System.Windows.Forms.Panel();
        this.panPositionInside = new System.Windows.Forms.Panel();
        this.picTrackingMin = new DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox();
        this.picTrackingMax = new DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox();
        this.panRangeFrame = new System.Windows.Forms.Panel();
        this.panOuterRange.SuspendLayout();
        this.panPosition.SuspendLayout();
        this.panRangeFrame.SuspendLayout();
        this.SuspendLayout();
        // 
        // lblAxis
        // 
        this.lblAxis.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
        this.lblAxis.Location = new System.Drawing.Point(35, 7);
        this.lblAxis.Size = new System.Drawing.Size(40, 24);
        this.lblAxis.TabIndex = 6;
        this.lblAxis.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
        this.lblAxis.Title = "J1";
        this.lblAxis.Click += new System.EventHandler(this.lblAxis_Click);
        // 
        // chkActivated
        // 
        this.chkActivated.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
        this.chkActivated.Location = new System.Drawing.Point(3, 4);
        this.chkActivated.Size = new System.Drawing.Size(28, 28);
        this.chkActivated.TabIndex = 5;
        this.chkActivated.Text = "";
        this.chkActivated.CheckStateChanged += new System.EventHandler(this.chkEnabled_CheckStateChanged);
        // 
        // lblValue
        // 
        this.lblValue.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
        this.lblValue.Location = new System.Drawing.Point(560, 11);
        this.lblValue.Size = new System.Drawing.Size(80, 18);
        this.lblValue.TabIndex = 7;
        this.lblValue.TextAlignment = System.Drawing.ContentAlignment.TopRight;
        this.lblValue.Title = "-10000.2";
        this.lblValue.WordWrap = true;
        // 
        // panOuterRange
        // 
        this.panOuterRange.Controls.Add(this.panInnerRange);
        this.panOuterRange.Location = new System.Drawing.Point(1, 1);
        this.panOuterRange.Name = "panOuterRange";
        this.panOuterRange.Size = new System.Drawing.Size(498, 21);
        // 
        // panInnerRange
        // 
        this.panInnerRange.BackColor = System.Drawing.Color.DarkBlue;
        this.panInnerRange.Location = new System.Drawing.Point(0, 0);
        this.panInnerRange.Name = "panInnerRange";
        this.panInnerRange.Size = new System.Drawing.Size(498, 21);
        // 
        // panPosition
        // 
        this.panPosition.BackColor = System.Drawing.Color.Black;
        this.panPosition.Controls.Add(this.panPositionInside);
        this.panPosition.Location = new System.Drawing.Point(221, 8);
        this.panPosition.Name = "panPosition";
        this.panPosition.Size = new System.Drawing.Size(20, 25);
        // 
        // panPositionInside
        // 
        this.panPositionInside.BackColor = System.Drawing.Color.Lime;
        this.panPositionInside.Location = new System.Drawing.Point(1, 1);
        this.panPositionInside.Name = "panPositionInside";
        this.panPositionInside.Size = new System.Drawing.Size(18, 23);
        // 
        // picTrackingMin
        // 
        this.picTrackingMin.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
        this.picTrackingMin.Image = ((System.Drawing.Image)(resources.GetObject("picTrackingMin.Image")));
        this.picTrackingMin.Location = new System.Drawing.Point(60, 0);
        this.picTrackingMin.Size = new System.Drawing.Size(12, 8);
        this.picTrackingMin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
        this.picTrackingMin.TabIndex = 8;
        // 
        // picTrackingMax
        // 
        this.picTrackingMax.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
        this.picTrackingMax.Image = ((System.Drawing.Image)(resources.GetObject("picTrackingMax.Image")));
        this.picTrackingMax.Location = new System.Drawing.Point(500, 0);
        this.picTrackingMax.Size = new System.Drawing.Size(12, 8);
        this.picTrackingMax.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
        this.picTrackingMax.TabIndex = 9;
        // 
        // panRangeFrame
        // 
        this.panRangeFrame.BackColor = System.Drawing.Color.Black;
        this.panRangeFrame.Controls.Add(this.panOuterRange);
        this.panRangeFrame.Location = new System.Drawing.Point(60, 9);
        this.panRangeFrame.Name = "panRangeFrame";
        this.panRangeFrame.Size = new System.Drawing.Size(500, 23);
        // 
        // TpsCtrlAxisRangeCtrl
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.Controls.Add(this.picTrackingMax);
        this.Controls.Add(this.picTrackingMin);
        this.Controls.Add(this.panPosition);
        this.Controls.Add(this.chkActivated);
        this.Controls.Add(this.panRangeFrame);
        this.Controls.Add(this.lblAxis);
        this.Controls.Add(this.lblValue);
        this.Size = new System.Drawing.Size(640, 34);
        this.panOuterRange.ResumeLayout(false);
        this.panPosition.ResumeLayout(false);
        this.panRangeFrame.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    #endregion
}
}
