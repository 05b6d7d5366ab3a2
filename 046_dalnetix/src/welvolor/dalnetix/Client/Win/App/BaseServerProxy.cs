/*
 * Gives synchronous callers a MobileProxy by blocking on MobileProxy.Create through
 * AsyncHelper.RunSync on every call.
 */
using Welvolor.Dalnetix.Common;

namespace welvolor.dalnetix.Client.Win.App
{
    public class BaseServerProxy
    {
        public static MobileProxy GetProxy()
        {
            return welvolor.dalnetix.Shared.AsyncHelper.RunSync(async () => await MobileProxy.Create());
        }
    }
}
