/*
 * Finds the current user's certificate by reading the ExtraData entry CERTIFICATE_THUMB for UserId
 * and looking the certificate up by that thumbprint through CertificateHelper; it returns null
 * when no entry exists.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;

using Dalnetix.Tools.Service;

using System.Security.Cryptography.X509Certificates;

namespace Dalnetix.Common.Service
{
    public class WindowsCertificateSecureStorageService : BaseSecureStorageService
    {
        public override string ExtradataKey
        {
            get { return "CERTIFICATE_THUMB"; }
        }

        public override X509Certificate2 GetCertificate()
        {

            ExtraData ed = ExtraDataDao.GetData(UserId, "CERTIFICATE_THUMB");

            if (ed == null) return null;

            return CertificateHelper.GetCertificateByThumbprint(ed.Data);

        }
    }
}
