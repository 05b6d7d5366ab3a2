/*
 * Deprecated subclass that adds nothing to Dalnetix.StateMachine.StateModelCacheRefreshListener
 * and only hands its reader and cache service to the base constructor.
 */
using System;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.StateMachine;

namespace PRIVONOR.Eforms.Statemachine
{
    [Obsolete("Use Dalnetix.StateMachine.StateModelCacheRefreshListener")]
    public class StateModelCacheRefreshListener : Dalnetix.StateMachine.StateModelCacheRefreshListener
    {
        public StateModelCacheRefreshListener(ICachingModelReader reader, IEvictableCacheService cacheService) : base(reader, cacheService)
        {
        }
    }
}
