using System.IO;
using System.Xml.Serialization;

namespace XdsObjects
{
    /// <summary>
    /// Provides methods to serialize and deserialize a stream using the reflection attributes.
    /// </summary>
    public static class XdsObjectSerializer
    {
        // Serialize to a stream using all the Reflection items
        public static void Serialize<T>(T Data, System.IO.Stream Stream) where T : class
        {
            new ReflectionSerializer<T>().WriteObject(Stream, Data);
        }

        // Deserialize a stream to a strong type using all the reflection items provided
        public static T Deserialize<T>(System.IO.Stream Stream) where T : class
        {
            return new ReflectionSerializer<T>().ReadObject(Stream) as T;
        }
    }
}
