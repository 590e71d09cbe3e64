using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
  /// <summary>
  /// Wrapper class for XDS mutlivalued strings
  /// </summary>
  public class XdsMultiString
  {
    /// <summary>
    /// Constructs an empty XdsMultiString
    /// </summary>
    public XdsMultiString() { }

    /// <summary>
    /// Implicitly converts a string to an multi string
    /// </summary>
    /// <param name="String">String to convert</param>
    /// <returns>Multi string</returns>
    public static implicit operator XdsMultiString(string String)
    {
      return new XdsMultiString(new List<String> { String });
    }

    /// <summary>
    /// Implicitly convert a List of strings to a multi string
    /// </summary>
    /// <param name="List">List of strings to convert</param>
    /// <returns>Multi string</returns>
    public static implicit operator XdsMultiString(List<string> List)
    {
      return new XdsMultiString(List.AsEnumerable());
    }

    /// <summary>
    /// Implicitly convert an array of strings to a multi string
    /// </summary>
    /// <param name="Array">Array of strings to convert</param>
    /// <returns>Multi string</returns>
    public static implicit operator XdsMultiString(string[] Array)
    {
      return new XdsMultiString(Array.AsEnumerable());
    }

    /// <summary>
    /// Constructs a multi string from a string
    /// </summary>
    /// <param name="String">String to construct multi string from</param>
    public XdsMultiString(string String)
    {
      Strings.Add(String);
    }

    /// <summary>
    /// Constructs a multi string from a enumeration of strings
    /// </summary>
    /// <param name="StringList">Enumeration of strings to construct multi string from</param>
    public XdsMultiString(IEnumerable<string> StringList)
    {
      Strings.AddRange(StringList.ToList());
    }

    /// <summary>
    /// Enumeration of the multi string's values
    /// </summary>
    public IEnumerable<string> Values
    {
      get
      {
        return Strings;
      }
    }

    /// <summary>
    /// Creates a new multi string form the argument value. 
    /// No newline is inserted in the resulting multi string.
    /// </summary>
    /// <param name="values">String to get values from.</param>
    /// <returns>Multi string object.</returns>
    public static XdsMultiString FromAllValues(string values)
    {
      return new XdsMultiString { AllValues = values };
    }

    /// <summary>
    /// The list of strings this multistring is comprised of
    /// </summary>
    public List<string> Strings { get; set; } = new List<string>();

    /// <summary>
    /// Enumeration of non-null values in the multistring
    /// </summary>
    public IEnumerable<String> NonNullValues
    {
      get
      {
        return from s in Strings where !string.IsNullOrEmpty(s) select s;
      }
    }

    /// <summary>
    /// Converts an XDS slot to a multi string
    /// </summary>
    /// <param name="slot">The slot to convert</param>
    /// <returns>Multi string</returns>
    internal static XdsMultiString FromSlot(Slot slot)
    {
      if (slot == null || slot.ValueList == null)
        return null;

      return new XdsMultiString(slot.ValueList);
    }

    /// <summary>
    /// Returns the string as it would be written without newline seperation
    /// </summary>
    /// <returns>String representation without newline</returns>
    public string AllValues
    {
      get
      {
        var sb = new StringBuilder();

        foreach (var str in Strings)
        {
          //It makes no sense to print null's or empty strings here because they are gonna get printed anyway
          if (string.IsNullOrEmpty(str))
            sb.Append(str);
          else
            sb.AppendLine(str);
        }

        return sb.ToString();
      }
      set 
      {
        this.Strings = Regex.Split(value, @"\r?\n|\r").ToList();
      }
    }

    /// <summary>
    /// Determines weather a given string is contained within the multi string
    /// </summary>
    /// <param name="String">String to be tested against</param>
    /// <returns>True if the string is contained within the multi string</returns>
    public bool Contains(string String)
    {
      return Strings.Contains(String);
    }
  }
}
