using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace

namespace XdsObjects.XML_InnerObjects
{
    public class Slot
    {
        public Slot()
        {
        }

        /// <summary>
        /// Adds a string slot
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Value"></param>
        public Slot(string Name, string Value)
        {
            name = Name;
            ValueList.Add(Value);
        }

        /// <summary>
        /// Add a DateTime expression - YYYYMMDD (if there is no time portion) or YYYYMMDDHHmmss
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Value"></param>
        public Slot(string Name, System.DateTime Value)
        {
            name = Name;
            if (Value.TimeOfDay == System.TimeSpan.Zero)
            {
                ValueList.Add(Value.ToString("yyyyMMdd"));
            }
            else
            {
                ValueList.Add(Value.ToString("yyyyMMddHHmmss"));
            }
        }

        public Slot(string Name)
        {
            name = Name;
        }

        public Slot(string Name, XdsMultiString Value)
        {
            name = Name;
            if (Value != null)
            {
                ValueList.AddRange(Value.NonNullValues);
            }
        }

        internal Slot(XdsSlot x)
        {
            name = x.Name;
            ValueList.AddRange(x.Values);
        }

        internal void AddEncoded(string s)
        {
            ValueList.Add(XdsGlobal.XmlEncode(s));
        }

        internal void AddMultiple(IEnumerable<string> values)
        {
            var sb = new StringBuilder("(");
            foreach (var s in values)
            {
                if (sb.Length > 1)
                {
                    sb.Append(",");
                }
                sb.Append(XdsGlobal.XmlEncode(s));
            }
            sb.Append(")");
            ValueList.Add(sb.ToString());
        }

        /// <summary>
        /// Add a list of concept codes in the format (CODEVALUE^^CODINGSCHEME,CODEVALUE^^CODINGSCHEME...)
        /// </summary>
        /// <param name="codes"></param>
        internal void AddMultiple(IEnumerable<XdsCode> codes)
        {
            if (codes.Count()>0)
            {
                var l = new List<string>();
                foreach (var c in codes)
                {
                    l.Add(c.CodeValue + "^^" + c.CodingScheme);
                }
                AddMultiple(l);
            }
        }

        internal void CheckLength()
        {
            foreach (var s in ValueList)
            {
                if (s.Length > 256)
                {
                    throw new System.Exception("Slot too long: Name = " + name + " : Value = " + s);
                }
            }
        }

        [XmlAttribute] public string name;

        [XmlArrayItem("Value")] public List<string> ValueList = new List<string>();
    }

    public class SlotCollection : List<Slot>
    {
        public SlotCollection()
        {
        }

        /// <summary>
        /// Gets a Slot with the specified name - there is only suppose to be one slot with a given name but it's not enforced by repository
        /// </summary>
        public Slot this[string Name]
        {
            get
            {
                // need to use a closure in case i have to repeat the same action for multiple slots
                return Find(s => s.name == Name);  // type inference is putting in the parameter of the slot for you
            }
        }

        public void AddIfNotNull(string name, string value)
        {
            if (value != null && value != "")
            {
                Add(new Slot(name, value));
            }
        }

        public void AddIfNotNull(string name, System.DateTime dt)
        {
            if (dt != System.DateTime.MinValue)
            {
                Add(new Slot(name, dt));
            }
        }

        public Slot GetAndRemove(string s)
        {
            var slot = this[s];
            if (slot != null)
            {
                Remove(slot);
            }
            return slot;
        }

        internal void AddRange(List<XdsSlot> slots)
        {
            foreach (var o in slots)
            {
                Add(new Slot(o));
            }
        }
    }
}
