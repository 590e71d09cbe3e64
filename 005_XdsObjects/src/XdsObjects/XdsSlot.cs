/*
 * Holds a named slot made of a name, a list of string values and a Guid identity. A slot is built
 * empty or copied from an inner Slot object. AllValues shows the values as one newline-joined text
 * and also accepts such text back, splitting it into one value per line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
    public class XdsSlot
    {
        private string _name;
        private List<string> _values;
        private Guid _id;

        /// <summary>
        /// Starts with an empty value list and a freshly generated ID, so Values is non-null right
        /// after construction.
        /// </summary>
        public XdsSlot()
        {
            Values = new List<string>();
            ID     = Guid.NewGuid();
        }

        /// <summary>
        /// Chains to the default constructor first so the list exists, then appends the slot's
        /// values into this object's own list.
        /// </summary>
        internal XdsSlot(Slot i_slot) : this()
        {
            Name = i_slot.name;
            this.Values.AddRange(i_slot.ValueList);
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        } //Name

        public List<string> Values
        {

            get
            {
                return this._values;
            }
            internal set
            {
                this._values = value;
            }
        }

        public Guid ID
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        public string AllValues
        {
            get
            {
                // Appends each value followed by a newline, then cuts off the final newline.
                // Values "a" and "b" give "a", a newline, then "b". An empty list gives an empty
                // string.
                StringBuilder sb = new StringBuilder();
                foreach (string value in Values)
                    sb.AppendLine(value);
                return sb.Length > 0 ? sb.ToString(0, sb.Length - Environment.NewLine.Length) : string.Empty;
            }
            set
            {
                // Accepts CRLF, CR or LF as separators, so text from the getter splits back into
                // the same values. An empty string gives one empty value.
                Values = Regex.Split(value, "\r\n|\r|\n").ToList();
            }
        }

    } //XdsSlot
} //XdsObjects
