/*
 * Declares the WCF service contracts that carry XDS registry, imaging, PIX and subscription
 * traffic as SOAP messages. Every operation takes and returns an untyped
 * System.ServiceModel.Channels.Message, so WCF does no body serialization here; building and
 * parsing the XML is left to the code that implements or calls these contracts. WCF routes each
 * incoming message to an operation by matching its WS-Addressing Action header against the Action
 * attribute, and stamps ReplyAction on the reply. IWebServices collects operations like those in
 * the three smaller contracts, plus further query, retrieve, cross-gateway and notification
 * operations, into one contract.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using XdsObjects.Dsub;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects.BaseClasses {
	/// <summary>
	/// Namespace sets the target namespace of this contract's WSDL, and ConfigurationName is the
	/// name that configuration files use to refer to this contract in place of its type name.
	/// </summary>
	[ServiceContract(Namespace = "urn:ihe:iti:xds-b:2007", ConfigurationName = "XDSRegistry")]
	interface IRegistryInterface {
		/// <summary>
		/// Within one contract every Action must be distinct, because WCF refuses to load a
		/// contract in which two operations claim the same one, so any added operation needs its
		/// own value.
		/// </summary>
		[OperationContract(
		  Action = "urn:ihe:iti:2007:Regis" + "tr" + "yStore" + "dQu" + "ery",
		  ReplyAction = "urn:ihe:iti:2007:RegistryStoredQueryResponse")]
		Message RegistryStoredQuery(Message request);
		/// <summary>
		/// Dispatch is by Action, so this method name only sets the WSDL operation name; renaming
		/// it leaves routing unchanged.
		/// </summary>
		[OperationContract(
		  Action = "urn:ihe:iti:2007:Register" + "Docum" + "entSet-b", ReplyAction = "urn:ihe:iti:2007:RegisterDocumentSet-bResponse")]
		Message SubmitObjectsRequest(Message request);
		/// <summary>
		/// A second submit operation with its own Action, so its messages reach this method and not
		/// SubmitObjectsRequest.
		/// </summary>
		[OperationContract(
		  Action = "urn:ihe:iti:2010:" + "Reg" + "iste" + "rOnD" + "ema" + "ndD" + "ocu" + "mentE" + "ntry", ReplyAction = "urn:ihe:iti:2010:" + "Re" + "gi" + "ste" + "rOnD" + "em" + "and" + "Docu" + "men" + "tRe" + "spon" + "se")]
		Message SubmitObjectsRequestOd(Message request);
		/// <summary>
		/// Action uniqueness is checked per contract, so an Action declared here may also appear on
		/// an operation in IWebServices.
		/// </summary>
		[OperationContract(
		  Action = "urn" + ":i" + "he:" + "it" + "i:" + "2010:Upd" + "ateD" + "ocu" + "men" + "tS" + "et", ReplyAction = "urn:ihe:iti:2010:UpdateDocumentSetResponse")]
		Message UpdateDocumentSet(Message request);
		[OperationContract(
		  Action = "urn:ihe" + ":" + "it" + "i:" + "2010:Del" + "ete" + "D" + "ocu" + "mentSet", ReplyAction = "urn" + ":" + "ihe" + ":" + "i" + "ti" + ":" + "2010:D" + "ele" + "teD" + "ocumen" + "tS" + "etR" + "es" + "po" + "ns" + "e")]
		Message DeleteDocumentSet(Message request);
	}

	/// <summary>
	/// Shares the registry contract's namespace but has its own ConfigurationName, so configuration
	/// can bind each contract to a separate endpoint.
	/// </summary>
	[ServiceContract(Namespace = "urn:ihe:iti:xds-b:2007", ConfigurationName = "XDSImagingDocumentSource")]
	interface IImagingInterface {
		/// <summary>
		/// The Action and the ReplyAction belong to different groups; the reply is stamped with
		/// ReplyAction whatever the request carried.
		/// </summary>
		[OperationContract(
		  Action = "urn:i" + "he:rad" + ":2009:Retrie" + "veI" +
		  "ma" + "gi" + "ngDo" +
		  "cumentSet", ReplyAction = "urn:ihe:" + "iti" + ":" + "20" +
		  "07:Ret" + "ri" +
		  "eve" + "Doc" + "umen" + "tSet" + "Re" + "spon" + "se")]
		Message
		 RetrieveImagingDocumentSet
		 (Message request);
		/// <summary>
		/// A separate Action keeps cross-gateway requests apart from plain imaging retrieves, even
		/// though both take the same raw Message.
		/// </summary>
		[OperationContract(
		  Action = "ur" + "n:ih" + "e:rad:20" + "1" + "1:Cross" + "Gat" + "ew" + "ayRetri" + "eveIm" + "ag" + "ingD" + "ocu" + "mentS" + "et",
		  ReplyAction = "urn:ihe:rad:20" + "1" +
		  "1:CrossGate" + "wayRetr" + "ie" + "veI" + "mag" + "i" + "ngDocume" + "ntSetRe" + "spon" + "se")]
		Message
		 CrossGatewayRetrieveImagingDocumentSet
		 (Message request);
	}

	/// <summary>
	/// Uses the HL7 v3 namespace instead of the XDS namespace that the other two named contracts
	/// share.
	/// </summary>
	[ServiceContract(Namespace = "urn:hl7-org:v3", ConfigurationName = "Pix")]
	interface IPixInterface {
		/// <summary>
		/// The only operation in this contract; both the HL7 request and the reply are raw
		/// Messages, so the payload is parsed outside WCF.
		/// </summary>
		[OperationContract(
		  Action = "urn:hl7-org:v3:PRPA_IN20" +
		  "1" + "30" + "9UV" +
		  "02",
		  ReplyAction = "urn:hl7-org" + ":v" +
		  "3:" + "PRPA_TE20" +
		  "1310" + "UV02")]
		Message
		 PRPA_IN201309UV02
		 (Message request);
	}

  /// <summary>
  /// Has no Namespace or ConfigurationName, so WCF's defaults apply: the tempuri.org namespace, and
  /// the interface's full type name in configuration.
  /// </summary>
  [ServiceContract]
  interface IWebServices {
    [OperationContract(
	    Action = "urn:ihe:iti:2007:Regis" + "tr" + "yStore" + "dQu" + "ery",
	    ReplyAction = "urn:ihe:iti:2007:RegistryStoredQueryResponse")]
    Message
     RegistryStoredQuery
     (Message request);
    /// <summary>
    /// This contract is the only one here that declares MultiPatientStoredQuery.
    /// </summary>
    [OperationContract(
	    Action = "urn:ihe:iti:2" + "00" +
	    "9:MultiPatientStore" + "dQu" + "ery", ReplyAction = "urn:ihe:iti" + ":" + "20" + "0" + "9:" + "MultiPat" + "ien" + "tS" + "tored" +
	    "Q" + "uer" + "y" +
	    "Res" + "pons" + "e")]
    Message
     MultiPatientStoredQuery
     (Message request);
    /// <summary>
    /// Operations here can reuse Actions declared in the smaller contracts above, because WCF
    /// checks uniqueness only inside each contract.
    /// </summary>
    [OperationContract(
	    Action = "urn:ihe" + ":i" + "t" + "i:" + "20" + "07:" +
	    "R" + "egi" + "st" +
	    "er" + "Doc" + "ume" + "ntSet" + "-" + "b",
	    ReplyAction = "urn:ihe" + ":" + "it" + "i:" + "2007:Reg" + "ist" +
	    "erDoc" + "umen" + "tSet-b" + "Respo" + "nse")]
    Message
     RegisterDocumentSet
     (Message request);
    /// <summary>
    /// This contract is the only one here that declares ProvideAndRegisterDocumentSet; as
    /// elsewhere, its document payload travels inside the raw Message.
    /// </summary>
    [OperationContract(
	    Action = "urn:ihe:iti" + ":" + "2" + "00" + "7:" + "Provi" +
	    "d" + "eA" + "ndRe" + "g" + "is" + "ter" + "Documen" + "t" + "Set" + "-" + "b",
	    ReplyAction = "urn:ihe:iti" + ":" + "2" + "0" + "07" + ":" +
	    "P" + "rovide" + "A" +
	    "nd" + "Registe" + "rD" + "oc" + "umentS" +
	    "et" + "-" + "b" + "Respon" + "se")]
    Message
     ProvideAndRegisterDocumentSet
     (Message request);
    [OperationContract(
	    Action = "urn:ihe:iti" + ":20" + "10:Reg" + "iste" + "rO" +
	    "nD" + "e" + "man" +
	    "dDoc" + "ument" + "Entry", ReplyAction = "urn" + ":i" + "he" + ":i" + "ti:" +
	    "20" + "10" + ":Reg" + "iste" +
	    "rO" +
	    "nDe" + "ma" + "nd" + "D" + "ocument" + "Re" +
	    "sponse")]
    Message
     RegisterOnDemandDocumentEntry
     (Message request);
    [OperationContract(
	    Action = "urn" + ":ihe:" +
	    "it" + "i:20" + "1" +
	    "0:" + "Up" + "dateD" +
	    "oc" + "ument" + "Set", ReplyAction = "urn:ihe:it" + "i:" + "201" + "0:" + "UpdateD" + "ocumen" +
	    "t" + "Set" +
	    "Response")]
    Message
     UpdateDocumentSet
     (Message request);
    [OperationContract(
	    Action = "urn:ihe:it" + "i:" +
	    "2010:" +
	    "Del" + "e" + "t" +
	    "eDocu" + "men" +
	    "tS" + "et",
	    ReplyAction = "urn:ihe:iti:2010" +
	    ":Del" + "e" + "teD" +
	    "ocument" + "Se" + "tRes" +
	    "pon" + "se")]
    Message
     DeleteDocumentSet
     (Message request);
    /// <summary>
    /// The retrieve reply is built as a raw Message by the implementation, so WCF adds nothing to
    /// its body.
    /// </summary>
    [OperationContract(
	    Action = "urn" + ":" + "ihe:" +
	    "i" + "ti:" + "20" + "0" +
	    "7:" + "Retrieve" +
	    "Doc" + "um" +
	    "entSe" + "t",
	    ReplyAction = "urn:" + "ihe:iti" + ":2" +
	    "0" + "07:" + "Re" +
	    "trie" + "veD" +
	    "ocument" + "SetRespons" +
	    "e")]
    Message
     RetrieveDocumentSet
     (Message request);
    /// <summary>
    /// This operation and PRPA_IN201301UV02 below are told apart only by their Actions; the method
    /// names just mirror the HL7 interaction ids.
    /// </summary>
    [OperationContract(
	    Action = "urn:hl" + "7-org" + ":v" +
	    "3:" + "PRPA" +
	    "_IN" + "201" + "30" +
	    "9" + "UV0" + "2",
	    ReplyAction = "urn:h" + "l7" +
	    "-o" + "rg:v" + "3:P" + "RPA_" + "IN2013" +
	    "1" + "0UV0" + "2")]
    Message
     PRPA_IN201309UV02
     (Message request);
    [OperationContract(
	    Action = "urn:hl7" +
	    "-org" + ":v" + "3" +
	    ":PRP" + "A_" + "IN" +
	    "2" + "0" + "1" + "30" + "1" + "U" + "V" + "02",
	    ReplyAction = "urn:hl7" + "-" + "org" + ":v" +
	    "3" + ":MC" + "CI" +
	    "_" + "IN" + "00" + "00" +
	    "02" + "U" + "V" + "0" + "1")]
    Message
     PRPA_IN201301UV02
     (Message request);
    /// <summary>
    /// The Action and the ReplyAction belong to different groups here, as on the IImagingInterface
    /// operation of the same name.
    /// </summary>
    [OperationContract(
	    Action = "urn" + ":i" + "he:ra" + "d" + ":2009:Retri" + "eveIm" + "aging" + "D" +
	    "ocume" + "nt" + "Set",
	    ReplyAction = "urn:ihe:" + "it" + "i" +
	    ":" + "2" + "00" + "7" +
	    ":Ret" + "rieveDocumen" + "tSetResp" +
	    "onse")]
    Message
     RetrieveImagingDocumentSet
     (Message request);
    [OperationContract(
	    Action = "urn" + ":ihe:rad:" + "20" + "1" + "1:Cross" + "G" +
	    "atewa" + "yRetr" + "ie" +
	    "veImag" + "ingD" + "oc" +
	    "u" + "m" + "ent" + "S" + "et",
	    ReplyAction = "urn:ih" + "e" +
	    ":r" + "a" + "d:2011:" + "Cro" + "ssGatewa" + "yRe" + "t" + "rieveIm" + "ag" + "i" +
	    "ng" + "D" + "oc" +
	    "um" + "ent" + "S" + "e" + "t" + "Re" + "spo" + "n" + "se")]
    Message
     CrossGatewayRetrieveImagingDocumentSet
     (Message request);
    /// <summary>
    /// The cross-gateway query and retrieve below get their own Actions, so WCF dispatches them
    /// apart from RegistryStoredQuery and RetrieveDocumentSet.
    /// </summary>
    [OperationContract(
	    Action = "urn:ihe" +
	    ":i" + "ti" + ":" +
	    "200" + "7:C" +
	    "rossGatew" + "ayQ" +
	    "uery",
	    ReplyAction = "urn:i" + "he:" + "it" + "i:2007:Cro" +
	    "ssGateway" + "Query" + "Res" +
	    "pons" + "e")]
    Message
     CrossGatewayQuery
     (Message request);
    [OperationContract(
	    Action = "urn:ihe:iti:2007:Cross" + "Gat" +
	    "ewayRet" + "rie" +
	    "ve",
	    ReplyAction = "urn:" + "ihe:i" + "ti:2007" + ":C" +
	    "rossGate" + "wayRetrie" + "veRes" +
	    "pon" + "s" +
	    "e")]
    Message
     CrossGatewayRetrieve
     (Message request);
    /// <summary>
    /// The WS-Notification operations use http Action URIs in place of urn ones, but WCF dispatches
    /// them the same way.
    /// </summary>
    [OperationContract(
	    Action = "h" + "ttp" + ":" +
	    "//d" + "ocs.oasis-" + "o" +
	    "pen.or" + "g/" + "wsn" + "/" +
	    "bw" + "-2/" + "N" +
	    "ot" + "ific" + "ationP" + "r" +
	    "od" + "uc" + "er/Sub" + "scri" + "be" + "R" + "eq" +
	    "uest",
	    ReplyAction = "http://doc" + "s.o" + "asis-open." + "or" + "g/" + "wsn/" + "bw-2/" + "N" + "ot" + "ificat" + "ionProd" + "ucer/Sub" + "sc" + "ribeResp" + "o" + "n" + "s" +
	    "e")]
    Message
     SubscriptionRequest
     (Message request);
    /// <summary>
    /// The unsubscribe operation has its own Action and ReplyAction, distinct from the subscribe
    /// pair above, so WCF dispatches the two apart.
    /// </summary>
    [OperationContract(
	    Action = "http://docs.oasis-open" + ".org" + "/wsn" +
	    "/bw-2/S" + "ubscript" + "ionMana" + "ge" + "r/Unsubscribe" + "Re" + "que" + "st",
	    ReplyAction = "ht" + "t" + "p:/" + "/" +
	    "do" + "cs" + ".oasis-open." + "or" +
	    "g/wsn/" + "bw" + "-2/" +
	    "Sub" + "scrip" + "t" + "io" + "n" + "Man" + "ager/" + "Unsubscr" + "i" + "be" +
	    "R" + "es" + "p" + "ons" + "e")]
    Message
     UnsubscriptionRequest
     (Message request);
    /// <summary>
    /// One-way: WCF sends no reply and sets no ReplyAction, and a one-way operation must return
    /// void, so faults raised while handling a notification never reach the sender.
    /// </summary>
    [OperationContract(
	    Action = "h" + "ttp:" + "/" +
	    "/docs" + ".oasis-open.o" +
	    "r" + "g" + "/wsn/bw" + "-2/Noti" + "ficationC" + "o" +
	    "nsum" + "e" + "r" + "/" + "N" + "otif" + "y",
	    IsOneWay = true)]
    void NotifyRequest(Message request);
    /// <summary>
    /// The Action and the ReplyAction of this operation do not share the same path segment; WCF
    /// uses each one exactly as written.
    /// </summary>
    [OperationContract(
      Action = "http://docs" + ".oasis" +
	    "-o" + "pen.org" + "/wsn/" + "bw2/P" + "ullP" +
	    "oi" + "nt/Crea" + "te" + "P" + "u" + "llPo" + "in" + "tReq" +
	    "uest",
	    ReplyAction = "http://" +
	    "docs.oa" + "sis" +
	    "-open.o" +
	    "rg/" + "wsn/bw-" + "2/Pu" +
	    "l" + "lPoint" + "/Cre" + "a" + "te" + "Pul" + "l" + "Po" + "i" + "n" + "tRes" + "pon" + "se")]
    Message
     CreatePullPointRequest
     (Message request);
  }
}
