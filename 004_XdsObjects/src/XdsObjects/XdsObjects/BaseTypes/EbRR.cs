/*
 * Defines the XML-serializable message types for ebXML registry requests and responses in the rim,
 * lcm and rs namespaces, for xds-b document retrieval and submission, for notifications, and for
 * xdsi-b imaging retrieval. XmlSerializer attributes map each class onto elements and attributes.
 * Constructors create lists, nested objects and namespace prefixes up front, so serializing a new
 * object writes empty elements instead of dropping null members. Two request types turn themselves
 * into internal request objects by copying identifiers out of their lists.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Xml.Serialization;namespace XdsObjects.XML_InnerObjects{
#region ObjectRef

public class ObjectRef : Identifiable
{
    /// <summary>
    /// XmlSerializer pairs this field with createReplicaSpecified. When that flag is false the
    /// attribute is not written, whatever createReplica holds, and deserialization sets the flag
    /// when the attribute is present.
    /// </summary>
    [XmlAttribute]
    public bool createReplica;

    [XmlIgnore]
    public bool createReplicaSpecified;

    /// <summary>
    /// Passes the id to the Identifiable base; the parameterless constructor below is what
    /// XmlSerializer uses when reading.
    /// </summary>
    public ObjectRef(string id)
        : base(id)
    {
    }

    public ObjectRef()
    {
    }
}

#endregion

#region RegistryObjectListType

public class RegistryObjectList
{

/// <summary>
/// XmlNamespaceDeclarations makes the serializer emit these prefix declarations on this element, so
/// rim-namespace children are written with the "rim" prefix.
/// </summary>
[XmlNamespaceDeclarations]public System.Xml.Serialization.XmlSerializerNamespaces xmlns;

/// <summary>
/// XmlElement on a list, with no XmlArray, writes each ObjectRef as a direct child element with no
/// wrapper. An empty list writes nothing.
/// </summary>
[XmlElement("ObjectRef", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
public List<ObjectRef> ObjectRefs = new List<ObjectRef>();

/// <summary>
    /// Contains extensible list of XML ExtrinsicObject elements that each describe data held in an external repository. The list may be empty.
    /// </summary>
[XmlElement("ExtrinsicObject", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
public List<DocumentEntry> ExtrinsicObjects = new List<DocumentEntry>();

/// <summary>
    /// Contains extensible list of XML RegistryPackage elements that each describe a package in the registry. The list may be empty.
    /// </summary>
[XmlElement("RegistryPackage", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
public List<RegistryPackage> RegistryPackages = new List<RegistryPackage>();

/// <summary>
    /// Contains extensible list of XML Classification elements that each describe a classification in the registry. The list may be empty.
    /// </summary>
[XmlElement("Classification", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
public List<Classification> Classifications = new List<Classification>();

/// <summary>
    /// Contains extensible list of XML Association elements that each describe an association in the registry. The list may be empty.
    /// </summary>
[XmlElement("Association", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
public List<Association> Associations = new List<Association>();

public RegistryObjectList()
{
xmlns = new System.Xml.Serialization.XmlSerializerNamespaces();
xmlns.Add("rim", "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");
}
}

#endregion

#region RemoveObjectsRequest

/// <summary>
///    RemoveObjectRequest
/// </summary>
public class RemoveObjectsRequest
{
public System.Xml.Serialization.XmlSerializerNamespaces xmlns;

/// <summary>
/// XmlArrayItem without XmlArray wraps the items in an element named after the member,
/// ObjectRefList, and writes each item as a rim-namespace ObjectRef inside it.
/// </summary>
[XmlArrayItem("ObjectRef", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
public List<ObjectRef> ObjectRefList = new List<ObjectRef>();

public RemoveObjectsRequest()
{
xmlns = new System.Xml.Serialization.XmlSerializerNamespaces();
xmlns.Add("lcm", "urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0");
}

//gets an XdsDeleteDocumentSetRequest object from a RemoveObjectsRequest
internal XdsDeleteDocumentSetRequest GetXdsDeleteDocumentSetRequest()
{
// Copies each ObjectRef id in list order, keeping duplicates and nulls. An empty ObjectRefList
// gives a delete request with an empty id list.
List<string> Request = new List<string>();

foreach (ObjectRef I in this.ObjectRefList)
Request.Add(I.id);

return new XdsDeleteDocumentSetRequest(Request);
}
    #region Inner Classes

    public class ObjectRefsList
    {
        public List<ObjectRef> ObjectRefs = new List<ObjectRef>();
    }

    #endregion

}
#endregion


#region RetrieveDocumentSetRequest

/// <summary>
/// XmlSerializerFormat tells a WCF service to serialize this type with XmlSerializer, so the Xml
/// attributes here control the wire format.
/// </summary>
[XmlRoot(Namespace = "urn:ihe:iti:xds-b:2007")]
[System.ServiceModel.XmlSerializerFormat]
public class RetrieveDocumentSetRequest
{
[XmlElement("DocumentRequest", Namespace = "urn:ihe:iti:xds-b:2007")]
public List<DocumentRequest> documentRequests;

public RetrieveDocumentSetRequest()
{
documentRequests = new List<DocumentRequest>();
}
internal XdsRetrieveRequest GetXdsRetrieveRequest()
{
// Builds one XdsRetrieveItem per DocumentRequest, in order. Two requests give two items, and an
// empty list gives a request with no items.
XdsRetrieveRequest b = new XdsRetrieveRequest();
foreach (DocumentRequest d in this.documentRequests)
{
XdsRetrieveItem c = new XdsRetrieveItem();
c.DocumentUniqueID = d.DocumentUniqueID;
c.RepositoryUniqueID = d.RepositoryUniqueID;

// HomeCommunityID is copied only when it is non-empty. A null or "" value leaves the item's own
// value untouched.
if (!string.IsNullOrEmpty(d.HomeCommunityID))
c.HomeCommunityID = d.HomeCommunityID;
    b.Requests.Add(c);
}
return b;
}
}
#endregion

#region DocumentRequest

public class DocumentRequest
{
/// <summary>
/// The element names end in "Id" while the fields end in "ID"; the attribute sets the name used on
/// the wire.
/// </summary>
[XmlElement("HomeCommunityId")]public string HomeCommunityID;
[XmlElement("RepositoryUniqueId")]public string RepositoryUniqueID;
[XmlElement("DocumentUniqueId")]public string DocumentUniqueID;

public DocumentRequest() { }
/// <summary>
/// Leaves HomeCommunityID null, which GetXdsRetrieveRequest skips when copying.
/// </summary>
public DocumentRequest(string repositoryUniqueID, string documentUniqueID)
{
RepositoryUniqueID = repositoryUniqueID;
DocumentUniqueID = documentUniqueID;
}
public DocumentRequest(string repositoryUniqueID, string documentUniqueID, string homeCommunityId)
{
RepositoryUniqueID = repositoryUniqueID;
DocumentUniqueID = documentUniqueID;
HomeCommunityID = homeCommunityId;
}
}
#endregion

#region XdsRetrieveObjects

[System.ServiceModel.XmlSerializerFormat]
[XmlRoot(Namespace = "urn:ihe:iti:xds-b:2007")]
public class RetrieveDocumentSetResponse
{
/// <summary>
/// Both members start non-null, so a new response serializes an empty RegistryResponse even before
/// any DocumentResponse is added.
/// </summary>
[XmlElement(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0")]public RegistryResponse RegistryResponse = new RegistryResponse();
[XmlElement("DocumentResponse")]public List<DocumentResponse> DocumentResponseList = new List<DocumentResponse>();               
}
#endregion

#region ProvideAndRegisterDocumentSetRequest

[System.ServiceModel.XmlSerializerFormat]
[XmlRoot(Namespace = "urn:ihe:iti:xds-b:2007")]
public class ProvideAndRegisterDocumentSetRequest
{
[XmlNamespaceDeclarations]public System.Xml.Serialization.XmlSerializerNamespaces xmlns;
/// <summary>
/// SubmitObjectsRequest is not created by the constructor. It stays null until set, and
/// XmlSerializer omits a null element.
/// </summary>
[XmlElement(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0")]
public SubmitObjectsRequest SubmitObjectsRequest;
[XmlElement("Document")]
public List<Document> Documents = new List<Document>();
public ProvideAndRegisterDocumentSetRequest()
{
xmlns = new System.Xml.Serialization.XmlSerializerNamespaces();
// Declares the "xdsb" prefix for the request's own namespace; the Documents list starts empty.
xmlns.Add("xdsb", "urn:ihe:iti:xds-b:2007");
}
}
#endregion

#region RegistryError

public class RegistryErrorList
{
/// <summary>
/// Starts as an empty string rather than null. XmlSerializer omits null attributes, so a new list
/// still writes highestSeverity as an empty value.
/// </summary>
[XmlAttribute]public string highestSeverity = "";
[XmlElement("RegistryError", Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0")]
public List<RegistryError> RegistryErrors
{
get { return _RegistryErrors; }
// The setter accepts any list, including null, and replaces the one created at construction.
set { _RegistryErrors = value; }
} List<RegistryError> _RegistryErrors = new List<RegistryError>();
}

/// <summary>
/// All four attributes start null, and null attributes are left out of the serialized element.
/// </summary>
public class RegistryError
{
[XmlAttribute("codeContext")]
public string CodeContext
{
get { return _CodeContext; }
set { _CodeContext = value; }
}
string _CodeContext;

[XmlAttribute("errorCode")]
public string ErrorCode
{
get { return _ErrorCode; }
set { _ErrorCode = value; }
}
string _ErrorCode;

[XmlAttribute("severity")]
public string Severity
{
get { return _Severity; }
set { _Severity = value; }
}
string _Severity;

[XmlAttribute("location")]
public string Location
{
get { return _Location; }
set { _Location = value; }
}
string _Location;
}

#endregion

#region NotificationMessage

public class NotificationMessage
{
    #region Variables

    SubscriptionReference _SubscriptionReference;
    Topic _Topic;
    ProducerReference _ProducerReference;
    NotifyMessage _message;

    public SubscriptionReference SubscriptionReference
    {
        get { return _SubscriptionReference; }
        set { _SubscriptionReference = value; }
    }

    public Topic Topic
    {
        get { return _Topic; }
        set { _Topic = value; }
    }

    public ProducerReference ProducerReference
    {
        get { return _ProducerReference; }
        set { _ProducerReference = value; }
    }

    public NotifyMessage Message
    {
        get { return _message; }
        set { _message = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Initializes objects for usage. 
    /// </summary>
    public NotificationMessage()
    {
        // Creates all four parts so callers can set nested values without null checks, and so
        // serialization writes every part even when it is unset.
        this.SubscriptionReference = new SubscriptionReference();
        this.Topic = new Topic();
        this.ProducerReference = new ProducerReference();
        this.Message = new NotifyMessage();
    }

    #endregion
}

public class ProducerReference
{
    #region Variables

    string _Address;

    /// <summary>
    /// Address is written in the addressing namespace given on the attribute, separate from the
    /// containing element's namespace.
    /// </summary>
    [XmlElement(Namespace = "http://www.w3.org/2005/08/addressing")]
    public string Address
    {
        get { return _Address; }
        set { _Address = value; }
    }

    #endregion
}

/// <summary>
/// XmlType renames the serializer's type name for this class to Message.
/// </summary>
[XmlType("Message")]
public class NotifyMessage
{
    #region Variables

    SubmitObjectsRequest _SubmitObjectsRequest;
    RetrieveDocumentSetRequest _retRetDocSetRequest;

    [XmlElement(Namespace = "urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0")]
    public SubmitObjectsRequest SubmitObjectsRequest
    {
        get { return _SubmitObjectsRequest; }
        set { _SubmitObjectsRequest = value; }
    }

    [XmlElement(Namespace = "urn:ihe:iti:xds-b:2007")]
    public RetrieveDocumentSetRequest RetrieveDocumentSetRequest
    {
        get { return _retRetDocSetRequest; }
        set { _retRetDocSetRequest = value; }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Initializes objects for usage. 
    /// </summary>
    public NotifyMessage()
    {
        // Both payloads are always created, so a serialized message carries a SubmitObjectsRequest
        // and a RetrieveDocumentSetRequest element even when only one has content.
        this.SubmitObjectsRequest = new SubmitObjectsRequest();
        this.RetrieveDocumentSetRequest = new RetrieveDocumentSetRequest();
    }

    #endregion
}
#endregion

#region RetrieveImagingDocumentSetRequest
[XmlRoot(Namespace="urn:ihe:rad:xdsi-b:2009")]
[System.ServiceModel.XmlSerializerFormat]
public class RetrieveImagingDocumentSetRequest
{
     [XmlNamespaceDeclarations]public System.Xml.Serialization.XmlSerializerNamespaces xmlns;
    
     [XmlElement("StudyRequest", Namespace = "urn:ihe:rad:xdsi-b:2009")]
     public List<StudyRequest> StudyRequests { get;set; }

    [XmlElement("TransferSyntaxUIDList", Namespace = "urn:ihe:rad:xdsi-b:2009")]
    public TransferSyntaxUIDList TransferSyntaxUIDList { get; set; } 
     
    public RetrieveImagingDocumentSetRequest()
    {
        // Declares "iherad" for the imaging namespace and "ihe" for the xds-b namespace used by
        // the nested DocumentRequest elements.
        xmlns = new System.Xml.Serialization.XmlSerializerNamespaces();
        xmlns.Add("iherad", "urn:ihe:rad:xdsi-b:2009");
        xmlns.Add("ihe", "urn:ihe:iti:xds-b:2007");

        this.StudyRequests = new List<StudyRequest>();
        // The TransferSyntaxUIDList object is always present, so even with no syntaxes it
        // serializes as an empty element.
        this.TransferSyntaxUIDList = new TransferSyntaxUIDList();

    }
}

public class StudyRequest
{
    /// <summary>
    /// SeriesRequest items are written as direct children, and studyInstanceUID goes on the
    /// StudyRequest element as an attribute.
    /// </summary>
    [XmlElement("SeriesRequest")]
    public List<SeriesRequest> SeriesRequests;

    [XmlAttribute("studyInstanceUID")]
    public string StudyInstanceUID { get; set; }

    public StudyRequest()
    {
        this.SeriesRequests = new List<SeriesRequest>();
    }

    /// <summary>
    /// Chains to the parameterless constructor so SeriesRequests exists before the UID is assigned.
    /// </summary>
    public StudyRequest(string studyUID)
        : this()
    {
        this.StudyInstanceUID = studyUID;
    }
}

/// <summary>
/// XmlRoot only applies when a SeriesRequest is serialized on its own. Nested inside StudyRequest,
/// it takes its name from the containing member.
/// </summary>
[XmlRoot(Namespace = "urn:ihe:rad:xdsi-b:2009")]
public class SeriesRequest
{
    [XmlAttribute("seriesInstanceUID")]
    public string SeriesInstanceUID { get; set; }


    /// <summary>
    /// Reuses DocumentRequest from the retrieve request, so each series lists xds-b DocumentRequest
    /// elements with the same three fields.
    /// </summary>
    [XmlElement("DocumentRequest", Namespace = "urn:ihe:iti:xds-b:2007")]
    public List<DocumentRequest> DocumentRequests;

    public SeriesRequest()
    {
        this.DocumentRequests = new List<DocumentRequest>();
    }

    public SeriesRequest(string SeriesUID)
        : this()
    {
        this.SeriesInstanceUID = SeriesUID;
    }
}

public class TransferSyntaxUIDList
{
    /// <summary>
    /// Each string becomes its own TransferSyntaxUID child element, in list order.
    /// </summary>
    [XmlElement("TransferSyntaxUID", Namespace = "urn:ihe:rad:xdsi-b:2009")]
    public List<string> TransferSyntax { get; set; } 
     
    public TransferSyntaxUIDList()
    {
        this.TransferSyntax = new List<string>();
    }
}

#endregion

}
