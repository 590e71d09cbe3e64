/*
 * Manages the licenses that gate the library's functions. It gathers licenses from the signing,
 * strong-name and standard key stores, drops expired ones, and picks a current license, which the
 * CurrentLicense getter loads lazily through GetLicense. Online activation, reactivation and
 * deactivation try a numbered series of license server URLs derived from LicenseServer. They stop
 * on success, on a refusal, or when the count runs out, and pass along the shared static proxy
 * credentials. Offline activation and the deletion methods work on stored keys directly, and host
 * code can supply its own storage for the license string through the StoreLicense and
 * RetrieveLicense events.
 */
#pragma warning disable 1591
namespace XdsObjects
{
    using System;
    using System.Collections.Generic;
    using System.IdentityModel;
    using System.IdentityModel.Selectors;
    using System.IdentityModel.Tokens;
    using System.Linq;
    using System.Security.Principal;
    using System.ServiceModel;
    using System.ServiceModel.Security;
    using System.Web.Services.Protocols;
    using System.Windows.Forms;

    using XdsObjects.Enums;
    using XdsObjects.ZenmeRen;

    using IdentityModel = Microsoft.IdentityModel.Claims;

    /// <summary>
    /// Instances are built only by the private constructor from a LicenseData record and keep a
    /// read-only snapshot of its fields; the static members hold process-wide settings and the
    /// selection logic.
    /// </summary>
    public class XdsLicense
    {
        public delegate string RetrieveLicenseHandler();

        public delegate bool StoreLicenseHandler(string LicenseToken);

        /// <summary>
        /// With several subscribers, invoking the event returns only the last handler's string, as
        /// with any multicast delegate; the string is expected to be the 64-character form that
        /// StoreLicenseEvent produces.
        /// </summary>
        public static event RetrieveLicenseHandler RetrieveLicense;

        public static event StoreLicenseHandler StoreLicense;

        /// <summary>
        /// Concatenates the token and location parts into one string for the host's StoreLicense
        /// handler and returns false when nobody has subscribed. RetrieveLicenseEvent splits the
        /// string again after 24 characters, so the two parts must total 64.
        /// </summary>
        internal static bool StoreLicenseEvent(string LicenceTokenString1, string LicenseLocationString2)
        {
            return (StoreLicense!=null)&&StoreLicense(LicenceTokenString1+LicenseLocationString2);
        }

        internal static bool RetrieveLicenseEvent(out string LicenceTokenString1, out string LicenseLocationString2)
        {
            string longString=null;
            if(RetrieveLicense!=null)longString=RetrieveLicense();
            // A missing handler or an empty result both fall through to the null outputs and a
            // false return.
            if(!string.IsNullOrEmpty(longString))
            {
                // Only the exact 64-character form is accepted: characters 0–23 become the token
                // and the remaining 40 become the location part; any other non-empty length throws
                // rather than returning false.
                if(longString.Length==0x40)
                {
                    LicenceTokenString1=longString.Substring(0, 24);
                    LicenseLocationString2=longString.Substring(24);
                }
                else
                {
                    throw new System.Exception("Length of token must be exactly 64 characters");
                }
                return true;
            }
            LicenceTokenString1=null;
            LicenseLocationString2=null;
            return false;
        }

        internal static ushort TypeFlagMask=0xFFF;

        internal string Location;

        /// <summary>
        /// Created once when the type initializes and shared by the whole process; the Dialog
        /// setter replaces it for everyone.
        /// </summary>
        private static LicenseDialog _dialog=new LicenseDialog();
        private static XdsLicense _current;

        private static string ServiceURL_=@"http://LicenseServer.vendor.example/LicenseService.asmx";
        /// <summary>
        /// A server count of 3 means LicenseServerURL_bump is called with indexes 0, 1 and 2 by the
        /// activation loops; 14 is only the initial value exposed through ExpiryWarningDays.
        /// </summary>
        private static int _licenseServerCount_=3, _expiryWarningDays_=14;
        /// <summary>
        /// Hours, minutes, seconds: the default period is one minute.
        /// </summary>
        private static TimeSpan _expiryWarningPeriod_=new TimeSpan(0, 1, 0);
        private static List<XdsLicense> _installedLicenses;

        private static string _ProxyDomain;
        private static string _ProxyPassword;
        private static string _ProxyUsername;

        public static LicenseDialog Dialog { get { return _dialog; } set { _dialog=value; } }

        public static int LicenseServerCount { get { return _licenseServerCount_; } set { _licenseServerCount_=value; } }

        public static string LicenseServer { get { return ServiceURL_; } set { ServiceURL_=value; } }

        /// <summary>
        /// Builds the URL for one server in the retry series by inserting serverIndex+1 just before
        /// the first dot of LicenseServer. For example, "host.domain/path" with index 0 gives
        /// "host1.domain/path", and index 2 gives "host3.domain/path". A LicenseServerCount of zero
        /// turns this off and returns LicenseServer unchanged.
        /// </summary>
        internal static string LicenseServerURL_bump(int serverIndex)
        {
            if(LicenseServerCount==0)
            {
                return LicenseServer;
            }
            var baseDomain=LicenseServer.IndexOf('.');
            string childDomain=LicenseServer.Substring(0, baseDomain);
            var decimalPart=serverIndex+1;
            var licServer=childDomain+decimalPart.ToString()+LicenseServer.Substring(baseDomain);
            return licServer;
        }

        public static int ExpiryWarningDays { get { return _expiryWarningDays_; } set { _expiryWarningDays_=value; } }

        public static XdsLicense CurrentLicense
        {
            get
            {
                // Loaded only on first read; after DeleteAllLicenses resets it to null, the next
                // read searches the installed licenses again.
                if(_current==null)
                {
                    CurrentLicense_(GetLicense());
                }
                return _current;
            }
            set
            {
                CurrentLicense_(value);
            }
        }

        public static TimeSpan ExpiryWarningPeriod
        {
            get
            {
                return _expiryWarningPeriod_;
            }
            set
            {
                _expiryWarningPeriod_=value;
            }
        }

        /// <summary>
        /// Logs only when a license is set, so clearing the current license leaves no log entry.
        /// </summary>
        private static void CurrentLicense_(XdsLicense current)
        {
            _current=current;
            if(current!=null)
            {
                globals.XdsLog(LogLevel.Information, "Current License is now: "+(_current==null?"NULL":_current.ToString()));
            }
        }

        /// <summary>
        /// Rebuilt from the key stores on every read, so each access re-reads storage and re-checks
        /// expiry. Sources are tried in priority order: signing keys first, then strong-name keys
        /// only if none were found and LicenseKeyMode is 0, then standard keys only if the list is
        /// still empty.
        /// </summary>
        public static XdsLicense[] InstalledLicenses
        {
            get
            {
                // getAllLicensesFromAssembly appends to this shared static list, so it has to be
                // recreated before the first call, or licenses from an earlier read would be
                // counted again.
                _installedLicenses=new List<XdsLicense>();
                getAllLicensesFromAssembly(SigningLicenseData.ReadAll(), "Signing");
                _installedLicenses=getAllLicensesFromList(_installedLicenses).ToList();
                if (_installedLicenses.Count == 0 && XdsGlobal.LicenseKeyMode == 0)
                {
                    getAllLicensesFromAssembly(StrongNameLicenseData.ReadAll(), "Strong Name");
                }
                _installedLicenses = getAllLicensesFromList(_installedLicenses).ToList();
                if (_installedLicenses.Count == 0)
                {
                    getAllLicensesFromAssembly(StandardLicenseData.ReadAll(), "Standard");
                }
                return _installedLicenses.ToArray();
            }
        }

        /// <summary>
        /// Wraps each stored record in an XdsLicense tagged with the source label, logging and
        /// keeping only those whose expiry is not yet past.
        /// </summary>
        private static void getAllLicensesFromAssembly(IEnumerable<LicenseData> keys, string keyType)
        {
            foreach(var a in keys)
            {
                var l=new XdsLicense(a, keyType);
                if(l.Expiry>=DateTime.Now)
                {
                    globals.XdsLog(keyType, l.Expiry+", "+l.AllowedFunctions);
                    _installedLicenses.Add(l);
                }
            }
        }

        /// <summary>
        /// Picks the unexpired license with the latest expiry. OrderBy is stable, so on equal
        /// expiries the one listed last by InstalledLicenses wins; it returns null when nothing
        /// valid is installed.
        /// </summary>
        public static XdsLicense GetLicense()
        {
            var lics=getAllLicensesFromList(InstalledLicenses);
            if(lics.Count()==0)
            {
                return null;
            }
            return lics.OrderBy(c => c.Expiry).Last();
        }

        /// <summary>
        /// Returns a new list of the non-null entries whose expiry is now or later, leaving the
        /// input untouched; the same filter runs again here even on licenses already checked when
        /// they were read.
        /// </summary>
        internal static IEnumerable<XdsLicense> getAllLicensesFromList(IEnumerable<XdsLicense> originalXdsLicenses)
        {
            var defaultXdsLicenses=new List<XdsLicense>();
            XdsLicense xdsLicense;
            var XdsLicencesArray=originalXdsLicenses.ToArray().Clone() as XdsLicense[];
            int order=0;
            while(true)
            {
                if(order>=XdsLicencesArray.Length)
                    break;
                xdsLicense=XdsLicencesArray[order];
                if(xdsLicense!=null&&xdsLicense.Expiry>=DateTime.Now)
                {
                    defaultXdsLicenses.Add(xdsLicense);
                }
                ++order;
            }
            return defaultXdsLicenses;
        }

        /// <summary>
        /// Returns the first installed license whose flags contain every requested bit. A license
        /// allowing A|B matches a request for A, but not one for A|C; a request of no bits matches
        /// the first valid license.
        /// </summary>
        public static XdsLicense GetLicense(LicensedFunctions Functions)
        {
            foreach(var current in getAllLicensesFromList(InstalledLicenses))
            {
                if((current.AllowedFunctions&Functions)==Functions)
                {
                    return current;
                }
            }
            return null;
        }

        /// <summary>
        /// Evaluated on each access, calling CreateWebService every time rather than caching a
        /// client.
        /// </summary>
        public static SoapHttpClientProtocol WebService => StandardLicenseData.CreateWebService();

        public static XdsLicense ActivateOnLine(string AuthorisationString, string CustomerInfo1, string CustomerInfo2, out string Result)
        {
            // A first-time online activation has no original license, so an empty string is passed
            // along with the plain online method.
            return ActivateOnLine(AuthorisationString, "", CustomerInfo1, CustomerInfo2, out Result, LicenseActivationMethod.Online_SourceCode);
        }

        /// <summary>
        /// Removes every installed license locally and then tells the license servers which tokens
        /// were dropped.
        /// </summary>
        public static string DeactivateOnline(string CustomerInfor1, string CustomerInfor2)
        {
            if(Enumerable.Count(InstalledLicenses)==0)
            {
                return "No License Found";
            }
            int serverIndex=0;
            var status=StandardLicenseData.ActivationStatus.Refused;
            var activationCodesToDelete=new List<string>();
            var licenses=InstalledLicenses;
            // Local keys are deleted before any server is contacted, so they are gone even when
            // every server call fails.
            for(var i=0; i<licenses.Length; i++)
            {
                var l=licenses[i];
                var activationCode=l.LicenseToken;
                l.Delete();
                activationCodesToDelete.Add(activationCode);
            }
            // Tries servers 0, 1, 2 and so on until one reports Success. A Refused status stops at
            // once, since another server is not tried after a refusal. With LicenseServerCount 0
            // the loop runs once against the unchanged LicenseServer URL, then serverIndex 1 >= 0
            // ends it.
            while(true)
            {
                status=StandardLicenseData.DeactivateOnline(activationCodesToDelete, CustomerInfor1, CustomerInfor2, ProxyUsername, ProxyPassword, ProxyDomain,
                    LicenseServerURL_bump(serverIndex));
                if(status==StandardLicenseData.ActivationStatus.Success)
                {
                    return "Licenses have been successfully deleted";
                }
                serverIndex++;
                if(serverIndex>=LicenseServerCount||status==StandardLicenseData.ActivationStatus.Refused)
                {
                    break;
                }
            }
            return "Error deleting XdsObjects - Status: "+status.ToString();
        }

        public static XdsLicense ReactivateOnLine(string AuthorisationString, string OriginalLicense, string CustomerInfo1, string CustomerInfo2,
            out string Result)
        {
            if(string.IsNullOrEmpty(OriginalLicense))
            {
                throw new Exception("OriginalLicense cannot be null");
            }
            return ActivateOnLine(AuthorisationString, OriginalLicense, CustomerInfo1, CustomerInfo2, out Result, LicenseActivationMethod.ReActivateOnline_SourceCode);
        }

        /// <summary>
        /// Shared by activation and reactivation. An authorisation string that already has stored
        /// data is reused without contacting a server; otherwise servers are tried in order, and
        /// Result holds the message from the last attempt.
        /// </summary>
        internal static XdsLicense ActivateOnLine(string AuthorisationString, string OriginalLicense, string CustomerInfo1, string CustomerInfo2,
            out string Result, LicenseActivationMethod method)
        {
            XdsLicense xdsLicense=null;
            string message="";
            var licenseData=StandardLicenseData.FindExisting(AuthorisationString);
            if(licenseData!=null)
            {
                Result="Already activated using this Authorization String";
                xdsLicense=new XdsLicense(licenseData, "Standard");
            }
            else
            {
                int serverIndex=0;
                StandardLicenseData.ActivationStatus status;
                // A do-while, so at least one server is contacted even when LicenseServerCount is
                // 0; it stops on the first returned data, after the last server, or on a Refused
                // status.
                do
                {
                    licenseData=StandardLicenseData.ActivateOnLine(AuthorisationString, OriginalLicense, CustomerInfo1, CustomerInfo2,
                        LicenseServerURL_bump(serverIndex), out Result, out message, ProxyUsername, ProxyPassword, ProxyDomain, out status, method);
                    if(licenseData!=null)
                    {
                        xdsLicense=new XdsLicense(licenseData, "Standard");
                    }
                    serverIndex++;
                }while(licenseData==null&&serverIndex<LicenseServerCount&&status!=StandardLicenseData.ActivationStatus.Refused);
            }
            // A successful or reused activation becomes the process-wide current license.
            if(xdsLicense!=null)
            {
                CurrentLicense=xdsLicense;
            }
            return xdsLicense;
        }

        public static string ProxyDomain { get { return _ProxyDomain; } set { _ProxyDomain=value; } }

        /// <summary>
        /// Write-only outside this class; the private getter exists so the server calls here can
        /// pass the password on.
        /// </summary>
        public static string ProxyPassword { private get { return _ProxyPassword; } set { _ProxyPassword=value; } }

        public static string ProxyUsername { get { return _ProxyUsername; } set { _ProxyUsername=value; } }

        /// <summary>
        /// Works like the online path but turns a token obtained elsewhere into stored license
        /// data, with no server loop; an authorisation string that is already stored returns the
        /// existing license.
        /// </summary>
        public static XdsLicense ActivateOffLine(string AuthorisationString, string LicenseToken , out string Result)
        {
            XdsLicense xdsLicense=null;
            var accessRights=StandardLicenseData.FindExisting(AuthorisationString);
            if(accessRights!=null)
            {
                Result="Already activated using this Authorization String";
                xdsLicense=new XdsLicense(accessRights, "Standard");
            }
            else
            {
                accessRights=StandardLicenseData.ActivateOffLine(AuthorisationString, LicenseToken, out Result);
                if(accessRights!=null)
                {
                    xdsLicense=new XdsLicense(accessRights, "Standard");
                }
            }
            if(xdsLicense!=null)
            {
                CurrentLicense=xdsLicense;
            }
            return xdsLicense;
        }

        /// <summary>
        /// Clears the standard license keys from both the machine-wide and per-user registry hives
        /// and from each sub-key location, then drops the cached current license so the next read
        /// searches again.
        /// </summary>
        public static void DeleteAllLicenses()
        {
            StandardLicenseData.DeleteKeys(Microsoft.Win32.Registry.LocalMachine);
            StandardLicenseData.DeleteKeys(Microsoft.Win32.Registry.CurrentUser);
            StandardLicenseData.DeleteSubKeys(LicenseData.KeyLocations());
            StandardLicenseData.DeleteSubKeys(StandardLicenseData.SubKeyLocations());
            CurrentLicense_(null);
        }

        /// <summary>
        /// Location records the source label the caller chose ("Signing", "Strong Name" or
        /// "Standard"), while _keyType comes from the stored data itself.
        /// </summary>
        private XdsLicense(LicenseData licenseData, string keyType)
        {
            licenseData.ReadFields(out _keyName, out _authorisationId, out _licenseId, out _licenseToken, out _allowedFunctions,
                out _licenseType, out _expiry, out _start, out _keyType, out _keyData);
            Location=keyType;
        }

        /// <summary>
        /// Gives one line such as "Type = …, Functions = …, ID = 12,34, Expiry = &lt;date&gt;
        /// &lt;time&gt;, Source = Standard", built from the snapshot fields.
        /// </summary>
        public override string ToString()
        {
            string text="Type = "+LicenseType.ToString()+", ";
            text=text+"Functions = "+AllowedFunctions.ToString()+", ";
            text=text+"ID = "+AuthorisationID.ToString()+","+LicenseID.ToString()+", ";
            text=text+"Expiry = "+Expiry.ToShortDateString()+" "+Expiry.ToShortTimeString()+", ";
            text=text+"Source = "+Location;
            return text;
        }

        /// <summary>
        /// Reads the values again from their source for this license's key type instead of
        /// returning the cached fields: a standard license re-parses its token, a strong-name
        /// license is rebuilt from LicenseID, and signing data is read afresh.
        /// </summary>
        internal void ReadStoredDetails(out LicenseTypes licenseType, out LicensedFunctions allowedFunctions, out DateTime expiry, out DateTime start,
            out LicenseKeyType keyType)
        {
            LicenseData licenseData=null;
            switch(_keyType)
            {
                case LicenseKeyType.Standard:
                    licenseData=StandardLicenseData.FromToken(LicenseToken, "", true);
                    break;
                case LicenseKeyType.StrongName:
                    licenseData=new StrongNameLicenseData(LicenseID);
                    break;
                case LicenseKeyType.Signing:
                    licenseData=new SigningLicenseData();
                    break;
            }
            licenseType=licenseData.GetLicenseType();
            allowedFunctions=licenseData.GetAllowedFunctions();
            start=licenseData.Start;
            expiry=licenseData.Expiry;
            keyType=_keyType;
        }

        public bool IsStrongName => _keyType==LicenseKeyType.StrongName;

        /// <summary>
        /// Removes only the registry entries named by this license's key name, in both hives and
        /// every key location; it does not clear CurrentLicense, even if that is this license.
        /// </summary>
        public void Delete()
        {
            StandardLicenseData.DeleteKeys(Microsoft.Win32.Registry.LocalMachine, _keyName);
            StandardLicenseData.DeleteKeys(Microsoft.Win32.Registry.CurrentUser, _keyName);
            string[] fields=LicenseData.KeyLocations();
            int xdsLicenseField=0;
            while(true)
            {
                if(xdsLicenseField>=fields.Length)
                    break;
                StandardLicenseData.DeleteSubKeys(fields[xdsLicenseField], _keyName);
                xdsLicenseField++;
            }
        }

        public string LicenseToken { get { return _licenseToken; } }

        public int AuthorisationID { get { return _authorisationId; } }

        public int LicenseID { get { return _licenseId; } }

        /// <summary>
        /// Computed by LicenseData on each read; it is not tied to any particular license.
        /// </summary>
        public static string MachineID { get { return LicenseData.GetMachineId(); } }

        public LicensedFunctions AllowedFunctions { get { return _allowedFunctions; } }

        public LicenseTypes LicenseType { get { return _licenseType; } }

        public DateTime Expiry { get { return _expiry; } }

        public DateTime Start { get { return _start; } }

        /// <summary>
        /// The fields below are filled once by the constructor through ReadFields and are only read
        /// afterwards.
        /// </summary>
        private string _licenseToken;

        private string _keyName;

        private ushort _authorisationId;

        private ushort _licenseId;

        private LicensedFunctions _allowedFunctions;

        private LicenseTypes _licenseType;

        internal DateTime _expiry;

        internal DateTime _start;

        private LicenseKeyType _keyType;

        private byte[] _keyData;
    }
}
#pragma warning restore 1591
