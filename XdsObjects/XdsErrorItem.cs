/*
 * Holds one error as severity, code, context text and location. It can be built from a caught
 * exception, from explicit values, or internally from a RegistryError, whose code and severity
 * strings are converted by the XdsRegistryResponse parsers. ToString renders it as the multiline
 * text that XdsError.Message concatenates.
 */
using System;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;
namespace XdsObjects
{
    /// <summary>
    /// XDSError item
    /// </summary>
    public class XdsErrorItem
    {
        #region Props
        public string CodeContext
        {
            get;
            set;
        }

        /// <summary>
        /// Get the error code
        /// </summary>
        public XdsErrorCode ErrorCode
        {
            get;
            set;
        }

        /// <summary>
        /// Get the severity
        /// </summary>
        public ErrorSeverityType Severity
        {
            get;
            set;
        }

        /// <summary>
        /// Location of the error
        /// </summary>
        public string Location
        {
            get;
            set;
        }
        #endregion

        #region Ctor
        /// <summary>
        /// The exception's message becomes the context and its stack trace the location. An
        /// exception that was never thrown has no stack trace, so Location is then null. Severity
        /// is fixed to Error.
        /// </summary>
        public XdsErrorItem(Exception Exception, XdsErrorCode ErrorCode)
        {
            CodeContext = Exception.Message;
            Location = Exception.StackTrace;
            this.ErrorCode = ErrorCode;
            Severity = ErrorSeverityType.Error;
        }

        public XdsErrorItem(XdsErrorCode ErrorCode, string CodeContext, string Location)
        {
            this.CodeContext = CodeContext;
            this.Location = Location;
            Severity = ErrorSeverityType.Error;
            this.ErrorCode = ErrorCode;
        }
        #endregion

        #region IntCtor
        /// <summary>
        /// Unlike the public constructors, this one takes the severity from the registry error
        /// instead of fixing it to Error.
        /// </summary>
        internal XdsErrorItem(RegistryError Error)
        {
            CodeContext = Error.CodeContext;
            ErrorCode = XdsRegistryResponse.ParseErrorCode(Error.ErrorCode);
            Location = Error.Location;
            Severity = XdsRegistryResponse.ParseSeverity(Error.Severity);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// String representation of this item
        /// </summary>
        /// <returns>A string</returns>
        public override string ToString()
        {
            // A null context or location concatenates as empty text, so the labels still appear.
            return Severity + " : " + ErrorCode + "\r\nContext: " + CodeContext + "\r\nLocation: " + Location + "\r\n";
        }
        #endregion
    }
}
