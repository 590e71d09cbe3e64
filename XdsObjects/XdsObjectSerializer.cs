/*
 * A thin generic wrapper that writes or reads an XML message object on a stream, creating a new
 * XmlSerializerObjectSerializer for each call.
 */
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace XdsObjects
{
    /// <summary>
    /// Static object for serializing xml message objects
    /// </summary>
    public static class XdsObjectSerializer
    {
        #region APIs
        public static void Serialize<T>(T Data, Stream Stream) where T : class
        {
            new XmlSerializerObjectSerializer<T>().WriteObject(Stream, Data);
        }

        public static T Deserialize<T>(Stream Stream) where T : class
        {
            // The as cast yields null rather than throwing when the object read is not a T.
            return new XmlSerializerObjectSerializer<T>().ReadObject(Stream) as T;
        }
        #endregion
    }
}
