namespace TpsViewSafeMove
{
    public partial class ViewSafetyStatus : DRAVEVIO.Robotics.Tps.Windows.Forms.TpsForm, DRAVEVIO.Robotics.Tps.Taf.ITpsViewActivation 
	{
		//Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
		
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TabControl tabControl1;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage tabStatus;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage tabSignals;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage tabParameter;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem mnuBack;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ListView lsvSafetyInputs;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ListView lsvSafetyOutputs;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ListView lsvSafetyState;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ListView lsvSTZ;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ListView lsvSafetySignals2;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ListView lsvSafetySignals1;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colSafetyStatus;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colSTZ;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colSafetySignal2;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colSafetySignal1;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colInputs;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colSafetyOutputs;
		
		/// <summary>
		/// GroupBox with datat from Tab "Safety Parameter"
		/// </summary>
        private DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox grpMotorCalib;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox grpPermanent;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox grpSettings;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtSTZ_Permanent;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblSTZ;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtSAR_Permanent;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblSAR;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtSTS_Speed;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblSTS;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtOSR;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblOSR;
        private System.Windows.Forms.ImageList imlSafetyOutputs;
        private System.Windows.Forms.ImageList imlSafetySignals;
        private System.Windows.Forms.ImageList imlSafetyInputs;
		
		/// <summary>
		/// Zone short description panel and labels
		/// </summary>
        private System.Windows.Forms.Panel panZoneNames;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox txtZoneNames1;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox txtZoneNames2;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ListView lsvMotorCalib;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colJoint;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colSafeMove;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colRobot;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtConfigVersion;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblConfigVersion;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtCbcDeactivatedAxies;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblCbcDeactivatedAxes;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem mnuHelp;
        
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewSafetyStatus));
            this.tabControl1 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TabControl();
            this.tabStatus = new DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage();
            this.lsvSafetySignals2 = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
            this.colSafetySignal2 = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.imlSafetySignals = new System.Windows.Forms.ImageList();
            this.lsvSafetySignals1 = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
            this.colSafetySignal1 = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.lsvSTZ = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
            this.colSTZ = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.lsvSafetyState = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
            this.colSafetyStatus = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.tabSignals = new DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage();
            this.lsvSafetyOutputs = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
            this.colSafetyOutputs = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.imlSafetyOutputs = new System.Windows.Forms.ImageList();
            this.lsvSafetyInputs = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
            this.colInputs = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.imlSafetyInputs = new System.Windows.Forms.ImageList();
            this.tabParameter = new DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage();
            this.grpPermanent = new DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox();
            this.txtSTZ_Permanent = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblSTZ = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtSAR_Permanent = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblSAR = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.grpSettings = new DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox();
            this.txtConfigVersion = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblConfigVersion = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtCbcDeactivatedAxies = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblCbcDeactivatedAxes = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtSTS_Speed = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblSTS = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtOSR = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblOSR = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.grpMotorCalib = new DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox();
            this.lsvMotorCalib = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
            this.colJoint = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.colSafeMove = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.colRobot = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.panZoneNames = new System.Windows.Forms.Panel();
            this.txtZoneNames2 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox();
            this.txtZoneNames1 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox();
            this.mnuBack = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this.mnuHelp = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this.tabControl1.SuspendLayout();
            this.tabStatus.SuspendLayout();
            this.tabSignals.SuspendLayout();
            this.tabParameter.SuspendLayout();
            this.grpPermanent.SuspendLayout();
            this.grpSettings.SuspendLayout();
            this.grpMotorCalib.SuspendLayout();
            this.panZoneNames.SuspendLayout();
            this.SuspendLayout();
//
// tabControl1
//
            this.tabControl1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tabControl1.Controls.Add(this.tabParameter);
            this.tabControl1.Controls.Add(this.tabSignals);
            this.tabControl1.Controls.Add(this.tabStatus);
            this.tabControl1.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this.tabControl1.ImageList = null;
            this.tabControl1.Location = new System.Drawing.Point(0, 31);
            this.tabControl1.SelectedIndex = 2;
            this.tabControl1.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.tabControl1.Size = new System.Drawing.Size(637, 313);
            this.tabControl1.TabIndex = 2;
            this.tabControl1.TabPages.Add(this.tabStatus);
            this.tabControl1.TabPages.Add(this.tabSignals);
            this.tabControl1.TabPages.Add(this.tabParameter);
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
//
// tabStatus
//
            this.tabStatus.Controls.Add(this.lsvSafetySignals2);
            this.tabStatus.Controls.Add(this.lsvSafetySignals1);
            this.tabStatus.Controls.Add(this.lsvSTZ);
            this.tabStatus.Controls.Add(this.lsvSafetyState);
            this.tabStatus.ImageIndex = -1;
            this.tabStatus.Location = new System.Drawing.Point(0, 40);
            this.tabStatus.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.tabStatus.Size = new System.Drawing.Size(637, 273);
            this.tabStatus.TabIndex = 1;
            this.tabStatus.Text = "Safety status";
//
// lsvSafetySignals2
//
            this.lsvSafetySignals2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lsvSafetySignals2.Columns.Add(this.colSafetySignal2);
            this.lsvSafetySignals2.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lsvSafetySignals2.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.lsvSafetySignals2.ItemHeigth = 28;
            this.lsvSafetySignals2.ListViewItemFont = 12;
            this.lsvSafetySignals2.listviewLoactionWidth = 0;
            this.lsvSafetySignals2.Location = new System.Drawing.Point(475, 14);
            this.lsvSafetySignals2.Scrollable = false;
            this.lsvSafetySignals2.ScrollButtonSize = DRAVEVIO.Robotics.Tps.Windows.Forms.ScrollImageSize.Size140x140;
            this.lsvSafetySignals2.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lsvSafetySignals2.SelectionEnabledOverScrollbuttons = true;
            this.lsvSafetySignals2.ShowSelection = true;
            this.lsvSafetySignals2.Size = new System.Drawing.Size(160, 252);
            this.lsvSafetySignals2.SmallImageList = this.imlSafetySignals;
            this.lsvSafetySignals2.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
            this.lsvSafetySignals2.TabIndex = 4;
            this.lsvSafetySignals2.TopItemIndex = 0;
            this.lsvSafetySignals2.View = System.Windows.Forms.View.Details;
            this.lsvSafetySignals2.ItemActivate += new System.EventHandler(this.Listview_ItemActivate);
//
// colSafetySignal2
//
            this.colSafetySignal2.HeaderSorter = null;
            this.colSafetySignal2.Text = "Safety Signals";
            this.colSafetySignal2.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.colSafetySignal2.Width = 300;
//
// imlSafetySignals
//
            this.imlSafetySignals.ImageSize = new System.Drawing.Size(22, 20);
            this.imlSafetySignals.Images.Clear();
            this.imlSafetySignals.Images.Add((System.Drawing.Image)resources.GetObject("resource"));
            this.imlSafetySignals.Images.Add((System.Drawing.Image)resources.GetObject("resource1"));
            this.imlSafetySignals.Images.Add((System.Drawing.Image)resources.GetObject("resource2"));
            this.imlSafetySignals.Images.Add((System.Drawing.Image)resources.GetObject("resource3"));
            this.imlSafetySignals.Images.Add((System.Drawing.Image)resources.GetObject("resource4"));
            this.imlSafetySignals.Images.Add((System.Drawing.Image)resources.GetObject("resource5"));
            this.imlSafetySignals.Images.Add((System.Drawing.Image)resources.GetObject("resource6"));
            this.imlSafetySignals.Images.Add((System.Drawing.Image)resources.GetObject("resource7"));
            this.imlSafetySignals.Images.Add((System.Drawing.Image)resources.GetObject("resource8"));
            this.imlSafetySignals.Images.Add((System.Drawing.Image)resources.GetObject("resource9"));
//
// lsvSafetySignals1
//
            this.lsvSafetySignals1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lsvSafetySignals1.Columns.Add(this.colSafetySignal1);
            this.lsvSafetySignals1.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lsvSafetySignals1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.lsvSafetySignals1.ItemHeigth = 28;
            this.lsvSafetySignals1.ListViewItemFont = 12;
            this.lsvSafetySignals1.listviewLoactionWidth = 0;
            this.lsvSafetySignals1.Location = new System.Drawing.Point(310, 14);
            this.lsvSafetySignals1.Scrollable = false;
            this.lsvSafetySignals1.ScrollButtonSize = DRAVEVIO.Robotics.Tps.Windows.Forms.ScrollImageSize.Size140x140;
            this.lsvSafetySignals1.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lsvSafetySignals1.SelectionEnabledOverScrollbuttons = true;
            this.lsvSafetySignals1.ShowSelection = true;
            this.lsvSafetySignals1.Size = new System.Drawing.Size(160, 252);
            this.lsvSafetySignals1.SmallImageList = this.imlSafetySignals;
            this.lsvSafetySignals1.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
            this.lsvSafetySignals1.TabIndex = 3;
            this.lsvSafetySignals1.TopItemIndex = 0;
            this.lsvSafetySignals1.View = System.Windows.Forms.View.Details;
            this.lsvSafetySignals1.ItemActivate += new System.EventHandler(this.Listview_ItemActivate);
//
// colSafetySignal1
//
            this.colSafetySignal1.HeaderSorter = null;
            this.colSafetySignal1.Text = "Safety Signals";
            this.colSafetySignal1.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.colSafetySignal1.Width = 300;
//
// lsvSTZ
//
            this.lsvSTZ.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lsvSTZ.Columns.Add(this.colSTZ);
            this.lsvSTZ.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font9b;
            this.lsvSTZ.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.lsvSTZ.ItemHeigth = 28;
            this.lsvSTZ.ListViewItemFont = 12;
            this.lsvSTZ.listviewLoactionWidth = 0;
            this.lsvSTZ.Location = new System.Drawing.Point(145, 14);
            this.lsvSTZ.Scrollable = false;
            this.lsvSTZ.ScrollButtonSize = DRAVEVIO.Robotics.Tps.Windows.Forms.ScrollImageSize.Size140x140;
            this.lsvSTZ.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lsvSTZ.SelectionEnabledOverScrollbuttons = true;
            this.lsvSTZ.ShowSelection = true;
            this.lsvSTZ.Size = new System.Drawing.Size(160, 252);
            this.lsvSTZ.SmallImageList = this.imlSafetySignals;
            this.lsvSTZ.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
            this.lsvSTZ.TabIndex = 2;
            this.lsvSTZ.TopItemIndex = 0;
            this.lsvSTZ.View = System.Windows.Forms.View.Details;
            this.lsvSTZ.ItemActivate += new System.EventHandler(this.Listview_ItemActivate);
//
// colSTZ
//
            this.colSTZ.HeaderSorter = null;
            this.colSTZ.Text = "Tool Zones";
            this.colSTZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.colSTZ.Width = 300;
//
// lsvSafetyState
//
            this.lsvSafetyState.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lsvSafetyState.Columns.Add(this.colSafetyStatus);
            this.lsvSafetyState.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lsvSafetyState.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.lsvSafetyState.ItemHeigth = 28;
            this.lsvSafetyState.ListViewItemFont = 12;
            this.lsvSafetyState.listviewLoactionWidth = 0;
            this.lsvSafetyState.Location = new System.Drawing.Point(9, 14);
            this.lsvSafetyState.Scrollable = false;
            this.lsvSafetyState.ScrollButtonSize = DRAVEVIO.Robotics.Tps.Windows.Forms.ScrollImageSize.Size140x140;
            this.lsvSafetyState.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lsvSafetyState.SelectionEnabledOverScrollbuttons = true;
            this.lsvSafetyState.ShowSelection = true;
            this.lsvSafetyState.Size = new System.Drawing.Size(130, 252);
            this.lsvSafetyState.SmallImageList = this.imlSafetySignals;
            this.lsvSafetyState.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
            this.lsvSafetyState.TabIndex = 1;
            this.lsvSafetyState.TopItemIndex = 0;
            this.lsvSafetyState.View = System.Windows.Forms.View.Details;
            this.lsvSafetyState.ItemActivate += new System.EventHandler(this.Listview_ItemActivate);
//
// colSafetyStatus
//
            this.colSafetyStatus.HeaderSorter = null;
            this.colSafetyStatus.Text = "Safety Status";
            this.colSafetyStatus.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.colSafetyStatus.Width = 130;
//
// tabSignals
//
            this.tabSignals.Controls.Add(this.lsvSafetyOutputs);
            this.tabSignals.Controls.Add(this.lsvSafetyInputs);
            this.tabSignals.ImageIndex = -1;
            this.tabSignals.Location = new System.Drawing.Point(0, 40);
            this.tabSignals.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.tabSignals.Size = new System.Drawing.Size(637, 273);
            this.tabSignals.TabIndex = 2;
            this.tabSignals.Text = "Safety signals";
//
// lsvSafetyOutputs
//
            this.lsvSafetyOutputs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lsvSafetyOutputs.Columns.Add(this.colSafetyOutputs);
            this.lsvSafetyOutputs.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lsvSafetyOutputs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.lsvSafetyOutputs.ItemHeigth = 28;
            this.lsvSafetyOutputs.ListViewItemFont = 12;
            this.lsvSafetyOutputs.listviewLoactionWidth = 0;
            this.lsvSafetyOutputs.Location = new System.Drawing.Point(327, 14);
            this.lsvSafetyOutputs.Scrollable = false;
            this.lsvSafetyOutputs.ScrollButtonSize = DRAVEVIO.Robotics.Tps.Windows.Forms.ScrollImageSize.Size140x140;
            this.lsvSafetyOutputs.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lsvSafetyOutputs.SelectionEnabledOverScrollbuttons = true;
            this.lsvSafetyOutputs.ShowSelection = true;
            this.lsvSafetyOutputs.Size = new System.Drawing.Size(300, 252);
            this.lsvSafetyOutputs.SmallImageList = this.imlSafetyOutputs;
            this.lsvSafetyOutputs.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
            this.lsvSafetyOutputs.TabIndex = 1;
            this.lsvSafetyOutputs.TopItemIndex = 0;
            this.lsvSafetyOutputs.View = System.Windows.Forms.View.Details;
            this.lsvSafetyOutputs.ItemActivate += new System.EventHandler(this.Listview_ItemActivate);
//
// colSafetyOutputs
//
            this.colSafetyOutputs.HeaderSorter = null;
            this.colSafetyOutputs.Text = "Safety outputs";
            this.colSafetyOutputs.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.colSafetyOutputs.Width = 305;
//
// imlSafetyOutputs
//
            this.imlSafetyOutputs.ImageSize = new System.Drawing.Size(22, 20);
            this.imlSafetyOutputs.Images.Clear();
            this.imlSafetyOutputs.Images.Add((System.Drawing.Image)resources.GetObject("resource10"));
            this.imlSafetyOutputs.Images.Add((System.Drawing.Image)resources.GetObject("resource11"));
            this.imlSafetyOutputs.Images.Add((System.Drawing.Image)resources.GetObject("resource12"));
            this.imlSafetyOutputs.Images.Add((System.Drawing.Image)resources.GetObject("resource13"));
//
// lsvSafetyInputs
//
            this.lsvSafetyInputs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lsvSafetyInputs.Columns.Add(this.colInputs);
            this.lsvSafetyInputs.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lsvSafetyInputs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.lsvSafetyInputs.ItemHeigth = 28;
            this.lsvSafetyInputs.ListViewItemFont = 12;
            this.lsvSafetyInputs.listviewLoactionWidth = 0;
            this.lsvSafetyInputs.Location = new System.Drawing.Point(10, 14);
            this.lsvSafetyInputs.Scrollable = false;
            this.lsvSafetyInputs.ScrollButtonSize = DRAVEVIO.Robotics.Tps.Windows.Forms.ScrollImageSize.Size140x140;
            this.lsvSafetyInputs.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lsvSafetyInputs.SelectionEnabledOverScrollbuttons = true;
            this.lsvSafetyInputs.ShowSelection = true;
            this.lsvSafetyInputs.Size = new System.Drawing.Size(300, 252);
            this.lsvSafetyInputs.SmallImageList = this.imlSafetyInputs;
            this.lsvSafetyInputs.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
            this.lsvSafetyInputs.TabIndex = 0;
            this.lsvSafetyInputs.TopItemIndex = 0;
            this.lsvSafetyInputs.View = System.Windows.Forms.View.Details;
            this.lsvSafetyInputs.ItemActivate += new System.EventHandler(this.Listview_ItemActivate);
//
// colInputs
//
            this.colInputs.HeaderSorter = null;
            this.colInputs.Text = "Safety Inputs";
            this.colInputs.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.colInputs.Width = 300;
//
// imlSafetyInputs
//
            this.imlSafetyInputs.ImageSize = new System.Drawing.Size(22, 20);
            this.imlSafetyInputs.Images.Clear();
            this.imlSafetyInputs.Images.Add((System.Drawing.Image)resources.GetObject("resource14"));
            this.imlSafetyInputs.Images.Add((System.Drawing.Image)resources.GetObject("resource15"));
            this.imlSafetyInputs.Images.Add((System.Drawing.Image)resources.GetObject("resource16"));
            this.imlSafetyInputs.Images.Add((System.Drawing.Image)resources.GetObject("resource17"));
//
// tabParameter
//
            this.tabParameter.Controls.Add(this.grpPermanent);
            this.tabParameter.Controls.Add(this.grpSettings);
            this.tabParameter.Controls.Add(this.grpMotorCalib);
            this.tabParameter.ImageIndex = -1;
            this.tabParameter.Location = new System.Drawing.Point(0, 40);
            this.tabParameter.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.tabParameter.Size = new System.Drawing.Size(637, 273);
            this.tabParameter.TabIndex = 3;
            this.tabParameter.Text = "Safety Parameter";
//
// grpPermanent
//
            this.grpPermanent.Controls.Add(this.txtSTZ_Permanent);
            this.grpPermanent.Controls.Add(this.lblSTZ);
            this.grpPermanent.Controls.Add(this.txtSAR_Permanent);
            this.grpPermanent.Controls.Add(this.lblSAR);
            this.grpPermanent.HorizontalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.HorAlign.Left;
            this.grpPermanent.LineStyle = DRAVEVIO.Robotics.Tps.Windows.Forms.LineStyle.Thin;
            this.grpPermanent.Location = new System.Drawing.Point(9, 166);
            this.grpPermanent.Name = "grpPermanent";
            this.grpPermanent.Size = new System.Drawing.Size(300, 104);
            this.grpPermanent.Title = "Permanent activated ";
            this.grpPermanent.VerticalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.VerAlign.Top;
//
// txtSTZ_Permanent
//
            this.txtSTZ_Permanent.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSTZ_Permanent.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
            this.txtSTZ_Permanent.Location = new System.Drawing.Point(122, 60);
            this.txtSTZ_Permanent.Multiline = true;
            this.txtSTZ_Permanent.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.txtSTZ_Permanent.Size = new System.Drawing.Size(166, 35);
            this.txtSTZ_Permanent.TabIndex = 13;
            this.txtSTZ_Permanent.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.txtSTZ_Permanent.Title = "1,2,3";
            this.txtSTZ_Permanent.WordWrap = true;
//
// lblSTZ
//
            this.lblSTZ.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblSTZ.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblSTZ.Location = new System.Drawing.Point(15, 60);
            this.lblSTZ.Multiline = true;
            this.lblSTZ.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lblSTZ.Size = new System.Drawing.Size(140, 35);
            this.lblSTZ.TabIndex = 12;
            this.lblSTZ.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblSTZ.Title = "STZ:";
            this.lblSTZ.WordWrap = true;
//
// txtSAR_Permanent
//
            this.txtSAR_Permanent.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSAR_Permanent.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
            this.txtSAR_Permanent.Location = new System.Drawing.Point(122, 25);
            this.txtSAR_Permanent.Multiline = true;
            this.txtSAR_Permanent.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.txtSAR_Permanent.Size = new System.Drawing.Size(166, 35);
            this.txtSAR_Permanent.TabIndex = 11;
            this.txtSAR_Permanent.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.txtSAR_Permanent.Title = "STZ1, STZ2, STZ3, STZ4, STZ5, STZ6, STZ7, STZ8";
            this.txtSAR_Permanent.WordWrap = true;
//
// lblSAR
//
            this.lblSAR.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblSAR.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblSAR.Location = new System.Drawing.Point(15, 25);
            this.lblSAR.Multiline = true;
            this.lblSAR.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lblSAR.Size = new System.Drawing.Size(140, 25);
            this.lblSAR.TabIndex = 10;
            this.lblSAR.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblSAR.Title = "SAR:";
            this.lblSAR.WordWrap = true;
//
// grpSettings
//
            this.grpSettings.Controls.Add(this.txtConfigVersion);
            this.grpSettings.Controls.Add(this.lblConfigVersion);
            this.grpSettings.Controls.Add(this.txtCbcDeactivatedAxies);
            this.grpSettings.Controls.Add(this.lblCbcDeactivatedAxes);
            this.grpSettings.Controls.Add(this.txtSTS_Speed);
            this.grpSettings.Controls.Add(this.lblSTS);
            this.grpSettings.Controls.Add(this.txtOSR);
            this.grpSettings.Controls.Add(this.lblOSR);
            this.grpSettings.HorizontalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.HorAlign.Left;
            this.grpSettings.LineStyle = DRAVEVIO.Robotics.Tps.Windows.Forms.LineStyle.Thin;
            this.grpSettings.Location = new System.Drawing.Point(10, 10);
            this.grpSettings.Name = "grpSettings";
            this.grpSettings.Size = new System.Drawing.Size(300, 145);
            this.grpSettings.Title = "General Settings";
            this.grpSettings.VerticalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.VerAlign.Top;
//
// txtConfigVersion
//
            this.txtConfigVersion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtConfigVersion.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
            this.txtConfigVersion.Location = new System.Drawing.Point(170, 25);
            this.txtConfigVersion.Multiline = true;
            this.txtConfigVersion.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.txtConfigVersion.Size = new System.Drawing.Size(125, 18);
            this.txtConfigVersion.TabIndex = 9;
            this.txtConfigVersion.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.txtConfigVersion.Title = "1.1.0";
//
// lblConfigVersion
//
            this.lblConfigVersion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblConfigVersion.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblConfigVersion.Location = new System.Drawing.Point(15, 25);
            this.lblConfigVersion.Multiline = true;
            this.lblConfigVersion.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lblConfigVersion.Size = new System.Drawing.Size(150, 18);
            this.lblConfigVersion.TabIndex = 8;
            this.lblConfigVersion.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblConfigVersion.Title = "Config version:";
//
// txtCbcDeactivatedAxies
//
            this.txtCbcDeactivatedAxies.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCbcDeactivatedAxies.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
            this.txtCbcDeactivatedAxies.Location = new System.Drawing.Point(170, 115);
            this.txtCbcDeactivatedAxies.Multiline = true;
            this.txtCbcDeactivatedAxies.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.txtCbcDeactivatedAxies.Size = new System.Drawing.Size(125, 18);
            this.txtCbcDeactivatedAxies.TabIndex = 7;
            this.txtCbcDeactivatedAxies.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.txtCbcDeactivatedAxies.Title = "1, 2, 3";
//
// lblCbcDeactivatedAxes
//
            this.lblCbcDeactivatedAxes.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblCbcDeactivatedAxes.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblCbcDeactivatedAxes.Location = new System.Drawing.Point(14, 115);
            this.lblCbcDeactivatedAxes.Multiline = true;
            this.lblCbcDeactivatedAxes.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lblCbcDeactivatedAxes.Size = new System.Drawing.Size(150, 18);
            this.lblCbcDeactivatedAxes.TabIndex = 6;
            this.lblCbcDeactivatedAxes.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblCbcDeactivatedAxes.Title = "CBC deact. axes:";
//
// txtSTS_Speed
//
            this.txtSTS_Speed.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSTS_Speed.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
            this.txtSTS_Speed.Location = new System.Drawing.Point(170, 85);
            this.txtSTS_Speed.Multiline = true;
            this.txtSTS_Speed.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.txtSTS_Speed.Size = new System.Drawing.Size(125, 18);
            this.txtSTS_Speed.TabIndex = 5;
            this.txtSTS_Speed.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.txtSTS_Speed.Title = "10000 mm/s";
//
// lblSTS
//
            this.lblSTS.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblSTS.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblSTS.Location = new System.Drawing.Point(14, 85);
            this.lblSTS.Multiline = true;
            this.lblSTS.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lblSTS.Size = new System.Drawing.Size(150, 18);
            this.lblSTS.TabIndex = 4;
            this.lblSTS.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblSTS.Title = "Safe Tool Speed:";
//
// txtOSR
//
            this.txtOSR.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtOSR.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
            this.txtOSR.Location = new System.Drawing.Point(170, 55);
            this.txtOSR.Multiline = true;
            this.txtOSR.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.txtOSR.Size = new System.Drawing.Size(125, 18);
            this.txtOSR.TabIndex = 3;
            this.txtOSR.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.txtOSR.Title = "Activated";
//
// lblOSR
//
            this.lblOSR.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblOSR.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblOSR.Location = new System.Drawing.Point(14, 55);
            this.lblOSR.Multiline = true;
            this.lblOSR.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lblOSR.Size = new System.Drawing.Size(150, 18);
            this.lblOSR.TabIndex = 2;
            this.lblOSR.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblOSR.Title = "Op. Safety Range:";
//
// grpMotorCalib
//
            this.grpMotorCalib.Controls.Add(this.lsvMotorCalib);
            this.grpMotorCalib.HorizontalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.HorAlign.Left;
            this.grpMotorCalib.LineStyle = DRAVEVIO.Robotics.Tps.Windows.Forms.LineStyle.Thin;
            this.grpMotorCalib.Location = new System.Drawing.Point(327, 10);
            this.grpMotorCalib.Name = "grpMotorCalib";
            this.grpMotorCalib.Size = new System.Drawing.Size(300, 260);
            this.grpMotorCalib.Title = "Motor calibration offsets";
            this.grpMotorCalib.VerticalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.VerAlign.Top;
//
// lsvMotorCalib
//
            this.lsvMotorCalib.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lsvMotorCalib.Columns.Add(this.colJoint);
            this.lsvMotorCalib.Columns.Add(this.colSafeMove);
            this.lsvMotorCalib.Columns.Add(this.colRobot);
            this.lsvMotorCalib.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lsvMotorCalib.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.lsvMotorCalib.ItemHeigth = 28;
            this.lsvMotorCalib.ListViewItemFont = 12;
            this.lsvMotorCalib.listviewLoactionWidth = 0;
            this.lsvMotorCalib.Location = new System.Drawing.Point(15, 25);
            this.lsvMotorCalib.ScrollButtonSize = DRAVEVIO.Robotics.Tps.Windows.Forms.ScrollImageSize.Size140x140;
            this.lsvMotorCalib.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.lsvMotorCalib.Size = new System.Drawing.Size(268, 226);
            this.lsvMotorCalib.SmallImageList = this.imlSafetySignals;
            this.lsvMotorCalib.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
            this.lsvMotorCalib.TabIndex = 6;
            this.lsvMotorCalib.TopItemIndex = 0;
            this.lsvMotorCalib.View = System.Windows.Forms.View.Details;
//
// colJoint
//
            this.colJoint.HeaderSorter = null;
            this.colJoint.Text = "Joint";
            this.colJoint.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colJoint.Width = 60;
//
// colSafeMove
//
            this.colSafeMove.HeaderSorter = null;
            this.colSafeMove.Text = "SafeMove";
            this.colSafeMove.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colSafeMove.Width = 95;
//
// colRobot
//
            this.colRobot.HeaderSorter = null;
            this.colRobot.Text = "IRC 5";
            this.colRobot.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colRobot.Width = 95;
//
// panZoneNames
//
            this.panZoneNames.BackColor = System.Drawing.Color.Black;
            this.panZoneNames.Controls.Add(this.txtZoneNames2);
            this.panZoneNames.Controls.Add(this.txtZoneNames1);
            this.panZoneNames.Location = new System.Drawing.Point(0, 26);
            this.panZoneNames.Name = "panZoneNames";
            this.panZoneNames.Size = new System.Drawing.Size(640, 24);
//
// txtZoneNames2
//
            this.txtZoneNames2.BackColor = System.Drawing.Color.Yellow;
            this.txtZoneNames2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtZoneNames2.CaretVisible = false;
            this.txtZoneNames2.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.txtZoneNames2.Location = new System.Drawing.Point(320, 1);
            this.txtZoneNames2.Multiline = true;
            this.txtZoneNames2.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtZoneNames2.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.txtZoneNames2.SelectionLength = 0;
            this.txtZoneNames2.SelectionStart = 0;
            this.txtZoneNames2.SelectionVisible = false;
            this.txtZoneNames2.Size = new System.Drawing.Size(320, 23);
            this.txtZoneNames2.TabIndex = 1;
            this.txtZoneNames2.Text = "";
            this.txtZoneNames2.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtZoneNames2.WordWrap = true;
            this.txtZoneNames2.Click += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
//
// txtZoneNames1
//
            this.txtZoneNames1.BackColor = System.Drawing.Color.Yellow;
            this.txtZoneNames1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtZoneNames1.CaretVisible = false;
            this.txtZoneNames1.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.txtZoneNames1.Location = new System.Drawing.Point(0, 1);
            this.txtZoneNames1.Multiline = true;
            this.txtZoneNames1.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtZoneNames1.SelectionColor = System.Drawing.Color.FromArgb(0, 172, 182);
            this.txtZoneNames1.SelectionLength = 0;
            this.txtZoneNames1.SelectionStart = 0;
            this.txtZoneNames1.SelectionVisible = false;
            this.txtZoneNames1.Size = new System.Drawing.Size(320, 23);
            this.txtZoneNames1.TabIndex = 0;
            this.txtZoneNames1.Text = "";
            this.txtZoneNames1.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtZoneNames1.WordWrap = true;
            this.txtZoneNames1.Click += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
//
// mnuBack
//
            this.mnuBack.Checked = false;
            this.mnuBack.DockToRight = true;
            this.mnuBack.Enabled = true;
            this.mnuBack.Image = (System.Drawing.Image)resources.GetObject("mnuBack.Image");
            this.mnuBack.ImageSelected = null;
            this.mnuBack.Index = 1;
            this.mnuBack.Pressed = false;
            this.mnuBack.Width = 128;
//
// mnuHelp
//
            this.mnuHelp.Checked = false;
            this.mnuHelp.DockToRight = false;
            this.mnuHelp.Enabled = true;
            this.mnuHelp.Image = (System.Drawing.Image)resources.GetObject("mnuHelp.Image");
            this.mnuHelp.ImageSelected = null;
            this.mnuHelp.Index = 0;
            this.mnuHelp.Pressed = false;
            this.mnuHelp.Width = 128;
//
// Me
//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panZoneNames);
            this.Controls.Add(this.tabControl1);
            this.MainMenu.MenuItems.Add(this.mnuHelp);
            this.MainMenu.MenuItems.Add(this.mnuBack);
            this.Size = new System.Drawing.Size(640, 390);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.panZoneNames, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabStatus.ResumeLayout(false);
            this.tabSignals.ResumeLayout(false);
            this.tabParameter.ResumeLayout(false);
            this.grpPermanent.ResumeLayout(false);
            this.grpSettings.ResumeLayout(false);
            this.grpMotorCalib.ResumeLayout(false);
            this.panZoneNames.ResumeLayout(false);
            this.ResumeLayout(false);
		}
    }
}
