using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
  /// <summary>
  /// SlotCollection is inherited from a generic List
  /// </summary>
  public class SlotCollection : List<Slot>
  {
    public Slot this[string Name]
    {
      get
      {
        // Returns the first slot with this exact name, or null if none matches.
        return this.Find(delegate(Slot s) { return s.name == Name; });
      }
    }

    /// <summary>
    /// Create a new Slot (if the are differnet from null) and add them to the collection
    /// </summary>
    /// <param name="name">The name of the slot</param>
    /// <param name="value">the value of the slot</param>
    public void AddIfNotNull(string name, string value)
    {
      if (!string.IsNullOrEmpty(value))
      {
        this.Add(new Slot(name, value));
      }
    }

    /// <summary>
    /// Create a new Slot (if the are differnet from null) and add them to the collection
    /// </summary>
    /// <param name="name">The name of the slot</param>
    /// <param name="dt">the value of the slot</param>
    public void AddIfNotNull(string name, DateTime? dt)
    {
      // DateTime.MinValue counts as unset, so it is skipped just like null.
      if (dt != null && dt != DateTime.MinValue)
      {
        this.Add(new Slot(name, dt.Value));
      }
    }

    public void AddIfNotNull(string name, XdsMultiString value)
    {
      // Skipped when null or when AllValues is null or empty.
      if (value != null && !string.IsNullOrEmpty(value.AllValues))
      {
        this.Add(new Slot(name, value));
      }
    }

    /// <summary>
    /// this function searches for a specific slot value and returns it
    /// else, it returns null
    /// </summary>
    /// <param name="s">the string that represents the name of the slot</param>
    /// <returns></returns>
    public Slot GetAndRemove(string s)
    {
      Slot slot = null;
      // Removes only the first slot with this name; any later slot with the same name stays.
      slot = this[s];
      if (slot != null)
      {
        this.Remove(slot);
      }
      return slot;
    }

    internal void Add(List<XdsSlot> slots)
    {
      // A null list adds nothing.
      if (slots != null)
      {
        foreach (XdsSlot slot in slots)
        {
          this.Add(new Slot(slot));
        }
      }
    }
  }
}
