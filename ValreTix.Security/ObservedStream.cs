/*
 * Wraps another stream and writes every byte that passes through to the log as a hex and ASCII
 * dump, without changing the data. Read pulls from the inner stream first and then logs what
 * arrived, while Write logs first and then forwards. Each instance takes a number from a counter
 * shared by all instances, and that number tags the log lines when no RemoteAddress is set. The
 * remaining Stream members pass straight to the inner stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Net.Sockets;
using System.Threading;
using System.IO;

internal class ObservedStream : System.IO.Stream
{
    private Stream _RawStream;
    internal int instanceId;
    /// <summary>
    /// Shared by every instance; Interlocked.Increment gives concurrent constructors distinct
    /// numbers, starting at 1.
    /// </summary>
    private static int _ConnectionCounter;
    public string RemoteAddress
    {
        get;
        set;
    }

    public ObservedStream(Stream rawStream)
    {
        _RawStream = rawStream;

        instanceId = Interlocked.Increment(ref _ConnectionCounter);
    }

    public int Id
    {
        get
        {
            // An instance built around a null stream reports 0 instead of its sequence number.
            if (_RawStream == null)
                return 0;

            return instanceId;
        }

    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        int rval;
        rval = _RawStream.Read(buffer, offset, count);

        // The copy is sized to the requested count, but only the first rval bytes are logged, so a
        // 4096-byte request that returns 10 bytes dumps ten bytes.
        byte[] data = new byte[count];

        Array.Copy(buffer, offset, data, 0, count);

        if (!string.IsNullOrEmpty(RemoteAddress))
        {
            // A set RemoteAddress becomes the whole prefix, so its lines carry no IN or OUT
            // marker.
            LogBuffer(RemoteAddress, data, rval);
        }
        else
        {
            LogBuffer(@"Association (" + Id.ToString() + ") IN : ", data, rval);

        }
        return rval;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        byte[] data = new byte[count];

        Array.Copy(buffer, offset, data, 0, count);

        if (!string.IsNullOrEmpty(RemoteAddress))
        {
            LogBuffer(RemoteAddress, data, count);
        }
        else
        {
            LogBuffer(@"Association (" + Id.ToString() + ") OUT: ", data, count);

        }

        // Logging happens before forwarding, so the dump is written even if the inner write then
        // throws.
        _RawStream.Write(buffer, offset, count);
    }

    /// <summary>
    /// Emits one log line per 16 bytes: the prefix, each byte as two hex digits and a space, then a
    /// space and the ASCII text; 20 bytes give a line of 16 and a line of 4. The bytes argument
    /// must not exceed data.Length.
    /// </summary>
    public void LogBuffer(
        string Prefix,
        byte[] data, int bytes)
    {
        if ((data == null) || (data.Length == 0))
        {
            Logger.Log(@"No Data");
        }

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.EnsureCapacity(64);
        System.Text.StringBuilder sbChar = new System.Text.StringBuilder();
        sbChar.EnsureCapacity(64);


        int Col = 0;

        while (Col < bytes)
        {
            if ((Col % 16) == 0)
            {
                // a full line of 16 bytes is written before starting the next one
                if (Col > 0)
                    Logger.Log(sb.ToString() + @" " + sbChar.ToString());

                // Both builders are cleared at each 16-byte boundary so the next line starts from
                // the prefix alone.
                sb.Length = 0;
                sb.Append(Prefix);
                sbChar.Remove(0, sbChar.Length);
            }

            sb.Append(data [Col].ToString(@"X2")).Append(@" ");
            // Encoding.ASCII turns bytes above 0x7F into '?' in the text column.
            sbChar.Append(System.Text.Encoding.ASCII.GetString(data, Col, 1));
            Col++;
        }

        // Writes the last, possibly partial, line that the loop leaves pending.
        Logger.Log(sb.ToString() + @" " + sbChar.ToString());
    }

    #region Override Methods
    public override bool CanRead
    {
        get
        {
            return _RawStream.CanRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return _RawStream.CanSeek;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return _RawStream.CanWrite;
        }
    }


    public override void Flush()
    {
        _RawStream.Flush();
    }

    public override long Length
    {
        get
        {
            return _RawStream.Length;
        }
    }

    public override long Position
    {
        get
        {
            return _RawStream.Position;
        }
        set
        {
            _RawStream.Position = value;
        }
    }



    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        return _RawStream.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        _RawStream.SetLength(value);
    }


    #endregion
}
