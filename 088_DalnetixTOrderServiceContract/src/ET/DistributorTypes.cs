/*
 * Exposes two distributor types from the enumeration table by key, each fetched on first access
 * and kept in a static field.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.TOrder.Service.Contract.ET
{
    public class DistributorTypes : DramerexTypeEnumerationTable<DistributorTypes>
    {
        private static DramerexTypeDto _central, _distribution;

        /// <summary>
        /// Centralni sklad
        /// </summary>
        public static DramerexTypeDto Central
        {
            // Looks up "CENTRAL_WH" only while the cached field is null, so if the lookup yields
            // null, the next access tries again.
            get
            {
                if (_central == null)
                    _central = ET["CENTRAL_WH"];
                return _central;
            }
        }

        /// <summary>
        /// Distribucni sklad
        /// </summary>
        public static DramerexTypeDto Distribution
        {
            get
            {
                if (_distribution == null)
                    _distribution = ET["DISTRIBUTION_WH"];
                return _distribution;
            }
        }
    }
}
