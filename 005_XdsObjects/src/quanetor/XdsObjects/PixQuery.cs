/*
 * Resolves a patient's identifier in one assigning authority to its identifiers in others. It
 * looks first in an in-memory cache and otherwise sends a patient identifier query to the domain's
 * PIX manager. AddCache fills the cache in both directions. The GetID overloads narrow down to the
 * list overload, which checks the cache for each wanted root and falls back to QueryPixManager.
 * BuildQuery assembles the outgoing message from the static receiver and facility names plus the
 * patient's current identifier. All state is static and shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using XdsObjects.XML_InnerObjects;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace XdsObjects
{
    public static class PixQuery
    {
        /// <summary>
        /// Starts the cache empty and both names as empty strings, so the properties never return
        /// null; the names still go into every query as receiver and sender ids, so callers should
        /// set them before querying.
        /// </summary>
        static PixQuery()
        {
            cache = new Dictionary<string, string>();
            receivingApplicationName = "";
            facilityName = "";
        }
        /// <summary>
        /// Maps "compositeId==&gt;&amp;root&amp;ISO" to the linked composite id in that root, e.g.
        /// key "123^^^&amp;1.2.3&amp;ISO==&gt;&amp;4.5&amp;ISO" to value "987^^^&amp;4.5&amp;ISO";
        /// entries are only added or overwritten, never removed.
        /// </summary>
        private static Dictionary<string, string> cache;
        /// <summary>
        /// Name of the receiver receiving the PIXQuery
        /// </summary>
        public static string ReceivingApplicationName { get { return receivingApplicationName; } set { receivingApplicationName = value; } }
        private static string receivingApplicationName;
        /// <summary>
        /// Name of the receiver sending the PIXQuery
        /// </summary>
        public static string FacilityName { get { return facilityName; } set { facilityName = value; } }
        private static string facilityName;
        /// <summary>
        /// Serialized queryByParameter block of the most recent query built by GetRawQuery or
        /// QueryPixManager; each call overwrites it.
        /// </summary>
        private static byte[] rawQuery;
        /// <summary>
        /// Add a specific id link to the cache
        /// </summary>
        /// <param name="Root1">OID of a first ID</param>
        /// <param name="ID1">A first ID</param>
        /// <param name="Root2">OID of a second ID</param>
        /// <param name="ID2">A second ID</param>
        public static void AddCache(string Root1, string ID1, string Root2, string ID2)
        {
            // Two entries are written so the link can be found from either side; repeating the
            // same pair just overwrites them. Example: AddCache("1.2.3","123","4.5","987") stores
            // "123^^^&1.2.3&ISO==>&4.5&ISO" mapped to "987^^^&4.5&ISO", and the reverse. A null
            // root throws inside FormatRoot.
            cache[BuildKey(BuildCompositeId(Root1, ID1), FormatRoot(Root2))] = BuildCompositeId(Root2, ID2);
            cache[BuildKey(BuildCompositeId(Root2, ID2), FormatRoot(Root1))] = BuildCompositeId(Root1, ID1);
        }
        /// <summary>
        /// Retrieve an ID from the domain from a current ID for a specific root
        /// </summary>
        /// <param name="Domain">Domain for query and cache</param>
        /// <param name="WantedRoot">Root for targeted ID. Null if want any.</param>
        /// <param name="CurrentID">Current ID</param>
        /// <returns>The ID if found or an empty string</returns>
        public static string GetID(XdsDomain Domain, string WantedRoot, string CurrentID)
        {
            // Only CompositeId is set here; the overload below reads ID_Root and CompositeId from
            // this object.
            XdsPatient currentinfo = new XdsPatient();
            currentinfo.CompositeId = CurrentID;
            return GetID(Domain, WantedRoot, currentinfo);
        }

        /// <summary>
        /// Retrieve an ID from the domain from a current ID and a current root for a specific root
        /// </summary>
        /// <param name="Domain">Domain for query and cache</param>
        /// <param name="WantedRoot">Root for targeted ID. Null if want any.</param>
        /// <param name="CurrentInfo">Current Information about the patient</param>
        /// <returns>The ID if found or an empty string</returns>
        public static string GetID(XdsDomain Domain, string WantedRoot, XdsPatient CurrentInfo)
        {
            List<string> newWanted = null;
            List<XdsPatient> rep = null;
            // When the patient is already in the wanted root, its own composite id comes back with
            // no cache lookup or query. This is exact string equality, so "&1.2.3&ISO" does not
            // match "1.2.3".
            if (CurrentInfo.ID_Root == WantedRoot) return CurrentInfo.CompositeId;
            // A null or empty root leaves newWanted null, which makes the list overload skip the
            // cache and ask the PIX manager for every identifier.
            if (!string.IsNullOrEmpty(WantedRoot))
            {
                newWanted = new List<string>();
                newWanted.Add(WantedRoot);
            }
            rep = GetID(Domain, newWanted, CurrentInfo);
            // Only the first match is returned; with no wanted root that is whichever id the
            // manager listed first.
            if (rep.Count > 0)
                return rep[0].CompositeId;
            return "";
        }


        /// <summary>
        /// Builds the same query QueryPixManager would send, but sends nothing; the serialized
        /// parameter block is returned and also kept in rawQuery. WantedRoot must not be null,
        /// because ToList throws ArgumentNullException on a null source.
        /// </summary>
        public static byte[] GetRawQuery(XdsDomain Domain, IEnumerable<string> WantedRoot, XdsPatient CurrentInfo)
        {
            List<string> newWanted = WantedRoot.ToList();
            PRPA_IN201309UV02 query = BuildQuery(WantedRoot,CurrentInfo,newWanted);
            BinaryFormatter bf = new BinaryFormatter();
            using (MemoryStream ms = new MemoryStream())
            {
                bf.Serialize(ms, query.controlActProcess.queryByParameter);
                rawQuery = ms.ToArray();
            }
            return rawQuery;
        }


        /// <summary>
        /// Retrieve an ID from the domain from a current ID and a current root for a set of root
        /// </summary>
        /// <param name="Domain">Domain for query and cache</param>
        /// <param name="WantedRoot">Roots for targeted ID.</param>
        /// <param name="CurrentInfo">Current Information about the patient</param>
        /// <returns>The patients found for the wanted roots</returns> 
        public static List<XdsPatient> GetID(XdsDomain Domain, IEnumerable<string> WantedRoot, XdsPatient CurrentInfo)
        {
            List<XdsPatient> Out = new List<XdsPatient>();
            string key = "";
            // A null WantedRoot skips the cache entirely. The key uses the patient's composite id
            // as given, while BuildKey formats the root, so "4.5" and "&4.5&ISO" hit the same
            // entry.
            if (WantedRoot != null)
            {
                foreach (string root in WantedRoot)
                {
                    key = BuildKey(CurrentInfo.CompositeId, root);
                    if (cache.ContainsKey(key))
                    {
                        // The copy keeps the patient's other data and only swaps in the cached
                        // composite id.
                        XdsPatient found = CurrentInfo.Copy();
                        found.CompositeId = cache[key];
                        Out.Add(found);
                    }
                }
            }
            // Any cache hit ends the lookup, even if other wanted roots missed. Example: with
            // wanted {"A","B"} and only A cached, one patient for A is returned and the PIX
            // manager is not asked about B.
            if (Out.Count > 0)
                return Out;
            else
                return QueryPixManager(Domain, WantedRoot, CurrentInfo);
        }
        private static List<XdsPatient> QueryPixManager(XdsDomain Domain, IEnumerable<string> WantedRoot, XdsPatient CurrentInfo)
        {
            // A null set of roots becomes an empty list, so BuildQuery adds no data sources and
            // the filter below keeps every returned id.
            List<string> newWanted = WantedRoot == null ? new List<string>() : WantedRoot.ToList();
            PRPA_IN201309UV02 query = BuildQuery(WantedRoot, CurrentInfo, newWanted);
            PixManagerClient client = new PixManagerClient(Domain.PixManager, false, Domain);
            PRPA_IN201310UV02 response = client.Query(query);
            BinaryFormatter bf = new BinaryFormatter();
            using (MemoryStream ms = new MemoryStream())
            {
                // Serialization runs after the query is sent, so rawQuery changes only if
                // client.Query returns without throwing.
                bf.Serialize(ms, query.controlActProcess.queryByParameter);
                rawQuery = ms.ToArray();
            }
            List<XdsPatient> Out = new List<XdsPatient>();
            // No subject means the manager returned no match; the empty list then becomes "" in
            // the single-root overload.
            if (response.controlActProcess.subject == null || response.controlActProcess.subject.Length == 0)
                return Out;
            // Only the first subject is read; ids under any further subjects are not returned.
            II[] ids = response.controlActProcess.subject[0].registrationEvent.subject1.patient.id;
            for (int iI = 0; iI < ids.Length; iI++)
            {
                II id = ids[iI];
                // Without wanted roots every id is kept; otherwise only ids whose root exactly
                // equals a wanted entry, unformatted, so "&1.2.3&ISO" would not match a returned
                // "1.2.3".
                if (WantedRoot == null || newWanted.Count == 0 || newWanted.Contains(id.root))
                {
                    // Results are built fresh from root, extension and authority name rather than
                    // copied from CurrentInfo, and they are not added to the cache.
                    XdsPatient patient = new XdsPatient();
                    patient.ID_Root_Name = id.assigningAuthorityName;
                    patient.ID_Extension = id.extension;
                    patient.ID_Root = id.root;
                    Out.Add(patient);
                }
            }
            return Out;
        }
        private static PRPA_IN201309UV02 BuildQuery(IEnumerable<string> WantedRoot, XdsPatient CurrentInfo, List<string> newWanted)
        {
            PRPA_IN201309UV02 query;
            query = new PRPA_IN201309UV02();
            query.id = new II();
            // Each message gets a new GUID as its id, with a fixed extension.
            query.id.root = Guid.NewGuid().ToString();
            query.id.extension = "1";
            query.interactionId = new II();
            query.creationTime = new TS();
            query.processingCode = new CS();
            query.processingModeCode = new CS();
            query.acceptAckCode = new CS();
            // Local time as 14 digits from year to second, with no time zone.
            query.creationTime.value = DateTime.Now.ToString("yyyyMMddHHmmss");
            query.interactionId.root = "2.16.840.1.113883.1.6";
            query.interactionId.extension = "PRPA_IN201309UV02";
            query.processingCode.code = "P";
            query.processingModeCode.code = "T";
            query.acceptAckCode.code = "AL";
            query.receiver = new MCCI_MT000100UV01Receiver[1];
            MCCI_MT000100UV01Receiver rcv = new MCCI_MT000100UV01Receiver();
            rcv.typeCode = CommunicationFunctionType.RCV;
            rcv.device = new MCCI_MT000100UV01Device();
            rcv.device.classCode = EntityClassDevice.DEV;
            rcv.device.determinerCode = "INSTANCE";
            rcv.device.asAgent = null;
            II id = new II();
            // The receiver and sender device ids come only from the static names, so every query
            // in the process uses the same pair.
            id.root = PixQuery.ReceivingApplicationName;
            rcv.device.id = new II[1];
            rcv.device.id[0] = id;
            query.receiver[0] = rcv;
            query.sender = new MCCI_MT000100UV01Sender();
            query.sender.typeCode = CommunicationFunctionType.SND;
            query.sender.device = new MCCI_MT000100UV01Device();
            query.sender.device.classCode = EntityClassDevice.DEV;
            query.sender.device.determinerCode = "INSTANCE";
            II sender = new II();
            sender.root = PixQuery.FacilityName;
            query.sender.device.id = new II[1];
            query.sender.device.id[0] = sender;
            query.controlActProcess = new PRPA_IN201309UV02QUQI_MT021001UV01ControlActProcess();
            query.controlActProcess.classCode = ActClassControlAct.CACT;
            query.controlActProcess.moodCode = x_ActMoodIntentEvent.EVN;
            query.controlActProcess.code = new CD();
            query.controlActProcess.code.code = "PRPA_TE201309UV02";
            query.controlActProcess.code.codeSystem = "2.16.840.1.113883.1.6";
            QUQI_MT021001UV01AuthorOrPerformer auth = new QUQI_MT021001UV01AuthorOrPerformer();
            auth.typeCode = x_ParticipationAuthorPerformer.AUT;
            COCT_MT090100UV01AssignedPerson ass = new COCT_MT090100UV01AssignedPerson();
            ass.classCode = "ASSIGNED";
            II assid = new II();
            // The author and query identifiers set here are fixed values sent unchanged in every
            // query.
            assid.root = "1.2.840.114350.1.13.99997.2.7766";
            assid.extension = "USR5568";
            ass.id = new II[1];
            ass.id[0] = assid;
            auth.Item = ass;
            query.controlActProcess.authorOrPerformer = new QUQI_MT021001UV01AuthorOrPerformer[1];
            query.controlActProcess.authorOrPerformer[0] = auth;
            II queryid = new II();
            queryid.root = "1.2.840.114350.1.13.99999.4567.34";
            queryid.extension = "33452";
            query.controlActProcess.queryByParameter = new PRPA_MT201307UV02QueryByParameter();
            query.controlActProcess.queryByParameter.queryId = queryid;
            query.controlActProcess.queryByParameter.statusCode = new CS();
            query.controlActProcess.queryByParameter.statusCode.code = "new";
            query.controlActProcess.queryByParameter.responsePriorityCode = new CS();
            query.controlActProcess.queryByParameter.responsePriorityCode.code = "I";
            PRPA_MT201307UV02PatientIdentifier PID = new PRPA_MT201307UV02PatientIdentifier();
            PID.value = new II[1];
            PID.value[0] = new II();
            // The patient is identified by its root, extension and authority name; CompositeId is
            // not read here.
            PID.value[0].root = CurrentInfo.ID_Root;
            PID.value[0].extension = CurrentInfo.ID_Extension;
            PID.value[0].assigningAuthorityName = CurrentInfo.ID_Root_Name;
            PID.semanticsText = new ST();
            PID.semanticsText.Text = new string[1];
            PID.semanticsText.Text[0] = "Patient.id";
            query.controlActProcess.queryByParameter.parameterList = new PRPA_MT201307UV02ParameterList();
            query.controlActProcess.queryByParameter.parameterList.patientIdentifier = new PRPA_MT201307UV02PatientIdentifier[1];
            query.controlActProcess.queryByParameter.parameterList.patientIdentifier[0] = PID;
            // One dataSource per wanted root, in list order; with none, dataSource stays null and
            // the query names no target root.
            if (WantedRoot != null && newWanted.Count > 0)
            {
                PRPA_MT201307UV02DataSource dataroot;
                II roothandler;
                ST roottext;
                query.controlActProcess.queryByParameter.parameterList.dataSource = new PRPA_MT201307UV02DataSource[newWanted.Count];
                for (int iR = 0; iR < newWanted.Count; iR++)
                {
                    dataroot = new PRPA_MT201307UV02DataSource();
                    roothandler = new II();
                    roothandler.root = newWanted[iR];
                    dataroot.value = new II[1];
                    dataroot.value[0] = roothandler;
                    roottext = new ST();
                    roottext.Text = new string[1];
                    roottext.Text[0] = "DataSource.id";
                    dataroot.semanticsText = roottext;
                    query.controlActProcess.queryByParameter.parameterList.dataSource[iR] = dataroot;
                }
            }
            return query;
        }
        private static string BuildKey(string CompositeId, string Root)
        {
            // Example: BuildKey("123^^^&1.2.3&ISO","4.5") gives "123^^^&1.2.3&ISO==>&4.5&ISO".
            return CompositeId + "==>" + FormatRoot(Root);
        }
        private static string BuildCompositeId(string Root, string ID)
        {
            // Example: BuildCompositeId("1.2.3","123") gives "123^^^&1.2.3&ISO".
            return ID + "^^^" + FormatRoot(Root);
        }
        private static string FormatRoot(string A)
        {
            // The break ends the loop on its first pass. Each check adds its marker only when
            // missing, so formatting is idempotent: "1.2.3" becomes "&1.2.3&ISO", and formatting
            // that again leaves it unchanged. A null argument throws NullReferenceException at
            // StartsWith.
            while (true) {
                if (A.StartsWith("&") == false) {
                    A = "&" + A; }
                if (A.EndsWith("&ISO") == false) {
                    A = A + "&ISO"; }
                break;
            }
            return A;
			
        }
    }
}
