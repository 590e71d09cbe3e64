/*
 * Declares the XML-serialized envelope for a WS-BaseNotification create-pull-point request. The
 * constructor registers the wsnt prefix for the output, and GetBody returns a new, empty
 * XdsCreatePullPointRequest on each call.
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
    class CSCreatePullPointSubscriptionEnvelope
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        public CSCreatePullPointSubscriptionEnvelope()
        {
            // XmlSerializer writes the prefixes from this member, so elements in the b-2 namespace
            // come out with the wsnt prefix.
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("wsnt", "http://docs.oasis-open.org/wsn/b-2");
        }

        internal XdsCreatePullPointRequest GetBody()
        {
            return new XdsCreatePullPointRequest();
        }
    }
}
