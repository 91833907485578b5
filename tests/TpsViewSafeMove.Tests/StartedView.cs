using System;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Host;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace TpsViewSafeMove.Tests
{
    /// <summary>
    /// The view started as the host's launcher starts it, on a copy of the sample system; closing
    /// it runs Deactivate, Uninstall and Dispose.
    /// </summary>
    internal sealed class StartedView : IDisposable
    {
        public readonly string SystemDir;
        public readonly Form Window;

        /// <param name="prepare">Changes the copied system before the view starts.</param>
        public StartedView(Action<string> prepare = null)
        {
            SystemDir = TestSystem.Use();
            if (prepare != null)
                prepare(SystemDir);
            GTPUMessageBox.AutoAnswer = text => DialogResult.OK;
            Window = ViewHost.Open(AppDomain.CurrentDomain.BaseDirectory);
            Window.Show();
            Pump();
        }

        public TpsViewSafeMove View
        {
            get { return (TpsViewSafeMove)Window.Tag; }
        }

        /// <summary>Lets the window handle what is queued for it.</summary>
        public static void Pump()
        {
            for (int i = 0; i < 5; i++)
                Application.DoEvents();
        }

        /// <summary>A private field of a view.</summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>Calls a private method of a view, such as a click handler.</summary>
        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }

        public void Dispose()
        {
            Window.Close();
            Window.Dispose();
            GTPUMessageBox.AutoAnswer = null;
        }
    }
}
