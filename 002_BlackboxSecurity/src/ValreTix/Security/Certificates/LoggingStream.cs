/*
 * Wraps another stream and forwards every member to it, while also logging the bytes that pass
 * through Read and Write as rows of hex and ASCII text via Log.Write. Each instance takes a
 * sequence number from a counter shared by all instances. That number appears in the default row
 * prefix unless Label is set. Read logs after the inner stream has filled the buffer, and Write
 * logs before the bytes are passed on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

internal class AssociationStream : Stream
{
    #region Variables
    private Stream Stream;
    /// <summary>
    /// Shared by all instances and incremented atomically in the constructor, so the first wrapper
    /// gets 1 and no two get the same number.
    /// </summary>
    private static int NextId = 0;

    internal int InstanceNumber;

    /// <summary>
    /// Returns 0 when the wrapped stream is null, otherwise the instance number.
    /// </summary>
    public int Id
    {
        get
        {
            if (this.Stream == null)
                return 0;
            return this.InstanceNumber;
        }
    }

    private string sLogName;
    /// <summary>
    /// When non-empty, this replaces the whole default prefix, including the IN/OUT direction
    /// marker.
    /// </summary>
    public string Label
    {
        get
        {
            return sLogName;
        }

        set
        {
            sLogName = value;
        }
    }
    #endregion
    #region Constructors
    public AssociationStream(Stream stream)
    {
        this.Stream = stream;
        this.InstanceNumber = Interlocked.Increment(ref AssociationStream.NextId);
    }
    #endregion
    #region Properties
    public override bool CanRead
    {
        get { return this.Stream.CanRead; }
    }

    public override bool CanSeek
    {
        get { return this.Stream.CanSeek; }
    }

    public override bool CanWrite
    {
        get { return this.Stream.CanWrite; }
    }

    public override long Length
    {
        get { return this.Stream.Length; }
    }

    public override long Position
    {
        get { return this.Stream.Position; }
        set { this.Stream.Position = value; }
    }
    #endregion
    #region Methods
    public override void Flush()
    {
        this.Stream.Flush();
    }

    /// <summary>
    /// Copies count bytes starting at offset but dumps only the first retval of them, so buffer
    /// space the inner read did not fill is left out of the log.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        int retval = this.Stream.Read(buffer, offset, count);

        byte[] buf = new byte[count];
        System.Array.Copy(buffer, offset, buf, 0, count);

        if (string.IsNullOrEmpty(Label))
            DumpBytes("Association (" + this.Id.ToString() + ") IN : ", buf, retval);
        else
            DumpBytes(Label, buf, retval);

        return retval;
    }

    /// <summary>
    /// Logging happens before forwarding, so the dump is written even if the inner Write then
    /// throws.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count)
    {
        byte[] buf = new byte[count];
        System.Array.Copy(buffer, offset, buf, 0, count);

        if (string.IsNullOrEmpty(Label))
            DumpBytes("Association (" + this.Id.ToString() + ") OUT: ", buf, count);
        else
            DumpBytes(Label, buf, count);

        this.Stream.Write(buffer, offset, count);

    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return this.Stream.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        this.Stream.SetLength(value);
    }

    /// <summary>
    /// Prints up to maxCount bytes of buffer, 16 per row, each row being the prefix, two-digit hex
    /// bytes and then their ASCII text. For example, 20 bytes give one full row and a second row of
    /// 4. maxCount must not exceed buffer.Length.
    /// </summary>
    public void DumpBytes(string stringName, byte[] buffer, int maxCount)

    {
        if (buffer == null || buffer.Length == 0)
        {
            Log.Write("No Data");
        }

        StringBuilder hex = new StringBuilder();
        hex.EnsureCapacity(64);

        StringBuilder ascii = new StringBuilder();
        ascii.EnsureCapacity(64);

        int n = 0; // bytes processed

        while (n < maxCount)
        {
            // At each 16-byte boundary, the finished row is written out (except before the first
            // byte) and both builders restart with the prefix.
            if (n % 16 == 0)
            {
                if (n > 0) // writing only at end of each row
                {
                    Log.Write(hex.ToString() + " " + ascii.ToString());
                }
                hex.Length = 0;
                hex.Append(stringName);
                ascii.Remove(0, ascii.Length);
            }

            hex.Append(buffer[n].ToString("X2")).Append(" ");
            // Bytes are decoded one at a time, and the ASCII encoding turns bytes above 0x7F into
            // '?'.
            ascii.Append(System.Text.Encoding.ASCII.GetString(buffer, n, 1));
            n++;
        }

        // Emits the last row, which may hold fewer than 16 bytes.
        Log.Write(hex.ToString() + " " + ascii.ToString());
    }
    #endregion
}
