using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
  /// <summary>
  /// slot are "name-value pairs" used for almost everything in XDS 
  /// This class allows to easily create/update then and find them into a slot collection
  /// Slots operate as a sort of nambe-valye collection, since multiple different name-values can be created
  /// 
  /// For a specifi name, multiple Values can be present
  /// </summary>
  public class Slot
  {
    [XmlAttribute]
    public string name;
    
    [XmlArrayItem("Value")]
    public List<string> ValueList = new List<string>();

    #region constructors

    public Slot() {}

    public Slot(string Name, string Value)
    {
      name = Name;
      ValueList.Add(Value);
    }

    public Slot(string Name, DateTime Value)
    {
      name = Name;
      if (Value.TimeOfDay == TimeSpan.Zero) ValueList.Add(Value.ToString("yyyyMMdd"));
      else ValueList.Add(Value.ToString("yyyyMMddHHmmss"));
    }

    public Slot(string Name)
    {
      name = Name;
    }

    public Slot(string Name, XdsMultiString Value)
    {
      name = Name;
      if (Value != null) ValueList.AddRange(Value.NonNullValues);
    }

    internal Slot(XdsSlot slot)
    {
      name = slot.Name;
      ValueList.AddRange(slot.Values);
    }

    #endregion

    internal void Add(string value)
    {
      ValueList.Add(XdsGlobal.CleanStringValue(value));
    }

    internal void Add(IEnumerable<string> values)
    {
      StringBuilder sb;

      sb = new StringBuilder("(");

      foreach (string value in values)
      {
        if (sb.Length > 1)
          sb.Append(",");
        sb.Append(XdsGlobal.CleanStringValue(value));
      }

      sb.Append(")");

      this.ValueList.Add(sb.ToString());
    }

    internal void Add(IEnumerable<XdsCode> Codes)
    {
      List<String> values;

      if (Codes.Count() > 0)
      {
        values = new List<string>();

        foreach (XdsCode code in Codes)
          values.Add(code.CodeValue + @"^^" + code.CodingScheme);

        this.Add(values);
      }
    }

    /// <summary>
    /// this function checks the values for each slot to make sure they do not exceed the expected values
    /// If a slot have a value that is too long, an exception is thrown
    /// </summary>
    internal void Validate()
    {
      foreach (string value in ValueList)
      {
        if (value.Length > 256)
        {
          throw new Exception("Slot too long: Name = " + this.name + " : Value = " + value);
        }
      }
    }
  }
}
