/*
 * Pairs a type string with a raw byte value for XML serialization as two attributes. XmlSerializer
 * writes the byte[] attribute as base64 text. The string constructor stores its value as UTF-8
 * bytes, and the byte-array constructor keeps the array as given.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects {
   public class TypeValuePair {
        #region private data
        string _Type;
        byte[] _Value;
        #endregion
        #region public properties
        [XmlAttribute("type")]
        public string Type {
            get { return _Type; }
            set { _Type = value; }
        }

        [XmlAttribute("value")]
        public byte[] Value {
            get { return _Value; }
            set { _Value = value; }
        }
        #endregion
        public TypeValuePair() { }

        /// <summary>
        /// Initializes an instance of the XdsObjects.XML_InnerObjects.TypeValuePair.
        /// </summary>
        public TypeValuePair(string Type, string Value) {
            // Encoding.UTF8.GetBytes throws on a null Value; "é" becomes two bytes, so
            // Value.Length can exceed the string length.
            this.Type = Type;
            //transform value in byte
            this.Value = System.Text.Encoding.UTF8.GetBytes(Value);
        }

        /// <summary>
        /// The caller's array reference is stored rather than copied, so later changes to it show
        /// through Value.
        /// </summary>
        public TypeValuePair(string Type, byte[] Value) {
            this.Type = Type;
            this.Value = Value;
        }

    }
}
