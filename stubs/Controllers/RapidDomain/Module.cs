// Stand-in for the robot controller API: RAPID modules, routines and data declarations, parsed from RAPID text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public enum ModuleType { ProgramModule, SystemModule }

    public enum Scope { Global, Local, Task }

    public enum StorageType { Variable, Persistent, Constant }

    public struct TextPosition
    {
        public TextPosition(int row, int column) { Row = row; Column = column; }

        /// <summary>1-based row in the module text.</summary>
        public int Row { get; }

        /// <summary>1-based column in the row.</summary>
        public int Column { get; }
    }

    public struct TextRange
    {
        public TextRange(TextPosition begin, TextPosition end) { Begin = begin; End = end; }
        public TextPosition Begin { get; }
        public TextPosition End { get; }
    }

    /// <summary>A data declaration: module data, or routine data when Routine is set.</summary>
    internal sealed class DataDecl
    {
        public string Name;
        public string TypeName;
        public string Routine;
        public SymbolTypes Storage;
        public bool IsLocal;
        public int[] Dims;
        public string Value;
        public string Head;
        public int FirstLine;
        public int LastLine;

        public string ValueText
        {
            get { return Value ?? Module.DefaultText(TypeName, Dims, 0); }
        }
    }

    internal sealed class RoutineDecl
    {
        public string Name;
        public SymbolTypes Kind;
        public bool IsLocal;
        public int FirstLine;
        public int LastLine;
        public readonly List<KeyValuePair<int, string>> Statements = new List<KeyValuePair<int, string>>();
    }

    /// <summary>
    /// A module of a task. Its source lines are the truth: writing a value rewrites the
    /// declaration's lines and parses the module again.
    /// </summary>
    public class Module : IDisposable
    {
        private static readonly Regex HeaderRx = new Regex(@"^\s*MODULE\s+(\w+)\s*(\((.*)\))?\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex EndModuleRx = new Regex(@"^\s*ENDMODULE\b", RegexOptions.IgnoreCase);
        private static readonly Regex RoutineRx = new Regex(@"^\s*(LOCAL\s+)?(PROC|TRAP|FUNC\s+\w+)\s+(\w+)", RegexOptions.IgnoreCase);
        private static readonly Regex EndRoutineRx = new Regex(@"^\s*END(PROC|FUNC|TRAP)\b", RegexOptions.IgnoreCase);
        private static readonly Regex DeclRx = new Regex(
            @"^(\s*)((LOCAL|TASK)\s+)?(VAR|PERS|CONST)\s+(\w+)\s+(\w+)\s*(\{([^}]*)\})?\s*(:=(.*))?;\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private List<string> _lines;
        private int _headerLine;

        internal Module(Task task, string text)
        {
            Task = task;
            Parse(new List<string>(text.Replace("\r\n", "\n").Split('\n')));
        }

        internal Task Task { get; }
        internal List<DataDecl> Data { get; private set; }
        internal List<RoutineDecl> Routines { get; private set; }

        public string Name { get; private set; }

        public ModuleType ModuleType { get; private set; }

        public int RowCount { get { return _lines.Count; } }

        public Routine GetRoutine(string name)
        {
            RoutineDecl r = Routines.Find(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            return r == null ? null : new Routine(this, r);
        }

        public Routine[] GetRoutines()
        {
            return Routines.ConvertAll(r => new Routine(this, r)).ToArray();
        }

        /// <summary>Adds a declaration after the module header; false if the name is taken.</summary>
        public bool CreateRapidData(string name, string dataType, Scope scope, StorageType storage, int[] dims)
        {
            if (FindData(null, name) != null)
            {
                return false;
            }
            int[] d = dims != null && dims.Length > 0 ? dims : null;
            string line = string.Format("  {0}{1} {2} {3}{4}:={5};",
                scope == Scope.Local ? "LOCAL " : scope == Scope.Task ? "TASK " : "",
                storage == StorageType.Constant ? "CONST" : storage == StorageType.Persistent ? "PERS" : "VAR",
                dataType, name, d == null ? "" : "{" + string.Join(",", d) + "}", DefaultText(dataType, d, 0));
            List<string> lines = new List<string>(_lines);
            lines.Insert(_headerLine + 1, line);
            Parse(lines);
            return true;
        }

        public bool DeleteRapidData(string name, string dataType)
        {
            DataDecl d = FindData(null, name);
            if (d == null || !d.TypeName.Equals(dataType, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            List<string> lines = new List<string>(_lines);
            lines.RemoveRange(d.FirstLine, d.LastLine - d.FirstLine + 1);
            Parse(lines);
            return true;
        }

        public string GetText(TextPosition start, TextPosition end)
        {
            StringBuilder sb = new StringBuilder();
            for (int row = start.Row; row <= end.Row; row++)
            {
                string line = _lines[row - 1];
                int from = row == start.Row ? start.Column - 1 : 0;
                int to = row == end.Row ? end.Column - 1 : line.Length;
                sb.Append(line.Substring(from, to - from));
                if (row < end.Row)
                {
                    sb.Append('\n');
                }
            }
            return sb.ToString();
        }

        public void SaveToFile(string fileName)
        {
            File.WriteAllText(Task.Owner.FileSystem.ResolveRemote(fileName), Text);
        }

        public void Dispose()
        {
        }

        internal string Text
        {
            get { return string.Join("\n", _lines); }
        }

        internal string Line(int index)
        {
            return _lines[index];
        }

        internal DataDecl FindData(string routine, string name)
        {
            return Data.Find(d => d.Name.Equals(name, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(d.Routine, routine, StringComparison.OrdinalIgnoreCase));
        }

        internal RoutineDecl FindRoutine(string name)
        {
            return Routines.Find(r => r.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Replaces the declaration's value in the source and parses the module again.</summary>
        internal void WriteValue(DataDecl d, string value)
        {
            List<string> lines = new List<string>(_lines);
            lines.RemoveRange(d.FirstLine, d.LastLine - d.FirstLine + 1);
            lines.Insert(d.FirstLine, d.Head + ":=" + value + ";");
            Parse(lines);
        }

        /// <summary>The default value text of a type, e.g. 0 for num or [[0,0,0],[0,0,0,0]] for pose.</summary>
        internal static string DefaultText(string typeName, int[] dims, int dim)
        {
            if (dims == null || dim == dims.Length)
            {
                return RapidText.Create(typeName, null).ToString();
            }
            object[] items = new object[dims[dim]];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = DefaultText(typeName, dims, dim + 1);
            }
            return RapidText.Join(items);
        }

        private void Parse(List<string> lines)
        {
            string name = null;
            ModuleType type = ModuleType.ProgramModule;
            int headerLine = 0;
            List<DataDecl> data = new List<DataDecl>();
            List<RoutineDecl> routines = new List<RoutineDecl>();
            RoutineDecl routine = null;
            StringBuilder pending = null;
            int pendingStart = 0;

            for (int i = 0; i < lines.Count; i++)
            {
                string code = StripComment(lines[i]);
                if (pending == null)
                {
                    if (code.Trim().Length == 0)
                    {
                        continue;
                    }
                    Match m;
                    if (name == null)
                    {
                        m = HeaderRx.Match(code);
                        if (!m.Success)
                        {
                            throw RobotSystem.Error("Not a RAPID module, MODULE expected: " + lines[i]);
                        }
                        name = m.Groups[1].Value;
                        headerLine = i;
                        if (m.Groups[3].Value.ToUpperInvariant().Contains("SYSMODULE"))
                        {
                            type = ModuleType.SystemModule;
                        }
                        continue;
                    }
                    if (EndModuleRx.IsMatch(code))
                    {
                        break;
                    }
                    if (routine == null && (m = RoutineRx.Match(code)).Success)
                    {
                        string kind = m.Groups[2].Value.ToUpperInvariant();
                        routine = new RoutineDecl
                        {
                            Name = m.Groups[3].Value,
                            IsLocal = m.Groups[1].Success,
                            Kind = kind == "PROC" ? SymbolTypes.Procedure : kind == "TRAP" ? SymbolTypes.Trap : SymbolTypes.Function,
                            FirstLine = i,
                        };
                        routines.Add(routine);
                        continue;
                    }
                    if (routine != null && EndRoutineRx.IsMatch(code))
                    {
                        routine.LastLine = i;
                        routine = null;
                        continue;
                    }
                    pending = new StringBuilder();
                    pendingStart = i;
                }

                pending.Append(code).Append('\n');
                string statement = pending.ToString();
                if (!code.TrimEnd().EndsWith(";", StringComparison.Ordinal) || statement.Split('"').Length % 2 == 0)
                {
                    continue;
                }
                pending = null;

                Match d = DeclRx.Match(statement);
                if (d.Success)
                {
                    string storage = d.Groups[4].Value.ToUpperInvariant();
                    data.Add(new DataDecl
                    {
                        Name = d.Groups[6].Value,
                        TypeName = d.Groups[5].Value,
                        Routine = routine == null ? null : routine.Name,
                        Storage = storage == "CONST" ? SymbolTypes.Constant : storage == "PERS" ? SymbolTypes.Persistent : SymbolTypes.Variable,
                        IsLocal = d.Groups[3].Value.Equals("LOCAL", StringComparison.OrdinalIgnoreCase),
                        Dims = d.Groups[7].Success ? Array.ConvertAll(RobotSystem.Words(d.Groups[8].Value), RapidText.ToInt) : null,
                        Value = d.Groups[9].Success ? d.Groups[10].Value.Trim() : null,
                        Head = statement.Substring(0, d.Groups[9].Success ? d.Groups[9].Index : d.Groups[7].Success
                            ? d.Groups[7].Index + d.Groups[7].Length : d.Groups[6].Index + d.Groups[6].Length).TrimEnd().Replace('\n', ' '),
                        FirstLine = pendingStart,
                        LastLine = i,
                    });
                }
                else if (routine != null)
                {
                    routine.Statements.Add(new KeyValuePair<int, string>(pendingStart, statement.Trim()));
                }
            }

            if (name == null)
            {
                throw RobotSystem.Error("Not a RAPID module, MODULE expected");
            }
            _lines = lines;
            _headerLine = headerLine;
            Name = name;
            ModuleType = type;
            Data = data;
            Routines = routines;
        }

        /// <summary>The line without its comment: text from a ! outside a string.</summary>
        private static string StripComment(string line)
        {
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"')
                {
                    quoted = !quoted;
                }
                else if (line[i] == '!' && !quoted)
                {
                    return line.Substring(0, i);
                }
            }
            return line;
        }
    }

    public class Routine : IDisposable
    {
        internal Routine(Module module, RoutineDecl decl)
        {
            ModuleName = module.Name;
            Name = decl.Name;
            Type = decl.Kind;
            TextRange = new TextRange(new TextPosition(decl.FirstLine + 1, 1), new TextPosition(decl.LastLine + 1, 1));
        }

        public string Name { get; }
        public string ModuleName { get; }
        public SymbolTypes Type { get; }
        public TextRange TextRange { get; }

        public void Dispose()
        {
        }
    }
}
