// Stand-in for the teach-pendant host's part of the start: loads the view named by its start
// panel attribute, installs and activates it in a 640 x 480 window, and tears it down on close.
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;

namespace DRAVEVIO.Robotics.Tps.Host
{
    public static class ViewHost
    {
        /// <summary>
        /// Creates the view of TpsViewSafeMove.dll in directory, calls Install and then Activate, and
        /// returns its window; null when Install reports that the start failed.
        /// </summary>
        public static Form Open(string directory)
        {
            TacStartPanelInfoAttribute info = null;
            foreach (Type t in Assembly.LoadFrom(Path.Combine(directory, "TpsViewSafeMove.dll")).GetTypes())
            {
                info = info ?? (TacStartPanelInfoAttribute)Attribute.GetCustomAttribute(t, typeof(TacStartPanelInfoAttribute));
            }
            Type viewType = Assembly.LoadFrom(Path.Combine(directory, info.AssemblyName)).GetType(info.TypeName, true);
            Control view = (Control)Activator.CreateInstance(viewType);

            Form window = new Form();
            window.Text = new TpsResourceManager(info.ResourceBaseName, TafAssembly.Load(info.ResourceAssembly)).GetString(info.TitleTextId);
            window.ClientSize = new Size(640, 480);
            window.FormBorderStyle = FormBorderStyle.FixedSingle;
            view.Dock = DockStyle.Fill;
            window.Controls.Add(view);
            window.Tag = view;

            if (!((ITpsViewSetup)view).Install(window, null))
            {
                ((ITpsViewSetup)view).Uninstall();
                window.Dispose();
                return null;
            }
            ((ITpsViewActivation)view).Activate();
            window.FormClosed += delegate { Close(window); };
            return window;
        }

        /// <summary>
        /// Calls Deactivate, Uninstall and Dispose on the view of window.
        /// </summary>
        public static void Close(Form window)
        {
            Control view = (Control)window.Tag;
            ((ITpsViewActivation)view).Deactivate();
            ((ITpsViewSetup)view).Uninstall();
            view.Dispose();
        }
    }
}
