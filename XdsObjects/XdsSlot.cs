using XdsObjects.XML_InnerObjects;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;

namespace XdsObjects
{
  /// <summary>
  /// XDS Object
  /// </summary>
  public class XdsSlot
  {
    #region Internal

    /// <summary>
    /// Slot Name
    /// </summary>
    public String Name
    {
      get
      {
        return name;
      }
      set
      {
        name = value;
      }
    }
    String name;
    List<String> values;
    Guid id;

    #endregion Internal
    #region Initialize

    /// <summary>
    /// Default Creator
    /// </summary>
    public XdsSlot() 
    {
      //Load the values
      Values = new List<string>();
      ID     = Guid.NewGuid();
    }

    #endregion Initialize

    #region Translator

    /// <summary>
    /// Load
    /// </summary>
    /// <param name="NewSlot"></param>
    internal XdsSlot(Slot NewSlot) : this()
    {
      //Load the name
      Name = NewSlot.name;

      //Load the values
      Values.AddRange(NewSlot.ValueList);
    }

    /// <summary>
    /// Returns the values combined together
    /// </summary>
    public String AllValues
    {
      get
      {
        var Builder = new StringBuilder();
        foreach (String Value in Values)
        {
          //Add the line
          Builder.AppendLine(Value);
        }
        return Values.Count > 0 ? Builder.ToString(0, Builder.Length - Environment.NewLine.Length) : Builder.ToString();
      }
      set
      {
        Values = Regex.Split(value, "\\r?\\n|\\r").ToList<String>();
      }
    }

    /// <summary>
    /// List of Values
    /// </summary>
    public List<String> Values 
    {
      get
      {
        return values;
      }
      internal set
      {
        values = value;
      }
    }

    /// <summary>
    /// Identifier
    /// </summary>
    public Guid ID
    {
      get
      {
        return id;
      }
      set
      {
        id = value;
      }
    }

    #endregion Translator
  }
}
