/*
 * Manages software licenses: it gathers licenses from three stores, picks an unexpired one as the
 * process-wide current license, and activates new licenses online or offline. InstalledLicenses
 * builds XdsLicense snapshots from strong-name, token and XdsObjectsLic stores, and GetLicense
 * filters out expired ones. CurrentLicense caches the chosen license in static state, loading it
 * on first read and replacing it after a successful activation. Activation first checks for an
 * existing token with the same authorisation string, then either tries numbered license servers in
 * turn or stores a supplied token. The static a overloads pass raw token strings to and from the
 * host's RetrieveLicense and StoreLicense handlers.
 */
namespace XdsObjects
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Web.Services.Protocols;
    using Microsoft.Win32;
    using XdsObjects;
    using XdsObjects.Enums;

    /// <summary>
    /// Each instance is a snapshot of one stored license, copied at construction, so later changes
    /// to the store are not reflected until InstalledLicenses is read again.
    /// </summary>
    public class XdsLicense
    {
        internal static ushort c = 0xfff;
        private static LicenseDialog dialog = new LicenseDialog();
        /// <summary>
        /// Null means no license is selected yet, so the next CurrentLicense read scans the stores
        /// again.
        /// </summary>
        private static XdsLicense currentLicense = null;
        private static string licenseServer = "http://LicenseServer.licensing.example/LicenseService.asmx";
        /// <summary>
        /// Number of numbered server addresses ActivateOnLine tries; with 0, a(int) returns
        /// LicenseServer unchanged.
        /// </summary>
        private static int licenseServerCount = 3;
        private static int expiryWarningDays = 14;
        private static TimeSpan expiryWarningPeriod = new TimeSpan(0, 1, 0);
        private static string proxyUsername;
        private static string proxyPassword;
        private static string proxyDomain;
        private string licenseToken;
        private string storageKey;
        private ushort authorisationId;
        private ushort licenseId;
        private XdsObjects.Enums.LicensedFunctions allowedFunctions;
        private XdsObjects.Enums.LicenseTypes licenseType;
        /// <summary>
        /// Expiry returns s and Start returns t; both are filled by GetLicenseDetails in the
        /// constructor.
        /// </summary>
        internal DateTime s;
        internal DateTime t;
        /// <summary>
        /// Selects which store a(out ...) re-reads the details from, and is compared in
        /// IsStrongName.
        /// </summary>
        private n source;
        private byte[] data;

        public static event RetrieveLicenseHandler RetrieveLicense;

        public static event StoreLicenseHandler StoreLicense;

        /// <summary>
        /// Returns false when no StoreLicense handler is attached; with several handlers, only the
        /// last one's result is returned.
        /// </summary>
        internal static  bool a(string header, string body)
        {
            return ((StoreLicense != null) && StoreLicense(header + body));
        }

        /// <summary>
        /// Gets a token from the host's RetrieveLicense handler and splits it; false means either
        /// no handler or an empty token.
        /// </summary>
        internal static  bool a(out string header, out string body)
        {
            if (RetrieveLicense == null)
            {
                header = null;
                body = null;
                return false;
            }
            string token = RetrieveLicense();
            if (string.IsNullOrEmpty(token))
            {
                header = null;
                body = null;
                return false;
            }
            // Any non-empty token must be exactly 64 characters, so a wrong length throws instead
            // of returning false.
            if (token.Length != 0x40)
            {
                throw new Exception("Length of token must be exactly 64 characters");
            }
            // Splits into a 24-character header and a 40-character body, the reverse of the
            // concatenation in the StoreLicense wrapper above.
            header = token.Substring(0, 0x18);
            body = token.Substring(0x18);
            return true;
        }

        /// <summary>
        /// Copies every detail out of the store object, so the instance keeps no reference to it.
        /// </summary>
        private  XdsLicense(MachineIdManager stored)
        {
            stored.GetLicenseDetails(out this.storageKey, out this.authorisationId, out this.licenseId, out this.licenseToken, out this.allowedFunctions, out this.licenseType, out this.s, out this.t, out this.source, out this.data);
        }

        /// <summary>
        /// Produces text such as "Type = X, Functions = Y, ID = 5,7, Expiry = " followed by the
        /// short date and time; ID lists the authorisation ID, then the license ID.
        /// </summary>
        public override   string ToString()
        {
            string str = "Type = " + this.LicenseType.ToString() + ", ";
            return (string.Concat(new object[] { (str + "Functions = " + this.AllowedFunctions.ToString() + ", ") + "ID = ", this.AuthorisationID, ",", this.LicenseID, ", " }) + "Expiry = " + this.Expiry.ToShortDateString() + " " + this.Expiry.ToShortTimeString());
        }

        /// <summary>
        /// Re-reads type, functions and dates from a freshly built store object chosen by source,
        /// rather than from the fields cached at construction.
        /// </summary>
        internal  void a(out LicenseTypes type, out LicensedFunctions functions, out DateTime start, out DateTime expiry, out n kind)
        {
            MachineIdManager stored = null;
            // A source value outside the three cases leaves stored null, and the reads below then
            // throw NullReferenceException.
            switch (this.source)
            {
                case n.a:
                    stored = TokenLicense.Create(this.LicenseToken, "", true);
                    break;

                case n.b:
                    stored = new StrongNameLicence(this.LicenseID);
                    break;

                case n.c:
                    stored = new XdsObjectsLic();
                    break;
            }
            type = stored.LicenseType;
            functions = stored.Functions;
            start = stored.StartDate;
            expiry = stored.ExpiryDate;
            kind = this.source;
        }

        public static  LicenseDialog Dialog
        {
            get
            {
                return dialog;
            }
            set
            {
                dialog = value;
            }
        }

        public static  int LicenseServerCount
        {
            get
            {
                return licenseServerCount;
            }
            set
            {
                licenseServerCount = value;
            }
        }

        public static  string LicenseServer
        {
            get
            {
                return licenseServer;
            }
            set
            {
                licenseServer = value;
            }
        }

        /// <summary>
        /// Builds the address for a server index by inserting index+1 before the first dot: for
        /// LicenseServer "x.y", index 0 gives "x1.y" and index 2 gives "x3.y".
        /// </summary>
        internal static  string a(int serverIndex)
        {
            if (LicenseServerCount == 0)
            {
                return LicenseServer;
            }
            // LicenseServer must contain a dot when LicenseServerCount is non-zero; otherwise
            // IndexOf returns -1 and Substring throws.
            int index = LicenseServer.IndexOf('.');
            return (LicenseServer.Substring(0, index) + ((serverIndex + 1).ToString() + LicenseServer.Substring(index)));
        }

        public static  int ExpiryWarningDays
        {
            get
            {
                return expiryWarningDays;
            }
            set
            {
                expiryWarningDays = value;
            }
        }

        /// <summary>
        /// Loads lazily; if no unexpired license exists, this stays null and each later read scans
        /// again.
        /// </summary>
        public static  XdsLicense CurrentLicense
        {
            get
            {
                if (currentLicense == null)
                {
                    SetLicense(GetLicense());
                }
                return currentLicense;
            }
            set
            {
                SetLicense(value);
            }
        }

        public static  TimeSpan ExpiryWarningPeriod
        {
            get
            {
                return expiryWarningPeriod;
            }
            set
            {
                expiryWarningPeriod = value;
            }
        }

        /// <summary>
        /// Logs only when a license is set, so clearing the license with null is not logged.
        /// </summary>
        private static  void SetLicense(XdsLicense license)
        {
            currentLicense = license;
            if (license != null)
            {
                Logger.Write(LogLevel.Information, "Current License is now: " + ((currentLicense == null) ? "NULL" : currentLicense.ToString()));
            }
        }

        /// <summary>
        /// The list is rebuilt from all three stores on every read, in the order strong name,
        /// token, XdsObjectsLic; GetLicense relies on that order for priority.
        /// </summary>
        public static  XdsLicense[] InstalledLicenses
        {
            get
            {
                List<MachineIdManager> list = StrongNameLicence.GetLicences();
                list.AddRange(TokenLicense.FindAll());
                list.AddRange(XdsObjectsLic.GetLics());
                List<XdsLicense> list2 = new List<XdsLicense>();
                foreach (MachineIdManager current in list)
                {
                    list2.Add(new XdsLicense(current));
                }
                return list2.ToArray();
            }
        }

        /// <summary>
        /// Returns the first unexpired license in InstalledLicenses order, or null if there is
        /// none.
        /// </summary>
        public static  XdsLicense GetLicense()
        {
            XdsLicense[] licenseArray = a(InstalledLicenses);
            if (licenseArray.Length == 0)
            {
                return null;
            }
            return licenseArray[0];
        }

        /// <summary>
        /// Keeps the input order and drops licenses whose Expiry is already past; a license
        /// expiring exactly now is kept.
        /// </summary>
        internal static  XdsLicense[] a(XdsLicense[] licenses)
        {
            ArrayList list = new ArrayList();
            foreach (XdsLicense license in licenses)
            {
                if (license.Expiry >= DateTime.Now)
                {
                    list.Add(license);
                }
            }
            return (list.ToArray(typeof(XdsLicense)) as XdsLicense[]);
        }

        /// <summary>
        /// Returns the first unexpired license whose flags include every requested flag; passing no
        /// flags matches any unexpired license.
        /// </summary>
        public static  XdsLicense GetLicense(XdsObjects.Enums.LicensedFunctions Functions)
        {
            XdsLicense[] licenseArray = a(InstalledLicenses);
            foreach (XdsLicense license in licenseArray)
            {
                // Requires all requested bits: with Functions = A|B, a license holding only A
                // fails, and one holding A|B|C passes.
                if ((license.AllowedFunctions & Functions) == Functions)
                {
                    return license;
                }
            }
            return null;
        }

        public static  SoapHttpClientProtocol WebService
        {
            get
            {
                return TokenLicense.Service;
            }
        }

        /// <summary>
        /// On success the result also becomes CurrentLicense; Result carries the text from the
        /// store lookup or from the last server tried.
        /// </summary>
        public static  XdsLicense ActivateOnLine(string AuthorisationString, string CustomerInfo1, string CustomerInfo2, out string Result)
        {
            XdsLicense license = null;
            string message = "";
            // An existing token for this authorisation string is reused, and no server is
            // contacted.
            TokenLicense activation = TokenLicense.Find(AuthorisationString);
            if (activation != null)
            {
                Result = "Already activated using this Authorization String";
                license = new XdsLicense(activation);
            }
            else
            {
                int server = 0;
                TokenLicense.ActivationStatus status;
                // Tries server indexes 0, 1, … in turn and stops at the first success, at a
                // Refused status, or after LicenseServerCount attempts; the do loop always runs
                // once, so a count of 0 still tries LicenseServer unchanged.
                do
                {
                    string serverAddress = a(server);
                    activation = TokenLicense.Activate(AuthorisationString, "", CustomerInfo1, CustomerInfo2, serverAddress, out Result, out message, proxyUsername, proxyPassword, proxyDomain, out status, ZenmeRen.LicenseActivationMethod.Online);
                    if (activation != null)
                    {
                        license = new XdsLicense(activation);
                    }
                    server++;
                }
                while ((server < LicenseServerCount) && (activation == null) && (status != TokenLicense.ActivationStatus.Refused));
            }
            if (license != null)
            {
                CurrentLicense = license;
            }
            return license;
        }

        public static  string ProxyDomain
        {
            get
            {
                return proxyDomain;
            }
            set
            {
                proxyDomain = value;
            }
        }

        /// <summary>
        /// Write-only; the value is only passed to TokenLicense.Activate during online activation.
        /// </summary>
        public static  string ProxyPassword
        {
            set
            {
                proxyPassword = value;
            }
        }

        public static  string ProxyUsername
        {
            get
            {
                return proxyUsername;
            }
            set
            {
                proxyUsername = value;
            }
        }

        /// <summary>
        /// Offline counterpart of ActivateOnLine: instead of contacting a server, it stores a token
        /// that was obtained separately.
        /// </summary>
        public static  XdsLicense ActivateOffLine(string AuthorisationString, string LicenseToken, out string Result)
        {
            XdsLicense license = null;
            // A token already stored under this authorisation string is used, and the supplied
            // LicenseToken is ignored.
            TokenLicense activation = TokenLicense.Find(AuthorisationString);
            if (activation != null)
            {
                Result = "Already activated using this Authorization String";
                license = new XdsLicense(activation);
            }
            else if ((activation = TokenLicense.Store(AuthorisationString, LicenseToken, out Result)) != null)
            {
                license = new XdsLicense(activation);
            }
            if (license != null)
            {
                CurrentLicense = license;
            }
            return license;
        }

        /// <summary>
        /// Clears token entries from both registry hives and both sets of license files.
        /// </summary>
        public static  void DeleteAllLicenses()
        {
            TokenLicense.RemoveAll(Registry.LocalMachine);
            TokenLicense.RemoveAll(Registry.CurrentUser);
            TokenLicense.ClearFiles(MachineIdManager.LicenseFilePaths);
            TokenLicense.ClearFiles(TokenLicense.LicenseFiles);
            // Clears the cache so the next CurrentLicense read scans the stores again.
            SetLicense(null);
        }

        public   bool IsStrongName
        {
            get
            {
                return (this.source == n.b);
            }
        }

        /// <summary>
        /// Removes this license's entry from both registry hives and from every license file that
        /// exists; currentLicense is not cleared here.
        /// </summary>
        public   void Delete()
        {
            TokenLicense.Remove(Registry.LocalMachine, this.storageKey);
            TokenLicense.Remove(Registry.CurrentUser, this.storageKey);
            foreach (string path in MachineIdManager.LicenseFilePaths)
                if (System.IO.File.Exists(path))
                    TokenLicense.RemoveFromFile(path, this.storageKey);
        }

        public   string LicenseToken
        {
            get
            {
                return this.licenseToken;
            }
        }

        public   int AuthorisationID
        {
            get
            {
                return this.authorisationId;
            }
        }

        public   int LicenseID
        {
            get
            {
                return this.licenseId;
            }
        }

        public static  string MachineID
        {
            get
            {
                return MachineIdManager.MachineId;
            }
        }

        public   XdsObjects.Enums.LicensedFunctions AllowedFunctions
        {
            get
            {
                return this.allowedFunctions;
            }
        }

        public   XdsObjects.Enums.LicenseTypes LicenseType
        {
            get
            {
                return this.licenseType;
            }
        }

        public   DateTime Expiry
        {
            get
            {
                return this.s;
            }
        }

        public   DateTime Start
        {
            get
            {
                return this.t;
            }
        }

        public delegate  string RetrieveLicenseHandler();

        public delegate  bool StoreLicenseHandler(string LicenseToken);
    }
}
