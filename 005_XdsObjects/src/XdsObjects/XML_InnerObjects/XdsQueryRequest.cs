/*
 * Turns an XML-serialized ebXML AdhocQueryRequest into an XdsQueryRequest. ToXdsQueryRequest
 * copies the return type and home value and resolves the query type from AdhocQuery.ID. It then
 * hands each non-empty slot to SetXdsQueryRequestSlot, which switches on the slot name and fills
 * the matching request property. Slot values are read as raw strings, as quoted lists split by
 * GetValueList, as caret-separated codes through GetCode, or by the date, author and status
 * parsers. Slot names it does not recognise are kept in ExtraSlots.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using XdsObjects.Enums;

namespace XdsObjects.XML_InnerObjects
{
	[System.ServiceModel.XmlSerializerFormat()]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:query:3.0")]
	public class AdhocQueryRequest
	{
		/// <summary>
		/// XmlNamespaceDeclarations makes the serializer write the prefixes held here on the root
		/// element.
		/// </summary>
		[System.Xml.Serialization.XmlNamespaceDeclarations]
		public System.Xml.Serialization.XmlSerializerNamespaces xmlns;

		[System.Xml.Serialization.XmlElement("ResponseOption")]
		public ResponseOption ResponseOption = new ResponseOption();

		[System.Xml.Serialization.XmlElement(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
		public AdhocQuery AdhocQuery = new AdhocQuery();

		/// <summary>
		/// Registers the query, rim and rs prefixes, so serialized output uses them instead of
		/// generated prefixes.
		/// </summary>
		public AdhocQueryRequest()
		{
			this.xmlns = new System.Xml.Serialization.XmlSerializerNamespaces();
			this.xmlns.Add("query", "urn:oasis:names:tc:ebxml-regrep:xsd:query:3.0");
			this.xmlns.Add("rim", "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");
			this.xmlns.Add("rs", "urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0");
		}

		internal XdsQueryRequest ToXdsQueryRequest()
		{
			XdsQueryRequest result;
			result = new XdsQueryRequest();
			result.QueryReturnType = this.ResponseOption.returnType;
			// QueryType must be set before the slot loop, because the patient-id cases in
			// SetXdsQueryRequestSlot read it to choose between single and multi-patient handling.
			result.QueryType = XdsQueryRequest.GetQueryTypeByUuid(this.AdhocQuery.ID);
			result.HomeCommunityID = this.AdhocQuery.home;
			foreach (var xdsSlot in this.AdhocQuery.Slots)
			{
				// Slots with no values are skipped, so no handler ever sees an empty ValueList
				// when it reads ValueList[0].
				if (xdsSlot.ValueList.Count > 0)
				{
					this.SetXdsQueryRequestSlot(xdsSlot, result);
				}
			}
			return result;
		}

		/// <summary>
		/// Flattens every raw value of the slot into separate unquoted items, in the order they
		/// appear.
		/// </summary>
		private List<string> GetValueList(Slot slot)
		{
			List<string> result = new List<string>();
			foreach (string value in slot.ValueList)
			{
				// The lookahead rejects a start on a parenthesis, apostrophe, comma or double
				// quote, and the group then takes characters up to the next apostrophe, comma or
				// quote. For example, "('a','b')" yields "a" and "b".
				Regex regex = new Regex("(?=[^(',)\"])(?<1>[^',\"]*)");
				foreach (Match match in regex.Matches(value))
				{
					result.Add(match.ToString());
				}
			}
			return result;
		}

		/// <summary>
		/// Uses only the first value and drops its first and last characters, so "'abc'" becomes
		/// "abc". A value shorter than two characters makes Substring throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		private string GetValueWithoutApostrophes(Slot slot)
		{
			string value = slot.ValueList[0];
			return value.Substring(1, value.Length - 2);
		}

		private void SetXdsQueryRequestSlot(Slot slot, XdsQueryRequest request)
		{
			switch (slot.name)
			{
				case "$XDSDocumentEntryPatientId":
				case "$XDSSubmissionSetPatientId":
				case "$XDSFolderPatientId":
				case "$patientId":
					// Multi-patient queries keep every raw value, unsplit and with quotes intact,
					// while other query types keep only the first value with its outer characters
					// stripped.
					if (request.QueryType == QueryType.FindDocumentsForMultiplePatients || request.QueryType == QueryType.FindFoldersForMultiplePatients)
					{
						request.MultiPatientQueryPatientId = new XdsMultiString(slot.ValueList);
					}
					else
					{
						request.PatientId = this.GetValueWithoutApostrophes(slot);
					}
					return;
				// Code slots like this one replace any list set by an earlier slot of the same
				// name.
				case "$XDSDocumentEntryClassCode":
					request.DocumentEntryClassCodes = this.GetCode(slot);
					return;
				case "$XDSDocumentEntryTypeCode":
					request.DocumentEntryTypeCodes = this.GetCode(slot);
					return;
				case "$XDSDocumentEntryPracticeSettingCode":
					request.DocumentEntryPracticeSettingCodes = this.GetCode(slot);
					return;
				case "$XDSDocumentEntryCreationTimeFrom":
					request.DocumentEntryCreationTimeFrom = DateTimeHelper.ParseDateTime(slot.ValueList[0]);
					return;
				case "$XDSDocumentEntryCreationTimeTo":
					request.DocumentEntryCreationTimeTo = DateTimeHelper.ParseDateTime(slot.ValueList[0]);
					return;
				case "$XDSDocumentEntryServiceStartTimeFrom":
					request.DocumentEntryServiceStartTimeFrom = DateTimeHelper.ParseDateTime(slot.ValueList[0]);
					return;
				case "$XDSDocumentEntryServiceStartTimeTo":
					request.DocumentEntryServiceStartTimeTo = DateTimeHelper.ParseDateTime(slot.ValueList[0]);
					return;
				case "$XDSDocumentEntryServiceStopTimeFrom":
					request.DocumentEntryServiceStopTimeFrom = DateTimeHelper.ParseDateTime(slot.ValueList[0]);
					return;
				case "$XDSDocumentEntryServiceStopTimeTo":
					request.DocumentEntryServiceStopTimeTo = DateTimeHelper.ParseDateTime(slot.ValueList[0]);
					return;
				case "$XDSDocumentEntryHealthcareFacilityTypeCode":
					request.DocumentEntryHealthcareFacilityTypeCodes = this.GetCode(slot);
					return;
				case "$XDSDocumentEntryEventCodeList":
					// Event and confidentiality codes add one list per slot occurrence, so
					// repeated slots build up separate groups instead of overwriting.
					request.DocumentEntryEventCodeSet.Add(this.GetCode(slot));
					return;
				case "$XDSDocumentEntryConfidentialityCode":
					request.DocumentEntryConfidentialityCodeSet.Add(this.GetCode(slot));
					return;
				case "$XDSDocumentEntryAuthorPerson":
					// Only the first raw value is parsed, so author lists in further values are
					// ignored.
					request.DocumentEntryAuthorPerson = XdsConversion.ParseAuthorPersonList(slot.ValueList[0]);
					return;
				case "$XDSDocumentEntryFormatCode":
					request.DocumentEntryFormatCodes = this.GetCode(slot);
					return;
				case "$XDSDocumentEntryStatus":
					request.DocumentEntryStatus = XdsConversion.ParseStatus(this.GetValueList(slot));
					return;
				case "$XDSDocumentEntryEntryUUID":
					request.DocumentEntryEntryUUID.Add(this.GetValueList(slot));
					return;
				case "$XDSDocumentEntryUniqueId":
					request.DocumentEntryUniqueId.Add(this.GetValueList(slot));
					return;
				case "$XDSDocumentEntryReferenceIdList":
					request.DocumentEntryReferenceIdList = new XdsMultiString(this.GetValueList(slot));
					return;
				case "$XDSSubmissionSetSourceId":
					request.SubmissionSetSourceId.Strings.AddRange(this.GetValueList(slot));
					return;
				case "$XDSSubmissionSetSubmissionTimeFrom":
					request.SubmissionSetSubmissionTimeFrom = DateTimeHelper.ParseDateTime(slot.ValueList[0]);
					return;
				case "$XDSSubmissionSetSubmissionTimeTo":
					request.SubmissionSetSubmissionTimeTo = DateTimeHelper.ParseDateTime(slot.ValueList[0]);
					return;
				case "$XDSSubmissionSetAuthorPerson":
					request.SubmissionSetAuthorPerson = XdsConversion.ParseAuthorPerson(slot.ValueList[0]);
					return;
				case "$XDSSubmissionSetIntendedRecipient":
					request.SubmissionSetIntendedRecipients.Strings.AddRange(this.GetValueList(slot));
					return;
				case "$XDSSubmissionSetContentType":
					request.SubmissionSetContentTypeCodes = this.GetCode(slot);
					return;
				case "$XDSSubmissionSetStatus":
					request.SubmissionSetStatus = XdsConversion.ParseStatus(this.GetValueList(slot));
					return;
				case "$XDSSubmissionSetEntryUUID":
					// Only the first parsed item becomes the object reference, and any further
					// items are dropped.
					List<string> entryUuids = this.GetValueList(slot);
					request.SubmissionSetEntryUUID = new XdsObjectRef(entryUuids[0]);
					return;
				case "$XDSSubmissionSetUniqueId":
					List<string> uniqueIds = this.GetValueList(slot);
					request.SubmissionSetUniqueId = new XdsObjectRef(uniqueIds[0]);
					return;
				case "$XDSFolderLastUpdateTimeFrom":
					request.FolderLastUpdateTimeFrom = DateTimeHelper.ParseDateTime(slot.ValueList[0]);
					return;
				case "$XDSFolderLastUpdateTimeTo":
					request.FolderLastUpdateTimeTo = DateTimeHelper.ParseDateTime(slot.ValueList[0]);
					return;
				case "$XDSFolderCodeList":
					request.FolderCodeSet.Add(this.GetCode(slot));
					return;
				case "$XDSFolderStatus":
					request.FolderStatus = XdsConversion.ParseStatus(this.GetValueList(slot));
					return;
				case "$XDSFolderEntryUUID":
					request.FolderEntryUUID.Add(this.GetValueList(slot));
					return;
				case "$XDSFolderUniqueId":
					request.FolderUniqueId.Add(this.GetValueList(slot));
					return;
				case "$uuid":
					request.UUIDList.Add(this.GetValueList(slot));
					return;
				case "$AssociationTypes":
					// Each listed value is converted to an AssociationType through
					// EnumHelper.Parse.
					foreach (string associationType in this.GetValueList(slot))
					{
						request.AssociationTypes.Add(EnumHelper.Parse<AssociationType>(associationType));
					}
					return;
				default:
					// Unrecognised slot names are kept with their parsed values, so they are not
					// lost in the conversion.
					request.ExtraSlots.Add(new XdsSlot { Name = slot.name, Values = this.GetValueList(slot) });
					return;
			}
		}

		/// <summary>
		/// Parses each listed value by splitting on '^'. For "x^y^z", parts[0] is "x" and parts[2]
		/// is "z", which gives new XdsCode("z", "x", ""). Values with fewer than three parts are
		/// dropped without error, so the result can be empty.
		/// </summary>
		private List<XdsCode> GetCode(Slot slot)
		{
			List<XdsCode> result = new List<XdsCode>();
			foreach (string value in this.GetValueList(slot))
			{
				string[] parts = value.Split(new char[] { '^' });
				if (parts.Length >= 3)
				{
					XdsCode code = new XdsCode(parts[2], parts[0], "");
					result.Add(code);
				}
			}
			return result;
		}
	}
}
