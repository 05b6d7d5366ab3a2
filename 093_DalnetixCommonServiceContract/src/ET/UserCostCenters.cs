/*
 * Per-user cost center lists keyed by user id, with one shared instance resolved from the service
 * locator on first use.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class UserCostCenters : AbstractDictionaryTable<Guid, IList<CostCenterDto>>
    {
        private static readonly Lock Locking = new Lock();
        private static UserCostCenters _tet;
        public static UserCostCenters ET
        {
            get
            {
                // Under the lock, only one thread calls the locator while the cached instance is
                // still null.
                lock (Locking)
                {
                    if (_tet == null)
                    {
                        _tet = Locator.Get<UserCostCenters>();
                    }
                }

                return _tet;
            }
        }

        /// <summary>
        /// Placeholder cost center with an empty id and an empty name, shared as a single static
        /// instance.
        /// </summary>
        public static CostCenterDto EmptyValue = new CostCenterDto(){ Id = Guid.Empty, Name = String.Empty };
    }
}
