/*
 * Keeps process-wide static license settings and exposes each installed license as an immutable
 * XdsLicense filled from an ao object by the private constructor. InstalledLicenses rebuilds its
 * list on every read from three sources in turn, consulting a later source only while the list is
 * still empty; GetLicense and CurrentLicense both build on that list. Online activation and
 * deactivation walk numbered server URLs derived from LicenseServer, stopping on success, on a
 * refusal, or after LicenseServerCount attempts. Hosts can take over token storage through the
 * RetrieveLicense and StoreLicense events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services.Protocols;
using Microsoft.Win32;
using XdsObjects.Enums;
using XdsObjects.ZenmeRen;



namespace XdsObjects {
	public class XdsLicense {
		#region Private Constants

		private const string DefaultLicenseServerURL = "http://LicenseServer.licensing.example/LicenseService.asmx";
		private const int DefaultLicenseServerCount = 3;
		private const int DefaultExpiryWarningDays = 14;
		#endregion

		#region Private Variables

		private static LicenseDialog DefaultLicenseDialog = new LicenseDialog();
		private static XdsLicense CurrentLicenseReal = null;
		private static string DefaultLicenseServer = DefaultLicenseServerURL;
		private static int DefaultLicenseServerCountReal = DefaultLicenseServerCount;
		private static int DefaultExpiryDays = DefaultExpiryWarningDays;
		/// <summary>
		/// One minute (hours, minutes, seconds); this is separate from ExpiryWarningDays and is not
		/// derived from it.
		/// </summary>
		private static TimeSpan DefaultExpiryWarningPeriodReal = new TimeSpan(0, 1, 0);
		private static List<XdsLicense> InstalledLicensesReal = new List<XdsLicense>();

		#endregion

		#region Public events

		public delegate string RetrieveLicenseHandler();
		public delegate bool StoreLicenseHandler(string LicenseToken);

		public static event RetrieveLicenseHandler RetrieveLicense = null;
		public static event StoreLicenseHandler StoreLicense = null;

		#endregion

		#region Internal CalldBacks

		/// <summary>
		/// Hosts receive both halves joined into one string; with no handler attached nothing is
		/// stored and false is returned.
		/// </summary>
		internal static bool InternalStoreLicense(string LicensePart1, string LicensePart2) {
			if (StoreLicense == null) return false;
			return StoreLicense(LicensePart1 + LicensePart2);
		}

		/// <summary>
		/// A 64-character token is split into a 24-character first part and a 40-character second
		/// part. A null or empty token, or no handler, sets both outputs to null and returns false;
		/// any other length throws.
		/// </summary>
		internal static bool InternalRetrieveLicense(out string LicensePart1, out string LicensePart2) {
			string LFull = null;
			if (RetrieveLicense != null) {
				if (!string.IsNullOrEmpty(LFull = RetrieveLicense())) {
					if (LFull.Length != 64) throw new Exception("Length of token must be exactly 64 characters");

					LicensePart1 = LFull.Substring(0, 24);
					LicensePart2 = LFull.Substring(24);
					return true;
				}
			}

			LicensePart1 = null;
			LicensePart2 = null;
			return false;
		}
		#endregion

		#region Variables

        internal static ushort SupportedOutputFormats = 4095;
		internal string Source;

		private string LicenseTokenReal;
		private string MachineIDReal;
		private ushort AuthorisationIDReal;
		private ushort LicenseIDReal;
		private LicensedFunctions AllowedFunctionsReal;
		private LicenseTypes LicenseTypeReal;

		#endregion

		#region interal Variables

		internal DateTime ExpiryReal;
		internal DateTime StartReal;
		private LicenseSource FLicenseSource;
		private byte[] LicenseInfo;

		#endregion

		#region Message Boxes

		public static LicenseDialog Dialog {
			get { return DefaultLicenseDialog; }
			set { DefaultLicenseDialog = value; }
		}

		#endregion

		#region Internal License Paramaters 

		public static int LicenseServerCount {
			get { return DefaultLicenseServerCountReal; }
			set { DefaultLicenseServerCountReal = value; }
		}

		public static string LicenseServer {
			get { return DefaultLicenseServer; }
			set { DefaultLicenseServer = value; }
		}

		internal static string LicenseServerToQuery(int i) {
			if (LicenseServerCount == 0) return LicenseServer;
			int indx = LicenseServer.IndexOf('.');
			return LicenseServer.Substring(0, indx) + (i + 1).ToString() + LicenseServer.Substring(indx);
		}

		public static int ExpiryWarningDays {
			get { return DefaultExpiryDays; }
			set { DefaultExpiryDays = value; }
		}

		#endregion

		#region Current License and Installed Licenses

		public static XdsLicense CurrentLicense {
			get {
				// Resolved lazily from the installed licenses; if none is found it stays null and
				// the lookup runs again on the next read.
				if (CurrentLicenseReal == null) SetCurrentLicense(GetLicense()); 

				return CurrentLicenseReal;
			}
			set {
				SetCurrentLicense(value);
			}
		}

		public static TimeSpan ExpiryWarningPeriod {
			get { return DefaultExpiryWarningPeriodReal; }
			set { DefaultExpiryWarningPeriodReal = value; }
		}

		private static void SetCurrentLicense(XdsLicense Value) {
			CurrentLicenseReal = Value;

			if (Value != null) global::h.a(LogLevel.Information, "Current License is now: " + (CurrentLicenseReal == null ? "NULL" : CurrentLicenseReal.ToString()));
		}

		public static XdsLicense[] InstalledLicenses {
			get {
				// Reset first because CheckLicense appends to this static list; without the reset,
				// each read would add duplicates.
				InstalledLicensesReal = new List<XdsLicense>();
				CheckLicense(al.b(), "Signing");
				InstalledLicensesReal = InternalInstalledLicenses(InstalledLicensesReal).ToList();

				// The second source is tried only when the first produced no valid license and
				// XdsGlobal.p is zero; the third only when the list is still empty after that.
				if (InstalledLicensesReal.Count == 0 && XdsGlobal.p == 0) {
					CheckLicense(am.a(), "Strong Name");
				}
				InstalledLicensesReal = InternalInstalledLicenses(InstalledLicensesReal).ToList();

				if (InstalledLicensesReal.Count == 0) {
					CheckLicense(an.c(), "Standard");
				}
				return InstalledLicensesReal.ToArray();
			}
		}

		/// <summary>
		/// Wraps each ao in a license whose Source is Caption, then logs and keeps only those with
		/// Expiry not earlier than now; expired ones are dropped without a log entry.
		/// </summary>
		private static void CheckLicense(IEnumerable<ao> Spaces, string Caption) {
			foreach (XdsLicense L in from License in Spaces select new XdsLicense(License, Caption)) {
				if (L.Expiry >= DateTime.Now) {
					global::h.a(Caption, L.Expiry.ToString() + ", " + L.AllowedFunctions.ToString());
					InstalledLicensesReal.Add(L);
				}
			}
		}

		/// <summary>
		/// Returns the installed license with the latest Expiry, or null. For example, licenses
		/// expiring in 10 and 30 days yield the 30-day one; because OrderBy is stable, ties go to
		/// the later one in install order.
		/// </summary>
		public static XdsLicense GetLicense() {
			IEnumerable<XdsLicense> Licenses = InternalInstalledLicenses(InstalledLicenses);
			if (Licenses.Count() != 0) {
				return Licenses.OrderBy(license => license.Expiry).Last();
			}
			return null;
		}

		/// <summary>
		/// Builds a new list of the non-null entries whose Expiry is now or later; the input
		/// sequence is left as it was.
		/// </summary>
		internal static IEnumerable<XdsLicense> InternalInstalledLicenses(IEnumerable<XdsLicense> Licenses) {
			List<XdsLicense> r = new List<XdsLicense>();

			XdsLicense[] L = Licenses.ToArray().Clone() as XdsLicense[];
			for (int i = 0; i < L.Length; i++) {
				if (L[i] == null) continue;

			    if (!(L[i].Expiry >= DateTime.Now)) continue;

				r.Add(L[i]);
			}
			return r;
		}

		/// <summary>
		/// Returns the first license, in install order, whose AllowedFunctions contains every
		/// requested flag. A request for A|B matches a license with A|B|C but not one with only A;
		/// a request of zero matches the first license.
		/// </summary>
		public static XdsLicense GetLicense(LicensedFunctions Functions) {
			foreach (XdsLicense Result in InternalInstalledLicenses(InstalledLicenses)) {
				if ((Result.AllowedFunctions & Functions) == Functions) {
						return Result;
				}
			}

			return null;
		}
		#endregion

		#region Web Service
		public static SoapHttpClientProtocol WebService {
			get {
				return an.d();
			}
		}
		#endregion

		#region Activation and Deactivation (online)

		public static XdsLicense ActivateOnLine(string AuthorisationString, string CustomerInfo1, string CustomerInfo2, out string Result) {
			return InternalActivateOnline(AuthorisationString, "", CustomerInfo1, CustomerInfo2, out Result, LicenseActivationMethod.Online_SourceCode);
		}

		/// <summary>
		/// Every installed license is deleted locally before any server is contacted, and all
		/// tokens are then sent in one request. With a count of 3, servers 1, 2 and 3 are tried in
		/// turn until one succeeds or refuses; with a count of 0 the base URL is tried once.
		/// </summary>
		public static string DeactivateOnline(string CustomerInfor1, string CustomerInfor2) {
			if (InstalledLicenses.Count() == 0) return "No License Found";

			int i = 0;
			an.ActivationStatus RetStat = an.ActivationStatus.Refused;
			var Tokens = new List<string>();

			foreach (XdsLicense L in InstalledLicenses) {
				string Token = L.LicenseToken;
				L.Delete();
				Tokens.Add(Token);
			}

			while (true) {
				var CurrentLicenseServer = LicenseServerToQuery(i);
				RetStat = an.a(Tokens, CustomerInfor1, CustomerInfor2, ProxyUsername, ProxyPassword, ProxyDomain, CurrentLicenseServer);

				// Success is the enum's default (zero) value; any other status moves on to the
				// next server.
				if (RetStat == default(an.ActivationStatus)) return "Licenses have been successfully deleted";

				i++;
				if (i >= LicenseServerCount || RetStat == an.ActivationStatus.Refused) break;
			}
			return "Error deleting XdsObjects - Status: " + RetStat.ToString();
		}

		public static XdsLicense ReactivateOnLine(string AuthorisationString, string OriginalLicense, string CustomerInfo1, string CustomerInfo2, out string Result) {
			if (string.IsNullOrEmpty(OriginalLicense)) throw new Exception("OriginalLicense cannot be null");
			return InternalActivateOnline(AuthorisationString, OriginalLicense, CustomerInfo1, CustomerInfo2, out Result, LicenseActivationMethod.ReActivateOnline_SourceCode);
		}

		/// <summary>
		/// If the authorisation string is already known locally, no server is queried and the
		/// stored license is returned. Otherwise the do-while queries at least one server even when
		/// LicenseServerCount is 0. It stops at the first license returned, at a Refused status, or
		/// when the count is reached. A successful result also becomes CurrentLicense.
		/// </summary>
		internal static XdsLicense InternalActivateOnline(string AuthorisationString, string OriginalLicense, string CustomerInfo1, string CustomerInfo2, out string Result, LicenseActivationMethod mlc) {
			XdsLicense LResult = null;
			string Machine_ID = "";

			// Read Authorization String....
			an LicenseString = an.a(AuthorisationString);

			if (LicenseString != null) {
				Result = "Already activated using this Authorization String";
				LResult = new XdsLicense(LicenseString, "Standard");
			} else {
				int I = 0;
				an.ActivationStatus ResultX;
				do {
					LicenseString = an.a(AuthorisationString, OriginalLicense, CustomerInfo1, CustomerInfo2, LicenseServerToQuery(I), out Result, out Machine_ID, ProxyUsername, ProxyPassword, ProxyDomain, out ResultX, mlc);
					if (LicenseString != null) LResult = new XdsLicense(LicenseString, "Standard");
					I++;
				} while (LicenseString == null && I < LicenseServerCount && ResultX != an.ActivationStatus.Refused);
			}

			if (LResult != null) {
				CurrentLicense = LResult;
			}
			return LResult;
		}
		#endregion

		#region Proxy Paramaters
		public static string ProxyDomain {
            get { return DefaultLDomain; }
			set { DefaultLDomain = value; }
		}

        private static string DefaultLPassword;
        private static string DefaultLDomain;
        private static string DefaultLUsername;

        /// <summary>
        /// The getter is private, so callers can set the password but only this class reads it, to
        /// pass to the server calls.
        /// </summary>
        public static string ProxyPassword {
			private get { return DefaultLPassword; }
			set { DefaultLPassword = value; }
		}

		public static string ProxyUsername {
			get { return DefaultLUsername; }
			set { DefaultLUsername = value; }
		}
		#endregion

		#region Activation and Deactivation (offline)

		/// <summary>
		/// Follows the same already-activated check as online activation, but makes a single
		/// attempt with the supplied token instead of looping over server URLs. On success the
		/// license becomes CurrentLicense.
		/// </summary>
		public static XdsLicense ActivateOffLine(string AuthorisationString, string LicenseToken, out string Result) {
			XdsLicense Lic = null;
			an LicenseString = an.a(AuthorisationString);

			if (LicenseString != null) {
				Result = "Already activated using this Authorization String";
				Lic = new XdsLicense(LicenseString, "Standard");
			} else {
				LicenseString = an.a(AuthorisationString, LicenseToken, out Result);
				if (LicenseString != null) Lic = new XdsLicense(LicenseString, "Standard");
			}

			if (Lic != null) CurrentLicense = Lic;

			return Lic;
		}

		/// <summary>
		/// Clears stored licenses for both registry hives and two further sets through an.a, then
		/// resets CurrentLicense. The next read of CurrentLicense searches again.
		/// </summary>
		public static void DeleteAllLicenses() {
			an.a(Registry.LocalMachine);
			an.a(Registry.CurrentUser);
			an.a(ao.a());
			an.a(an.a());

			CurrentLicense = null;
		}

		/// <summary>
		/// Removes only the entries keyed by this license's machine ID. CurrentLicense is left
		/// unchanged, even if it refers to this instance.
		/// </summary>
		public void Delete() {
			an.a(Registry.LocalMachine, this.MachineIDReal);
			an.a(Registry.CurrentUser, this.MachineIDReal);
			foreach (string User in ao.a()) an.a(User, this.MachineIDReal);
		}
        #endregion

        #region Constructors

        /// <summary>
        /// Every field comes from a single call on L. Source is the caption from CheckLicense, or
        /// "Standard" when the license comes from activation.
        /// </summary>
        private XdsLicense(ao L, string Source) {
            L.c(out this.MachineIDReal, out this.AuthorisationIDReal, out this.LicenseIDReal, out this.LicenseTokenReal, out this.AllowedFunctionsReal, out this.LicenseTypeReal, out this.ExpiryReal, out this.StartReal, out this.FLicenseSource, out this.LicenseInfo);
            this.Source = Source;
        }
        #endregion

        #region "Public Functions"
        /// <summary>
        /// This text is what SetCurrentLicense writes to the log when the current license changes.
        /// </summary>
        public override string ToString() {
		string Result = null;
		Result = "Type = " + this.LicenseType.ToString() + ", " + "Functions = " + this.AllowedFunctions.ToString() + ", " + "ID = " + this.AuthorisationID + "," + this.LicenseID + ", " + "Expiry = " + this.Expiry.ToShortDateString() + " " + this.Expiry.ToShortTimeString() + ", " + "Source = " + this.Source;
			return Result;
		}

		#endregion //Public Functions

        #region Public Properties

        public string LicenseToken {
			get { return this.LicenseTokenReal; }
		}

		public bool IsStrongName {
			get { return (this.FLicenseSource == LicenseSource.StrongName); }
		}

		public int AuthorisationID {
            get { return this.AuthorisationIDReal; }
		}

		public int LicenseID {
            get { return this.LicenseIDReal; }
		}

		/// <summary>
		/// Static and computed by ao.c() on each read, not taken from any instance's stored machine
		/// ID.
		/// </summary>
		public static string MachineID {
			get { return ao.c(); }
		}

		public LicensedFunctions AllowedFunctions {
            get { return this.AllowedFunctionsReal; }
		}

		public LicenseTypes LicenseType {
            get { return this.LicenseTypeReal; }
		}

		public DateTime Expiry {
			get { return this.ExpiryReal; }
		}

		public DateTime Start {
			get { return this.StartReal; }
		}

		#endregion

		#region internal functions

		/// <summary>
		/// Rebuilds an ao matching the license source: from the token for SourceCode, from
		/// LicenseID for StrongName, and as a new al for Signing. Any other source value leaves Lic
		/// null, so the reads that follow would throw.
		/// </summary>
		internal void GetLicense(out LicenseTypes Type, out LicensedFunctions Functions, out DateTime Start, out DateTime Expiry, out LicenseSource FLicense) {
			ao Lic = null;

			switch (this.FLicenseSource) {
				case LicenseSource.SourceCode:
					Lic = an.a(LicenseToken, "", true);
					break;
				case LicenseSource.StrongName:
					Lic = new am(LicenseID);
					break;
				case LicenseSource.Signing:
					Lic = new al();
					break;
			}

			Type = Lic.g();
			Functions = Lic.f();
			Expiry = Lic.i;
			Start = Lic.h;
			FLicense = this.FLicenseSource;
		}

		#endregion
	}
}
