using System;
using System.Text;
using XdsObjects.Enums;

/// <summary>
/// Evaluation kind of a licence, reported by the signature licence file (XdsObjectsLic)
/// </summary>
internal enum EvaluationLicenseType
{
    /// <summary>Not an evaluation licence</summary>
    None
}

/// <summary>
/// MachineIdManager under the names by which the signature licence file (XdsObjectsLic) uses it.
/// </summary>
internal abstract class License : MachineIdManager
{
    /// <summary>Encoding of the licence files (AnsiEncoding)</summary>
    internal static Encoding LicenseEncoding
    {
        get { return AnsiEncoding; }
    }

    /// <summary>Reports a licensing failure (Fail)</summary>
    internal static void Error(int code, string message)
    {
        Fail(code, message);
    }

    /// <summary>The licence's function and type bits (FunctionBits)</summary>
    internal ushort ID
    {
        get { return FunctionBits; }
        set { FunctionBits = value; }
    }

    /// <summary>The second date of the licence, reported after the expiry date (StartDate)</summary>
    internal DateTime MaintenanceExpiryDate
    {
        get { return StartDate; }
        set { StartDate = value; }
    }

    /// <summary>The licensed functions (Functions)</summary>
    internal LicensedFunctions LicensedFunctions()
    {
        return Functions;
    }

    /// <summary>The licence type (LicenseType)</summary>
    internal LicenseTypes LicenseLevel()
    {
        return LicenseType;
    }

    /// <summary>The licence details, with the evaluation kind in place of the source</summary>
    internal abstract void GetLicenseDetails(out string name, out ushort major, out ushort minor, out string serial, out LicensedFunctions functions, out LicenseTypes type, out DateTime expiry, out DateTime maintenanceExpiry, out EvaluationLicenseType evaluationType, out byte[] data);

    /// <summary>The licence details; a License is a signature licence file, source n.c</summary>
    internal sealed override void GetLicenseDetails(out string name, out ushort major, out ushort minor, out string serial, out LicensedFunctions functions, out LicenseTypes type, out DateTime expiry, out DateTime maintenanceExpiry, out n source, out byte[] data)
    {
        EvaluationLicenseType evaluationType;
        GetLicenseDetails(out name, out major, out minor, out serial, out functions, out type, out expiry, out maintenanceExpiry, out evaluationType, out data);
        source = n.c;
    }
}
