/*
 * Holds a body part's raw bytes together with its type string.
 */
using System;
using System.Xml.Serialization;

namespace XdsObjects
{
    class BodyPart
    {
        internal Byte[] Bytes;
        internal string Type;
    }
}
