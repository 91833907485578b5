// Stand-in for the robot controller's low-level access: its safety controller (PSC) units.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.Controllers;

namespace DRAVEVIO.Robotics.Dcl
{
    public class PSCUnit
    {
        public int Id { get; set; }
    }

    public class Controller : IDisposable
    {
        private readonly RobotSystem _system;

        public Controller()
        {
            _system = RobotSystem.Open();
        }

        /// <summary>One unit per configuration file psc_user_{id}.sxml in internal/options/psc.</summary>
        public void GetPSCUnits(out PSCUnit[] units)
        {
            List<PSCUnit> list = new List<PSCUnit>();
            // This stub finds units from local files in the system folder; the real controller
            // asks the connected controller.
            string dir = Path.Combine(_system.Path, "internal", "options", "psc");
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir, "psc_user_*.sxml"))
                {
                    Match m = Regex.Match(Path.GetFileName(file), @"^psc_user_(\d+)\.sxml$");
                    if (m.Success)
                    {
                        list.Add(new PSCUnit { Id = int.Parse(m.Groups[1].Value) });
                    }
                }
            }
            list.Sort((a, b) => a.Id.CompareTo(b.Id));
            units = list.ToArray();
        }

        public void Dispose()
        {
        }
    }
}
