// Stand-in for the robot controller API: the controller file system (the system folder) and the local folder.
using System;
using System.IO;

namespace DRAVEVIO.Robotics.Controllers.FileSystemDomain
{
    /// <summary>
    /// Remote paths are those of the system folder; relative ones are taken from
    /// RemoteDirectory, which starts as the system's HOME folder. Local paths are those of a
    /// temporary folder kept for this system; relative ones are taken from LocalDirectory.
    /// </summary>
    public class FileSystem : IDisposable
    {
        private readonly string _system;

        internal FileSystem(string systemPath)
        {
            _system = systemPath;
            RemoteDirectory = Path.Combine(systemPath, "HOME");
            uint hash = 17;
            foreach (char c in systemPath)
            {
                hash = hash * 31 + c;
            }
            LocalDirectory = Path.Combine(Path.GetTempPath(), "TpsViewSafeMove", hash.ToString("x8"));
            Directory.CreateDirectory(LocalDirectory);
        }

        public string LocalDirectory { get; set; }

        public string RemoteDirectory { get; set; }

        /// <summary>HOME, SYSTEM, TEMP, INTERNAL and RELEASE, as folders of the system folder.</summary>
        public string GetEnvironmentVariableValue(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "SYSTEM": return _system;
                case "HOME": return Path.Combine(_system, "HOME");
                case "TEMP": return Path.Combine(_system, "TEMP");
                case "INTERNAL": return Path.Combine(_system, "internal");
                case "RELEASE": return Path.Combine(_system, "RELEASE");
                default: throw RobotSystem.Error("No environment variable " + name);
            }
        }

        public void GetFile(string remoteFile, string localFile)
        {
            string source = ResolveRemote(remoteFile);
            if (!File.Exists(source))
            {
                throw RobotSystem.Error("No file " + remoteFile);
            }
            File.Copy(source, Resolve(LocalDirectory, localFile), true);
        }

        public void PutFile(string localFile, string remoteFile)
        {
            string source = Resolve(LocalDirectory, localFile);
            if (!File.Exists(source))
            {
                throw RobotSystem.Error("No local file " + localFile);
            }
            File.Copy(source, ResolveRemote(remoteFile), true);
        }

        public void CreateDirectory(string path)
        {
            string dir = ResolveRemote(path);
            if (Directory.Exists(dir) || File.Exists(dir))
            {
                throw RobotSystem.Error("Already exists: " + path);
            }
            Directory.CreateDirectory(dir);
        }

        public void RemoveDirectory(string path)
        {
            string dir = ResolveRemote(path);
            if (!Directory.Exists(dir))
            {
                throw RobotSystem.Error("No directory " + path);
            }
            Directory.Delete(dir, true);
        }

        public void RemoveFile(string path)
        {
            string file = ResolveRemote(path);
            if (!File.Exists(file))
            {
                throw RobotSystem.Error("No file " + path);
            }
            File.Delete(file);
        }

        public bool Exists(string path)
        {
            string p = ResolveRemote(path);
            return File.Exists(p) || Directory.Exists(p);
        }

        public void Dispose()
        {
        }

        internal string ResolveRemote(string path)
        {
            return Resolve(RemoteDirectory, path);
        }

        private static string Resolve(string directory, string path)
        {
            string p = path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
            return Path.IsPathRooted(p) ? p : Path.Combine(directory, p);
        }
    }
}
