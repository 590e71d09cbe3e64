/*
 * Declares the XML-serialized envelope for a WS-BaseNotification Unsubscribe request. CUEnvelope
 * registers the wsnt prefix and creates its Unsubscribe body in the constructor, so the Body is
 * never null after construction.
 */
using System.Xml.Serialization;
using XdsObjects.Dsub;
using Microsoft.Win32;
using System.Management;
using System.Windows.Forms;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace XdsObjects.Dsub
{
    [XmlSerializerFormat]
    [XmlRoot(Namespace = "http://docs.oasis-open.org/wsn/b-2")]
    class CUEnvelope
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        public Unsubscribe Body;

        public CUEnvelope()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            Body = new Unsubscribe();
        }
    }

    class Unsubscribe
    {
        /// <summary>
        /// Id stays null until a caller sets it, and XmlSerializer then leaves out the Id element.
        /// </summary>
        private string _Id = null;

        public string Id
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
            }
        }
    }
}
