/*
 * Loads the current user's certificate from a file whose path is stored as per-user extra data
 * under the key this class reports as ExtradataKey. The password for the file comes from the
 * Password property, which the caller must set beforehand.
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.Tools.Service;
using System.Security.Cryptography.X509Certificates;

namespace Dalnetix.Common.Service
{
    public class BaseFileSystemStorageService : BaseSecureStorageService
    {
        public string Password { get; set; }

        public override string ExtradataKey
        {
            get { return "CERTIFICATE_FILEPATH"; }
        }

        public override X509Certificate2 GetCertificate()
        {
            // The literal is the same key ExtradataKey returns, so a path written through the base
            // SetData is the one read back here. No stored row means the user has no configured
            // certificate, and null is returned without touching the file system.
            var extraData = ExtraDataDao.GetData(UserId, "CERTIFICATE_FILEPATH");
            if (extraData == null)
            {
                return null;
            }
            var path = extraData.Data;
            var password = Password; //Находим данные сертификата для сервиса
            return CertificateHelper.GetCertificateByFilePath(path, password); //Загружаем сертификат
        }
    }
}
