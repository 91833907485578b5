/*
 * Holds four strings that name a configuration value and renders them as a bracketed,
 * backslash-separated path or as an array. Equality and hashing both go through ToString, so two
 * paths are equal exactly when their rendered strings match.
 */
namespace DRAVEVIO.Robotics.Helper
{
	using System;
	using System.Globalization;

	/// <summary>
	/// Provides information about a configuration data instance - domain, parameter type, name
	/// </summary>
	internal struct ConfigDataPath
	{
		private readonly string _strDomain;
		private readonly string _strType;
		private readonly string _strAttribute;
		private readonly string _strAttrValue;

		public ConfigDataPath(string domain, string type, string attribute, string attributeValue)
		{
			_strDomain = domain;
			_strType = type;
			_strAttribute = attribute;
			_strAttrValue = attributeValue;
		}

		public string Domain
		{
			get
			{
				return _strDomain;
			}
		}

		public string ParameterType
		{
			get
			{
				return _strType;
			}
		}

		public string Attribute
		{
			get
			{
				return _strAttribute;
			}
		}

		public string AttributeValue
		{
			get
			{
				return _strAttrValue;
			}
		}

		/// <summary>
		/// Returns the path as a string
		/// </summary>
		public override string ToString()
		{
			// A null or empty attribute value is dropped, so ("a","b","c",null) gives "[a\b\c]"; a
			// null and an empty attribute value therefore compare equal.
			return string.IsNullOrEmpty(_strAttrValue)
					   ? string.Format(CultureInfo.InvariantCulture, @"[{0}\{1}\{2}]", _strDomain, _strType, _strAttribute)
						 : string.Format(CultureInfo.InvariantCulture, @"[{0}\{1}\{2}\{3}]", _strDomain, _strType, _strAttribute, _strAttrValue);
		}

		public string[] ToArray()
		{
			// Follows the same rule as ToString, giving three elements instead of four when the
			// attribute value is null or empty.
			return string.IsNullOrEmpty(_strAttrValue)
					   ? new[] { _strDomain, _strType, _strAttribute }
						 : new[] { _strDomain, _strType, _strAttribute, _strAttrValue };
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			// This exact type check rejects a boxed value of any other type before the unboxing
			// cast can throw.
			if (!ReferenceEquals(GetType(), obj.GetType())) return false;
			ConfigDataPath other = (ConfigDataPath)obj;
			return ToString() == other.ToString();
		}

		public override int GetHashCode()
		{
			// The hash comes from the same string that Equals compares, so equal paths always
			// share a hash.
			return ToString().GetHashCode();
		}

		public static bool operator ==(ConfigDataPath value1, ConfigDataPath value2)
		{
			return value1.Equals(value2);
		}

		public static bool operator !=(ConfigDataPath value1, ConfigDataPath value2)
		{
			return !value1.Equals(value2);
		}
	}
}
