using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace TpsViewSafeMove.Tests
{
    /// <summary>
    /// The sample robot system of the controller stand-in, copied to a temporary folder since the
    /// view writes files into it.
    /// </summary>
    internal static class TestSystem
    {
        public static string SourceDir
        {
            get { return Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..", "stubs", "system"); }
        }

        private static string SourceFile([CallerFilePath] string path = "")
        {
            return path;
        }

        public static string PscFile(string name)
        {
            return Path.Combine(SourceDir, "internal", "options", "psc", name);
        }

        /// <summary>
        /// Copies the sample system and points the controller stand-in at the copy.
        /// </summary>
        public static string Use()
        {
            string target = Path.Combine(Path.GetTempPath(), "tpsview-" + Guid.NewGuid().ToString("N"));
            Copy(SourceDir, target);
            Environment.SetEnvironmentVariable("TPSVIEW_ROBOT_SYSTEM", target);
            return target;
        }

        /// <summary>
        /// Puts a file that the view saved into the view's folder HOME/SafetyVisu of system.
        /// </summary>
        public static void PutSaved(string system, string file)
        {
            string dir = Path.Combine(system, "HOME", "SafetyVisu");
            Directory.CreateDirectory(dir);
            File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
        }

        private static void Copy(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(source))
                Copy(dir, Path.Combine(target, Path.GetFileName(dir)));
        }
    }
}
