using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

// This class wraps the response data stream, and uses the first portion to read the header,
// and then returns the rest as body data.
class HttpResponseStream : Stream
{
    private LineReader _stream;
    private bool _proxy;
    private enum ReadState
    {
        Headers,
        UntilClose,
        ContentLength,
        Ended,
        Chunked,
        Complete,
        Closed
    }
    private ReadState _bodyState = ReadState.Headers;
    private byte[] _tempChunkData;
    private int _tempChunkDataLength;
    private int _tempChunkDataPos;
    public HttpResponseStream(LineReader datastream, bool Proxy)
    {
        _stream = datastream;
        _proxy = Proxy;
    }
    void CreateTempData(byte[] data)
    {
        this._tempChunkDataLength = data.Length;
        this._tempChunkDataPos = 0;
        this._tempChunkData = data;
    }
    void ReadTempData(byte[] data, ref int offset, ref int count)
    {
        int length = Math.Min(count, this._tempChunkDataLength - this._tempChunkDataPos);
        if (length <= 0)
            return;
        Array.Copy(_tempChunkData, this._tempChunkDataPos, data, offset, length);
        this._tempChunkDataPos += length;
        offset += length;
        count -= length;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        int totalCount = count;
        while (count > 0)
        {
            if (_bodyState == ReadState.Closed)
                return totalCount - count;
            switch (_bodyState)
            {
                case ReadState.Headers:
                    // http response doesn't specify a length, so read the headers to find out how long.
                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    if (_stream.ReadLine().StartsWith("HTTP/1.1 100"))
                    {
                        // skip the rest of the interim response up to its blank line
                        while (!string.IsNullOrEmpty(_stream.ReadLine())) { }
                        break;
                    }
                    while (true)
                    {
                        string line = _stream.ReadLine();
                        if (line == "")
                            break;
                        int index = line.IndexOf(':');
                        string name = line.Substring(0, index);
                        string value = line.Substring(index + 1).Trim();
                        if (!headers.ContainsKey(name))
                            headers.Add(name, value);
                        else headers[name] = headers[name] + ", " + value;
                    }
                    if (headers.ContainsKey("Transfer-Encoding") && headers["Transfer-Encoding"] == "chunked")
                    {
                        _bodyState = _proxy ? ReadState.ContentLength : ReadState.UntilClose;
                    }
                    else if (headers.ContainsKey("Content-Length"))
                    {
                        _contentLength = int.Parse(headers["Content-Length"]);
                        _bodyState = _proxy ? ReadState.Chunked : ReadState.Ended;
                    }
                    else 
                        throw new Exception("http length unclear");
                    if (_bodyState == ReadState.Chunked || _bodyState == ReadState.ContentLength)
                    {
                        //First deal with the string data
                        string header = "Content-Type: " + headers["Content-Type"] + "\r\n\r\n";
                        CreateTempData(Encoding.ASCII.GetBytes(header));
                    }
                    break;

                case ReadState.ContentLength:
                    ReadTempData(buffer, ref offset, ref count);
                    if (count > 0)
                        _bodyState = ReadState.UntilClose;
                    break;

                case ReadState.Chunked:
                    ReadTempData(buffer, ref offset, ref count);
                    if (count > 0)
                        _bodyState = ReadState.Ended;
                    break;

                case ReadState.UntilClose:
                    ReadTempData(buffer, ref offset, ref count);
                    if (count <= 0)
                        break;
                    int size = int.Parse(_stream.ReadLine(),
                               NumberStyles.AllowHexSpecifier);
                    if (size <= 0)
                    {
                        _bodyState = ReadState.Closed;
                        break;
                    }
                    byte[] cdata = _stream.ReadBytes(size);
                    //Now create a buffer for the byte data
                    CreateTempData(cdata);
                    _stream.Read(); // read the newline after the chunk data
                    _stream.Read();
                    break;

                case ReadState.Ended:
                    if (_contentLength <= 0)
                    {
                        _bodyState = ReadState.Closed;
                        break;
                    }
                    int readbytes = Math.Min(count, _contentLength);
                    readbytes = _stream.Read(buffer, offset, readbytes);
                    if (readbytes <= 0)
                    {
                        _bodyState = ReadState.Closed;
                        break;
                    }
                    offset += readbytes;
                    count -= readbytes;
                    _contentLength -= readbytes;
                    break;
            }
        }
        return totalCount;
    }
    private int _contentLength;
    public override bool CanRead
    {
        get { return true; }
    }

    public override bool CanSeek
    {
        get { return false; }
    }

    public override bool CanWrite
    {
        get { return false; }
    }

    public override void Flush()
    {
        throw new NotSupportedException();
    }

    public override long Length
    {
        get { throw new NotSupportedException(); }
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
