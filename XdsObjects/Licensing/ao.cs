using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;
using XdsObjects.Enums;

/// <summary>
/// MachineIdManager under the short name by which the token licence (TokenLicense)
/// uses it: the same machine-id, registry and licence-file services, and the licence fields, under their short names.
/// </summary>
internal abstract class ao : MachineIdManager
{
    /// <summary>Text encoding of the licence data (TextEncoding)</summary>
    internal static Encoding ff
    {
        get { return TextEncoding; }
    }

    /// <summary>Reports a licensing failure (Fail)</summary>
    internal static void a(int code, string message)
    {
        Fail(code, message);
    }

    /// <summary>Logs licensing information (LogInfo)</summary>
    internal static void a(string message)
    {
        LogInfo(message);
    }

    /// <summary>All the ids of this machine (MachineIds)</summary>
    internal static IList<string> d()
    {
        return MachineIds;
    }

    /// <summary>The preferred id of this machine (MachineId)</summary>
    internal static string c()
    {
        return MachineId;
    }

    /// <summary>The licence files of this machine (LicenseFilePaths)</summary>
    internal static string[] a()
    {
        return LicenseFilePaths;
    }

    /// <summary>Opens the licences registry key below a root for writing, creating it if needed (CreateLicensesKey)</summary>
    internal static RegistryKey a(RegistryKey root)
    {
        return CreateLicensesKey(root);
    }

    /// <summary>Opens the licences registry key below a root for reading (OpenLicensesKey)</summary>
    internal static RegistryKey b(RegistryKey root)
    {
        return OpenLicensesKey(root);
    }

    /// <summary>Expiry date</summary>
    internal DateTime i
    {
        get { return ExpiryDate; }
        set { ExpiryDate = value; }
    }

    /// <summary>Start date</summary>
    internal DateTime h
    {
        get { return StartDate; }
        set { StartDate = value; }
    }

    /// <summary>First licence number (the authorisation id)</summary>
    internal ushort j
    {
        get { return MajorVersion; }
        set { MajorVersion = value; }
    }

    /// <summary>Second licence number (the licence id)</summary>
    internal ushort k
    {
        get { return MinorVersion; }
        set { MinorVersion = value; }
    }

    /// <summary>The licensed functions (Functions)</summary>
    internal LicensedFunctions f()
    {
        return Functions;
    }

    /// <summary>The licence type (LicenseType)</summary>
    internal LicenseTypes g()
    {
        return LicenseType;
    }

    /// <summary>The licence details, under the short name</summary>
    internal abstract void c(out string A_0, out ushort A_1, out ushort A_2, out string A_3, out LicensedFunctions A_4, out LicenseTypes A_5, out DateTime A_6, out DateTime A_7, out n A_8, out byte[] A_9);

    internal sealed override void GetLicenseDetails(out string A_0, out ushort A_1, out ushort A_2, out string A_3, out LicensedFunctions A_4, out LicenseTypes A_5, out DateTime A_6, out DateTime A_7, out n A_8, out byte[] A_9)
    {
        c(out A_0, out A_1, out A_2, out A_3, out A_4, out A_5, out A_6, out A_7, out A_8, out A_9);
    }
}
