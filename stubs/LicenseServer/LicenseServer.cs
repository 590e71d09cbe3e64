// Stand-in for the vendor's licence web service, LicenseService.asmx (SOAP 1.1, namespace http://licensing.vendor.example/),
// which the built XdsObjects client (XdsObjects.ZenmeRen.LicenseService, called by TokenLicense) uses to activate a licence
// on line (GetLicense2), to announce a partner licence (GetLicense) and to deactivate licences (RemoveLicense). The real
// service cannot be had here. This one listens on 127.0.0.1 only, holds no authorisation ids and no licences, and so refuses
// every request with the answer the client treats as a refusal (a result starting "ERROR"); it never issues a licence token.
// Run it:  mono LicenseServer.exe <port>  and point the client at the URL it prints: XdsLicense.LicenseServer = that URL and
// XdsLicense.LicenseServerCount = 0 (the client then uses the URL as it is, without numbering the host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace LicenseServer
{
    /// <summary>One request the service received: the operation and its parameters (array items joined by new lines)</summary>
    public sealed class LicenseRequest
    {
        public string Operation { get; internal set; }
        public Dictionary<string, string> Parameters { get; } = new Dictionary<string, string>();
    }

    public sealed class LicenseServiceStandIn : IDisposable
    {
        public const string ServiceNamespace = "http://licensing.vendor.example/";
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Service = ServiceNamespace;

        // The operations of LicenseService.asmx that the built client calls, with the refusal this service gives to each:
        // it knows no authorisation id (GetLicense2, GetLicense) and no licence (RemoveLicense).
        private static readonly Dictionary<string, string> Refusals = new Dictionary<string, string>
        {
            ["GetLicense2"] = "ERROR: Unknown Authentication ID",
            ["GetLicense"] = "ERROR: Unknown Authentication ID",
            ["RemoveLicense"] = "ERROR: Unknown License",
        };

        private readonly HttpListener listener = new HttpListener();
        private readonly Thread thread;
        private readonly List<LicenseRequest> received = new List<LicenseRequest>();
        private volatile bool stopping;

        public int Port { get; }

        /// <summary>The address to give XdsLicense.LicenseServer</summary>
        public string Url => "http://127.0.0.1:" + Port + "/LicenseService.asmx";

        /// <summary>The requests received so far</summary>
        public LicenseRequest[] Received
        {
            get { lock (received) return received.ToArray(); }
        }

        /// <summary>Starts serving on 127.0.0.1:port</summary>
        public LicenseServiceStandIn(int port)
        {
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "LicenseServer" };
            thread.Start();
        }

        private void Serve()
        {
            while (!stopping)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception) when (stopping)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("LicenseServer: " + e.Message);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            if (context.Request.HttpMethod != "POST")
            {
                context.Response.StatusCode = 405;
                return;
            }
            string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
            XElement call;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                try
                {
                    call = XDocument.Load(reader).Root.Element(Soap + "Body").Elements().First();
                }
                catch (Exception e)
                {
                    Reply(context, 500, Fault("soap:Client", "Invalid SOAP request: " + e.Message));
                    return;
                }
            }
            string operation = action.StartsWith(ServiceNamespace) ? action.Substring(ServiceNamespace.Length) : action;
            if (!Refusals.TryGetValue(operation, out string result) || call.Name != Service + operation)
            {
                Reply(context, 500, Fault("soap:Client", "Server did not recognize the value of HTTP Header SOAPAction: " + action + "."));
                return;
            }
            var request = new LicenseRequest { Operation = operation };
            foreach (XElement parameter in call.Elements())
            {
                request.Parameters[parameter.Name.LocalName] = parameter.HasElements
                    ? string.Join("\n", parameter.Elements().Select(item => item.Value))
                    : parameter.Value;
            }
            lock (received) received.Add(request);
            Console.WriteLine("LicenseServer: " + operation + " (AuthenticationKey '" +
                (request.Parameters.TryGetValue("AuthenticationKey", out var key) ? key : "") + "') -> " + result);
            Reply(context, 200, new XElement(Service + (operation + "Response"), new XElement(Service + (operation + "Result"), result)));
        }

        private static XElement Fault(string code, string text)
        {
            return new XElement(Soap + "Fault", new XElement("faultcode", code), new XElement("faultstring", text));
        }

        private static void Reply(HttpListenerContext context, int status, XElement body)
        {
            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body));
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            stopping = true;
            listener.Close();
            thread.Join(5000);
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: mono LicenseServer.exe <port>");
                return 2;
            }
            using (var server = new LicenseServiceStandIn(port))
            {
                Console.WriteLine("Licence server stand-in (refuses every request) at " + server.Url + " - Ctrl+C stops it");
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
