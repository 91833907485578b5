/*
 * Builds a tabbed form that shows one tool-data control per flange super pose of a safety
 * controller and marks the tab of the controller's active tool with an icon. The constructor
 * builds the pages, selects the requested tab and calls Activate, which subscribes to the
 * controller's tool-activation event and refreshes the marker. Events are moved onto the form's
 * thread before the tabs are updated. The back menu item unsubscribes through Deactivate before
 * closing, and Dispose releases each tool-data control and drops the controller reference.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Controllers;

namespace TpsViewSafeMove
{
	public class ViewToolData : TpsForm, ITpsViewActivation
	{
		private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem mnuBack;
		private DRAVEVIO.Robotics.Tps.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.ImageList imlIcons;

		private System.ComponentModel.IContainer components;

		#region Application variables
		private SafetyCtrl _safetyCtrl;
		private DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage[] _tabPages;
		private TpsCtrlToolData[] _tpsToolDatas;
		#endregion

		private ViewToolData()
		{
			Cursor.Current = Cursors.WaitCursor;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public ViewToolData(SafetyCtrl safetyCtrl, int toolIndex) : this()
		{
			try
			{
				#region Parameter checking

				#endregion

				#region Local variable definitions
				TpsCtrlToolData tpsCtrlToolData;
				DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage tabPage;
				#endregion

				_safetyCtrl = safetyCtrl;

				SuspendLayout();

				this.Text = string.Format("{0} ({1})", GRM.GetString("TXT_TOOLVIEW_TITLE_DETAILS"), _safetyCtrl.Name);

				// When ToolChangeInputId is 0, only one page is built, for FlangeSuperPoses[0];
				// otherwise each pose gets a page, so three poses give tabPage1 to tabPage3 with
				// TabIndex 0 to 2.
				int tabPagesNum = _safetyCtrl.Config.ToolChangeInputId == 0 ? 1 : _safetyCtrl.Config.FlangeSuperPoses.Count;
				_tabPages = new DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage[tabPagesNum];
				_tpsToolDatas = new TpsCtrlToolData[tabPagesNum];
				for (int i = 0; i < tabPagesNum; i++)
				{
					#region Tool Data tab page initialisations

					//
					// _tpsToolData1
					//
					tpsCtrlToolData = new TpsCtrlToolData(_safetyCtrl.Config.FlangeSuperPoses[i]);
					tpsCtrlToolData.Location = new System.Drawing.Point(3, 3);
					tpsCtrlToolData.Name = string.Format("_tpsToolData{0}", i + 1);
					tpsCtrlToolData.Size = new System.Drawing.Size(628, 264);
					//
					// tabPage1
					//
					tabPage = new DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage();
					tabPage.Name = string.Format("tabPage{0}", i + 1);
					// No icon is shown yet; ShowActiveTool later sets index 0 on the active tool's
					// tab.
					tabPage.ImageIndex = -1;
					tabPage.Location = new System.Drawing.Point(0, 0);
					tabPage.Size = new System.Drawing.Size(639, 280);
					tabPage.TabIndex = i;
					tabPage.Text = tpsCtrlToolData.ToolName;
					tabPage.Controls.Add(tpsCtrlToolData);

					_tpsToolDatas[i] = tpsCtrlToolData;
					_tabPages[i] = tabPage;
					tabControl1.Controls.Add(tabPage);
					tabControl1.TabPages.Add(tabPage);
					#endregion
				}
				tabControl1.ResumeLayout();
				ResumeLayout(false);

				//Set Active tool
				tabControl1.SelectedIndex = toolIndex;

				//Register event handlers
				this.mnuBack.Click += new System.EventHandler(mnuBack_Click);

				// Activate is what first marks the active tool and starts listening for changes;
				// the subscription made here is removed only by Deactivate.
				this.Activate();
			}
			catch (Exception ex)
			{
				ExceptionHandler.ReThrowException(this, "ViewToolData", ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		#region Event handlers
		private void _safetyCtrl_ToolActivationChanged(object sender, EventArgs e)
		{
			try
			{
				// The event may arrive on another thread, so the handler reruns itself through
				// Invoke and touches the tab pages only on the form's thread.
				if (InvokeRequired)
				{
					Invoke(new EventHandler(_safetyCtrl_ToolActivationChanged), new object[] { sender, e });
				}
				else
				{
					ShowActiveTool();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this, "_safetyCtrl_ToolActivationChanged", ex);
			}
		}

		private void mnuBack_Click(object sender, System.EventArgs e)
		{
			// Unsubscribing before CloseMe keeps the controller from calling into the closed form.
			Deactivate();
			CloseMe();
		}
		#endregion

		#region Application method definitions
		private void ShowActiveTool()
		{
			try
			{
				uint toolId = _safetyCtrl.ActiveTool.ToolID;
				for (int i = 0; i < _tpsToolDatas.Length; i++)
				{
					// Every tab is cleared before it is compared, so a previous marker never stays
					// behind. Each tab whose tool ID matches gets image 0, the only image loaded
					// into imlIcons; no tab is marked if none matches.
					_tabPages[i].ImageIndex = -1;
					if (_tpsToolDatas[i].Tool.ToolID == toolId)
					{
						_tabPages[i].ImageIndex = 0;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.ReThrowException(this, "ShowActiveTool", ex);
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			// The IsDisposed guard makes a second Dispose call do nothing, and the finally block
			// still runs base.Dispose if disposing a tool-data control throws.
			if (!IsDisposed)
			{
				try
				{
					if (disposing)
					{
						for (int i = 0; i < _tpsToolDatas.Length; i++)
						{
							_tpsToolDatas[i].Dispose();
						}
						_safetyCtrl = null;

						#region Standard disposing
						if (components != null)
						{
							components.Dispose();
						}
						#endregion
					}
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewToolData));
			this.tabControl1 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TabControl();
			this.imlIcons = new System.Windows.Forms.ImageList();
			this.mnuBack = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			this.tabControl1.ImageList = this.imlIcons;
			this.tabControl1.Location = new System.Drawing.Point(3, 31);
			this.tabControl1.SelectedIndex = -1;
			this.tabControl1.Size = new System.Drawing.Size(634, 310);
			this.tabControl1.TabIndex = 2;
			// 
			// imlIcons
			// 
			this.imlIcons.ImageSize = new System.Drawing.Size(25, 25);
			this.imlIcons.Images.Clear();
			this.imlIcons.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			// 
			// mnuBack
			// 
			this.mnuBack.Checked = false;
			this.mnuBack.DockToRight = true;
			this.mnuBack.Enabled = true;
			this.mnuBack.Image = ((System.Drawing.Image)(resources.GetObject("mnuBack.Image")));
			this.mnuBack.ImageSelected = null;
			this.mnuBack.Index = 0;
			this.mnuBack.Pressed = false;
			this.mnuBack.Width = 128;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.tabControl1);
			this.MainMenu.MenuItems.Add(this.mnuBack);
			this.Size = new System.Drawing.Size(640, 390);
			this.Controls.SetChildIndex(this.tabControl1, 0);
			this.ResumeLayout(false);
		}
		#endregion

		#region ITpsViewActivation Members

		public void Activate()
		{
			// After Dispose sets _safetyCtrl to null, both Activate and Deactivate do nothing.
			if (_safetyCtrl != null)
			{
				// Each call adds one subscription and each Deactivate removes one, so the calls
				// must be paired.
				_safetyCtrl.ToolActivationChanged += new EventHandler(_safetyCtrl_ToolActivationChanged);
				ShowActiveTool();
			}
		}

		public void Deactivate()
		{
			if (_safetyCtrl != null)
			{
				_safetyCtrl.ToolActivationChanged -= new EventHandler(_safetyCtrl_ToolActivationChanged);
			}
		}

		#endregion
	}
}
