/*
 * Holds an internal web service server reference and a flag, StructureIncomingSubmissionSet, which
 * is false until set.
 */
using System.ServiceModel;
using System.Xml.Serialization;

using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
    public class XdsBaseServer
    {
        internal WebServiceServer _server;

        private bool _structureSubmissionSet;
        public bool StructureIncomingSubmissionSet { get { return _structureSubmissionSet; } set { _structureSubmissionSet = value; } }
    }
}
