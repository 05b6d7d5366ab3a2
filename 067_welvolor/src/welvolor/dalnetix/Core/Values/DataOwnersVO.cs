/*
 * Value object pairing a RoleVO and a GroupVO with a set of boolean access flags. The first three
 * flags use explicit backing fields and the rest are auto-properties; every flag is false on a new
 * instance until set.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class DataOwnersVO : BaseVO
    {
        private RoleVO _Role;
        public RoleVO Role
        {
            get { return _Role; }
            set { _Role = value; }
        }

        private GroupVO _Group;
        public GroupVO Group
        {
            get { return _Group; }
            set { _Group = value; }
        }

        private bool _Access_OnlyMy;
        public bool Access_OnlyMy
        {
            get { return _Access_OnlyMy; }
            set { _Access_OnlyMy = value; }
        }

        private bool _Access_All;
        public bool Access_All
        {
            get { return _Access_All; }
            set { _Access_All = value; }
        }
        private bool _Access_subordinate;
        public bool Access_Subordinate
        {
            get { return _Access_subordinate; }
            set { _Access_subordinate = value; }
        }

        public bool Access_SameGeoUnit { get; set; }
        public bool Access_SameGeoUnitAndUserType { get; set; }
        public bool Access_SameUserType { get; set; }
        public bool Access_Deactivated { get; set; }
        public bool Access_Supervisor { get; set; }
        public bool IAmReferenced { get; set; }
        /// <summary>
        /// Access_samegeounits and AccessDeactivated are separate properties from
        /// Access_SameGeoUnit and Access_Deactivated, and each holds its own value.
        /// </summary>
        public bool Access_samegeounits { get; set; }
        public bool AccessDeactivated { get; set; }
        public bool ManagerLine1 { get; set; }

        public DataOwnersVO()
        {

        }
        /// <summary>
        /// Sets Id after the implicit base constructor runs.
        /// </summary>
        public DataOwnersVO(Guid pId)
        {
            this.Id = pId;
        }
    }
}
