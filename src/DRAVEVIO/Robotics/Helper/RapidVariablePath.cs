namespace DRAVEVIO.Robotics.Helper
{
	using System;
	using System.Globalization;
	using System.Xml.Serialization;

	/// <summary>
	/// Path to a RAPID symbol - task name, module name, symbol name
	/// </summary>
	internal struct RapidVariablePath
	{
		private string _strTaskName;
		private string _strModuleName;
		private string _strVariableName;
		private string _strRoutineName;

		/// <summary>
		/// Construct a RAPID symbol path with a task name, module name, routine name and variable name
		/// </summary>
		///
		/// <param name="taskName">
		/// The task name
		/// </param>
		///
		/// <param name="moduleName">
		/// The module name within the task
		/// </param>
		///
		/// <param name="routineName">
		/// The routine name within the module
		/// </param>
		///
		/// <param name="variableName">
		/// The variable name within the routine
		/// </param>
		///
		public RapidVariablePath(string taskName, string moduleName, string routineName, string variableName)
		{
			_strTaskName = taskName;
			_strModuleName = moduleName;
			_strRoutineName = routineName;
			_strVariableName = variableName;
		}

		/// <summary>
		/// Construct a RAPID symbol path with a task name, module name and variable name
		/// </summary>
		///
		/// <param name="taskName">
		/// The task name
		/// </param>
		///
		/// <param name="moduleName">
		/// The module name within the task
		/// </param>
		///
		/// <param name="variableName">
		/// The variable name within the module
		/// </param>
		///
		public RapidVariablePath(string taskName, string moduleName, string variableName)
			: this(taskName, moduleName, string.Empty, variableName)
		{
		}

		/// <summary>
		/// Construct a RAPID symbol path with a variable name.
		/// The task name and module name are assumed to be the program execution context.
		/// </summary>
		///
		/// <param name="variableName">
		/// The variable name within the module
		/// </param>
		///
		public RapidVariablePath(string variableName)
			: this(string.Empty, string.Empty, string.Empty, variableName)
		{
		}

		/// <summary>
		/// Keeps only the module and variable names from oldPath; its routine name is dropped, so
		/// the new path is always module-level.
		/// </summary>
		public RapidVariablePath(string newTaskName, RapidVariablePath oldPath)
			: this(newTaskName, oldPath.ModuleName, oldPath.VariableName)
		{
		}

		public RapidVariablePath(RapidVariablePath value)
			: this(value.TaskName, value.ModuleName, value.RoutineName, value.VariableName)
		{
		}

		/// <summary>
		/// Fills every field before return, as C# requires for a struct local with no constructor
		/// call.
		/// </summary>
		public RapidVariablePath Copy()
		{
			RapidVariablePath variablePath;
			variablePath._strTaskName = TaskName;
			variablePath._strModuleName = ModuleName;
			variablePath._strRoutineName = RoutineName;
			variablePath._strVariableName = VariableName;

			return variablePath;
		}

		/// <summary>
		/// Returns the RAPID path as a string
		/// </summary>
		public override string ToString()
		{
			// Text form is [task\module\variable], or [task\module\routine\variable] when a
			// routine is set. Equals and GetHashCode compare this text, so a null and an empty
			// routine give equal paths.
			return string.IsNullOrEmpty(_strRoutineName) ?
				string.Format(CultureInfo.InvariantCulture, @"[{0}\{1}\{2}]", _strTaskName, _strModuleName, _strVariableName) :
				string.Format(CultureInfo.InvariantCulture, @"[{0}\{1}\{2}\{3}]", _strTaskName, _strModuleName, _strRoutineName, _strVariableName);
		}

		/// <summary>
		/// Two paths are equal when their bracketed text matches, ordinal and case-sensitive.
		/// Boxing to object and back copies the struct, so the fields are compared by value.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (!ReferenceEquals(GetType(), obj.GetType())) return false;
			RapidVariablePath other = (RapidVariablePath)obj;
			return ToString() == other.ToString();
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		public static bool operator ==(RapidVariablePath value1, RapidVariablePath value2)
		{
			return value1.Equals(value2);
		}

		public static bool operator !=(RapidVariablePath value1, RapidVariablePath value2)
		{
			return !value1.Equals(value2);
		}

		/// <summary>
		/// A fresh value each time, with all four names set to string.Empty rather than null, so
		/// ToString gives [\\] with empty parts.
		/// </summary>
		public static RapidVariablePath Empty
		{
			get
			{
				RapidVariablePath rapidVariable;
				rapidVariable._strTaskName = string.Empty;
				rapidVariable._strModuleName = string.Empty;
				rapidVariable._strRoutineName = string.Empty;
				rapidVariable._strVariableName = string.Empty;
				return rapidVariable;
			}
		}

		/// <summary>
		/// Element names set the XML form, so renaming them changes what older stored data loads
		/// into.
		/// </summary>
		[XmlElement("Task")]
		public string TaskName
		{
			get { return _strTaskName; }
			set { _strTaskName = value; }
		}

		[XmlElement("Module")]
		public string ModuleName
		{
			get { return _strModuleName; }
			set { _strModuleName = value; }
		}

		[XmlElement("Routine")]
		public string RoutineName
		{
			get { return _strRoutineName; }
			set { _strRoutineName = value; }
		}

		[XmlElement("Variable")]
		public string VariableName
		{
			get { return _strVariableName; }
			set { _strVariableName = value; }
		}

		/// <summary>
		/// When both task and module are null or empty the array holds only the variable name;
		/// otherwise it holds task, module and variable. The routine name is never included, so two
		/// paths that differ only by routine give the same array.
		/// </summary>
		public string[] Path()
		{
			if (string.IsNullOrEmpty(_strTaskName) && string.IsNullOrEmpty(_strModuleName))
			{
				return new[] { _strVariableName };
			}

			return new[] { _strTaskName, _strModuleName, _strVariableName };
		}
	}
}
