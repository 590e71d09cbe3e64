using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XdsObjects.Dsub
{
	/// <summary>
	/// Notification Message to be arrange and sent to Consumer
	/// </summary>
	public class NotificationMessage
	{
		#region Docuemnt Entry to notify
		private List<XdsDocument> _docEntry;
		/// <summary>
		/// Array of Document Entries to insert in the NOtification Object
		/// </summary>
		public List<XdsDocument> DocumentsToNotify { get { return _docEntry; } set { _docEntry = value; } }
		#endregion

        #region Folder to notify
        private XdsFolder _folToNotify;
        /// <summary>
        /// XdsFolder to insert in the NOtification Object
        /// </summary>
        public XdsFolder ForderToNotify { get { return _folToNotify; } set { _folToNotify = value; } }
        #endregion

        #region Submission Set to notify
        private XdsSubmissionSet _ssetToNotify;
        /// <summary>
        /// XdsSubmission set to insert in the NOtification Object
        /// </summary>
        public XdsSubmissionSet SubmissionSetToNotify { get { return _ssetToNotify; } set { _ssetToNotify = value; } }
        #endregion

        public NotificationMessage()
        {
            DocumentsToNotify = new List<XdsDocument>();
            ForderToNotify = new XdsFolder();
            SubmissionSetToNotify = new XdsSubmissionSet();
        }
    }

}
