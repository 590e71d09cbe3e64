using System;
using System.Collections.Generic;
using System.Linq;

namespace XdsObjects
{
	/// <summary>
	/// Class representing an international string
	/// </summary>
	public class XdsInternationalString
	{
		private Dictionary<string,string>	m_Strings = new Dictionary<string,string> ();
		/// <summary>
		/// Default constructor.  Not intended for general use.
		/// </summary>
		[Obsolete ("This is only intended for internal use")]
		public XdsInternationalString ()
		{
		}
		/// <summary>
		/// Create an International String with a single string as the data.
		/// This string is placed in the dictionary with the language key
		/// based on the DefaultLanguage setting.
		/// </summary>
		/// <param name="s">String to create object for</param>
		public XdsInternationalString (string s)
		{
			if (s != null)
			{
				m_Strings.Add (XdsGlobal.DefaultLanguage, s);
			}
		}
		internal XdsInternationalString (XML_InnerObjects.InternationalString source)
		{
			if (source != null)
			{
				if (source.LocalizedStrings != null)
				{
					foreach(XML_InnerObjects.LocalizedString localized in source.LocalizedStrings)
					{
						string	val;
						if (localized.lang == null)
						{
							val = XdsGlobal.DefaultLanguage;
						}
						else
						{
							val = localized.lang;
						}
						if (!m_Strings.ContainsKey (val))
						{
							m_Strings.Add (val, localized.value);
						}
						else
						{
							m_Strings[val] = m_Strings[val]+" "+localized.value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Enumerate the international string
		/// </summary>
		public IEnumerable<KeyValuePair<string, string>> Values
		{
			get
			{
				return m_Strings;
			}
		}

		/// <summary>
		/// Create an xdsInternationalString from a single value
		/// </summary>
		/// <param name="values">The value to associate with the international string</param>
		/// <returns>xdsInternationalString</returns>
		public static XdsInternationalString FromAllValues (string values)
		{
			return new XdsInternationalString { AllValues = values };
		}
		/// <summary>
		/// Convert a string to an international string
		/// </summary>
		/// <param name="String">String to convert</param>
		/// <returns></returns>
		public static implicit operator XdsInternationalString (string String)
		{
			if (String != null)
			{
				return new XdsInternationalString (String);
			}
			return null;
		}
		/// <summary>
		/// Convert an international string to a string
		/// </summary>
		/// <param name="InternationalString">International string to convert</param>
		/// <returns>string</returns>
		public static implicit operator string (XdsInternationalString InternationalString)
		{
			if (InternationalString == null)
			{
				return null;
			}
			if (InternationalString.m_Strings.ContainsKey (""))
			{
				return InternationalString.m_Strings[""];
			}
			if (InternationalString.m_Strings.ContainsKey (XdsGlobal.DefaultLanguage))
			{
				return InternationalString.m_Strings[XdsGlobal.DefaultLanguage];
			}
			if (InternationalString.m_Strings.Count > 0)
			{
				return (new List<string> (InternationalString.m_Strings.Values))[0];
			}
			return null;
		}
		/// <summary>
		/// Return a string representation of the object
		/// </summary>
		/// <returns>string</returns>
		public override string ToString()
		{
			return this;
		}
		/// <summary>
		/// Return an equals value for two objects
		/// </summary>
		/// <param name="obj">Object to compare</param>
		/// <returns>bool</returns>
		public override bool Equals(object obj)
		{
			XdsInternationalString	p;

			p = obj as XdsInternationalString;
			if (p == null)
			{
				return false;
			}
			if (m_Strings.Count != p.m_Strings.Count)
			{
				return false;
			}
			for (int i=0; i < m_Strings.Count; i++)
			{
				if (m_Strings.Keys.ToArray()[i] != p.m_Strings.Keys.ToArray()[i])
				{
					return false;
				}
				if (m_Strings.Values.ToArray()[i] != p.m_Strings.Values.ToArray()[i])
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Return the hashcode for the object
		/// </summary>
		/// <returns>int</returns>
		public override int GetHashCode()
		{
			System.Text.StringBuilder	builder;

			builder = new System.Text.StringBuilder ();
			foreach(var item in m_Strings)
			{
				builder.Append (item.Key+item.Value);
			}
			return builder.ToString().GetHashCode();
		}
		/// <summary>
		/// Add an additional language key/value description pair
		/// </summary>
		/// <param name="Language">Associated language for the description</param>
		/// <param name="Value">Description text</param>
		public void AddAdditionalLanguage (string Language, string Value)
		{
			m_Strings[Language] = Value;
		}
		internal static XML_InnerObjects.InternationalString ToXml (XdsInternationalString source)
		{
			if (source == null)
			{
				return null;
			}
			var	keyValuePairs = source.m_Strings.Where (entry => entry.Value !=null);
			if (keyValuePairs.Count() == 0)
			{
				return null;
			}
			var	returnValue = new XML_InnerObjects.InternationalString ();
			foreach(KeyValuePair<string, string> pair in keyValuePairs)
			{
				XML_InnerObjects.LocalizedString	localized = new XML_InnerObjects.LocalizedString (pair.Key, pair.Value);

				returnValue.LocalizedStrings.Add (localized);
			}
			return returnValue;
		}

		/// <summary>
		/// Return/set all the values associated with an international string
		/// </summary>
		public string AllValues
		{
			get
			{
				var			returnValue = new System.Text.StringBuilder ();
				foreach(KeyValuePair<string, string> v in m_Strings)
				{
					returnValue.AppendLine (v.Key);
					returnValue.AppendLine (v.Value);
				}
				return returnValue.ToString();
			}
			set
			{
				string[] values = System.Text.RegularExpressions.Regex.Split (value, "\\r?\\n|\\r");
				for (int i=0; i < values.Length - 1; i+=2)
				{
					m_Strings[values[i]] = values[i+1];
				}
			}
		}
	}
}
