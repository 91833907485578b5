/*
 * Declares and lays out the panel's controls. A tab strip and a single-controller panel share one
 * area. Six 72×72 buttons sit below them, five inside 90×90 coloured frames, with caption labels
 * underneath, and three items form the main menu.
 */
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace TpsViewSafeMove
{
    public partial class TpsViewSafeMove
    {
        private TabControl tabControl1;
        /// <summary>
        /// Four state images; the tab ImageIndex values point into this list.
        /// </summary>
        private System.Windows.Forms.ImageList imlSafetyState;
        private MenuItem mnuConfig;
        private MenuItem mnuSynchronize;
        private MenuItem mnuMessage;
        private System.Windows.Forms.PictureBox picTitle;
        private Button btnTools;
        private Button btnMTZ;
        private Button btnMAR;
        private System.Windows.Forms.Panel panSingleCtrl;
        private System.Windows.Forms.Panel panSingleInfo;
        private System.Windows.Forms.Panel panSingleCtrlInside;
        private TpsLabel lblSingleCtrlName;
        /// <summary>
        /// States 0, 1 and 2 hold the images that UpdateSafetyStatus selects by index.
        /// </summary>
        private PictureBox picSingleCtrlStatus;
        private System.Windows.Forms.Panel panErrorSignals;
        private Button btnSignals;
        private System.Windows.Forms.Panel panErrorSAR;
        private System.Windows.Forms.Panel panErrorSTZ;
        private Button btnSTZ;
        private Button btnSAR;
        private System.Windows.Forms.Panel panErrorMTZ;
        private System.Windows.Forms.Panel panErrorMAR;
        private TpsLabel lblSafetyStatus;
        private TpsLabel lblToolView;
        private TpsLabel lblSafetyToolZones;
        private TpsLabel lblSafetyAxesRanges;
        private TpsLabel lblMonitorToolZones;
        private TpsLabel lblMonitorAxesRanges;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TpsViewSafeMove));
            StateObject stateOk = new StateObject(0);
            StateObject stateWarning = new StateObject(1);
            StateObject stateError = new StateObject(2);
            StateObject stateUndefined = new StateObject(null);
            this.tabControl1 = new TabControl();
            this.imlSafetyState = new System.Windows.Forms.ImageList();
            this.mnuConfig = new MenuItem();
            this.picTitle = new System.Windows.Forms.PictureBox();
            this.panSingleCtrl = new System.Windows.Forms.Panel();
            this.panSingleCtrlInside = new System.Windows.Forms.Panel();
            this.panSingleInfo = new System.Windows.Forms.Panel();
            this.lblSingleCtrlName = new TpsLabel();
            this.picSingleCtrlStatus = new PictureBox();
            this.mnuSynchronize = new MenuItem();
            this.mnuMessage = new MenuItem();
            this.btnTools = new Button();
            this.btnMTZ = new Button();
            this.btnMAR = new Button();
            this.panErrorSignals = new System.Windows.Forms.Panel();
            this.btnSignals = new Button();
            this.panErrorSAR = new System.Windows.Forms.Panel();
            this.btnSAR = new Button();
            this.panErrorSTZ = new System.Windows.Forms.Panel();
            this.btnSTZ = new Button();
            this.panErrorMTZ = new System.Windows.Forms.Panel();
            this.panErrorMAR = new System.Windows.Forms.Panel();
            this.lblSafetyStatus = new TpsLabel();
            this.lblToolView = new TpsLabel();
            this.lblSafetyToolZones = new TpsLabel();
            this.lblSafetyAxesRanges = new TpsLabel();
            this.lblMonitorToolZones = new TpsLabel();
            this.lblMonitorAxesRanges = new TpsLabel();
            this.panSingleCtrl.SuspendLayout();
            this.panSingleCtrlInside.SuspendLayout();
            this.panSingleInfo.SuspendLayout();
            this.panErrorSignals.SuspendLayout();
            this.panErrorSAR.SuspendLayout();
            this.panErrorSTZ.SuspendLayout();
            this.panErrorMTZ.SuspendLayout();
            this.panErrorMAR.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tabControl1.Font = TpsFont.Font12b;
            this.tabControl1.ImageList = this.imlSafetyState;
            this.tabControl1.Location = new System.Drawing.Point(3, 121);
            this.tabControl1.SelectedIndex = -1;
            this.tabControl1.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.tabControl1.Size = new System.Drawing.Size(634, 55);
            this.tabControl1.TabIndex = 2;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // imlSafetyState
            // 
            this.imlSafetyState.ImageSize = new System.Drawing.Size(24, 24);
            this.imlSafetyState.Images.Clear();
            this.imlSafetyState.Images.Add((System.Drawing.Image)resources.GetObject("resource"));
            this.imlSafetyState.Images.Add((System.Drawing.Image)resources.GetObject("resource1"));
            this.imlSafetyState.Images.Add((System.Drawing.Image)resources.GetObject("resource2"));
            this.imlSafetyState.Images.Add((System.Drawing.Image)resources.GetObject("resource3"));
            // 
            // mnuConfig
            // 
            this.mnuConfig.Checked = false;
            this.mnuConfig.DockToRight = false;
            this.mnuConfig.Enabled = true;
            this.mnuConfig.Image = (System.Drawing.Image)resources.GetObject("mnuConfig.Image");
            this.mnuConfig.ImageSelected = null;
            this.mnuConfig.Index = 0;
            this.mnuConfig.Pressed = false;
            this.mnuConfig.Width = 128;
            // 
            // picTitle
            // 
            this.picTitle.Image = (System.Drawing.Image)resources.GetObject("picTitle.Image");
            this.picTitle.Location = new System.Drawing.Point(71, 25);
            this.picTitle.Name = "picTitle";
            this.picTitle.Size = new System.Drawing.Size(497, 66);
            this.picTitle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // panSingleCtrl
            // 
            this.panSingleCtrl.BackColor = System.Drawing.Color.Black;
            this.panSingleCtrl.Controls.Add(this.panSingleCtrlInside);
            this.panSingleCtrl.Location = new System.Drawing.Point(0, 121);
            this.panSingleCtrl.Name = "panSingleCtrl";
            this.panSingleCtrl.Size = new System.Drawing.Size(640, 42);
            // 
            // panSingleCtrlInside
            // 
            this.panSingleCtrlInside.BackColor = System.Drawing.Color.Silver;
            this.panSingleCtrlInside.Controls.Add(this.panSingleInfo);
            this.panSingleCtrlInside.Location = new System.Drawing.Point(1, 1);
            this.panSingleCtrlInside.Name = "panSingleCtrlInside";
            this.panSingleCtrlInside.Size = new System.Drawing.Size(638, 40);
            // 
            // panSingleInfo
            // 
            this.panSingleInfo.BackColor = System.Drawing.Color.White;
            this.panSingleInfo.Controls.Add(this.lblSingleCtrlName);
            this.panSingleInfo.Controls.Add(this.picSingleCtrlStatus);
            this.panSingleInfo.Location = new System.Drawing.Point(0, 0);
            this.panSingleInfo.Name = "panSingleInfo";
            this.panSingleInfo.Size = new System.Drawing.Size(200, 40);
            // 
            // lblSingleCtrlName
            // 
            this.lblSingleCtrlName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblSingleCtrlName.Font = TpsFont.Font12b;
            this.lblSingleCtrlName.Location = new System.Drawing.Point(47, 12);
            this.lblSingleCtrlName.Multiline = true;
            this.lblSingleCtrlName.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lblSingleCtrlName.Size = new System.Drawing.Size(86, 20);
            this.lblSingleCtrlName.TabIndex = 1;
            this.lblSingleCtrlName.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblSingleCtrlName.Title = "PSC 1";
            // 
            // picSingleCtrlStatus
            // 
            this.picSingleCtrlStatus.AllowMultipleStates = true;
            this.picSingleCtrlStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.picSingleCtrlStatus.Font = TpsFont.Font12b;
            this.picSingleCtrlStatus.Image = (System.Drawing.Image)resources.GetObject("picSingleCtrlStatus.Image");
            this.picSingleCtrlStatus.Location = new System.Drawing.Point(7, 8);
            this.picSingleCtrlStatus.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.picSingleCtrlStatus.Size = new System.Drawing.Size(25, 25);
            this.picSingleCtrlStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            stateOk.Add("Image", (System.Drawing.Bitmap)resources.GetObject("picSingleCtrlStatus.States"));
            stateWarning.Add("Image", (System.Drawing.Bitmap)resources.GetObject("picSingleCtrlStatus.States1"));
            stateError.Add("Image", (System.Drawing.Bitmap)resources.GetObject("picSingleCtrlStatus.States2"));
            this.picSingleCtrlStatus.States.Add(stateOk);
            this.picSingleCtrlStatus.States.Add(stateWarning);
            this.picSingleCtrlStatus.States.Add(stateError);
            this.picSingleCtrlStatus.TabIndex = 0;
            stateUndefined.Add("Image", (System.Drawing.Bitmap)resources.GetObject("picSingleCtrlStatus.UndefinedState"));
            this.picSingleCtrlStatus.UndefinedState = stateUndefined;
            // 
            // mnuSynchronize
            // 
            this.mnuSynchronize.Checked = false;
            this.mnuSynchronize.DockToRight = false;
            this.mnuSynchronize.Enabled = true;
            this.mnuSynchronize.Image = (System.Drawing.Image)resources.GetObject("mnuSynchronize.Image");
            this.mnuSynchronize.ImageSelected = null;
            this.mnuSynchronize.Index = 2;
            this.mnuSynchronize.Pressed = false;
            this.mnuSynchronize.Width = 128;
            // 
            // mnuMessage
            // 
            this.mnuMessage.Checked = false;
            this.mnuMessage.DockToRight = false;
            this.mnuMessage.Enabled = true;
            this.mnuMessage.Image = (System.Drawing.Image)resources.GetObject("mnuMessage.Image");
            this.mnuMessage.ImageSelected = null;
            this.mnuMessage.Index = 1;
            this.mnuMessage.Pressed = false;
            this.mnuMessage.Width = 128;
            // 
            // btnTools
            // 
            this.btnTools.BackColor = System.Drawing.SystemColors.Control;
            this.btnTools.BackgroundImage = null;
            this.btnTools.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.btnTools.Enabled = false;
            this.btnTools.Font = TpsFont.Font12b;
            this.btnTools.Image = (System.Drawing.Image)resources.GetObject("btnTools.Image");
            this.btnTools.Location = new System.Drawing.Point(127, 202);
            this.btnTools.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.btnTools.Size = new System.Drawing.Size(72, 72);
            this.btnTools.TabIndex = 1;
            this.btnTools.Text = "";
            this.btnTools.TextAlign = default(ContentAlignmentDRAVEVIO);
            this.btnTools.Click += new System.EventHandler(this.btnTools_Click);
            // 
            // btnMTZ
            // 
            this.btnMTZ.BackColor = System.Drawing.SystemColors.Control;
            this.btnMTZ.BackgroundImage = null;
            this.btnMTZ.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.btnMTZ.Enabled = false;
            this.btnMTZ.Font = TpsFont.Font12b;
            this.btnMTZ.Image = (System.Drawing.Image)resources.GetObject("btnMTZ.Image");
            this.btnMTZ.Location = new System.Drawing.Point(9, 9);
            this.btnMTZ.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.btnMTZ.Size = new System.Drawing.Size(72, 72);
            this.btnMTZ.TabIndex = 4;
            this.btnMTZ.Text = "";
            this.btnMTZ.TextAlign = default(ContentAlignmentDRAVEVIO);
            this.btnMTZ.Click += new System.EventHandler(this.btnMTZ_Click);
            // 
            // btnMAR
            // 
            this.btnMAR.BackColor = System.Drawing.SystemColors.Control;
            this.btnMAR.BackgroundImage = null;
            this.btnMAR.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.btnMAR.Enabled = false;
            this.btnMAR.Font = TpsFont.Font12b;
            this.btnMAR.Image = (System.Drawing.Image)resources.GetObject("btnMAR.Image");
            this.btnMAR.Location = new System.Drawing.Point(9, 9);
            this.btnMAR.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.btnMAR.Size = new System.Drawing.Size(72, 72);
            this.btnMAR.TabIndex = 5;
            this.btnMAR.Text = "";
            this.btnMAR.TextAlign = default(ContentAlignmentDRAVEVIO);
            this.btnMAR.Click += new System.EventHandler(this.btnMAR_Click);
            // 
            // panErrorSignals
            // 
            this.panErrorSignals.BackColor = System.Drawing.Color.Red;
            this.panErrorSignals.Controls.Add(this.btnSignals);
            this.panErrorSignals.Location = new System.Drawing.Point(13, 193);
            this.panErrorSignals.Name = "panErrorSignals";
            this.panErrorSignals.Size = new System.Drawing.Size(90, 90);
            // 
            // btnSignals
            // 
            this.btnSignals.BackColor = System.Drawing.SystemColors.Control;
            this.btnSignals.BackgroundImage = null;
            this.btnSignals.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.btnSignals.Enabled = false;
            this.btnSignals.Font = TpsFont.Font12b;
            this.btnSignals.Image = (System.Drawing.Image)resources.GetObject("btnSignals.Image");
            this.btnSignals.Location = new System.Drawing.Point(9, 9);
            this.btnSignals.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.btnSignals.Size = new System.Drawing.Size(72, 72);
            this.btnSignals.TabIndex = 1;
            this.btnSignals.Text = "";
            this.btnSignals.TextAlign = default(ContentAlignmentDRAVEVIO);
            this.btnSignals.Click += new System.EventHandler(this.btnSignals_Click);
            // 
            // panErrorSAR
            // 
            this.panErrorSAR.BackColor = System.Drawing.Color.Red;
            this.panErrorSAR.Controls.Add(this.btnSAR);
            this.panErrorSAR.Location = new System.Drawing.Point(326, 193);
            this.panErrorSAR.Name = "panErrorSAR";
            this.panErrorSAR.Size = new System.Drawing.Size(90, 90);
            // 
            // btnSAR
            // 
            this.btnSAR.BackColor = System.Drawing.SystemColors.Control;
            this.btnSAR.BackgroundImage = null;
            this.btnSAR.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.btnSAR.Enabled = false;
            this.btnSAR.Font = TpsFont.Font12b;
            this.btnSAR.Image = (System.Drawing.Image)resources.GetObject("btnSAR.Image");
            this.btnSAR.Location = new System.Drawing.Point(9, 9);
            this.btnSAR.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.btnSAR.Size = new System.Drawing.Size(72, 72);
            this.btnSAR.TabIndex = 4;
            this.btnSAR.Text = "";
            this.btnSAR.TextAlign = default(ContentAlignmentDRAVEVIO);
            this.btnSAR.Click += new System.EventHandler(this.btnSAR_Click);
            // 
            // panErrorSTZ
            // 
            this.panErrorSTZ.BackColor = System.Drawing.Color.Red;
            this.panErrorSTZ.Controls.Add(this.btnSTZ);
            this.panErrorSTZ.Location = new System.Drawing.Point(222, 193);
            this.panErrorSTZ.Name = "panErrorSTZ";
            this.panErrorSTZ.Size = new System.Drawing.Size(90, 90);
            // 
            // btnSTZ
            // 
            this.btnSTZ.BackColor = System.Drawing.SystemColors.Control;
            this.btnSTZ.BackgroundImage = null;
            this.btnSTZ.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.btnSTZ.Enabled = false;
            this.btnSTZ.Font = TpsFont.Font12b;
            this.btnSTZ.Image = (System.Drawing.Image)resources.GetObject("btnSTZ.Image");
            this.btnSTZ.Location = new System.Drawing.Point(9, 9);
            this.btnSTZ.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.btnSTZ.Size = new System.Drawing.Size(72, 72);
            this.btnSTZ.TabIndex = 3;
            this.btnSTZ.Text = "";
            this.btnSTZ.TextAlign = default(ContentAlignmentDRAVEVIO);
            this.btnSTZ.Click += new System.EventHandler(this.btnSTZ_Click);
            // 
            // panErrorMTZ
            // 
            this.panErrorMTZ.BackColor = System.Drawing.Color.OrangeRed;
            this.panErrorMTZ.Controls.Add(this.btnMTZ);
            this.panErrorMTZ.Location = new System.Drawing.Point(430, 193);
            this.panErrorMTZ.Name = "panErrorMTZ";
            this.panErrorMTZ.Size = new System.Drawing.Size(90, 90);
            // 
            // panErrorMAR
            // 
            this.panErrorMAR.BackColor = System.Drawing.Color.OrangeRed;
            this.panErrorMAR.Controls.Add(this.btnMAR);
            this.panErrorMAR.Location = new System.Drawing.Point(534, 193);
            this.panErrorMAR.Name = "panErrorMAR";
            this.panErrorMAR.Size = new System.Drawing.Size(90, 90);
            // 
            // lblSafetyStatus
            // 
            this.lblSafetyStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblSafetyStatus.Font = TpsFont.Font10b;
            this.lblSafetyStatus.Location = new System.Drawing.Point(8, 286);
            this.lblSafetyStatus.Multiline = true;
            this.lblSafetyStatus.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lblSafetyStatus.Size = new System.Drawing.Size(100, 55);
            this.lblSafetyStatus.TabIndex = 9;
            this.lblSafetyStatus.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblSafetyStatus.Title = "Safety status";
            this.lblSafetyStatus.WordWrap = true;
            // 
            // lblToolView
            // 
            this.lblToolView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblToolView.Font = TpsFont.Font10b;
            this.lblToolView.Location = new System.Drawing.Point(113, 286);
            this.lblToolView.Multiline = true;
            this.lblToolView.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lblToolView.Size = new System.Drawing.Size(100, 55);
            this.lblToolView.TabIndex = 10;
            this.lblToolView.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblToolView.Title = "Tool view";
            this.lblToolView.WordWrap = true;
            // 
            // lblSafetyToolZones
            // 
            this.lblSafetyToolZones.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblSafetyToolZones.Font = TpsFont.Font10b;
            this.lblSafetyToolZones.Location = new System.Drawing.Point(216, 286);
            this.lblSafetyToolZones.Multiline = true;
            this.lblSafetyToolZones.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lblSafetyToolZones.Size = new System.Drawing.Size(100, 55);
            this.lblSafetyToolZones.TabIndex = 11;
            this.lblSafetyToolZones.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblSafetyToolZones.Title = "Safe Tool Zones";
            this.lblSafetyToolZones.WordWrap = true;
            // 
            // lblSafetyAxesRanges
            // 
            this.lblSafetyAxesRanges.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblSafetyAxesRanges.Font = TpsFont.Font10b;
            this.lblSafetyAxesRanges.Location = new System.Drawing.Point(320, 286);
            this.lblSafetyAxesRanges.Multiline = true;
            this.lblSafetyAxesRanges.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lblSafetyAxesRanges.Size = new System.Drawing.Size(100, 55);
            this.lblSafetyAxesRanges.TabIndex = 12;
            this.lblSafetyAxesRanges.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblSafetyAxesRanges.Title = "Safety Axes Ranges";
            this.lblSafetyAxesRanges.WordWrap = true;
            // 
            // lblMonitorToolZones
            // 
            this.lblMonitorToolZones.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblMonitorToolZones.Font = TpsFont.Font10b;
            this.lblMonitorToolZones.Location = new System.Drawing.Point(424, 286);
            this.lblMonitorToolZones.Multiline = true;
            this.lblMonitorToolZones.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lblMonitorToolZones.Size = new System.Drawing.Size(100, 55);
            this.lblMonitorToolZones.TabIndex = 13;
            this.lblMonitorToolZones.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblMonitorToolZones.Title = "Monitored Tool Zones";
            this.lblMonitorToolZones.WordWrap = true;
            // 
            // lblMonitorAxesRanges
            // 
            this.lblMonitorAxesRanges.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblMonitorAxesRanges.Font = TpsFont.Font10b;
            this.lblMonitorAxesRanges.Location = new System.Drawing.Point(528, 286);
            this.lblMonitorAxesRanges.Multiline = true;
            this.lblMonitorAxesRanges.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lblMonitorAxesRanges.Size = new System.Drawing.Size(100, 55);
            this.lblMonitorAxesRanges.TabIndex = 14;
            this.lblMonitorAxesRanges.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblMonitorAxesRanges.Title = "Monitored Axes Ranges";
            this.lblMonitorAxesRanges.WordWrap = true;
            // 
            // TpsViewSafeMove
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblMonitorAxesRanges);
            this.Controls.Add(this.lblMonitorToolZones);
            this.Controls.Add(this.lblSafetyAxesRanges);
            this.Controls.Add(this.lblSafetyToolZones);
            this.Controls.Add(this.lblToolView);
            this.Controls.Add(this.lblSafetyStatus);
            this.Controls.Add(this.panErrorMAR);
            this.Controls.Add(this.panErrorMTZ);
            this.Controls.Add(this.panErrorSTZ);
            this.Controls.Add(this.panErrorSAR);
            this.Controls.Add(this.panErrorSignals);
            this.Controls.Add(this.picTitle);
            this.Controls.Add(this.panSingleCtrl);
            this.Controls.Add(this.btnTools);
            this.Controls.Add(this.tabControl1);
            this.MainMenu.MenuItems.Add(this.mnuConfig);
            this.MainMenu.MenuItems.Add(this.mnuMessage);
            this.MainMenu.MenuItems.Add(this.mnuSynchronize);
            this.Size = new System.Drawing.Size(640, 390);
            this.TitleBarVisible = false;
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.btnTools, 0);
            this.Controls.SetChildIndex(this.panSingleCtrl, 0);
            this.Controls.SetChildIndex(this.picTitle, 0);
            this.Controls.SetChildIndex(this.panErrorSignals, 0);
            this.Controls.SetChildIndex(this.panErrorSAR, 0);
            this.Controls.SetChildIndex(this.panErrorSTZ, 0);
            this.Controls.SetChildIndex(this.panErrorMTZ, 0);
            this.Controls.SetChildIndex(this.panErrorMAR, 0);
            this.Controls.SetChildIndex(this.lblSafetyStatus, 0);
            this.Controls.SetChildIndex(this.lblToolView, 0);
            this.Controls.SetChildIndex(this.lblSafetyToolZones, 0);
            this.Controls.SetChildIndex(this.lblSafetyAxesRanges, 0);
            this.Controls.SetChildIndex(this.lblMonitorToolZones, 0);
            this.Controls.SetChildIndex(this.lblMonitorAxesRanges, 0);
            this.panSingleCtrl.ResumeLayout(false);
            this.panSingleCtrlInside.ResumeLayout(false);
            this.panSingleInfo.ResumeLayout(false);
            this.panErrorSignals.ResumeLayout(false);
            this.panErrorSAR.ResumeLayout(false);
            this.panErrorSTZ.ResumeLayout(false);
            this.panErrorMTZ.ResumeLayout(false);
            this.panErrorMAR.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
