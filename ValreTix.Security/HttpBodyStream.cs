using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Read-only stream that parses an HTTP response head from the wrapped reader and then hands out
/// the body, either de-chunked or limited to Content-Length bytes.
/// </summary>
class HttpBodyStream : Stream
{
	private enum BodyState
	{
		Start = 0,
		Passthrough = 1,
		ReadingChunks = 2,
		ReadingTrailer = 3,
		ReadingFixedLength = 4,
		Finished = 5,
		Failed = 6,
	}
    /// <summary>
    /// The current phase of Read, which persists between calls so a body can be drained across many
    /// Read calls.
    /// </summary>
    BodyState progress = BodyState.Start;
    HttpLineReader input;
    byte[] readBuffer;
    bool prepend_content_type;
    int bufferPos = 0;
    int bufferUsed = 0;
    /// <summary>
    /// Body bytes still to read in ReadingTrailer; it is counted down as bytes are delivered.
    /// </summary>
    int contentLength = 0;
    public HttpBodyStream(HttpLineReader a_input, bool a_prepend_content_type)
    {
        input = a_input;
        this.prepend_content_type = a_prepend_content_type;
    }
    /// <summary>
    /// Replaces the pending bytes that fillBuffer hands out, starting from the first byte of b.
    /// </summary>
    void loadReadBuffer(byte[] b)
    {
        bufferPos = 0;
        bufferUsed = b.Length;
        readBuffer = b;
    }
    /// <summary>
    /// Copies as many pending bytes as fit and advances offset and count by reference, so Read sees
    /// how much space is left; with no buffer loaded, bufferUsed equals bufferPos and nothing is
    /// copied.
    /// </summary>
    void fillBuffer(byte[] buffer,ref int offset,ref int count)
    {
        int len = Math.Min(count, bufferUsed-bufferPos);
        if (len > 0)
        {
            Array.Copy(readBuffer, bufferPos, buffer, offset, len);
            bufferPos += len;
            offset += len;
            count -= len;

        }

    }

    /// <summary>
    /// Loops until the caller's count is met; a call returns fewer bytes only after reaching
    /// Failed, which is also how the end of the body is reported.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        int origCount = count;
		while (count > 0)
        {
            switch (progress)
            {
				case BodyState.Start:
					{
						Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
						string statusLine = input.ReadLine();

						// An interim 100 response has its header block skipped, and the state
						// stays Start so the next pass reads the real response head.
						if (statusLine.StartsWith("HTTP/1.1 100"))
						{
							while (input.ReadLine() != "")
							{
							}
							break;
						}

						string line;
						while ((line = input.ReadLine()) != "")
						{
							int split = line.IndexOf(':');
							string name = line.Substring(0, split);
							string value = line.Substring(split + 1).Trim();
							if (headers.ContainsKey(name))
							{
								// Repeated header names are joined, so two Content-Length lines of
								// 5 would give "5, 5".
								headers[name] = headers[name] + ", " + value;
							}
							else
							{
								headers.Add(name, value);
							}
						}

						bool chunked = (headers.ContainsKey("Transfer-Encoding")) && ((headers["Transfer-Encoding"] == "chunked"));
						if (chunked)
						{
							progress = prepend_content_type ? BodyState.ReadingChunks : BodyState.Passthrough;
						}
						else
						{
							bool hasLength = (headers.ContainsKey("Content-Length"));
							if (hasLength)
							{
								contentLength = int.Parse(headers["Content-Length"]);
								progress = prepend_content_type ? BodyState.ReadingFixedLength : BodyState.ReadingTrailer;
							}
							else
								throw new Exception("http length unclear");
						}

						if ((progress == BodyState.ReadingFixedLength) || (progress == BodyState.ReadingChunks))
						{
							// For Content-Type text/plain this queues the 28 bytes "Content-Type:
							// text/plain\r\n\r\n", to be served before the body.
							string contentTypeHeader = "Content-Type: " + headers["Content-Type"] + "\r\n\r\n";
							loadReadBuffer(System.Text.Encoding.ASCII.GetBytes(contentTypeHeader));
						}
					}
                    break;
				case BodyState.ReadingChunks:
					// Serves the queued Content-Type bytes first and switches to chunk reading
					// once they are used up.
					fillBuffer(buffer, ref offset, ref count);
					if (count > 0)
					{
						progress = BodyState.Passthrough;
					}
					break;
				case BodyState.Passthrough:
					fillBuffer(buffer, ref offset, ref count);
					if (count > 0)
					{
						// The chunk size line is hex, so "1a" loads 26 bytes; the CRLF after the
						// chunk data is then consumed.
						int chunkSize = int.Parse(input.ReadLine(), System.Globalization.NumberStyles.AllowHexSpecifier);
						if (chunkSize > 0)
						{
							loadReadBuffer(input.ReadBytes(chunkSize));
							input.Read(); // CR in CRNL
							input.Read(); // NL in CRNL
						}
						else
						{
							// A zero-size chunk ends the body, so the next pass returns what was
							// copied so far.
							progress = BodyState.Failed;
						}
					}
					break;
				case BodyState.ReadingFixedLength:
					fillBuffer(buffer, ref offset, ref count);
					if (count > 0)
					{
						progress = BodyState.ReadingTrailer;
					}
					break;
				case BodyState.ReadingTrailer:
					if (contentLength > 0)
					{
						int readSize = Math.Min(count, contentLength);
						// Reads raw bytes straight from the reader, capped by both the space left
						// and the remaining length; a read of 0 bytes ends the stream.
						readSize = input.Read(buffer, offset, readSize);
						offset += readSize;
						count -= readSize;
						contentLength -= readSize;
						if (readSize == 0)
						{
							progress = BodyState.Failed;
						}
					}
					else
					{
						progress = BodyState.Failed;
					}
					break;
				case BodyState.Failed:
					return origCount - count;
                default:
                    break;

            }
        }

		return origCount;

	}

	public override bool CanRead
	{
		get
		{
			return true;
		}
	}

	public override bool CanSeek
	{
		get
		{
			return false;
		}
	}

	public override bool CanWrite
	{
		get
		{
			return false;
		}
	}

	public override void Flush()
	{
		throw new NotSupportedException();
	}

	public override long Length
	{
		get
		{
			throw new NotSupportedException();
		}
	}

	public override long Position
	{
		get
		{
			throw new NotSupportedException();
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException();
	}
}

class HttpLineReader : BinaryReader
{
    public HttpLineReader(Stream a_stream) : base(a_stream)
    { }
    /// <summary>
    /// Returns the next line without its CRLF terminator by holding one character back until the
    /// next one shows whether it ends the line; a lone CR stays in the text, and at end of stream
    /// the held character is appended and the partial line is returned.
    /// </summary>
    public string ReadLine()
    {
        StringBuilder sb = new StringBuilder();
        char last = this.ReadChar();
        char cur;
        try
        {
            while (true)
            {
                cur = ReadChar();
                if ((last == '\r') && (cur == '\n'))
                    break;
                sb.Append(last);
                last = cur;
            }
        }
        catch (EndOfStreamException)
        {
            sb.Append(last);
            return sb.ToString();
        }
        return sb.ToString();
    }
    /// <summary>
    /// Fills count characters starting at offset by calling ReadChar repeatedly.
    /// </summary>
    public void FillChars(char[] buffer, int offset, int count)
    {
        for (int i = offset; i < offset + count; i++)
        {
            buffer[i] = ReadChar();
        }

    }

}
