/*
 * Extends BinaryReader so CRLF-terminated text lines and fixed-size character blocks can be read
 * from the same stream as binary data. ReadLine holds back one character to detect the CRLF pair.
 */
using System.Linq;
using System.Text;
using System.IO;

namespace XdsObjects.Internal
{
    public class MixedReader : BinaryReader
    {
        public MixedReader(Stream stream) : base(stream)
        {

        }
        public string ReadLine()
        {
            string tr;
            StringBuilder x = new StringBuilder();
            // This read is outside the try, so an empty stream throws EndOfStreamException to the
            // caller.
            char temp1 = ReadChar();
            char temp2;
            try
            {
                while (true)
                {
                    temp2 = ReadChar();
                    // Only CR followed by LF ends a line, and both are dropped; a lone CR or LF is
                    // kept, so "a\rb\r\n" yields "a\rb".
                    if (temp1 == '\r' && temp2 == '\n')
                    {
                        tr = x.ToString();
                        break;
                    }
                    else if (temp1 == '\r' && temp2 != '\n')
                    {
                        x.Append(temp1);
                        temp1 = temp2;
                        continue;
                    }
                    else
                    {
                        x.Append(temp1);
                        temp1 = temp2;
                        continue;
                    }
                }
            }
            catch (EndOfStreamException)
            {
                // At end of stream the held-back character is appended, so a trailing lone CR
                // stays in the result.
                x.Append(temp1);
                tr = x.ToString();
            }
            return tr;
        }
        public void ReadBlock(char[] data, int Position, int Length)
        {

            // The break makes this run once, writing Length characters into data starting at index
            // Position.
            do
            {
                for (int i = Position; i < Length + Position; ++i)
                {
                    data[i] = ReadChar();
                }
                break;

            } while (true);
        }
        public long LengthRemaining
        {
            get
            {
                // Counts bytes, not characters, and needs a stream that supports Length and
                // Position.
                return BaseStream.Length - BaseStream.Position;
            }
        }
    }
}
