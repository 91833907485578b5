// Stand-in for the robot controller API: the configuration database (domain, type, instance, attribute).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;

namespace DRAVEVIO.Robotics.Controllers.ConfigurationDomain
{
    /// <summary>
    /// Instances of the system file's Configuration section: one element per instance, named
    /// after its type, inside an element named after its domain; its attributes are the
    /// instance's attributes ("name" being the instance name). Writes stay in memory.
    /// </summary>
    public class ConfigurationDatabase : IDisposable
    {
        private readonly RobotSystem _owner;
        private readonly List<ConfigDomain> _domains = new List<ConfigDomain>();

        internal ConfigurationDatabase(RobotSystem owner)
        {
            _owner = owner;
        }

        /// <summary>Reads domain, type, instance, attribute; an attribute not set reads as empty.</summary>
        public string Read(params string[] path)
        {
            string value;
            return Instance(path).TryGetValue(path[3], out value) ? value : string.Empty;
        }

        public void Write(string value, params string[] path)
        {
            // In this stub a write changes only the in-memory instance and reaches no controller,
            // unlike the real configuration database, whose writes change the controller's
            // configuration.
            Instance(path)[path[3]] = value;
        }

        public void Dispose()
        {
        }

        internal ConfigDomain GetDomain(string name)
        {
            ConfigDomain domain = _domains.Find(d => d.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (domain == null)
            {
                throw RobotSystem.Error("No configuration domain " + name);
            }
            return domain;
        }

        private Dictionary<string, string> Instance(string[] path)
        {
            if (path.Length != 4)
            {
                throw RobotSystem.Error("A configuration path is domain, type, instance, attribute");
            }
            Dictionary<string, string> instance = GetDomain(path[0]).Find(path[1], path[2]);
            if (instance == null)
            {
                throw RobotSystem.Error(string.Format("No configuration instance {0}/{1}/{2}", path[0], path[1], path[2]));
            }
            return instance;
        }

        internal void Add(XmlElement e)
        {
            string domainName = ((XmlElement)e.ParentNode).Name;
            ConfigDomain domain = _domains.Find(d => d.Name == domainName);
            if (domain == null)
            {
                domain = new ConfigDomain(domainName, _owner);
                _domains.Add(domain);
            }
            Dictionary<string, string> attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (XmlAttribute a in e.Attributes)
            {
                attributes[a.Name] = a.Value;
            }
            domain.Add(e.Name, attributes);
        }

        /// <summary>Adds an EIO_SIGNAL instance for each signal that has none.</summary>
        internal void AddSignals(IOSystem io)
        {
            ConfigDomain eio = _domains.Find(d => d.Name == "EIO");
            if (eio == null)
            {
                eio = new ConfigDomain("EIO", _owner);
                _domains.Add(eio);
            }
            foreach (Signal s in io.All)
            {
                if (eio.Find("EIO_SIGNAL", s.Name) == null)
                {
                    Dictionary<string, string> attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    attributes["Name"] = s.Name;
                    attributes["SignalType"] = s.Type.ToString().Replace("Digital", "D").Replace("Analog", "A").Replace("Group", "G")
                        .Replace("Input", "I").Replace("Output", "O");
                    attributes["Access"] = s.Access;
                    eio.Add("EIO_SIGNAL", attributes);
                }
            }
        }
    }

    /// <summary>The instances of one configuration domain.</summary>
    internal sealed class ConfigDomain
    {
        private readonly List<KeyValuePair<string, Dictionary<string, string>>> _instances =
            new List<KeyValuePair<string, Dictionary<string, string>>>();

        public ConfigDomain(string name, RobotSystem owner)
        {
            Name = name;
            CfgDomain = new CfgDomainFile(this, owner);
        }

        public string Name { get; }

        /// <summary>The domain as a configuration file.</summary>
        internal CfgDomainFile CfgDomain { get; }

        internal IEnumerable<KeyValuePair<string, Dictionary<string, string>>> Instances { get { return _instances; } }

        public void Add(string type, Dictionary<string, string> attributes)
        {
            _instances.RemoveAll(i => i.Key == type && InstanceName(i.Value).Equals(InstanceName(attributes), StringComparison.OrdinalIgnoreCase));
            _instances.Add(new KeyValuePair<string, Dictionary<string, string>>(type, attributes));
        }

        public Dictionary<string, string> Find(string type, string instance)
        {
            return _instances.FirstOrDefault(i => i.Key.Equals(type, StringComparison.OrdinalIgnoreCase) &&
                InstanceName(i.Value).Equals(instance, StringComparison.OrdinalIgnoreCase)).Value;
        }

        private static string InstanceName(Dictionary<string, string> attributes)
        {
            string name;
            return attributes.TryGetValue("name", out name) ? name : string.Empty;
        }
    }

    /// <summary>Writes a domain in the controller's configuration file layout.</summary>
    internal sealed class CfgDomainFile
    {
        private readonly ConfigDomain _domain;
        private readonly RobotSystem _owner;

        public CfgDomainFile(ConfigDomain domain, RobotSystem owner)
        {
            _domain = domain;
            _owner = owner;
        }

        public void SaveAs(string path)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(_domain.Name + ":CFG_1.0::");
            foreach (IGrouping<string, KeyValuePair<string, Dictionary<string, string>>> type in _domain.Instances.GroupBy(i => i.Key))
            {
                sb.AppendLine("#").AppendLine(type.Key + ":").AppendLine();
                foreach (KeyValuePair<string, Dictionary<string, string>> instance in type)
                {
                    sb.AppendLine("      " + string.Join(" ", instance.Value.Select(a => string.Format("-{0} \"{1}\"", a.Key, a.Value))));
                }
                sb.AppendLine();
            }
            File.WriteAllText(_owner.FileSystem.ResolveRemote(path), sb.ToString());
        }
    }
}
