/*
 * Value object tying a SearchConfigVO to an institution, a person and a user, with SyncName fixed
 * to "DFGroupLastUsed".
 */
using System;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;

namespace welvolor.dalnetix.Core.Values
{
    public class DFGroupLastUsedVO : BaseVO
    {
        public SearchConfigVO SearchConfig { get; set; }
        public InstitutionVO Institution { get; set; }
        public PersonVO Person { get; set; }
        public UserVO User { get; set; }

        /// <summary>
        /// Both constructors forward to BaseVO, the second passing a given id.
        /// </summary>
        public DFGroupLastUsedVO() { }
        public DFGroupLastUsedVO(Guid pId) : base(pId) { }

        public override string SyncName
        {
            get { return "DFGroupLastUsed"; }
        }
    }
}
