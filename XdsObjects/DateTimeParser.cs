/*
 * Parses compact numeric date strings of decreasing precision, converts enum members to and from
 * their Description attribute text, and prints each SOAP message that passes through a client or
 * service channel to the console. The three types share no state.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Reflection;
using System.Xml.Serialization;
using System.ServiceModel.Dispatcher;
using System.ComponentModel;
using XdsObjects;
using XdsObjects.Enums;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Globalization;
using XdsObjects.Dsub;

internal static class DateTimeParser
{
    /// <summary>
    /// Ordered from most to least precise. Text must match one pattern exactly, so eight digits
    /// give midnight of that day and four digits give January 1 of that year.
    /// </summary>
    private static string[] formats;

    internal static DateTime Parse(string text)
    {
        DateTime result;
        // Trailing white space is accepted but leading white space is not. Null, empty or
        // odd-length text matches no pattern and reaches the throw.
        if (!DateTime.TryParseExact(text, formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowTrailingWhite | DateTimeStyles.NoCurrentDateDefault, out result))
        {
            throw new Exception("Bad Date/Time format received: " + text);
        }
        return result;
    }

    static DateTimeParser()
    {
        formats = new string[]
		{
			"yyyyMMddHHmmss",
			"yyyyMMddHHmm",
			"yyyyMMddHH",
			"yyyyMMdd",
			"yyyyMM",
			"yyyy"
		};
    }
}

internal static class EnumDescriptionExtensions
{
    public static string GetDescription<T>(this T value)
    {
        // GetField looks up the member named by ToString, so a combined flags value or an
        // undeclared number gives null here and the call throws.
        DescriptionAttribute[] array = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
        if (array.Length == 0)
        {
            return string.Empty;
        }
        return array[0].Description;
    }

    public static T FromDescription<T>(this string description)
    {
        // T must be an enum type, or Enum.GetNames throws. The first member in the order GetNames
        // returns whose description equals the text wins.
        string[] names = Enum.GetNames(typeof(T));
        for (int i = 0; i < names.Length; i++)
        {
            object value = Enum.Parse(typeof(T), names[i]);
            if (description == ((Enum)value).GetDescription())
            {
                return (T)value;
            }
        }
        // With no match, the zero value of T is returned, and that may be a real member.
        return default(T);
    }
}

internal class MessageLoggingInspector : IDispatchMessageInspector, IClientMessageInspector
{
    /// <summary>
    /// A Message can be read only once, so the buffer gives one copy to print and a fresh copy to
    /// return in place of the consumed original.
    /// </summary>
    private Message LogMessage(MessageBuffer buffer)
    {
        Message message = buffer.CreateMessage();
        Console.WriteLine("\n{0}\n", new object[] { message });
        return buffer.CreateMessage();
    }

    public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
    {
        // A buffer limit of int.MaxValue lets a message of any size be copied.
        request = this.LogMessage(request.CreateBufferedCopy(2147483647));
        return null;
    }

    public void BeforeSendReply(ref Message reply, object correlationState)
    {
        reply = this.LogMessage(reply.CreateBufferedCopy(2147483647));
    }

    public void AfterReceiveReply(ref Message reply, object correlationState)
    {
        reply = this.LogMessage(reply.CreateBufferedCopy(2147483647));
    }

    public object BeforeSendRequest(ref Message request, IClientChannel channel)
    {
        request = this.LogMessage(request.CreateBufferedCopy(2147483647));
        return null;
    }
}
