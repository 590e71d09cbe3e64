/*
 * Classes that XmlSerializer maps to ebXML registry and IHE XDS and XDS-I message elements: object
 * lists, remove requests, document and imaging retrieve requests, retrieve responses and slots.
 * Several constructors register namespace prefixes in an XmlSerializerNamespaces field so that
 * serialized output is written with those prefixes. The two internal methods ToDeleteRequest and
 * ToRetrieveRequest turn deserialized requests into the library's own Xds request objects. Slot
 * holds string values and has helpers that encode them, group several into one parenthesized
 * entry, and check their lengths.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects
{
    public class RegistryObjectList
    {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;

        /// <summary>
        /// Each list marked with XmlElement is written as a flat run of repeated elements directly
        /// inside this element, with no wrapper; an empty list writes nothing.
        /// </summary>
        [XmlElement("ObjectRef", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public List<ObjectRef> ObjectRefs = new List<ObjectRef>();

        [XmlElement("ExtrinsicObject", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public List<DocumentEntry> ExtrinsicObjects = new List<DocumentEntry>();

        [XmlElement("RegistryPackage", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public List<RegistryPackage> RegistryPackages = new List<RegistryPackage>();

        [XmlElement("Classification", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public List<Classification> Classifications = new List<Classification>();

        [XmlElement("Association", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public List<Association> Associations = new List<Association>();

        public RegistryObjectList()
        {
            // Because of XmlNamespaceDeclarations on the field, these prefixes are declared on the
            // element, so children in the rim namespace are written as rim: elements.
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("rim", "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");
        }
    }

    public class RemoveObjectsRequest
    {
        public XmlSerializerNamespaces xmlns;

        /// <summary>
        /// With XmlArrayItem and no XmlArray, the list is written inside a wrapper element named
        /// ObjectRefList, and each item is written as an ObjectRef element.
        /// </summary>
        [XmlArrayItem("ObjectRef", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        public List<ObjectRef> ObjectRefList = new List<ObjectRef>();

        public RemoveObjectsRequest()
        {
            xmlns = new XmlSerializerNamespaces();
            xmlns.Add("lcm", "urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0");
        }

        /// <summary>
        /// Copies the id of each ObjectRef in list order, keeping duplicates and null ids as they
        /// are; an empty list gives a delete request with no ids.
        /// </summary>
        internal XdsDeleteDocumentSetRequest ToDeleteRequest()
        {
            List<string> documentEntryIds = new List<string>();
            foreach(var objectRef in this.ObjectRefList)
            {
                documentEntryIds.Add(objectRef.id);
            }

            return new XdsDeleteDocumentSetRequest(documentEntryIds);
        }

        public class ObjectRefsList
        {
            public List<ObjectRef> ObjectRefs = new List<ObjectRef>();

            public ObjectRefsList()
            {
            }
        }
    }


    [System.ServiceModel.XmlSerializerFormat]
    [XmlRoot(Namespace = "urn:ihe:iti:xds-b:2007")]
    public class RetrieveDocumentSetRequest
    {
        [XmlElement("DocumentRequest", Namespace="urn:ihe:iti:xds-b:2007")]
        public List<DocumentRequest> documentRequests;

        public RetrieveDocumentSetRequest()
        {
            this.documentRequests = new List<DocumentRequest>();

        }

        /// <summary>
        /// Builds one XdsRetrieveItem per DocumentRequest in the same order, copying the document
        /// and repository ids unchanged, null included.
        /// </summary>
        internal XdsRetrieveRequest ToRetrieveRequest()
        {
            XdsRetrieveRequest retrieveRequest = new XdsRetrieveRequest();
            foreach (DocumentRequest documentRequest in this.documentRequests)
            {
                XdsRetrieveItem retrieveItem = new XdsRetrieveItem();
                retrieveItem.DocumentUniqueID = documentRequest.DocumentUniqueID;
                retrieveItem.RepositoryUniqueID = documentRequest.RepositoryUniqueID;

                // A null or empty home community id is not assigned, so the item keeps whatever
                // default its own type gives that property.
                if (!string.IsNullOrEmpty(documentRequest.HomeCommunityID))
                {
                    retrieveItem.HomeCommunityID = documentRequest.HomeCommunityID;
                }

                retrieveRequest.Requests.Add(retrieveItem);
            }
            return retrieveRequest;
        }
    }

    public class DocumentRequest
    {
        /// <summary>
        /// The element names spell the suffix "Id", while the field names use "ID".
        /// </summary>
        [XmlElement("HomeCommunityId")]
        public string HomeCommunityID;
        
        [XmlElement("RepositoryUniqueId")]
        public string RepositoryUniqueID;

        [XmlElement("DocumentUniqueId")]
        public string DocumentUniqueID;

        public DocumentRequest()
        {
            //empty for XmlSerializer
        }

        /// <summary>
        /// Leaves HomeCommunityID null, so this request's home community id is not copied into the
        /// retrieve item built by ToRetrieveRequest.
        /// </summary>
        public DocumentRequest(string repositoryUniqueID, string documentUniqueID)
        {
            this.RepositoryUniqueID = repositoryUniqueID;
            this.DocumentUniqueID = documentUniqueID;
        }

        public DocumentRequest(string repositoryUniqueID, string documentUniqueID, string homeCommunityId)
        {
            this.RepositoryUniqueID = repositoryUniqueID;
            this.DocumentUniqueID = documentUniqueID;
            this.HomeCommunityID = homeCommunityId;
        }
    }



    [System.ServiceModel.XmlSerializerFormat]
    [XmlRoot(Namespace="urn:ihe:iti:xds-b:2007")]
    public class RetrieveDocumentSetResponse
    {
        /// <summary>
        /// Created up front so that a new response always has a RegistryResponse element, in the rs
        /// namespace, ahead of the document responses.
        /// </summary>
        [XmlElement(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0")]
        public RegistryResponse RegistryResponse = new RegistryResponse();

        /// <summary>
        /// No namespace is given, so each DocumentResponse element takes the root's xds-b
        /// namespace.
        /// </summary>
        [XmlElement("DocumentResponse")]
        public List<DocumentResponse> DocumentResponseList = new List<DocumentResponse>();
    }



    [System.ServiceModel.XmlSerializerFormat]
    [XmlRoot(Namespace = "urn:ihe:rad:xdsi-b:2009")]
    public class RetrieveImagingDocumentSetRequest
    {
        private List<StudyRequest> _StudyRequests;

        private TransferSyntaxUIDList _TransferSyntaxUIDList;

        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces xmlns;
        [XmlElement("StudyRequest", Namespace="urn:ihe:rad:xdsi-b:2009")]
        public List<StudyRequest> StudyRequests
        {
            get
            {
                return this._StudyRequests;
            }
            set
            {
                this._StudyRequests = value;
            }
        }
        
        [XmlElement("TransferSyntaxUIDList", Namespace="urn:ihe:rad:xdsi-b:2009")]
        public TransferSyntaxUIDList TransferSyntaxUIDList
        {
            get
            {
                return this._TransferSyntaxUIDList;
            }
            set
            {
                this._TransferSyntaxUIDList = value;
            }
        }

        /// <summary>
        /// Declares both prefixes: iherad for the imaging elements and ihe for the DocumentRequest
        /// elements nested inside series requests.
        /// </summary>
        public RetrieveImagingDocumentSetRequest()
        {
            this.xmlns = new XmlSerializerNamespaces();
            this.xmlns.Add("iherad", "urn:ihe:rad:xdsi-b:2009");
            this.xmlns.Add("ihe", "urn:ihe:iti:xds-b:2007");

            this.StudyRequests = new List<StudyRequest>();

            // An empty TransferSyntaxUIDList is still written as an element with no
            // TransferSyntaxUID children.
            this.TransferSyntaxUIDList = new TransferSyntaxUIDList();
        }
    }

    [XmlRoot(Namespace="urn:ihe:rad:xdsi-b:2009")]
    public class SeriesRequest
    {
        /// <summary>
        /// The DocumentRequest elements of a series are placed in the xds-b namespace, although the
        /// series element itself sits in the imaging request structure.
        /// </summary>
        [XmlElement("DocumentRequest", Namespace="urn:ihe:iti:xds-b:2007")]
        public List<DocumentRequest> DocumentRequests;
        
        private string _SeriesInstanceUID;
        
        /// <summary>
        /// Written as an XML attribute, not a child element; a null value leaves the attribute out.
        /// </summary>
        [XmlAttribute("seriesInstanceUID")]
        public string SeriesInstanceUID
        {
            get
            {
                return this._SeriesInstanceUID;
            }
            set
            {
                this._SeriesInstanceUID = value;
            }
        }

        public SeriesRequest()
        {
            this.DocumentRequests = new List<DocumentRequest>();
        }

        /// <summary>
        /// Same as the parameterless constructor, with the series UID also set.
        /// </summary>
        public SeriesRequest(string SeriesUID)
        {
            this.DocumentRequests = new List<DocumentRequest>();
            this.SeriesInstanceUID = SeriesUID;
        }
    }

    public class StudyRequest
    {
        /// <summary>
        /// Each SeriesRequest becomes a repeated child element with no wrapper element around the
        /// list.
        /// </summary>
        [XmlElement("SeriesRequest")]
        public List<SeriesRequest> SeriesRequests;

        private string _StudyInstanceUID;

        [XmlAttribute("studyInstanceUID")]
        public string StudyInstanceUID
        {
            get
            {
                return this._StudyInstanceUID;
            }
            set
            {
                this._StudyInstanceUID = value;
            }
        }

        public StudyRequest()
        {
            this.SeriesRequests = new List<SeriesRequest>();
        }

        /// <summary>
        /// Starts with no series; callers add SeriesRequest entries to SeriesRequests.
        /// </summary>
        public StudyRequest(string studyUID)
        {
            this.SeriesRequests = new List<SeriesRequest>();
            this.StudyInstanceUID = studyUID;
        }

    }

    public class TransferSyntaxUIDList
    {
        private List<string> _TransferSyntax;

        /// <summary>
        /// Each syntax string becomes its own TransferSyntaxUID element, in list order.
        /// </summary>
        [XmlElement("TransferSyntaxUID", Namespace="urn:ihe:rad:xdsi-b:2009")]
        public List<string> TransferSyntax
        {
            get
            {
                return this._TransferSyntax;
            }
            set
            {
                this._TransferSyntax = value;
            }
        }

        public TransferSyntaxUIDList()
        {
            this.TransferSyntax = new List<string>();
        }

    }

    public class Slot
    {
        [XmlAttribute]
        public string name;

        /// <summary>
        /// Written as a ValueList wrapper element that holds one Value element per entry.
        /// </summary>
        [XmlArrayItem("Value")]
        public List<string> ValueList = new List<string>();

        public Slot()
        {
            //empty for XmlSerializer
        }

        /// <summary>
        /// Stores the value as given, without the XmlEncode step used by addToList.
        /// </summary>
        public Slot(string Name, string Value)
        {
            this.name = Name;
            this.ValueList.Add(Value);
        }

        public Slot(string Name, DateTime Value)
        {
            this.name = Name;
            // A value at exactly midnight is treated as date-only and written with eight digits
            // (yyyyMMdd); any other time of day gives fourteen digits (yyyyMMddHHmmss), which
            // drops fractions of a second.
            if (Value.TimeOfDay == TimeSpan.Zero)
            {
                this.ValueList.Add(Value.ToString("yyyyMMdd"));
            }
            else
            {
                this.ValueList.Add(Value.ToString("yyyyMMddHHmmss"));
            }
        }

        public Slot(string Name)
        {
            //leave ValueList empty

            this.name = Name;
        }

        /// <summary>
        /// A null multi-string leaves ValueList empty, the same result as Slot(string); otherwise
        /// only the NonNullValues are added.
        /// </summary>
        public Slot(string Name, XdsMultiString Value)
        {
            this.name = Name;

            if (Value != null)
            {
                this.ValueList.AddRange(Value.NonNullValues);
            }
        }

        /// <summary>
        /// Copies the name and every value from the XdsSlot without encoding them.
        /// </summary>
        internal Slot(XdsSlot sl)
        {
            this.name = sl.Name;
            this.ValueList.AddRange(sl.Values);
        }

        internal void addToList(string value)
        {
            this.ValueList.Add(XdsGlobal.XmlEncode(value));
        }

        /// <summary>
        /// Joins all values into a single list entry: "a" and "b" give "(a,b)", and no values give
        /// "()". The Length &gt; 1 test detects whether anything has been written after the opening
        /// parenthesis, so a comma goes before every value except the first.
        /// </summary>
        internal void addToList(IEnumerable<string> values)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder("(");
            foreach (string str in values)
            {
                if (stringBuilder.Length > 1)
                {
                    stringBuilder.Append(",");
                }
                stringBuilder.Append(XdsGlobal.XmlEncode(str));
            }
            stringBuilder.Append(")");
            this.ValueList.Add(stringBuilder.ToString());
        }

        internal void addToList(IEnumerable<XdsCode> values)
        {
            // With no codes, nothing is added. The string overload would instead add "()" for an
            // empty input.
            if (System.Linq.Enumerable.Count<XdsCode>(values) <= 0)
                return;

            List<string> strings = new List<string>();
            // Each code becomes CodeValue^^CodingScheme; for example, codes X/S and Y/T end up as
            // the single entry "(X^^S,Y^^T)" once the string overload joins them.
            foreach (XdsCode xdsCode in values)
                strings.Add(xdsCode.CodeValue + "^^" + xdsCode.CodingScheme);

            this.addToList(strings);
        }

        internal void checkValueLengths()
        {
            // Throws a plain Exception at the first value longer than 256 characters; a value of
            // exactly 256 passes. The message carries the slot name and the whole value.
            foreach(string str in this.ValueList)
            {
                if (str.Length > 256)
                    throw new Exception("Slot too long: Name = " + this.name + " : Value = " + str);
            }
        }
    }
}
