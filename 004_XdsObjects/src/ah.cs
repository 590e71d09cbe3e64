using System;
using System.Xml.Serialization;

namespace XdsObjects
{
    class BinaryData
    {
        internal Byte[] bytes;
        internal string contentType;
    }
}
