/*
 * Builds the paths of a machine-wide data folder (a company folder holding a product folder) and
 * creates both the first time the class is touched. If creating the company folder under common
 * application data is refused, the base switches to per-user local application data, and both
 * absolute paths follow it. On platform 0, the built-in Users group gets Modify rights on a newly
 * created company folder. It also gets inherited-only Modify rights on the contents of a new
 * product folder.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using XdsObjects;

internal static class AppDataFolders
{
	static AppDataFolders()
	{
		baseFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
		productFolderName = "XdsObjects";
		companyFolderName = "Example Vendor";

		EnsureFolders(true);
	}

	public static string ProductDataFolder
	{
		get
		{
			return System.IO.Path.Combine(CompanyDataFolder, productFolderName);
		}
	}

	public static string CompanyDataFolder
	{
		get
		{
			return System.IO.Path.Combine(baseFolder, companyFolderName);
		}
	}

	internal static string RelativeDataFolder
	{
		get
		{
			// The company name joined with the product name, without the base folder, so it does
			// not change when the base falls back.
			return System.IO.Path.Combine(companyFolderName, productFolderName);
		}
	}

	private static DirectoryInfo CreateCompanyFolder()
	{
		DirectoryInfo directory = null;
		try
		{
			directory = Directory.CreateDirectory(CompanyDataFolder);
		}
		catch (UnauthorizedAccessException)
		{
			// This assignment persists, so CompanyDataFolder and ProductDataFolder both resolve
			// under the per-user folder from now on.
			baseFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			directory = CreateCompanyFolder();
		}
		return directory;
	}

	private static void EnsureFolders(bool grantInheritedAccess)
	{
		SecurityIdentifier users = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
		DirectoryInfo directory;
		DirectorySecurity security;
		bool modified;

		if (!Directory.Exists(CompanyDataFolder))
		{
			directory = CreateCompanyFolder();
			if (XdsGlobal.Platform == 0)
			{
				security = directory.GetAccessControl();
				FileSystemAccessRule rule = new FileSystemAccessRule(users, FileSystemRights.Modify, AccessControlType.Allow);
				security.ModifyAccessRule(AccessControlModification.Add, rule, out modified);
				directory.SetAccessControl(security);
			}
		}

		if (Directory.Exists(ProductDataFolder))
		{
			// An existing product folder keeps its current permissions.
			return;
		}

		directory = Directory.CreateDirectory(ProductDataFolder);
		if (!grantInheritedAccess || XdsGlobal.Platform != 0)
		{
			return;
		}

		security = directory.GetAccessControl();
		// InheritOnly makes the rule apply to files and subfolders created inside, not to the
		// folder itself.
		FileSystemAccessRule inheritedRule = new FileSystemAccessRule(users, FileSystemRights.Modify, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.InheritOnly, AccessControlType.Allow);
		security.ModifyAccessRule(AccessControlModification.Add, inheritedRule, out modified);
		directory.SetAccessControl(security);
	}

	private static string productFolderName;
	private static string companyFolderName;
	internal static string baseFolder;
}
