using System.IO;
using System.Linq;
using System.Text;

class LineReader : BinaryReader
{
    public LineReader(Stream stream)
        : base(stream)
    {

    }
    public string ReadLine()
    {
        StringBuilder builder = new StringBuilder();
        char cur = ReadChar();
        while (true)
        {
            try
            {
                char next = ReadChar();
                if (cur == '\r' && next == '\n')
                    return builder.ToString();
                builder.Append(cur);
                cur = next;
            }
            catch (EndOfStreamException)
            {
                builder.Append(cur);
                return builder.ToString();
            }
        }
    }
    public void FillChars(char[] buffer, int index, int count)
    {
        for (int iter = index; iter < index + count; iter++)
            buffer[iter] = ReadChar();
    }
}
