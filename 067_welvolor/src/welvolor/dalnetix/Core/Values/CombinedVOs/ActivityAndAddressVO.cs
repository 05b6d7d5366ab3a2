/*
 * Pairs an activity with an address in one object; it does not derive from BaseVO and has no Id of
 * its own.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.CombinedVOs
{
    /// <summary>
    /// Combination of Activity and Address
    /// </summary>
    public class ActivityAndAddressVO
    {
        #region Constructors

        public ActivityAndAddressVO() { }

        /// <summary>
        /// Stores both references as given; either may be null.
        /// </summary>
        public ActivityAndAddressVO(ActivityVO pAct, AddressVO pAddr)
        {
            Activity = pAct;
            Address = pAddr;
        }
        #endregion

        public ActivityVO Activity { get; set; }

        public AddressVO Address { get; set; }
    }
}
