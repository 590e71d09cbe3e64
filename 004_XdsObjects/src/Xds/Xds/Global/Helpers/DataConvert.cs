/*
 * Maps MIME content types to file extensions and back, splits a raw MIME multipart message into
 * its parts, copies a stream into a byte array, and strips enclosing single quotes from a string.
 * The methods are independent and share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
namespace XdsObjects
{
    static partial class GlobalHelpers
    {
        /// <summary>
        /// Returns an uppercase extension with a leading dot for the exact types listed; any other
        /// type containing "text" falls back to ".TXT", so "text/html" gives ".TXT", and anything
        /// else gives an empty string.
        /// </summary>
        internal static string GetContenTypeExt(string contentType)
        {
            switch (contentType)
            {
                case "text/xml":
                case "application/xml":
                    return ".XML";
                case "application/pdf":
                    return ".PDF";
                default:
                    if (contentType.Contains("text"))
                        return ".TXT";
                    else
                        return "";
            }
        }
        internal static string GetIdConent(string Ext)
        {
            // Path.GetExtension accepts a whole file name, and upper-casing makes the match
            // case-insensitive, so "scan.dcm" gives "application/dicom"; unknown extensions give
            // an empty string.
            switch (Path.GetExtension(Ext).ToUpper())
            {
                case ".XML":
                    return "application/xml";
                case ".TXT":
                    return "text/plain";
                case ".PDF":
                    return "application/pdf";
                case ".DCM":
                    return "application/dicom";
                default:
                    return "";

            }

        }

        #region MIME Multipart Decode
        /// <summary>
        /// Expects the first line to carry the boundary parameter; each part's headers run to a
        /// blank line, its body runs to the next delimiter or closing delimiter, and parts with no
        /// body lines are not added.
        /// </summary>
        internal static List<MultiPartFormMessage> MultipartDecode(byte[] message)
        {
            List<MultiPartFormMessage> mfmr = new List<MultiPartFormMessage>();
            StreamReader sr;
            string boundary;
            string str;
            bool body;
            string encoding;
            
            MultiPartFormMessage mfm;
            StringBuilder headers;
            string lines;

            MemoryStream ms = new MemoryStream(message);
            sr = new StreamReader(ms);
            str = sr.ReadLine();
            // Takes the text after "boundary=" up to any ';', strips quotes and prefixes "--" to
            // match delimiter lines, so boundary="abc"; becomes "--abc".
            boundary = "--" + str.Substring(str.IndexOf("boundary=") + 9).Split(';')[0].Trim().Trim('"');
            while (!sr.EndOfStream)
            {
                encoding = "";
                body = false;
                mfm = new MultiPartFormMessage();
                do
                {
                    str = sr.ReadLine();
                    if (str.StartsWith("Content-Type:"))
                    {
                        // Skips the header name and the single character after the colon.
                        mfm.ContentType = str.Substring(14);
                    }
                    if (str.StartsWith("Content-Transfer-Encoding:"))
                    {
                        encoding = str.Substring(27);
                    }
                } while (str != "");
                // End of Headers. Next line should start Body
                headers = new StringBuilder();
                lines = sr.ReadLine();
                while (lines != boundary && lines != boundary + "--")
                {
                    body = true;
                    // Each body line gets Environment.NewLine appended, so the input's own line
                    // endings are not kept.
                    headers.AppendLine(lines);
                    if (sr.EndOfStream) break;
                    lines = sr.ReadLine();
                }
                if (!body) continue;
                if (string.Equals(encoding.Trim(), "BASE64", StringComparison.OrdinalIgnoreCase))
                {
                    // Convert.FromBase64String ignores whitespace, so the line breaks added above
                    // do not disturb decoding.
                    mfm.BodyData = Convert.FromBase64String(headers.ToString());
                }
                else
                {
                    mfm.BodyData = System.Text.Encoding.UTF8.GetBytes(headers.ToString());
                }
                mfmr.Add(mfm);
            }

            return mfmr;
        }
        #endregion
        #region ConvertStreamToArray
        internal static byte[] Stream2Array(Stream s)
        {
            byte[] ret = null;
            const int buffer_size = 32768;

            byte[] buffer = new byte[buffer_size];
            int read;

            using (MemoryStream ms = new MemoryStream())
            {
                // Reads from the stream's current position in 32 KB chunks until Read returns 0;
                // the stream is left open.
                while ((read = s.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);

                }
                ret = ms.ToArray();
            }
            return ret;
        }
        #endregion
        #region Unique Names Code
        internal static string UnQuote(string str)
        {
            // Only strings both starting and ending with a quote are unwrapped, with inner doubled
            // quotes collapsed, so 'it''s' gives it's.
            if (str.EndsWith("'"))
                if (str.StartsWith("'"))
                    str = str.Substring(1, str.Length - 2).Replace("''", "'");
            return str;
        }
        #endregion

    }
}
