/*
 * Implements the presentation layer's unit-of-work scope interface; Begin has no logic of its own
 * and only opens a scope through AsyncLocalStorage.BeginScope.
 */
using Welvolor.Dalnetix.Common;
using Welvolor.Spring;
using dalnetix.Client.Win.SharedStrings;
using TelsaVio.Client.Win.Base.Services;

namespace TelsaVio.Client.Win.Base
{
    internal class AsyncLocalUnitOfWorkScope : dalnetix.Client.Presentation.Shared.IUnitOfWorkScope
    {
        public void Begin()
        {
            AsyncLocalStorage.BeginScope();
        }
    }
}
