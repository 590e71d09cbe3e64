using System;
using System.IO;
using System.ServiceModel.Channels;
using System.Text;

namespace XdsObjects.Internal
{
    /// <summary>
    /// Turns the HTTP body the internal transport received into a WCF Message.
    /// For an MTOM binding the body reader puts the HTTP Content-Type ahead of the body
    /// ("Content-Type: ...", empty line). The MIME structure is read here with MixedReader, so that
    /// - a multipart/related reply whose HTTP Content-Type lacks its boundary is still read: Mono's
    ///   HTTP transport sends the bare encoder content type and puts the MIME header (MIME-Version,
    ///   Content-Type with the boundary) at the head of the body; failing both, the boundary is taken
    ///   from the body's first line;
    /// - a reply that is not multipart (a plain SOAP fault, a text-only server) is read as text,
    ///   and a multipart reply to a text binding is read as MTOM, in the binding's SOAP version.
    /// </summary>
    internal static class MixedMessageReader
    {
        internal static Message ReadMessage(MessageEncoder encoder, Stream body, bool mtom)
        {
            byte[] bytes = ReadAll(body);
            MemoryStream data = new MemoryStream(bytes);
            MixedReader reader = new MixedReader(data);

            // The HTTP Content-Type the body reader put ahead of an MTOM body
            string contentType = mtom ? ReadContentType(data, reader) : null;
            int bodyOffset = (int)data.Position;
            string firstLine = FirstLine(bytes, bodyOffset);

            // MIME message headers at the head of the body
            if (IsHeaderLine(firstLine))
            {
                string mimeContentType = ReadContentType(data, reader);
                if (mimeContentType != null)
                    contentType = mimeContentType;
                bodyOffset = (int)data.Position;
                firstLine = FirstLine(bytes, bodyOffset);
            }
            MemoryStream bodyStream = new MemoryStream(bytes, bodyOffset, bytes.Length - bodyOffset);

            bool multipart = contentType != null
                ? contentType.TrimStart().StartsWith("multipart/", StringComparison.OrdinalIgnoreCase)
                : firstLine.StartsWith("--");

            if (!multipart)
            {
                MessageEncoder text = mtom
                    ? new TextMessageEncodingBindingElement(encoder.MessageVersion, Encoding.UTF8).CreateMessageEncoderFactory().Encoder
                    : encoder;
                return text.ReadMessage(bodyStream, int.MaxValue, contentType ?? text.ContentType);
            }

            if (contentType == null || contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase) < 0)
                contentType = ContentTypeFromBody(bytes, bodyOffset, firstLine);

            MessageEncoder mtomEncoder = mtom
                ? encoder
                : new MtomMessageEncodingBindingElement(encoder.MessageVersion, Encoding.UTF8).CreateMessageEncoderFactory().Encoder;
            return mtomEncoder.ReadMessage(bodyStream, int.MaxValue, contentType);
        }

        /// <summary>
        /// Reads a block of header lines up to the empty line; returns its Content-Type (null if none)
        /// </summary>
        private static string ReadContentType(MemoryStream data, MixedReader reader)
        {
            string contentType = null;
            string line;
            while (data.Position < data.Length && (line = reader.ReadLine()) != "")
            {
                if (line.StartsWith("Content-Type:", StringComparison.OrdinalIgnoreCase))
                    contentType = line.Substring("Content-Type:".Length).Trim();
            }
            return contentType;
        }

        /// <summary>
        /// Builds the multipart/related content type from the body itself:
        /// the boundary is its first line, the start part is the first part's Content-ID
        /// </summary>
        private static string ContentTypeFromBody(byte[] bytes, int offset, string firstLine)
        {
            if (!firstLine.StartsWith("--"))
                throw new FormatException("The MTOM reply has no MIME boundary");

            string boundary = firstLine.Substring(2).Trim();
            string start = null;

            MemoryStream data = new MemoryStream(bytes, offset, bytes.Length - offset);
            MixedReader reader = new MixedReader(data);
            string line = "";
            while (data.Position < data.Length && !(line = reader.ReadLine()).StartsWith("--"))
            {
                // empty lines ahead of the first boundary
            }
            while (data.Position < data.Length && (line = reader.ReadLine()) != "")
            {
                if (line.StartsWith("Content-ID:", StringComparison.OrdinalIgnoreCase))
                    start = line.Substring("Content-ID:".Length).Trim();
            }

            StringBuilder contentType = new StringBuilder("multipart/related;type=\"application/xop+xml\";boundary=\"");
            contentType.Append(boundary).Append('"');
            if (!string.IsNullOrEmpty(start))
                contentType.Append(";start=\"").Append(start).Append('"');
            return contentType.ToString();
        }

        /// <summary>
        /// True for a MIME header line ("Name: value"), false for a boundary or XML content
        /// </summary>
        private static bool IsHeaderLine(string line)
        {
            int colon = line.IndexOf(':');
            if (colon <= 0 || !char.IsLetter(line[0]))
                return false;
            for (int i = 0; i < colon; i++)
            {
                if (!char.IsLetterOrDigit(line[i]) && line[i] != '-')
                    return false;
            }
            return true;
        }

        private static string FirstLine(byte[] bytes, int offset)
        {
            // skip the empty lines a MIME body may start with
            while (offset + 1 < bytes.Length && bytes[offset] == '\r' && bytes[offset + 1] == '\n')
                offset += 2;

            int end = offset;
            while (end < bytes.Length && bytes[end] != '\r' && bytes[end] != '\n')
                end++;
            return Encoding.ASCII.GetString(bytes, offset, end - offset);
        }

        private static byte[] ReadAll(Stream input)
        {
            byte[] buffer = new byte[0x8000];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    ms.Write(buffer, 0, read);
                return ms.ToArray();
            }
        }
    }
}
