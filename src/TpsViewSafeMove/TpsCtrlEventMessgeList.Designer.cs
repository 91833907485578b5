using DRAVEVIO.Robotics.Tps.Windows;
using System;
using System.ComponentModel;
using System.Drawing;
using DRAVEVIO.Robotics.Tps.Drawing;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace TpsViewSafeMove
{
    /// <summary>
    /// TpsCtrlEventMessgeList shows the event history.
    /// </summary>
    partial class TpsCtrlEventMessgeList
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lsvEventLog = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
            this.colCode = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.colTitle = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.colDateTime = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this.imlEventIcons = new System.Windows.Forms.ImageList();
            this.lblTitle = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.lblOpenMessage = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.SuspendLayout();
            // 
            // lsvEventLog
            // 
            this.lsvEventLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lsvEventLog.Columns.Add(this.colCode);
            this.lsvEventLog.Columns.Add(this.colTitle);
            this.lsvEventLog.Columns.Add(this.colDateTime);
            this.lsvEventLog.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font11;
            this.lsvEventLog.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.lsvEventLog.ItemHeigth = 27;
            this.lsvEventLog.ListViewItemFont = 12F;
            this.lsvEventLog.listviewLoactionWidth = 0;
            this.lsvEventLog.Location = new System.Drawing.Point(3, 28);
            this.lsvEventLog.ScrollButtonSize = DRAVEVIO.Robotics.Tps.Windows.Forms.ScrollImageSize.Normal;
            this.lsvEventLog.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.lsvEventLog.SelectionEnabledOverScrollbuttons = true;
            this.lsvEventLog.ShowNumberOfItems = true;
            this.lsvEventLog.ShowSelection = true;
            this.lsvEventLog.Size = new System.Drawing.Size(634, 219);
            this.lsvEventLog.SmallImageList = this.imlEventIcons;
            this.lsvEventLog.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
            this.lsvEventLog.TabIndex = 9;
            this.lsvEventLog.TopItemIndex = 0;
            this.lsvEventLog.View = System.Windows.Forms.View.Details;
            this.lsvEventLog.ItemActivate += new System.EventHandler(this.lsvEventLog_ItemActivate);
            // 
            // colCode
            // 
            this.colCode.HeaderSorter = null;
            this.colCode.Text = "Code";
            this.colCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.colCode.Width = 80;
            // 
            // colTitle
            // 
            this.colTitle.HeaderSorter = null;
            this.colTitle.Text = "Title";
            this.colTitle.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.colTitle.Width = 380;
            // 
            // colDateTime
            // 
            this.colDateTime.HeaderSorter = null;
            this.colDateTime.Text = "Date & Time";
            this.colDateTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.colDateTime.Width = 180;
            // 
            // imlEventIcons
            // 
            this.imlEventIcons.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // lblTitle
            // 
            this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblTitle.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this.lblTitle.Location = new System.Drawing.Point(3, 2);
            this.lblTitle.Multiline = true;
            this.lblTitle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.lblTitle.Size = new System.Drawing.Size(370, 20);
            this.lblTitle.TabIndex = 10;
            this.lblTitle.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblTitle.Title = "Safety event messages";
            // 
            // lblOpenMessage
            // 
            this.lblOpenMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblOpenMessage.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font8;
            this.lblOpenMessage.Location = new System.Drawing.Point(400, 8);
            this.lblOpenMessage.Multiline = true;
            this.lblOpenMessage.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this.lblOpenMessage.Size = new System.Drawing.Size(237, 12);
            this.lblOpenMessage.TabIndex = 11;
            this.lblOpenMessage.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this.lblOpenMessage.Title = "Tap a message to open it.";
            // 
            // TpsCtrlEventMessgeList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblOpenMessage);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lsvEventLog);
            this.Size = new System.Drawing.Size(640, 250);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
