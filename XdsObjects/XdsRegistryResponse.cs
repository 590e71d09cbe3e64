/*
 * Holds the outcome of a registry request as a status plus a collection of error items, and
 * converts it to and from the XML registry response object. Errors arrive through the AddError
 * overloads, or through ReadErrorList when an incoming response is read. FillErrorList writes them
 * back out with URN-formatted severities and records the highest severity seen. ParseSeverity and
 * ParseErrorCode turn those strings back into enum values by taking the text after the last colon.
 */
using System;
using System.IdentityModel.Tokens;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace XdsObjects
{
    public class XdsRegistryResponse
    {
        private XdsObjects.Enums.RegistryResponseStatus status;

        public Enums.RegistryResponseStatus Status {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Starts as an empty instance so errors can be added without a null check; the setter can
        /// replace it with null, which is why ContainsErrors and FillErrorList test for null.
        /// </summary>
        private XdsError errors = new XdsError();

        public XdsError Errors {
            get { return errors; }
            set { errors = value; }
        }

        public XdsRegistryResponse()
        {
        }

        /// <summary>
        /// Each error constructor sets Status to Failure, while the parameterless one leaves status
        /// at the enum's default value.
        /// </summary>
        public XdsRegistryResponse(Exception e, XdsObjects.Enums.XdsErrorCode ErrorCode)
        {
            // Adds straight to the collection, so unlike AddError this path writes nothing to the
            // log.
            XdsErrorItem i = new XdsErrorItem(e, ErrorCode);
            errors.Add(i);
            Status = Enums.RegistryResponseStatus.Failure;
        }

        public XdsRegistryResponse(XdsObjects.Enums.XdsErrorCode ErrorCode, string Location, string CodeContext)
        {
            // AddError takes CodeContext before Location, so the arguments are passed in that
            // order rather than in this constructor's order.
            AddError(ErrorCode, CodeContext, Location);
            Status = Enums.RegistryResponseStatus.Failure;
        }

        public XdsRegistryResponse(XdsObjects.Enums.XdsErrorCode ErrorCode, string CodeContext)
        {
            AddError(ErrorCode, CodeContext, "");
            Status = Enums.RegistryResponseStatus.Failure;
        }

        internal XdsRegistryResponse(XML_InnerObjects.RegistryResponse response, XdsDomain domain)
        {
            // Errors are read before the status is checked, so if the throw below happens the
            // thrown Errors already hold every error from the response.
            this.ReadErrorList(response.RegistryErrorList);
            Status = Utilities.BuildResponseStatusEnum(response.Status);
            // The throw happens only for a Failure status; a response carrying errors under any
            // other status returns normally.
            if (domain.TreatErrorsAsExceptions && Status == Enums.RegistryResponseStatus.Failure)
                throw Errors;
        }

        // Methods

        public void AddError(XdsObjects.Enums.XdsErrorCode ErrorCode, string CodeContext, string Location)
        {
            XdsErrorItem xdsErrorItem = new XdsErrorItem(ErrorCode, CodeContext, Location);
            // The item is logged before it is added; OnErrorAdded has an empty body.
            XdsGlobal.Log(xdsErrorItem.ToString());
            OnErrorAdded();
            errors.Add(xdsErrorItem);
        }

        public void AddError(Exception Exception, XdsObjects.Enums.XdsErrorCode ErrorCode)
        {
            XdsErrorItem xdsErrorItem = new XdsErrorItem(Exception, ErrorCode);
            XdsGlobal.Log(xdsErrorItem.ToString());
            OnErrorAdded();
            errors.Add(xdsErrorItem);
        }

        public void AddError(Exception Exception, XdsObjects.Enums.XdsErrorCode ErrorCode, string Location)
        {
            XdsErrorItem xdsErrorItem = new XdsErrorItem(Exception, ErrorCode);
            xdsErrorItem.Location = Location;
            XdsGlobal.Log(xdsErrorItem.ToString());
            OnErrorAdded();
            errors.Add(xdsErrorItem);
        }

        /// <summary>
        /// Reports only whether items exist, independently of Status.
        /// </summary>
        public bool ContainsErrors()
        {
            if (Errors != null)
                return Errors.ErrorList.Count > 0;
            else
                return false;
        }

        internal virtual Enums.RegistryResponseStatus GetStatus()
        {
            return Status;
        }

        internal XML_InnerObjects.RegistryResponse ToRegistryResponse()
        {
            XML_InnerObjects.RegistryResponse registryResponse = new XML_InnerObjects.RegistryResponse();
            registryResponse.Status = Utilities.BuildResponseStatusString(Status);
            this.FillErrorList(registryResponse);
            return registryResponse;
        }

        private void OnErrorAdded()
        {
        }

        internal void FillErrorList(XML_InnerObjects.RegistryResponse response)
        {
            // Only a severity that compares greater than Unknown in the enum's numeric order
            // raises highest; if none does, highestSeverity is left unset.
            Enums.ErrorSeverityType highest = Enums.ErrorSeverityType.Unknown;
            if (errors != null)
            {
                foreach (XdsErrorItem errorItem in errors.ErrorList)
                {
                    // The list is created on the first error, so with no errors the response's
                    // RegistryErrorList is left as it was.
                    if (response.RegistryErrorList == null)
                        response.RegistryErrorList = new XML_InnerObjects.RegistryErrorList();
                    XML_InnerObjects.RegistryError registryError = new XML_InnerObjects.RegistryError();
                    registryError.CodeContext = errorItem.CodeContext;
                    registryError.ErrorCode = ErrorCodeToString(errorItem.ErrorCode);
                    registryError.Location = errorItem.Location;
                    registryError.Severity = SeverityToUrn(errorItem.Severity);
                    if (errorItem.Severity > highest)
                        highest = errorItem.Severity;
                    response.RegistryErrorList.RegistryErrors.Add(registryError);
                }
            }
            // A severity other than Unknown means at least one error was added, so
            // RegistryErrorList is non-null here.
            if (highest != Enums.ErrorSeverityType.Unknown)
                response.RegistryErrorList.highestSeverity = SeverityToUrn(highest);
        }

        internal void ReadErrorList(XML_InnerObjects.RegistryErrorList list)
        {
            if (list != null)
            {
                foreach (XML_InnerObjects.RegistryError redError in list.RegistryErrors)
                {
                    XdsErrorItem xdsErrorItem = new XdsErrorItem(redError);
                    OnErrorAdded();
                    // Added directly to ErrorList, so errors read from a response are not logged.
                    errors.ErrorList.Add(xdsErrorItem);
                }
            }

        }

        internal static Enums.ErrorSeverityType ParseSeverity(string s)
        {
            // Severity is represented as a URN in the XML
            s = ":" + s;
            // The leading ":" guarantees a colon is found, so "a:b:X" yields "X" and a bare "X" is
            // still taken whole; "a:" yields an empty code and Unknown.
            string code = s.Substring(s.LastIndexOf(":") + 1);
            if (code != "")
            {
                try
                {
                    // Any failure to parse, such as an unmatched name, returns Unknown instead of
                    // throwing.
                    Enums.ErrorSeverityType ret = (Enums.ErrorSeverityType)Enum.Parse(typeof(Enums.ErrorSeverityType), code);
                    return ret;
                }
                catch
                {
                    return Enums.ErrorSeverityType.Unknown;
                }
            }
            else
            {
                return Enums.ErrorSeverityType.Unknown;
            }
        }

        internal static string SeverityToUrn(Enums.ErrorSeverityType err)
        {
            // The text after the last colon is the enum name, so ParseSeverity reverses this for
            // named values.
            return "urn:oasis:names:tc:ebxml-regrep:ErrorSeverityType:" + err.ToString();
        }

        internal static Enums.XdsErrorCode ParseErrorCode(string s)
        {
            s = ":" + s;
            string code = s.Substring(s.LastIndexOf(":") + 1);
            // This text contains a space, so it cannot parse as an enum name and is mapped
            // explicitly.
            if (code == "General Exception")
                return Enums.XdsErrorCode.GeneralException;
            try
            {
                Enums.XdsErrorCode ret = (Enums.XdsErrorCode)Enum.Parse(typeof(Enums.XdsErrorCode), code);
                return ret;
            }
            catch (ArgumentException)
            {
                // Enum.Parse throws ArgumentException for empty or unmatched names, so those
                // become BadErrorCode.
                return Enums.XdsErrorCode.BadErrorCode;
            }
        }

        internal static string ErrorCodeToString(Enums.XdsErrorCode err)
        {
            // The plain enum name has no colon, so ParseErrorCode takes it whole and parses it
            // back.
            return err.ToString();
        }
    }
}
