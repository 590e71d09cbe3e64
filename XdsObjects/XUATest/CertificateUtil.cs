/*
 * Returns a copy of the one certificate in the given store whose subject name matches, ignoring
 * case. The store is opened read-only and scanned completely. No match or more than one match
 * throws ApplicationException. The finally block resets every enumerated certificate and closes
 * the store. For that reason the result is built as a new X509Certificate2 rather than returned as
 * the store's own object.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace XUATest
{
   public class CertificateUtil
    {
        public static X509Certificate2 GetCertificate(StoreName name, StoreLocation location, string subjectName)
        {
            X509Store certificateUsed = new X509Store(name, location);
            X509Certificate2Collection collection = null;
            // Open happens before the try, so if it throws, the finally block never runs Close.
            certificateUsed.Open(OpenFlags.ReadOnly);
            try
            {
                X509Certificate2 certificate = null;
                collection = certificateUsed.Certificates;
                for (int i = 0; i < collection.Count; i++)
                {
                    X509Certificate2 item = collection[i];
                    // SubjectName.Name is the full distinguished name, such as "CN=a, O=b".
                    // subjectName must therefore give the whole name in that format, not just the
                    // CN.
                    if (item.SubjectName.Name.ToLower() == subjectName.ToLower())
                    {
                        // The scan continues after the first match so that duplicates are
                        // detected.
                        if (certificate != null)
                        {
                            throw new ApplicationException(String.Format("There are multiple certificates for subject Name {0}", subjectName));
                        }
                        // This is a new object distinct from item, which the finally block resets.
                        certificate = new X509Certificate2(item);
                    }
                }
                if (certificate == null)
                {
                    throw new ApplicationException(String.Format("No certificate was found for subject Name {0}", subjectName));
                }
                return certificate;
            }
            finally
            {
                // collection stays null only if reading Certificates threw.
                if (collection != null)
                {
                    for (int i = 0; i < collection.Count; i++)
                    {
                        collection[i].Reset();
                    }
                }
                certificateUsed.Close();
            }
        }
    }
}
