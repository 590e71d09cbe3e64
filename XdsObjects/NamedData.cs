/*
 * Pairs a byte array with a string name; both fields start null.
 */
namespace XdsObjects
{
    internal class NamedData
    {
        internal byte[] Data;
        internal string Name;

        public NamedData()
        {
        }
    }
}
