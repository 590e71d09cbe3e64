/*
 * Asks a PIX manager for a patient's identifiers in other assigning authorities, using an HL7 v3
 * PRPA_IN201309UV02 query. BuildQuery assembles the message from the static sender and receiver
 * names and the patient's current identifier. QueryPixManager sends it and filters the returned
 * identifiers by wanted root, and the GetID overloads wrap that for single-root or string callers.
 * The serialized parameter block of the most recently built query is kept in shared static state.
 * A separate static dictionary holds identifier pairs registered through AddCache.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using XdsObjects.XML_InnerObjects;

using System.IO;
using System.ServiceModel;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel.Channels;

using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Security;


namespace XdsObjects
{
  public static class PixQuery
  {
    /// <summary>
    /// Keys are a composite id plus a normalized target root, and values are the matching composite
    /// id; AddCache fills both directions.
    /// </summary>
    private static Dictionary<string, string> s_Cache = new Dictionary<string, string>();
    private static string s_ReceivingApplicationName = "";
    private static string s_FacilityName = "";
    /// <summary>
    /// Overwritten by each call to QueryPixManager or GetRawQuery; it is static, so all callers
    /// share it.
    /// </summary>
    private static byte[] s_RawQuery;

    /// <summary>
    /// Written into the receiver device id root of every query BuildQuery creates; it stays empty
    /// unless set.
    /// </summary>
    public static string ReceivingApplicationName
    {
      get { return s_ReceivingApplicationName; }
      set { s_ReceivingApplicationName = value; }
    }

    /// <summary>
    /// Written into the sender device id root of every query.
    /// </summary>
    public static string FacilityName
    {
      get { return s_FacilityName; }
      set { s_FacilityName = value; }
    }

    /// <summary>
    /// A null or empty root list sends no data source filter and keeps every identifier returned.
    /// Otherwise only identifiers whose root exactly equals one of the wanted roots are kept. Only
    /// the first subject of the acknowledgement is read, and an acknowledgement without subjects
    /// yields an empty list.
    /// </summary>
    private static List<XdsPatient> QueryPixManager(XdsDomain domain, IEnumerable<string> wantedRoot, XdsPatient currentInfo)
    {
      List<XdsPatient> ret = new List<XdsPatient>();
      List<string> l_WantedRoot = wantedRoot == null ? new List<string>() : wantedRoot.ToList();

      PRPA_IN201309UV02 l_Request = BuildQuery(wantedRoot, currentInfo, l_WantedRoot);
      
      PixManagerClient l_Scu = new PixManagerClient(domain.PixManager, false, domain);
      PRPA_IN201310UV02 l_Ack = l_Scu.Query(l_Request);

      // The query parameters are serialized after the send, so s_RawQuery only changes once Query
      // returns without throwing.
      BinaryFormatter bf = new BinaryFormatter();

      using (MemoryStream ms = new MemoryStream())
      {
        bf.Serialize(ms, l_Request.controlActProcess.queryByParameter);

        s_RawQuery = ms.ToArray();
      }


      if (l_Ack.controlActProcess.subject != null && l_Ack.controlActProcess.subject.Length > 0)
      {
        // Reads the patient ids of the first subject's registration event; each id is a candidate
        // for the result.
        II[] subjects = l_Ack.controlActProcess.subject[0].registrationEvent.subject1.patient.id;
        for (int i = 0; i < subjects.Length; i++)
        {
          II identifier = subjects[i];

          // Example: wanted roots {"1.2.3"} keep an id with root "1.2.3" and drop one with root
          // "4.5.6"; with no wanted roots, both are kept.
          if (l_WantedRoot.Count == 0 || l_WantedRoot.Contains(identifier.root))
          {
            XdsPatient l_Info = new XdsPatient();
            l_Info.ID_Root_Name = identifier.assigningAuthorityName;
            l_Info.ID_Extension = identifier.extension;
            l_Info.ID_Root = identifier.root;

            ret.Add(l_Info);
          }
        }
      }
      else
      {
        ret = new List<XdsPatient>();
      }

      return ret;
    }

    /// <summary>
    /// Builds the same query QueryPixManager would send, without sending it. Returns the
    /// binary-serialized queryByParameter block, and that same array also replaces s_RawQuery.
    /// </summary>
    public static byte[] GetRawQuery(XdsDomain Domain, IEnumerable<string> WantedRoot, XdsPatient CurrentInfo)
    {
      List<string> l_WantedRoot = WantedRoot == null ? new List<string>() : WantedRoot.ToList();
      PRPA_IN201309UV02 l_Request = BuildQuery(WantedRoot, CurrentInfo, l_WantedRoot);

      BinaryFormatter bf = new BinaryFormatter();

      using (MemoryStream ms = new MemoryStream())
      {
        bf.Serialize(ms, l_Request.controlActProcess.queryByParameter);

        s_RawQuery = ms.ToArray();
      }

      return s_RawQuery;
    }

    /// <summary>
    /// wantedRoot is passed alongside its list form only for the null check; the data sources come
    /// from wantedRootList. currentInfo must not be null, since its root, extension and authority
    /// name fill the patient identifier. Each call gets a fresh GUID as the message id root, with
    /// extension "1".
    /// </summary>
    private static PRPA_IN201309UV02 BuildQuery(IEnumerable<string> wantedRoot, XdsPatient currentInfo, List<string> wantedRootList)
    {
      PRPA_IN201309UV02 l_Message = new PRPA_IN201309UV02();

      l_Message.id = new II();
      l_Message.id.root = System.Guid.NewGuid().ToString();
      l_Message.id.extension = "1";
      l_Message.interactionId = new II();
      l_Message.creationTime = new TS();
      l_Message.processingCode = new CS();
      l_Message.processingModeCode = new CS();
      l_Message.acceptAckCode = new CS();

      // Local time in a 14-digit year-to-second form, with no time zone offset.
      l_Message.creationTime.value = DateTime.Now.ToString("yyyyMMddHHmmss");
      l_Message.interactionId.root = "2.16.840.1.113883.1.6";
      l_Message.interactionId.extension = "PRPA_IN201309UV02";

      l_Message.processingCode.code = "P";
      l_Message.processingModeCode.code = "T";
      l_Message.acceptAckCode.code = "AL";

      // Exactly one receiver, identified only by ReceivingApplicationName.
      l_Message.receiver = new MCCI_MT000100UV01Receiver[1];
      MCCI_MT000100UV01Receiver l_Receiver = new MCCI_MT000100UV01Receiver();
      l_Receiver.typeCode = CommunicationFunctionType.RCV;
      l_Receiver.device = new MCCI_MT000100UV01Device();
      l_Receiver.device.classCode = EntityClassDevice.DEV;
      l_Receiver.device.determinerCode = "INSTANCE";
      l_Receiver.device.asAgent = null;

      II l_Id = new II();
      l_Id.root = ReceivingApplicationName;
      l_Receiver.device.id = new II[1];
      l_Receiver.device.id[0] = l_Id;

      l_Message.receiver[0] = l_Receiver;

      l_Message.sender = new MCCI_MT000100UV01Sender();
      l_Message.sender.typeCode = CommunicationFunctionType.SND;
      l_Message.sender.device = new MCCI_MT000100UV01Device();
      l_Message.sender.device.classCode = EntityClassDevice.DEV;
      l_Message.sender.device.determinerCode = "INSTANCE";


      II l_SenderId = new II();
      l_SenderId.root = FacilityName;
      l_Message.sender.device.id = new II[1];
      l_Message.sender.device.id[0] = l_SenderId;

      l_Message.controlActProcess = new PRPA_IN201309UV02QUQI_MT021001UV01ControlActProcess();
      l_Message.controlActProcess.classCode = ActClassControlAct.CACT;
      l_Message.controlActProcess.moodCode = x_ActMoodIntentEvent.EVN;

      l_Message.controlActProcess.code = new CD();
      l_Message.controlActProcess.code.code = "PRPA_TE201309UV02";
      l_Message.controlActProcess.code.codeSystem = "2.16.840.1.113883.1.6";

      // The author and query ids below are fixed literals, the same in every message.
      QUQI_MT021001UV01AuthorOrPerformer l_Performer = new QUQI_MT021001UV01AuthorOrPerformer();
      l_Performer.typeCode = x_ParticipationAuthorPerformer.AUT;

      COCT_MT090100UV01AssignedPerson l_AssignedPerson = new COCT_MT090100UV01AssignedPerson();
      l_AssignedPerson.classCode = "ASSIGNED";

      II l_PerformerId = new II();
      l_PerformerId.root = "1.2.840.114350.1.13.99997.2.7766";
      l_PerformerId.extension = "USR5568";
      l_AssignedPerson.id = new II[1];
      l_AssignedPerson.id[0] = l_PerformerId;

      l_Performer.Item = l_AssignedPerson;

      l_Message.controlActProcess.authorOrPerformer = new QUQI_MT021001UV01AuthorOrPerformer[1];
      l_Message.controlActProcess.authorOrPerformer[0] = l_Performer;

      II l_QueryId = new II();
      l_QueryId.root = "1.2.840.114350.1.13.99999.4567.34";
      l_QueryId.extension = "33452";

      l_Message.controlActProcess.queryByParameter = new PRPA_MT201307UV02QueryByParameter();
      l_Message.controlActProcess.queryByParameter.queryId = l_QueryId;
      l_Message.controlActProcess.queryByParameter.statusCode = new CS();
      l_Message.controlActProcess.queryByParameter.statusCode.code = "new";
      l_Message.controlActProcess.queryByParameter.responsePriorityCode = new CS();
      l_Message.controlActProcess.queryByParameter.responsePriorityCode.code = "I";

      // The single patient identifier parameter copies the caller's root, extension and authority
      // name as given.
      PRPA_MT201307UV02PatientIdentifier l_PatientIdentifier = new PRPA_MT201307UV02PatientIdentifier();
      l_PatientIdentifier.value = new II[1];
      l_PatientIdentifier.value[0] = new II();
      l_PatientIdentifier.value[0].root = currentInfo.ID_Root;
      l_PatientIdentifier.value[0].extension = currentInfo.ID_Extension;
      l_PatientIdentifier.value[0].assigningAuthorityName = currentInfo.ID_Root_Name;
      ST l_ST = new ST();
      l_ST.Text = new string[1];
      l_ST.Text[0] = "Patient.id";
      l_PatientIdentifier.semanticsText = l_ST;


      l_Message.controlActProcess.queryByParameter.parameterList = new PRPA_MT201307UV02ParameterList();
      l_Message.controlActProcess.queryByParameter.parameterList.patientIdentifier = new PRPA_MT201307UV02PatientIdentifier[1];
      l_Message.controlActProcess.queryByParameter.parameterList.patientIdentifier[0] = l_PatientIdentifier;

      // Adds one data source entry per wanted root, in list order, each holding just the root.
      // With no wanted roots, dataSource is left null.
      if (wantedRoot != null && wantedRootList.Count > 0)
      {
        l_Message.controlActProcess.queryByParameter.parameterList.dataSource = new PRPA_MT201307UV02DataSource[wantedRootList.Count];

        for (int i = 0; i < wantedRootList.Count; i++)
        {
          PRPA_MT201307UV02DataSource l_DataSource = new PRPA_MT201307UV02DataSource();
          II l_LocationId = new II();
          l_LocationId.root = wantedRootList[i];
          l_DataSource.value = new II[1];
          l_DataSource.value[0] = l_LocationId;

          ST l_DataSourceST = new ST();
          l_DataSourceST.Text = new string[1];
          l_DataSourceST.Text[0] = "DataSource.id";
          l_DataSource.semanticsText = l_DataSourceST;

          l_Message.controlActProcess.queryByParameter.parameterList.dataSource[i] = l_DataSource;
        }
      }
      return l_Message;
    }

    /// <summary>
    /// Example: CacheKey("A1^^^&amp;1.2.3&amp;ISO", "4.5.6") gives
    /// "A1^^^&amp;1.2.3&amp;ISO==&gt;&amp;4.5.6&amp;ISO".
    /// </summary>
    private static string CacheKey(string compositeId, string root)
    {
      return compositeId + "==>" + NormalizeRoot(root);
    }

    /// <summary>
    /// Builds id^^^&amp;root&amp;ISO; for example, root "1.2.3" with id "A1" gives
    /// "A1^^^&amp;1.2.3&amp;ISO". A null id contributes nothing to the concatenation.
    /// </summary>
    private static string CompositeId(string root, string id)
    {
      return id + "^^^" + NormalizeRoot(root);
    }

    /// <summary>
    /// Idempotent: "1.2.3" becomes "&amp;1.2.3&amp;ISO", and that result passes through unchanged,
    /// so roots already in this form are not wrapped twice. "&amp;1.2.3" only gains the suffix. A
    /// null root throws NullReferenceException.
    /// </summary>
    private static string NormalizeRoot(string root)
    {
      if (root.StartsWith("&") == false)
      {
        root = "&" + root;
      }

      if (root.EndsWith("&ISO") == false)
      {
        root += "&ISO";
      }

      return root;
    }

    /// <summary>
    /// Stores the pair in both directions, so either identifier finds the other by target root.
    /// AddCache("1.2.3","A1","4.5.6","B2") maps "A1^^^&amp;1.2.3&amp;ISO==&gt;&amp;4.5.6&amp;ISO"
    /// to "B2^^^&amp;4.5.6&amp;ISO", and maps the reverse key to "A1^^^&amp;1.2.3&amp;ISO". Adding
    /// the same pair again overwrites the entries rather than throwing.
    /// </summary>
    public static void AddCache(string Root1, string ID1, string Root2, string ID2)
    {
      s_Cache[CacheKey(CompositeId(Root1, ID1), NormalizeRoot(Root2))] = CompositeId(Root2, ID2);
      s_Cache[CacheKey(CompositeId(Root2, ID2), NormalizeRoot(Root1))] = CompositeId(Root1, ID1);
    }

    /// <summary>
    /// The string is stored in XdsPatient.CompositeId and passed to the XdsPatient overload. How it
    /// maps to a root and extension is decided by that property.
    /// </summary>
    public static string GetID(XdsDomain Domain, string WantedRoot, string CurrentID)
    {
      XdsPatient l_Info = new XdsPatient();
      l_Info.CompositeId = CurrentID;

      return GetID(Domain, WantedRoot, l_Info);
    }

    /// <summary>
    /// A null or empty WantedRoot applies no root filter, so the result is the first identifier the
    /// manager returned, of any root. Returns the empty string when nothing matches.
    /// </summary>
    public static string GetID(XdsDomain Domain, string WantedRoot, XdsPatient CurrentInfo)
    {
      List<string> l_WantedRoot = null;
      if (string.IsNullOrEmpty(WantedRoot) == false)
      {
        l_WantedRoot = new List<string>();
        l_WantedRoot.Add(WantedRoot);
      }

      List<XdsPatient> l_Result = PixQuery.GetID(Domain, l_WantedRoot, CurrentInfo);

      if (l_Result.Count > 0)
      {
        return l_Result[0].CompositeId;
      }

      return "";
    }

    /// <summary>
    /// Sends a live query to the PIX manager on every call.
    /// </summary>
    public static List<XdsPatient> GetID(XdsDomain Domain, IEnumerable<string> WantedRoot, XdsPatient CurrentInfo)
    {
      return PixQuery.QueryPixManager(Domain, WantedRoot, CurrentInfo);
    }
  }
}
