using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace XdsObjects
{
    public class XdsBaseServer
    {
        #region Member Declarations

        internal WebServiceServer Server;
        /// <summary>
        /// Backing field for StructureIncomingSubmissionSet; it starts false to match the
        /// documented default.
        /// </summary>
        bool _structureIncomingSubmissionSet = false;

        #endregion
        #region ===========  [Public] Properties  ===========
        /// <summary>
        /// Gets/Sets whether to convert SOAP Submission Sets into MTOM Submission Sets when passed
        /// to the server. Default = false.
        /// </summary>
        public bool StructureIncomingSubmissionSet
        {
            get { return _structureIncomingSubmissionSet; }
            // Any value is stored as given; nothing here validates it.
            set { _structureIncomingSubmissionSet = value; }
        }
        #endregion
    }
}
