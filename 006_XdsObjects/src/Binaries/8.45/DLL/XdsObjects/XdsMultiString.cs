using System.Collections.Generic;
using System.Linq;
using XdsObjects.XML_InnerObjects;
using System.Text;
using System.Text.RegularExpressions;
using System;

namespace XdsObjects
{
    /// <summary>
    /// Object containing a list of Strings. <br />
    /// Functions as a receipt of values, as most of the values takes a string array as input.
    /// </summary>
    public class XdsMultiString
    {
        #region Definiations

        private List<string> strings = new List<string>();
        #endregion

        #region Converters
        /// <summary>
        /// Converts the Value to XdsMultiString
        /// </summary>
        /// <param name="String">Value</param>
        /// <returns>The new XdsMultiString</returns>
        public static implicit operator XdsMultiString(string String)
        {
            return new XdsMultiString(String);
        }
        /// <summary>
        /// Converts the List to XdsMultiString
        /// </summary>
        /// <param name="List">Values</param>
        /// <returns>The new XdsMultiString</returns>
        public static implicit operator XdsMultiString(List<string> List)
        {
            return new XdsMultiString(List);
        }
        /// <summary>
        /// Converts the Values to XdsMultiString
        /// </summary>
        /// <param name="Array">Value</param>
        /// <returns>The new XdsMultiString</returns>
        public static implicit operator XdsMultiString(string[] Array)
        {
            return new XdsMultiString(Array);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance of the object as per the single value.
        /// </summary>
        /// <param name="String">Intitial value</param>
        public XdsMultiString(string String)
        {
            Strings.Add(String);
        }
        /// <summary>
        /// Creates a new instance of the object as per the values in a list.
        /// </summary>
        /// <param name="StringList">Intitial value</param>
        public XdsMultiString(IEnumerable<string> StringList)
        {
            Strings.AddRange(StringList);
        }
        /// <summary>
        /// A parameterless constructor. Use with care, it's able to overwrite a multivalued field
        /// when used like such: CLASS.FIELD = new XdsMultiString();
        /// </summary>
        public XdsMultiString()
        {

        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the values of the data object.
        /// </summary>
        public IEnumerable<string> Values
        {
            get
            {
                return Strings;
            }
        }

        /// <summary>
        /// Reads all data in a single string, and seperates it by newline.
        /// </summary>
        /// <param name="values">The newline separated values</param>
        /// <returns>XdsMultiString instance</returns>
        public static XdsMultiString FromAllValues(string values)
        {
            return new XdsMultiString() { AllValues = values };
        }

        /// <summary>
        /// Gets or sets the strings part of the object.
        /// </summary>
        public List<string> Strings
        {
            get { return strings; }
            set { strings = value; }
        }

        /// <summary>
        /// Strings, but returned without anything null or empty.
        /// </summary>
        public IEnumerable<string> NonNullValues
        {
            get
            {
                return Strings.Where(A => !string.IsNullOrEmpty(A));
            }
        }

        /// <summary>
        /// Used when loading or building objects.
        /// </summary>
        /// <param name="A">Xml from XdsIO.</param>
        /// <returns>MultiString, or null.</returns>
        internal static XdsMultiString FromSlot(Slot A)
        {
            if (A == null || A.ValueList == null)
            return null;

            return new XdsMultiString(A.ValueList);

        }

        /// <summary>
        /// String value of the object. Can be newline seperated.
        /// </summary>
        public string AllValues
        {
            get
            {
                StringBuilder SB = new StringBuilder();
                foreach (string S in Strings)
                    if (string.IsNullOrEmpty(S))
                        SB.Append(S);
                    else
                        SB.AppendLine(S);

                return SB.ToString();
            }
            set
            {
                Strings = Regex.Split(value, "\\r?\\n|\\r").ToList();
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Returns is the searched string is present in the dataset.
        /// </summary>
        /// <param name="String">The string to compare to</param>
        /// <returns>True or false if the String is one of the values.</returns>
        public bool Contains(string String)
        {
            return Strings.Contains(String);
        }
        #endregion
    }
}
