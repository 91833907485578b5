using System;
using DRAVEVIO.Robotics.SafeMove;
using DRAVEVIO.Robotics.Tps.Resources;

namespace TpsViewSafeMove
{
	public partial class SafetyCtrl
	{
		/// <summary>
		/// Lists, for each safety input DI1..DI8, the supervision functions it activates:
		/// STZ zones, SAR and SST sets, STS and SAS. Input 99 (permanent) is not an input.
		/// </summary>
		private void SupervisionActivation()
		{
			try
			{
				SuperVision sv = _safetyConfig.SuperVision;
				if (sv == null)
				{
					return;
				}
				if (sv.STZ != null && sv.STZ.Zones != null)
				{
					foreach (ToolZoneSupervision.ZoneParameter zone in sv.STZ.Zones)
						AddActivation(_safetyInputActivation, zone.InputId, "STZ" + zone.ZoneID);
				}
				if (sv.SAR != null && sv.SAR.JointRangeValueSets != null)
				{
					foreach (JointRangeSupervision.JointRangeValueSet vset in sv.SAR.JointRangeValueSets)
						AddActivation(_safetyInputActivation, vset.InputId, "SAR" + vset.RangeId);
				}
				if (sv.SST != null && sv.SST.StandStillSets != null)
				{
					foreach (StandstillSupervision.StandStillSet sset in sv.SST.StandStillSets)
						AddActivation(_safetyInputActivation, sset.InputId, "SST" + sset.ValueSetID);
				}
				if (sv.STS != null)
				{
					AddActivation(_safetyInputActivation, sv.STS.InputId, "STS");
				}
				if (sv.SAS != null)
				{
					AddActivation(_safetyInputActivation, sv.SAS.InputId, "SAS");
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "SupervisionActivation", e);
			}
		}

		/// <summary>
		/// Lists, for each safety output DO1..DO8, the monitoring functions it reports:
		/// MTZ zones, MAR and MST sets.
		/// </summary>
		private void MonitoringActivation()
		{
			try
			{
				Monitoring mon = _safetyConfig.Monitoring;
				if (mon == null)
				{
					return;
				}
				if (mon.MTZ != null && mon.MTZ.Zones != null)
				{
					foreach (ToolZoneMonitor.ZoneParameter zone in mon.MTZ.Zones)
						AddActivation(_safetyOutputActivation, zone.OutputId, "MTZ" + zone.ZoneID);
				}
				if (mon.MAR != null && mon.MAR.JointRangeValueSets != null)
				{
					foreach (JointRangeMonitoring.JointRangeValueSet vset in mon.MAR.JointRangeValueSets)
						AddActivation(_safetyOutputActivation, vset.OutputId, "MAR" + vset.RangeId);
				}
				if (mon.MST != null && mon.MST.StandStillSets != null)
				{
					foreach (StandstillMonitoring.StandStillSet sset in mon.MST.StandStillSets)
						AddActivation(_safetyOutputActivation, sset.OutputId, "MST" + sset.ValueSetID);
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "MonitoringActivation", e);
			}
		}

		/// <summary>
		/// Appends a function name to the entry of signal number id (1..8), comma separated.
		/// </summary>
		private static void AddActivation(string[] activation, int id, string name)
		{
			if (id >= 1 && id <= 8)
			{
				activation[id] = string.IsNullOrEmpty(activation[id]) ? name : activation[id] + ", " + name;
			}
		}
	}
}
