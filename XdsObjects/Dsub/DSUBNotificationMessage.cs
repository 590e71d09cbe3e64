/*
 * Holds the payload a DSUB notification carries: a list of document entries, a folder and a
 * submission set, each exposed as a plain read/write property. XdsNotifyRequest.ToNotify reads
 * only the one of these that matches its topic and turns it into registry objects.
 */
namespace XdsObjects.Dsub
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public class DSUBNotificationMessage
    {
        private List<XdsDocument> documentsToNotify;
        private XdsFolder forderToNotofy;
        private XdsSubmissionSet submissionSetToNotify;

        /// <summary>
        /// All three parts are filled here, so a new message never starts with a null part. Callers
        /// can still assign null through the setters, and ToNotify rejects a null part when its
        /// topic needs that part.
        /// </summary>
        public DSUBNotificationMessage()
        {

            this.DocumentsToNotify = new List<XdsDocument>();
            this.ForderToNotify = new XdsFolder();
            this.SubmissionSetToNotify = new XdsSubmissionSet();
        }

        public List<XdsDocument> DocumentsToNotify
        {
            get
            {

                return this.documentsToNotify;
            }
            set
            {

                this.documentsToNotify = value;
            }
        }

        public XdsFolder ForderToNotify
        {
            get
            {

                return this.forderToNotofy;
            }
            set
            {

                this.forderToNotofy = value;
            }
        }

        public XdsSubmissionSet SubmissionSetToNotify
        {
            get
            {

                return this.submissionSetToNotify;
            }
            set
            {

                this.submissionSetToNotify = value;
            }
        }
    }
}
