/*
 * Reads certificates from the current user's personal store and turns them into flat
 * CertificateInfo records, or loads a single certificate by thumbprint or from a
 * password-protected file. ListCertificates keeps only certificates valid at the current local
 * time, prints each one to the console, and collects its key-usage flags and enhanced-key-usage
 * OIDs into the record's Usages list.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Dalnetix.Tools.Service;

public class CertificateHelper
{
    public const string CertificateThumbPrintKey = "CERTIFICATE_THUMB";
    public const string CertificateFilePath = "CERTIFICATE_FILEPATH";

    /// <summary>
    /// Subject takes only the simple name (the common name or a similar field), while Issuer keeps
    /// the full distinguished name; Usages starts empty and ListCertificates fills it afterwards.
    /// </summary>
    private static CertificateInfo ConvertX509Certicate2(X509Certificate2 cert)
    {
        var certInfo = new CertificateInfo
        {
            Thumbprint = cert.Thumbprint,
            Issuer = cert.Issuer,
            Subject = cert.GetNameInfo(X509NameType.SimpleName, false),
            NotAfter = cert.NotAfter,
            NotBefore = cert.NotBefore,
            FriendlyName = cert.FriendlyName,
        };
        return certInfo;
    }

    public static List<CertificateInfo> ListCertificates()
    {
        var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        // OpenExistingOnly makes Open throw if the store does not exist, rather than creating it.
        store.Open(OpenFlags.OpenExistingOnly);
        var certificates = store.Certificates;

        var t = new List<CertificateInfo>();

        // FindByTimeValid with DateTime.Now keeps certificates whose validity period covers the
        // present moment; passing false for validOnly skips chain validation.
        foreach (var certificate in certificates
                     .Find(X509FindType.FindByTimeValid, DateTime.Now, false))
        {
            Console.WriteLine(
                $"{certificate.Thumbprint} '{certificate.Subject}' '{certificate.Issuer}' {certificate.NotBefore} {certificate.NotAfter} '{certificate.FriendlyName}' '{certificate.GetNameInfo(X509NameType.SimpleName, false)}'");

            var cert = ConvertX509Certicate2(certificate);

            foreach (var ext in certificate.Extensions)
            {
                if (ext is X509KeyUsageExtension ext2)
                {
                    Console.WriteLine(ext2.KeyUsages);
                    // The key usage flags go in as one entry holding the combined enum text, e.g.
                    // "DigitalSignature, KeyEncipherment".
                    cert.Usages.Add(ext2.KeyUsages.ToString());
                }

                if (ext is not X509EnhancedKeyUsageExtension ext3) continue;

                var en = ext3.EnhancedKeyUsages.GetEnumerator();
                while (en.MoveNext())
                {
                    var oid = en.Current;
                    Console.WriteLine(oid.FriendlyName + "(" + oid.Value + ")");
                    // Each enhanced usage adds its dotted OID value rather than its friendly name,
                    // so one certificate can add several entries.
                    cert.Usages.Add(oid.Value);
                }
            }

            t.Add(cert);
        }

        return t;
    }

    public static X509Certificate2 GetCertificateByThumbprint(string thumbprint)
    {
        var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        store.Open(OpenFlags.OpenExistingOnly);
        var certificate = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);

        // Matching is by thumbprint with validOnly false, so expired certificates can be returned;
        // the first match wins and null means no match.
        if (certificate.Count > 0)
        {
            return certificate[0];
        }
        else
        {
            return null;
        }
    }

    public static X509Certificate2 GetCertificateByFilePath(string filePath, string password)
    {
        // The password unlocks the file's private key; a wrong password or an unreadable file
        // makes the constructor throw.
        return new X509Certificate2(filePath, password);
    }

    public class CertificateInfo
    {
        public string Thumbprint { get; set; }

        public string Subject { get; set; }

        public string Issuer { get; set; }

        public string FriendlyName { get; set; }

        public DateTime NotBefore { get; set; }

        public DateTime NotAfter { get; set; }

        public List<string> Usages { get; set; } = new();

        public string UsageTexts
        {
            get
            {
                // A comma follows every usage, so ["A","B"] yields "A,B," and an empty list yields
                // an empty string.
                if (Usages == null) return null;
                var t = new StringBuilder();
                foreach (var v in Usages)
                {
                    t.AppendFormat("{0}{1}", v, ",");
                }

                return t.ToString();
            }
        }
    }
}
