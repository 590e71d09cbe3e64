namespace XdsObjects
{
    internal sealed class StringHash
    {
        internal static uint getHashCode(string s)
        {
            uint num = 0u;
            if (s == null)
            {
                return num;
            }
            num = 2166136261u;
            for (int i = 0; i < s.Length; i++)
            {
                num = (s[i] ^ num) * 16777619u;
            }
            return num;
        }
    }
}
