// Stand-in for the teach-pendant host's part of the start: shows the view until its window closes.
using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Host
{
    internal static class Program
    {
        [STAThread]
        private static int Main()
        {
            Form window = ViewHost.Open(AppDomain.CurrentDomain.BaseDirectory);
            if (window == null)
            {
                return 1;
            }
            Application.Run(window);
            return 0;
        }
    }
}
