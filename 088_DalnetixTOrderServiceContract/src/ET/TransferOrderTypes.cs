/*
 * Exposes three order types from the enumeration table by key, each looked up on first access and
 * cached in its own static field.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.TOrder.Service.Contract.ET
{
    /// <summary>
    /// Typy objednavek
    /// </summary>
    public class TransferOrderTypes : DramerexTypeEnumerationTable<TransferOrderTypes>
    {
        /// <summary>
        /// These fields start null and keep being refilled until a lookup returns a non-null value,
        /// and they are shared by every caller.
        /// </summary>
        private static DramerexTypeDto _locked, _unlocked;
        private static DramerexTypeDto _dynamic;

        /// <summary>
        /// Uzamcena objednavka
        /// </summary>
        public static DramerexTypeDto Locked
        {
            get
            {
                if (_locked == null)
                    _locked = ET["LOCKED"];
                return _locked;
            }
        }

        /// <summary>
        /// Neuzamcena objednavka
        /// </summary>
        public static DramerexTypeDto Unlocked
        {
            get
            {
                if (_unlocked == null)
                    _unlocked = ET["UNLOCKED"];
                return _unlocked;
            }
        }

        /// <summary>
        /// Dynamicka objednavka
        /// </summary>
        public static DramerexTypeDto Dynamic
        {
            get
            {
                // The Dynamic property reads the key "DYNAMIC_ALL_PRODUCT", which does not match
                // its property name, unlike LOCKED and UNLOCKED.
                if (_dynamic == null)
                    _dynamic = ET["DYNAMIC_ALL_PRODUCT"];
                return _dynamic;
            }
        }
    }
}
