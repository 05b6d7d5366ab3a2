/*
 * Keeps one NHibernate session per HTTP request by storing it in the request's Items under a fixed
 * key, so repeated GetSession calls within a request return the same session instead of opening
 * new ones.
 */
using Dalnetix.Core;
using Microsoft.AspNetCore.Http;
using NHibernate;
using ISession = NHibernate.ISession;
using System.Threading;

namespace Welvolor.SalesDataProcessor.Service.Factory
{
    public class SessionManagerImpl : SdpSessionManager
    {
        private const string SessionKey = "CONTEXT_SESSION";

        private static HttpContext CurrentHttpContext => ServiceLocator.Locator.Get<IHttpContextAccessor>().HttpContext;
        private static SynchronizationContext SynchronizationContext { get; set; }

        public override ISession GetSession()
        {
            // Needs a current request, because with no HttpContext this line throws; a missing
            // entry, or one that is not an ISession, leads to a new session.
            if (CurrentHttpContext.Items[SessionKey] is not ISession session)
            {
                session = Factory.OpenSession();
                CurrentHttpContext.Items[SessionKey] = session;
                if(SynchronizationContext == null)
                {

                    SynchronizationContext = new SynchronizationContext();
                }
            }

            return session;
        }
    }
}
