/*
 * Holds the outcome of a registry operation as a status plus a collection of error items, and
 * converts it to and from the inner XML response objects. Incoming responses are built by the
 * internal constructor, which parses the error list before reading the status so that a failure
 * can be thrown with its errors filled in. Outgoing responses are built by GenerateInnerResponse,
 * which writes the status and then lets CreateError copy each error and work out the highest
 * severity. The static parse and to-string helpers turn severities and error codes into strings
 * and back, reading only the text after the last colon.
 */
using System;
using XdsObjects.Enums;

namespace XdsObjects
{
    public class XdsRegistryResponse
    {
        
        private RegistryResponseStatus _Status;
        public RegistryResponseStatus Status
        {
            get
            {
                return this._Status;
            }
            set
            {
                this._Status = value;
            }
        }



        /// <summary>
        /// Starts as an empty collection so AddError and ParseError can append at once; the public
        /// setter can replace it, even with null, which ContainsErrors and CreateError check for.
        /// </summary>
        private XdsError _Errors = new XdsError();
        public XdsError Errors
        {
            get
            {
                return this._Errors;
            }
            set
            {
                this._Errors = value;
            }
        }
        
        internal XdsRegistryResponse(XML_InnerObjects.RegistryResponse innerResponse, XdsDomain domain)
        {
            // Errors are read first so that, if the domain turns failures into exceptions, the
            // thrown Errors object already carries every parsed item.
            this.ParseError(innerResponse.RegistryErrorList);
            this.Status = l.f(innerResponse.Status);
            // Throwing Errors means XdsError is an exception type; only a Failure status throws,
            // so a PartialSuccess response that carries errors is still returned.
            if (domain.TreatErrorsAsExceptions && this.Status == RegistryResponseStatus.Failure)
                throw this.Errors;

        }

        public XdsRegistryResponse()
        {
            
        }

        /// <summary>
        /// Each error-carrying constructor marks the response as Failure after recording the error,
        /// so a status computed later from counts never replaces it.
        /// </summary>
        public XdsRegistryResponse(Exception e, XdsErrorCode ErrorCode)
        {
            XdsErrorItem error = new XdsErrorItem(e, ErrorCode);
            this._Errors.Add(error);
            this._Status = RegistryResponseStatus.Failure;
        }

        public XdsRegistryResponse(XdsErrorCode ErrorCode, string Location, string CodeContext)
        {
            this.AddError(ErrorCode, CodeContext, Location);
            this._Status = RegistryResponseStatus.Failure;
        }

        public XdsRegistryResponse(XdsErrorCode ErrorCode, string CodeContext)
        {
            this.AddError(ErrorCode, CodeContext, "");
            this._Status = RegistryResponseStatus.Failure;
        }

        /// <summary>
        /// Every AddError overload logs the item's text before storing it, whereas ParseError
        /// copies received errors without logging.
        /// </summary>
        public void AddError(XdsErrorCode ErrorCode, string CodeContext, string Location)
        {
            XdsErrorItem xdsErr = new XdsErrorItem(ErrorCode, CodeContext, Location);
            XdsGlobal.Log(xdsErr.ToString());
            this.SetPartialSuccess();
            _Errors.Add(xdsErr);
        }






        public void AddError(Exception Exception, XdsErrorCode ErrorCode)
        {
            XdsErrorItem xdsErr = new XdsErrorItem(Exception, ErrorCode);
            XdsGlobal.Log(xdsErr.ToString());
            this.SetPartialSuccess();
            _Errors.Add(xdsErr);
        }

        /// <summary>
        /// Same as the two-argument overload, but stamps the given location on the item after it is
        /// built from the exception.
        /// </summary>
        public void AddError(Exception Exception, XdsErrorCode ErrorCode, string Location)
        {
            XdsErrorItem xdsErr = new XdsErrorItem(Exception, ErrorCode);
            xdsErr.Location = Location;
            XdsGlobal.Log(xdsErr.ToString());
            this.SetPartialSuccess();
            _Errors.Add(xdsErr);
        }

        /// <summary>
        /// Indicates if this response object includes errors
        /// </summary>
        /// <returns>Returns true if response is formatted as error/failure response</returns>
        public bool ContainsErrors()
        {
            // A null Errors counts as no errors rather than throwing.
            if (this.Errors!=null)
                return this.Errors.ErrorList.Count > 0;
            return false;
        }

        /// <summary>
        /// Not virtual: XdsRetrieveResponse declares its own GenerateInnerResponse, and a call
        /// through a variable of this base type still runs this version.
        /// </summary>
        internal XML_InnerObjects.RegistryResponse GenerateInnerResponse()
        {
            
            var retVal = new XML_InnerObjects.RegistryResponse();
            retVal.Status = l.a(Status);
            CreateError(retVal);
            return retVal;
        }


        
        private void SetPartialSuccess()
        {
        }

        internal void CreateError(XML_InnerObjects.RegistryResponse response)
        {
            // Tracks the highest severity seen, starting from Unknown and compared by the enum's
            // numeric order, so items of two different severities leave the larger value here.
            ErrorSeverityType errorSeverityType = ErrorSeverityType.Unknown;
            if (this._Errors != null)
            {
                foreach (XdsErrorItem errorItem in this._Errors.ErrorList)
                {
                    // The error list is created only when there is at least one item, so an
                    // error-free response carries no RegistryErrorList at all.
                    if (response.RegistryErrorList == null)
                        response.RegistryErrorList = new XML_InnerObjects.RegistryErrorList();

                    XML_InnerObjects.RegistryError registryError = new XML_InnerObjects.RegistryError();
                    registryError.CodeContext = errorItem.CodeContext;
                    registryError.ErrorCode = ErrorCodeToString(errorItem.ErrorCode);
                    registryError.Location = errorItem.Location;
                    registryError.Severity = SeverityToString(errorItem.Severity);

                    if (errorItem.Severity > errorSeverityType)
                        errorSeverityType = errorItem.Severity;

                    response.RegistryErrorList.RegistryErrors.Add(registryError);
                }
            }

            // Set only when some item's severity exceeded Unknown, which means the loop ran and
            // the list exists; with no errors or only Unknown severities, highestSeverity stays
            // unset.
            if (errorSeverityType != ErrorSeverityType.Unknown)
                response.RegistryErrorList.highestSeverity = SeverityToString(errorSeverityType);
        }

        internal void ParseError(XML_InnerObjects.RegistryErrorList errorList)
        {
            if (errorList == null)
                return;

            // Each received error becomes an XdsErrorItem appended directly to ErrorList, in the
            // order of the XML list.
            foreach (XML_InnerObjects.RegistryError current in errorList.RegistryErrors)
            {
                XdsErrorItem xdsErrorItem = new XdsErrorItem(current);
                SetPartialSuccess();
                this._Errors.ErrorList.Add(xdsErrorItem);
            }
        }

        internal static ErrorSeverityType ParseSeverity(string strSeverity)
        {
            // Prefixing a colon means LastIndexOf always finds one, so a bare value and a full URN
            // both reduce to the text after the last colon; a null input becomes ":" and yields an
            // empty string.
            strSeverity = ":" + strSeverity;
            string input = strSeverity.Substring(strSeverity.LastIndexOf(":") + 1);
            // For example "a:b:" or null gives "" and returns Unknown without calling Enum.Parse.
            if (input == "")
                return ErrorSeverityType.Unknown;
            try
            {
                // Enum.Parse is case-sensitive here and also accepts numeric text; any parse
                // failure falls back to Unknown.
                return (ErrorSeverityType)Enum.Parse(typeof(ErrorSeverityType), input);
            }
            catch
            {
                return ErrorSeverityType.Unknown;
            }
        }

        internal static string SeverityToString(ErrorSeverityType errorSeverityType)
        {
            // Writes the full URN form, which ParseSeverity reads back by taking the name after
            // the last colon.
            return "urn:oasis:names:tc:ebxml-regrep:ErrorSeverityType:" + errorSeverityType.ToString();
        }

        internal static XdsErrorCode ParseErrorCode(string codeString)
        {
            codeString = ":" + codeString;
            string input = codeString.Substring(codeString.LastIndexOf(":") + 1);
            // A name containing a space cannot be an enum member name, so this spelling is mapped
            // by hand.
            if (input == "General Exception")
                return XdsErrorCode.GeneralException;

            XdsErrorCode result;
            try
            {
                result = (XdsErrorCode)Enum.Parse(typeof(XdsErrorCode), input);
            }
            catch (ArgumentException)
            {
                // Empty or unrecognised names throw ArgumentException and become BadErrorCode; a
                // null input reaches Enum.Parse as "" and ends the same way.
                result = XdsErrorCode.BadErrorCode;
            }
            return result;
        }

        internal static string ErrorCodeToString(XdsErrorCode xdsErrorCode)
        {
            // Writes the bare enum name, so GeneralException goes out without a space;
            // ParseErrorCode accepts both spellings.
            return xdsErrorCode.ToString();
        }
    }
}
