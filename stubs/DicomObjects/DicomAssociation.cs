// Stand-in for DicomObjects.DicomAssociation of DicomObjects (the product maker's own DICOM toolkit, not served
// and not to be fetched). It speaks no DICOM: Open only connects to the peer (and fails when nothing listens),
// Move throws because the stand-in has no DICOM network (C-MOVE) support.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using DicomObjects.Enums;

namespace DicomObjects
{
    public class DicomAssociation : IDisposable
    {
        private TcpClient client;
        private Stream stream;

        /// <summary>The abstract syntaxes to propose (stored only).</summary>
        public List<string> RequestedContexts { get; } = new List<string>();

        /// <summary>Connects to host:port; throws SocketException when nothing listens there.</summary>
        public void Open(string host, int port, string callingAE, string calledAE)
        {
            Close();
            client = new TcpClient(host, port);
            stream = client.GetStream();
        }

        /// <summary>Uses an already opened (e.g. TLS) connection to the peer.</summary>
        public void Open(Socket socket, Stream stream, string callingAE, string calledAE)
        {
            Close();
            this.stream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        public void Move(QueryRoot root, string destinationAE, DicomDataSet identifier)
        {
            if (stream == null)
                throw new InvalidOperationException("The association is not open");
            throw new NotSupportedException("The DicomObjects stand-in has no DICOM network (C-MOVE) support");
        }

        public void Close()
        {
            stream?.Dispose();
            client?.Close();
            stream = null;
            client = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
