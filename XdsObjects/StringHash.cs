/*
 * Computes a 32-bit FNV-1a hash over a string's UTF-16 chars. Null hashes to 0, while "" hashes to
 * 2166136261.
 */
namespace XdsObjects
{
    internal sealed class StringHash
    {
        internal static uint getHashCode(string s)
        {
            uint hash = 0u;
            if (s == null)
            {
                return hash;
            }
            hash = 2166136261u;
            for (int i = 0; i < s.Length; i++)
            {
                // Each whole 16-bit char is XORed in, not its bytes. The multiply wraps modulo
                // 2^32 in the default unchecked context.
                hash = (s[i] ^ hash) * 16777619u;
            }
            return hash;
        }
    }
}
