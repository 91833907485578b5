// Stand-in for the teach-pendant host's SDK: the view framework (setup and activation interfaces, start panel attributes, assembly loading).
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace DRAVEVIO.Robotics.Tps.Taf
{
    /// <summary>Set up and torn down by the host when a view starts and closes.</summary>
    public interface ITpsViewSetup
    {
        /// <summary>Called after the view is created; false means the start failed.</summary>
        bool Install(object sender, object data);

        void Uninstall();
    }

    /// <summary>Told when a view comes to the front and when it leaves it.</summary>
    public interface ITpsViewActivation
    {
        void Activate();

        void Deactivate();
    }

    /// <summary>
    /// Activation as the host's application container calls it: the same Activate and Deactivate,
    /// so the host activates every view through ITpsViewActivation.
    /// </summary>
    public interface ITacActivation : ITpsViewActivation
    {
    }

    public enum TacStartPanelItemTag
    {
        None,
        RapidJointTarget
    }

    public enum TacContainerType
    {
        TpsPanel
    }

    public enum TacStartupMode
    {
        Automatic,
        Manual
    }

    /// <summary>How the host's start panel shows a view and where it finds the view's type.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TacStartPanelInfoAttribute : Attribute
    {
        public TacStartPanelInfoAttribute(string titleTextId, string assemblyName, string typeName)
        {
            TitleTextId = titleTextId;
            AssemblyName = assemblyName;
            TypeName = typeName;
        }

        /// <summary>Text id of the title, looked up in the resource assembly.</summary>
        public string TitleTextId { get; }
        public string AssemblyName { get; }
        public string TypeName { get; }
        public string ImagePath { get; set; }
        public string ResourceAssembly { get; set; }
        public string ResourceBaseName { get; set; }
        public TacStartPanelItemTag ItemTag { get; set; }
    }

    /// <summary>How the host's application container hosts a view.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TacAttribute : Attribute
    {
        public TacAttribute(TacContainerType containerType, string titleTextId, string imagePath)
        {
            ContainerType = containerType;
            TitleTextId = titleTextId;
            ImagePath = imagePath;
        }

        public TacContainerType ContainerType { get; }
        public string TitleTextId { get; }
        public string ImagePath { get; }
        public TacStartupMode StartupMode { get; set; }
    }
}

namespace DRAVEVIO.Robotics.Taf.Base
{
    /// <summary>An assembly that the host loads from its own folder.</summary>
    public sealed class TafAssembly
    {
        private TafAssembly(Assembly assembly)
        {
            Assembly = assembly;
        }

        public Assembly Assembly { get; }

        /// <summary>
        /// Loads fileName from the folder of the calling assembly, else from the folder of the
        /// running program.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TafAssembly Load(string fileName)
        {
            string callerDir = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
            string path = Path.Combine(callerDir ?? string.Empty, fileName);
            if (!File.Exists(path))
            {
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            }
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Assembly not found next to the caller or the program.", fileName);
            }
            return new TafAssembly(Assembly.LoadFrom(path));
        }
    }
}
