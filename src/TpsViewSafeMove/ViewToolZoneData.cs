/*
 * Shows one tool zone at a time from the selected safety controller's configuration: a supervised
 * zone (STZ, read from Config.SuperVision.STZ) or a monitored zone (MTZ, read from
 * Config.Monitoring.MTZ), chosen once by the zone type given to the constructor. _iCurrentToolZone
 * picks the zone, and ShowToolZoneData clears every view and refills it from that zone. The menu
 * moves through the zones with wrap-around, or opens the alpha pad to edit the zone description.
 * An edited description is written straight into the configuration, and a flag makes mnuBack_Click
 * or Dispose save it through the controller. While the view is active, Activate subscribes to tool
 * and safety-status events and a background timer refreshes the current joint values; Deactivate
 * removes both.
 */
#region Robotics namespaces
#endregion

#region Microsoft namespaces
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
#endregion



#region System namespaces

#endregion

using DRAVEVIO.Robotics.Drawing2D;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.SafeMove;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

using System.Reflection;
using ListViewItem = DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem;
namespace TpsViewSafeMove
{

/// <summary>
/// Summary description for ViewToolZoneData.
/// </summary>
public class ViewToolZoneData: TpsForm, ITpsViewActivation
{


  #region Data_members

  ///<summary>
  /// Tab Controls
  ///</summary>
  private DRAVEVIO.Robotics.Tps.Windows.Forms.TabControl tabControl1;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage tabGeneral;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage tabAdvanced;

  private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem mnuPreviousZone;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem mnuNextZone;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem mnuZoneName;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem mnuBack;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage tabActiveTool;
  private System.Windows.Forms.Panel panHeightDivider;

  ///<summary>
  /// The current tool zone index.
  ///</summary>
  int _iCurrentToolZone;
  /// <summary>
  /// On-screen text pad used to edit the current zone's description; its Closed event is handled by
  /// alphaPad1_Closed.
  /// </summary>
  private DRAVEVIO.Robotics.Tps.Windows.Forms.AlphaPad alphaPad1;

  ///<summary>
  /// The selected safety controller.
  ///</summary>
  SafetyCtrl _safetyCtrl;
  /// <summary>
  /// Fixed in the constructor; decides for every method whether the STZ (SuperVision) or MTZ
  /// (Monitoring) zone list is read and written.
  /// </summary>
  private readonly ZoneType _zoneType;
  /// <summary>
  /// Set when a description is accepted in the alpha pad. Cleared just before
  /// SaveToolZoneDescription is called, so mnuBack_Click and Dispose do not both save the same
  /// change.
  /// </summary>
  private bool _bDescriptionsChanged;

  #endregion


  #region Methods
  /// <summary>
  /// Constructor used by the designer.
  /// </summary>
  private ViewToolZoneData()
  {
    // The public constructor chains to this one, so controls and localized texts exist before any
    // zone data is loaded into them.
    try
    {
      // The wait cursor is set here and reset in the finally block of the public constructor, so
      // it stays up through the first data load.
      Cursor.Current = Cursors.WaitCursor;
      InitializeComponent();
      InitializeText();

      // The tool-data panel is built by hand rather than in InitializeComponent and placed on the
      // active-tool tab; ShowActiveTool later hands it the controller's active tool.
      _panToolData = new TpsCtrlToolData();
      _panToolData.Location = new Point(3, 3);
      _panToolData.Name = "_panToolData";
      _panToolData.Size = new Size(628, 264);
      tabActiveTool.Controls.Add(_panToolData);
    }
    catch (Exception ex)
    {
      ExceptionHandler.ReThrowException(this, "ViewToolZoneData", ex);
    }  
  }

  /// <summary>
	/// Constructor.
	/// </summary>
	public ViewToolZoneData(SafetyCtrl safetyCtrl, ZoneType zonetype, DrawToolZones zones): this()
  {
    // Runs after the designer constructor; any exception is rethrown through ExceptionHandler, so
    // a failing load aborts construction.
    try
    {
      _safetyCtrl = safetyCtrl;
      _zoneType = zonetype;
      _drawToolZones = zones;

      // Always starts at the first zone of the list; ShowToolZoneData indexes Zones with this
      // value.
      _iCurrentToolZone = 0;
      ShowToolZoneData();

      // Previous/next are only wired when the chosen list has at least two zones. With zero or one
      // zone, or a missing configuration section, the items are disabled and their handlers are
      // never attached.
      if (((zonetype == ZoneType.STZ) && ((_safetyCtrl.Config.SuperVision != null) && (_safetyCtrl.Config.SuperVision.STZ != null) && (_safetyCtrl.Config.SuperVision.STZ.Zones.Count > 1)))
        || (zonetype == ZoneType.MTZ && ((_safetyCtrl.Config.Monitoring != null) && (_safetyCtrl.Config.Monitoring.MTZ != null) && (_safetyCtrl.Config.Monitoring.MTZ.Zones.Count > 1))))
      {
        this.mnuPreviousZone.Click += new EventHandler(this.mnuPreviousZone_Click);
        this.mnuNextZone.Click += new EventHandler(this.mnuNextZone_Click);
      }
      else
      {
        this.mnuPreviousZone.Enabled = false;
        this.mnuNextZone.Enabled = false;
      }

      // The title pairs the localized zone-type text with the controller name. The edit-name item
      // is disabled when the chosen list exists but is empty, because there is no zone to edit.
      if ((zonetype == ZoneType.STZ))
      {
        Text = string.Format("{0} ({1})", GRM.GetString("TXT_TITLE_STZ"), _safetyCtrl.Name);
        if ((_safetyCtrl.Config.SuperVision != null) && (_safetyCtrl.Config.SuperVision.STZ != null) && (_safetyCtrl.Config.SuperVision.STZ.Zones.Count == 0))
        {
          this.mnuZoneName.Enabled = false;
        }
      }
      else
      {
        Text = string.Format("{0} ({1})", GRM.GetString("TXT_TITLE_MTZ"), _safetyCtrl.Name);
        if ((_safetyCtrl.Config.Monitoring != null) && (_safetyCtrl.Config.Monitoring.MTZ != null) && (_safetyCtrl.Config.Monitoring.MTZ.Zones.Count == 0))
        {
          this.mnuZoneName.Enabled = false;
        }
      }
      // These handlers are attached whatever the zone count; the disabled state set above is what
      // blocks edit-name on an empty list.
      this.mnuZoneName.Click += new EventHandler(this.mnuZoneName_Click);
      this.mnuBack.Click += new EventHandler(this.mnuBack_Click);
      this.alphaPad1.Closed += new EventHandler(this.alphaPad1_Closed);

      // Called last so that _drawActiveZone has already been set by ShowToolZoneData before
      // UpdateZoneStatus reads it, and the joint-range rows exist before the timer check.
      Activate();

    }
    catch (Exception ex)
    {
      ExceptionHandler.ReThrowException(this, "ViewToolZoneData", ex);
    }
    finally
    {
      Cursor.Current = Cursors.Default;
    }
	}

  /// <summary>
  /// Overwrites the designer's fixed texts with resource strings looked up through GRM.
  /// </summary>
  private void InitializeText()
  {
    tabGeneral.Text = GRM.GetString("TXT_TOOLZONE_GENERALDATA");
    tabAdvanced.Text = GRM.GetString("TXT_TOOLZONE_ADV_DATA");
    tabActiveTool.Text = GRM.GetString("TXT_TOOLZONE_ACTIVE_TOOL");
    grpJointRange.Title = GRM.GetString("TXT_TOOLZONE_JOINTRANGESUP");
    grpToolOrientation.Title = GRM.GetString("TXT_TOOLZONE_ORIENT_SUP");
    grpZoneDefinition.Title = GRM.GetString("TXT_TOOLZONE_DEFINITION");
    grpZoneHeight.Title = GRM.GetString("TXT_TOOLZONE_ZONEHEIGHT");
    grpParameter.Title = GRM.GetString("TXT_TOOLZONE_ZONEPARAMETER");

    colRange_Joint.Text  = GRM.GetString("TXT_TOOLZONE_JOINTID");
    colRange_LowerLimit.Text  = GRM.GetString("TXT_TOOLZONE_LOWERLIMIT");
    colRange_UpperLimit.Text  = GRM.GetString("TXT_TOOLZONE_UPPERLIMIT");
    colTOS_Vector.Text = GRM.GetString("TXT_TOOLZONE_VECTOR");
    colTOS_Tolerance.Text = GRM.GetString("TXT_TOOLZONE_TOLERANCE");

    colParameter.Text = GRM.GetString("TXT_PARAMETER");
    colValue.Text = GRM.GetString("TXT_VALUE");
    colIndex.Text = GRM.GetString("TXT_ID");

    lblZoneHeight.Title = GRM.GetString("TXT_TOOLZONE_HEIGHT");
    lblZoneLowerZ.Title = GRM.GetString("TXT_TOOLZONE_LOWER");
    lblZoneUpperZ.Title = GRM.GetString("TXT_TOOLZONE_UPPER");

    mnuPreviousZone.Text = GRM.GetString("TXT_TOOLZONE_MENU_PREVIOUS");
    mnuNextZone.Text = GRM.GetString("TXT_TOOLZONE_MENU_NEXT");
    mnuZoneName.Text  = GRM.GetString("TXT_TOOLZONE_MENU_EDIT");

    colCurValue.Text = GRM.GetString("TXT_TOOLZONE_COL_CURRENT");
    lblZoneStatus.Title = GRM.GetString("TXT_TOOLZONE_STATUS");

  }

  /// <summary>
  /// Event handler for the ToolActivationChanged event.
  /// </summary>
  /// <param name="sender">The sender.</param>
  /// <param name="e">Argument.</param>
  private void _safetyCtrl_ToolActivationChanged(object sender, EventArgs e)
  {
    // The controller may raise this event on a non-UI thread. The handler re-invokes itself on the
    // form's thread and returns, so ShowActiveTool only ever runs on the UI thread.
    try
    {
      if (InvokeRequired)
      {
        this.Invoke(new EventHandler(_safetyCtrl_ToolActivationChanged), sender, e);
        return;
      }
      ShowActiveTool();
    }
    catch (Exception ex)
    {
      ExceptionHandler.HandleException(this, MethodBase.GetCurrentMethod().Name, ex);
    }
  }


  /// <summary>
  /// Several drawn zones may report status changes. Only the zone currently shown (_drawActiveZone)
  /// updates the LED; events from other zones are ignored before any thread switch.
  /// </summary>
  private void _drawToolZones_SafetyStatusChanged(object sender, EventArgs e)
  {
    try
    {
      if ((sender is DrawZone) && ((sender as DrawZone) == _drawActiveZone))
      {
        if (InvokeRequired)
        {
          this.Invoke(new EventHandler(_drawToolZones_SafetyStatusChanged), sender, e);
          return;
        }
        this.UpdateZoneStatus();
      } 
    }
    catch (Exception ex)
    {
      ExceptionHandler.HandleException(this, MethodBase.GetCurrentMethod().Name, ex);
    }  
  }

#endregion
  #region Button_handling

  /// <summary>
  /// Only an OK result changes data; cancelling the pad leaves the configuration, the flag and the
  /// display untouched.
  /// </summary>
  private void alphaPad1_Closed(object sender, EventArgs e)
  {
    if (this.alphaPad1.DialogResult == DialogResult.OK)
    {
      try
      {
        // The flag is set before the write, so a later save is attempted even if the steps below
        // throw.
        _bDescriptionsChanged = true;
        if (this._zoneType == ZoneType.STZ)
        {
          if ((this._safetyCtrl.Config.SuperVision != null) && (this._safetyCtrl.Config.SuperVision.STZ != null))
          {
            // The description is written at the current index directly into the controller's
            // configuration object. Nothing is sent to the controller until
            // SaveToolZoneDescription runs.
            this._safetyCtrl.Config.SuperVision.STZ.Zones[this._iCurrentToolZone].Description = this.alphaPad1.SelectedText;
          }
        }
        else 
        {
          if ((this._safetyCtrl.Config.Monitoring != null) && (this._safetyCtrl.Config.Monitoring.MTZ != null))
          {
            this._safetyCtrl.Config.Monitoring.MTZ.Zones[this._iCurrentToolZone].Description = this.alphaPad1.SelectedText;
          }
        }
        // The drawn zone gets the same text, and the views are rebuilt so both zone-name labels
        // show it.
        _drawActiveZone.ZoneDescription = alphaPad1.SelectedText;
        this.ShowToolZoneData();
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(this, MethodBase.GetCurrentMethod().Name, ex);
      }  
    }
  }
  /// <summary>
  /// Steps back one zone and wraps from the first to the last. Example with 3 zones: index 1
  /// becomes 0, and index 0 becomes Count - 1 = 2.
  /// </summary>
  private void mnuPreviousZone_Click(object sender, EventArgs e)
  {
    try
    {
      if (this._iCurrentToolZone > 0)
      {
        this._iCurrentToolZone--;
      }
      else if ((this._zoneType == ZoneType.STZ) && (this._safetyCtrl.Config.SuperVision != null) && (this._safetyCtrl.Config.SuperVision.STZ != null))
      {
        // Wrap target for STZ lists; the MTZ list uses the branch below.
        this._iCurrentToolZone = this._safetyCtrl.Config.SuperVision.STZ.Zones.Count - 1;
      }
      else if ((this._safetyCtrl.Config.Monitoring != null) && (this._safetyCtrl.Config.Monitoring.MTZ != null))
      {
        this._iCurrentToolZone = this._safetyCtrl.Config.Monitoring.MTZ.Zones.Count - 1;
      }
      // The zone views and the active-tool tab are both refreshed after every move; a failure
      // shows the localized change-zone error dialog instead of propagating.
      this.ShowToolZoneData();
      this.ShowActiveTool();
    }
    catch (Exception ex)
    {
      GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLZONE_ERR_CHANGEZONE"), ex);
    }
  }
  /// <summary>
  /// Steps forward one zone and wraps from the last to the first. Example with 3 zones: index 1
  /// becomes 2, and index 2 (equal to Count - 1) becomes 0.
  /// </summary>
  private void mnuNextZone_Click(object sender, EventArgs e)
  {
    try
    {
      if (((this._zoneType == ZoneType.STZ) && ((this._safetyCtrl.Config.SuperVision != null) && (this._safetyCtrl.Config.SuperVision.STZ != null) && (this._iCurrentToolZone < (this._safetyCtrl.Config.SuperVision.STZ.Zones.Count - 1)))) 
        || (this._zoneType == ZoneType.MTZ && ((this._safetyCtrl.Config.Monitoring != null) && (this._safetyCtrl.Config.Monitoring.MTZ != null) && (this._iCurrentToolZone < (this._safetyCtrl.Config.Monitoring.MTZ.Zones.Count - 1)))))
      {
        this._iCurrentToolZone++;
      }
      else
      {
        // Also taken when the configuration section for the zone type is missing, which resets the
        // index to 0.
        this._iCurrentToolZone = 0;
      }
      this.ShowToolZoneData();
      this.ShowActiveTool();
    }
    catch (Exception ex)
    {
      GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLZONE_ERR_CHANGEZONE"), ex);
    }
  }

  /// <summary>
  /// Preloads the pad with the current zone's description so the user edits the existing text; the
  /// result arrives in alphaPad1_Closed.
  /// </summary>
  private void mnuZoneName_Click(object sender, EventArgs e)
  {
    try
    {
      if (this._zoneType == ZoneType.STZ)
      {
        if ((this._safetyCtrl.Config.SuperVision != null) && (this._safetyCtrl.Config.SuperVision.STZ != null))
        {
          this.alphaPad1.SelectedText = this._safetyCtrl.Config.SuperVision.STZ.Zones[this._iCurrentToolZone].Description;
        }
      }
      else
      {
        if ((this._safetyCtrl.Config.Monitoring != null) && (this._safetyCtrl.Config.Monitoring.MTZ != null))
        {
          this.alphaPad1.SelectedText = this._safetyCtrl.Config.Monitoring.MTZ.Zones[this._iCurrentToolZone].Description;
        }
      }

      // Shows the pad modelessly over this form; this method returns before the user finishes
      // editing.
      this.alphaPad1.ShowMe(this);
    }
    catch (Exception ex)
    {
      GRM.ShowErrorDialog(this, GRM.GetString("TXT_TOOLZONE_ERR_ZONE_NAME"), ex);
      ExceptionHandler.HandleException(this, MethodBase.GetCurrentMethod().Name, ex);
    }
  }

  /// <summary>
  /// Leaving the view first stops the timer and drops the event subscriptions, then saves pending
  /// description edits, then closes.
  /// </summary>
  private void mnuBack_Click(object sender, EventArgs e)
  {
    try
    {
      StopUpdateTimer();
      Deactivate();

      if (this._bDescriptionsChanged)
      {
        try
        {
          // Cleared before saving, so Dispose does not try the save again after a failure here.
          this._bDescriptionsChanged = false;
          _safetyCtrl.SaveToolZoneDescription();
          CloseMe();
        }
        catch (Exception ec)
        {
          // When the save fails, the form stays open until the user dismisses the error box;
          // OnMessageBoxClosed then closes it.
          GTPUMessageBox.Show(this, new MessageBoxEventHandler(this.OnMessageBoxClosed), string.Format("{0}\r\n\r\n{1}", GRM.GetString("TXT_TOOLZONE_ERR_SAVEZONES"), ec.Message));
        }
      }
      else
      {
        CloseMe();
      }
    }
    catch (Exception ex)
    {
      ExceptionHandler.HandleException(this, MethodBase.GetCurrentMethod().Name, ex);
    }  
  }

  /// <summary>
  /// Completes the close that mnuBack_Click defers when saving descriptions fails.
  /// </summary>
  private void OnMessageBoxClosed(object sender, MessageBoxEventArgs e)
  {
    CloseMe();
  }

  #endregion

  #region Zone_data_update

  /// <summary>
  /// Creates the timer only once; repeated calls while it runs do nothing. The first tick comes
  /// after 50 ms, then one tick every 1000 ms.
  /// </summary>
  private void StartUpdateTimer()
  {
    try
    {
      if (_timUpdateJointRange == null)
      {
       _timUpdateJointRange = new System.Threading.Timer(TimerUpdate, null, 50, 1000);
      }
    }
    catch (Exception ex)
    {
      ExceptionHandler.HandleException(this, MethodBase.GetCurrentMethod().Name, ex);
    }  
  }

  /// <summary>
  /// Disposes and clears the timer so that a later StartUpdateTimer can create a fresh one.
  /// </summary>
  private void StopUpdateTimer()
  {
    try
    {
      if (_timUpdateJointRange != null)
      {
        _timUpdateJointRange.Dispose();
        _timUpdateJointRange = null;
      }
    }
    catch (Exception ex)
    {
      ExceptionHandler.HandleException(this, MethodBase.GetCurrentMethod().Name, ex);
    }  
  }

  /// <summary>
  /// Runs on a thread-pool thread. It reads the joint target off the UI thread, then marshals the
  /// display update to the UI thread with Invoke.
  /// </summary>
  private void TimerUpdate(object state)
  {
    try
    {
      // The form can be disposed between this check and Invoke; the ObjectDisposedException catch
      // below covers that window silently.
      if (this.IsDisposed) return;
      JointTarget jt = _safetyCtrl.GetJointTarget;
      this.Invoke(new RobotPositionEventHandler(this.GuiUpdate), new RobotPositionEventArgs(jt));
    }
    catch (ObjectDisposedException) { }
    catch (Exception ex)
    {
      ExceptionHandler.HandleException(this, MethodBase.GetCurrentMethod().Name, ex);
    }
  }

  /// <summary>
  /// Refreshes the current-value column of each joint-range row and picks its status image from the
  /// row's stored limits.
  /// </summary>
  private void GuiUpdate(RobotPositionEventArgs e)
  {
    try
    {
      double value;
      JointRange jp;
      foreach (ListViewItem item in lsvJointRange.Items)
      {
        // Only rows built by ShowExtJointRange carry a JointRange in Tag; rows without one are
        // skipped.
        if (null != item.Tag)
        {
          jp = (JointRange)item.Tag;
          value = GetJointValue(jp.JointID, e.JointTarget);
          // SubItems[2] is the current-value column, left empty by ShowExtJointRange. Values above
          // 8.9E9 are shown as the text 9E+09; all others use three decimals, e.g. 12.34567 shows
          // as 12.346.
          item.SubItems[2].Text = (value > 8.9E9) ? "9E+09":value.ToString("F3");

          // Above 8.999E9 the row shows no image. Otherwise image 0 is used outside the limits and
          // image 1 inside them. Example: limits -100 and 100 with value 150 gives image 0, while
          // value 50 gives image 1. The limits count as inside.
          if (value > 8.999E9)
          {
            item.ImageIndex = -1;
          }
          else if ((value < jp.LowerLimit) || (value > jp.UpperLimit))
          {
            item.ImageIndex = 0;
          }
          else
          {
            item.ImageIndex = 1;
          }
        }
      }
    }
    catch (Exception ex)
    {
      ExceptionHandler.HandleException(this, MethodBase.GetCurrentMethod().Name, ex);
    }
  }

  #endregion

  #region Update_views
  /// <summary>
  /// Labels the active-tool tab with the active tool's binary ID and hands that tool to the
  /// tool-data panel.
  /// </summary>
  private void ShowActiveTool()
  {
    try
    {
      tabActiveTool.Text = string.Format("{0} {1}", GRM.GetString("TXT_TOOLZONE_ACTIVE_TOOL"), _safetyCtrl.ActiveTool.BinaryToolID);
      _panToolData.Tool = _safetyCtrl.ActiveTool;
    }
    catch (Exception ex)
    {
      ExceptionHandler.HandleException(this, MethodBase.GetCurrentMethod().Name, ex);
    }  
  }
  /// <summary>
  /// Update all the user interface.
  /// </summary>
  private void ShowToolZoneData()
  {
    try
    {
      this.lsvZoneData.Items.Clear();
      this.lsvToolOrientation.Items.Clear();
      this.lsvJointRange.Items.Clear();
      this.txtZoneHeight.Text = "";
      this.txtZoneLowerZ.Text = "";
      this.txtZoneUpperZ.Text = "";
      this.lblZoneName1.Text = "";
      if ((this._zoneType == ZoneType.STZ) && (this._safetyCtrl.Config.SuperVision != null) && (this._safetyCtrl.Config.SuperVision.STZ != null) && (this._safetyCtrl.Config.SuperVision.STZ.Zones.Count > 0))
      {        
        this.ShowSafetyToolZoneData();
      }
      else if ((this._zoneType == ZoneType.MTZ) && (this._safetyCtrl.Config.Monitoring != null) && (this._safetyCtrl.Config.Monitoring.MTZ != null) && (this._safetyCtrl.Config.Monitoring.MTZ.Zones.Count > 0))
      {
        this.ShowMonitoredToolZoneData();
      }
      // The advanced tab repeats the heading of the general tab; it is blank when no zone was
      // shown.
      this.lblZoneName2.Text = this.lblZoneName1.Text;

    }
    catch (Exception ex)
    {
      // Errors are rethrown, so callers such as the constructor and the menu handlers decide how
      // to report them.
      ExceptionHandler.ReThrowException(this, MethodBase.GetCurrentMethod().Name, ex);
    }
  }


  private void ShowSafetyToolZoneData()
  {
    try
    {
      if ((this._safetyCtrl.Config.SuperVision == null) || (this._safetyCtrl.Config.SuperVision.STZ == null))
      {
        return;
      }
      // The timer is stopped before the joint-range rows are replaced; ShowExtJointRange starts it
      // again when it has a range list.
      StopUpdateTimer();
      ToolZoneSupervision.ZoneParameter szp = this._safetyCtrl.Config.SuperVision.STZ.Zones[_iCurrentToolZone];

      // The heading is "STZ <id>", followed by the description in parentheses when one is set,
      // e.g. "STZ 2 (Fixture)".
      if (szp.Description != string.Empty)
      {
        this.lblZoneName1.Text = string.Format("STZ {0} ({1})", szp.ZoneID, szp.Description);
      }
      else
      {
        this.lblZoneName1.Text = string.Format("STZ {0}", szp.ZoneID);
      }
      // An InputId of 99 is listed as permanent activation; any other value is listed as the input
      // text followed by its number, e.g. input 3.
      if (szp.InputId == 99)
      {
        this.AddParameter(GRM.GetString("TXT_ZONE_ACTIVATION"), GRM.GetString("TXT_ZONE_PERMANENT"));
      }
      else
      {
        this.AddParameter(GRM.GetString("TXT_ZONE_ACTIVATION"), string.Format("{0} {1}", GRM.GetString("TXT_ZONE_INPUT"), szp.InputId));
      }

      AddParameter(GRM.GetString("TXT_ZONE_MAXSPEED"), string.Format("{0} mm/s", szp.MaxSpeed));
      AddParameter(GRM.GetString("TXT_ZONE_ALLOW_INSIDE"), szp.AllowInside ? GRM.GetString("TXT_ZONE_YES") : GRM.GetString("TXT_ZONE_NO"));
      AddParameter(GRM.GetString("TXT_ZONE_INCLUDE_ELBOW"), szp.IncludeElbow ? GRM.GetString("TXT_ZONE_YES") : GRM.GetString("TXT_ZONE_NO"));
      // The stop mode comes from the STZ section as a whole, not from the individual zone, so it
      // reads the same for every zone.
      AddParameter(GRM.GetString("TXT_ZONE_STOP_MODE"), _safetyCtrl.Config.SuperVision.STZ.StopMode);

      this.txtZoneUpperZ.Text = szp.Pos_Z_upper.ToString("F2", CultureInfo.InvariantCulture);
      this.txtZoneLowerZ.Text = szp.Pos_Z_lower.ToString("F2", CultureInfo.InvariantCulture);
      // The height is the difference of the two Z values, formatted with two decimals in invariant
      // culture. Example: upper 1500 and lower 200 give "1300.00".
      this.txtZoneHeight.Text = (szp.Pos_Z_upper - szp.Pos_Z_lower).ToString("F2", CultureInfo.InvariantCulture);

      lsvToolPositions.Items.Clear();
      // One row per polygon corner: position ID, then X and Y with two decimals.
      for (int iCoor = 0; iCoor < szp.ZonePositions.Count; iCoor++)
      {
        ListViewItem lvi = new ListViewItem(szp.ZonePositions[iCoor].PosID.ToString(CultureInfo.InvariantCulture));
        lvi.SubItems.Add(szp.ZonePositions[iCoor].X.ToString("F2", CultureInfo.InvariantCulture));
        lvi.SubItems.Add(szp.ZonePositions[iCoor].Y.ToString("F2", CultureInfo.InvariantCulture));
        lsvToolPositions.Items.Add(lvi);
      }

      this.ShowToolOrientation(szp.ToolOrient);
      this.ShowExtJointRange(szp.ExtJointRanges);

      // Without drawn zones, _drawActiveZone keeps its previous value and the LED is not updated
      // here.
      if (_drawToolZones != null)
      {
        _drawActiveZone = this._drawToolZones.GetDrawZone(szp.ZoneID);
        this.UpdateZoneStatus();
      }
    }
    catch (Exception ex)
    {
      ExceptionHandler.ReThrowException(this, MethodBase.GetCurrentMethod().Name, ex);
    }
  }

  /// <summary>
  /// Mirrors ShowSafetyToolZoneData for MTZ zones. It lists an output signal instead of activation,
  /// adds a minimum speed, and has no stop-mode row.
  /// </summary>
  private void ShowMonitoredToolZoneData()
  {
    try
    {
      if ((this._safetyCtrl.Config.Monitoring == null) || (this._safetyCtrl.Config.Monitoring.MTZ == null))
      {
        return;
      }
      ToolZoneMonitor.ZoneParameter mzp = this._safetyCtrl.Config.Monitoring.MTZ.Zones[this._iCurrentToolZone];

      if (mzp.Description != string.Empty)
      {
        this.lblZoneName1.Text = string.Format("MTZ {0} ({1})", mzp.ZoneID, mzp.Description);
      }
      else
      {
        this.lblZoneName1.Text = string.Format("MTZ {0}", mzp.ZoneID);
      }

      // The output row combines the localized output text and the output number, formatted with
      // invariant culture.
      this.AddParameter(GRM.GetString("TXT_ZONE_OUTPUT_SIGNAL"), string.Format(CultureInfo.InvariantCulture, "{0} {1}", GRM.GetString("TXT_ZONE_OUTPUT"), mzp.OutputId));

      AddParameter(GRM.GetString("TXT_ZONE_MAXSPEED"), string.Format("{0} mm/s", mzp.MaxSpeed));
      AddParameter(GRM.GetString("TXT_ZONE_MINSPEED"), string.Format("{0} mm/s", mzp.MinSpeed));
      AddParameter(GRM.GetString("TXT_ZONE_ALLOW_INSIDE"), mzp.AllowInside ? GRM.GetString("TXT_ZONE_YES") : GRM.GetString("TXT_ZONE_NO"));
      AddParameter(GRM.GetString("TXT_ZONE_INCLUDE_ELBOW"), mzp.IncludeElbow ? GRM.GetString("TXT_ZONE_YES") : GRM.GetString("TXT_ZONE_NO"));

      this.txtZoneUpperZ.Text = mzp.Pos_Z_upper.ToString("F2", CultureInfo.InvariantCulture);
      this.txtZoneLowerZ.Text = mzp.Pos_Z_lower.ToString("F2", CultureInfo.InvariantCulture);
      this.txtZoneHeight.Text = (mzp.Pos_Z_upper - mzp.Pos_Z_lower).ToString("F2", CultureInfo.InvariantCulture);

      lsvToolPositions.Items.Clear();
      for (int iCoor = 0; iCoor < mzp.ZonePositions.Count; iCoor++)
      {
        ListViewItem lvi = new ListViewItem(mzp.ZonePositions[iCoor].PosID.ToString(CultureInfo.InvariantCulture));
        lvi.SubItems.Add(mzp.ZonePositions[iCoor].X.ToString("F2", CultureInfo.InvariantCulture));
        lvi.SubItems.Add(mzp.ZonePositions[iCoor].Y.ToString("F2", CultureInfo.InvariantCulture));
        lsvToolPositions.Items.Add(lvi);
      }
      this.ShowToolOrientation(mzp.ToolOrient);
      this.ShowExtJointRange(mzp.ExtJointRanges);

      if (_drawToolZones != null)
      {
        _drawActiveZone = this._drawToolZones.GetDrawZone(mzp.ZoneID);
        this.UpdateZoneStatus();
      }
    }
    catch (Exception ex)
    {
      ExceptionHandler.ReThrowException(this, MethodBase.GetCurrentMethod().Name, ex);
    }
  }

  /// <summary>
  /// Update the user interface of tool orientation.
  /// </summary>
  /// <param name="toolOrient">The tool orientation supervision.</param>
  private void ShowToolOrientation(ToolOrientation toolOrient)
  {
    try
    {
      lsvToolOrientation.Items.Clear();
      if (toolOrient != null)
      {
        ListViewItem itVectorX = new ListViewItem(GRM.GetString("TXT_ZONES_X_AXIS"));
        itVectorX.SubItems.Add(toolOrient.VectorX.X.ToString("F5", CultureInfo.InvariantCulture));
        itVectorX.SubItems.Add(toolOrient.VectorX.Y.ToString("F5", CultureInfo.InvariantCulture));
        itVectorX.SubItems.Add(toolOrient.VectorX.Z.ToString("F5", CultureInfo.InvariantCulture));
        itVectorX.SubItems.Add(toolOrient.ToleranceX.ToString("F2", CultureInfo.InvariantCulture));

        ListViewItem itVectorZ = new ListViewItem(GRM.GetString("TXT_ZONES_Z_AXIS"));
        itVectorZ.SubItems.Add(toolOrient.VectorZ.X.ToString("F5", CultureInfo.InvariantCulture));
        itVectorZ.SubItems.Add(toolOrient.VectorZ.Y.ToString("F5", CultureInfo.InvariantCulture));
        itVectorZ.SubItems.Add(toolOrient.VectorZ.Z.ToString("F5", CultureInfo.InvariantCulture));
        itVectorZ.SubItems.Add(toolOrient.ToleranceZ.ToString("F2", CultureInfo.InvariantCulture));

        lsvToolOrientation.Items.Add(itVectorX);
        lsvToolOrientation.Items.Add(itVectorZ);
      }
    }
    catch (Exception ex)
    {
      ExceptionHandler.ReThrowException(this, MethodBase.GetCurrentMethod().Name, ex);
    }
  }

  /// <summary>
  /// Update the user interface of joint range.
  /// </summary>
  /// <param name="jointRanges">The Extended joint range.</param>
  private void ShowExtJointRange(IEnumerable<JointRange> jointRanges)
  {
    try
    {
      lsvJointRange.Items.Clear();
      if (jointRanges != null)
      {
        foreach (JointRange jrp in jointRanges)
        {
          ListViewItem lvi = new ListViewItem(string.Format("J{0}", jrp.JointID));
          lvi.SubItems.Add(jrp.LowerLimit.ToString("F5", CultureInfo.InvariantCulture));
          lvi.SubItems.Add("");
          lvi.SubItems.Add(jrp.UpperLimit.ToString("F5", CultureInfo.InvariantCulture));
          // GuiUpdate reads the limits and the joint ID back from Tag on every tick.
          lvi.Tag = jrp;
          lsvJointRange.Items.Add(lvi);
        }
        StartUpdateTimer();
      }
    }
    catch (Exception ex)
    {
      ExceptionHandler.ReThrowException(this, MethodBase.GetCurrentMethod().Name, ex);
    }
  }

  /// <summary>
  /// Appends one parameter/value row to the general-tab parameter list, in call order.
  /// </summary>
  private void AddParameter(string parameter, string value)
  {
    try
    {
      ListViewItem lvi = new ListViewItem(parameter);
      lvi.SubItems.Add(value);
      lsvZoneData.Items.Add(lvi);
    }
    catch (Exception ex)
    {
      ExceptionHandler.ReThrowException(this, MethodBase.GetCurrentMethod().Name, ex);
    }
  }

  /// <summary>
  /// Only joint IDs 7, 8 and 9 are read, from external axes a, b and c. Any other ID yields 0, so
  /// such a row always shows 0.000 and is judged against its limits with 0.
  /// </summary>
  private double GetJointValue(int jointNo, JointTarget joint)
  {
    switch (jointNo)
    {
      case 7: return joint.ExtAx.Eax_a;
      case 8: return joint.ExtAx.Eax_b;
      case 9: return joint.ExtAx.Eax_c;
      default: return 0;
    }
  }

  #endregion

  #region IDisposable

  /// <summary>
  /// Maps the drawn zone's safety status to the LED states added in InitializeComponent:
  /// Deactivated to state 0, Activated to state 1, Violated to state 2. Index -1 is used when no
  /// drawn zone is known. Any other status leaves the LED unchanged.
  /// </summary>
  private void UpdateZoneStatus()
  {
    if (_drawActiveZone != null)
    {
      switch (this._drawActiveZone.SafetyStatus)
      {
        case SafetyZoneStatus.Activated:
          picLEDZoneStatus.SelectedStateIndex = 1;
          break;
        case SafetyZoneStatus.Deactivated:
          picLEDZoneStatus.SelectedStateIndex = 0;
          break;
        case SafetyZoneStatus.Violated:
          picLEDZoneStatus.SelectedStateIndex = 2;
          // A violation also refreshes the active-tool tab.
          ShowActiveTool();
          break;
      }
    }
    else
    {
      picLEDZoneStatus.SelectedStateIndex = -1;
    }
  }

  /// <summary>
  /// Executes the desired cleanup tasks after the form has exited 
  /// its event-handling loop.
  /// </summary>
  /// <param name="disposing">If true, released all managed and 
  /// unmanaged resources.</param>
  protected override void Dispose( bool disposing )
  {
    // Cleanup runs only once; later calls skip it, base.Dispose included.
    if (!IsDisposed)
    {
      if (disposing)
      {
        try
        {
          // Stopping the timer first keeps ticks from reaching a form that is being torn down.
          StopUpdateTimer();
          // Pending description edits that were not saved on the way out through mnuBack are saved
          // here. A failure is reported and disposal continues.
          if (this._bDescriptionsChanged)
          {
            try
            {
              this._bDescriptionsChanged = false;
              _safetyCtrl.SaveToolZoneDescription();
            }
            catch (Exception ec)
            {
              ExceptionHandler.HandleException(this, MethodBase.GetCurrentMethod().Name, ec);
            }
          }

          if (alphaPad1 != null)
          {
            alphaPad1.Dispose();
            alphaPad1 = null;
          }
          // Dropping the controller reference makes Activate and Deactivate skip their event
          // wiring after disposal.
          _safetyCtrl = null;
        }
        catch (Exception ex)
        {
          ExceptionHandler.HandleException(this, MethodBase.GetCurrentMethod().Name, ex);
        }
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
  }
  #endregion

  #region Windows Form Designer generated code
  /// <summary>
  /// This method is required for Windows Forms designer support.
  /// Do not change the method contents inside the source code editor.
  /// </summary>
  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewToolZoneData));
    DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject sttSafeStatus0 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(0);
    DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject sttSafeStatus1 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(1);
    DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject sttSafeStatus2 = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(2);
    DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject stuSafeStatus = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(null);
    this.tabControl1 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TabControl();
    this.tabGeneral = new DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage();
    this.grpZoneDefinition = new DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox();
    this.lsvToolPositions = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
    this.colIndex = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
    this.colX_Value = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
    this.colY_Value = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
    this.lblZoneName1 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
    this.grpZoneHeight = new DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox();
    this.lblHeightUnit3 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
    this.lblHeightUnit2 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
    this.lblHeightUnit1 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
    this.panHeightDivider = new System.Windows.Forms.Panel();
    this.txtZoneHeight = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
    this.txtZoneLowerZ = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
    this.lblZoneHeight = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
    this.txtZoneUpperZ = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
    this.lblZoneLowerZ = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
    this.lblZoneUpperZ = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
    this.grpParameter = new DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox();
    this.lsvZoneData = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
    this.colParameter = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
    this.colValue = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
    this.tabAdvanced = new DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage();
    this.lblZoneName2 = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
    this.grpJointRange = new DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox();
    this.lsvJointRange = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
    this.colRange_Joint = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
    this.colRange_LowerLimit = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
    this.colCurValue = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
    this.colRange_UpperLimit = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
    this.imlJointRangeLED = new System.Windows.Forms.ImageList();
    this.grpToolOrientation = new DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox();
    this.lsvToolOrientation = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
    this.colTOS_Vector = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
    this.colTOS_X = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
    this.colTOS_Y = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
    this.colTOS_Z = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
    this.colTOS_Tolerance = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
    this.tabActiveTool = new DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage();
    this.lblZoneStatus = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
    this.picLEDZoneStatus = new DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox();
    this.mnuPreviousZone = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
    this.mnuNextZone = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
    this.mnuBack = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
    this.mnuZoneName = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
    this.alphaPad1 = new DRAVEVIO.Robotics.Tps.Windows.Forms.AlphaPad();
    this.tabControl1.SuspendLayout();
    this.tabGeneral.SuspendLayout();
    this.grpZoneDefinition.SuspendLayout();
    this.grpZoneHeight.SuspendLayout();
    this.grpParameter.SuspendLayout();
    this.tabAdvanced.SuspendLayout();
    this.grpJointRange.SuspendLayout();
    this.grpToolOrientation.SuspendLayout();
    this.SuspendLayout();
    // 
    // tabControl1
    // 
    this.tabControl1.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.tabControl1.Controls.Add(this.tabActiveTool);
    this.tabControl1.Controls.Add(this.tabAdvanced);
    this.tabControl1.Controls.Add(this.tabGeneral);
    this.tabControl1.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
    this.tabControl1.ImageList = null;
    this.tabControl1.Location = new System.Drawing.Point(3, 31);
    this.tabControl1.SelectedIndex = 2;
    this.tabControl1.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.tabControl1.Size = new System.Drawing.Size(634, 310);
    this.tabControl1.TabIndex = 2;
    this.tabControl1.TabPages.Add(this.tabGeneral);
    this.tabControl1.TabPages.Add(this.tabAdvanced);
    this.tabControl1.TabPages.Add(this.tabActiveTool);
    // 
    // tabGeneral
    // 
    this.tabGeneral.Controls.Add(this.grpZoneDefinition);
    this.tabGeneral.Controls.Add(this.lblZoneName1);
    this.tabGeneral.Controls.Add(this.grpZoneHeight);
    this.tabGeneral.Controls.Add(this.grpParameter);
    this.tabGeneral.ImageIndex = -1;
    this.tabGeneral.Location = new System.Drawing.Point(0, 40);
    this.tabGeneral.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.tabGeneral.Size = new System.Drawing.Size(634, 270);
    this.tabGeneral.TabIndex = 1;
    this.tabGeneral.Text = "General data";
    // 
    // grpZoneDefinition
    // 
    this.grpZoneDefinition.Controls.Add(this.lsvToolPositions);
    this.grpZoneDefinition.HorizontalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.HorAlign.Center;
    this.grpZoneDefinition.LineStyle = DRAVEVIO.Robotics.Tps.Windows.Forms.LineStyle.CutCorners;
    this.grpZoneDefinition.Location = new System.Drawing.Point(280, 33);
    this.grpZoneDefinition.Name = "grpZoneDefinition";
    this.grpZoneDefinition.Size = new System.Drawing.Size(210, 236);
    this.grpZoneDefinition.Title = "Zone definition";
    this.grpZoneDefinition.VerticalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.VerAlign.Middle;
    // 
    // lsvToolPositions
    // 
    this.lsvToolPositions.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.lsvToolPositions.Columns.Add(this.colIndex);
    this.lsvToolPositions.Columns.Add(this.colX_Value);
    this.lsvToolPositions.Columns.Add(this.colY_Value);
    this.lsvToolPositions.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
    this.lsvToolPositions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
    this.lsvToolPositions.ItemHeigth = 23;
    this.lsvToolPositions.ListViewItemFont = 12F;
    this.lsvToolPositions.listviewLoactionWidth = 0;
    this.lsvToolPositions.Location = new System.Drawing.Point(5, 23);
    this.lsvToolPositions.Scrollable = false;
    this.lsvToolPositions.ScrollButtonSize = DRAVEVIO.Robotics.Tps.Windows.Forms.ScrollImageSize.Medium;
    this.lsvToolPositions.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.lsvToolPositions.Size = new System.Drawing.Size(200, 210);
    this.lsvToolPositions.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
    this.lsvToolPositions.TabIndex = 1;
    this.lsvToolPositions.TopItemIndex = 0;
    this.lsvToolPositions.View = System.Windows.Forms.View.Details;
    // 
    // colIndex
    // 
    this.colIndex.HeaderSorter = null;
    this.colIndex.Text = "ID";
    this.colIndex.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.colIndex.Width = 25;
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
    // lblZoneName1
    // 
    this.lblZoneName1.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.lblZoneName1.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font14b;
    this.lblZoneName1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(192)))));
    this.lblZoneName1.Location = new System.Drawing.Point(14, 1);
    this.lblZoneName1.Multiline = true;
    this.lblZoneName1.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.lblZoneName1.Size = new System.Drawing.Size(399, 29);
    this.lblZoneName1.TabIndex = 19;
    this.lblZoneName1.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
    this.lblZoneName1.Title = "Tool Zone: STZ1";
    // 
    // grpZoneHeight
    // 
    this.grpZoneHeight.Controls.Add(this.lblHeightUnit3);
    this.grpZoneHeight.Controls.Add(this.lblHeightUnit2);
    this.grpZoneHeight.Controls.Add(this.lblHeightUnit1);
    this.grpZoneHeight.Controls.Add(this.panHeightDivider);
    this.grpZoneHeight.Controls.Add(this.txtZoneHeight);
    this.grpZoneHeight.Controls.Add(this.txtZoneLowerZ);
    this.grpZoneHeight.Controls.Add(this.lblZoneHeight);
    this.grpZoneHeight.Controls.Add(this.txtZoneUpperZ);
    this.grpZoneHeight.Controls.Add(this.lblZoneLowerZ);
    this.grpZoneHeight.Controls.Add(this.lblZoneUpperZ);
    this.grpZoneHeight.HorizontalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.HorAlign.Center;
    this.grpZoneHeight.LineStyle = DRAVEVIO.Robotics.Tps.Windows.Forms.LineStyle.Regular;
    this.grpZoneHeight.Location = new System.Drawing.Point(502, 33);
    this.grpZoneHeight.Name = "grpZoneHeight";
    this.grpZoneHeight.Size = new System.Drawing.Size(120, 234);
    this.grpZoneHeight.Title = "Zone height";
    this.grpZoneHeight.VerticalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.VerAlign.Middle;
    // 
    // lblHeightUnit3
    // 
    this.lblHeightUnit3.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.lblHeightUnit3.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
    this.lblHeightUnit3.Location = new System.Drawing.Point(90, 190);
    this.lblHeightUnit3.Multiline = true;
    this.lblHeightUnit3.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.lblHeightUnit3.Size = new System.Drawing.Size(28, 20);
    this.lblHeightUnit3.TabIndex = 14;
    this.lblHeightUnit3.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
    this.lblHeightUnit3.Title = "mm";
    // 
    // lblHeightUnit2
    // 
    this.lblHeightUnit2.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.lblHeightUnit2.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
    this.lblHeightUnit2.Location = new System.Drawing.Point(90, 106);
    this.lblHeightUnit2.Multiline = true;
    this.lblHeightUnit2.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.lblHeightUnit2.Size = new System.Drawing.Size(28, 20);
    this.lblHeightUnit2.TabIndex = 13;
    this.lblHeightUnit2.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
    this.lblHeightUnit2.Title = "mm";
    // 
    // lblHeightUnit1
    // 
    this.lblHeightUnit1.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.lblHeightUnit1.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
    this.lblHeightUnit1.Location = new System.Drawing.Point(90, 50);
    this.lblHeightUnit1.Multiline = true;
    this.lblHeightUnit1.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.lblHeightUnit1.Size = new System.Drawing.Size(28, 20);
    this.lblHeightUnit1.TabIndex = 12;
    this.lblHeightUnit1.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
    this.lblHeightUnit1.Title = "mm";
    // 
    // panHeightDivider
    // 
    this.panHeightDivider.BackColor = System.Drawing.Color.Black;
    this.panHeightDivider.Location = new System.Drawing.Point(13, 150);
    this.panHeightDivider.Name = "panHeightDivider";
    this.panHeightDivider.Size = new System.Drawing.Size(94, 2);
    // 
    // txtZoneHeight
    // 
    this.txtZoneHeight.BackColor = System.Drawing.Color.Gainsboro;
    this.txtZoneHeight.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.txtZoneHeight.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
    this.txtZoneHeight.Location = new System.Drawing.Point(13, 190);
    this.txtZoneHeight.Multiline = true;
    this.txtZoneHeight.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.txtZoneHeight.Size = new System.Drawing.Size(80, 20);
    this.txtZoneHeight.TabIndex = 10;
    this.txtZoneHeight.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
    this.txtZoneHeight.Title = "5000.0";
    // 
    // txtZoneLowerZ
    // 
    this.txtZoneLowerZ.BackColor = System.Drawing.Color.Gainsboro;
    this.txtZoneLowerZ.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.txtZoneLowerZ.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
    this.txtZoneLowerZ.Location = new System.Drawing.Point(13, 106);
    this.txtZoneLowerZ.Multiline = true;
    this.txtZoneLowerZ.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.txtZoneLowerZ.Size = new System.Drawing.Size(80, 20);
    this.txtZoneLowerZ.TabIndex = 9;
    this.txtZoneLowerZ.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
    this.txtZoneLowerZ.Title = "-30.0";
    // 
    // lblZoneHeight
    // 
    this.lblZoneHeight.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.lblZoneHeight.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
    this.lblZoneHeight.Location = new System.Drawing.Point(13, 168);
    this.lblZoneHeight.Multiline = true;
    this.lblZoneHeight.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.lblZoneHeight.Size = new System.Drawing.Size(80, 16);
    this.lblZoneHeight.TabIndex = 2;
    this.lblZoneHeight.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
    this.lblZoneHeight.Title = "Height";
    // 
    // txtZoneUpperZ
    // 
    this.txtZoneUpperZ.BackColor = System.Drawing.Color.Gainsboro;
    this.txtZoneUpperZ.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.txtZoneUpperZ.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
    this.txtZoneUpperZ.Location = new System.Drawing.Point(13, 50);
    this.txtZoneUpperZ.Multiline = true;
    this.txtZoneUpperZ.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.txtZoneUpperZ.Size = new System.Drawing.Size(80, 20);
    this.txtZoneUpperZ.TabIndex = 8;
    this.txtZoneUpperZ.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
    this.txtZoneUpperZ.Title = "-4970.00";
    // 
    // lblZoneLowerZ
    // 
    this.lblZoneLowerZ.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.lblZoneLowerZ.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
    this.lblZoneLowerZ.Location = new System.Drawing.Point(13, 84);
    this.lblZoneLowerZ.Multiline = true;
    this.lblZoneLowerZ.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.lblZoneLowerZ.Size = new System.Drawing.Size(80, 16);
    this.lblZoneLowerZ.TabIndex = 1;
    this.lblZoneLowerZ.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
    this.lblZoneLowerZ.Title = "Lower";
    // 
    // lblZoneUpperZ
    // 
    this.lblZoneUpperZ.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.lblZoneUpperZ.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
    this.lblZoneUpperZ.Location = new System.Drawing.Point(13, 28);
    this.lblZoneUpperZ.Multiline = true;
    this.lblZoneUpperZ.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.lblZoneUpperZ.Size = new System.Drawing.Size(80, 16);
    this.lblZoneUpperZ.TabIndex = 0;
    this.lblZoneUpperZ.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
    this.lblZoneUpperZ.Title = "Upper";
    // 
    // grpParameter
    // 
    this.grpParameter.Controls.Add(this.lsvZoneData);
    this.grpParameter.HorizontalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.HorAlign.Center;
    this.grpParameter.LineStyle = DRAVEVIO.Robotics.Tps.Windows.Forms.LineStyle.CutCorners;
    this.grpParameter.Location = new System.Drawing.Point(8, 33);
    this.grpParameter.Name = "grpParameter";
    this.grpParameter.Size = new System.Drawing.Size(258, 234);
    this.grpParameter.Title = "Zone parameter";
    this.grpParameter.VerticalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.VerAlign.Middle;
    // 
    // lsvZoneData
    // 
    this.lsvZoneData.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.lsvZoneData.Columns.Add(this.colParameter);
    this.lsvZoneData.Columns.Add(this.colValue);
    this.lsvZoneData.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
    this.lsvZoneData.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
    this.lsvZoneData.ItemHeigth = 29;
    this.lsvZoneData.ListViewItemFont = 12F;
    this.lsvZoneData.listviewLoactionWidth = 0;
    this.lsvZoneData.Location = new System.Drawing.Point(4, 21);
    this.lsvZoneData.Scrollable = false;
    this.lsvZoneData.ScrollButtonSize = DRAVEVIO.Robotics.Tps.Windows.Forms.ScrollImageSize.Medium;
    this.lsvZoneData.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.lsvZoneData.Size = new System.Drawing.Size(251, 210);
    this.lsvZoneData.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
    this.lsvZoneData.TabIndex = 2;
    this.lsvZoneData.TopItemIndex = 0;
    this.lsvZoneData.View = System.Windows.Forms.View.Details;
    // 
    // colParameter
    // 
    this.colParameter.HeaderSorter = null;
    this.colParameter.Text = "Parameter";
    this.colParameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
    this.colParameter.Width = 130;
    // 
    // colValue
    // 
    this.colValue.HeaderSorter = null;
    this.colValue.Text = "Value";
    this.colValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
    this.colValue.Width = 110;
    // 
    // tabAdvanced
    // 
    this.tabAdvanced.Controls.Add(this.lblZoneName2);
    this.tabAdvanced.Controls.Add(this.grpJointRange);
    this.tabAdvanced.Controls.Add(this.grpToolOrientation);
    this.tabAdvanced.ImageIndex = -1;
    this.tabAdvanced.Location = new System.Drawing.Point(0, 40);
    this.tabAdvanced.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.tabAdvanced.Size = new System.Drawing.Size(634, 270);
    this.tabAdvanced.TabIndex = 2;
    this.tabAdvanced.Text = "Advanced zone data";
    // 
    // lblZoneName2
    // 
    this.lblZoneName2.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.lblZoneName2.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font14b;
    this.lblZoneName2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(192)))));
    this.lblZoneName2.Location = new System.Drawing.Point(3, 3);
    this.lblZoneName2.Multiline = true;
    this.lblZoneName2.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.lblZoneName2.Size = new System.Drawing.Size(529, 29);
    this.lblZoneName2.TabIndex = 20;
    this.lblZoneName2.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
    this.lblZoneName2.Title = "Tool Zone: STZ1";
    // 
    // grpJointRange
    // 
    this.grpJointRange.Controls.Add(this.lsvJointRange);
    this.grpJointRange.HorizontalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.HorAlign.Center;
    this.grpJointRange.LineStyle = DRAVEVIO.Robotics.Tps.Windows.Forms.LineStyle.CutCorners;
    this.grpJointRange.Location = new System.Drawing.Point(3, 150);
    this.grpJointRange.Name = "grpJointRange";
    this.grpJointRange.Size = new System.Drawing.Size(628, 120);
    this.grpJointRange.Title = "Joint range supervision";
    this.grpJointRange.VerticalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.VerAlign.Middle;
    // 
    // lsvJointRange
    // 
    this.lsvJointRange.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.lsvJointRange.Columns.Add(this.colRange_Joint);
    this.lsvJointRange.Columns.Add(this.colRange_LowerLimit);
    this.lsvJointRange.Columns.Add(this.colCurValue);
    this.lsvJointRange.Columns.Add(this.colRange_UpperLimit);
    this.lsvJointRange.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
    this.lsvJointRange.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
    this.lsvJointRange.ItemHeigth = 22;
    this.lsvJointRange.ListViewItemFont = 12F;
    this.lsvJointRange.listviewLoactionWidth = 0;
    this.lsvJointRange.Location = new System.Drawing.Point(72, 25);
    this.lsvJointRange.Scrollable = false;
    this.lsvJointRange.ScrollButtonSize = DRAVEVIO.Robotics.Tps.Windows.Forms.ScrollImageSize.Medium;
    this.lsvJointRange.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.lsvJointRange.Size = new System.Drawing.Size(532, 92);
    this.lsvJointRange.SmallImageList = this.imlJointRangeLED;
    this.lsvJointRange.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
    this.lsvJointRange.TabIndex = 0;
    this.lsvJointRange.TopItemIndex = 0;
    this.lsvJointRange.View = System.Windows.Forms.View.Details;
    // 
    // colRange_Joint
    // 
    this.colRange_Joint.HeaderSorter = null;
    this.colRange_Joint.Text = "Joint ID";
    this.colRange_Joint.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.colRange_Joint.Width = 100;
    // 
    // colRange_LowerLimit
    // 
    this.colRange_LowerLimit.HeaderSorter = null;
    this.colRange_LowerLimit.Text = "Lower limit";
    this.colRange_LowerLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.colRange_LowerLimit.Width = 140;
    // 
    // colCurValue
    // 
    this.colCurValue.HeaderSorter = null;
    this.colCurValue.Text = "Current value";
    this.colCurValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.colCurValue.Width = 140;
    // 
    // colRange_UpperLimit
    // 
    this.colRange_UpperLimit.HeaderSorter = null;
    this.colRange_UpperLimit.Text = "Upper limit";
    this.colRange_UpperLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.colRange_UpperLimit.Width = 140;
    // 
    // imlJointRangeLED
    // 
    this.imlJointRangeLED.ImageSize = new System.Drawing.Size(20, 20);
    this.imlJointRangeLED.Images.Clear();
    this.imlJointRangeLED.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
    this.imlJointRangeLED.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
    // 
    // grpToolOrientation
    // 
    this.grpToolOrientation.Controls.Add(this.lsvToolOrientation);
    this.grpToolOrientation.HorizontalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.HorAlign.Center;
    this.grpToolOrientation.LineStyle = DRAVEVIO.Robotics.Tps.Windows.Forms.LineStyle.CutCorners;
    this.grpToolOrientation.Location = new System.Drawing.Point(3, 38);
    this.grpToolOrientation.Name = "grpToolOrientation";
    this.grpToolOrientation.Size = new System.Drawing.Size(628, 110);
    this.grpToolOrientation.Title = "Tool orientation supervision";
    this.grpToolOrientation.VerticalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.VerAlign.Middle;
    // 
    // lsvToolOrientation
    // 
    this.lsvToolOrientation.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.lsvToolOrientation.Columns.Add(this.colTOS_Vector);
    this.lsvToolOrientation.Columns.Add(this.colTOS_X);
    this.lsvToolOrientation.Columns.Add(this.colTOS_Y);
    this.lsvToolOrientation.Columns.Add(this.colTOS_Z);
    this.lsvToolOrientation.Columns.Add(this.colTOS_Tolerance);
    this.lsvToolOrientation.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
    this.lsvToolOrientation.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
    this.lsvToolOrientation.ItemHeigth = 22;
    this.lsvToolOrientation.ListViewItemFont = 12F;
    this.lsvToolOrientation.listviewLoactionWidth = 0;
    this.lsvToolOrientation.Location = new System.Drawing.Point(75, 25);
    this.lsvToolOrientation.Scrollable = false;
    this.lsvToolOrientation.ScrollButtonSize = DRAVEVIO.Robotics.Tps.Windows.Forms.ScrollImageSize.Medium;
    this.lsvToolOrientation.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.lsvToolOrientation.Size = new System.Drawing.Size(529, 75);
    this.lsvToolOrientation.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
    this.lsvToolOrientation.TabIndex = 0;
    this.lsvToolOrientation.TopItemIndex = 0;
    this.lsvToolOrientation.View = System.Windows.Forms.View.Details;
    // 
    // colTOS_Vector
    // 
    this.colTOS_Vector.HeaderSorter = null;
    this.colTOS_Vector.Text = "Vector";
    this.colTOS_Vector.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.colTOS_Vector.Width = 100;
    // 
    // colTOS_X
    // 
    this.colTOS_X.HeaderSorter = null;
    this.colTOS_X.Text = "X";
    this.colTOS_X.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.colTOS_X.Width = 100;
    // 
    // colTOS_Y
    // 
    this.colTOS_Y.HeaderSorter = null;
    this.colTOS_Y.Text = "Y";
    this.colTOS_Y.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.colTOS_Y.Width = 100;
    // 
    // colTOS_Z
    // 
    this.colTOS_Z.HeaderSorter = null;
    this.colTOS_Z.Text = "Z";
    this.colTOS_Z.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.colTOS_Z.Width = 100;
    // 
    // colTOS_Tolerance
    // 
    this.colTOS_Tolerance.HeaderSorter = null;
    this.colTOS_Tolerance.Text = "Tolerance";
    this.colTOS_Tolerance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.colTOS_Tolerance.Width = 110;
    // 
    // tabActiveTool
    // 
    this.tabActiveTool.ImageIndex = -1;
    this.tabActiveTool.Location = new System.Drawing.Point(0, 40);
    this.tabActiveTool.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.tabActiveTool.Size = new System.Drawing.Size(634, 270);
    this.tabActiveTool.TabIndex = 3;
    this.tabActiveTool.Text = "Active tool";
    // 
    // lblZoneStatus
    // 
    this.lblZoneStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.lblZoneStatus.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
    this.lblZoneStatus.Location = new System.Drawing.Point(430, 1);
    this.lblZoneStatus.Multiline = true;
    this.lblZoneStatus.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.lblZoneStatus.Size = new System.Drawing.Size(176, 21);
    this.lblZoneStatus.TabIndex = 30;
    this.lblZoneStatus.TextAlignment = System.Drawing.ContentAlignment.TopRight;
    this.lblZoneStatus.Title = "Safety status";
    // 
    // picLEDZoneStatus
    // 
    this.picLEDZoneStatus.AllowMultipleStates = true;
    this.picLEDZoneStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
    this.picLEDZoneStatus.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
    this.picLEDZoneStatus.Image = ((System.Drawing.Image)(resources.GetObject("picLEDZoneStatus.Image")));
    this.picLEDZoneStatus.Location = new System.Drawing.Point(610, 1);
    this.picLEDZoneStatus.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.picLEDZoneStatus.Size = new System.Drawing.Size(21, 21);
    this.picLEDZoneStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
    sttSafeStatus0.Add("Image", ((System.Drawing.Bitmap)(resources.GetObject("picLEDZoneStatus.States"))));
    sttSafeStatus1.Add("Image", ((System.Drawing.Bitmap)(resources.GetObject("picLEDZoneStatus.States1"))));
    sttSafeStatus2.Add("Image", ((System.Drawing.Bitmap)(resources.GetObject("picLEDZoneStatus.States2"))));
    this.picLEDZoneStatus.States.Add(sttSafeStatus0);
    this.picLEDZoneStatus.States.Add(sttSafeStatus1);
    this.picLEDZoneStatus.States.Add(sttSafeStatus2);
    this.picLEDZoneStatus.TabIndex = 29;
    stuSafeStatus.Add("Image", ((System.Drawing.Bitmap)(resources.GetObject("picLEDZoneStatus.UndefinedState"))));
    this.picLEDZoneStatus.UndefinedState = stuSafeStatus;
    // 
    // mnuPreviousZone
    // 
    this.mnuPreviousZone.Checked = false;
    this.mnuPreviousZone.DockToRight = false;
    this.mnuPreviousZone.Enabled = true;
    this.mnuPreviousZone.Image = null;
    this.mnuPreviousZone.ImageSelected = null;
    this.mnuPreviousZone.Index = 0;
    this.mnuPreviousZone.Pressed = false;
    this.mnuPreviousZone.Text = "< Zone ";
    this.mnuPreviousZone.Width = 128;
    // 
    // mnuNextZone
    // 
    this.mnuNextZone.Checked = false;
    this.mnuNextZone.DockToRight = false;
    this.mnuNextZone.Enabled = true;
    this.mnuNextZone.Image = null;
    this.mnuNextZone.ImageSelected = null;
    this.mnuNextZone.Index = 1;
    this.mnuNextZone.Pressed = false;
    this.mnuNextZone.Text = "Zone >";
    this.mnuNextZone.Width = 128;
    // 
    // mnuBack
    // 
    this.mnuBack.Checked = false;
    this.mnuBack.DockToRight = true;
    this.mnuBack.Enabled = true;
    this.mnuBack.Image = ((System.Drawing.Image)(resources.GetObject("mnuBack.Image")));
    this.mnuBack.ImageSelected = null;
    this.mnuBack.Index = 3;
    this.mnuBack.Pressed = false;
    this.mnuBack.Width = 128;
    // 
    // mnuZoneName
    // 
    this.mnuZoneName.Checked = false;
    this.mnuZoneName.DockToRight = true;
    this.mnuZoneName.Enabled = true;
    this.mnuZoneName.Image = null;
    this.mnuZoneName.ImageSelected = null;
    this.mnuZoneName.Index = 2;
    this.mnuZoneName.Pressed = false;
    this.mnuZoneName.Text = "Edit zone name";
    this.mnuZoneName.Width = 128;
    // 
    // alphaPad1
    // 
    this.alphaPad1.ControlBorderStyle = System.Windows.Forms.BorderStyle.None;
    this.alphaPad1.EnableStringSelectorMenuItem = true;
    this.alphaPad1.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
    this.alphaPad1.FormAppearance = false;
    this.alphaPad1.Icon = null;
    this.alphaPad1.SelectedText = "";
    this.alphaPad1.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
    this.alphaPad1.Size = new System.Drawing.Size(639, 390);
    this.alphaPad1.TabIndex = 0;
    // 
    // ViewToolZoneData
    // 
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
    this.Controls.Add(this.lblZoneStatus);
    this.Controls.Add(this.picLEDZoneStatus);
    this.Controls.Add(this.tabControl1);
    this.MainMenu.MenuItems.Add(this.mnuPreviousZone);
    this.MainMenu.MenuItems.Add(this.mnuNextZone);
    this.MainMenu.MenuItems.Add(this.mnuZoneName);
    this.MainMenu.MenuItems.Add(this.mnuBack);
    this.Size = new System.Drawing.Size(640, 390);
    this.Controls.SetChildIndex(this.tabControl1, 0);
    this.Controls.SetChildIndex(this.picLEDZoneStatus, 0);
    this.Controls.SetChildIndex(this.lblZoneStatus, 0);
    this.tabControl1.ResumeLayout(false);
    this.tabGeneral.ResumeLayout(false);
    this.grpZoneDefinition.ResumeLayout(false);
    this.grpZoneHeight.ResumeLayout(false);
    this.grpParameter.ResumeLayout(false);
    this.tabAdvanced.ResumeLayout(false);
    this.grpJointRange.ResumeLayout(false);
    this.grpToolOrientation.ResumeLayout(false);
    this.ResumeLayout(false);

}
  #endregion

  #region ITpsViewActivation Members

  /// <summary>
  /// Subscribes to tool-activation and safety-status events and refreshes the parts they drive.
  /// Repeated calls without Deactivate attach the handlers again, so calls should alternate with
  /// Deactivate.
  /// </summary>
  public void Activate()
  {
    try
    {
      if (_safetyCtrl != null)
      {
        _safetyCtrl.ToolActivationChanged += new EventHandler(_safetyCtrl_ToolActivationChanged);
        this.ShowActiveTool();
      }

      if (this._drawToolZones != null)
      {
        _drawToolZones.SafetyStatusChanged += new EventHandler(_drawToolZones_SafetyStatusChanged);
        UpdateZoneStatus();
      }
      // The timer only restarts if joint-range rows exist, i.e. the current zone has a range list.
      if (lsvJointRange.Items.Count > 0)
      {
        StartUpdateTimer();
      }
    }
    catch (Exception ex)
    {
      ExceptionHandler.HandleException(this, MethodBase.GetCurrentMethod().Name, ex);
    }  
  }

  /// <summary>
  /// Reverses Activate: stops the timer, then removes both handlers. Removing works with a new
  /// delegate because delegates to the same method on the same instance compare equal.
  /// </summary>
  public void Deactivate()
  {
    try
    {
      StopUpdateTimer();
      if (_safetyCtrl != null)
      {
        _safetyCtrl.ToolActivationChanged -= new EventHandler(_safetyCtrl_ToolActivationChanged);
      }

      if (this._drawToolZones != null)
      {
        _drawToolZones.SafetyStatusChanged -= new EventHandler(_drawToolZones_SafetyStatusChanged);
      }
    }
    catch (Exception ex)
    {
      ExceptionHandler.HandleException(this, MethodBase.GetCurrentMethod().Name, ex);
    }
  }

  #endregion

  #region Local_fields
  /// <summary>
  /// Value labels of the zone-height group, filled with invariant-culture numbers by the Show
  /// methods.
  /// </summary>
  private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtZoneHeight;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtZoneLowerZ;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel txtZoneUpperZ;
  
  private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblZoneHeight;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblZoneLowerZ;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblZoneUpperZ;
  /// <summary>
  /// Heading on the general tab; its text is copied to lblZoneName2 for the advanced tab.
  /// </summary>
  private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblZoneName1;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblZoneName2;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblHeightUnit1;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblHeightUnit3;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblHeightUnit2;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel lblZoneStatus;

  private DRAVEVIO.Robotics.Tps.Windows.Forms.ListView lsvToolPositions;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ListView lsvZoneData;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ListView lsvToolOrientation;
  /// <summary>
  /// Each row's Tag holds its JointRange, and column 2 holds the live value written by GuiUpdate.
  /// </summary>
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ListView lsvJointRange;


  private DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox grpZoneHeight;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox grpParameter;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox grpZoneDefinition;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox grpToolOrientation;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox grpJointRange;
  
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colIndex;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colX_Value;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colY_Value;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colTOS_Vector;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colTOS_X;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colTOS_Y;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colTOS_Z;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colTOS_Tolerance;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colRange_Joint;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colRange_LowerLimit;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colRange_UpperLimit;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colParameter;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colValue;

  /// <summary>
  /// Multi-state LED whose state index is set by UpdateZoneStatus.
  /// </summary>
  private DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox picLEDZoneStatus;
  /// <summary>
  /// Holds the two row images chosen by GuiUpdate through ImageIndex 0 and 1.
  /// </summary>
  private System.Windows.Forms.ImageList imlJointRangeLED;
  private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader colCurValue;

  /// <summary>
  /// Disposed in Dispose when it is not null.
  /// </summary>
  private System.ComponentModel.IContainer components;

  // Active tool's data.
  private TpsCtrlToolData _panToolData;

  /// <summary>
  /// Drawn-zone collection given to the constructor. Its SafetyStatusChanged event drives the LED,
  /// and GetDrawZone maps a zone ID to the zone shown.
  /// </summary>
  private DrawToolZones _drawToolZones;

  /// <summary>
  /// Drawn zone that matches the zone on screen. It is replaced by each Show method when drawn
  /// zones exist, and it filters status events.
  /// </summary>
  private DrawZone _drawActiveZone;

  /// <summary>
  /// Null whenever no periodic joint update is running; StartUpdateTimer and StopUpdateTimer rely
  /// on this.
  /// </summary>
  private System.Threading.Timer _timUpdateJointRange;
  #endregion
  }
}
