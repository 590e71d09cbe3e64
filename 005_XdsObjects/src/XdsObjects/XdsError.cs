using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using XdsObjects.Enums;

namespace XdsObjects
{
    /// <summary>
    /// Used to store an inner collection of errors that occurred as the
    /// containers for the message returned from the XDS server.
    /// </summary>
    public class XdsError : System.Exception
    {
        public List<XdsErrorItem> ErrorList { get; set; } = new List<XdsErrorItem>();

        internal XdsError()
        {
        }

        // Used to add to the collection of inner errors
        internal void AddError(XdsErrorItem xdsErrorItem)
        {
            ErrorList.Add(xdsErrorItem);
        }

        // Override the Message Property to format it for string representation of the entire set of errors
        public override string Message
        {
            get
            {
                var message = new StringBuilder();
                if(ErrorList.Count > 1)
                {
                    message.Append(ErrorList.Count.ToString() + " Errors\r\n");
                }

                foreach (XdsErrorItem errorItem in ErrorList)
                {
                    message.Append(errorItem.ToString());
                    message.Append("\r\n");
                }
                return message.ToString();
            }
        }
    }

    /// <summary>
    /// Used to hold an individual error from the XDS server
    /// </summary>
    public class XdsErrorItem
    {
        // Describes the context in which the error occurred
        public string CodeContext { get; set; }

        // Indicates the type of error
        public XdsObjects.Enums.XdsErrorCode ErrorCode { get; set; }

        // The severity of the error condition
        public XdsObjects.Enums.ErrorSeverityType Severity { get; set; }

        // In the XML from the server, the location is a string value
        public string Location { get; set; }

        // Used to provide more verbose error information where you can provide your own validation if desired.
        public XdsErrorItem(System.Exception Exception, XdsObjects.Enums.XdsErrorCode ErrorCode)
        {
            this.CodeContext = Exception.Message;
            this.Location = Exception.StackTrace;
            this.ErrorCode = ErrorCode;
            this.Severity = Enums.ErrorSeverityType.Error;

        }

        public XdsErrorItem(XdsObjects.Enums.XdsErrorCode ErrorCode, string CodeContext, string Location)
        {
            this.CodeContext = CodeContext;
            this.Location = Location;
            this.Severity = Enums.ErrorSeverityType.Error;
            this.ErrorCode = ErrorCode;
        }

        // This is used to shift from the internal Xml serializable object hierarchy to the
        // external stuff we use.
        internal XdsErrorItem(XdsObjects.XML_InnerObjects.RegistryError RegistryError)
        {
            this.CodeContext = RegistryError.CodeContext;
            this.ErrorCode = XdsRegistryResponse.convertErrorCode(RegistryError.ErrorCode);
            this.Location = RegistryError.Location;
            this.Severity = XdsRegistryResponse.convertSeverityType(RegistryError.Severity);
        }

        public override string ToString()
        {
            return Severity.ToString() + " : " + ErrorCode.ToString() + "\r\nContext: " + CodeContext + "\r\nLocation: " + Location + "\r\n";
        }
    }
}
