namespace XdsObjects
{
    /// <summary>
    /// One part of a MIME multipart document: its content type and its decoded content
    /// </summary>
    internal class BodyPart
    {
        /// <summary>
        /// The Content-Type of the part
        /// </summary>
        internal string Type;

        /// <summary>
        /// The content of the part, decoded from its Content-Transfer-Encoding
        /// </summary>
        internal byte[] Bytes;
    }
}
