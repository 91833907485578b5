// Stand-in for the teach-pendant host's control panel: its safety controller page.
using System.Drawing;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.ControlPanel
{
    /// <summary>The control panel's safety controller page: a view showing its title, with Close.</summary>
    public class TpsControlPanelPosSafeCtrl : TpsForm
    {
        public TpsControlPanelPosSafeCtrl()
        {
            Text = "Safety controller";
            Controls.Add(new System.Windows.Forms.Label
            {
                Text = "Safety controller configuration is done in the host's control panel.",
                Font = TpsFont.Font10,
                Bounds = new Rectangle(10, TitleHeight + 20, 620, 40)
            });
            MenuItem close = new MenuItem("Close") { DockToRight = true };
            close.Click += delegate { CloseMe(); };
            MainMenu.MenuItems.Add(close);
        }
    }
}
