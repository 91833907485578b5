/*
 * Shows one controller I/O signal as a list view row, whose image index follows the signal value.
 * The constructors fetch the signal by name from the controller singleton and set the initial
 * image. Activate subscribes to the signal's Changed event and refreshes the item, while
 * Deactivate and Dispose unsubscribe. Change notifications arriving off the GUI thread are
 * re-invoked on the list view's thread before the image is updated.
 */
using System;

using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;

using DRAVEVIO.Robotics.Tps.Resources;

using Forms = DRAVEVIO.Robotics.Tps.Windows.Forms;
using Taf = DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Helper;


namespace TpsViewSafeMove
{
    /// <summary>
    /// SignalListViewItem represents a signal specific item that is to be
    /// part of a list view.
    /// </summary>
    internal sealed class SignalListViewItem : Forms.ListViewItem, Taf.ITpsViewActivation
    {
        private Signal _signal;
        private DRAVEVIOController _dravevioCtrl;
        private readonly string _strInfoText;
        private readonly int _iInvertValue;
        private readonly int _iImageOffset;


        public SignalListViewItem(string signalName, string text)
            : this(signalName, text, string.Empty)
        {
        }


        public SignalListViewItem(string signalName, string text, string info)
            : this(signalName, text, info, false)
        {
        }


        public SignalListViewItem(string signalName, string text, string info, bool invert)
            : this(signalName, text, info, invert, 0)
        {
        }


        /// <summary>
        /// The shorter constructors chain here with defaults: the signal name as the text, no info
        /// text, no inversion and an image offset of 0.
        /// </summary>
        public SignalListViewItem(string signalName, string text, string info, bool invert, int imageOffset)
        {
            try
            {
                _dravevioCtrl = DRAVEVIOController.GetInstance();
                _signal = _dravevioCtrl.GetSignal(signalName);
                _strInfoText = info;
                _iImageOffset = imageOffset;

                // An empty text falls back to the signal name.
                base.Text = (text == string.Empty) ? signalName : text;

                _iInvertValue = (invert) ? 1 : 0;

                // An unknown signal name leaves _signal null and shows no image; such an item
                // never subscribes to changes, and SignalValue returns 0.
                if (_signal == null)
                    base.ImageIndex = -1;
                else
                    this.UpDateValue();
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "SignalListViewItem", exc);
            }
        }


        #region NodeUpDate
        /// <summary>
        /// Updates the list view item according to the current signal value.
        /// </summary>
        private void UpDateValue()
        {
            try
            {
                // The image index is |value - invert| + offset. For example, with inversion (1)
                // and an offset of 2, a value of 1 gives image 2 and a value of 0 gives image 3;
                // without inversion these become 3 and 2.
                this.ImageIndex = Math.Abs(this.SignalValue - _iInvertValue) + _iImageOffset;

                // update list view via control's method, which updates
                // in UI thread
                if (this.ListView != null)
                    this.ListView.Invalidate();
            }
            catch (NullReferenceException exc)
            {
                ExceptionHandler.HandleException(this, "UpDateValue", exc);
            }
            catch (ObjectDisposedException exc)
            {
                // A disposed object is only traced, not reported, since a notification can arrive
                // while the item or its list is being torn down.
                ExceptionHandler.TraceHandledSystemExceptions(this, "UpDateValue", exc);
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this, "UpDateValue", exc);
            }
        }
        #endregion


        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (_signal != null)
                    {
                        // The handler is removed before the signal is disposed, so no change
                        // callback reaches an item whose signal has been released.
                        _signal.Changed -= this.SignalChanged;
                        _signal.Dispose();
                    }

                    _signal = null;
                    _dravevioCtrl = null;
                }
                catch (Exception exc)
                {
                    ExceptionHandler.HandleException(this, "Dispose", exc);
                }
            }

            base.Dispose(disposing);
        }
        #endregion


        #region Signal related
        /// <summary>
        /// Executed when the signal value has been changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event parameters</param>
        private void SignalChanged(object sender, SignalChangedEventArgs e)
        {
            try
            {
                if (this.ListView != null)
                {
                    //-- updating the node in the GUI-Thread
                    if (this.ListView.InvokeRequired)
                    {
                        // Calls this same method again through the list view's Invoke, so the
                        // second pass sees InvokeRequired as false and updates the image. An item
                        // not yet in a list ignores the change.
                        this.ListView.Invoke(new SignalChangedEventHandler(this.SignalChanged), new object[] { sender, e });
                    }
                    else
                    {
                        this.UpDateValue();
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this, "SignalChanged", exc);
            }
        }

        /// <summary>
        /// Gets the current signal value
        /// </summary>
        public int SignalValue
        {
            get
            {
                try
                {
                    if (_signal != null)
                        return (int)_signal.Value;
                }
                catch (Exception exc)
                {
                    ExceptionHandler.ReThrowException(this, "SignalValue.get", exc);
                }

                return 0;
            }
        }

        public string InfoText
        {
            get { return _strInfoText; }
        }

        public Signal Signal
        {
            get { return _signal; }
        }

        public string SignalName
        {
            get { return _signal.Name; }
        }
        #endregion


        #region ITpsViewActivation Members
        /// <summary>
        /// Subscribes to signal changes and updates the item
        /// with the current signal value.
        /// </summary>
        public void Activate()
        {
            try
            {
                if (_signal != null)
                {
                    _signal.Changed += SignalChanged;
                    // The refresh right after subscribing shows the value current at activation,
                    // without waiting for the first change.
                    this.UpDateValue();	// trigger first ind. change
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(this, "Activate", e);
            }
        }

        /// <summary>
        /// Unsubscribes from signal changes.
        /// </summary>
        public void Deactivate()
        {
            try
            {
                if (_signal != null)
                {
                    // A new delegate for the same instance method compares equal to the one added
                    // in Activate, so this removes that subscription.
                    _signal.Changed -= new SignalChangedEventHandler(this.SignalChanged);
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this, "Deactivate", exc);
            }
        }
        #endregion

    }
}
