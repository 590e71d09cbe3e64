/*
 * Builds an HL7 v3 PIX patient-identifier query (PRPA_IN201309UV02) for one patient, passes it to
 * a WebServicesClient set up for the domain's PixManager, and turns the identifiers in the
 * PRPA_IN201310UV02 reply into XdsPatient objects, keeping only the requested roots. GetID first
 * tries a static in-memory map of id pairs filled by AddCache, and runs the query only when the
 * map has no answer for a requested root. Each query that is built also leaves its serialized
 * query parameters in the static _Query field, which GetRawQuery returns. ReceivingApplicationName
 * and FacilityName are static settings copied into the receiver and sender device ids of every
 * message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
    public static class PixQuery
    {
        /// <summary>
        /// Maps a forward key from GetCacheForward to the matching id pointer in the other root.
        /// Only AddCache writes it, and only GetID reads it, with one map shared by all callers.
        /// </summary>
        private static Dictionary<string, string> _Cache = new Dictionary<string, string>();
        /// <summary>
        /// BinaryFormatter bytes of the queryByParameter from the most recently built query. Both
        /// ExtractQueryResult(Domain, ...) and GetRawQuery replace it.
        /// </summary>
        private static byte[] _Query;
        /// <summary>
        /// Starts both names as empty strings, so a message built before they are set has empty
        /// device id roots rather than null ones.
        /// </summary>
        static PixQuery()
        {
            ReceivingApplicationName = "";
            FacilityName             = "";
        }

        
        public static string ReceivingApplicationName { get; set; }

        public static string FacilityName { get; set; }

        /// <summary>
        /// Serialization runs only after PatientIdentifierQuery returns, so if that call throws,
        /// _Query keeps the previous query's bytes.
        /// </summary>
        private static List<XdsPatient> ExtractQueryResult(XdsDomain Domain, IEnumerable<string> WantedRoot, XdsPatient CurrentInfo)
        {
            // A null WantedRoot becomes an empty list, so later checks can read Count, and both
            // null and empty mean every root.
            List<string> RequestedRoot = WantedRoot == null ? new List<string>() : WantedRoot.ToList();
            PRPA_IN201309UV02 ControlActProcess = GenerateQueryIn(WantedRoot, CurrentInfo, RequestedRoot);
            WebServicesClient Engine = new WebServicesClient(Domain.PixManager, false, Domain);
            PRPA_IN201310UV02 Resp  = Engine.PatientIdentifierQuery(ControlActProcess);
            BinaryFormatter _BFormatter = new BinaryFormatter();
            using (MemoryStream MS = new MemoryStream())
            {
                _BFormatter.Serialize(MS, ControlActProcess.controlActProcess.queryByParameter);
                _Query = MS.ToArray();
            }

            return ExtractQueryResult(Resp, WantedRoot, RequestedRoot);
        }

        // the reading of the response, apart from the licence-checked query (so that it can be tested behind the check)
        internal static List<XdsPatient> ExtractQueryResult(PRPA_IN201310UV02 Resp, IEnumerable<string> WantedRoot, List<string> RequestedRoot)
        {
            List<XdsPatient> RV     = new List<XdsPatient>();
            if (Resp.controlActProcess.subject == null || Resp.controlActProcess.subject.Length == 0)
            {
                return RV;
            }

            II[] IDs = Resp.controlActProcess.subject[0].registrationEvent.subject1.patient.id;
            for (int iD = 0; iD < IDs.Length; iD = iD + 1)
            {
                II ID = IDs[iD];
                // Contains compares exact strings. For example, reply ids with roots A and B and
                // RequestedRoot [B] return only the B id, while an empty RequestedRoot returns
                // both.
                if (WantedRoot == null || RequestedRoot.Count == 0 || RequestedRoot.Contains(ID.root))
                {
                    XdsPatient P = new XdsPatient();
                    P.ID_Root_Name = ID.assigningAuthorityName;
                    P.ID_Extension = ID.extension;
                    P.ID_Root      = ID.root;
                    RV.Add(P);
                }
            }

            return RV;
        }

        
        /// <summary>
        /// Builds the same message as a real query but never sends it. Enumerable.ToList throws on
        /// a null WantedRoot here, unlike the querying path.
        /// </summary>
        public static byte[] GetRawQuery(XdsDomain Domain, IEnumerable<string> WantedRoot, XdsPatient CurrentInfo)
        {
            List<string> lstWantedRoot = WantedRoot.ToList();
            PRPA_IN201309UV02 Query    = GenerateQueryIn(WantedRoot, CurrentInfo, lstWantedRoot);
            BinaryFormatter _BFormatter  = new BinaryFormatter();
            using (MemoryStream MS = new MemoryStream())
            {
                _BFormatter.Serialize(MS, Query.controlActProcess.queryByParameter);
                _Query = MS.ToArray();
            }

            // Returns the array just stored in _Query. A later build assigns a new array, so
            // arrays returned earlier keep their contents.
            return _Query;
        }

        /// <summary>
        /// Gives each message a fresh GUID id root with extension "1". The author id and queryId
        /// stay the same for every message.
        /// </summary>
        private static PRPA_IN201309UV02 GenerateQueryIn(IEnumerable<string> WantedRoot, XdsPatient CurrentInfo, List<string> RequestedRoot)
        {
            PRPA_IN201309UV02 In = new PRPA_IN201309UV02();
            In.id            = new II();
            In.id.root       = Guid.NewGuid().ToString();
            In.id.@extension = "1";

            In.interactionId = new II();
            In.creationTime  = new TS();
            In.processingCode     = new CS();
            In.processingModeCode = new CS();
            In.acceptAckCode      = new CS();

            // Local time as 14 digits with no separators or zone offset.
            In.creationTime.value = DateTime.Now.ToString("yyyyMMddHHmmss");

            In.interactionId.root        = "2.16.840.1.113883.1.6";
            In.interactionId.extension   = "PRPA_IN201309UV02";
            In.processingCode.code       = "P";
            In.processingModeCode.code   = "T";
            In.acceptAckCode.code        = "AL";
            In.receiver                  = new MCCI_MT000100UV01Receiver[1];
            MCCI_MT000100UV01Receiver CR = new MCCI_MT000100UV01Receiver();
            CR.typeCode                  = CommunicationFunctionType.RCV;
            CR.device                    = new MCCI_MT000100UV01Device();
            CR.device.classCode          = EntityClassDevice.DEV;
            CR.device.determinerCode     = "INSTANCE";
            CR.device.asAgent            = null;


            // Only the root is set on the receiver id, with no extension.
            II CRID = new II();
            CRID.root     = ReceivingApplicationName;
            CR.device.id  = new II[] { CRID };
            In.receiver[0] = CR;

            In.sender                = new MCCI_MT000100UV01Sender();
            In.sender.typeCode       = CommunicationFunctionType.SND;
            In.sender.device         = new MCCI_MT000100UV01Device();
            In.sender.device.classCode = EntityClassDevice.DEV;
            In.sender.device.determinerCode = "INSTANCE";

            II CRSD       = new II();
            CRSD.root     = FacilityName;
            In.sender.device.id = new II[] { CRSD };

            In.controlActProcess            = new PRPA_IN201309UV02QUQI_MT021001UV01ControlActProcess();
            In.controlActProcess.classCode  = ActClassControlAct.CACT;
            In.controlActProcess.moodCode   = x_ActMoodIntentEvent.EVN;
            In.controlActProcess.code       = new CD();
            In.controlActProcess.code.code          = "PRPA_TE201309UV02";
            In.controlActProcess.code.codeSystem    = "2.16.840.1.113883.1.6";

            QUQI_MT021001UV01AuthorOrPerformer _AuthorTarget = new QUQI_MT021001UV01AuthorOrPerformer();
            _AuthorTarget.typeCode                   = x_ParticipationAuthorPerformer.AUT;
            COCT_MT090100UV01AssignedPerson _Author  = new COCT_MT090100UV01AssignedPerson();
            _Author.classCode                        = "ASSIGNED";
            II _ID                                   = new II();
            _ID.root                                 = "1.2.840.114350.1.13.99997.2.7766";
            _ID.extension                            = "USR5568";
            _Author.id                               = new II[] { _ID };
            _AuthorTarget.Item                       = _Author;
            In.controlActProcess.authorOrPerformer   = new QUQI_MT021001UV01AuthorOrPerformer[] { _AuthorTarget };

            II QueryByParameter = new II();
            QueryByParameter.root = "1.2.840.114350.1.13.99999.4567.34";
            QueryByParameter.extension = "33452";
            In.controlActProcess.queryByParameter = new PRPA_MT201307UV02QueryByParameter();
            In.controlActProcess.queryByParameter.queryId = QueryByParameter;

            In.controlActProcess.queryByParameter.statusCode  = new CS();
            In.controlActProcess.queryByParameter.statusCode.code = "new";

            In.controlActProcess.queryByParameter.responsePriorityCode      = new CS();
            In.controlActProcess.queryByParameter.responsePriorityCode.code = "I";

            // CurrentInfo must not be null. Its root, extension and root name become the single
            // patient identifier searched for.
            PRPA_MT201307UV02PatientIdentifier _PIX = new PRPA_MT201307UV02PatientIdentifier();
            _PIX.value                       = new II[1];
            _PIX.value[0]                            = new II();
            _PIX.value[0].root             = CurrentInfo.ID_Root;
            _PIX.value[0].extension             = CurrentInfo.ID_Extension;
            _PIX.value[0].assigningAuthorityName = CurrentInfo.ID_Root_Name;
            
            ST _PIXsemanticsText = new ST();
            _PIXsemanticsText.Text = new string[] { "Patient.id" };
            _PIX.semanticsText     = _PIXsemanticsText;
            
            In.controlActProcess.queryByParameter.parameterList = new PRPA_MT201307UV02ParameterList();
            In.controlActProcess.queryByParameter.parameterList.patientIdentifier = new PRPA_MT201307UV02PatientIdentifier[] { _PIX };

            // Adds one DataSource per requested root, each holding one II with only a root. For
            // example, ["R1","R2"] gives two entries, while null or an empty list leaves
            // dataSource unset.
            if (WantedRoot != null && RequestedRoot.Count > 0)
            {
                In.controlActProcess.queryByParameter.parameterList.dataSource = new PRPA_MT201307UV02DataSource[RequestedRoot.Count];
                for (int iD = 0; iD < RequestedRoot.Count; iD = iD + 1)
                {
                    PRPA_MT201307UV02DataSource _DataSource = new PRPA_MT201307UV02DataSource();
                    II _DataSourceItem     = new II();
                    _DataSourceItem.root   = RequestedRoot[iD];
                    _DataSource.value      = new II[] { _DataSourceItem };
                    ST _semanticsText      = new ST();
                    _semanticsText.Text    = new string[] { "DataSource.id" };
                    _DataSource.semanticsText = _semanticsText;
                    In.controlActProcess.queryByParameter.parameterList.dataSource[iD] = _DataSource;
                }
            }

            return In;
        }

        #region Static Cache

        /// <summary>
        /// The root is normalized first. For example, ("123^^^&amp;A&amp;ISO", "B") gives
        /// "123^^^&amp;A&amp;ISO==&gt;&amp;B&amp;ISO".
        /// </summary>
        private static string GetCacheForward(string CompositeId, string Root)
        {
            return CompositeId + "==>" + GetCachePointer(Root);
        }

        /// <summary>
        /// For example, ("A", "123") gives "123^^^&amp;A&amp;ISO", the same form GetID must find in
        /// CurrentInfo.CompositeId for a cache hit.
        /// </summary>
        private static string GetCachePointer(string Root, string ID)
        {
            return ID + "^^^" + GetCachePointer(Root);
        }

        /// <summary>
        /// Normalizing is idempotent, so "A", "&amp;A" and "&amp;A&amp;ISO" all give
        /// "&amp;A&amp;ISO". This lets AddCache pass an already normalized root through
        /// GetCacheForward again. A null KeyPart throws on StartsWith.
        /// </summary>
        private static string GetCachePointer(string KeyPart)
        {
            if (!KeyPart.StartsWith("&"))
            {
                KeyPart = "&" + KeyPart;
            }

            if (!KeyPart.EndsWith("&ISO"))
            {
                KeyPart += "&ISO";
            }

            return KeyPart;
        }

        /// <summary>
        /// Stores the pair in both directions. AddCache("A","1","B","2") maps
        /// "1^^^&amp;A&amp;ISO==&gt;&amp;B&amp;ISO" to "2^^^&amp;B&amp;ISO" and
        /// "2^^^&amp;B&amp;ISO==&gt;&amp;A&amp;ISO" to "1^^^&amp;A&amp;ISO". Adding a pair again
        /// overwrites the entries through the indexer without throwing.
        /// </summary>
        public static void AddCache(string Root1, string ID1, string Root2, string ID2)
        {
            _Cache[GetCacheForward(GetCachePointer(Root1, ID1), GetCachePointer(Root2))] = GetCachePointer(Root2, ID2);
            _Cache[GetCacheForward(GetCachePointer(Root2, ID2), GetCachePointer(Root1))] = GetCachePointer(Root1, ID1);
        }

        #endregion

        #region GetID

        
        /// <summary>
        /// Wraps the raw id in an XdsPatient with only CompositeId set, then uses the single-root
        /// lookup.
        /// </summary>
        public static string GetID(XdsDomain Domain, string WantedRoot, string CurrentID)
        {
            XdsPatient _CurrentInfo = new XdsPatient();
            _CurrentInfo.CompositeId = CurrentID;
            return GetID(Domain, WantedRoot, _CurrentInfo);
        }

        
        /// <summary>
        /// When the patient is already in the wanted root, its own id is returned with no cache
        /// lookup or query. This also matches when both values are null.
        /// </summary>
        public static string GetID(XdsDomain Domain, string WantedRoot, XdsPatient CurrentInfo)
        {
            if (CurrentInfo.ID_Root == WantedRoot)
            {
                return CurrentInfo.CompositeId;
            }

            List<string> Requested;
            // A null or empty root turns into a null list, which means every root. The result is
            // then simply the first id in the reply.
            if (!string.IsNullOrEmpty(WantedRoot))
            {
                Requested = new List<string>();
                Requested.Add(WantedRoot);
            }
            else
            {
                Requested = null;
            }

            var _RV = GetID(Domain, Requested, CurrentInfo);
            if (_RV.Count > 0)
            {
                return _RV[0].CompositeId;
            }

            // An empty string means neither the cache nor the query found an id.
            return "";
        }

        /// <summary>
        /// This method will query a domain for therequested  patient id, caching value 
        /// is available.
        /// </summary>
        
        public static List<XdsPatient> GetID(XdsDomain Domain, IEnumerable<string> WantedRoot, XdsPatient CurrentInfo)
        {
            // Each requested root is looked up using CurrentInfo.CompositeId as it stands. A hit
            // copies CurrentInfo through Cast and replaces only its CompositeId with the cached
            // pointer.
            string key;
            List<XdsPatient> Result = new List<XdsPatient>();
            if (WantedRoot != null)
            {
                foreach (string iD in WantedRoot)
                {
                    key = GetCacheForward(CurrentInfo.CompositeId, iD);
                    if (!_Cache.ContainsKey(key))
                    {
                        continue;
                    }

                    XdsPatient P = CurrentInfo.Cast();
                    P.CompositeId = _Cache[key];
                    Result.Add(P);
                }
            }

            // Cached results are used only when every requested root hit. For example, roots [A,B]
            // with only A cached gives 1 ≠ 2, so both are queried and the A hit is dropped. A null
            // WantedRoot leaves Result empty, and && then skips Count() on null.
            if (Result.Count > 0 && Result.Count == WantedRoot.Count())
            {
                return Result;
            }

            // Query results are returned directly and are not added to _Cache.
            return ExtractQueryResult(Domain, WantedRoot, CurrentInfo);
        }

        #endregion
    }
}
