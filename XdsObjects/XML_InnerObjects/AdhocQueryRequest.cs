/*
 * Turns an ebXML registry ad hoc query request, deserialized by XmlSerializer, into an
 * XdsQueryRequest. ToXdsQueryRequest copies the return type, the query type and the home
 * community, then passes each slot that has values to CreateXdsQueryRequestSlot. That method picks
 * a property by slot name and parses the raw values with the helpers: quoted lists by regex,
 * single quoted strings by trimming, codes by splitting on '^'. ResponseOption and AdhocQuery hold
 * the XML attributes and slots that the conversion reads.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using XdsObjects;
using XdsObjects.Enums;
using static XdsObjects.XdsDomain;
using System.Text.RegularExpressions;
using System.ServiceModel;

namespace XdsObjects.XML_InnerObjects {
	/// <summary>
	/// Root element of the query namespace. Its ResponseOption and AdhocQuery children are created
	/// up front, so the conversion can read them even if the XML leaves them out.
	/// </summary>
	[XmlSerializerFormat]
	[XmlRoot(Namespace = @"urn:oasis:names:tc:ebxml-regrep:xsd:query:3.0")]
	public class AdhocQueryRequest {
		/// <summary>
		/// Prefixes declared here are written on the root element when the request is serialized.
		/// </summary>
		[XmlNamespaceDeclarations]
		public XmlSerializerNamespaces xmlns;
		[XmlElement("ResponseOption")]  
		public ResponseOption ResponseOption = new ResponseOption();	
		[XmlElement(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
	    public AdhocQuery AdhocQuery = new AdhocQuery();
		
		#region Constructors

        /// <summary>
        /// Registers the query, rim and rs prefixes so serialized output uses them instead of
        /// generated prefixes.
        /// </summary>
        public AdhocQueryRequest() {
			xmlns = new XmlSerializerNamespaces();
			xmlns.Add("query", "urn:oasis:names:tc:ebxml-regrep:xsd:query:3.0");
			xmlns.Add("rim", "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");
			xmlns.Add("rs", "urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0");
        }

		#endregion
		#region Methods

        internal XdsQueryRequest ToXdsQueryRequest() {
            XdsQueryRequest request = new XdsQueryRequest();
            // The query type must be set before the slot loop, because the patient id case reads
            // it to choose between the multi-patient list and a single id.
            request.QueryReturnType = this.ResponseOption.returnType;
            request.QueryType = XdsQueryRequest.QueryTypeForQueryID(this.AdhocQuery.ID);
            request.HomeCommunityID = this.AdhocQuery.home;
            foreach (Slot slot in this.AdhocQuery.Slots) {
                // Slots with no values are skipped, so every handler below can index ValueList[0]
                // without a count check.
                if (slot.ValueList.Count > 0) {
                    CreateXdsQueryRequestSlot(slot, request);
                }
            }
            return request;
        }

        /// <summary>
        /// Collects the items of every value of the slot. For ('a', 'b') the regex yields "a", a
        /// lone space and "b". The space is dropped by the whitespace check, leaving ["a","b"].
        /// </summary>
        private List<string> GetValuesFromSlot(Slot slot) {
            List<string> values = new List<string>();
            foreach (string value in slot.ValueList) {
                //the value come into " '
                Regex reg = new Regex("(?=[^(',)\"])(?<1>[^',\"]*)");
                foreach (object val in reg.Matches(value)) {
                    if (!string.IsNullOrWhiteSpace(val.ToString()))
                        values.Add(val.ToString());
                }
            }
            return values;
        }
      
        /// <summary>
        /// Drops the first and last character of the first value, so 'abc' becomes abc. The value
        /// needs at least two characters or Substring throws.
        /// </summary>
        private string GetStringValueFromSlot(Slot slot) {
            string value = slot.ValueList[0];
            return value.Substring(1, value.Length - 2);
        }

        /// <summary>
        /// Slot names not listed here are ignored. Most cases assign, so a repeated slot keeps its
        /// last value. The event, confidentiality and folder code cases add one list per slot, as
        /// do the id cases with Add. Source ids are appended.
        /// </summary>
        private void CreateXdsQueryRequestSlot(Slot slot, XdsQueryRequest request) {
            switch (slot.name) {
                case "$XDSDocumentEntryReferenceIdList":
                    request.DocumentEntryReferenceIdList = new XdsMultiString(GetValuesFromSlot(slot));
                    break;
                case "$XDSDocumentEntryClassCode":
                    request.DocumentEntryClassCodes = GetCodeFromSlot(slot);
                    break;
                case "$XDSDocumentEntryTypeCode":
                    request.DocumentEntryTypeCodes = GetCodeFromSlot(slot);
                    break;
                case "$XDSDocumentEntryStatus":
                    request.DocumentEntryStatus = Utilities.BuildAvailabilityStatusCodeEnum(GetValuesFromSlot(slot));
                    break;
                case "$XDSDocumentEntryPatientId":
                case "$XDSSubmissionSetPatientId":
                case "$XDSFolderPatientId":
                case "$patientId":
                    // Only the two multi-patient query types accept a list of patient ids. Every
                    // other type takes one quoted id.
                    if (request.QueryType == QueryType.FindDocumentsForMultiplePatients || request.QueryType == QueryType.FindFoldersForMultiplePatients)
                        request.MultiPatientQueryPatientId = new XdsMultiString(GetValuesFromSlot(slot));
                    else
                        request.PatientId = GetStringValueFromSlot(slot);
                    break;
                case "$XDSDocumentEntryPracticeSettingCode":
                    request.DocumentEntryPracticeSettingCodes = GetCodeFromSlot(slot);
                    break;
                case "$XDSDocumentEntryCreationTimeFrom":
                    // Only the first value is parsed. Any further values in a time slot are
                    // ignored.
                    request.DocumentEntryCreationTimeFrom = new DateTime?(DateTimeParser.Parse(slot.ValueList[0]));
                    break;
                case "$XDSDocumentEntryCreationTimeTo":
                    request.DocumentEntryCreationTimeTo = new DateTime?(DateTimeParser.Parse(slot.ValueList[0]));
                    break;
                case "$XDSDocumentEntryServiceStartTimeFrom":
                    request.DocumentEntryServiceStartTimeFrom = new DateTime?(DateTimeParser.Parse(slot.ValueList[0]));
                    break;
                case "$XDSDocumentEntryServiceStartTimeTo":
                    request.DocumentEntryServiceStartTimeTo = new DateTime?(DateTimeParser.Parse(slot.ValueList[0]));
                    break;
                case "$XDSDocumentEntryServiceStopTimeFrom":
                    request.DocumentEntryServiceStopTimeFrom = new DateTime?(DateTimeParser.Parse(slot.ValueList[0]));
                    break;
                case "$XDSDocumentEntryServiceStopTimeTo":
                    request.DocumentEntryServiceStopTimeTo = new DateTime?(DateTimeParser.Parse(slot.ValueList[0]));
                    break;
                case "$XDSDocumentEntryHealthcareFacilityTypeCode":
                    request.DocumentEntryHealthcareFacilityTypeCodes = GetCodeFromSlot(slot);
                    break;
                case "$XDSDocumentEntryEventCodeList":
                    // Each slot adds its own code list as a separate entry, so two event code
                    // slots give two lists rather than one merged list.
                    request.DocumentEntryEventCodeSet.Add(GetCodeFromSlot(slot));
                    break;
                case "$XDSDocumentEntryConfidentialityCode":
                    request.DocumentEntryConfidentialityCodeSet.Add(GetCodeFromSlot(slot));
                    break;
                case "$XDSDocumentEntryFormatCode":
                    request.DocumentEntryFormatCodes = GetCodeFromSlot(slot);
                    break;
                case "$XDSSubmissionSetStatus":
                    request.SubmissionSetStatus = Utilities.BuildAvailabilityStatusCodeEnum(GetValuesFromSlot(slot));
                    break;
                case "$XDSSubmissionSetSourceId":
                    // AddRange onto the existing list keeps ids from earlier slots of the same
                    // name.
                    request.SubmissionSetSourceId.Strings.AddRange(GetValuesFromSlot(slot));
                    break;
                case "$XDSSubmissionSetSubmissionTimeFrom":
                    request.SubmissionSetSubmissionTimeFrom = new DateTime?(DateTimeParser.Parse(slot.ValueList[0]));
                    break;
                case "$XDSSubmissionSetSubmissionTimeTo":
                    request.SubmissionSetSubmissionTimeTo = new DateTime?(DateTimeParser.Parse(slot.ValueList[0]));
                    break;
                case "$XDSSubmissionSetAuthorPerson":
                    // Unlike the other single-value cases, the raw first value goes through
                    // CheckForQuoteSingletons instead of quote trimming.
                    request.SubmissionSetAuthorPerson = Utilities.CheckForQuoteSingletons(slot.ValueList[0]);
                    break;
                case "$XDSSubmissionSetContentType":
                    request.SubmissionSetContentTypeCodes = GetCodeFromSlot(slot);
                    break;
                case "$XDSFolderStatus":
                    request.FolderStatus = Utilities.BuildAvailabilityStatusCodeEnum(GetValuesFromSlot(slot));
                    break;
                case "$XDSFolderLastUpdateTimeFrom":
                    request.FolderLastUpdateTimeFrom = new DateTime?(DateTimeParser.Parse(slot.ValueList[0]));
                    break;
                case "$XDSFolderLastUpdateTimeTo":
                    request.FolderLastUpdateTimeTo = new DateTime?(DateTimeParser.Parse(slot.ValueList[0]));
                    break;
                case "$XDSFolderCodeList":
                    request.FolderCodeSet.Add(GetCodeFromSlot(slot));
                    break;
                case "$AssociationTypes":
                    // Each item is mapped by its description text to an AssociationType value
                    // through FromDescription.
                    foreach (string value in GetValuesFromSlot(slot)) {
                        request.AssociationTypes.Add(EnumDescriptionExtensions.FromDescription<AssociationType>(value));
                    }
                    break;
                case "$XDSDocumentEntryEntryUUID":
                    request.DocumentEntryEntryUUID.Add(GetValuesFromSlot(slot));
                    break;
                case "$XDSDocumentEntryUniqueId":
                    request.DocumentEntryUniqueId.Add(GetValuesFromSlot(slot));
                    break;
                case "$XDSFolderEntryUUID":
                    request.FolderEntryUUID.Add(GetValuesFromSlot(slot));
                    break;
                case "$XDSFolderUniqueId":
                    request.FolderUniqueId.Add(GetValuesFromSlot(slot));
                    break;
                case "$uuid":
                    request.AssociationUUID.Add(GetValuesFromSlot(slot));
                    break;
                case "$XDSSubmissionSetUniqueId":
                    // Only the first parsed id is used. If the regex finds no item, indexing [0]
                    // throws.
                    List<string> uniqueIds = GetValuesFromSlot(slot);
                    request.SubmissionSetUniqueId = new XdsObjectRef(uniqueIds[0]);
                    break;
                case "$XDSSubmissionSetEntryUUID":
                    List<string> entryUUIDs = GetValuesFromSlot(slot);
                    request.SubmissionSetEntryUUID = new XdsObjectRef(entryUUIDs[0]);
                    break;
            }
        }

        /// <summary>
        /// Splits each item on '^'. For 'C1^^Scheme' the parts are C1, empty and Scheme, and the
        /// constructor receives Scheme, C1 and an empty display name. Items with fewer than three
        /// parts are dropped without error.
        /// </summary>
        private List<XdsCode> GetCodeFromSlot(Slot slot) {
            List<XdsCode> codes = new List<XdsCode>();
            foreach (string value in GetValuesFromSlot(slot)) {
                string[] parts = value.Split(new char[] { '^' });
                if (parts.Length >= 3) {
                    XdsCode code = new XdsCode(parts[2], parts[0], (XdsInternationalString)"");
                    codes.Add(code);
                }
            }
            return codes;
        }

        #endregion
    }

    /// <summary>
    /// Carries the returnType attribute that ToXdsQueryRequest copies. returnComposedObjects is
    /// read from the XML but not used by the conversion.
    /// </summary>
    [XmlSerializerFormat]
	public class ResponseOption{
		[XmlAttribute("returnComposedObjects")]
		public bool returnComposedObjects;
		[XmlAttribute("returnType")]
		public QueryReturnType returnType;
		public ResponseOption() { }
    } 
	/// <summary>
	/// Holds the query id, which selects the query type, and the home community. Its Slot elements
	/// map to Slots, one entry per repeated element.
	/// </summary>
	[XmlRoot(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
	[XmlSerializerFormat]
    public class AdhocQuery {
        [XmlAttribute("id")]
		public string ID;

        /// <summary>
        /// Bound to the rim namespace, so an unqualified home attribute is not read into this
        /// field.
        /// </summary>
        [XmlAttribute("home", Namespace = @"urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public string home;

        [XmlElement("Slot", Namespace = @"urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
		public SlotCollection Slots = new SlotCollection();
		public AdhocQuery() { }       
	}
}
