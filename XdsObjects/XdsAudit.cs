/*
 * Builds and sends one audit message per audited event. Each public method creates a fresh
 * AuditMessage for the given domain and fills its Source and Destination ActiveParticipant
 * records, plus fields that depend on the event: patient ID, studies, raw query bytes, submission
 * set ID, retrieved items or serialized query text. It then calls the matching Send method on that
 * message and returns its integer result unchanged. Nothing is shared between calls, because each
 * message lives only for one call. The five XDS transaction methods derive the outcome from the
 * response status through Utils.GetOutcome, and they pass a flag that tells the Send method which
 * side of the transaction is recording the audit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects.Enums;

namespace XdsObjects
{
    public static partial class XdsAudit
    {
        /// <summary>
        /// Passes the Login flag straight to SendUserAuthentication. No participant or object
        /// fields are set here, so every other value comes from the AuditMessage built for Domain.
        /// </summary>
        public static int UserAuthentication(XdsDomain Domain, Boolean Login)
        {
            AuditMessage message = new AuditMessage(Domain);
            return message.SendUserAuthentication(Login);
        }

        /// <summary>
        /// Differs from ActorStop only in passing true to SendApplicationActivity. Neither method
        /// sets any participant.
        /// </summary>
        public static int ActorStart(XdsDomain Domain)
        {
            AuditMessage message = new AuditMessage(Domain);
            return message.SendApplicationActivity(true);
        }

        /// <summary>
        /// Mirror of ActorStart, passing false to SendApplicationActivity.
        /// </summary>
        public static int ActorStop(XdsDomain Domain)
        {
            AuditMessage message = new AuditMessage(Domain);
            return message.SendApplicationActivity(false);
        }

        /// <summary>
        /// Sender and Receiver each become a participant's user ID and also its network access
        /// point ID, and both are labelled with the IPAddress type code. Sender is the requestor.
        /// Studies is copied once into a list, and an empty sequence is accepted.
        /// </summary>
        public static int BeginTransferringDICOMInstances(XdsDomain Domain,
                                                          string Sender,
                                                          string Receiver,
                                                          string PatientID,
                                                          IEnumerable<ParticipatingObject> Studies)
        {
            AuditMessage message = new AuditMessage(Domain);

            // string.IsNullOrEmpty rejects an empty string as well as null, even though the
            // message only says null. A plain System.Exception is thrown, so callers cannot catch
            // a narrower type for a bad argument.
            if (string.IsNullOrEmpty(Sender)) throw new Exception("Sender cannot be null");
            message.Source = new AuditMessage.ActiveParticipant
            {
                UserID = Sender,
                UserIsRequestor = true,
                NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                NetworkAccessPointID = Sender
            };

            // Checks run in a fixed order (Sender, Receiver, PatientID), so the first failing
            // argument decides which message the caller sees.
            if (string.IsNullOrEmpty(Receiver)) throw new Exception("Receiver cannot be null");
            message.Destination = new AuditMessage.ActiveParticipant
            {
                UserID = Receiver,
                UserIsRequestor = false,
                NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                NetworkAccessPointID = Receiver
            };

            // PatientID is required for both DICOM transfer events.
            if (string.IsNullOrEmpty(PatientID)) throw new Exception("PatientID cannot be null");
            message.PatientID = PatientID;
            // ToList takes a snapshot, so later changes to the caller's collection do not reach
            // the message. A null Studies makes ToList throw ArgumentNullException, and this
            // happens only after the three string checks have passed.
            message.Studies = Studies.ToList();

            // The message object is discarded after this call. Only the integer from the Send
            // method reaches the caller.
            return message.SendBeginTransferringInstances();
        }

        /// <summary>
        /// Builds exactly the same participants and fields as BeginTransferringDICOMInstances and
        /// differs only in calling SendInstancesTransferred. A change to how participants are built
        /// has to be made in both methods to keep the two events consistent.
        /// </summary>
        public static int DICOMInstancesTransferred(XdsDomain Domain,
                                                    string Sender,
                                                    string Receiver,
                                                    string PatientID,
                                                    IEnumerable<ParticipatingObject> Studies)
        {
            AuditMessage message = new AuditMessage(Domain);

            if (string.IsNullOrEmpty(Sender)) throw new Exception("Sender cannot be null");
            message.Source = new AuditMessage.ActiveParticipant
            {
                UserID = Sender,
                UserIsRequestor = true,
                NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                NetworkAccessPointID = Sender
            };

            if (string.IsNullOrEmpty(Receiver)) throw new Exception("Receiver cannot be null");
            message.Destination = new AuditMessage.ActiveParticipant
            {
                UserID = Receiver,
                UserIsRequestor = false,
                NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                NetworkAccessPointID = Receiver
            };

            if (string.IsNullOrEmpty(PatientID)) throw new Exception("PatientID cannot be null");
            message.PatientID = PatientID;
            message.Studies = Studies.ToList();

            return message.SendInstancesTransferred();
        }

        /// <summary>
        /// Records a DICOM query with the SOP class, the transfer syntax and the undecoded query
        /// bytes. No patient ID is set. Sender and Receiver are used as IP-typed identifiers, the
        /// same way as in the transfer events.
        /// </summary>
        public static int DICOMQuery(XdsDomain Domain,
                                     string Sender,
                                     string Receiver,
                                     string SOPClassUID,
                                     string TransferSyntax,
                                     byte[] RawQuery)
        {
            AuditMessage message = new AuditMessage(Domain);

            if (string.IsNullOrEmpty(Sender)) throw new Exception("Sender cannot be null");
            message.Source = new AuditMessage.ActiveParticipant
            {
                UserID = Sender,
                UserIsRequestor = true,
                NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                NetworkAccessPointID = Sender
            };

            if (string.IsNullOrEmpty(Receiver)) throw new Exception("Receiver cannot be null");
            message.Destination = new AuditMessage.ActiveParticipant
            {
                UserID = Receiver,
                UserIsRequestor = false,
                NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                NetworkAccessPointID = Receiver
            };

            // SOPClassUID and TransferSyntax are each required, and an empty string is rejected
            // just like null.
            if (string.IsNullOrEmpty(SOPClassUID)) throw new Exception("SOPClassUID cannot be null");
            message.SOPClassUID = SOPClassUID;

            if (string.IsNullOrEmpty(TransferSyntax)) throw new Exception("TransferSyntax cannot be null");
            message.TransferSyntax = TransferSyntax;

            // Only null is rejected here. A zero-length byte array passes and is stored as is.
            if (RawQuery == null) throw new Exception("RawQuery cannot be null");
            message.RawQuery = RawQuery;

            return message.SendDicomQuery();
        }

        /// <summary>
        /// Like DICOMQuery but keyed by patient instead of SOP class and transfer syntax. The
        /// source participant also carries this machine's address.
        /// </summary>
        public static int PIXQuery(XdsDomain Domain,
                                   string SenderIP,
                                   string ReceiverIP,
                                   string PatientID,
                                   byte[] RawQuery)
        {
            AuditMessage message = new AuditMessage(Domain);

            if (string.IsNullOrEmpty(SenderIP)) throw new Exception("SenderIP cannot be null");
            // The source holds the caller-supplied SenderIP as user ID and access point, plus the
            // result of GetLocalIP as AlternativeUserID. The destination has no alternative ID.
            message.Source = new AuditMessage.ActiveParticipant
            {
                UserID = SenderIP,
                UserIsRequestor = true,
                AlternativeUserID = AuditMessage.Utils.GetLocalIP(),
                NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                NetworkAccessPointID = SenderIP
            };

            if (string.IsNullOrEmpty(ReceiverIP)) throw new Exception("ReceiverIP cannot be null");
            message.Destination = new AuditMessage.ActiveParticipant
            {
                UserID = ReceiverIP,
                UserIsRequestor = false,
                NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                NetworkAccessPointID = ReceiverIP
            };

            if (string.IsNullOrEmpty(PatientID)) throw new Exception("PatientID cannot be null");
            message.PatientID = PatientID;

            if (RawQuery == null) throw new Exception("RawQuery cannot be null");
            message.RawQuery = RawQuery;

            return message.SendPixQuery();
        }

        /// <summary>
        /// The local side is always the source and requestor. Its network identity comes from
        /// GetLocalIP rather than from the Source string, and the remote side is identified by the
        /// destination URI. PatientID is optional here, while SubmissionSetUniqueId is required.
        /// </summary>
        public static int ProvideAndRegister(XdsDomain Domain,
                                             string Source,
                                             Uri DestinationURI,
                                             string PatientID,
                                             string SubmissionSetUniqueId,
                                             XdsRegistryResponse Response,
                                             Boolean SourceAudit)
        {
            AuditMessage message = new AuditMessage(Domain);

            if (string.IsNullOrEmpty(Source)) throw new Exception("Source cannot be null");
            // Source is used only as the user ID. Both AlternativeUserID and the network access
            // point come from GetLocalIP, so the recorded address is this machine whatever Source
            // holds.
            message.Source = new AuditMessage.ActiveParticipant
            {
                UserID = Source,
                AlternativeUserID = AuditMessage.Utils.GetLocalIP(),
                UserIsRequestor = true,
                NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                NetworkAccessPointID = AuditMessage.Utils.GetLocalIP()
            };

            if (DestinationURI == null) throw new Exception("DestinationURI cannot be null");
            // The destination's user ID and access point are both the full absolute URI string,
            // even though the type code says IPAddress. GetLocalIP is used again as the
            // destination's AlternativeUserID.
            message.Destination = new AuditMessage.ActiveParticipant
            {
                AlternativeUserID = AuditMessage.Utils.GetLocalIP(),
                UserID = DestinationURI.AbsoluteUri,
                UserIsRequestor = false,
                NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                NetworkAccessPointID = DestinationURI.AbsoluteUri
            };

            // A null or empty PatientID leaves message.PatientID unset. The raw argument, possibly
            // null or empty, is still passed to SendProvideAndRegister below.
            if (!string.IsNullOrEmpty(PatientID))
                message.PatientID = PatientID;

            // A missing submission set ID aborts the audit before anything is sent.
            if (string.IsNullOrEmpty(SubmissionSetUniqueId)) throw new Exception("SubmissionSet cannot be null");
            message.SubmissionSetUniqueId = SubmissionSetUniqueId;

            // The outcome code comes from the response's status through GetOutcome. SourceAudit is
            // passed through so the Send method can tell which actor is recording.
            return message.SendProvideAndRegister(DestinationURI,
                                                  AuditMessage.Utils.GetOutcome(Response.GetStatus()),
                                                  PatientID,
                                                  SourceAudit);
        }

        /// <summary>
        /// Shares ProvideAndRegister's shape, but SourceAudit decides which participant carries
        /// this machine's address as AlternativeUserID. The source's access point is always the
        /// Source string, and the destination's access point is always GetLocalIP. For example,
        /// with SourceAudit true only the source has an AlternativeUserID; with false only the
        /// destination has one.
        /// </summary>
        public static int RegisterDocumentSet(XdsDomain Domain,
                                              string Source,
                                              Uri DestinationURI,
                                              string PatientID,
                                              string SubmissionSetUniqueId,
                                              XdsRegistryResponse Response,
                                              Boolean SourceAudit)
        {
            AuditMessage message = new AuditMessage(Domain);

            if (string.IsNullOrEmpty(Source)) throw new Exception("Source cannot be null");

            // Source is validated before the branch, so it is required in both modes. The branches
            // differ only in whether AlternativeUserID is filled.
            if (SourceAudit)
            {
                message.Source = new AuditMessage.ActiveParticipant
                {
                    UserID = Source,
                    UserIsRequestor = true,
                    AlternativeUserID = AuditMessage.Utils.GetLocalIP(),
                    NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                    NetworkAccessPointID = Source
                };
            }
            else
            {
                message.Source = new AuditMessage.ActiveParticipant
                {
                    UserID = Source,
                    UserIsRequestor = true,
                    NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                    NetworkAccessPointID = Source
                };
            }

            // DestinationURI is checked only after the source participant has been built. Since
            // the message is discarded on an exception, that earlier assignment has no lasting
            // effect.
            if (DestinationURI == null) throw new Exception("DestinationURI cannot be null");

            // In both branches the destination's user ID is the absolute URI and its access point
            // is the local IP. Only AlternativeUserID differs: it is empty when SourceAudit is
            // true and set to the local IP when it is false.
            if (SourceAudit)
            {
                message.Destination = new AuditMessage.ActiveParticipant
                {
                    UserID = DestinationURI.AbsoluteUri,
                    UserIsRequestor = false,
                    NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                    NetworkAccessPointID = AuditMessage.Utils.GetLocalIP()
                };
            }
            else
            {
                message.Destination = new AuditMessage.ActiveParticipant
                {
                    UserID = DestinationURI.AbsoluteUri,
                    AlternativeUserID = AuditMessage.Utils.GetLocalIP(),
                    UserIsRequestor = false,
                    NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                    NetworkAccessPointID = AuditMessage.Utils.GetLocalIP()
                };
            }

            if (!string.IsNullOrEmpty(PatientID))
                message.PatientID = PatientID;

            // The exception text here names SubmissionSet.UniqueId, whereas ProvideAndRegister and
            // UpdateDocument say only SubmissionSet.
            if (string.IsNullOrEmpty(SubmissionSetUniqueId)) throw new Exception("SubmissionSet.UniqueId cannot be null");
            message.SubmissionSetUniqueId = SubmissionSetUniqueId;

            return message.SendRegisterDocumentSet(DestinationURI,
                                                   AuditMessage.Utils.GetOutcome(Response.GetStatus()),
                                                   PatientID,
                                                   SourceAudit);
        }

        /// <summary>
        /// SourceAudit decides which participant slot each party goes into. When it is true, Source
        /// fills message.Source (not requestor) and the endpoint fills message.Destination
        /// (requestor). When it is false, Source fills message.Destination (requestor) and the
        /// endpoint fills message.Source (not requestor). In both cases the Source string's
        /// participant gets the local IP as AlternativeUserID and access point.
        /// </summary>
        public static int RetrieveDocumentSet(XdsDomain Domain,
                                              string Source,
                                              WebServiceEndpoint DestinationURI,
                                              string patientID,
                                              XdsRetrieveResponse Response,
                                              Boolean SourceAudit)
        {
            AuditMessage message = new AuditMessage(Domain);

            if (string.IsNullOrEmpty(Source)) throw new Exception("Source cannot be null");

            // SourceAudit true: the Source string's participant goes into message.Source, with
            // UserIsRequestor false.
            if (SourceAudit)
            {
                message.Source = new AuditMessage.ActiveParticipant
                {
                    UserID = Source,
                    AlternativeUserID = AuditMessage.Utils.GetLocalIP(),
                    UserIsRequestor = false,
                    NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                    NetworkAccessPointID = AuditMessage.Utils.GetLocalIP()
                };
            }
            else
            {
                // SourceAudit false: the same Source string's participant goes into
                // message.Destination, now with UserIsRequestor true. The endpoint then takes the
                // message.Source slot at 332.
                message.Destination = new AuditMessage.ActiveParticipant
                {
                    UserID = Source,
                    AlternativeUserID = AuditMessage.Utils.GetLocalIP(),
                    UserIsRequestor = true,
                    NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                    NetworkAccessPointID = AuditMessage.Utils.GetLocalIP()
                };
            }

            if (DestinationURI == null) throw new Exception("DestinationURI cannot be null");

            // SourceAudit true: the endpoint fills message.Destination as the requestor. Its URI
            // is read through WebServiceEndpoint.Uri, so a null Uri on a non-null endpoint would
            // throw NullReferenceException here.
            if (SourceAudit)
            {
                message.Destination = new AuditMessage.ActiveParticipant
                {
                    UserID = DestinationURI.Uri.AbsoluteUri,
                    UserIsRequestor = true,
                    NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                    NetworkAccessPointID = DestinationURI.Uri.AbsoluteUri
                };
            }
            else
            {
                // SourceAudit false: the endpoint fills message.Source, not as requestor, with its
                // absolute URI as both user ID and access point.
                message.Source = new AuditMessage.ActiveParticipant
                {
                    UserID = DestinationURI.Uri.AbsoluteUri,
                    UserIsRequestor = false,
                    NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                    NetworkAccessPointID = DestinationURI.Uri.AbsoluteUri
                };
            }

            // The patient ID is optional and is set only when non-empty. The raw value is still
            // forwarded to the Send method.
            if (!string.IsNullOrEmpty(patientID))
                message.PatientID = patientID;

            // Response is checked only after the participants are built, and before its Documents
            // are enumerated.
            if (Response == null) throw new Exception("Response cannot be null");

            // One XdsRetrieveItem is built per document, in the order the response lists them. A
            // response with no documents gives an empty list, and the audit is still sent.
            List<XdsRetrieveItem> Items = new List<XdsRetrieveItem>();
            foreach (XdsDocument Doc in Response.Documents)
                Items.Add(new XdsRetrieveItem(Doc));
            message.RetrieveItems = Items;

            // Only the endpoint's Uri is forwarded. The outcome comes from the retrieve response's
            // status.
            return message.SendRetrieveDocumentSet(DestinationURI.Uri,
                                                   AuditMessage.Utils.GetOutcome(Response.GetStatus()),
                                                   patientID,
                                                   SourceAudit);
        }

        /// <summary>
        /// Unlike ProvideAndRegister and RegisterDocumentSet, PatientID is mandatory here. The
        /// participants follow ProvideAndRegister: the local IP is the source's access point, and
        /// the endpoint URI is the destination's.
        /// </summary>
        public static int UpdateDocument(XdsDomain Domain,
                                         string Source,
                                         WebServiceEndpoint DestinationURI,
                                         string patientID,
                                         string SubmissionSetUniqueId,
                                         XdsRegistryResponse Response,
                                         Boolean SourceAudit)
        {
            AuditMessage message = new AuditMessage(Domain);

            if (string.IsNullOrEmpty(Source)) throw new Exception("Source cannot be null");
            message.Source = new AuditMessage.ActiveParticipant
            {
                UserID = Source,
                AlternativeUserID = AuditMessage.Utils.GetLocalIP(),
                UserIsRequestor = true,
                NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                NetworkAccessPointID = AuditMessage.Utils.GetLocalIP()
            };

            if (DestinationURI == null) throw new Exception("DestinationURI cannot be null");
            message.Destination = new AuditMessage.ActiveParticipant
            {
                AlternativeUserID = AuditMessage.Utils.GetLocalIP(),
                UserID = DestinationURI.Uri.AbsoluteUri,
                UserIsRequestor = false,
                NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                NetworkAccessPointID = DestinationURI.Uri.AbsoluteUri
            };

            // A null or empty patient ID throws, so every UpdateDocument audit carries a patient.
            if (string.IsNullOrEmpty(patientID)) throw new Exception("PatientID cannot be null");
            message.PatientID = patientID;

            if (DestinationURI == null) throw new Exception("DestinationURI cannot be null");
            message.Destination = new AuditMessage.ActiveParticipant
            {
                AlternativeUserID = AuditMessage.Utils.GetLocalIP(),
                UserID = DestinationURI.Uri.AbsoluteUri,
                UserIsRequestor = false,
                NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                NetworkAccessPointID = DestinationURI.Uri.AbsoluteUri
            };

            // SubmissionSetUniqueId is required, and the check runs after both participants and
            // the patient ID are set.
            if (string.IsNullOrEmpty(SubmissionSetUniqueId)) throw new Exception("SubmissionSet cannot be null");
            message.SubmissionSetUniqueId = SubmissionSetUniqueId;

            return message.SendUpdateDocument(DestinationURI.Uri,
                                              AuditMessage.Utils.GetOutcome(Response.GetStatus()),
                                              patientID,
                                              SourceAudit);
        }

        /// <summary>
        /// The consumer flag sets the source's requestor flag and decides which participant carries
        /// AlternativeUserID. The query is serialized to XML for QueryText, and the response is
        /// serialized through Utils. The flag is inverted when passed to the Send method.
        /// </summary>
        public static int RegistryStoredQuery(XdsDomain Domain,
                                              string Source,
                                              WebServiceEndpoint DestinationURI,
                                              string PatientID,
                                              XdsQueryRequest Query,
                                              XdsQueryResponse Response,
                                              Boolean consumer)
        {
            AuditMessage message = new AuditMessage(Domain);

            if (string.IsNullOrEmpty(Source)) throw new Exception("Source cannot be null");

            // Consumer: the source is the requestor and carries the local IP as AlternativeUserID.
            // Otherwise the source is not the requestor and has no alternative ID. The access
            // point is GetLocalIP in both branches.
            if (consumer)
            {
                message.Source = new AuditMessage.ActiveParticipant
                {
                    UserID = Source,
                    AlternativeUserID = AuditMessage.Utils.GetLocalIP(),
                    UserIsRequestor = true,
                    NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                    NetworkAccessPointID = AuditMessage.Utils.GetLocalIP()
                };
            }
            else
            {
                message.Source = new AuditMessage.ActiveParticipant
                {
                    UserID = Source,
                    UserIsRequestor = false,
                    NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                    NetworkAccessPointID = AuditMessage.Utils.GetLocalIP()
                };
            }

            if (DestinationURI == null) throw new Exception("DestinationURI cannot be null");

            // Destination user ID and access point are always the endpoint's absolute URI. Only
            // the non-consumer branch adds the local IP as AlternativeUserID.
            if (consumer)
            {
                message.Destination = new AuditMessage.ActiveParticipant
                {
                    UserID = DestinationURI.Uri.AbsoluteUri,
                    UserIsRequestor = false,
                    NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                    NetworkAccessPointID = DestinationURI.Uri.AbsoluteUri
                };
            }
            else
            {
                message.Destination = new AuditMessage.ActiveParticipant
                {
                    UserID = DestinationURI.Uri.AbsoluteUri,
                    AlternativeUserID = AuditMessage.Utils.GetLocalIP(),
                    UserIsRequestor = false,
                    NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                    NetworkAccessPointID = DestinationURI.Uri.AbsoluteUri
                };
            }

            // As in the other XDS methods, an empty PatientID leaves the field unset, but the raw
            // value is still passed to SendRegistryStoredQuery.
            if (!string.IsNullOrEmpty(PatientID))
                message.PatientID = PatientID;

            if (Query == null) throw new Exception("Query cannot be null");

            // The query is first converted into the AdhocQueryRequest shape for Domain, so
            // QueryText records that structure rather than the XdsQueryRequest object itself.
            XML_InnerObjects.AdhocQueryRequest AdHoc = Query.StructureOutgoingXdsQuery(Domain);

            // XmlSerializer writes the XML declaration using the encoding the TextWriter reports,
            // so the writer type decides which encoding the declaration in QueryText names.
            Utf8StringWriter writer = new Utf8StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(XML_InnerObjects.AdhocQueryRequest));
            serializer.Serialize(writer, AdHoc);
            message.QueryText = writer.ToString();
            // QueryID is copied as is from the request.
            message.QueryID = Query.QueryID;

            // Response is checked only after the query has been serialized. A null response
            // therefore still fails the audit, but only after that serialization work.
            if (Response == null) throw new Exception("Response cannot be null");
            // The response is converted to its AdhocQueryResponse form and turned into text by
            // Utils.SerializeResponse before being stored.
            message.QueryResponse = AuditMessage.Utils.SerializeResponse(Response.ToAdhocQueryResponse());

            // !consumer is passed in the position where the other XDS methods pass SourceAudit.
            // For example, consumer true sends false, and consumer false sends true.
            return message.SendRegistryStoredQuery(DestinationURI.Uri,
                                                   AuditMessage.Utils.GetOutcome(Response.GetStatus()),
                                                   PatientID,
                                                   !consumer);
        }

        /// <summary>
        /// This machine, identified by GetLocalIP, is the source and requestor. The destination's
        /// user ID is the URI's LocalPath, and its access point is the absolute URI. The full Uri
        /// is also stored in DestinationUri. No argument is checked before use, and PatientID is
        /// stored whatever its value.
        /// </summary>
        public static int PHIExport(XdsDomain Domain,
                                    Uri DestinationURI,
                                    IEnumerable<string> StudyUIDList,
                                    string PatientID)
        {
            AuditMessage message = new AuditMessage(Domain);
            string localIP = AuditMessage.Utils.GetLocalIP();

            message.Source = new AuditMessage.ActiveParticipant
            {
                UserID = localIP,
                UserIsRequestor = true,
                NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                NetworkAccessPointID = localIP
            };
            message.DestinationUri = DestinationURI;
            message.Destination = new AuditMessage.ActiveParticipant
            {
                UserID = DestinationURI.LocalPath,
                UserIsRequestor = false,
                NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                NetworkAccessPointID = DestinationURI.AbsoluteUri
            };
            // The study UIDs are copied into a new list. An empty sequence gives an empty list,
            // and a null one makes ToList throw ArgumentNullException.
            message.StudyUIDs = StudyUIDList.ToList();
            message.PatientID = PatientID;

            return message.SendPhiExport();
        }

        /// <summary>
        /// Roles are the reverse of PHIExport: the remote Source is the source but not the
        /// requestor. This machine, named by GetMachineName and typed MachineNameIncludingDNSName
        /// rather than IPAddress, is the destination and the requestor.
        /// </summary>
        public static int PHIImport(XdsDomain Domain,
                                    string Source,
                                    IEnumerable<string> StudyUIDList,
                                    string PatientID)
        {
            AuditMessage message = new AuditMessage(Domain);
            string machineName = AuditMessage.Utils.GetMachineName();

            message.Source = new AuditMessage.ActiveParticipant
            {
                UserID = Source,
                UserIsRequestor = false,
                NetworkAccessPointType = NetworkAccessPointTypeCode.IPAddress,
                NetworkAccessPointID = Source
            };
            message.Destination = new AuditMessage.ActiveParticipant
            {
                UserID = machineName,
                UserIsRequestor = true,
                NetworkAccessPointType = NetworkAccessPointTypeCode.MachineNameIncludingDNSName,
                NetworkAccessPointID = machineName
            };
            // As in PHIExport, the study UIDs are copied once and PatientID is stored without a
            // check.
            message.StudyUIDs = StudyUIDList.ToList();
            message.PatientID = PatientID;

            return message.SendPhiImport();
        }

        /// <summary>
        /// Sets no participants. The outcome and description are copied onto the message as given,
        /// with no check on the description, and SendSecurityAlert builds the rest.
        /// </summary>
        public static int SecurityAlert(XdsDomain Domain,
                                        EventOutcomeIndicator outcomeIndicator,
                                        string alertDescription)
        {
            AuditMessage message = new AuditMessage(Domain);
            message.OutcomeIndicator = outcomeIndicator;
            message.AlertDescription = alertDescription;
            return message.SendSecurityAlert();
        }

        /// <summary>
        /// Plain data holder for one study in the DICOM transfer events, with no validation.
        /// SOPClassUIDs starts as null rather than an empty list, and NumberOfInstances starts at 0
        /// until a caller sets them.
        /// </summary>
        public class ParticipatingObject
        {
            private string _studyUID;
            private List<string> _sopClassUIDs;
            private string _accession;
            private int _numberOfInstances;

            public string StudyUID { get { return _studyUID; } set { _studyUID = value; } }
            public List<string> SOPClassUIDs { get { return _sopClassUIDs; } set { _sopClassUIDs = value; } }
            public string Accession { get { return _accession; } set { _accession = value; } }
            public int NumberOfInstances { get { return _numberOfInstances; } set { _numberOfInstances = value; } }
        }
    }
}
