using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
	/// <summary>
	/// The XDS submissionset class
	/// </summary>
	public class XdsSubmissionSet
	{
		private bool structured = true;
		private XdsMultiString intendedRecipients;

		private string uniqueID;
		private string uuid;
		private string sourceId;
		private string homeCommunityId;
		private XdsPatient patientInfo;
		private DateTime submissionTime;
		private AvailabilityStatusCode availabilityStatus = AvailabilityStatusCode.None;
		private XdsInternationalString comments;
		private XdsInternationalString title;
		private List<XdsAuthor> authors;
		private List<XdsDocument> documents;
		private List<XdsFolder> folders;
		private XdsCode contentType;
		private List<XdsAssociation> associations;
		private List<XdsSlot> extraslots;

		private string logicalid;
		private string versionInfo;
		private bool limitedMetadata;
		private List<Classification> classifications;

		private const string UuidPrefix = "urn:uuid:";

		#region Properties
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="XdsObjects.XdsSubmissionSet"/> is structured. Default is true
		/// </summary>
		/// <value>
		/// <c>true</c> if structured; otherwise, <c>false</c>.
		/// </value>
		public bool Structured { get => structured; set => structured = value; }

		/// <summary>
		/// Gets or sets the intended recipients. 
		/// </summary>
		/// <returns>The intended recipients as a XdsMultiString</returns>    
		public XdsMultiString IntendedRecipients { get => intendedRecipients; set => intendedRecipients = value; }

		/// <summary>
		/// Gets or sets the unique ID for the submission
		/// </summary>
		/// <returns>The unique ID</returns>    
		public string UniqueID { get => uniqueID; set => uniqueID = value; }

		/// <summary>
		/// Gets or sets the UUID of the submissionset
		/// </summary>
		/// <returns>The UUID</returns>
		public string UUID { get => uuid; set => uuid = value; }

		/// <summary>
		/// Gets or sets the source id.
		/// </summary>
		/// <returns>The source id</returns>
		public string SourceID { get => sourceId; set => sourceId = value; }

		/// <summary>
		/// Gets or sets the OID of the home community
		/// </summary>
		/// <returns>The OID</returns>
		public string HomeCommunityID { get => homeCommunityId; set => homeCommunityId = value; }

		/// <summary>
		/// Gets or sets the patient ID for the submission (assigning authority should be included)
		/// </summary>
		/// <returns>the patient ID</returns>
		public string PatientID { get => patientInfo.CompositeId; set => patientInfo.CompositeId = value; }

		/// <summary>
		/// Gets or sets detailed patient info that persists between the metadata and PIXV3 envelope.
		/// This may also be used to set segments, get/set the assigning authority OIDS, etc.
		/// Note that POU version is used instead of original when moving across domains.
		/// </summary>
		/// <value>
		/// The info.
		/// </value>
		public XdsPatient PatientInfo { get => patientInfo; set => patientInfo = value; }

		/// <summary>
		/// Gets or sets the time at which this submission originated
		/// </summary>
		/// <returns>The time of submission as a DateTime</returns>
		public DateTime SubmissionTime { get => submissionTime; set => submissionTime = value; }

		/// <summary>
		/// Gets or sets the status of the submission
		/// </summary>
		/// <returns>The status</returns>
		public AvailabilityStatusCode AvailabilityStatus { get => availabilityStatus; set => availabilityStatus = value; }

		/// <summary>
		/// Gets or sets the status of the submission as an integer
		/// </summary>
		/// <returns>The status</returns>
		public int AvailabilityStatusAsInt { get => (int)AvailabilityStatus; set => AvailabilityStatus = (AvailabilityStatusCode)value; }

		/// <summary>
		/// Gets or sets the comments for the submission
		/// </summary>
		/// <returns>The comments as a XdsInternationalString</returns>
		public XdsInternationalString Comments { get => comments; set => comments = value; }

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <returns>The title as a XdsInternationalString</returns>
		public XdsInternationalString Title { get => title; set => title = value; }

		/// <summary>
		/// Gets or sets a collection of authors for the submission
		/// </summary>
		/// <returns>The authors as a List of XdsAuthors</returns>
		public List<XdsAuthor> Authors { get => authors; set => authors = value; }

		/// <summary>
		/// Gets or sets a collection of documents contained in the submission
		/// </summary>
		/// <returns>The documents as a List of XdsDocument</returns>
		public List<XdsDocument> Documents { get => documents; set => documents = value; }

		/// <summary>
		/// Gets or sets a collection of folders contained in the submission
		/// </summary>
		/// <returns>The folders as a List of XdsFolder</returns>
		public List<XdsFolder> Folders { get => folders; set => folders = value; }

		/// <summary>
		/// Gets or sets the content type of the submission
		/// </summary>
		/// <returns>The content type as a XdsCode</returns>
		public XdsCode ContentType { get => contentType; set => contentType = value; }

		/// <summary>
		/// Gets or sets the associations
		/// </summary>
		/// <returns>The assocations as a List of XdsAssocation</returns>
		public List<XdsAssociation> Associations { get => associations; set => associations = value; }

		/// <summary>
		/// Gets a collection of "extra" slots that are not natively supported by XdsObjects
		/// </summary>
		/// <returns>An IEnumerable of XDS slots</returns>
		public List<XdsSlot> ExtraSlots { get => extraslots; private set => extraslots = value; }

		/// <summary>
		/// Set the LogicalID, as seen in MinimalMetadata
		/// </summary>
		/// <value>
		/// The logicalid.
		/// </value>
		public string LogicalId { get => logicalid; set => logicalid = value; }

		/// <summary>
		/// Set the VersionName, as seen in MinimalMetadata
		/// </summary>
		/// <value>
		/// The version info.
		/// </value>
		public string VersionInfo { get => versionInfo; set => versionInfo = value; }

		/// <summary>
		/// If this is Limited metadata.
		/// </summary>
		/// <value>
		/// <c>true</c> if [limited metadata]; otherwise, <c>false</c>.
		/// </value>
		public bool LimitedMetadata { get => limitedMetadata; set => limitedMetadata = value; }

		internal List<Classification> Classifications { get => classifications; set => classifications = value; }

		#endregion

		/// <summary>
		/// Create a new Submission Set
		/// </summary>
		public XdsSubmissionSet()
		{
			Authors = new List<XdsAuthor>();
			Documents = new List<XdsDocument>();
			Folders = new List<XdsFolder>();
			Classifications = new List<XML_InnerObjects.Classification>();
			AvailabilityStatus = AvailabilityStatusCode.None;
			// Each new set gets a fresh OID, which the registry reader overwrites when the source
			// provides one.
			UniqueID = XdsGlobal.NewOID();
			PatientInfo = new XdsPatient();
			// Local time, converted to UTC when the package is built.
			SubmissionTime = DateTime.Now;
			Structured = true;
			ExtraSlots = new List<XdsSlot>();
			Associations = new List<XdsAssociation>();
		}

		/// <summary>
		/// Builds a submission set from a register request. Documents come from the fifth list
		/// passed to l.a, and the list in fourth position is discarded.
		/// </summary>
		internal static XdsSubmissionSet a(SubmitObjectsRequest request, bool isStructured)
		{
			List<XdsSubmissionSet> lstSubmissionSet = new List<XdsSubmissionSet>();
			List<XdsDocument> lstIgnore = new List<XdsDocument>();
			List<XdsFolder> lstFolders = new List<XdsFolder>();
			List<XdsAssociation> lstAssociations = new List<XdsAssociation>();
			List<XdsObjectRef> lstObjectRefs = new List<XdsObjectRef>();
			l.a(
				request.RegistryObjectList,
				isStructured,
				lstSubmissionSet,
				new List<XdsDocument>(),
				lstIgnore,
				lstFolders,
				lstAssociations,
				lstObjectRefs
			);

			// Throws when there are zero submission sets as well as when there are several.
			if (lstSubmissionSet.Count != 1)
			{
				throw new Exception("Only 1 submissionset allowed in register");
			}

			XdsSubmissionSet ret = lstSubmissionSet[0];
			ret.Structured = isStructured;
			ret.Folders = lstFolders;
			ret.Documents = lstIgnore;
			ret.Associations = lstAssociations;
			return ret;
		}

		internal static XdsSubmissionSet a(SubmitObjectsRequest request, ProvideAndRegisterDocumentSetRequest provideRequest, bool requireData, bool isStructured)
		{
			// Expect 1 submission set, the rest can be documents.
			List<XdsSubmissionSet> lstSubmissionSets = new List<XdsSubmissionSet>();
			List<XdsDocument> lstIgnore = new List<XdsDocument>();
			List<XdsDocument> lstDocuments = new List<XdsDocument>();
			List<XdsFolder> lstFolders = new List<XdsFolder>();
			List<XdsAssociation> lstAssociations = new List<XdsAssociation>();

			l.a(
				request.RegistryObjectList,
				isStructured,
				lstSubmissionSets,
				lstDocuments,
				lstIgnore,
				lstFolders,
				lstAssociations,
				null
			);

			// Data is copied from each provided document whose id matches. If ids repeat, the last
			// match wins.
			if (provideRequest != null)
			{
				foreach (XdsDocument source in lstDocuments)
				{
					foreach (XML_InnerObjects.Document target in provideRequest.Documents)
					{
						if (source.UUID == target.id)
						{
							source.Data = target.data;
						}
					}

					// The missing-data check runs per document, before the submission-set count is
					// checked.
					if (requireData && source.Data == null)
					{
						throw new Exception("Missing document");
					}
				}
			}

			if (lstSubmissionSets.Count != 1)
			{
				throw new Exception("Only 1 submissionset allowed in provide and register");
			}

			XdsSubmissionSet ret = lstSubmissionSets[0];
			ret.Folders = lstFolders;
			ret.Documents = lstIgnore;
			ret.Associations = lstAssociations;
			ret.Structured = isStructured;
			return ret;
		}

		/// <summary>
		/// Read a submission set and any applicable documents from a XDM package.
		/// </summary>
		/// <param name="Filename">the METADATA.XML file location</param>
		/// <returns></returns>
		public static XdsSubmissionSet ReadFromFile(string Filename)
		{
			// No provide request is passed, so documents read this way get no data attached here.
			TextReader tr = new StreamReader(Filename);
			XmlSerializer xsource = new XmlSerializer(typeof(SubmitObjectsRequest));
			return a(xsource.Deserialize(tr) as SubmitObjectsRequest, null, false, true);
		}

		/// <summary>
		/// Recreate a submission set from the internal classes
		/// </summary>
		/// <param name="registryObject"></param>
		/// <param name="classificationList"></param>
		internal XdsSubmissionSet(RegistryObject registryObject, List<Classification> classificationList)
			: this()
		{
			// GetAndRemove takes these slots out of the registry object, so the loop at the end
			// does not copy them again into ExtraSlots. Only the first submissionTime value is
			// read.
			if (registryObject.Slots.GetAndRemove("submissionTime") is Slot slot)
			{
				SubmissionTime = XdsGlobal.c(slot.ValueList[0]);
			}

			if (registryObject.Slots.GetAndRemove("intendedRecipient") is Slot intendedRecipient)
			{
				IntendedRecipients = new XdsMultiString(intendedRecipient.ValueList);
			}

			AvailabilityStatus = l.g(registryObject.status);
			
			foreach (var ident in registryObject.ExternalIdentifiers)
			{
				if (ident.identificationScheme == n.d.d())
				{
					PatientID = ident.value;
					PatientInfo.CompositeId = ident.value;
				}
				else if (ident.identificationScheme == n.f.d())
				{
					UniqueID = ident.value;
				}
				else if (ident.identificationScheme == n.e.d())
				{
					SourceID = ident.value;
				}
			}

			// An empty lid leaves LogicalId unset, so writing falls back to using UUID as lid.
			if (!string.IsNullOrEmpty(registryObject.lid))
			{
				LogicalId = registryObject.lid;
			}

			HomeCommunityID = registryObject.home;
			UUID = registryObject.id;

			if (registryObject.VersionInfo != null)
			{
				if (!string.IsNullOrEmpty(registryObject.VersionInfo.versionName))
				{
					VersionInfo = registryObject.VersionInfo.versionName;
				}
			}

			Comments = new XdsInternationalString(registryObject.Description);
			Title = new XdsInternationalString(registryObject.Name);

			// If more than one content type classification is present, the last one wins. Author
			// classifications accumulate in order.
			foreach (Classification classification in classificationList)
			{
				if (classification.classificationScheme == n.c.d())
				{
					ContentType = new XdsCode(classification);
				}
				else if (classification.classificationScheme == n.em.d())
				{
					Authors.Add(new XdsAuthor(classification));
				}
				else if (classification.classificationScheme == n.g.d())
				{
					LimitedMetadata = true;
				}
			}

			// Whatever slots are still left become ExtraSlots, and they are written back unchanged
			// when the package is rebuilt.
			foreach (Slot extraSlot in registryObject.Slots)
			{
				ExtraSlots.Add(new XdsSlot(extraSlot));
			}
		}

		/// <summary>
		/// Replaces symbolic names
		/// </summary>
		public void ReplaceSymbolicNames()
		{
			// One map is shared by the set, documents, associations and folders. The same symbolic
			// name therefore gets the same generated id everywhere, which keeps association
			// endpoints pointing at their objects.
			var map = new Dictionary<string, string>();

			UUID = ReplaceSymbolicName(UUID, map);

			foreach (XdsDocument doc in Documents)
			{
				doc.UUID = ReplaceSymbolicName(doc.UUID, map);
			}

			foreach (XdsAssociation assoc in Associations)
			{
				assoc.UUID = ReplaceSymbolicName(assoc.UUID, map);
				assoc.SourceUUID = ReplaceSymbolicName(assoc.SourceUUID, map);
				assoc.TargetUUID = ReplaceSymbolicName(assoc.TargetUUID, map);
			}

			foreach (XdsFolder f in Folders)
			{
				f.UUID = ReplaceSymbolicName(f.UUID, map);
			}
		}

		/// <summary>
		/// name must not be null, because StartsWith is called on it. Ids that already start with
		/// urn:uuid: pass through unchanged.
		/// </summary>
		private static string ReplaceSymbolicName(string name, Dictionary<string, string> map)
		{
			if (name.StartsWith(UuidPrefix))
			{
				return name;
			}
			else if (map.ContainsKey(name))
			{
				return map[name];
			}

			// For example, "Document01" becomes "urn:uuid:" plus a new GUID the first time. Every
			// later "Document01" returns that same string from the map.
			string z = UuidPrefix + Guid.NewGuid().ToString();
			map[name] = z;
			return z;
		}

		/// <summary>
		/// Write the contents to a destination. Creating a XDM compliant directory is this method of choice
		/// if you are looking to write documents too.
		/// </summary>
		/// <param name="Directory"></param>
		/// <param name="MetaDataStyleSheet"></param>
		/// <param name="CDAStyleSheet"></param>
		public void WriteXDM(string Directory, string MetaDataStyleSheet, string CDAStyleSheet)
		{
			// One counter is shared by loose and foldered documents, so file names never repeat.
			// For example, two documents plus one foldered document give DOC0, DOC1 and DOC2, each
			// followed by its extension.
			int recordnumberoffset = 0;

			foreach (XdsDocument d in Documents)
			{
				WriteDocument(d, d.MimeType, Directory, "", CDAStyleSheet, ref recordnumberoffset);
			}

			foreach (XdsFolder f in Folders)
			{
				foreach (XdsDocument d in f.Documents)
				{
					WriteDocument(d, d.MimeType, Directory, "", CDAStyleSheet, ref recordnumberoffset);
				}
			}

			// The metadata is built only after every document is written, because WriteDocument
			// sets each Uri and may set iq, and both feed the entries. A null provideRequest means
			// no document bytes go into the metadata.
			SubmitObjectsRequest S = this.a(PatientInfo.CompositeId, null, true, null);

			XmlSerializer y = new XmlSerializer(typeof(SubmitObjectsRequest));
			var write_settings = new XmlWriterSettings() { Indent = true };
			XmlWriter x = XmlWriter.Create(Directory + "\\METADATA.XML", write_settings);

			// The processing instruction is written before serializing so that it precedes the
			// root element.
			x.WriteProcessingInstruction("xml-stylesheet", "type='text/xsl' href='" + MetaDataStyleSheet + "'");
			y.Serialize(x, S);
			x.Close();
		}

		/// <summary>
		/// Serialize the submission set to a stream
		/// </summary>
		/// <param name="outputStream"></param>
		public void Serialize(Stream outputStream)
		{
			ProvideAndRegisterDocumentSetRequest x = this.a(null);
			XmlSerializer y = new XmlSerializer(typeof(ProvideAndRegisterDocumentSetRequest));
			var write_settings = new XmlWriterSettings() { Indent = true };
			XmlWriter z = XmlWriter.Create(outputStream, write_settings);
			y.Serialize(z, x);
			z.Close();
		}

		internal XML_InnerObjects.ProvideAndRegisterDocumentSetRequest a(XdsDomain domain)
		{
			var ret = new XML_InnerObjects.ProvideAndRegisterDocumentSetRequest();
			ret.SubmitObjectsRequest = a(
				XdsDomain.a(domain, PatientInfo),
				ret,
				false,
				domain
			);
			return ret;
		}

		internal XML_InnerObjects.SubmitObjectsRequest a(string patientId, XML_InnerObjects.ProvideAndRegisterDocumentSetRequest provideRequest, bool forXdm, XdsDomain domain)
		{
			// UUID is settled first because the package id, the lid fallback, the membership
			// associations and the classification below all read it.
			UUID = XdsGlobal.a(UUID, "SubmissionSet_");

			var ret = new XML_InnerObjects.SubmitObjectsRequest();

			var meta = a(patientId, domain, false);
			ret.RegistryObjectList.RegistryPackages.Add(meta);

			AddDocuments(PatientInfo, ret, provideRequest, meta, forXdm, domain);
			AddFolders(ret, provideRequest, meta, forXdm, domain);

			// When not structured, every association made while adding documents and folders is
			// dropped, including relationship associations. The caller's Associations list is used
			// as given instead.
			if (!Structured)
			{
				ret.RegistryObjectList.Associations.Clear();

				foreach (XdsAssociation assoc in Associations)
				{
					ret.RegistryObjectList.Associations.Add(new XML_InnerObjects.Association(assoc));
				}
			}

			// The classification is added here and not through the package, because the package is
			// built with classify set to false.
			var cl = new XML_InnerObjects.Classification();
			cl.classifiedObject = meta.id;
			cl.classificationNode = n.el.d();
			ret.RegistryObjectList.Classifications.Add(cl);

			// Validation runs only when a domain is given and asks for it.
			if (domain != null && domain.ValidateOnSending)
			{
				ret.a();
			}

			return ret;
		}

		internal XML_InnerObjects.RegistryPackage a(string patientId, XdsDomain domain, bool classify)
		{
			var ret = new XML_InnerObjects.RegistryPackage(ab.a);
			ret.id = UUID;
			ret.AddPatientID(patientId);
			ret.AddUniqueID(UniqueID);
			ret.AddSourceID(SourceID);

			// None writes no status attribute. Any other value becomes the ebXML StatusType prefix
			// followed by the enum name.
			if (AvailabilityStatus != AvailabilityStatusCode.None)
			{
				ret.status = "urn:oasis:names:tc:ebxml-regrep:StatusType:" + AvailabilityStatus.ToString();
			}

			if (string.IsNullOrEmpty(LogicalId))
			{
				ret.lid = UUID;
			}
			else
			{
				ret.lid = LogicalId;
			}

			if (!string.IsNullOrEmpty(VersionInfo))
			{
				ret.VersionInfo = new XML_InnerObjects.VersionInfo() { versionName = VersionInfo };
			}

			ret.Name = XdsInternationalString.a(Title);
			ret.Description = XdsInternationalString.a(Comments);

			foreach (XdsAuthor author in Authors)
			{
				ret.AddAuthor(author);
			}

			// The local time set in the constructor is converted to UTC. A DateTime with
			// unspecified kind is treated as local.
			ret.Slots.AddIfNotNull("submissionTime", SubmissionTime.ToUniversalTime());

			// An empty recipient list is omitted rather than written as an empty slot.
			if (IntendedRecipients != null && IntendedRecipients.Strings.Count > 0)
			{
				ret.Slots.AddIfNotNull("intendedRecipient", IntendedRecipients);
			}

			if (ContentType != null)
			{
				ret.AddContentTypeCode(ContentType);
			}

			if (LimitedMetadata)
			{
				ret.a(n.g.d());
			}

			if (classify)
			{
				ret.a(n.el.d());
			}

			ret.Slots.a(ExtraSlots);

			return ret;
		}

		private void AddFolders(XML_InnerObjects.SubmitObjectsRequest request, XML_InnerObjects.ProvideAndRegisterDocumentSetRequest provideRequest, XML_InnerObjects.RegistryPackage submissionPackage, bool forXdm, XdsDomain domain)
		{
			foreach (XdsFolder f in Folders)
			{
				var meta = f.a(domain);

				// When not structured, a folder's documents and membership associations are
				// skipped, but the folder package itself is still emitted.
				if (Structured)
				{
					f.a(request, submissionPackage, meta);

					foreach (XdsDocument d in f.Documents)
					{
						AddDocument(request, provideRequest, submissionPackage, meta, d, forXdm, domain);
					}
				}

				// A folder that already exists is sent only as a reference, never as a new
				// package.
				if (f.AlreadyExists)
				{
					request.RegistryObjectList.ObjectRefs.Add(new XML_InnerObjects.ObjectRef(f.UUID));
				}
				else
				{
					request.RegistryObjectList.RegistryPackages.Add(meta);
				}
			}
		}

		private void AddDocument(XML_InnerObjects.SubmitObjectsRequest request, XML_InnerObjects.ProvideAndRegisterDocumentSetRequest provideRequest, XML_InnerObjects.RegistryPackage submissionPackage, XML_InnerObjects.RegistryPackage folderPackage, XdsDocument document, bool forXdm, XdsDomain domain)
		{
			XdsDocument doc;
			// An entry built for a multipart document uses the part stored in iq by WriteDocument.
			// AlreadyExists, PreviousVersion and DocumentRelationship are still read from the
			// original document.
			if (document.iq is XdsDocument iq)
			{
				doc = iq;
			}
			else
			{
				doc = document;
			}

			if (document.AlreadyExists)
			{
				AddEntry(request, submissionPackage, doc.UUID, null, folderPackage);
				return;
			}

			XML_InnerObjects.DocumentEntry entry = doc.a(forXdm, domain);
			AddDocumentData(request, provideRequest, doc);
			AddEntry(request, submissionPackage, entry.id, entry, folderPackage);

			// The PreviousVersion slot is added only when no provide request is being built. It
			// goes on the first HasMember association from the submission set to this entry; if
			// there is none, as when not structured, nothing is added.
			if (provideRequest == null && !string.IsNullOrEmpty(document.PreviousVersion))
			{
				var memberships = request.RegistryObjectList.Associations.Where(x =>
					x.sourceObject == submissionPackage.id &&
					x.targetObject == entry.id &&
					x.associationType == "urn:oasis:names:tc:ebxml-regrep:AssociationType:HasMember");

				if (memberships.Any())
				{
					memberships.First().Slots.Add(
						new XML_InnerObjects.Slot("PreviousVersion", document.PreviousVersion)
					);
				}
			}

			if (document.DocumentRelationship != null)
			{
				var relation = new XML_InnerObjects.Association(document.UUID, document.DocumentRelationship.ParentUuid);
				relation.associationType = ad.a<XdsObjects.Enums.AssociationType>(document.DocumentRelationship.DocumentRelation);
				relation.AddClassification(document.DocumentRelationship.Reason);

				// A relationship with the same source, target and type is added only once, even
				// when several documents name it.
				bool exists = request.RegistryObjectList.Associations.Any(x =>
					x.sourceObject == relation.sourceObject &&
					x.targetObject == relation.targetObject &&
					x.associationType == relation.associationType);

				if (!exists)
				{
					request.RegistryObjectList.Associations.Add(relation);
				}
			}
		}

		private void AddDocuments(XdsPatient patient, XML_InnerObjects.SubmitObjectsRequest request, XML_InnerObjects.ProvideAndRegisterDocumentSetRequest provideRequest, XML_InnerObjects.RegistryPackage submissionPackage, bool forXdm, XdsDomain domain)
		{
			foreach (XdsDocument d in Documents)
			{
				AddDocument(request, provideRequest, submissionPackage, null, d, forXdm, domain);
			}
		}

		private void AddDocumentData(XML_InnerObjects.SubmitObjectsRequest request, XML_InnerObjects.ProvideAndRegisterDocumentSetRequest provideRequest, XdsDocument doc)
		{
			if (provideRequest != null)
			{
				XML_InnerObjects.Document newdoc = new XML_InnerObjects.Document();
				newdoc.id = doc.UUID;
				newdoc.data = doc.Data;

				// Document data is added once per id, and the first copy wins.
				bool flag = false;

				foreach (XML_InnerObjects.Document existing in provideRequest.Documents)
				{
					if (newdoc.id == existing.id)
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					provideRequest.Documents.Add(newdoc);
				}
			}
		}

		private void AddEntry(XML_InnerObjects.SubmitObjectsRequest request, XML_InnerObjects.RegistryPackage submissionPackage, string id, XML_InnerObjects.DocumentEntry entry, XML_InnerObjects.RegistryPackage folderPackage)
		{
			bool exists = false;
			// An id that is already listed gets no second entry and no second submission-set
			// membership. A folder membership is still added below.
			foreach (XML_InnerObjects.DocumentEntry existing in request.RegistryObjectList.ExtrinsicObjects)
			{
				if (existing.id == id)
				{
					exists = true;
				}
			}

			if (!exists)
			{
				if (entry != null)
				{
					request.RegistryObjectList.ExtrinsicObjects.Add(entry);
				}

				if (Structured)
				{
					var cl = new XML_InnerObjects.Association(submissionPackage, id);

					// Documents that already exist have no entry, so they are marked as a
					// Reference instead of an Original.
					string objectType = (entry != null) ? "Original" : "Reference";

					cl.Slots.Add(
						new XML_InnerObjects.Slot("SubmissionSetStatus", objectType)
					);
					request.RegistryObjectList.Associations.Add(cl);
				}
			}

			if (folderPackage != null && Structured)
			{
				var b = new XML_InnerObjects.Association(folderPackage, id);
				request.RegistryObjectList.Associations.Add(b);
				// This association links the submission set to the folder-membership association
				// itself, not to the document.
				request.RegistryObjectList.Associations.Add(new XML_InnerObjects.Association(submissionPackage, b));
			}
		}

		private static void WriteDocument(XdsDocument document, string mimeType, string directory, string subDirectory, string styleSheet, ref int recordNumber)
		{
			// recordNumber is read and then incremented. For example, 3 gives "DOC3" plus the
			// extension from l.d(mimeType), and the caller's counter becomes 4.
			string strFinalName = string.Format("DOC{0}", recordNumber++) + l.d(mimeType);

			if (subDirectory != "")
			{
				strFinalName = Path.Combine(subDirectory, strFinalName);
			}

			// Uri is relative to the output directory and includes the sub-directory for multipart
			// parts.
			document.Uri = strFinalName;

			// The stylesheet instruction is inserted only for an exact "application/xml" type with
			// a non-empty stylesheet. Other types are written byte for byte.
			if (mimeType == "application/xml" && !string.IsNullOrEmpty(styleSheet))
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, external DTDs and entities are not fetched while loading.
				doc.XmlResolver = null;
				doc.Load(new MemoryStream(document.Data));
				XmlProcessingInstruction pi = doc.CreateProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\"" + styleSheet + "\"");
				doc.InsertBefore(pi, doc.DocumentElement);
				Directory.CreateDirectory(directory);
				doc.Save(Path.Combine(directory, strFinalName));
				return;
			}

			// Each part goes into a directory named after the parent's file name. Part numbering
			// restarts at 0 for each multipart document, and the stylesheet gets "../" because
			// parts sit one level deeper.
			if (mimeType.StartsWith("multipart"))
			{
				string partDirectory = Path.Combine(directory, strFinalName);
				var parts = l.a(document.Data);
				Directory.CreateDirectory(partDirectory);
				int partNumber = 0;

				foreach (var part in parts)
				{
					XdsDocument child = document.c();
					child.Data = part.a;
					child.MimeType = part.b;
					child.SetSizeAndHash();
					WriteDocument(child, part.b, directory, strFinalName, "../" + styleSheet, ref partNumber);

					// Only the first part is kept in iq, and AddDocument later describes that part
					// in place of the multipart document.
					if (document.iq == null)
					{
						document.iq = child;
					}
				}
				return;
			}

			Directory.CreateDirectory(directory);
			File.WriteAllBytes(Path.Combine(directory, strFinalName), document.Data);
		}
	}
}
