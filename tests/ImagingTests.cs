using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DicomObjects;
using XdsObjects;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;
using Xunit;

namespace Tests
{
    public class ImagingTests
    {
        const string Rad69 = "urn:ihe:rad:2009:RetrieveImagingDocumentSet";
        internal const string Study = "1.2.10", SeriesA = "1.2.10.1", SeriesB = "1.2.10.2";

        static DicomDataSet Item(params (int g, int e, object v)[] values)
        {
            var ds = new DicomDataSet();
            foreach (var (g, e, v) in values)
                ds.Add(g, e, v);
            return ds;
        }

        static DicomDataSetCollection Items(params DicomDataSet[] items)
        {
            var c = new DicomDataSetCollection();
            foreach (var i in items)
                c.Add(i);
            return c;
        }

        // A key object selection manifest: one study, series A at a repository (Retrieve Location UID; "": none),
        // series B (when aet is not null) at an AE title.
        internal static DicomDataSet Kos(string repository, string aet)
        {
            var sops = Items(Item((0x0008, 0x1155, SeriesA + ".1")), Item((0x0008, 0x1155, SeriesA + ".2")));
            var seriesA = Item((0x0020, 0x000E, SeriesA), (0x0040, 0xE011, repository), (0x0008, 0x1199, sops));
            var seriesB = Item((0x0020, 0x000E, SeriesB), (0x0008, 0x0054, aet), (0x0008, 0x1199, Items(Item((0x0008, 0x1155, SeriesB + ".1")))));
            var kos = new DicomDataSet { SOPClass = DicomObjects.DicomUIDs.SOPClasses.KeyObjectSelectionDocument, InstanceUID = "1.2.99", StudyUID = Study };
            kos.Add(0x0040, 0xA375, Items(Item((0x0020, 0x000D, Study), (0x0008, 0x1115, aet == null ? Items(seriesA) : Items(seriesA, seriesB)))));
            return kos;
        }

        internal static byte[] Instance(string series, string sop)
        {
            var ds = new DicomDataSet { SOPClass = "1.2.840.10008.5.1.4.1.1.7", StudyUID = Study, SeriesUID = series, InstanceUID = sop };
            ds.Write(out byte[] data, null);
            return data;
        }

        [Fact]
        public void KosManifestBecomesOneRequestPerSeriesAtItsRepositoryOrAe()
        {
            var client = new XdsImagingClient();
            client.AddCMoveEndpoint("PACS", "1.9.9", "127.0.0.1", 104, "VIEWER", "PACS", null);

            var requests = client.CreateRequestsFromKOS(Kos("1.2.3.4", "PACS"));

            Assert.Equal(new[] { "1.2.3.4", "1.9.9" }, requests.Select(r => r.RepositoryUniqueId));
            Assert.All(requests, r => Assert.Equal(Study, r.Studies.Single().StudyInstanceUID));
            Assert.Equal(new[] { SeriesA, SeriesB }, requests.Select(r => r.Studies[0].Series.Single().SeriesInstanceUID));
            Assert.Equal(new[] { SeriesA + ".1", SeriesA + ".2" }, requests[0].Studies[0].Series[0].DocumentUniqueIds);
            Assert.Equal(new[] { SeriesB + ".1" }, requests[1].Studies[0].Series[0].DocumentUniqueIds);
            Assert.Equal(new[] { "1.2.840.10008.1.2", "1.2.840.10008.1.2.4.70" }, requests[0].TransferSyntaxes);
        }

        // RAD-69 from a KOS request: the body of WebServicesClient.RetrieveImagingDocumentSet after its licence check.
        // XdsImagingServer on 127.0.0.1 refuses without a licence (its handler does not run); behind its check
        // (ImagingBehindTheGuard) the handler gets the request and its instances come back.
        [Fact]
        public void Rad69RetrieveReachesTheImagingServerAndReturnsItsInstances()
        {
            string address = "http://127.0.0.1:" + SecurityTests.FreePort() + "/imaging";
            var imaging = new XdsImagingClient();
            imaging.AddWebServiceEndpoint("PACS", "1.2.3.4", address, XdsIRetrievalMethod.Rad69, null);
            var request = imaging.CreateRequestsFromKOS(Kos("1.2.3.4", "PACS"))[0];
            var inner = (RetrieveImagingDocumentSetRequest)typeof(XdsImagingRetrieveRequest).GetMethod("Build", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(request, null);
            var domain = new XdsDomain();
            var endpoint = new XdsImagingClient.WebServiceTransport(address, XdsIRetrievalMethod.Rad69);
            XdsRetrieveResponse Retrieve()
            {
                var client = new WebServicesClient(endpoint, true, domain);
                var message = Packaging.ToMessage(endpoint, client.Endpoint, inner, Rad69, domain);
                return new XdsRetrieveResponse(Packaging.FromMessage<RetrieveDocumentSetResponse>(client.GetChannel().RetrieveImagingDocumentSet(message), Rad69, domain), domain);
            }

            var server = new XdsImagingServer();
            bool handled = false;
            server.ImageRequestReceived += (r, info) => { handled = true; return new XdsRetrieveResponse(); };
            server.Listen(address);
            try
            {
                var refused = Retrieve();
                Assert.Equal(RegistryResponseStatus.Failure, refused.Status);
                Assert.Equal(XdsErrorCode.XDSRepositoryError, refused.Errors.ErrorList.Single().ErrorCode);
                Assert.Equal("Image Source Operations are not Licensed", refused.Errors.ErrorList[0].CodeContext);
                Assert.False(handled);
            }
            finally
            {
                server.UnListenAll();
            }

            var behind = new ImagingBehindTheGuard();
            XdsImagingRetrieveRequest seen = null;
            behind.ImageRequestReceived = (r, info) =>
            {
                seen = r;
                var response = new XdsRetrieveResponse();
                foreach (string sop in r.Studies[0].Series[0].DocumentUniqueIds)
                    response.Documents.Add(new XdsDocument { Data = Instance(r.Studies[0].Series[0].SeriesInstanceUID, sop), MimeType = "application/dicom", UniqueID = sop, RepositoryUniqueId = r.RepositoryUniqueId });
                return response;
            };
            behind.Listen(address, true);
            try
            {
                var result = Retrieve();

                Assert.Equal("1.2.3.4", seen.RepositoryUniqueId);
                Assert.Equal(Study, seen.Studies.Single().StudyInstanceUID);
                Assert.Equal(SeriesA, seen.Studies[0].Series.Single().SeriesInstanceUID);
                Assert.Equal(new[] { "1.2.840.10008.1.2", "1.2.840.10008.1.2.4.70" }, seen.TransferSyntaxes);
                Assert.Equal(RegistryResponseStatus.Success, result.Status);
                Assert.All(result.Documents, d => Assert.Equal("application/dicom", d.MimeType));
                var instances = result.Documents.Select(d => new DicomDataSet(d.Data)).ToList();
                Assert.Equal(new[] { SeriesA + ".1", SeriesA + ".2" }, instances.Select(d => d.InstanceUID));
                Assert.All(instances, d => Assert.Equal(SeriesA, d.SeriesUID));
            }
            finally
            {
                behind.UnListenAll();
            }
        }

        [Fact]
        public void WebServiceRetrievesStopAtTheImageConsumerLicenceCheck()
        {
            var client = new XdsImagingClient();
            client.AddWebServiceEndpoint("PACS", "1.2.3.4", "http://127.0.0.1:1/imaging", XdsIRetrievalMethod.Rad69, null);
            var request = client.CreateRequestsFromKOS(Kos("1.2.3.4", "PACS"))[0];

            Assert.Equal("ImageConsumer Operations are not Licensed", Assert.Throws<Exception>(() => client.RetrieveObjects(request, client.XdsDomain)).Message);
            Assert.Equal("ImageConsumer Operations are not Licensed", Assert.Throws<Exception>(() => client.RetrieveImages(Kos("1.2.3.4", "PACS"))).Message);
        }

        // C-MOVE is not licence-guarded: the repository of the KOS leads to its host and port, the association opens there,
        // and the move itself stops in the DicomObjects stand-in (no DICOM network).
        [Fact]
        public void CMoveRetrieveOpensAnAssociationToTheEndpointOfTheManifest()
        {
            var pacs = new TcpListener(IPAddress.Loopback, 0);
            pacs.Start();
            try
            {
                var connected = pacs.AcceptTcpClientAsync();
                var client = new XdsImagingClient();
                client.AddCMoveEndpoint("PACS", "1.9.9", "127.0.0.1", ((IPEndPoint)pacs.LocalEndpoint).Port, "VIEWER", "PACS", null);

                var e = Assert.Throws<NotSupportedException>(() => client.RetrieveImages(Kos("1.9.9", "PACS")));
                Assert.Contains("C-MOVE", e.Message);
                Assert.True(connected.Wait(5000));
            }
            finally
            {
                pacs.Stop();
            }
        }

        [Fact]
        public void ManifestErrors()
        {
            var client = new XdsImagingClient();
            client.AddCMoveEndpoint("PACS", "1.9.9", "127.0.0.1", 104, "VIEWER", "PACS", null);

            Assert.Equal("No manifest found", Assert.Throws<Exception>(() => client.RetrieveImages(new DicomDataSet { InstanceUID = "1.2.99" })).Message);
            Assert.Equal("Either AET or repository UID is needed!", Assert.Throws<Exception>(() => client.CreateRequestsFromKOS(Kos("", null))).Message);
            Assert.Equal("Need either AET or RepositoryOID", Assert.Throws<Exception>(() => client.CreateRequestsFromKOS(Kos("1.2.3.4", "UNKNOWN"))).Message);
            var request = client.CreateRequestsFromKOS(Kos("1.2.3.4", "PACS"))[0];
            Assert.Equal("Unknown Repository Unique ID", Assert.Throws<Exception>(() => client.RetrieveObjects(request, client.XdsDomain)).Message);
        }
    }

    public class ViewerTests
    {
        // The repository of a KOS, as the RAD-69 transport hands retrieved instances to the retrieve callback.
        class Repository : XdsImagingClient.IRetrievalTransport
        {
            public void Retrieve(XdsImagingRetrieveRequest request, XdsImagingClient.RetrieveCallback callback, XdsDomain domain)
            {
                foreach (var series in request.Studies.SelectMany(s => s.Series))
                    foreach (string sop in series.DocumentUniqueIds)
                    {
                        var document = new XdsDocument { Data = ImagingTests.Instance(series.SeriesInstanceUID, sop), MimeType = "application/dicom", UniqueID = sop };
                        callback(new MemoryStream(document.Data), document, document.MimeType, sop);
                    }
            }
        }

        const string Cda = "<ClinicalDocument xmlns='urn:hl7-org:v3'><component><nonXMLBody>"
                         + "<text mediaType='text/plain' representation='B64'>aGVsbG8=</text></nonXMLBody></component></ClinicalDocument>";

        static string Children(Control c) => string.Join(",", c.Controls.Cast<Control>().Select(x => x.GetType().Name));

        // The viewer on a form, behind its licence checks: a CDA document with a stylesheet, then a KOS whose two
        // images its imaging client retrieves into one multi-image viewer.
        [DisplayScenario]
        public static void ViewerShowsXmlAndImages()
        {
            // the files the viewer leaves in the temp folder: <temp file>.tmp.xml / .TXT beside the <temp file>.tmp
            string[] Left() => Directory.GetFiles(Path.GetTempPath(), "tmp*.tmp.*");
            var before = Left();
            var form = new Form { Width = 640, Height = 480 };
            var viewer = new XdsDocumentViewer { Dock = DockStyle.Fill };
            form.Controls.Add(viewer);
            form.Show();
            try
            {
                var split = (SplitContainer)viewer.Controls.Cast<Control>().Single();
                viewer.displayData(Encoding.UTF8.GetBytes(Cda), "text/xml", "cda.xsl");
                Application.DoEvents();
                string saved = Left().Except(before).Single(f => f.EndsWith(".xml"));
                Console.WriteLine($"xml: panel1={Children(split.Panel1)} panel2={Children(split.Panel2)} panel2collapsed={split.Panel2Collapsed}"
                                + $" stylesheet={File.ReadAllText(saved).Contains("href=\"cda.xsl\"")}");
                var browser = (WebBrowser)split.Panel1.Controls[0];
                Console.WriteLine($"browser: url={browser.Url?.ToString() ?? "none"} document={(browser.Document == null ? "none" : browser.Document.Body?.InnerText)}");

                var transports = (IDictionary)typeof(XdsImagingClient).GetField("transports", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewer.ImagingClient);
                transports["1.2.3.4"] = new Repository();
                ImagingTests.Kos("1.2.3.4", null).Write(out byte[] kos, null);
                viewer.Clear();
                viewer.displayDicomData(kos);
                Application.DoEvents();
                var images = (DicomViewer)split.Panel1.Controls.Cast<Control>().Single();
                Console.WriteLine($"dicom: panel1={Children(split.Panel1)} panel2collapsed={split.Panel2Collapsed} images={images.Images.Count}"
                                + $" current={images.CurrentIndex} grid={images.MultiRows}x{images.MultiColumns}"
                                + $" uids={string.Join(",", images.Images.Select(i => i.DataSet.InstanceUID))}");
            }
            finally
            {
                form.Close();
                foreach (string f in Left().Except(before))
                {
                    File.Delete(f);
                    File.Delete(Path.ChangeExtension(f, null));
                }
            }
        }

        [Fact]
        public void ViewerShowsADocumentAndTheImagesOfAManifest()
        {
            string output = Display.Run(nameof(ViewerShowsXmlAndImages));
            Assert.Contains("xml: panel1=WebBrowser panel2=WebBrowser panel2collapsed=False stylesheet=True", output);
            Assert.Contains($"dicom: panel1=ImageOneViewer panel2collapsed=True images=2 current=0 grid=2x2 uids={ImagingTests.SeriesA}.1,{ImagingTests.SeriesA}.2", output);
        }
    }
}
