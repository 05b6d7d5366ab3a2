/*
 * Exposes a shared dictionary table from a state Guid to the roles allowed for that state,
 * together with the RoleForState entry type it stores.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Dalnetix.EnumerationTables;
using Dalnetix.Core.ServiceLocator;

namespace Dalnetix.StateMachine.ET
{
    public class StateRights : AbstractDictionaryTable<Guid, IList<RoleForState>>
    {
        private static StateRights _et;
        /// <summary>
        /// Concurrent first reads may each call the locator, but EnsureInitialized keeps only one
        /// result, and later reads reuse it.
        /// </summary>
        public static new StateRights ET =>
            LazyInitializer.EnsureInitialized(ref _et,() => Locator.Get<StateRights>());

        static StateRights()
        {
            StaticInitialize();
        }

        private static void StaticInitialize()
        {
        }
    }

    /// <summary>
    /// One role entry of a state. StateRightsDataAdapter fills Id with the StateRight's Id.
    /// </summary>
    public class RoleForState
    {
        public Guid Id { get; set; }
        public Guid RoleId { get; set; }
        public string RoleName { get; set; }

        public RoleForState(Guid id, Guid roleId, string roleName)
        {
            Id = id;
            RoleId = roleId;
            RoleName = roleName;
        }
    }
}
