/*
 * Pairs a type label with a value stored as raw bytes for XML serialization. The string
 * constructor encodes its text as UTF-8 first, so both constructors end up with a byte array.
 */
using System;
using System.Windows.Forms;
using System.Management;
using System.ComponentModel.Design;
using System.Net.Sockets;
using System.Xml;
using System.Text;


using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    public class TypeValuePair
    {
        string type;

        [XmlAttribute("type")]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        byte[] m_value;

        /// <summary>
        /// XmlSerializer writes a byte[] attribute as base64 text.
        /// </summary>
        [XmlAttribute("value")]
        public byte[] Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        public TypeValuePair()
        {
        }


        public TypeValuePair(string Type, string Value)
        {
            this.Type = Type;
            // UTF-8 encoding turns "é" into the two bytes 0xC3 0xA9. A null string makes GetBytes
            // throw ArgumentNullException.
            this.Value = Encoding.UTF8.GetBytes(Value);
        }

        public TypeValuePair(string Type, byte[] Value)
        {
            this.Type = Type;
            this.Value = Value;
        }
    }
}
