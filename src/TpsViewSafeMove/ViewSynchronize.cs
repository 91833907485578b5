/*
 * A touch-panel view shows one TpsCtrlSynchronize control for each safety controller in a
 * SafetyCtrlKernel. With exactly one controller, a bordered header panel shows the controller's
 * name and a task-state picture, and the single control sits on the form below it. Otherwise a tab
 * control gets one page per controller, and each page's Tag holds its control. The controls raise
 * TaskStateChanged and MenuButtonChanged; the view moves these onto the UI thread, refreshes the
 * icons and enables the menu items from the control now on screen. Menu clicks are forwarded to
 * that control, and only the visible control's update timer is started.
 */
using System;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Taf;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;
using Label = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel;
using System.Drawing;
using PictureBox = DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox;
using System.Text;

namespace TpsViewSafeMove
{
    /// <summary>
    /// Implements ITpsViewActivation, whose Activate and Deactivate start and stop the child
    /// controls; the constructor calls Activate itself and the Back menu calls Deactivate.
    /// </summary>
    public class ViewSynchronize : TpsForm, ITpsViewActivation
    {
        #region declarations

        #region private
        /// <summary>
        /// These initializers are replaced by new instances in InitializeComponent, so only the
        /// later instances end up in the menu and get click handlers.
        /// </summary>
        private MenuItem mnuRunToSync = new MenuItem();
        private MenuItem mnuCancelRoutine = new MenuItem();
        private MenuItem mnuSoftSync = new MenuItem();
        private MenuItem mnuBack = new MenuItem();
        private MenuItem mnuBrakeCheck = new MenuItem();
        /// <summary>
        /// Created only on the multi-controller path and null in single mode, which is why the
        /// click handlers fall back to index 0 when it is null.
        /// </summary>
        private TabControl _tabControl;
        #endregion private

        #region private components
        /// <summary>
        /// Supplies the tab icons; a control's TaskStateImageIndex selects one of its four images.
        /// </summary>
        private System.Windows.Forms.ImageList imlRunState;
        #endregion private components

        #region private
        private System.ComponentModel.IContainer components;
        private SafetyCtrlKernel _safetyKernel;
        private TabPage[] _tabPages;
        /// <summary>
        /// One control per controller in kernel order; entry i belongs to tab page i because both
        /// are created in the same loop, and a length of 1 marks single mode.
        /// </summary>
        private TpsCtrlSynchronize[] _tpsCtrlSyncPages;
        /// <summary>
        /// Header panel shown only in single mode; it holds the controller name and the task-state
        /// picture.
        /// </summary>
        private System.Windows.Forms.Panel panSingleMove;
        private PictureBox imgSingleMoveTaskState;
        private Label lblSingleMoveName;
        #endregion private

        #endregion declarations

        #region Constructor(s)/Destructor

        /// <summary>
        /// Builds the designer layout and localized texts, then wires the menu handlers; the public
        /// constructor chains to it before adding the per-controller controls.
        /// </summary>
        private ViewSynchronize()
        {
            try
            {
                // The wait cursor set here stays on until the public constructor's finally block
                // resets it.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // Required designer support.
                this.InitializeComponent();
                InitializeText();

                // Handlers are attached only after InitializeComponent has replaced the menu item
                // instances; attaching earlier would bind them to discarded objects.
                mnuRunToSync.Click += new EventHandler(this.mnuRunToSync_Click);
                mnuCancelRoutine.Click += new EventHandler(this.mnuCancelRoutine_Click);
                mnuSoftSync.Click += new EventHandler(this.mnuSoftSync_Click);
                mnuBrakeCheck.Click += new EventHandler(this.mnuBrakeCheck_Click);
                mnuBack.Click += new EventHandler(mnuBack_Click);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ViewSynchronize", ex);
            }
        }

        /// <summary>
        /// selectedCtrl only picks the initially selected tab on the multi-controller path; in
        /// single mode it is ignored.
        /// </summary>
        public ViewSynchronize(SafetyCtrlKernel kernel, SafetyCtrl selectedCtrl)
            : this()
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                _safetyKernel = kernel;

                // Paired with ResumeLayout(false) below, so that adding the controls does not
                // trigger a layout pass for each one.
                SuspendLayout();

                if (_safetyKernel.SafetyCtrlCount == 1)
                {
                    panSingleMove.Visible = true;
                    // The control is placed at y 65 while the panel spans y 26 to 76, so they
                    // overlap by 11 pixels; the panel goes to the back and the control to child
                    // index 0 so the control stays on top.
                    panSingleMove.SendToBack();

                    _tpsCtrlSyncPages = new TpsCtrlSynchronize[1];
                    _tpsCtrlSyncPages[0] = new TpsCtrlSynchronize(this, _safetyKernel.SafetyCtrl[0])
                    {
                        Location = new System.Drawing.Point(3, 65)
                    };
                    _tpsCtrlSyncPages[0].TaskStateChanged += new EventHandler(ViewSynchronizeTaskStateChanged);
                    _tpsCtrlSyncPages[0].MenuButtonChanged += new EventHandler(this.ViewSynchronizeMenuButtonChanged);
                    _tpsCtrlSyncPages[0].BringToFront();
                    this.Controls.Add(_tpsCtrlSyncPages[0]);
                    Controls.SetChildIndex(_tpsCtrlSyncPages[0], 0);

                    // add paint event handlers
                    panSingleMove.Paint += new System.Windows.Forms.PaintEventHandler(this.PanSingleMovePaint);
                    // Together with the panel border, this line along the control's top edge
                    // frames the header in single mode.
                    this.Paint += new System.Windows.Forms.PaintEventHandler(this.SingleMovePaintLine);

                    // for single move, add ctrl name and task state
                    lblSingleMoveName.Text = _safetyKernel.SafetyCtrl[0].Name;
                    // If reading the task state throws, the picture falls back to a null state
                    // value instead of breaking construction.
                    try
                    {
                        imgSingleMoveTaskState.SelectedStateValue = _tpsCtrlSyncPages[0].TaskStateImageIndex;
                    }
                    catch
                    {
                        imgSingleMoveTaskState.SelectedStateValue = null;
                    }
                }
                else
                {
                    panSingleMove.Visible = false;

                    // A tab layout is used for more than one controller, and also when there are
                    // none, in which case it gets no pages.
                    _tabControl = new TabControl();
                    this._tabControl.SuspendLayout();
                    this._tabControl.Font = TpsFont.Font12b;
                    this._tabControl.ImageList = this.imlRunState;
                    this._tabControl.Location = new System.Drawing.Point(0, 26);
                    this._tabControl.SelectedIndex = 0;
                    this._tabControl.Size = new System.Drawing.Size(639, 320);
                    this._tabControl.TabIndex = 1;
                    this.Controls.Add(_tabControl);

                    // Create tabpages
                    _tabPages = new TabPage[_safetyKernel.SafetyCtrlCount];
                    _tpsCtrlSyncPages = new TpsCtrlSynchronize[_safetyKernel.SafetyCtrlCount];
                    for (int i = 0; i < _safetyKernel.SafetyCtrlCount; i++)
                    {
                        TpsCtrlSynchronize model = new TpsCtrlSynchronize(this, _safetyKernel.SafetyCtrl[i])
                        {
                            Location = new System.Drawing.Point(3, 3)
                        };
                        model.TaskStateChanged += new EventHandler(ViewSynchronizeTaskStateChanged);
                        model.MenuButtonChanged += new EventHandler(this.ViewSynchronizeMenuButtonChanged);

                        // Tag holds the control so that TabControlSelectedIndexChanged and
                        // Activate can reach it from the page; the initial icon comes from the
                        // control's current task state.
                        TabPage page = new TabPage
                        {
                            ImageIndex = model.TaskStateImageIndex,
                            Location = new System.Drawing.Point(0, 0),
                            Size = new System.Drawing.Size(639, 280),
                            TabIndex = _safetyKernel.SafetyCtrl[i].SafetyID,
                            Text = _safetyKernel.SafetyCtrl[i].Name,
                            Tag = model
                        };
                        page.Controls.Add(model);

                        _tpsCtrlSyncPages[i] = model;
                        _tabPages[i] = page;
                        _tabControl.Controls.Add(page);
                        _tabControl.TabPages.Add(page);

                        // Matching is by reference; Count - 1 is the index of the page just added,
                        // so the third controller selects tab 2. If nothing matches, the tab set
                        // at index 0 stays selected.
                        if (_safetyKernel.SafetyCtrl[i] == selectedCtrl)
                        {
                            _tabControl.SelectedIndex = _tabControl.TabPages.Count - 1;
                        }
                    }
                    this.Controls.SetChildIndex(_tabControl, 0);
                    // Subscribed after the loop, so setting the initial selection above does not
                    // run the handler during construction.
                    _tabControl.SelectedIndexChanged += new EventHandler(TabControlSelectedIndexChanged);
                    this._tabControl.ResumeLayout();
                }

                ResumeLayout(false);
                // Starts the visible control's timer and fills the menu states before the view is
                // first shown.
                Activate();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ViewSynchronize", ex);
            }
            finally
            {
                // Resets the cursor on success or failure, including the wait cursor set by the
                // private constructor.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// The IsDisposed check turns a repeated call into a no-op. Errors while detaching the
        /// controls are handled without stopping components.Dispose, and base.Dispose always runs
        /// because it sits in the finally block.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed == false)
            {
                try
                {
                    if (disposing)
                    {
                        try
                        {
                            if (_tpsCtrlSyncPages != null)
                            {
                                for (int i = 0; i < _tpsCtrlSyncPages.Length; i++)
                                {
                                    // Removing a newly created delegate works because delegates
                                    // compare equal by target and method.
                                    _tpsCtrlSyncPages[i].TaskStateChanged -= new EventHandler(ViewSynchronizeTaskStateChanged);
                                    _tpsCtrlSyncPages[i].MenuButtonChanged -= new EventHandler(this.ViewSynchronizeMenuButtonChanged);
                                    _tpsCtrlSyncPages[i].Dispose();
                                    _tpsCtrlSyncPages[i] = null;
                                }
                                _tpsCtrlSyncPages = null;
                            }

                            _safetyKernel = null;
                        }
                        catch (Exception ex)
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
                    base.Dispose(disposing);
                }
            }
        }

        #endregion Constructor(s)/Destructor

        #region Private methods

        /// <summary>
        /// In single mode it sets the header picture; otherwise it copies each control's icon index
        /// to the tab page at the same index.
        /// </summary>
        private void UpdateTaskStateIcons()
        {
            try
            {
                if (_tpsCtrlSyncPages.Length == 1)
                {
                    try
                    {
                        imgSingleMoveTaskState.SelectedStateIndex = _tpsCtrlSyncPages[0].TaskStateImageIndex;
                    }
                    catch
                    {
                        // On failure the picture is cleared, rather than set to a null state value
                        // as in the constructor.
                        imgSingleMoveTaskState.Image = null;
                    }
                }
                else
                {
                    for (int i = 0; i < _tpsCtrlSyncPages.Length; i++)
                    {
                        _tabControl.TabPages[i].ImageIndex = _tpsCtrlSyncPages[i].TaskStateImageIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "UpdateTaskStateIcons", ex);
            }
        }

        /// <summary>
        /// Emptying the text is how the Soft Sync and Cancel Routine items appear hidden; the
        /// Cancel Routine item is enabled from the control's visibility flag.
        /// </summary>
        private void UpdateMenuButtons()
        {
            try
            {
                // Example: with three controllers and the second tab selected, SelectedIndex 1
                // picks _tpsCtrlSyncPages[1]; in single mode entry 0 is always used.
                TpsCtrlSynchronize page = _tpsCtrlSyncPages.Length > 1 ? _tpsCtrlSyncPages[_tabControl.SelectedIndex] : _tpsCtrlSyncPages[0];

                mnuRunToSync.Enabled = page.RunToSyncMenuEnabled;
                mnuSoftSync.Enabled = page.SoftSyncMenuEnabled;
                mnuSoftSync.Text = page.SoftSyncMenuVisible ? GRM.GetString("TXT_SYNC_RUN_SOFTSYNC") : string.Empty;
                mnuBrakeCheck.Enabled = page.BrakeCheckMenuEnabled;

                mnuCancelRoutine.Enabled = page.CancelRoutineMenuVisible;
                mnuCancelRoutine.Text = mnuCancelRoutine.Enabled ? GRM.GetString("TXT_SYNC_CANCEL_ROUTINE") : string.Empty;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "UpdateMenuButtons", ex);
            }
        }

        private void mnuCancelRoutine_Click(object sender, EventArgs e)
        {
            try
            {
                // A null _tabControl means single mode, so entry 0 is the only control.
                var index = _tabControl == null ? 0 : _tabControl.SelectedIndex;
                var currentPage = _tpsCtrlSyncPages[index];
                if (currentPage != null)
                    currentPage.CancelServiceRoutine();
            }
            catch (Exception ex)
            {
                // Failures are shown to the operator as an error dialog and are not rethrown.
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_SYNC_ERR_CANCELROUTINE"), ex);
            }
        }

        private void mnuRunToSync_Click(object sender, EventArgs e)
        {
            try
            {
                var index = _tabControl == null ? 0 : _tabControl.SelectedIndex;
                var currentPage = _tpsCtrlSyncPages[index];
                if (currentPage != null)
                    currentPage.ExecuteRunToSyncPos();
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(this.Parent, GRM.GetString("TXT_SYNC_ERR_RUNSYNCPOS"), ex);
            }
        }

        private void mnuSoftSync_Click(object sender, EventArgs e)
        {
            try
            {
                var index = _tabControl == null ? 0 : _tabControl.SelectedIndex;
                var currentPage = _tpsCtrlSyncPages[index];
                if (currentPage != null)
                    currentPage.ExecuteSoftSync();
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(this.Parent, GRM.GetString("TXT_SYNC_ERR_RUNSOFTSYNC"), ex);
            }
        }

        private void mnuBrakeCheck_Click(object sender, EventArgs e)
        {
            try
            {
                var index = _tabControl == null ? 0 : _tabControl.SelectedIndex;
                var currentPage = _tpsCtrlSyncPages[index];
                if (currentPage != null)
                    currentPage.ExecuteBrakeCheck();
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(this.Parent, GRM.GetString("TXT_SYNC_ERR_RUNBRAKECHECK"), ex);
            }
        }

        /// <summary>
        /// The controls are deactivated before the view closes.
        /// </summary>
        private void mnuBack_Click(object sender, EventArgs e)
        {
            this.Deactivate();
            this.CloseMe();
        }

        /// <summary>
        /// Width - 1 and Height - 1 keep the right and bottom edges inside the panel: a 320x50
        /// panel gives a border from 0,0 to 319,49.
        /// </summary>
        private void PanSingleMovePaint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            try
            {
                if (sender is System.Windows.Forms.Panel)
                {
                    System.Drawing.Rectangle border = new System.Drawing.Rectangle(0, 0, (sender as System.Windows.Forms.Panel).Size.Width - 1, (sender as System.Windows.Forms.Panel).Size.Height - 1);
                    Pen pen = new Pen(Color.Black);

                    try
                    {
                        e.Graphics.DrawRectangle(pen, border);
                    }
                    finally
                    {
                        pen.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "panSingleMove_Paint", ex);
            }
        }

        /// <summary>
        /// With the designer layout, the line runs from x 320 (panel left 0 plus width 320) to the
        /// form width at y 64, one pixel above the control placed at y 65.
        /// </summary>
        private void SingleMovePaintLine(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            try
            {
                int x = panSingleMove.Left + panSingleMove.Width;
                int y = _tpsCtrlSyncPages[0].Top - 1;
                int endX = this.Width;

                using (System.Drawing.Pen pen = new Pen(Color.Black))
                {
                    e.Graphics.DrawLine(pen, x, y, endX, y);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "SingleMove_PaintLine", ex);
            }
        }

        /// <summary>
        /// When the event comes from another thread, the handler runs itself again on the UI thread
        /// through Invoke and returns.
        /// </summary>
        private void ViewSynchronizeMenuButtonChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new EventHandler(ViewSynchronizeMenuButtonChanged), sender, e);
                    return;
                }

                TpsCtrlSynchronize page = _tpsCtrlSyncPages.Length > 1 ? _tpsCtrlSyncPages[_tabControl.SelectedIndex] : _tpsCtrlSyncPages[0];
                // With several controllers, events from controls on tabs that are not selected are
                // ignored, so a background tab cannot overwrite the menu state of the visible one.
                if (page == null || (_safetyKernel.SafetyCtrlCount > 1 && sender as TpsCtrlSynchronize != page))
                {
                    return;
                }
                UpdateMenuButtons();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "ViewSynchronize_MenuButtonChanged", ex);
            }
        }

        /// <summary>
        /// Every icon is refreshed whichever control sent the event, because each tab shows its own
        /// control's state.
        /// </summary>
        private void ViewSynchronizeTaskStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new EventHandler(ViewSynchronizeTaskStateChanged), sender, e);
                    return;
                }

                UpdateTaskStateIcons();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "ViewSynchronizeTaskStateChanged", ex);
            }
        }

        /// <summary>
        /// Only the selected tab's control keeps its update timer running, and all the others are
        /// stopped. The newly selected control is then asked to refresh its status at once.
        /// </summary>
        private void TabControlSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (_safetyKernel.SafetyCtrlCount > 1)
                {
                    for (int i = 0; i < _tabControl.TabPages.Count; i++)
                    {
                        object o = _tabControl.TabPages[i].Tag;
                        if (o != null)
                        {
                            TpsCtrlSynchronize page = (TpsCtrlSynchronize)o;

                            if (i == _tabControl.SelectedIndex)
                                page.StartUpdateTimer();
                            else
                                page.StopUpdateTimer();
                        }
                    }
                }

                // This relies on tab page i and _tpsCtrlSyncPages[i] belonging to the same
                // controller.
                _tpsCtrlSyncPages[_tabControl.SelectedIndex].UpdateStatus();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "TabControlSelectedIndexChanged", ex);
            }
        }

        #endregion Private methods

        #region InitializeComponent

        /// <summary>
        /// Designer-style layout. Picture state values 0 to 3 map to four bitmaps and null maps to
        /// UndefinedState, and the menu items are ordered 0 to 4 with Back docked right. The fixed
        /// English texts set here are replaced by InitializeText and UpdateMenuButtons.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewSynchronize));
            StateObject state0 = new StateObject(0);
            StateObject state1 = new StateObject(1);
            StateObject state2 = new StateObject(2);
            StateObject state3 = new StateObject(3);
            StateObject undefinedState = new StateObject(null);
            mnuRunToSync = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            mnuCancelRoutine = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            mnuSoftSync = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            imlRunState = new System.Windows.Forms.ImageList();
            panSingleMove = new System.Windows.Forms.Panel();
            lblSingleMoveName = new Label();
            imgSingleMoveTaskState = new PictureBox();
            mnuBack = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            mnuBrakeCheck = new MenuItem();
            panSingleMove.SuspendLayout();
            SuspendLayout();
            // 
            // mnuRunToSync
            // 
            mnuRunToSync.Checked = false;
            mnuRunToSync.DockToRight = false;
            mnuRunToSync.Enabled = true;
            mnuRunToSync.Image = null;
            mnuRunToSync.ImageSelected = null;
            mnuRunToSync.Index = 0;
            mnuRunToSync.Pressed = false;
            mnuRunToSync.Text = "Run to SyncPos";
            mnuRunToSync.Width = 128;
            // 
            // mnuCancelRoutine
            // 
            mnuCancelRoutine.Checked = false;
            mnuCancelRoutine.DockToRight = false;
            mnuCancelRoutine.Enabled = true;
            mnuCancelRoutine.Image = null;
            mnuCancelRoutine.ImageSelected = null;
            mnuCancelRoutine.Index = 1;
            mnuCancelRoutine.Pressed = false;
            mnuCancelRoutine.Width = 128;
            // 
            // mnuSoftSync
            // 
            mnuSoftSync.Checked = false;
            mnuSoftSync.DockToRight = false;
            mnuSoftSync.Enabled = true;
            mnuSoftSync.Image = null;
            mnuSoftSync.ImageSelected = null;
            mnuSoftSync.Index = 2;
            mnuSoftSync.Pressed = false;
            mnuSoftSync.Text = "Software Sync";
            mnuSoftSync.Width = 128;
            // 
            // imlRunState
            // 
            imlRunState.ImageSize = new System.Drawing.Size(32, 32);
            imlRunState.Images.Clear();
            imlRunState.Images.Add((System.Drawing.Image)resources.GetObject("resource"));
            imlRunState.Images.Add((System.Drawing.Image)resources.GetObject("resource1"));
            imlRunState.Images.Add((System.Drawing.Image)resources.GetObject("resource2"));
            imlRunState.Images.Add((System.Drawing.Image)resources.GetObject("resource3"));
            // 
            // panSingleMove
            // 
            panSingleMove.BackColor = System.Drawing.Color.White;
            panSingleMove.Controls.Add(lblSingleMoveName);
            panSingleMove.Controls.Add(imgSingleMoveTaskState);
            panSingleMove.Location = new System.Drawing.Point(0, 26);
            panSingleMove.Name = "panSingleMove";
            panSingleMove.Size = new System.Drawing.Size(320, 50);
            // 
            // lblSingleMoveName
            // 
            lblSingleMoveName.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            lblSingleMoveName.Location = new System.Drawing.Point(48, 5);
            lblSingleMoveName.Size = new System.Drawing.Size(259, 24);
            lblSingleMoveName.TabIndex = 1;
            lblSingleMoveName.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            lblSingleMoveName.Title = "T_ROB1";
            // Pictures
            imgSingleMoveTaskState.AllowMultipleStates = true;
            imgSingleMoveTaskState.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            imgSingleMoveTaskState.Image = (System.Drawing.Image)resources.GetObject("imgSingleMoveTaskState.Image");
            imgSingleMoveTaskState.Location = new System.Drawing.Point(10, 3);
            imgSingleMoveTaskState.Size = new System.Drawing.Size(32, 32);
            imgSingleMoveTaskState.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            state0.Add("Image", (System.Drawing.Bitmap)resources.GetObject("imgSingleMoveTaskState.States"));
            state1.Add("Image", (System.Drawing.Bitmap)resources.GetObject("imgSingleMoveTaskState.States1"));
            state2.Add("Image", (System.Drawing.Bitmap)resources.GetObject("imgSingleMoveTaskState.States2"));
            state3.Add("Image", (System.Drawing.Bitmap)resources.GetObject("imgSingleMoveTaskState.States3"));
            imgSingleMoveTaskState.States.Add(state0);
            imgSingleMoveTaskState.States.Add(state1);
            imgSingleMoveTaskState.States.Add(state2);
            imgSingleMoveTaskState.States.Add(state3);
            imgSingleMoveTaskState.TabIndex = 0;
            undefinedState.Add("Image", (System.Drawing.Bitmap)resources.GetObject("imgSingleMoveTaskState.UndefinedState"));
            imgSingleMoveTaskState.UndefinedState = undefinedState;
            //
            // mnuBack
            //
            mnuBack.Checked = false;
            mnuBack.DockToRight = true;
            mnuBack.Enabled = true;
            mnuBack.Image = ((System.Drawing.Image)(resources.GetObject("mnuBack.Image")));
            mnuBack.ImageSelected = null;
            mnuBack.Index = 4;
            mnuBack.Pressed = false;
            mnuBack.Width = 128;
            // 
            // mnuBrakeCheck
            // 
            mnuBrakeCheck.Checked = false;
            mnuBrakeCheck.DockToRight = false;
            mnuBrakeCheck.Enabled = true;
            mnuBrakeCheck.Image = null;
            mnuBrakeCheck.ImageSelected = null;
            mnuBrakeCheck.Index = 3;
            mnuBrakeCheck.Pressed = false;
            mnuBrakeCheck.Text = "Brake check";
            mnuBrakeCheck.Width = 128;
            // 
            // ViewSynchronize
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            Controls.Add(panSingleMove);
            MainMenu.MenuItems.Add(mnuRunToSync);
            MainMenu.MenuItems.Add(mnuCancelRoutine);
            MainMenu.MenuItems.Add(mnuSoftSync);
            MainMenu.MenuItems.Add(mnuBrakeCheck);
            MainMenu.MenuItems.Add(mnuBack);
            Size = new System.Drawing.Size(640, 390);
            Text = "Synchronizing";
            Controls.SetChildIndex(panSingleMove, 0);
            panSingleMove.ResumeLayout(false);
            ResumeLayout(false);

        }
        #endregion InitializeComponent

        #region InitializeText

        /// <summary>
        /// Only the title and the two fixed menu labels are localized here; the Soft Sync and
        /// Cancel Routine labels depend on state and are set by UpdateMenuButtons.
        /// </summary>
        private void InitializeText()
        {
            Text = GRM.GetString("TXT_SYNC_TITLE");

            mnuRunToSync.Text = GRM.GetString("TXT_SYNC_RUN_TOSYNCPOS");
            mnuBrakeCheck.Text = GRM.GetString("TXT_SYNC_RUN_BRAKECHECK");
        }

        #endregion

        #region ITpsViewActivation Members

        /// <summary>
        /// It does nothing before the controls exist or when the kernel has no controllers. Every
        /// control is activated, but only the visible one starts its update timer; the icons and
        /// menus are then refreshed. Errors are handled here and not rethrown.
        /// </summary>
        public void Activate()
        {
            try
            {
                if (_tpsCtrlSyncPages != null && _safetyKernel.SafetyCtrlCount > 0)
                {
                    if (_safetyKernel.SafetyCtrlCount == 1)
                    {
                        _tpsCtrlSyncPages[0].Activate();
                        _tpsCtrlSyncPages[0].StartUpdateTimer();
                    }
                    else
                    {
                        for (int i = 0; i < _tabControl.TabPages.Count; i++)
                        {
                            object o = _tabControl.TabPages[i].Tag;
                            if (o != null)
                            {
                                TpsCtrlSynchronize page = (TpsCtrlSynchronize)o;

                                if (i == _tabControl.SelectedIndex)
                                    page.StartUpdateTimer();

                                page.Activate();
                            }
                        }
                    }

                    UpdateTaskStateIcons();
                    UpdateMenuButtons();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Activate", ex);
            }
        }

        /// <summary>
        /// Each control is deactivated, whether or not its tab is visible.
        /// </summary>
        public void Deactivate()
        {
            try
            {
                if (_tpsCtrlSyncPages != null && _safetyKernel.SafetyCtrlCount > 0)
                {
                    for (int i = 0; i < _tpsCtrlSyncPages.Length; i++)
                    {
                        _tpsCtrlSyncPages[i].Deactivate();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Deactivate", ex);
            }
        }

        #endregion
    }
}
