/*
 * Exposes named entries of the activity state-log type table as static properties. Each one is
 * looked up by key in the shared ET table on its first read and then kept in a static field.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.ActivityCR.Service.Contract.ET
{
    public class ActivityStateLogTypes : DramerexTypeEnumerationTable<ActivityStateLogTypes>
    {
        private static DramerexTypeDto _activityCreated;
        /// <summary>
        /// On the first read the getter calls ET["CREATED"] and stores the result; later reads
        /// return the stored object without a lookup. If the lookup yields null, the field stays
        /// null and the lookup runs again on the next read.
        /// </summary>
        public static DramerexTypeDto ActivityCreated
        {
            get
            {
                // There is no locking, so concurrent first reads may each perform the lookup, and
                // the last assignment is kept.
                if (_activityCreated == null)
                    _activityCreated = ET["CREATED"];
                return _activityCreated;
            }
        }
        /// <summary>
        /// The remaining properties follow the same pattern with the keys CRCREATED, COMPLETED,
        /// CLOSED and SWITCHSTATE.
        /// </summary>
        private static DramerexTypeDto _cRCreated;
        public static DramerexTypeDto CRCreated
        {
            get
            {
                if (_cRCreated == null)
                    _cRCreated = ET["CRCREATED"];
                return _cRCreated;
            }
        }

        private static DramerexTypeDto _completed;
        public static DramerexTypeDto Completed
        {
            get
            {
                if (_completed == null)
                    _completed = ET["COMPLETED"];
                return _completed;
            }
        }

        /// <summary>
        /// Once a value is cached it is not read from ET again for the life of the process.
        /// </summary>
        private static DramerexTypeDto _activityClosed;
        public static DramerexTypeDto ActivityClosed
        {
            get
            {
                if (_activityClosed == null)
                    _activityClosed = ET["CLOSED"];
                return _activityClosed;
            }
        }

        private static DramerexTypeDto _switchState;
        public static DramerexTypeDto SwitchState
        {
            get
            {
                if (_switchState == null)
                    _switchState = ET["SWITCHSTATE"];
                return _switchState;
            }
        }
    }
}
