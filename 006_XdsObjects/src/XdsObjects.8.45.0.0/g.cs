/*
 * Gates library features on the installed license. Each Check method instantiates a private nested
 * class whose static constructor tests one or more LicensedFunctions bits and throws if they are
 * missing. The runtime runs a static constructor at most once per application domain, so a passing
 * check costs nothing on later calls. A failing check surfaces as TypeInitializationException
 * again on every later instantiation. Each Check method catches that exception and rethrows a
 * plain Exception naming the operation. The nested checks read flags through GetLicensedFunctions,
 * which first triggers LicenseLoader so activation can be prompted before the license is read.
 */
using System;
using System.Windows.Forms;
using XdsObjects;
using XdsObjects.Enums;

/// <summary>
/// Static-only holder. Its state is which nested type initializers have already run and whether
/// each one succeeded.
/// </summary>
internal sealed class LicenseGuard
{
    internal static void ReportInconsistency()
    {
        // Logs before exiting. Application.Exit asks the WinForms message loops to close and then
        // returns, so the caller's code keeps running until control goes back to a loop.
        XdsGlobal.Log("License Inconsistency");
        Application.Exit();
    }

    private static LicensedFunctions GetLicensedFunctions()
    {
        // The instance is discarded; the expression only triggers LicenseLoader's static
        // constructor on first use. If that constructor threw, this line throws
        // TypeInitializationException on every call.
        new LicenseLoader();
        // Checked after the loader because the activation dialog may close without installing a
        // license.
        if (XdsLicense.CurrentLicense == null)
        {
            throw new Exception("No XdsObjects License found");
        }

        LicenseTypes Type;
        LicensedFunctions Details;
        DateTime Issued, Expires;
        ar Version;
        XdsLicense.CurrentLicense.a(out Type, out Details, out Issued, out Expires, out Version);
        // The returned flags decide every nested check. This call passes false, whereas
        // LicenseLoader passes true once during its static initialization.
        return global::f.a(false);
    }

    private static void Require(LicensedFunctions functions)
    {
    }

    internal static void CheckViewer()
    {
        // Every Check method follows this pattern. The new expression runs the nested static
        // constructor the first time. If that constructor threw, the runtime wraps the failure in
        // TypeInitializationException, which is replaced here by a message naming the operation.
        // The inner message is dropped.
        try
        {
            Require(LicensedFunctions.Viewer);
            new ViewerCheck();
        }
        catch (TypeInitializationException)
        {
            throw new Exception("Viewer Operations are not Licensed");
        }
    }

    internal static void CheckReader()
    {
        try
        {
            // Same single-flag pattern as CheckViewer. Only the flag and the nested class differ.
            Require(LicensedFunctions.Reader);
            new ReaderCheck();
        }
        catch (TypeInitializationException)
        {
            throw new Exception("Reader Operations are not Licensed");
        }
    }

    internal static void CheckWriter()
    {
        try
        {
            Require(LicensedFunctions.Writer);
            new WriterCheck();
        }
        catch (TypeInitializationException)
        {
            throw new Exception("Writer Operations are not Licensed");
        }
    }

    internal static void CheckRegistry()
    {
        try
        {
            Require(LicensedFunctions.Registry);
            new RegistryCheck();
        }
        catch (TypeInitializationException)
        {
            throw new Exception("Registry Operations are not Licensed");
        }
    }

    internal static void CheckRepository()
    {
        try
        {
            Require(LicensedFunctions.Repository);
            new RepositoryCheck();
        }
        catch (TypeInitializationException)
        {
            throw new Exception("Repository Operations are not Licensed");
        }
    }

    internal static void CheckGateway()
    {
        try
        {
            Require(LicensedFunctions.Gateway);
            new GatewayCheck();
        }
        catch (TypeInitializationException)
        {
            throw new Exception("Gateway Operations are not Licensed");
        }
    }

    internal static void CheckSource()
    {
        try
        {
            Require(LicensedFunctions.Source);
            new SourceCheck();
        }
        catch (TypeInitializationException)
        {
            throw new Exception("Source Operations are not Licensed");
        }
    }

    internal static void CheckImageSource()
    {
        try
        {
            Require(LicensedFunctions.ImageSource);
            new ImageSourceCheck();
        }
        catch (TypeInitializationException)
        {
            throw new Exception("Image Source Operations are not Licensed");
        }
    }

    internal static void CheckConsumer()
    {
        try
        {
            Require(LicensedFunctions.Consumer);
            new ConsumerCheck();
        }
        catch (TypeInitializationException)
        {
            throw new Exception("Consumer Operations are not Licensed");
        }
    }

    internal static void CheckImageConsumer()
    {
        try
        {
            Require(LicensedFunctions.ImageConsumer);
            new ImageConsumerCheck();
        }
        catch (TypeInitializationException)
        {
            throw new Exception("ImageConsumer Operations are not Licensed");
        }
    }

    internal static void CheckQueryServer()
    {
        try
        {
            // Combined flags follow the nested check, which passes when either bit is set, not
            // both.
            Require(LicensedFunctions.Registry | LicensedFunctions.Gateway);
            new QueryServerCheck();
        }
        catch (TypeInitializationException)
        {
            throw new Exception("Query Server Operations are not Licensed");
        }
    }

    internal static void CheckRetrieveServer()
    {
        try
        {
            // Passes with Repository or Gateway, as tested in RetrieveServerCheck.
            Require(LicensedFunctions.Repository | LicensedFunctions.Gateway);
            new RetrieveServerCheck();
        }
        catch (TypeInitializationException)
        {
            throw new Exception("Retrieve Server Operations are not Licensed");
        }
    }

    internal static void CheckProvideAndRegisterServer()
    {
        try
        {
            // Passes with Repository or XDR, as tested in ProvideAndRegisterServerCheck.
            Require(LicensedFunctions.Repository | LicensedFunctions.XDR);
            new ProvideAndRegisterServerCheck();
        }
        catch (TypeInitializationException)
        {
            throw new Exception("ProvideAndRegister Server Operations are not Licensed");
        }
    }

    internal static void CheckStoredQueryAndRetrieveClient()
    {
        try
        {
            Require(LicensedFunctions.Consumer | LicensedFunctions.Gateway);
            new StoredQueryAndRetrieveClientCheck();
        }
        catch (TypeInitializationException)
        {
            throw new Exception("StoredQuery and Retrieve Client Operations are not Licensed");
        }
    }

    internal static void CheckPixClient()
    {
        try
        {
            Require(LicensedFunctions.PixConsumer);
            new PixClientCheck();
        }
        catch (TypeInitializationException)
        {
            throw new Exception("Pix Client Operations are not Licensed");
        }
    }

    /// <summary>
    /// Exists only for its static constructor, so activation and the f.a(true) call happen once per
    /// application domain.
    /// </summary>
    private class LicenseLoader
    {
        static LicenseLoader()
        {
            // The dialog appears only when no license is loaded. Since this is a static
            // constructor, it can appear at most once per application domain.
            if (XdsLicense.CurrentLicense == null)
            {
                XdsLicense.Dialog.ShowActivation(true);
                XdsLicense.Dialog.ShowDialog();
            }

            // Runs whether or not the dialog was shown or a license now exists.
            global::f.a(true);
        }
    }

    private class ViewerCheck
    {
        static ViewerCheck()
        {
            // Single-flag test: every bit of Viewer must be present in the licensed flags. On
            // failure the throw leaves ViewerCheck unusable for the rest of the application
            // domain, so CheckViewer keeps failing.
            if ((LicenseGuard.GetLicensedFunctions() & LicensedFunctions.Viewer) != LicensedFunctions.Viewer)
            {
                throw new Exception("Viewer not licensed");
            }
        }
    }

    private class ReaderCheck
    {
        static ReaderCheck()
        {
            // Same all-bits test for Reader. The message text never reaches callers, because
            // CheckReader replaces it.
            if ((LicenseGuard.GetLicensedFunctions() & LicensedFunctions.Reader) != LicensedFunctions.Reader)
            {
                throw new Exception("Read functionality not licensed");
            }
        }
    }

    private class WriterCheck
    {
        static WriterCheck()
        {
            if ((LicenseGuard.GetLicensedFunctions() & LicensedFunctions.Writer) != LicensedFunctions.Writer)
            {
                throw new Exception("Read functionality not licensed");
            }
        }
    }

    private class RegistryCheck
    {
        static RegistryCheck()
        {
            // All-bits test for Registry alone. QueryServerCheck is looser and also accepts
            // Gateway.
            if ((LicenseGuard.GetLicensedFunctions() & LicensedFunctions.Registry) != LicensedFunctions.Registry)
            {
                throw new Exception("Read functionality not licensed");
            }
        }
    }

    private class RepositoryCheck
    {
        static RepositoryCheck()
        {
            // Requires the Repository bits. A license with only Gateway passes RetrieveServerCheck
            // but fails here.
            if ((LicenseGuard.GetLicensedFunctions() & LicensedFunctions.Repository) != LicensedFunctions.Repository)
            {
                throw new Exception("Read functionality not licensed");
            }
        }
    }

    private class GatewayCheck
    {
        static GatewayCheck()
        {
            if ((LicenseGuard.GetLicensedFunctions() & LicensedFunctions.Gateway) != LicensedFunctions.Gateway)
            {
                throw new Exception("Read functionality not licensed");
            }
        }
    }

    private class SourceCheck
    {
        static SourceCheck()
        {
            if ((LicenseGuard.GetLicensedFunctions() & LicensedFunctions.Source) != LicensedFunctions.Source)
            {
                throw new Exception("Read functionality not licensed");
            }
        }
    }

    private class ImageSourceCheck
    {
        static ImageSourceCheck()
        {
            // All-bits test for ImageSource, independent of the Source check above.
            if ((LicenseGuard.GetLicensedFunctions() & LicensedFunctions.ImageSource) != LicensedFunctions.ImageSource)
            {
                throw new Exception("Read functionality not licensed");
            }
        }
    }

    private class ConsumerCheck
    {
        static ConsumerCheck()
        {
            if ((LicenseGuard.GetLicensedFunctions() & LicensedFunctions.Consumer) != LicensedFunctions.Consumer)
            {
                throw new Exception("Read functionality not licensed");
            }
        }
    }

    private class ImageConsumerCheck
    {
        static ImageConsumerCheck()
        {
            // All-bits test for ImageConsumer, independent of the Consumer check.
            if ((LicenseGuard.GetLicensedFunctions() & LicensedFunctions.ImageConsumer) != LicensedFunctions.ImageConsumer)
            {
                throw new Exception("Read functionality not licensed");
            }
        }
    }

    private class QueryServerCheck
    {
        static QueryServerCheck()
        {
            // Fails only when neither bit is present. For example, a license with Gateway but not
            // Registry gives Gateway & (Registry | Gateway) = Gateway, which is nonzero, so
            // query-server operations are allowed.
            if ((LicenseGuard.GetLicensedFunctions() & (LicensedFunctions.Registry | LicensedFunctions.Gateway)) == 0)
            {
                throw new Exception("Query Server functionality not licensed");
            }
        }
    }

    private class RetrieveServerCheck
    {
        static RetrieveServerCheck()
        {
            // Either Repository or Gateway is enough. Only a license lacking both throws.
            if ((LicenseGuard.GetLicensedFunctions() & (LicensedFunctions.Repository | LicensedFunctions.Gateway)) == 0)
            {
                throw new Exception("Retrieve Server functionality not licensed");
            }
        }
    }

    private class ProvideAndRegisterServerCheck
    {
        static ProvideAndRegisterServerCheck()
        {
            // Either Repository or XDR is enough. For example, XDR alone gives a nonzero mask, so
            // the check passes.
            if ((LicenseGuard.GetLicensedFunctions() & (LicensedFunctions.Repository | LicensedFunctions.XDR)) == 0)
            {
                throw new Exception("ProvideAndRegister Server functionality not licensed");
            }
        }
    }

    private class StoredQueryAndRetrieveClientCheck
    {
        static StoredQueryAndRetrieveClientCheck()
        {
            // Either Consumer or Gateway is enough. A Gateway-only license therefore passes both
            // this check and the query and retrieve server checks.
            if ((LicenseGuard.GetLicensedFunctions() & (LicensedFunctions.Consumer | LicensedFunctions.Gateway)) == 0)
            {
                throw new Exception("StoredQuery and Retrieve  Client functionality not licensed");
            }
        }
    }

    private class PixClientCheck
    {
        static PixClientCheck()
        {
            // Compares with zero like the combined checks, so any set bit of PixConsumer lets the
            // check pass.
            if ((LicenseGuard.GetLicensedFunctions() & LicensedFunctions.PixConsumer) == 0)
            {
                throw new Exception("Pix Client functionality not licensed");
            }
        }
    }
}
