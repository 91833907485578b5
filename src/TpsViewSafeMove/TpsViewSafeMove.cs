/*
 * Shows the state of one or more safety controllers. Install connects to the controller, builds
 * one tab per safety controller from SafetyCtrlKernel (or a single panel when there is only one),
 * enables the buttons that the selected controller's configuration supports, and loads recent
 * safety messages from four event log categories. Live messages and status changes may arrive off
 * the UI thread. They pass through Invoke and then update the message list, the kernel's violation
 * records, the tab icons and the button frame colours. Each button opens a sub-view that stays in
 * a field until its Closed handler disposes it.
 */
using System;
using System.Text;
using System.Windows.Forms;

using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.EventLogDomain;
using DRAVEVIO.Robotics.Controllers.IdentityDomain;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.Controllers.MotionDomain;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.ControlPanel;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Globalization;
using DRAVEVIO.Robotics.Tps.Service;
using DRAVEVIO.Robotics.SafeMove;

using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Helper;

using TabPage = DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage;

namespace TpsViewSafeMove
{
    [TacStartPanelInfoAttribute("DRAVEVIO_MENU_TITLE_TEXT", "TpsViewSafeMove.dll", "TpsViewSafeMove.TpsViewSafeMove", 
        ImagePath = "eps.png",  
        ResourceAssembly = "TpsViewSafeMoveTexts.dll",
        ResourceBaseName = "TpsViewSafeMove.strings", 
        ItemTag = TacStartPanelItemTag.RapidJointTarget 
        )]
    [Tac(TacContainerType.TpsPanel, "DRAVEVIO_MENU_TITLE_TEXT", "eps.png", StartupMode = TacStartupMode.Manual)]
    public partial class TpsViewSafeMove : TpsForm, ITpsViewSetup, ITacActivation
    {
        #region Private member

        /// <summary>
        /// Language code read once in the constructor. GetString narrows its chunk width from 16 to
        /// 6 characters when this is "ja" or "zh".
        /// </summary>
        string _activeLang = string.Empty;
        private DRAVEVIOController _dravevioCtrl = null;
        /// <summary>
        /// Created in Install and disposed in Uninstall. Most handlers dereference it without a
        /// null check, so they rely on Install having run first.
        /// </summary>
        private SafetyCtrlKernel _pscSafetyCtrlKernel = null;
        /// <summary>
        /// Filled only when there is more than one safety controller, in the same order as the
        /// kernel's list. UpdateSafetyStatus walks it to refresh each tab icon.
        /// </summary>
        private TabPage[] _tabPagesArray = null;
        /// <summary>
        /// Message list created in the constructor and hidden until the message menu toggles it. It
        /// is filled by UpdateEventLogs at start-up and by live fail messages afterwards.
        /// </summary>
        private TpsCtrlEventMessgeList _tpsErrorView = null;

        /// <summary>
        /// Each sub-view field holds the most recently opened instance. Its Closed handler disposes
        /// it and sets the field back to null, and Activate, Deactivate and Uninstall act only on
        /// fields that are not null.
        /// </summary>
        private TpsControlPanelPosSafeCtrl _frmSafetyConfig = null;
        /// <summary>
        /// Shared by the STZ and MTZ buttons, which open the same view type with a different
        /// ZoneType and use the same Closed handler.
        /// </summary>
        private ViewToolZonesGraphic _frmZoneViewer = null;
        private ViewSafetyStatus _frmStatusView = null;
        private ViewToolGraphic _frmToolViewer = null;
        /// <summary>
        /// Shared by the SAR and MAR buttons, which pass RangeType.SAR or RangeType.MAR and use the
        /// same Closed handler.
        /// </summary>
        private ViewAxisRange _frmAxisRange = null;
        private ViewSynchronize _frmSynchronize = null;

        /// <summary>
        /// Cut-off time computed by UpdateEventLogs; stored messages stamped earlier than this are
        /// not listed.
        /// </summary>
        private DateTime _dtEventTimeLimit;
        /// <summary>
        /// Holds categories 1, 2, 3 and 5 in that order (see Install), so index 0 is category 1.
        /// The categories are disposed in Dispose.
        /// </summary>
        private EventLogCategory[] _eventLogCategories;

        #endregion

        #region Constructor and initialization

        /// <summary>
        /// Only builds the UI; controller access starts in Install. The wait cursor set here is
        /// restored either in the catch below or in Install's finally block.
        /// </summary>
        public TpsViewSafeMove()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                GRM.CreateTextResourceManager("TpsViewSafeMove");
                _activeLang = TpsCultureInfo.GetLanguage();
                InitializeComponent();

                // The event message list is created in code at y = 95 and hidden. It is moved to
                // child index 0, the top of the z-order, so that when shown it is drawn over the
                // other controls.
                _tpsErrorView = new TpsCtrlEventMessgeList();
                _tpsErrorView.Location = new System.Drawing.Point(0, 95);
                _tpsErrorView.Visible = false;
                Controls.Add(_tpsErrorView);
                Controls.SetChildIndex(_tpsErrorView, 0);

                // The button Click handlers are wired in InitializeComponent; the three menu
                // handlers are wired here.
                mnuConfig.Click += new EventHandler(mnuConfig_Click);
                mnuMessage.Click += new EventHandler(mnuMessage_Click);
                mnuSynchronize.Click += new EventHandler(mnuSynchronize_Click);
                mnuConfig.Enabled = true;
                // Message works as a toggle whose pressed state mirrors the list's visibility.
                // Message and Synchronize stay disabled until ActivateButtons finds a Basic or
                // Premium controller.
                mnuMessage.Toggle = true;
                mnuMessage.Pressed = false;
                mnuSynchronize.Enabled = false;
                mnuMessage.Enabled = false;

                // InitializeComponent paints these frames red or orange-red. They start white
                // here, and ShowErrorButton recolours them from the controller status.
                panErrorSignals.BackColor = System.Drawing.Color.White;
                panErrorSAR.BackColor = System.Drawing.Color.White;
                panErrorSTZ.BackColor = System.Drawing.Color.White;
                panErrorMTZ.BackColor = System.Drawing.Color.White;
                panErrorMAR.BackColor = System.Drawing.Color.White;

                InitializeText();
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                ExceptionHandler.HandleException(this, "TpsViewSafeMove", ex);
            }
        }

        /// <summary>
        /// Initializes texts.
        /// </summary>
        private void InitializeText()
        {
            // Each caption passes through GetString, which inserts spaces so that no chunk runs
            // far past 16 characters (6 for ja and zh). This gives the multiline labels places to
            // break.
            this.lblSafetyStatus.Text = this.GetString("TXT_MAIN_BTN_STATUS");
            this.lblToolView.Text = this.GetString("TXT_MAIN_BTN_TOOL");
            this.lblSafetyToolZones.Text = this.GetString("TXT_MAIN_BTN_STZ");
            this.lblSafetyAxesRanges.Text = this.GetString("TXT_MAIN_BTN_SAR");
            this.lblMonitorToolZones.Text = this.GetString("TXT_MAIN_BTN_MTZ");
            this.lblMonitorAxesRanges.Text = this.GetString("TXT_MAIN_BTN_MAR");
            
            // Length of the longest complete caption, used by the second font rule below.
            int longest = lblSafetyStatus.Text.Length;

            if (lblToolView.Text.Length > longest)
                longest = lblToolView.Text.Length;

            if (lblSafetyToolZones.Text.Length > longest)
                longest = lblSafetyToolZones.Text.Length;

            if (lblSafetyAxesRanges.Text.Length > longest)
                longest = lblSafetyAxesRanges.Text.Length;

            if (lblMonitorToolZones.Text.Length > longest)
                longest = lblMonitorToolZones.Text.Length;

            if (lblMonitorAxesRanges.Text.Length > longest)
                longest = lblMonitorAxesRanges.Text.Length;

            // Longest space-separated word across all six captions after wrapping, accumulated
            // through the ref argument, which starts at 0.
            int maxLength = 0;
            GetMaxWordLength(lblSafetyStatus.Text, ref maxLength);
            GetMaxWordLength(lblToolView.Text, ref maxLength);
            GetMaxWordLength(lblSafetyToolZones.Text, ref maxLength);
            GetMaxWordLength(lblSafetyAxesRanges.Text, ref maxLength);
            GetMaxWordLength(lblMonitorToolZones.Text, ref maxLength);
            GetMaxWordLength(lblMonitorAxesRanges.Text, ref maxLength);

            // All six labels always get the same font. A word longer than 13 characters, such as a
            // 14-letter unbroken term, selects the smaller Font9. Otherwise, any caption of 30 or
            // more characters selects Font9b. If neither rule applies, the Font10b from
            // InitializeComponent stays.
            if (maxLength > 13)
            {
                this.lblSafetyStatus.Font = TpsFont.Font9;
                this.lblToolView.Font = TpsFont.Font9;
                this.lblSafetyToolZones.Font = TpsFont.Font9;
                this.lblSafetyAxesRanges.Font = TpsFont.Font9;
                this.lblMonitorToolZones.Font = TpsFont.Font9;
                this.lblMonitorAxesRanges.Font = TpsFont.Font9;
            }
            else
            {
                if (longest >= 30)
                {
                    this.lblSafetyStatus.Font = TpsFont.Font9b;
                    this.lblToolView.Font = TpsFont.Font9b;
                    this.lblSafetyToolZones.Font = TpsFont.Font9b;
                    this.lblSafetyAxesRanges.Font = TpsFont.Font9b;
                    this.lblMonitorToolZones.Font = TpsFont.Font9b;
                    this.lblMonitorAxesRanges.Font = TpsFont.Font9b;
                }
            }
        }

        /// <summary>
        /// Gets string.
        /// </summary>
        /// <param name="keyName"></param>
        /// <returns></returns>
        private string GetString(string keyName)
        {
            // Rewraps the text for keyName so the multiline labels can break it. Captions up to
            // maxLength characters come back unchanged. Longer ones are rebuilt piece by piece
            // with a space after each piece, and words longer than maxLength are cut into
            // maxLength-sized chunks.
            int maxLength = 16;

            StringBuilder sb = new StringBuilder();
            string text = string.Empty;
            string newText = string.Empty;
            string subText = string.Empty;

            string[] textParts;
            bool hyphen = false;
            int pieces = 0;

            try
            {
                // For ja and zh the chunk width drops to 6, so captions over 6 characters are
                // rebuilt.
                if (_activeLang == "ja" || _activeLang == "zh")
                {
                    maxLength = 6;
                }
                text = GRM.GetString(keyName);

                if (text.Length > maxLength)
                {
                    // Hyphenated text is split on '-', and pieces counts down so that the last
                    // piece gets no hyphen back. For example, at width 16 "Monitored-Axes-Ranges"
                    // (21 characters) becomes "Monitored- Axes- Ranges ".
                    if (text.IndexOf('-') >= 0)
                    {
                        hyphen = true;
                        textParts = text.Split('-');
                        pieces = textParts.Length;
                    }
                    else
                    {
                        hyphen = false;
                        // A single long word gets a trailing space, so Split yields the word plus
                        // one empty part. That empty part later flushes any tail left in newText.
                        if (text.IndexOf(' ') < 0)
                        {
                            text = text + " ";
                        }
                        textParts = text.Split(' ');
                    }

                    // newText carries the leftover tail of a word that was cut, and subText
                    // gathers words while that tail is rechunked. When both are empty, the current
                    // part is handled fresh in the branch further down.
                    for (int i = 0; i < textParts.Length; i++)
                    {
                        //skip concatenate the first word
                        if (String.IsNullOrEmpty(newText) 
                        && String.IsNullOrEmpty(subText))
                        {
                            ; // no concatenation
                        }
                        else
                        {
                            // The carried tail is joined to the next part with a space so that the
                            // pair can be rechunked together.
                            if (String.IsNullOrEmpty(newText))
                            {
                                newText = subText;
                            }

                            newText = newText + " " + textParts[i];
                        }


                        if (newText.Length > 0)
                        {
                            if (newText.IndexOf(' ') >= 0)
                            {
                                // Re-splits the joined text and appends words to subText. Whenever
                                // subText exceeds the width, its first maxLength characters are
                                // emitted and the rest is kept. Otherwise subText is emitted whole
                                // and both buffers are cleared.
                                string[] subWords = newText.Split(' ');
                                if (subWords.Length > 1)
                                {
                                    for (int j = 0; j < subWords.Length; j++)
                                    {
                                        if (!String.IsNullOrEmpty(subText))
                                        {
                                            subText = subText + " " + subWords[j];
                                        }
                                        else
                                        {
                                            subText = subWords[j];
                                        }

                                        if (subText.Length > maxLength)
                                        {
                                            sb.Append(subText.Substring(0, maxLength) + " ");
                                            subText = subText.Substring(maxLength, subText.Length - maxLength);
                                        }
                                        else
                                        {
                                            sb.Append(subText + " ");
                                            newText = string.Empty;
                                            subText = string.Empty;
                                        }

                                    }
                                }
                            }
                            else if (newText.Length > maxLength)
                            {
                                sb.Append(newText.Substring(0, maxLength) + " ");
                                newText = newText.Substring(maxLength, newText.Length - maxLength);
                            }
                            else
                            {
                                sb.Append(newText);
                                newText = string.Empty;
                                subText = string.Empty;
                            }
                        }
                        else
                        {
                            // A fresh part longer than the width is cut after maxLength
                            // characters. At width 16, a 20-letter word emits its first 16 letters
                            // now and carries 4 into newText, which the next part (possibly the
                            // empty one) flushes. A 17-letter word would leave a 1-character tail,
                            // so it is appended whole instead.
                            if (textParts[i].Length > maxLength)
                            {
                                string firstChunk = textParts[i].Substring(0, maxLength) + " ";
                                newText = textParts[i].Substring(maxLength, textParts[i].Length - maxLength);

                                if (newText.Length < 2)
                                {
                                    sb.Append(textParts[i] + " ");
                                    newText = string.Empty;
                                    subText = string.Empty;
                                }
                                else
                                {
                                    sb.Append(firstChunk);
                                }
                            }
                            else
                            {
                                // Short parts are appended whole. In hyphen mode every piece
                                // except the last (pieces == 1) gets "- " appended.
                                if (hyphen == true 
                                && pieces != 1)
                                {
                                    sb.Append(textParts[i] + "- ");
                                }
                                else
                                {
                                    sb.Append(textParts[i] + " ");
                                }

                                newText = string.Empty;
                                subText = string.Empty;
                            }
                        }

                        // Counts the hyphen pieces still to come; it is only read in hyphen mode.
                        pieces--;
                    }

                    // Flushes any tail still carried after the last part: up to two more
                    // width-sized chunks, then whatever remains as one piece.
                    if (newText.Length > 0)
                    {
                        string rest = string.Empty;
                        if (newText.Length > maxLength)
                        {
                            sb.Append(newText.Substring(0, maxLength) + " ");
                            rest = newText.Substring(maxLength, newText.Length - maxLength);
                            if (rest.Length > maxLength)
                            {
                                sb.Append(rest.Substring(0, maxLength) + " ");
                                sb.Append(rest.Substring(maxLength, rest.Length - maxLength) + " ");
                            }
                            else
                            {
                                sb.Append(rest);
                            }
                        }
                        else
                        {
                            sb.Append(newText);
                        }
                    }
                }
                else
                {
                    // Short captions skip wrapping entirely.
                    return text;
                }
            }
            catch (Exception ex)
            {
                // On failure, the partly built text is returned, which may be empty.
                ExceptionHandler.HandleException(this, "GetString", ex);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets max word length
        /// </summary>
        /// <param name="text"></param>
        /// <param name="maxLength"></param>
        private void GetMaxWordLength(string text, ref int maxLength)
        {
            // Raises maxLength to the longest trimmed space-separated word in text and never
            // lowers it, so repeated calls accumulate a maximum. For example, "Safety status "
            // yields 6 if maxLength was below 6. Null or empty text leaves maxLength as it is.
            if (String.IsNullOrEmpty(text)) return;
            string[] textsPart = text.Split(' ');
            int length;

            foreach (var txtpart in textsPart)
            {
                length = txtpart.Trim().Length;
                if(length > maxLength)
                {
                    maxLength = length;
                }
            }
        }
        
        #endregion

        #region Clean-up

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        override protected void Dispose(bool disposing)
        {
            // Releases the event log categories fetched in Install; the rest of Install's objects
            // are released in Uninstall. The IsDisposed guard makes any later call skip all the
            // work, including base.Dispose.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    try
                    {
                        if (_eventLogCategories != null)
                        {
                            for (int i = 0; i < _eventLogCategories.Length; i++)
                            {
                                if (_eventLogCategories[i] != null)
                                {
                                    _eventLogCategories[i].Dispose();
                                }
                            }

                            _eventLogCategories = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(this, "Dispose", ex);
                    }
                }

                base.Dispose(disposing);
            }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Menu config click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuConfig_Click(object sender, EventArgs e)
        {
            try
            {
                // A new configuration panel is built on each click and shown over this view.
                // _frmSafetyConfig_Closed disposes it.
                _frmSafetyConfig = new TpsControlPanelPosSafeCtrl();
                _frmSafetyConfig.Closed += new EventHandler(_frmSafetyConfig_Closed);
                _frmSafetyConfig.Text = GRM.GetString("TXT_SAFETY_CONTROLLER_TITLE");
                _frmSafetyConfig.ShowMe(this);
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_MAIN_ERR_CONFIG"), ex);
            }
        }

        /// <summary>
        /// FrmSafetyConfig closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _frmSafetyConfig_Closed(object sender, EventArgs e)
        {
            try
            {
                // Detaches, disposes and clears the field, so a later click starts from null and
                // Uninstall has nothing left to release.
                _frmSafetyConfig.Closed -= new EventHandler(_frmSafetyConfig_Closed);
                _frmSafetyConfig.Dispose();
                _frmSafetyConfig = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "_frmSafetyConfig_Closed", ex);
            }
        }

        /// <summary>
        /// Menu message
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuMessage_Click(object sender, EventArgs e)
        {
            try
            {
                // Acts only when there is at least one controller. Showing the list brings it
                // above the buttons, hiding it sends it to the back, and the menu's pressed state
                // follows each change.
                if (_pscSafetyCtrlKernel.SafetyCtrlCount > 0 && _tpsErrorView != null)
                {
                    if (_tpsErrorView.Visible)
                    {
                        _tpsErrorView.Visible = false;
                        _tpsErrorView.SendToBack();
                        mnuMessage.Pressed = false;
                    }
                    else
                    {
                        _tpsErrorView.Visible = true;
                        _tpsErrorView.BringToFront();
                        mnuMessage.Pressed = true;
                    }
                }
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_MAIN_ERR_MESSAGES"), ex);
            }
        }

        /// <summary>
        /// MnuSynchronize click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuSynchronize_Click(object sender, EventArgs e)
        {
            try
            {
                if (_pscSafetyCtrlKernel.SafetyCtrlCount > 0)
                {
                    // Opens synchronisation for the controller on the selected tab, or for the
                    // only controller when there are no tabs.
                    _frmSynchronize = new ViewSynchronize(_pscSafetyCtrlKernel, this.SelectedSafetyCtrl);
                    _frmSynchronize.Closed += new EventHandler(_frmSynchronize_Closed);
                    _frmSynchronize.ShowMe(this);
                }
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_MAIN_ERR_SYNC"), ex);
            }
        }

        /// <summary>
        /// FrmSynchronize closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _frmSynchronize_Closed(object sender, EventArgs e)
        {
            try
            {
                _frmSynchronize.Closed -= new EventHandler(_frmStatusView_Closed);
                _frmSynchronize.Dispose();
                _frmSynchronize = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "_frmSynchronize_Closed", ex);
            }
        }

        /// <summary>
        /// BtnSignals click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSignals_Click(object sender, EventArgs e)
        {
            try
            {
                if (_pscSafetyCtrlKernel.SafetyCtrlCount > 0)
                {
                    // All view buttons follow one pattern. When at least one controller exists,
                    // they build a new view for SelectedSafetyCtrl, hook its Closed event to a
                    // handler that disposes the view and clears the field, and show it. Failures
                    // show a localized error dialog.
                    _frmStatusView = new ViewSafetyStatus(this.SelectedSafetyCtrl);
                    _frmStatusView.Closed += new EventHandler(_frmStatusView_Closed);
                    _frmStatusView.ShowMe(this);
                }
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_MAIN_ERR_SIGNALS"), ex);
            }
        }

        /// <summary>
        /// _frmStatusView closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _frmStatusView_Closed(object sender, EventArgs e)
        {
            _frmStatusView.Closed -= new EventHandler(_frmStatusView_Closed);
            _frmStatusView.Dispose();
            _frmStatusView = null;
        }

        /// <summary>
        /// BtnTools click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTools_Click(object sender, EventArgs e)
        {
            try
            {
                if (_pscSafetyCtrlKernel.SafetyCtrlCount > 0)
                {
                    _frmToolViewer = new ViewToolGraphic(this.SelectedSafetyCtrl);
                    _frmToolViewer.Closed += new EventHandler(_frmToolViewer_Closed);
                    _frmToolViewer.ShowMe(this);
                }
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_MAIN_ERR_TOOLS"), ex);
            }
        }

        /// <summary>
        /// _frmToolViewer closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _frmToolViewer_Closed(object sender, EventArgs e)
        {
            try
            {
                _frmToolViewer.Closed -= new EventHandler(_frmToolViewer_Closed);
                _frmToolViewer.Dispose();
                _frmToolViewer = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "_frmToolViewer_Closed", ex);
            }
        }

        /// <summary>
        /// BtnSTZ click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSTZ_Click(object sender, EventArgs e)
        {
            try
            {
                if (_pscSafetyCtrlKernel.SafetyCtrlCount > 0)
                {
                    _frmZoneViewer = new ViewToolZonesGraphic(this.SelectedSafetyCtrl, ZoneType.STZ);
                    _frmZoneViewer.Closed += new EventHandler(_frmZoneViewer_Closed);
                    _frmZoneViewer.ShowMe(this);
                }
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_MAIN_ERR_STZ"), ex);
            }
        }

        /// <summary>
        /// _frmZoneViewer closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _frmZoneViewer_Closed(object sender, EventArgs e)
        {
            try
            {
                _frmZoneViewer.Closed -= new EventHandler(_frmZoneViewer_Closed);
                _frmZoneViewer.Dispose();
                _frmZoneViewer = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "_frmZoneViewer_Closed", ex);
            }
        }

        /// <summary>
        /// BtnSAR click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSAR_Click(object sender, EventArgs e)
        {
            try
            {
                if (_pscSafetyCtrlKernel.SafetyCtrlCount > 0)
                {
                    _frmAxisRange = new ViewAxisRange(this.SelectedSafetyCtrl, RangeType.SAR);
                    _frmAxisRange.Closed += new EventHandler(_frmAxisRange_Closed);
                    _frmAxisRange.ShowMe(this);
                }
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_MAIN_ERR_SAR"), ex);
            }
        }

        /// <summary>
        /// BtnMTZ click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMTZ_Click(object sender, EventArgs e)
        {
            try
            {
                if (_pscSafetyCtrlKernel.SafetyCtrlCount > 0)
                {
                    _frmZoneViewer = new ViewToolZonesGraphic(this.SelectedSafetyCtrl, ZoneType.MTZ);
                    _frmZoneViewer.Closed += new EventHandler(_frmZoneViewer_Closed);
                    _frmZoneViewer.ShowMe(this);
                }
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_MAIN_ERR_MTZ"), ex);
            }
        }

        /// <summary>
        /// BtnMAR click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMAR_Click(object sender, EventArgs e)
        {
            try
            {
                if (_pscSafetyCtrlKernel.SafetyCtrlCount > 0)
                {
                    _frmAxisRange = new ViewAxisRange(this.SelectedSafetyCtrl, RangeType.MAR);
                    _frmAxisRange.Closed += new EventHandler(_frmAxisRange_Closed);
                    _frmAxisRange.ShowMe(this);
                }
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_MAIN_ERR_MAR"), ex);
            }
        }

        /// <summary>
        /// _frmAxisRange closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _frmAxisRange_Closed(object sender, EventArgs e)
        {
            try
            {
                _frmAxisRange.Closed -= new EventHandler(_frmAxisRange_Closed);
                _frmAxisRange.Dispose();
                _frmAxisRange = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "_frmAxisRange_Closed", ex);
            }
        }

        /// <summary>
        /// SelectedSafetyCtrl
        /// </summary>
        private SafetyCtrl SelectedSafetyCtrl
        {
            get
            {
                try
                {
                    // With no controllers, an ApplicationException carrying a localized text is
                    // raised and handed to ReThrowException.
                    if (_pscSafetyCtrlKernel.SafetyCtrl.Count == 0)
                    {
                        throw new ApplicationException(GRM.GetString("TXT_MAIN_ERR_NO_PSC_CTRL"));
                    }
                    // When tab pages exist, the selected page's Tag is returned;
                    // CreateSafetyCtrlTabPages sets that Tag to the page's SafetyCtrl.
                    if (this.tabControl1 != null && this.tabControl1.TabPages.Count > 0 && this.tabControl1.TabPages[this.tabControl1.SelectedIndex].Tag != null)
                    {
                        return (SafetyCtrl)this.tabControl1.TabPages[this.tabControl1.SelectedIndex].Tag;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ReThrowException(this, "SelectedSafetyCtrl", ex);
                }

                // The single-controller layout has no tab pages, so this falls back to the first
                // controller in the kernel.
                return _pscSafetyCtrlKernel.SafetyCtrl[0];
            }
        }

        /// <summary>
        /// DRAVEVIOCtrl system fail messages are changed
        /// (is called by fire-and-forget thread!)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DRAVEVIOCtrlSystemFailMessageChanged(object sender, MessageWrittenEventArgs e)
        {
            try
            {
                //Check If BeginInvoke is required
                if (InvokeRequired)
                {
                    // Re-enters this handler on the UI thread through Invoke, which waits until
                    // that call has finished.
                    Invoke(new MessageWrittenEventHandler(DRAVEVIOCtrlSystemFailMessageChanged), new object[] { sender, e });
                }
                else
                {
                    // Only messages accepted by IsSafetyMsg are listed and routed to the kernel.
                    if (IsSafetyMsg(e.Message))
                    {
                        _tpsErrorView.AddMessage(e.Message);

                        //Check safety violations and deactivated SCs
                        if (_pscSafetyCtrlKernel != null)
                        {
                            // Category 2 number 476 goes to SetSCxDeactivated, and numbers 465,
                            // 467, 468, 469 and 480 go to SetSafetyViolation. UpdateEventLogs
                            // applies the same mapping to stored messages, so both places must be
                            // changed together.
                            if (e.Message.CategoryId == 2 && e.Message.Number == 476)
                            {
                                _pscSafetyCtrlKernel.SetSCxDeactivated(e.Message);
                            }

                            if (e.Message.CategoryId == 2)
                            {
                                if (e.Message.Number == 465
                                    || e.Message.Number == 467
                                    || e.Message.Number == 468
                                    || e.Message.Number == 469
                                    || e.Message.Number == 480)
                                {
                                    _pscSafetyCtrlKernel.SetSafetyViolation(e.Message);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "_dravevioCtrl_SystemFailMessageChanged", ex);
            }
            finally
            {
                // Each received message is disposed here after handling, including the ones
                // filtered out.
                if (e.Message != null)
                {
                    e.Message.Dispose();
                }
            }
        }

        /// <summary>
        /// TabControl selected index changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Switching tabs re-evaluates which buttons the newly selected controller
                // supports. Through ActivateButtons, it also refreshes the status colours.
                ActivateButtons();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "tabControl1_SelectedIndexChanged", ex);
            }
        }

        /// <summary>
        /// Safety controller status is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SafetyControllerStatusChanged(object sender, EventArgs e)
        {
            try
            {
                //Check If Invoke is required
                if (InvokeRequired)
                {
                    // Status events may come from a non-UI thread, so the handler re-enters itself
                    // via Invoke before touching controls.
                    Invoke(new EventHandler(SafetyControllerStatusChanged), new object[] { sender, e });
                }
                else
                {
                    UpdateSafetyStatus();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "SafetyControllerStatusChanged", ex);
            }
        }

        /// <summary>
        /// CtrlOpModeChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _dravevioCtrl_CrtlOpModeChanged(object sender, OperatingModeChangedEventArgs e)
        {
            try
            {
                //Check If Invoke is required
                if (InvokeRequired)
                {
                    // An operating-mode change only triggers a status refresh; the event arguments
                    // are not read.
                    Invoke(new OperatingModeChangedEventHandler(_dravevioCtrl_CrtlOpModeChanged), new object[] { sender, e });
                }
                else
                {
                    UpdateSafetyStatus();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "_dravevioCtrl_CrtlOpModeChanged", ex);
            }
        }

        /// <summary>
        /// UpdateEventLogs
        /// </summary>
        private void UpdateEventLogs()
        {
            try
            {
                // Rebuilds the message list from scratch. Layout stays suspended until the finally
                // block, which also runs on the early return below.
                _tpsErrorView.SuspendLayout();
                _tpsErrorView.ClearMessageList();

                if(_eventLogCategories == null)
                {
                    return;
                }

                // Default window: the last 24 hours.
                _dtEventTimeLimit = DateTime.Now.AddHours(-24);

                // Searches category 1 (index 0) from the end for the last message numbered 45. If
                // it is newer than the 24-hour limit, the limit moves up to its time stamp;
                // otherwise the break keeps 24 hours. For example, at 12:00 with a match at 09:00
                // today, only messages from 09:00 on are listed. A match 30 hours old leaves the
                // limit at 12:00 yesterday.
                EventLogMessageCollection messages = _eventLogCategories[0].Messages;
                //Determine and store last config changed event time
                for (int i = (messages.Count - 1); i >= 0; i--)
                {
                    if (messages[i].Number == 45)
                    {
                        if ((messages[i].TimeStamp - _dtEventTimeLimit).TotalSeconds <= 0)
                        {
                            break;
                        }
                        _dtEventTimeLimit = messages[i].TimeStamp;
                        break;
                    }
                }

                foreach(EventLogMessage msg in messages)
                {
                    msg.Dispose();
                }

                // Every category is then scanned. Safety messages at or after the limit are routed
                // to the kernel with the same number mapping as the live handler and inserted in
                // sorted order.
                for (int cat = 0; cat < _eventLogCategories.Length; cat++)
                {
                    if (_eventLogCategories[cat] != null)
                    {
                        messages = _eventLogCategories[cat].Messages;
                        for (int mesind = 0; mesind < messages.Count; mesind++)
                        {
                            var ctrlError = messages[mesind];
                            try
                            {
                                if (IsSafetyMsg(ctrlError))
                                {
                                    // Only messages strictly earlier than the limit are skipped,
                                    // so a message stamped exactly at the limit is kept.
                                    if ((ctrlError.TimeStamp - _dtEventTimeLimit).TotalSeconds < 0)
                                    {
                                        continue;
                                    }

                                    if (ctrlError.CategoryId == 2)
                                    {
                                        if (ctrlError.Number == 476)
                                        {
                                            _pscSafetyCtrlKernel.SetSCxDeactivated(ctrlError);
                                        }

                                        if (ctrlError.Number == 465
                                            || ctrlError.Number == 467
                                            || ctrlError.Number == 468
                                            || ctrlError.Number == 469
                                            || ctrlError.Number == 480)
                                        {
                                            _pscSafetyCtrlKernel.SetSafetyViolation(ctrlError);
                                        }
                                    }

                                    _tpsErrorView.AddSortedMessage(ctrlError);
                                }
                            }
                            finally
                            {
                                // Each message read here is disposed once processed, whether or
                                // not it was listed.
                                if (ctrlError != null)
                                {
                                    ctrlError.Dispose();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(this, "", "Error during updating event logs ...", ex);
            }
            finally
            {
                _tpsErrorView.ResumeLayout();
            }
        }

        /// <summary>
        /// Checks if message is a safety one
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private bool IsSafetyMsg(EventLogMessage msg)
        {
            // Safety messages are identified by category and number only. Category 2 accepts 200,
            // 262–268 and 450–494, a range that contains every number the handlers route to the
            // kernel. The accepted categories 1, 2, 3 and 5 are the ones Install fetches; any
            // other category yields false.
            int msgNo = msg.Number;

            switch (msg.CategoryId)
            {
                case 1:
                    if (msgNo == 270
                        || msgNo == 271
                        || msgNo == 400)
                    {
                        return true;
                    }
                    break;

                case 2:
                    if (msgNo == 200
                        || (msgNo >= 262
                            && msgNo <= 268)
                        || (msgNo >= 450
                            && msgNo <= 494))
                    {
                        return true;
                    }
                    break;

                case 3:
                    if (msgNo == 7232
                        || msgNo == 7233)
                    {
                        return true;
                    }
                    break;

                case 5:
                    if (msgNo == 365
                        || msgNo == 428)
                    {
                        return true;
                    }
                    break;

                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// ActivateButtons
        /// </summary>
        private void ActivateButtons()
        {
            try
            {
                bool basic = false;
                bool premium = false;
                // Index into the kernel list: the selected tab when there are several controllers,
                // otherwise 0. This matches the tab order built in CreateSafetyCtrlTabPages.
                int idx = _pscSafetyCtrlKernel.SafetyCtrl.Count > 1 ? this.tabControl1.SelectedIndex : 0;

                if (_pscSafetyCtrlKernel != null && _pscSafetyCtrlKernel.SafetyCtrlCount > 0)
                {
                    // The configuration menu is enabled whenever at least one controller exists.
                    this.mnuConfig.Enabled = true;
                    basic = (_pscSafetyCtrlKernel.SafetyCtrl[idx].CtrlType == SafetyCtrlType.Basic);
                    premium = (_pscSafetyCtrlKernel.SafetyCtrl[idx].CtrlType == SafetyCtrlType.Premium || _pscSafetyCtrlKernel.SafetyCtrl[idx].CtrlType == SafetyCtrlType.Premium);
                }

                // If the controller is neither Basic nor Premium, or there are no controllers, the
                // buttons and the two menu items keep their current state. On first run that state
                // is disabled.
                if (basic || premium)
                {
                    // Signals needs Basic or Premium. Tools, STZ, SAR and MTZ also need Premium
                    // and a non-empty matching configuration list, while MAR only needs a
                    // non-empty MAR range set. For example, a Basic controller with two MAR value
                    // sets enables Signals and MAR only.
                    this.btnSignals.Enabled = true;
                    this.btnTools.Enabled = premium && _pscSafetyCtrlKernel.SafetyCtrl[idx].Config.FlangeSuperPoses != null && _pscSafetyCtrlKernel.SafetyCtrl[idx].Config.FlangeSuperPoses.Count > 0;
                    this.btnSTZ.Enabled = premium && _pscSafetyCtrlKernel.SafetyCtrl[idx].Config.SuperVision != null && _pscSafetyCtrlKernel.SafetyCtrl[idx].Config.SuperVision.STZ != null && _pscSafetyCtrlKernel.SafetyCtrl[idx].Config.SuperVision.STZ.Zones.Count > 0;
                    this.btnSAR.Enabled = premium && _pscSafetyCtrlKernel.SafetyCtrl[idx].Config.SuperVision != null && _pscSafetyCtrlKernel.SafetyCtrl[idx].Config.SuperVision.SAR != null && _pscSafetyCtrlKernel.SafetyCtrl[idx].Config.SuperVision.SAR.JointRangeValueSets.Count > 0;
                    this.btnMTZ.Enabled = premium && _pscSafetyCtrlKernel.SafetyCtrl[idx].Config.Monitoring != null && _pscSafetyCtrlKernel.SafetyCtrl[idx].Config.Monitoring.MTZ != null && _pscSafetyCtrlKernel.SafetyCtrl[idx].Config.Monitoring.MTZ.Zones.Count > 0;
                    this.btnMAR.Enabled = _pscSafetyCtrlKernel.SafetyCtrl[idx].Config.Monitoring != null && _pscSafetyCtrlKernel.SafetyCtrl[idx].Config.Monitoring.MAR != null && _pscSafetyCtrlKernel.SafetyCtrl[idx].Config.Monitoring.MAR.JointRangeValueSets.Count > 0;
                    
                    if (_pscSafetyCtrlKernel.SafetyCtrl.Count > 0)
                    {
                        // Menu images and enabled state are set here, after a usable controller
                        // has been found.
                        this.mnuMessage.Image = Properties.Resources.tpu_EventLog32;
                        this.mnuSynchronize.Image = Properties.Resources.bullseye32;
                        this.mnuMessage.Enabled = true;
                        this.mnuSynchronize.Enabled = true;

                        // Refreshes the status picture or tab icons and the frame colours for the
                        // current selection.
                        UpdateSafetyStatus();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ActivateButtons", ex);
            }
        }

        /// <summary>
        /// CreateSafetyCtrlTabPages
        /// </summary>
        private void CreateSafetyCtrlTabPages()
        {
            try
            {
                // With one controller or none, the tab strip is hidden and a single name and
                // status panel is shown instead. SelectedSafetyCtrl and UpdateSafetyStatus then
                // use controller 0.
                if (_pscSafetyCtrlKernel.SafetyCtrlCount <= 1)
                {
                    this.tabControl1.Visible = false;
                    this.tabControl1.SendToBack();
                    this.panSingleCtrl.Visible = true;
                    this.panSingleCtrl.BringToFront();
                    this.panSingleInfo.Visible = true;
                    this.panSingleInfo.BringToFront();

                    if (_pscSafetyCtrlKernel.SafetyCtrlCount > 0)
                    {
                        // Subscribing to status changes lets SafetyControllerStatusChanged refresh
                        // the display whenever the controller reports one.
                        _pscSafetyCtrlKernel.SafetyCtrl[0].SafetyStatusChanged += new EventHandler(SafetyControllerStatusChanged);

                        this.lblSingleCtrlName.Text = _pscSafetyCtrlKernel.SafetyCtrl[0].Name;

                        UpdateSafetyStatus();
                    }
                }
                else
                {
                    this.panSingleCtrl.Visible = false;
                    this.panSingleCtrl.SendToBack();
                    this.tabControl1.Visible = true;
                    this.tabControl1.BringToFront();
                    // With several controllers, one tab is created per controller in kernel order,
                    // so a tab index equals a kernel index, as ActivateButtons assumes.
                    _tabPagesArray = new TabPage[_pscSafetyCtrlKernel.SafetyCtrlCount];

                    for (int i = 0; i < _pscSafetyCtrlKernel.SafetyCtrlCount; i++)
                    {
                        TabPage tabPage = new TabPage();
                        // The initial icon index is the status cast to int; UpdateSafetyStatus
                        // later maps the status to icons 0–2 explicitly.
                        tabPage.ImageIndex = (int)_pscSafetyCtrlKernel.SafetyCtrl[i].Status;
                        tabPage.Location = new System.Drawing.Point(0, 0);
                        tabPage.Size = new System.Drawing.Size(639, 280);
                        tabPage.TabIndex = i;
                        tabPage.Text = _pscSafetyCtrlKernel.SafetyCtrl[i].Name;
                        // The Tag carries the controller that SelectedSafetyCtrl returns and that
                        // UpdateSafetyStatus compares against.
                        tabPage.Tag = _pscSafetyCtrlKernel.SafetyCtrl[i];

                        _tabPagesArray[i] = tabPage;
                        this.tabControl1.Controls.Add(tabPage);
                        this.tabControl1.TabPages.Add(tabPage);

                        _pscSafetyCtrlKernel.SafetyCtrl[i].SafetyStatusChanged += new EventHandler(SafetyControllerStatusChanged);
                    }

                    this.tabControl1.ResumeLayout();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "CreateSafetyCtrlTabPages", ex);
            }
        }

        /// <summary>
        /// UpdateSafetyStatus
        /// </summary>
        private void UpdateSafetyStatus()
        {
            // With exactly one controller, the status picture shows state 0 for OK, 1 for exactly
            // Warning, and 2 for anything else, including combined flags. That status also drives
            // the button frames. With no controllers, nothing changes.
            if (_pscSafetyCtrlKernel.SafetyCtrlCount == 1)
            {
                try
                {
                    if (_pscSafetyCtrlKernel != null)
                    {
                        SafetyStatus status = _pscSafetyCtrlKernel.SafetyCtrl[0].Status;
                        switch (status)
                        {
                            case SafetyStatus.OK:
                                this.picSingleCtrlStatus.SelectedStateIndex = 0;
                                break;
                            case SafetyStatus.Warning:
                                this.picSingleCtrlStatus.SelectedStateIndex = 1;
                                break;
                            default:
                                this.picSingleCtrlStatus.SelectedStateIndex = 2;
                                break;
                        }

                        ShowErrorButton(status);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ReThrowException(this, "UpdateSafetyStatus", ex);
                    this.picSingleCtrlStatus.SelectedStateIndex = -1;
                }
            }
            else if (_pscSafetyCtrlKernel.SafetyCtrlCount > 1)
            {
                try
                {
                    // With several controllers, each tab icon is set from its own controller, but
                    // only the selected controller's status colours the button frames. If no tab
                    // matches the selection, OK is used.
                    SafetyStatus status = SafetyStatus.OK;
                    SafetyCtrl selectedCtrl = this.SelectedSafetyCtrl;
                    foreach (TabPage page in _tabPagesArray)
                    {
                        if (page.Tag != null)
                        {
                            // The as-cast skips any page whose Tag is not a SafetyCtrl.
                            SafetyCtrl ctrlTag = page.Tag as SafetyCtrl;
                            if (ctrlTag != null)
                            {
                                SafetyStatus safeStatus = ctrlTag.Status;
                                if (ctrlTag == selectedCtrl)
                                {
                                    status = safeStatus;
                                }
                                switch (safeStatus)
                                {
                                    case SafetyStatus.OK:
                                        page.ImageIndex = 0;
                                        break;
                                    case SafetyStatus.Warning:
                                        page.ImageIndex = 1;
                                        break;
                                    default:
                                        page.ImageIndex = 2;
                                        break;
                                }
                            }
                        }
                    }   
                     
                    ShowErrorButton(status);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ReThrowException(this, "MultiCtrl_SafetyStatusChanged", ex);
                }
            }
        }

        /// <summary>
        /// ShowErrorSignals
        /// </summary>
        /// <param name="status"></param>
        private void ShowErrorButton(SafetyStatus status)
        {
            try
            {
                // SafetyStatus is tested as bit flags. The signals frame turns yellow whenever the
                // Warning bit is set, even together with Error, red if only Error is set, and
                // white otherwise. STZ and SAR turn red and MTZ and MAR orange-red on their own
                // bits. For example, Error with ErrorSAR gives red signals and SAR frames and
                // white others.
                this.panErrorSignals.BackColor = (status & SafetyStatus.Warning) == SafetyStatus.Warning ? System.Drawing.Color.Yellow : (((status & SafetyStatus.Error) == SafetyStatus.Error) ? System.Drawing.Color.Red : System.Drawing.Color.White);
                this.panErrorSTZ.BackColor = (((status & SafetyStatus.ErrorSTZ) == SafetyStatus.ErrorSTZ) ? System.Drawing.Color.Red : System.Drawing.Color.White);
                this.panErrorSAR.BackColor = (((status & SafetyStatus.ErrorSAR) == SafetyStatus.ErrorSAR) ? System.Drawing.Color.Red : System.Drawing.Color.White);
                this.panErrorMTZ.BackColor = (((status & SafetyStatus.ErrorMTZ) == SafetyStatus.ErrorMTZ) ? System.Drawing.Color.OrangeRed : System.Drawing.Color.White);
                this.panErrorMAR.BackColor = (((status & SafetyStatus.ErrorMAR) == SafetyStatus.ErrorMAR) ? System.Drawing.Color.OrangeRed : System.Drawing.Color.White);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ShowErrorButton", ex);
            }
        }

        #endregion

        #region ITpsViewSetup Members
        
        #region Unistall

        /// <summary>
        /// Will be called when the application is about to close.
        /// Objects created by the Install method, must be properly disposed here.
        /// Make sure that no user dialogs are shown unless the appliction 
        /// is sure to close.
        /// </summary>
        public void Uninstall()
        {
            try
            {
                //Clean up panels

                if (_tpsErrorView != null)
                {
                    // Disposes the message list created in the constructor.
                    _tpsErrorView.Dispose();
                }
                _tpsErrorView = null;

                // Each sub-view that is still open is detached from its Closed handler, disposed,
                // and has its field cleared. This happens before the kernel and the controller
                // connection are released.
                if (_frmSafetyConfig != null)
                {
                    _frmSafetyConfig.Closed -= new EventHandler(_frmSafetyConfig_Closed);
                    _frmSafetyConfig.Dispose();
                }
                _frmSafetyConfig = null;

                if (_frmZoneViewer != null)
                {
                    _frmZoneViewer.Closed -= new EventHandler(_frmZoneViewer_Closed);
                    _frmZoneViewer.Dispose();
                }
                _frmZoneViewer = null;

                if (_frmStatusView != null)
                {
                    _frmStatusView.Closed -= new EventHandler(_frmStatusView_Closed);
                    _frmStatusView.Dispose();
                }
                _frmStatusView = null;

                if (_frmToolViewer != null)
                {
                    _frmToolViewer.Closed -= new EventHandler(_frmToolViewer_Closed);
                    _frmToolViewer.Dispose();
                }
                _frmToolViewer = null;

                if (_frmAxisRange != null)
                {
                    _frmAxisRange.Closed -= new EventHandler(_frmAxisRange_Closed);
                    _frmAxisRange.Dispose();
                }
                _frmAxisRange = null;

                if (_frmSynchronize != null)
                {
                    _frmSynchronize.Closed -= new EventHandler(_frmStatusView_Closed);
                    _frmSynchronize.Dispose();
                }
                _frmSynchronize = null;

                // The kernel goes after the views, which were built with controllers taken from
                // it.
                if (_pscSafetyCtrlKernel != null)
                {
                    _pscSafetyCtrlKernel.Dispose();
                    _pscSafetyCtrlKernel = null;
                }

                if (_dravevioCtrl != null)
                {
                    // The fail-message subscription made in Install is removed before the
                    // controller is disposed.
                    _dravevioCtrl.SystemFailMessageChanged -= new EventHandler<MessageWrittenEventArgs>(DRAVEVIOCtrlSystemFailMessageChanged);
                    _dravevioCtrl.Dispose();
                    _dravevioCtrl = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "ITpsViewSetup.Uninstall", ex);
            }
        }

        #endregion
        #region Install

        /// <summary>
        /// Will be called when the application is about to start and anything that has to be set up (or created) 
        /// after the application has started should be done here.E
        /// Please return false if the startup of the application didn't succeed, and should be closed.
        /// Make sure that no user dialogs are shown unless the appliction is sure to show.
        /// </summary>
        public bool Install(object sender, object data)
        {
            try
            {
                // Subscribes to fail messages first and then creates the kernel; the live handler
                // checks the kernel for null before routing to it.
                _dravevioCtrl = DRAVEVIOController.GetInstance();
                _dravevioCtrl.SystemFailMessageChanged += new EventHandler<MessageWrittenEventArgs>(DRAVEVIOCtrlSystemFailMessageChanged);
                _pscSafetyCtrlKernel = new SafetyCtrlKernel();

                // Categories 1, 2, 3 and 5 are the ones IsSafetyMsg recognises. Their order here
                // makes index 0 category 1 for UpdateEventLogs.
                _eventLogCategories = new EventLogCategory[4];
                _eventLogCategories[0] = _dravevioCtrl.GetEventLogCategory(1);
                _eventLogCategories[1] = _dravevioCtrl.GetEventLogCategory(2);
                _eventLogCategories[2] = _dravevioCtrl.GetEventLogCategory(3);
                _eventLogCategories[3] = _dravevioCtrl.GetEventLogCategory(5);

                // Lets pending UI messages run before layout is suspended for tab creation.
                Application.DoEvents();

                SuspendLayout();

                //Init tab pages, each safety controller gets a tab page
                CreateSafetyCtrlTabPages();

                if (_pscSafetyCtrlKernel != null)
                {
                    // With no controllers, a message box is shown and the view still starts, since
                    // true is returned, with all buttons left disabled.
                    if (_pscSafetyCtrlKernel.SafetyCtrl != null && _pscSafetyCtrlKernel.SafetyCtrl.Count == 0)
                    {
                        GTPUMessageBox.Show(this, (MessageBoxEventHandler)null, GRM.GetString("TXT_MAIN_ERR_NO_PSC_CTRL"), (object[])null);
                    }
                    else
                    {
                        //Activate buttons
                        ActivateButtons();
                        //Init error logs
                        UpdateEventLogs();
                        //Update safety tatus
                        UpdateSafetyStatus();

                        // The configuration check runs only after the buttons, the logs and the
                        // status are set up, and it receives this view.
                        _pscSafetyCtrlKernel.CheckSafetyConfig(this);
                    }
                }

                ResumeLayout();
                // Returns true whenever no exception occurs. A failure shows an error dialog and
                // returns false.
                return true;
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_MAIN_ERR_START_APP"), ex);
            }
            finally
            {
                // Restores the cursor that the constructor switched to waiting.
                Cursor.Current = Cursors.Default;
            }
            return false;
        }
        #endregion
        #region Deactivate

        /// <summary>
        /// Will be called when app is deactivated e_g when a program is started from the FlexPendant Explorer
        /// </summary>
        public void Deactivate()
        {
            try
            {

                if (_dravevioCtrl != null)
                {
                    // The operating-mode handler is attached only while the view is active;
                    // Activate adds it again.
                    _dravevioCtrl.CtrlOpModeChanged -= new EventHandler<OperatingModeChangedEventArgs>(_dravevioCtrl_CrtlOpModeChanged);
                }

                // The kernel and each open sub-view are deactivated in turn.
                if (_pscSafetyCtrlKernel != null)
                    _pscSafetyCtrlKernel.Deactivate();

                if (_frmStatusView != null)
                    _frmStatusView.Deactivate();

                if (_frmZoneViewer != null)
                    _frmZoneViewer.Deactivate();

                if (_frmAxisRange != null)
                    _frmAxisRange.Deactivate();

                if (_frmSynchronize != null)
                    _frmSynchronize.Deactivate();

                if (_frmToolViewer != null)
                    _frmToolViewer.Deactivate();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "ITpsViewActivation.Deactivate", ex);
            }
        }

        #endregion
        #region Activate

        /// <summary>
        /// Will be called when app is activated e_g when returning from another program
        /// </summary>
        public void Activate()
        {
            try
            {
                if (_dravevioCtrl != null)
                {
                    _dravevioCtrl.CtrlOpModeChanged += new EventHandler<OperatingModeChangedEventArgs>(_dravevioCtrl_CrtlOpModeChanged);
                }

                if (_pscSafetyCtrlKernel != null)
                    _pscSafetyCtrlKernel.Activate();

                if (_frmStatusView != null)
                    _frmStatusView.Activate();

                if (_frmZoneViewer != null)
                    _frmZoneViewer.Activate();

                if (_frmAxisRange != null)
                    _frmAxisRange.Activate();

                if (_frmSynchronize != null)
                    _frmSynchronize.Activate();

                if (_frmToolViewer != null)
                    _frmToolViewer.Activate();

                // Refreshes the colours after reactivation, since operating-mode changes were not
                // received while deactivated.
                UpdateSafetyStatus();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "ITpsViewActivation.Activate", ex);
            }
        }

        #endregion

        #endregion
    }
}
