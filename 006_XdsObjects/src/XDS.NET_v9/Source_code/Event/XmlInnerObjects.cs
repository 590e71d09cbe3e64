/*
 * Turns a parsed ebXML AdhocQueryRequest into the library's XdsQueryRequest. The XML serializer
 * fills the ResponseOption and AdhocQuery fields, and the constructor sets the namespace prefixes
 * used when the object is written out. ToXdsQueryRequest copies the header values, then passes
 * each non-empty slot to ProcessSlot. ProcessSlot switches on the slot name and uses
 * ConvertStringCollectionToList, ConvertCodeList or ConvertPatientId to parse the raw slot strings
 * into typed request fields.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Xml;
using System.Text.RegularExpressions;
using XdsObjects.Enums;

namespace XdsObjects.XML_InnerObjects
{
    #region AdhocQueryRequest
    /// <summary>
    /// Query initiation object model
    /// </summary>
    [XmlRoot(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:query:3.0")]
    [XmlSerializerFormat]
    public class AdhocQueryRequest
    {
        /// <summary>
        /// Xml namespaces
        /// </summary>
        [XmlNamespaceDeclarations()]
        public XmlSerializerNamespaces xmlns;

        #region query:
        /// <summary>
        /// return type
        /// </summary>
        [XmlElement("ResponseOption")]
        public ResponseOption ResponseOption = new ResponseOption();
        #endregion

        #region rim:
        /// <summary>
        /// Query
        /// </summary>
        [XmlElement(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public AdhocQuery AdhocQuery = new AdhocQuery();
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public AdhocQueryRequest()
        {
            // A fresh namespace set is built per instance, so serializing this object writes the
            // query, rim and rs prefixes instead of serializer-generated ones.
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("query", "urn:oasis:names:tc:ebxml-regrep:xsd:query:3.0");
            xmlns.Add("rim", "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");
            xmlns.Add("rs", "urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0");
        }

        /// <summary>
        /// Convert to XdsRequest
        /// </summary>
        /// <returns></returns>
        internal XdsQueryRequest ToXdsQueryRequest()
        {
            XdsQueryRequest result = new XdsQueryRequest();

            // The header values are copied before any slot is processed; the patient id slots in
            // ProcessSlot read request.QueryType, so moving this below the loop would send
            // multi-patient queries down the single-patient branch.
            result.QueryReturnType = ResponseOption.returnType;
            result.QueryType = XdsQueryRequest.ToQueryType(this.AdhocQuery.ID);
            result.HomeCommunityID = this.AdhocQuery.home;
            foreach (Slot slot in this.AdhocQuery.Slots)
            {
                // Slots with no values are skipped here, so ProcessSlot can index ValueList[0]
                // without a count check.
                if (slot.ValueList.Count == 0)
                    continue;

                ProcessSlot(slot, result);
            }

            return result;
        }

        /// <summary>
        /// Split the slot values into a list of strings
        /// </summary>
        /// <param name="codeSlot"></param>
        /// <returns></returns>
        private List<String> ConvertStringCollectionToList(Slot codeSlot)
        {
            // Each ValueList entry may hold several quoted items, and all items from all entries
            // are flattened into one list in their original order.
            List<String> result = new List<string>();
            foreach (String codeCollection in codeSlot.ValueList)
            {
                // The lookahead needs the match to start on a character other than a bracket,
                // quote or comma, and the group then runs until the next single quote, double
                // quote or comma; for "('a','b')" this yields "a" and "b".
                Regex codeRegex = new Regex(@"(?=[^(',)""])(?<1>[^',""]*)");
                foreach (Match codeItem in codeRegex.Matches(codeCollection))
                {
                    // Runs of only whitespace are dropped, but an item keeps any space inside it,
                    // so "('a', 'b')" yields "a" and " b".
                    if (!String.IsNullOrWhiteSpace(codeItem.ToString()))
                        result.Add(codeItem.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Attempt to convert a slot value into a patient ID string
        /// </summary>
        private String ConvertPatientId(Slot slot)
        {
            // Only the first value is read, and its first and last characters are removed as the
            // surrounding quotes, so "'X'" becomes "X". A value shorter than two characters makes
            // Substring throw.
            String result = slot.ValueList[0];
            return result.Substring(1, result.Length - 2);
        }

        /// <summary>
        /// Process the slot and add its values to the request
        /// </summary>
        /// <param name="slot">the slot to be processed</param>
        /// <param name="request">the request to be filled in</param>
        private void ProcessSlot(Slot slot, XdsQueryRequest request)
        {
            // determine the slot to be processed
            switch (slot.name)
            {
                // find documents and submission search
                // -------------------------------------

                case "$XDSDocumentEntryCreationTimeFrom":
                    // Time bounds read only the first value and pass it unchanged to
                    // ConvertAttributes.ToDateTime, so the quoting is handled there rather than by
                    // the regex split.
                    request.DocumentEntryCreationTimeFrom = ConvertAttributes.ToDateTime(slot.ValueList[0]);
                    break;

                case "$XDSDocumentEntryCreationTimeTo":
                    request.DocumentEntryCreationTimeTo = ConvertAttributes.ToDateTime(slot.ValueList[0]);
                    break;

                case "$XDSDocumentEntryServiceStartTimeFrom":
                    request.DocumentEntryServiceStartTimeFrom = ConvertAttributes.ToDateTime(slot.ValueList[0]);
                    break;

                case "$XDSDocumentEntryServiceStartTimeTo":
                    request.DocumentEntryServiceStartTimeTo = ConvertAttributes.ToDateTime(slot.ValueList[0]);
                    break;

                case "$XDSDocumentEntryServiceStopTimeFrom":
                    request.DocumentEntryServiceStopTimeFrom = ConvertAttributes.ToDateTime(slot.ValueList[0]);
                    break;

                case "$XDSDocumentEntryServiceStopTimeTo":
                    request.DocumentEntryServiceStopTimeTo = ConvertAttributes.ToDateTime(slot.ValueList[0]);
                    break;

                case "$XDSDocumentEntryHealthcareFacilityTypeCode":
                    // These code slots replace the whole request list with the codes parsed from
                    // this slot, so if the same slot name appears twice only the last one is kept.
                    request.DocumentEntryHealthcareFacilityTypeCodes = this.ConvertCodeList(slot);
                    break;

                case "$XDSDocumentEntryPracticeSettingCode":
                    request.DocumentEntryPracticeSettingCodes = this.ConvertCodeList(slot);
                    break;

                case "$XDSDocumentEntryTypeCode":
                    request.DocumentEntryTypeCodes = this.ConvertCodeList(slot);
                    break;

                case "$XDSDocumentEntryClassCode":
                    request.DocumentEntryClassCodes = this.ConvertCodeList(slot);
                    break;

                case "$XDSDocumentEntryFormatCode":
                    request.DocumentEntryFormatCodes = this.ConvertCodeList(slot);
                    break;

                case "$XDSDocumentEntryConfidentialityCode":
                    // Unlike the plain code lists, each occurrence of this slot adds one more code
                    // list to the set and does not replace the earlier ones.
                    request.DocumentEntryConfidentialityCodeSet.Add(this.ConvertCodeList(slot));
                    break;

                case "$XDSDocumentEntryEventCodeList":
                    request.DocumentEntryEventCodeSet.Add(this.ConvertCodeList(slot));
                    break;

                case "$XDSDocumentEntryAuthorPerson":
                    // Author person slots pass only the first raw value, with its quotes still on,
                    // to the converter.
                    request.DocumentEntryAuthorPerson = QueryValueConverter.ToDocumentEntryAuthorPerson(slot.ValueList[0]);
                    break;

                // find documents search
                // ------------------------------

                case "$XDSDocumentEntryStatus":
                    // Status slots pass all parsed items to the converter, which returns the typed
                    // status value.
                    request.DocumentEntryStatus = QueryValueConverter.ToDocumentEntryStatus(ConvertStringCollectionToList(slot));
                    break;

                case "$XDSDocumentEntryReferenceIdList":
                    request.DocumentEntryReferenceIdList = new XdsMultiString( ConvertStringCollectionToList(slot));
                    break;

                case "$XDSSubmissionSetEntryUUID":
                    {
                        // Only the first parsed item becomes the object reference, and the others
                        // are ignored; if the regex finds no items, indexing [0] throws.
                        List<string> entryUUIDCollection = this.ConvertStringCollectionToList(slot);
                        request.SubmissionSetEntryUUID = new XdsObjectRef(entryUUIDCollection[0]);
                    }
                    break;
                    
                case "$XDSSubmissionSetUniqueId":
                    {
                        List<string> uniqueIds = this.ConvertStringCollectionToList(slot);
                        request.SubmissionSetUniqueId = new XdsObjectRef(uniqueIds[0]);
                    }
                    break;

                case "$XDSSubmissionSetSubmissionTimeFrom":
                    request.SubmissionSetSubmissionTimeFrom = ConvertAttributes.ToDateTime(slot.ValueList[0]);
                    break;

                case "$XDSSubmissionSetSubmissionTimeTo":
                    request.SubmissionSetSubmissionTimeTo = ConvertAttributes.ToDateTime(slot.ValueList[0]);
                    break;

                case "$XDSSubmissionSetAuthorPerson":
                    request.SubmissionSetAuthorPerson = QueryValueConverter.ToSubmissionSetAuthorPerson(slot.ValueList[0]);
                    break;
                    
                case "$XDSSubmissionSetContentType":
                    request.SubmissionSetContentTypeCodes = this.ConvertCodeList(slot);
                    break;

                case "$XDSSubmissionSetStatus":
                    request.SubmissionSetStatus = QueryValueConverter.ToSubmissionSetStatus(this.ConvertStringCollectionToList(slot));
                    break;

                case "$XDSSubmissionSetSourceId":
                    // Source ids and intended recipients are appended to the request's existing
                    // string lists, so repeated slots add up.
                    request.SubmissionSetSourceId.Strings.AddRange(ConvertStringCollectionToList(slot));
                    break;

                case "$XDSSubmissionSetIntendedRecipient":
                    request.SubmissionSetIntendedRecipients.Strings.AddRange(this.ConvertStringCollectionToList(slot));
                    break;

                // find document folders search
                // ----------------------------------------

                case "$XDSFolderLastUpdateTimeFrom":
                    request.FolderLastUpdateTimeFrom = ConvertAttributes.ToDateTime(slot.ValueList[0]);
                    break;

                case "$XDSFolderLastUpdateTimeTo":
                    request.FolderLastUpdateTimeTo = ConvertAttributes.ToDateTime(slot.ValueList[0]);
                    break;

                case "$XDSFolderCodeList":
                    // Folder codes, like confidentiality and event codes, add one list per slot
                    // occurrence.
                    request.FolderCodeSet.Add(this.ConvertCodeList(slot));
                    break;

                case "$XDSFolderStatus":
                    request.FolderStatus = QueryValueConverter.ToFolderStatus(this.ConvertStringCollectionToList(slot));
                    break;

                case "$AssociationTypes":
                    foreach (string str in this.ConvertStringCollectionToList(slot))
                        request.AssociationTypes.Add(AssociationTypeParse.Parse<AssociationType>(str));
                    break;

                case "$XDSFolderUniqueId":
                    // Each of these id slots adds its parsed items as one group to the request's
                    // collection.
                    request.FolderUniqueId.Add(this.ConvertStringCollectionToList(slot));
                    break;

                case "$XDSFolderEntryUUID":
                    request.FolderEntryUUID.Add(this.ConvertStringCollectionToList(slot));
                    break;

                case "$XDSDocumentEntryEntryUUID":
                    request.DocumentEntryEntryUUID.Add(this.ConvertStringCollectionToList(slot));
                    break;

                case "$XDSDocumentEntryUniqueId":
                    request.DocumentEntryUniqueId.Add(this.ConvertStringCollectionToList(slot));
                    break;

                case "$uuid":
                    request.UUIDList.Add(this.ConvertStringCollectionToList(slot));
                    break;

                case "$XDSDocumentEntryPatientId":
                case "$XDSSubmissionSetPatientId":
                case "$XDSFolderPatientId":
                case "$patientId":
                    // All patient id slot names share one branch. The two multi-patient query
                    // types keep every parsed id, and every other query type keeps only the first
                    // value with its quotes removed.
                    if (request.QueryType == QueryType.FindDocumentsForMultiplePatients || request.QueryType == QueryType.FindFoldersForMultiplePatients)
                        request.MultiPatientQueryPatientId = new XdsMultiString(this.ConvertStringCollectionToList(slot));
                    else
                        request.PatientId = this.ConvertPatientId(slot);
                    break;

                default:
                    // Slot names not matched above are kept under their own name with their parsed
                    // values in ExtraSlots instead of being dropped.
                    request.ExtraSlots.Add(new XdsSlot() { Name = slot.name, Values = ConvertStringCollectionToList(slot)});
                    break;
            }
        }

        /// <summary>
        /// Convert the slot values into a list of codes
        /// </summary>
        /// <param name="codeSlot">the slot holding the coded values</param>
        /// <returns></returns>
        private List<XdsCode> ConvertCodeList(Slot codeSlot)
        {
            // Codes arrive as caret-separated strings such as "C1^^S1", which splits into ["C1",
            // "", "S1"].
            List<XdsCode> result = new List<XdsCode>();
            foreach (String codeValue in ConvertStringCollectionToList(codeSlot))
            {
                String[] codeParts = codeValue.Split('^');
                // Items with fewer than two carets are skipped without an error, so "C1^S1" adds
                // no code.
                if (codeParts.Length < 3)
                    continue;

                // The third part is passed first and the first part second, and the display name
                // is always an empty international string; the middle part is not used.
                result.Add(new XdsCode(codeParts[2], codeParts[0], (XdsInternationalString)""));
            }
            return result;
        }
    }
    #endregion
}
