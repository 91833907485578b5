/*
 * Shows one FlangeSuperPose on a fixed-layout panel: the tool name, the tool frame's translation
 * and quaternion, and a list of tool positions with their X, Y and Z values. The default
 * constructor builds the controls, swaps in localized captions and blanks every value field.
 * Assigning Tool stores the pose and at once copies its values into the labels and the list
 * through ShowToolData. Dispose empties the list and drops the pose reference.
 */
using System;
using System.Data;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.SafeMove;

namespace TpsViewSafeMove
{
    /// <summary>
    /// Display-only control: values are written into labels and list rows, and nothing is read back
    /// from them.
    /// </summary>
    public class TpsCtrlToolData : TpsControl
    {
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtTrans_Z;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtTrans_Y;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtTrans_X;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblTrans_Z;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblTrans_X;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblTrans_Y;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox grpToolData;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtQuaternion4;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtQuaternion3;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ListView lsvToolPositions;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colPosID;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colX_Value;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colY_Value;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colZ_Value;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox grpToolPosition;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtQuaternion2;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtQuaternion1;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblQuaternion1;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblQuaternion2;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblQuaternion4;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblQuaternion3;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox grpToolName;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblToolName;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtToolName;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Pose being shown; null until Tool is assigned. ShowToolData and ToolName dereference it
        /// without a null check.
        /// </summary>
        private FlangeSuperPose _tool;

        #region Constructor
        public TpsCtrlToolData()
        {
            try
            {
                // This call is required by the Windows.Forms Designer.
                InitializeComponent();
                // Must follow InitializeComponent, because it writes captions into controls that
                // are created there.
                InitializeText();

                // Data to view when no tool
                ClearDataView();
            }
            catch (Exception Ex)
            {
                // Any failure while building the control is passed to ExceptionHandler, tagged
                // with the control and the name "TpsCtrlToolData".
                ExceptionHandler.ReThrowException(this, "TpsCtrlToolData", Ex);
            }
        }
        /// <summary>
        /// Chains to the default constructor, so the controls exist and are blanked before the Tool
        /// setter fills them.
        /// </summary>
        public TpsCtrlToolData(FlangeSuperPose tool)
            : this()
        {
            Tool = tool;
        }

        /// <summary>
        /// Overwrites the designer's English titles with resource strings. Each quaternion label is
        /// the shared resource word plus its index, giving "&lt;word&gt; 1" through "&lt;word&gt;
        /// 4". The column headers other than ID and the translation labels keep their designer
        /// text.
        /// </summary>
        private void InitializeText()
        {
            colPosID.Text = GRM.GetString("TXT_ID");
            grpToolData.Title = GRM.GetString("TXT_TOOLDATA_GRP_DATA");
            grpToolName.Title = GRM.GetString("TXT_TOOLDATA_GRP_TOOLNAME");
            grpToolPosition.Title = GRM.GetString("TXT_TOOLDATA_GRP_POSITIONS");
            lblToolName.Text = GRM.GetString("TXT_TOOLDATA_TOOLNAME");
            lblQuaternion1.Text = String.Format("{0} 1", GRM.GetString("TXT_TOOLDATA_QUATERNION"));
            lblQuaternion2.Text = String.Format("{0} 2", GRM.GetString("TXT_TOOLDATA_QUATERNION"));
            lblQuaternion3.Text = String.Format("{0} 3", GRM.GetString("TXT_TOOLDATA_QUATERNION"));
            lblQuaternion4.Text = String.Format("{0} 4", GRM.GetString("TXT_TOOLDATA_QUATERNION"));
        }
        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Tool - FlangeSuperPose
        /// </summary>
        public FlangeSuperPose Tool
        {
            get { return _tool; }
            set    
            {
                try
                {
                    // The field is stored before the refresh. Assigning null therefore throws at
                    // ShowToolData's first _tool access, and that exception goes to
                    // ReThrowException while the old values stay on screen.
                    _tool = value;
                    ShowToolData();
                }
                catch (Exception Ex)
                {
                    ExceptionHandler.ReThrowException(this, "Tool.set", Ex);
                }
            }
        }

        public string ToolName
        {
            get
            {
                try
                {
                    // Result is the resource word followed by the numeric BinaryToolID, for
                    // example "<word> 3" for ID 3. If _tool is null, the exception is passed to
                    // HandleException and the getter falls through to the word alone.
                    return string.Format("{0} {1}", GRM.GetString("TXT_TOOLVIEW_TOOL"), _tool.BinaryToolID);
                }
                catch (Exception Ex)
                {
                    ExceptionHandler.HandleException(this, "ToolName.get", Ex);
                }

                // Reached only when building the formatted name threw.
                return GRM.GetString("TXT_TOOLVIEW_TOOL");
            }
        }
        #endregion Public Properties

        /// <summary>
        /// Errors here go to HandleException, whereas the constructor and ShowToolData use
        /// ReThrowException.
        /// </summary>
        private void ClearDataView()
        {
            try
            {
                txtToolName.Text = String.Empty;
                lsvToolPositions.Items.Clear();
                txtTrans_X.Text = String.Empty;
                txtTrans_Y.Text = String.Empty;
                txtTrans_Z.Text = String.Empty;
                txtQuaternion1.Text = String.Empty;
                txtQuaternion2.Text = String.Empty;
                txtQuaternion3.Text = String.Empty;
                txtQuaternion4.Text = String.Empty;
            }
            catch (Exception Ex)
            {
                ExceptionHandler.HandleException(this, "ClearDataView", Ex);
            }
        }

        private void ShowToolData()
        {
            // i and lv are reused by the position loop below.
            int i = 0;
            ListViewItem lv;

            try
            {
                //Tool Name
                txtToolName.Text = _tool.ToolName;

                //Tool Frame
                txtTrans_X.Text = _tool.ToolFrame.Trans.X.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
                txtTrans_Y.Text = _tool.ToolFrame.Trans.Y.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
                txtTrans_Z.Text = _tool.ToolFrame.Trans.Z.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
                
                // Quaternion parts use five decimals and translations use two. The invariant
                // culture keeps '.' as the separator on every locale: 1 gives "1.00000", and a
                // translation of 5.5 gives "5.50".
                txtQuaternion1.Text = _tool.ToolFrame.Rot.Q1.ToString("F5", System.Globalization.CultureInfo.InvariantCulture); ;
                txtQuaternion2.Text = _tool.ToolFrame.Rot.Q2.ToString("F5", System.Globalization.CultureInfo.InvariantCulture);
                txtQuaternion3.Text = _tool.ToolFrame.Rot.Q3.ToString("F5", System.Globalization.CultureInfo.InvariantCulture);
                txtQuaternion4.Text = _tool.ToolFrame.Rot.Q4.ToString("F5", System.Globalization.CultureInfo.InvariantCulture);

                //Tool Position
                lsvToolPositions.Items.Clear();
                // The list was cleared just above, so assigning Tool again replaces the rows
                // instead of appending to them. An empty ToolPositions leaves the list empty. Each
                // row holds PosID, then X, Y and Z in F2, matching the column order ID, X, Y, Z.
                for (i = 0; i < _tool.ToolPositions.Count; i++)
                {
                    lv = new ListViewItem(_tool.ToolPositions[i].PosID.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    lv.SubItems.Add(_tool.ToolPositions[i].Position.X.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
                    lv.SubItems.Add(_tool.ToolPositions[i].Position.Y.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
                    lv.SubItems.Add(_tool.ToolPositions[i].Position.Z.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
                    lsvToolPositions.Items.Add(lv);
                } 
            }
            catch (Exception Ex)
            {
                ExceptionHandler.ReThrowException(this, "ShowToolData", Ex);
            }
        }

        #region Public Methods
        /// <summary>
        /// Clean up any resources being used. 
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The guard makes a second Dispose call do nothing.
            if (!IsDisposed)
            {
                try
                {
                    if (disposing)
                    {
                        lsvToolPositions.Items.Clear();
                        // After disposal, the Tool getter returns null.
                        _tool = null;
                        if (components != null)
                        {
                            components.Dispose();
                        }
                    }
                }
                finally
                {
                    // In finally, so the base cleanup runs even if clearing the list or disposing
                    // the components throws.
                    base.Dispose(disposing);
                }
            }
        }
        #endregion Public Methods

        #region Private Methods
        // <summary>
        // STANDARDKOD: Required method for Designer support - do not 
        // modify the contents of this method with the code editor.
        // </summary>
        private void InitializeComponent()
        {
            this.lsvToolPositions = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
            this.colPosID = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.colX_Value = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.colY_Value = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.colZ_Value = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.grpToolData = new DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox();
            this.grpToolPosition = new DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox();
            this.txtQuaternion4 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtQuaternion3 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtQuaternion2 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtQuaternion1 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblQuaternion1 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblQuaternion2 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblQuaternion4 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblQuaternion3 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtTrans_Z = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtTrans_Y = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtTrans_X = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblTrans_Z = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblTrans_X = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblTrans_Y = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.grpToolName = new DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox();
            this.lblToolName = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.txtToolName = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.grpToolData.SuspendLayout();
            this.grpToolPosition.SuspendLayout();
            this.grpToolName.SuspendLayout();
            this.SuspendLayout();
            // 
            // lsvToolPositions
            // 
            this.lsvToolPositions.Columns.Add(this.colPosID);
            this.lsvToolPositions.Columns.Add(this.colX_Value);
            this.lsvToolPositions.Columns.Add(this.colY_Value);
            this.lsvToolPositions.Columns.Add(this.colZ_Value);
            this.lsvToolPositions.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lsvToolPositions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.lsvToolPositions.ItemHeigth = 25;
            this.lsvToolPositions.Location = new System.Drawing.Point(17, 22);
            this.lsvToolPositions.Scrollable = false;
            this.lsvToolPositions.Size = new System.Drawing.Size(294, 232);
            this.lsvToolPositions.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
            this.lsvToolPositions.TabIndex = 0;
            this.lsvToolPositions.TopItemIndex = 0;
            this.lsvToolPositions.View = System.Windows.Forms.View.Details;
            // 
            // colPosID
            // 
            this.colPosID.HeaderSorter = null;
            this.colPosID.Text = "ID";
            this.colPosID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colPosID.Width = 30;
            // 
            // colX_Value
            // 
            this.colX_Value.HeaderSorter = null;
            this.colX_Value.Text = "X [mm]";
            this.colX_Value.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colX_Value.Width = 80;
            // 
            // colY_Value
            // 
            this.colY_Value.HeaderSorter = null;
            this.colY_Value.Text = "Y [mm]";
            this.colY_Value.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colY_Value.Width = 80;
            // 
            // colZ_Value
            // 
            this.colZ_Value.HeaderSorter = null;
            this.colZ_Value.Text = "Z [mm]";
            this.colZ_Value.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colZ_Value.Width = 80;
            // 
            // grpToolData
            // 
            this.grpToolData.Controls.Add(this.txtTrans_Z);
            this.grpToolData.Controls.Add(this.txtTrans_Y);
            this.grpToolData.Controls.Add(this.txtTrans_X);
            this.grpToolData.Controls.Add(this.lblTrans_Z);
            this.grpToolData.Controls.Add(this.lblTrans_X);
            this.grpToolData.Controls.Add(this.lblTrans_Y);
            this.grpToolData.Controls.Add(this.txtQuaternion4);
            this.grpToolData.Controls.Add(this.txtQuaternion3);
            this.grpToolData.Controls.Add(this.txtQuaternion2);
            this.grpToolData.Controls.Add(this.txtQuaternion1);
            this.grpToolData.Controls.Add(this.lblQuaternion1);
            this.grpToolData.Controls.Add(this.lblQuaternion2);
            this.grpToolData.Controls.Add(this.lblQuaternion4);
            this.grpToolData.Controls.Add(this.lblQuaternion3);
            this.grpToolData.HorizontalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.HorAlign.Left;
            this.grpToolData.LineStyle = DRAVEVIO.Robotics.Tps.Windows.Forms.LineStyle.RoundDot;
            this.grpToolData.Location = new System.Drawing.Point(16, 44);
            this.grpToolData.Name = "grpToolData";
            this.grpToolData.Size = new System.Drawing.Size(263, 219);
            this.grpToolData.Title = "Tool data";
            this.grpToolData.VerticalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.VerAlign.Top;
            // 
            // grpToolPosition
            // 
            this.grpToolPosition.Controls.Add(this.lsvToolPositions);
            this.grpToolPosition.HorizontalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.HorAlign.Left;
            this.grpToolPosition.LineStyle = DRAVEVIO.Robotics.Tps.Windows.Forms.LineStyle.RoundDot;
            this.grpToolPosition.Location = new System.Drawing.Point(299, 1);
            this.grpToolPosition.Name = "grpToolPosition";
            this.grpToolPosition.Size = new System.Drawing.Size(326, 262);
            this.grpToolPosition.Title = "Tool positions";
            this.grpToolPosition.VerticalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.VerAlign.Top;
            // 
            // txtQuaternion4
            // 
            this.txtQuaternion4.BackColor = System.Drawing.Color.Gainsboro;
            this.txtQuaternion4.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.txtQuaternion4.Location = new System.Drawing.Point(144, 189);
            this.txtQuaternion4.Size = new System.Drawing.Size(100, 20);
            this.txtQuaternion4.TabIndex = 18;
            this.txtQuaternion4.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this.txtQuaternion4.Title = "1.00000";
            // 
            // txtQuaternion3
            // 
            this.txtQuaternion3.BackColor = System.Drawing.Color.Gainsboro;
            this.txtQuaternion3.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.txtQuaternion3.Location = new System.Drawing.Point(144, 163);
            this.txtQuaternion3.Size = new System.Drawing.Size(100, 20);
            this.txtQuaternion3.TabIndex = 17;
            this.txtQuaternion3.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this.txtQuaternion3.Title = "1.00000";
            // 
            // txtQuaternion2
            // 
            this.txtQuaternion2.BackColor = System.Drawing.Color.Gainsboro;
            this.txtQuaternion2.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.txtQuaternion2.Location = new System.Drawing.Point(144, 137);
            this.txtQuaternion2.Size = new System.Drawing.Size(100, 20);
            this.txtQuaternion2.TabIndex = 16;
            this.txtQuaternion2.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this.txtQuaternion2.Title = "1.00000";
            // 
            // txtQuaternion1
            // 
            this.txtQuaternion1.BackColor = System.Drawing.Color.Gainsboro;
            this.txtQuaternion1.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.txtQuaternion1.Location = new System.Drawing.Point(144, 111);
            this.txtQuaternion1.Size = new System.Drawing.Size(100, 20);
            this.txtQuaternion1.TabIndex = 15;
            this.txtQuaternion1.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this.txtQuaternion1.Title = "1.00000";
            // 
            // lblQuaternion1
            // 
            this.lblQuaternion1.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblQuaternion1.Location = new System.Drawing.Point(18, 111);
            this.lblQuaternion1.Size = new System.Drawing.Size(120, 20);
            this.lblQuaternion1.TabIndex = 11;
            this.lblQuaternion1.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblQuaternion1.Title = "Quaternion 1";
            // 
            // lblQuaternion2
            // 
            this.lblQuaternion2.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblQuaternion2.Location = new System.Drawing.Point(18, 137);
            this.lblQuaternion2.Size = new System.Drawing.Size(120, 20);
            this.lblQuaternion2.TabIndex = 12;
            this.lblQuaternion2.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblQuaternion2.Title = "Quaternion 2";
            // 
            // lblQuaternion4
            // 
            this.lblQuaternion4.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblQuaternion4.Location = new System.Drawing.Point(18, 189);
            this.lblQuaternion4.Size = new System.Drawing.Size(120, 20);
            this.lblQuaternion4.TabIndex = 14;
            this.lblQuaternion4.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblQuaternion4.Title = "Quaternion 4";
            // 
            // lblQuaternion3
            // 
            this.lblQuaternion3.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblQuaternion3.Location = new System.Drawing.Point(18, 163);
            this.lblQuaternion3.Size = new System.Drawing.Size(120, 20);
            this.lblQuaternion3.TabIndex = 13;
            this.lblQuaternion3.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblQuaternion3.Title = "Quaternion 3";
            // 
            // txtTrans_Z
            // 
            this.txtTrans_Z.BackColor = System.Drawing.Color.Gainsboro;
            this.txtTrans_Z.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.txtTrans_Z.Location = new System.Drawing.Point(144, 74);
            this.txtTrans_Z.Size = new System.Drawing.Size(100, 20);
            this.txtTrans_Z.TabIndex = 24;
            this.txtTrans_Z.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this.txtTrans_Z.Title = "1.00000";
            // 
            // txtTrans_Y
            // 
            this.txtTrans_Y.BackColor = System.Drawing.Color.Gainsboro;
            this.txtTrans_Y.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.txtTrans_Y.Location = new System.Drawing.Point(144, 48);
            this.txtTrans_Y.Size = new System.Drawing.Size(100, 20);
            this.txtTrans_Y.TabIndex = 23;
            this.txtTrans_Y.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this.txtTrans_Y.Title = "1.00000";
            // 
            // txtTrans_X
            // 
            this.txtTrans_X.BackColor = System.Drawing.Color.Gainsboro;
            this.txtTrans_X.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.txtTrans_X.Location = new System.Drawing.Point(144, 22);
            this.txtTrans_X.Size = new System.Drawing.Size(100, 20);
            this.txtTrans_X.TabIndex = 22;
            this.txtTrans_X.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this.txtTrans_X.Title = "1.00000";
            // 
            // lblTrans_Z
            // 
            this.lblTrans_Z.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblTrans_Z.Location = new System.Drawing.Point(18, 74);
            this.lblTrans_Z.Size = new System.Drawing.Size(80, 20);
            this.lblTrans_Z.TabIndex = 21;
            this.lblTrans_Z.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblTrans_Z.Title = "Z [mm]";
            // 
            // lblTrans_X
            // 
            this.lblTrans_X.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblTrans_X.Location = new System.Drawing.Point(18, 22);
            this.lblTrans_X.Size = new System.Drawing.Size(80, 20);
            this.lblTrans_X.TabIndex = 19;
            this.lblTrans_X.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblTrans_X.Title = "X [mm]";
            // 
            // lblTrans_Y
            // 
            this.lblTrans_Y.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblTrans_Y.Location = new System.Drawing.Point(18, 48);
            this.lblTrans_Y.Size = new System.Drawing.Size(80, 20);
            this.lblTrans_Y.TabIndex = 20;
            this.lblTrans_Y.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblTrans_Y.Title = "Y [mm]";
            // 
            // grpToolName
            // 
            this.grpToolName.Controls.Add(this.txtToolName);
            this.grpToolName.Controls.Add(this.lblToolName);
            this.grpToolName.HorizontalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.HorAlign.Left;
            this.grpToolName.LineStyle = DRAVEVIO.Robotics.Tps.Windows.Forms.LineStyle.RoundDot;
            this.grpToolName.Location = new System.Drawing.Point(16, 1);
            this.grpToolName.Name = "grpToolName";
            this.grpToolName.Size = new System.Drawing.Size(263, 40);
            this.grpToolName.Title = "RAPID tooldata declaration";
            this.grpToolName.VerticalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.VerAlign.Top;
            // 
            // lblToolName
            // 
            this.lblToolName.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.lblToolName.Location = new System.Drawing.Point(18, 18);
            this.lblToolName.Size = new System.Drawing.Size(101, 16);
            this.lblToolName.TabIndex = 20;
            this.lblToolName.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblToolName.Title = "Tool name:";
            this.lblToolName.Visible = false;
            // 
            // txtToolName
            // 
            this.txtToolName.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.txtToolName.Location = new System.Drawing.Point(18, 18);
            this.txtToolName.Size = new System.Drawing.Size(226, 16);
            this.txtToolName.TabIndex = 21;
            this.txtToolName.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.txtToolName.Title = "tool0";
            // 
            // TpsCtrlToolData
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.grpToolName);
            this.Controls.Add(this.grpToolPosition);
            this.Controls.Add(this.grpToolData);
            this.Size = new System.Drawing.Size(628, 267);
            this.grpToolData.ResumeLayout(false);
            this.grpToolPosition.ResumeLayout(false);
            this.grpToolName.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Private Methods
    }
}
