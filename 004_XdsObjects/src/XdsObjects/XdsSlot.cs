/*
 * Holds a named slot as a list of string values with its own GUID, copied from an XML slot or
 * built directly, and lets the values be read or replaced as one newline-separated text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

namespace XdsObjects 
{
    // slots contain information about documents
    public class XdsSlot
    {
        private string _Name;
        private List<string> _Values;
        private Guid _ID;        

        public XdsSlot()
        {
            this.Values = new List<string>();
            this.ID = Guid.NewGuid();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the list exists before the XML values are
        /// appended.
        /// </summary>
        internal XdsSlot(XML_InnerObjects.Slot SlotObj)
            : this()
        {
            this.Name = SlotObj.name;
            this.Values.AddRange(SlotObj.ValueList);
        }

        /// <summary>
        /// Slot name
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Slot values
        /// </summary>
        public List<string> Values
        {
            get { return _Values; }
            // The private setter means callers change the list's contents; only the AllValues
            // setter replaces it.
            private set { _Values = value; }
        }

        /// <summary>
        /// Slot unique identifier
        /// </summary>
        public Guid ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// All combined slot values
        /// </summary>
        public string AllValues
        {
            get
            {
                StringBuilder A = new StringBuilder();
                foreach (string I in Values)
                {
                    A.AppendLine(I);
                }
                // AppendLine ends every value with a newline, so the last one is trimmed:
                // ["a","b"] gives "a", newline, "b"; an empty list gives an empty string.
                if (Values.Count > 0)
                    A.Length -= Environment.NewLine.Length;
                return A.ToString();
            }
            set
            {
                // Splitting on CRLF, CR or LF accepts line endings from any platform.
                Values = Regex.Split(value, "\r\n|\r|\n").ToList();
            }
        }
    }
}
