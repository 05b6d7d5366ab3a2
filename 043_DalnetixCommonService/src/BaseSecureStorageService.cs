/*
 * Base for per-user secure storage: it writes a string value under a subclass-chosen extra-data
 * key for the signed-in user and leaves certificate retrieval to subclasses. SecurityService and
 * ExtraDataDao are injected properties and must be set before any member is used.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using System;
using System.Security.Cryptography.X509Certificates;

namespace Dalnetix.Common.Service
{
    public abstract class BaseSecureStorageService : ISecureStorage
    {
        public ISecurityService SecurityService { get; set; }
        public IExtraDataDao ExtraDataDao { get; set; }
        /// <summary>
        /// Resolved on every access from the security service, so reads and writes always target
        /// whoever is the current user at call time.
        /// </summary>
        protected Guid UserId
        {
            get
            {
                return SecurityService.CurrentUser.Id;
            }
        }

        public virtual string ExtradataKey { get; }

        /// <summary>
        /// The value is stored as its ToString() text, so subclasses read it back as a string.
        /// </summary>
        public virtual void SetData(object data)
        {
            ExtraDataDao.SetData(UserId, ExtradataKey, data.ToString());
        }

        public abstract X509Certificate2 GetCertificate();
    }
}
