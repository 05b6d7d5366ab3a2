/*
 * Associates an entry type and an entry description with a user profile group, under the sync name
 * EDEntryTypeUPGroup.
 */
using System;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace welvolor.dalnetix.Core.Values.Finance.ExpenseDiary
{
    public class EDEntryTypeUPGroupVO : BaseVO
    {
        public override string SyncName
        {
            get { return "EDEntryTypeUPGroup"; }
        }

        public EDEntryTypeUPGroupVO()
        {
        }

        /// <summary>
        /// Passes the id to the BaseVO constructor instead of assigning Id afterwards.
        /// </summary>
        public EDEntryTypeUPGroupVO(Guid pId) : base(pId) { }

        public EntryTypeVO EntryType { get; set; }

        public EntryDescriptionVO EntryDescription { get; set; }

        public UserProfileGroupVO ProfileGroup { get; set; }
    }
}
