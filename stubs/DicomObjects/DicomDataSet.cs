// Stand-in for DicomObjects.DicomDataSet, DicomAttribute and DicomDataSetCollection of DicomObjects (the
// product maker's own DICOM toolkit, not served and not to be fetched): a data set of attributes by tag, read
// from and written to DICOM Part 10 files in Explicit VR Little Endian only (other transfer syntaxes throw).
// The VR table knows only the tags XdsObjects uses; other tags added in code are written as SQ/OB/US/UL/LO by value type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text;
using DicomObjects.Enums;

namespace DicomObjects
{
    public class DicomDataSet
    {
        internal const string ExplicitVRLittleEndian = "1.2.840.10008.1.2.1";
        internal const string SecondaryCaptureImageStorage = "1.2.840.10008.5.1.4.1.1.7";
        private const string ImplementationClassUID = "2.25.163515744512432145377937417006937651041";
        private const uint ItemTag = 0xFFFEE000, ItemDelimitation = 0xFFFEE00D, SequenceDelimitation = 0xFFFEE0DD;
        internal static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        private static readonly Dictionary<uint, string> VRs = new Dictionary<uint, string>
        {
            { 0x00020000, "UL" }, { 0x00020001, "OB" }, { 0x00020002, "UI" }, { 0x00020003, "UI" }, { 0x00020010, "UI" }, { 0x00020012, "UI" },
            { 0x00080016, "UI" }, { 0x00080018, "UI" }, { 0x00080052, "CS" }, { 0x00080054, "AE" }, { 0x00081115, "SQ" }, { 0x00081150, "UI" },
            { 0x00081155, "UI" }, { 0x00081199, "SQ" }, { 0x0020000D, "UI" }, { 0x0020000E, "UI" }, { 0x0040A375, "SQ" }, { 0x0040E011, "UI" },
            { 0x00280002, "US" }, { 0x00280004, "CS" }, { 0x00280006, "US" }, { 0x00280010, "US" }, { 0x00280011, "US" },
            { 0x00280100, "US" }, { 0x00280101, "US" }, { 0x00280102, "US" }, { 0x00280103, "US" }, { 0x7FE00010, "OB" },
        };
        // attributes of value multiplicity 1-n: their Value is always an array
        internal static readonly HashSet<uint> MultiValued = new HashSet<uint> { 0x00080054 };
        // VRs with a 2 reserved bytes + 4 byte length header in explicit VR
        private static readonly HashSet<string> LongVRs = new HashSet<string> { "OB", "OD", "OF", "OL", "OV", "OW", "SQ", "SV", "UC", "UN", "UR", "UT", "UV" };
        internal static readonly HashSet<string> StringVRs = new HashSet<string> { "AE", "AS", "CS", "DA", "DS", "DT", "IS", "LO", "LT", "PN", "SH", "ST", "TM", "UC", "UI", "UR", "UT" };

        private readonly SortedDictionary<uint, DicomAttribute> attributes = new SortedDictionary<uint, DicomAttribute>();

        public DicomDataSet()
        {
        }

        /// <summary>Reads a DICOM Part 10 file (Explicit VR Little Endian).</summary>
        public DicomDataSet(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (data.Length < 132 || Latin1.GetString(data, 128, 4) != "DICM")
                throw new InvalidDataException("Not a DICOM Part 10 file (no DICM prefix)");
            Reader reader = new Reader(data) { Pos = 132 };
            DicomDataSet meta = new DicomDataSet();
            reader.ReadElements(meta, data.Length, 0x0002);
            string ts = meta[0x0002, 0x0010].Value as string;
            if (ts != ExplicitVRLittleEndian)
                throw new NotSupportedException("The DicomObjects stand-in reads Explicit VR Little Endian only, not transfer syntax " + ts);
            reader.ReadElements(this, data.Length, -1);
        }

        public DicomDataSet(Stream stream) : this(ReadAll(stream))
        {
        }

        /// <summary>Stored only: the stand-in validates nothing.</summary>
        public ValidationTypes ValidationTypes { get; set; }

        /// <summary>The attribute (group, element); an absent one has no value.</summary>
        public DicomAttribute this[int group, int element]
        {
            get
            {
                uint tag = Tag(group, element);
                return attributes.TryGetValue(tag, out DicomAttribute a) ? a : new DicomAttribute(tag, null, null);
            }
        }

        /// <summary>
        /// Adds or replaces an attribute: a DicomDataSetCollection (or DicomDataSet) for a sequence, a string
        /// (values separated by backslashes) or string array for text, numbers for US/UL, a byte[] for binary data.
        /// </summary>
        public void Add(int group, int element, object value)
        {
            uint tag = Tag(group, element);
            if (!VRs.TryGetValue(tag, out string vr))
                vr = value is DicomDataSetCollection || value is DicomDataSet ? "SQ" : value is byte[] ? "OB"
                   : value is ushort || value is ushort[] ? "US" : value is uint || value is uint[] ? "UL" : "LO";
            attributes[tag] = new DicomAttribute(tag, vr, Encode(vr, value));
        }

        public string InstanceUID { get { return GetString(0x0008, 0x0018); } set { Add(0x0008, 0x0018, value); } }
        public string SOPClass { get { return GetString(0x0008, 0x0016); } set { Add(0x0008, 0x0016, value); } }
        public string StudyUID { get { return GetString(0x0020, 0x000D); } set { Add(0x0020, 0x000D, value); } }
        public string SeriesUID { get { return GetString(0x0020, 0x000E); } set { Add(0x0020, 0x000E, value); } }

        /// <summary>Writes a DICOM Part 10 file; only Explicit VR Little Endian (also when none is given).</summary>
        public void Write(out byte[] data, string transferSyntax)
        {
            if (string.IsNullOrEmpty(transferSyntax))
                transferSyntax = ExplicitVRLittleEndian;
            if (transferSyntax != ExplicitVRLittleEndian)
                throw new NotSupportedException("The DicomObjects stand-in writes Explicit VR Little Endian only, not transfer syntax " + transferSyntax);

            DicomDataSet meta = new DicomDataSet();
            meta.Add(0x0002, 0x0001, new byte[] { 0, 1 });
            meta.Add(0x0002, 0x0002, SOPClass);
            meta.Add(0x0002, 0x0003, InstanceUID);
            meta.Add(0x0002, 0x0010, transferSyntax);
            meta.Add(0x0002, 0x0012, ImplementationClassUID);
            MemoryStream metaBody = new MemoryStream();
            meta.WriteElements(new BinaryWriter(metaBody), true);

            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(new byte[128]);
            w.Write(Latin1.GetBytes("DICM"));
            WriteElement(w, 0x00020000, "UL", BitConverter.GetBytes((uint)metaBody.Length)); // File Meta Information Group Length
            metaBody.WriteTo(ms);
            WriteElements(w, false);
            w.Flush();
            data = ms.ToArray();
        }

        internal static string NewUid()
        {
            byte[] bytes = Guid.NewGuid().ToByteArray();
            Array.Resize(ref bytes, 17); // trailing 0: unsigned
            return "2.25." + new BigInteger(bytes).ToString(CultureInfo.InvariantCulture);
        }

        private static uint Tag(int group, int element)
        {
            return ((uint)group << 16) | (uint)(element & 0xFFFF);
        }

        private string GetString(int group, int element)
        {
            object value = this[group, element].Value;
            return value is string[] many ? string.Join("\\", many) : value as string ?? "";
        }

        private static object Encode(string vr, object value)
        {
            if (vr == "SQ")
                return value is DicomDataSet single ? new DicomDataSetCollection { single } : value as DicomDataSetCollection ?? new DicomDataSetCollection();
            if (value == null)
                return new byte[0];
            if (StringVRs.Contains(vr))
            {
                string text = value is string s ? s
                    : value is IEnumerable e ? string.Join("\\", e.Cast<object>().Select(o => Convert.ToString(o, CultureInfo.InvariantCulture)))
                    : Convert.ToString(value, CultureInfo.InvariantCulture);
                return Latin1.GetBytes(text);
            }
            if (vr == "US" || vr == "UL")
            {
                IEnumerable<object> numbers = value is Array a ? a.Cast<object>() : new[] { value };
                return numbers.SelectMany(n => vr == "US" ? BitConverter.GetBytes(Convert.ToUInt16(n, CultureInfo.InvariantCulture))
                                                          : BitConverter.GetBytes(Convert.ToUInt32(n, CultureInfo.InvariantCulture))).ToArray();
            }
            return value as byte[] ?? throw new ArgumentException("Attribute with VR " + vr + " takes a byte array");
        }

        private void WriteElements(BinaryWriter w, bool meta)
        {
            foreach (DicomAttribute a in attributes.Values)
            {
                if ((a.Tag >> 16 == 0x0002) != meta)
                    continue; // file meta information (group 0002) is written only in the meta header
                if (a.Raw is DicomDataSetCollection items)
                {
                    WriteHeader(w, a.Tag, "SQ", 0xFFFFFFFF);
                    foreach (DicomDataSet item in items)
                    {
                        WriteTag(w, ItemTag); w.Write(0xFFFFFFFF);
                        item.WriteElements(w, false);
                        WriteTag(w, ItemDelimitation); w.Write(0u);
                    }
                    WriteTag(w, SequenceDelimitation); w.Write(0u);
                }
                else
                    WriteElement(w, a.Tag, a.VR, (byte[])a.Raw);
            }
        }

        private static void WriteElement(BinaryWriter w, uint tag, string vr, byte[] value)
        {
            bool pad = value.Length % 2 == 1;
            WriteHeader(w, tag, vr, (uint)(value.Length + (pad ? 1 : 0)));
            w.Write(value);
            if (pad)
                w.Write(vr == "UI" || !StringVRs.Contains(vr) ? (byte)0 : (byte)' ');
        }

        private static void WriteHeader(BinaryWriter w, uint tag, string vr, uint length)
        {
            WriteTag(w, tag);
            w.Write(Latin1.GetBytes(vr));
            if (LongVRs.Contains(vr)) { w.Write((ushort)0); w.Write(length); }
            else w.Write(checked((ushort)length));
        }

        private static void WriteTag(BinaryWriter w, uint tag)
        {
            w.Write((ushort)(tag >> 16));
            w.Write((ushort)tag);
        }

        private static byte[] ReadAll(Stream stream)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>Explicit VR little endian element parser (sequences and items of defined or undefined length).</summary>
        private class Reader
        {
            private readonly byte[] buf;
            internal int Pos;

            internal Reader(byte[] buf) { this.buf = buf; }

            private ushort U16() { ushort v = BitConverter.ToUInt16(buf, Pos); Pos += 2; return v; }
            private uint U32() { uint v = BitConverter.ToUInt32(buf, Pos); Pos += 4; return v; }
            private uint ReadTag() { uint g = U16(); return (g << 16) | U16(); }

            /// <summary>Reads elements into ds until end, an item delimitation, or (group >= 0) the first tag of another group.</summary>
            internal void ReadElements(DicomDataSet ds, int end, int group)
            {
                while (Pos + 8 <= end)
                {
                    if (group >= 0 && BitConverter.ToUInt16(buf, Pos) != group)
                        return;
                    uint tag = ReadTag();
                    if (tag == ItemDelimitation) { Pos += 4; return; }
                    string vr = Latin1.GetString(buf, Pos, 2);
                    Pos += 2;
                    uint length;
                    if (LongVRs.Contains(vr)) { Pos += 2; length = U32(); }
                    else length = U16();
                    if (vr == "SQ")
                        ds.attributes[tag] = new DicomAttribute(tag, vr, ReadItems(length));
                    else
                    {
                        if (length == 0xFFFFFFFF || Pos + length > buf.Length)
                            throw new InvalidDataException("Unsupported or truncated value of " + DicomAttribute.TagText(tag));
                        byte[] value = new byte[length];
                        Buffer.BlockCopy(buf, Pos, value, 0, (int)length);
                        Pos += (int)length;
                        ds.attributes[tag] = new DicomAttribute(tag, vr, value);
                    }
                }
            }

            private DicomDataSetCollection ReadItems(uint length)
            {
                DicomDataSetCollection items = new DicomDataSetCollection();
                int end = length == 0xFFFFFFFF ? buf.Length : Pos + (int)length;
                while (Pos + 8 <= end)
                {
                    uint tag = ReadTag();
                    uint itemLength = U32();
                    if (tag == SequenceDelimitation)
                        break;
                    if (tag != ItemTag)
                        throw new InvalidDataException("Item expected in sequence, found " + DicomAttribute.TagText(tag));
                    DicomDataSet item = new DicomDataSet();
                    ReadElements(item, itemLength == 0xFFFFFFFF ? buf.Length : Pos + (int)itemLength, -1);
                    items.Add(item);
                }
                return items;
            }
        }
    }

    public class DicomAttribute
    {
        internal DicomAttribute(uint tag, string vr, object raw)
        {
            Tag = tag;
            VR = vr;
            Raw = raw;
        }

        internal uint Tag { get; }
        internal string VR { get; }
        /// <summary>The value bytes as written (unpadded when added in code), or a DicomDataSetCollection for a sequence.</summary>
        internal object Raw { get; }

        /// <summary>
        /// Null when absent or empty; a DicomDataSetCollection for a sequence; a string (US: ushort, UL: uint) for one
        /// value, an array for several values or an attribute of multiplicity 1-n; byte[] for other VRs.
        /// </summary>
        public object Value
        {
            get
            {
                if (Raw == null || Raw is DicomDataSetCollection)
                    return Raw;
                byte[] bytes = (byte[])Raw;
                if (bytes.Length == 0)
                    return null;
                bool multi = DicomDataSet.MultiValued.Contains(Tag);
                if (DicomDataSet.StringVRs.Contains(VR))
                {
                    string text = DicomDataSet.Latin1.GetString(bytes).TrimEnd(' ', '\0');
                    if (text.Trim().Length == 0)
                        return null;
                    if (VR == "LT" || VR == "ST" || VR == "UT" || VR == "UR")
                        return text;
                    string[] values = text.Split('\\').Select(v => v.Trim(' ', '\0')).ToArray();
                    return values.Length == 1 && !multi ? (object)values[0] : values;
                }
                if (VR == "US")
                {
                    ushort[] values = Enumerable.Range(0, bytes.Length / 2).Select(i => BitConverter.ToUInt16(bytes, i * 2)).ToArray();
                    return values.Length == 1 && !multi ? (object)values[0] : values;
                }
                if (VR == "UL")
                {
                    uint[] values = Enumerable.Range(0, bytes.Length / 4).Select(i => BitConverter.ToUInt32(bytes, i * 4)).ToArray();
                    return values.Length == 1 && !multi ? (object)values[0] : values;
                }
                return bytes;
            }
        }

        /// <summary>True when present with a non-empty value (a sequence: at least one item).</summary>
        public bool ExistsWithValue
        {
            get
            {
                object value = Value;
                return value is DicomDataSetCollection items ? items.Count > 0
                     : value is string[] strings ? strings.Any(s => s.Length > 0)
                     : value != null;
            }
        }

        internal static string TagText(uint tag)
        {
            return string.Format("({0:X4},{1:X4})", tag >> 16, tag & 0xFFFF);
        }
    }

    /// <summary>The items of a sequence, or a list of data sets.</summary>
    public class DicomDataSetCollection : Collection<DicomDataSet>
    {
    }
}
