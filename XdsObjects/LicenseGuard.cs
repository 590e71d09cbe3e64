/*
 * Enforces per-feature licensing: each public Check method creates an instance of a private nested
 * guard class, which makes the runtime run that guard's static constructor. The static constructor
 * runs once per application domain, reads the licensed function flags through GetLicensedFunctions
 * and throws if the required flags are absent. The runtime wraps that throw in a
 * TypeInitializationException, which the Check method turns into a plain Exception naming the
 * operation. The runtime caches a type-initializer outcome, so a guard type checks the license at
 * most once: a later license change is not seen, and each later Check call fails or passes the
 * same way without re-reading the license. GetLicensedFunctions first triggers ActivationGuard, so
 * any license check can cause the activation dialog to be shown once.
 */
using System;
using XdsObjects;
using XdsObjects.Enums;

internal sealed class LicenseGuard
{
	
	/// <summary>
	/// Logs the message and asks Windows Forms to close its message loops. Application.Exit returns
	/// to the caller rather than ending the process at once, so code after a call to this method
	/// still runs.
	/// </summary>
	internal static void ReportLicenseInconsistency()
	{
		XdsObjects.XdsGlobal.Log("License Inconsistency");
		System.Windows.Forms.Application.Exit();
	}
	
	/// <summary>
	/// Called only from guard static constructors. An exception thrown here, or one raised by
	/// ActivationGuard's initializer, surfaces from the guard's initializer and is reported by the
	/// calling Check method as a missing license.
	/// </summary>
	private static XdsObjects.Enums.LicensedFunctions GetLicensedFunctions()
	{
		// The instance is discarded. Creating it only forces ActivationGuard's static constructor,
		// which runs before the first creation and never again.
		new LicenseGuard.ActivationGuard();
		// This test comes after activation, so it fails only when the activation dialog did not
		// leave a current license in place.
		if (XdsObjects.XdsLicense.CurrentLicense == null)
		{
			throw new System.Exception("No XdsObjects License found");
		}
		XdsObjects.Enums.LicenseTypes licenseTypes;
		XdsObjects.Enums.LicensedFunctions licensedFunctions;
		DateTime dateTime;
		DateTime dateTime2;
		n licenseDetails;
		// None of the out values is read in this method; the result comes from the call below
		// instead.
		XdsObjects.XdsLicense.CurrentLicense.a(out licenseTypes, out licensedFunctions, out dateTime, out dateTime2, out licenseDetails);
		return XdsObjects.f.a(false);
	}
	
	private static void RequireFunctions(XdsObjects.Enums.LicensedFunctions functions)
	{
	}
	
	/// <summary>
	/// Every Check method follows this shape. The first call pays for the license check. A later
	/// call either costs one object allocation or rethrows the cached initializer failure as this
	/// same message.
	/// </summary>
	internal static void CheckViewer()
	{
		try
		{
			LicenseGuard.RequireFunctions(XdsObjects.Enums.LicensedFunctions.Viewer);
			new LicenseGuard.ViewerGuard();
		}
		catch (System.TypeInitializationException)
		{
			// The new exception carries no inner exception, so the guard's own message and any
			// error from license reading do not reach the caller.
			throw new System.Exception("Viewer Operations are not Licensed");
		}
	}
	
	internal static void CheckReader()
	{
		try
		{
			LicenseGuard.RequireFunctions(XdsObjects.Enums.LicensedFunctions.Reader);
			new LicenseGuard.ReaderGuard();
		}
		catch (System.TypeInitializationException)
		{
			throw new System.Exception("Reader Operations are not Licensed");
		}
	}
	
	internal static void CheckWriter()
	{
		try
		{
			LicenseGuard.RequireFunctions(XdsObjects.Enums.LicensedFunctions.Writer);
			new LicenseGuard.WriterGuard();
		}
		catch (System.TypeInitializationException)
		{
			throw new System.Exception("Writer Operations are not Licensed");
		}
	}
	
	internal static void CheckRegistry()
	{
		try
		{
			LicenseGuard.RequireFunctions(XdsObjects.Enums.LicensedFunctions.Registry);
			new LicenseGuard.RegistryGuard();
		}
		catch (System.TypeInitializationException)
		{
			throw new System.Exception("Registry Operations are not Licensed");
		}
	}
	
	internal static void CheckRepository()
	{
		try
		{
			LicenseGuard.RequireFunctions(XdsObjects.Enums.LicensedFunctions.Repository);
			new LicenseGuard.RepositoryGuard();
		}
		catch (System.TypeInitializationException)
		{
			throw new System.Exception("Repository Operations are not Licensed");
		}
	}
	
	internal static void CheckGateway()
	{
		try
		{
			LicenseGuard.RequireFunctions(XdsObjects.Enums.LicensedFunctions.Gateway);
			new LicenseGuard.GatewayGuard();
		}
		catch (System.TypeInitializationException)
		{
			throw new System.Exception("Gateway Operations are not Licensed");
		}
	}
	
	internal static void CheckSource()
	{
		try
		{
			LicenseGuard.RequireFunctions(XdsObjects.Enums.LicensedFunctions.Source);
			new LicenseGuard.SourceGuard();
		}
		catch (System.TypeInitializationException)
		{
			throw new System.Exception("Source Operations are not Licensed");
		}
	}
	
	internal static void CheckImageSource()
	{
		try
		{
			LicenseGuard.RequireFunctions(XdsObjects.Enums.LicensedFunctions.ImageSource);
			new LicenseGuard.ImageSourceGuard();
		}
		catch (System.TypeInitializationException)
		{
			throw new System.Exception("Image Source Operations are not Licensed");
		}
	}
	
	internal static void CheckConsumer()
	{
		try
		{
			LicenseGuard.RequireFunctions(XdsObjects.Enums.LicensedFunctions.Consumer);
			new LicenseGuard.ConsumerGuard();
		}
		catch (System.TypeInitializationException)
		{
			throw new System.Exception("Consumer Operations are not Licensed");
		}
	}
	
	internal static void CheckImageConsumer()
	{
		try
		{
			LicenseGuard.RequireFunctions(XdsObjects.Enums.LicensedFunctions.ImageConsumer);
			new LicenseGuard.ImageConsumerGuard();
		}
		catch (System.TypeInitializationException)
		{
			throw new System.Exception("ImageConsumer Operations are not Licensed");
		}
	}
	
	/// <summary>
	/// Although the two flags are combined, the matching guard accepts a license holding either
	/// flag rather than requiring both (see QueryServerGuard).
	/// </summary>
	internal static void CheckQueryServer()
	{
		try
		{
			LicenseGuard.RequireFunctions(XdsObjects.Enums.LicensedFunctions.Registry | XdsObjects.Enums.LicensedFunctions.Gateway);
			new LicenseGuard.QueryServerGuard();
		}
		catch (System.TypeInitializationException)
		{
			throw new System.Exception("Query Server Operations are not Licensed");
		}
	}
	
	internal static void CheckRetrieveServer()
	{
		try
		{
			LicenseGuard.RequireFunctions(XdsObjects.Enums.LicensedFunctions.Repository | XdsObjects.Enums.LicensedFunctions.Gateway);
			new LicenseGuard.RetrieveServerGuard();
		}
		catch (System.TypeInitializationException)
		{
			throw new System.Exception("Retrieve Server Operations are not Licensed");
		}
	}
	
	internal static void CheckProvideAndRegisterServer()
	{
		try
		{
			LicenseGuard.RequireFunctions(XdsObjects.Enums.LicensedFunctions.Repository | XdsObjects.Enums.LicensedFunctions.XDR);
			new LicenseGuard.ProvideAndRegisterServerGuard();
		}
		catch (System.TypeInitializationException)
		{
			throw new System.Exception("ProvideAndRegister Server Operations are not Licensed");
		}
	}
	
	internal static void CheckStoredQueryClient()
	{
		try
		{
			LicenseGuard.RequireFunctions(XdsObjects.Enums.LicensedFunctions.Consumer | XdsObjects.Enums.LicensedFunctions.Gateway);
			new LicenseGuard.StoredQueryClientGuard();
		}
		catch (System.TypeInitializationException)
		{
			throw new System.Exception("StoredQuery and Retrieve Client Operations are not Licensed");
		}
	}
	
	internal static void CheckPixClient()
	{
		try
		{
			LicenseGuard.RequireFunctions(XdsObjects.Enums.LicensedFunctions.PixConsumer);
			new LicenseGuard.PixClientGuard();
		}
		catch (System.TypeInitializationException)
		{
			throw new System.Exception("Pix Client Operations are not Licensed");
		}
	}
	
	/// <summary>
	/// Shows the activation dialog only if no license exists the first time any guard reads the
	/// license functions. The dialog is therefore shown at most once per application domain, even
	/// if activation is cancelled.
	/// </summary>
	private class ActivationGuard
	{
		
		static ActivationGuard()
		{
			if (XdsObjects.XdsLicense.CurrentLicense == null)
			{
				// ShowActivation(true) is called before ShowDialog so that the dialog is
				// configured before it is displayed modally.
				XdsObjects.XdsLicense.Dialog.ShowActivation(true);
				XdsObjects.XdsLicense.Dialog.ShowDialog();
			}
			XdsObjects.f.a(true);
		}
	}
	
	private class ViewerGuard
	{
		
		static ViewerGuard()
		{
			// Single-feature guards require every bit of the flag to be set. For example, with
			// licensed = Reader only, Reader & Viewer is zero, which is not equal to Viewer, so
			// the guard throws.
			if ((global::LicenseGuard.GetLicensedFunctions() & XdsObjects.Enums.LicensedFunctions.Viewer) != XdsObjects.Enums.LicensedFunctions.Viewer)
			{
				throw new System.Exception("Viewer not licensed");
			}
		}
	}
	
	private class ReaderGuard
	{
		
		static ReaderGuard()
		{
			if ((global::LicenseGuard.GetLicensedFunctions() & XdsObjects.Enums.LicensedFunctions.Reader) != XdsObjects.Enums.LicensedFunctions.Reader)
			{
				throw new System.Exception("Read functionality not licensed");
			}
		}
	}
	
	private class WriterGuard
	{
		
		static WriterGuard()
		{
			// The message thrown from these guards never reaches callers, because the Check
			// methods replace it with their own.
			if ((global::LicenseGuard.GetLicensedFunctions() & XdsObjects.Enums.LicensedFunctions.Writer) != XdsObjects.Enums.LicensedFunctions.Writer)
			{
				throw new System.Exception("Read functionality not licensed");
			}
		}
	}
	
	private class RegistryGuard
	{
		
		static RegistryGuard()
		{
			if ((global::LicenseGuard.GetLicensedFunctions() & XdsObjects.Enums.LicensedFunctions.Registry) != XdsObjects.Enums.LicensedFunctions.Registry)
			{
				throw new System.Exception("Read functionality not licensed");
			}
		}
	}
	
	private class RepositoryGuard
	{
		
		static RepositoryGuard()
		{
			if ((global::LicenseGuard.GetLicensedFunctions() & XdsObjects.Enums.LicensedFunctions.Repository) != XdsObjects.Enums.LicensedFunctions.Repository)
			{
				throw new System.Exception("Read functionality not licensed");
			}
		}
	}
	
	private class GatewayGuard
	{
		
		static GatewayGuard()
		{
			if ((global::LicenseGuard.GetLicensedFunctions() & XdsObjects.Enums.LicensedFunctions.Gateway) != XdsObjects.Enums.LicensedFunctions.Gateway)
			{
				throw new System.Exception("Read functionality not licensed");
			}
		}
	}
	
	private class SourceGuard
	{
		
		static SourceGuard()
		{
			if ((global::LicenseGuard.GetLicensedFunctions() & XdsObjects.Enums.LicensedFunctions.Source) != XdsObjects.Enums.LicensedFunctions.Source)
			{
				throw new System.Exception("Read functionality not licensed");
			}
		}
	}
	
	private class ImageSourceGuard
	{
		
		static ImageSourceGuard()
		{
			if ((global::LicenseGuard.GetLicensedFunctions() & XdsObjects.Enums.LicensedFunctions.ImageSource) != XdsObjects.Enums.LicensedFunctions.ImageSource)
			{
				throw new System.Exception("Read functionality not licensed");
			}
		}
	}
	
	private class ConsumerGuard
	{
		
		static ConsumerGuard()
		{
			if ((global::LicenseGuard.GetLicensedFunctions() & XdsObjects.Enums.LicensedFunctions.Consumer) != XdsObjects.Enums.LicensedFunctions.Consumer)
			{
				throw new System.Exception("Read functionality not licensed");
			}
		}
	}
	
	private class ImageConsumerGuard
	{
		
		static ImageConsumerGuard()
		{
			if ((global::LicenseGuard.GetLicensedFunctions() & XdsObjects.Enums.LicensedFunctions.ImageConsumer) != XdsObjects.Enums.LicensedFunctions.ImageConsumer)
			{
				throw new System.Exception("Read functionality not licensed");
			}
		}
	}
	
	private class QueryServerGuard
	{
		
		static QueryServerGuard()
		{
			// Multi-feature guards pass when any one of the bits is present. For example, a
			// license with only Gateway gives Gateway & (Registry | Gateway) = Gateway, which is
			// non-zero, so the Query Server check passes; only a license holding neither flag
			// fails.
			if ((global::LicenseGuard.GetLicensedFunctions() & (XdsObjects.Enums.LicensedFunctions.Registry | XdsObjects.Enums.LicensedFunctions.Gateway)) == 0)
			{
				throw new System.Exception("Query Server functionality not licensed");
			}
		}
	}
	
	private class RetrieveServerGuard
	{
		
		static RetrieveServerGuard()
		{
			if ((global::LicenseGuard.GetLicensedFunctions() & (XdsObjects.Enums.LicensedFunctions.Repository | XdsObjects.Enums.LicensedFunctions.Gateway)) == 0)
			{
				throw new System.Exception("Retrieve Server functionality not licensed");
			}
		}
	}
	
	private class ProvideAndRegisterServerGuard
	{
		
		static ProvideAndRegisterServerGuard()
		{
			// Either Repository or XDR alone satisfies this guard.
			if ((global::LicenseGuard.GetLicensedFunctions() & (XdsObjects.Enums.LicensedFunctions.Repository | XdsObjects.Enums.LicensedFunctions.XDR)) == 0)
			{
				throw new System.Exception("ProvideAndRegister Server functionality not licensed");
			}
		}
	}
	
	private class StoredQueryClientGuard
	{
		
		static StoredQueryClientGuard()
		{
			// Either Consumer or Gateway alone satisfies this guard.
			if ((global::LicenseGuard.GetLicensedFunctions() & (XdsObjects.Enums.LicensedFunctions.Consumer | XdsObjects.Enums.LicensedFunctions.Gateway)) == 0)
			{
				throw new System.Exception("StoredQuery and Retrieve  Client functionality not licensed");
			}
		}
	}
	
	private class PixClientGuard
	{
		
		static PixClientGuard()
		{
			// The test is against zero rather than against the flag itself, so any bit shared with
			// PixConsumer is enough to pass.
			if ((global::LicenseGuard.GetLicensedFunctions() & XdsObjects.Enums.LicensedFunctions.PixConsumer) == 0)
			{
				throw new System.Exception("Pix Client functionality not licensed");
			}
		}
	}
}
