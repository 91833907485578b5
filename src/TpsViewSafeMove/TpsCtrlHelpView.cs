/*
 * Fills a two-column list with safety-term abbreviations and their names, and shows a localized
 * explanation of the selected term in a group box beside the list. Each row keeps its abbreviation
 * in the first column and its name in the second. Its long text sits in the item's Tag, looked up
 * from a resource key built from the abbreviation. The designer wires lsvHelp_ItemActivate to
 * SelectedIndexChanged, so changing the selection updates the group box title and text. Dispose
 * clears the list items and the component container before base disposal.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.Discovery;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace  TpsViewSafeMove
{
    /// <summary>
    /// Control is used to view HELP when we needs it. 
    /// </summary>
    public class TpsCtrlHelpView : TpsControl
    {
        #region Private Variables
        private TpsLabel lblTitle;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ListView lsvHelp;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colAbbreviation;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colDescription;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox grpDescription;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox txtDescription;
        /// <summary>
        /// Checked for null in Dispose before being disposed.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor is used to initalize instance of own defined, self build tps control. 
        /// </summary>
        public TpsCtrlHelpView()
        {
            // Must run before InitalizeText, which writes to the controls created here; in the
            // other order those fields would still be null.
            InitializeComponent();
            InitalizeText();
        }
        #endregion


        #region private methods
        /// <summary>
        /// Method is used to initailize text in  language speceific for actual user. 
        /// </summary>
        private void InitalizeText()
        {
            // Resource lookups replace the designer's fixed English texts, such as "Definition of
            // terms", with the user's language.
            this.lblTitle.Text = DRAVEVIO.Robotics.Helper.GRM.GetString("TXT_HELPVIEW_TITLE");

            this.colAbbreviation.Text = DRAVEVIO.Robotics.Helper.GRM.GetString("TXT_HELPVIEW_COL_ABBREVIATION");
            this.colDescription.Text = DRAVEVIO.Robotics.Helper.GRM.GetString("TXT_HELPVIEW_COL_DESCRIPTION");

            // Clears the designer placeholder "txtDescription" and the " Description " title so
            // nothing stale shows before a row is selected.
            this.txtDescription.Text = string.Empty;
            this.grpDescription.Title = string.Empty;

            // Add defienition to symbols 
            AddHelpItem("CBC", "Cyclic Brake Check");
            // Rows appear in call order because the list's Sorting is None.
            AddHelpItem("CSC", "Cyclic Sync Check");
            AddHelpItem("MAR", "Monitor Axis Range");
            AddHelpItem("MST", "Monitor Stand Still");
            AddHelpItem("MTZ", "Monitor Tool Zone");
            AddHelpItem("OSR", "Operational Safety Range");
            AddHelpItem("SAR", "Safe Axis Range");
            AddHelpItem("SAS", "Safe Axis Speed");
            AddHelpItem("SST", "Safe Stand Still");
            AddHelpItem("STS", "Safe Tool Speed");
            AddHelpItem("STZ", "Safe Tool Zone");

            // Selects the first row, CBC, so the handler can fill the description for it.
            this.lsvHelp.SelectedIndex = 0;
        }

        /// <summary>
        /// Method is used to show actaul discription for actual index of list.  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lsvHelp_ItemActivate(object sender, EventArgs e)
        {
            try
            {
                // A row without a Tag has no text to show, so it is treated like no selection.
                if (this.lsvHelp.SelectedItem != null && this.lsvHelp.SelectedItem.Tag != null)
                {
                    // If SubItems is null, the name column cannot be read, so the box is hidden.
                    if (this.lsvHelp.SelectedItem.SubItems == null)
                    {
                        this.grpDescription.Visible = false;
                    }
                    else
                    {
                        this.grpDescription.Visible = true;
                        // SubItems[1] is the second column, the full name; for CBC the title
                        // becomes " Cyclic Brake Check ".
                        this.grpDescription.Title = String.Format(" {0} ",
                            this.lsvHelp.SelectedItem.SubItems[1].Text);
                        // The cast holds because AddHelpItem stores a string from GetString in
                        // every Tag.
                        this.txtDescription.Text = (string)this.lsvHelp.SelectedItem.Tag;
                    }
                }
                else
                {
                    // Hides the box and clears its text so no earlier description stays visible.
                    this.grpDescription.Visible = false;
                    this.txtDescription.Text = String.Empty;
                }
            }
            catch (System.Exception ex)
            {
                // Reports the error with the method name instead of letting it leave the event
                // handler.
                ExceptionHandler.HandleException(this, "lsvHelp_ItemActivate", ex);
            }
        }

        /// <summary>
        /// Method is used to add defintion & discription of symbols. 
        /// </summary>
        /// <param name="abbreviation"></param>
        /// <param name="description"></param>
        private void AddHelpItem(string abbreviation, string description)
        {
            try
            {
                 DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem helpItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem(abbreviation);
                 helpItem.SubItems.Add(description);
                 // For "MAR" the key is "TXT_HELPVIEW_MAR".
                 string resourceKey = String.Format("TXT_HELPVIEW_{0}", abbreviation);
                 helpItem.Tag = DRAVEVIO.Robotics.Helper.GRM.GetString(resourceKey);
                 // If any step throws, this row is not added; the error is reported, and the
                 // remaining AddHelpItem calls still run.
                 this.lsvHelp.Items.Add(helpItem);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this, "AddHelpItem", ex);
            }
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Method is used for clean-up process. 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Skips all cleanup when already disposed, so a second call does nothing.
            if (!IsDisposed)
            {
                try
                {
                    if (disposing)
                    {
                        if (this.lsvHelp != null)
                        {
                            // Items are cleared only on explicit disposal, not when called from a
                            // finalizer.
                            this.lsvHelp.Items.Clear();
                        }

                        if (components != null)
                        {
                            components.Dispose();
                        }
                    }
                }
                finally
                {
                    // Runs in finally so base cleanup still happens if clearing items or disposing
                    // components throws.
                    base.Dispose(disposing);
                }
            }
        }
        #endregion


        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lsvHelp = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
            this.colAbbreviation = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.colDescription = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.grpDescription = new DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox();
            this.txtDescription = new DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox();
            this.grpDescription.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblTitle.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this.lblTitle.Location = new System.Drawing.Point(13, 8);
            this.lblTitle.Multiline = true;
            this.lblTitle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.lblTitle.Size = new System.Drawing.Size(624, 25);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblTitle.Title = "Definition of terms";
            // 
            // lsvHelp
            // 
            this.lsvHelp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lsvHelp.Columns.Add(this.colAbbreviation);
            this.lsvHelp.Columns.Add(this.colDescription);
            this.lsvHelp.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font11b;
            this.lsvHelp.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.lsvHelp.ListViewItemFont = 12F;
            this.lsvHelp.listviewLoactionWidth = 0;
            this.lsvHelp.Location = new System.Drawing.Point(10, 40);
            this.lsvHelp.ScrollButtonSize = DRAVEVIO.Robotics.Tps.Windows.Forms.ScrollImageSize.small;
            this.lsvHelp.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.lsvHelp.SelectionEnabledOverScrollbuttons = true;
            this.lsvHelp.ShowSelection = true;
            this.lsvHelp.Size = new System.Drawing.Size(300, 270);
            this.lsvHelp.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
            this.lsvHelp.TabIndex = 1;
            this.lsvHelp.TopItemIndex = 0;
            this.lsvHelp.View = System.Windows.Forms.View.Details;
            this.lsvHelp.SelectedIndexChanged += new System.EventHandler(this.lsvHelp_ItemActivate);
            // 
            // colAbbreviation
            // 
            this.colAbbreviation.HeaderSorter = null;
            this.colAbbreviation.Text = "Abbr.";
            this.colAbbreviation.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colAbbreviation.Width = 50;
            // 
            // colDescription
            // 
            this.colDescription.HeaderSorter = null;
            this.colDescription.Text = "Description";
            this.colDescription.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.colDescription.Width = 600;
            // 
            // grpDescription
            // 
            this.grpDescription.Controls.Add(this.txtDescription);
            this.grpDescription.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this.grpDescription.HorizontalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.HorAlign.Left;
            this.grpDescription.LineStyle = DRAVEVIO.Robotics.Tps.Windows.Forms.LineStyle.HairLine;
            this.grpDescription.Location = new System.Drawing.Point(330, 31);
            this.grpDescription.Name = "grpDescription";
            this.grpDescription.Size = new System.Drawing.Size(300, 279);
            this.grpDescription.Title = " Description ";
            this.grpDescription.VerticalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.VerAlign.Middle;
            this.grpDescription.Visible = false;
            // 
            // txtDescription
            // 
            this.txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDescription.CaretVisible = false;
            this.txtDescription.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font11b;
            this.txtDescription.Location = new System.Drawing.Point(15, 30);
            this.txtDescription.Multiline = true;
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.txtDescription.SelectionLength = 0;
            this.txtDescription.SelectionStart = 0;
            this.txtDescription.SelectionVisible = false;
            this.txtDescription.Size = new System.Drawing.Size(270, 230);
            this.txtDescription.TabIndex = 6;
            this.txtDescription.Text = "txtDescription";
            this.txtDescription.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDescription.WordWrap = true;
            // 
            // TpsCtrlHelpView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.grpDescription);
            this.Controls.Add(this.lsvHelp);
            this.Controls.Add(this.lblTitle);
            this.Size = new System.Drawing.Size(640, 320);
            this.grpDescription.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
