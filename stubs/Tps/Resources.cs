// Stand-in for the teach-pendant host's SDK: text and image resources, exception reporting, trace and language.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.ExceptionServices;
using DRAVEVIO.Robotics.Taf.Base;

namespace DRAVEVIO.Robotics.Tps.Resources
{
    /// <summary>
    /// Texts from a view's text resource assembly, or (parameterless) the host's own images by
    /// file name.
    /// </summary>
    public class TpsResourceManager
    {
        private const string ImagePrefix = "DRAVEVIO.Robotics.Tps.Images.";
        private readonly ResourceManager _texts;

        /// <summary>The host's images, served by file name through GetImage.</summary>
        public TpsResourceManager()
        {
        }

        /// <summary>Texts of resource baseName (e.g. "View.strings") in the given assembly.</summary>
        public TpsResourceManager(string baseName, TafAssembly assembly)
        {
            _texts = new ResourceManager(baseName, assembly.Assembly);
        }

        public bool IgnoreCase
        {
            get { return _texts != null ? _texts.IgnoreCase : _ignoreCase; }
            set { _ignoreCase = value; if (_texts != null) _texts.IgnoreCase = value; }
        }
        private bool _ignoreCase;

        /// <summary>The text of id, or id itself when the resource has no such text.</summary>
        public string GetString(string id)
        {
            if (_texts == null)
                throw new InvalidOperationException("This resource manager serves images only.");
            return _texts.GetString(id, CultureInfo.CurrentUICulture) ?? id;
        }

        /// <summary>A new copy of the host image with the given file name.</summary>
        public Image GetImage(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException(nameof(fileName));
            Assembly asm = typeof(TpsResourceManager).Assembly;
            StringComparison cmp = IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            foreach (string name in asm.GetManifestResourceNames())
            {
                if (string.Equals(name, ImagePrefix + fileName, cmp))
                {
                    using (Stream s = asm.GetManifestResourceStream(name))
                    using (Image img = Image.FromStream(s))
                    {
                        return new Bitmap(img);
                    }
                }
            }
            throw new ArgumentException("No host image named " + fileName, nameof(fileName));
        }
    }

    /// <summary>Reports exceptions to the trace, and rethrows them where asked.</summary>
    public static class ExceptionHandler
    {
        /// <summary>Writes the exception to the trace; does not throw.</summary>
        public static void HandleException(object sender, string method, Exception ex)
        {
            Write("Handled", sender, method, ex);
        }

        /// <summary>Writes the exception to the trace and throws it again.</summary>
        public static void ReThrowException(object sender, string method, Exception ex)
        {
            Write("Rethrown", sender, method, ex);
            ExceptionDispatchInfo.Capture(ex).Throw();
        }

        /// <summary>Writes the exception to the trace and throws a new one with message, wrapping it.</summary>
        public static void GenerateException(object sender, string method, Exception ex, string message)
        {
            Write("Generated", sender, method, ex);
            throw new Exception(message, ex);
        }

        /// <summary>Writes a system exception that the caller handled to the trace.</summary>
        public static void TraceHandledSystemExceptions(object sender, string method, Exception ex)
        {
            Write("Handled system exception", sender, method, ex);
        }

        private static void Write(string what, object sender, string method, Exception ex)
        {
            string source = sender as string ?? (sender != null ? sender.GetType().FullName : "(none)");
            DRAVEVIO.Robotics.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "{0} in {1}.{2}: {3}", what, source, method, ex));
        }
    }
}

namespace DRAVEVIO.Robotics.Tps.Drawing
{
    using DRAVEVIO.Robotics.Tps.Resources;

    /// <summary>The host's standard message icons.</summary>
    public static class TpsIcon
    {
        private static readonly TpsResourceManager Images = new TpsResourceManager();

        public static Image Info { get { return Images.GetImage("tpu-information32.png"); } }
        public static Image Warning { get { return Images.GetImage("tpu-waringSign32.png"); } }
        public static Image Error { get { return Images.GetImage("tpu-error32.png"); } }
    }
}

namespace DRAVEVIO.Robotics.Tps.Globalization
{
    /// <summary>The pendant's language.</summary>
    public static class TpsCultureInfo
    {
        /// <summary>Two-letter language code of the current UI culture, e.g. "en".</summary>
        public static string GetLanguage()
        {
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }
    }
}

namespace DRAVEVIO.Robotics.Diagnostics
{
    /// <summary>The host's trace; writes go to System.Diagnostics.Trace and its listeners.</summary>
    public static class Trace
    {
        public static void WriteLine(string message)
        {
            System.Diagnostics.Trace.WriteLine(message);
        }
    }
}
