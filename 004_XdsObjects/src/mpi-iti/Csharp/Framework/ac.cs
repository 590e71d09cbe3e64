/*
 * Builds one syslog message as bytes from a facility, severity, text and protocol flags. It uses
 * either the old layout or the versioned layout, and adds length framing unless UDP is selected.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using XdsObjects.Enums;

internal class SyslogMessage
{
    internal static Byte[] Build(int facility, int severity, string message, AuditProtocol protocol, string hostName)
    {
        string text = null;
        Byte[] bytes = null;

        // Packs both values into one number, e.g. facility 10 and severity 5 give 85.
        int priority = facility * 8 + severity;

        if ((protocol & AuditProtocol.Bom) != 0)
            message = (char)0xFEFF + message;

        if ((protocol & AuditProtocol.OldSyntax) != 0)
            text = string.Format("<{0}>{1} {2} {3}", priority, DateTime.Now.ToString("MMM dd HH:mm:ss"), hostName, message);
        else
            text = string.Format("<{0}>1 {1} {2} {3} {4} {5} - {6}", priority, DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ"), hostName, "Appname", Thread.CurrentThread.ManagedThreadId, "IHE+RFC-3881", message);

        bytes = System.Text.Encoding.UTF8.GetBytes(text);

        // UDP gets the bare message; other transports get its byte length and a space in front,
        // e.g. "120 ".
        if ((protocol & AuditProtocol.Udp) != 0)
            return bytes;

        var ms = new MemoryStream();
        var length = bytes.Length.ToString() + " ";
        var lengthBytes = System.Text.Encoding.UTF8.GetBytes(length);
        ms.Write(lengthBytes, 0, lengthBytes.Length);
        ms.Write(bytes, 0, bytes.Length);

        return ms.ToArray();
    }
}
