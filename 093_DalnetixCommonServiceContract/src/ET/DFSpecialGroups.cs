/*
 * Holds special DF groups keyed by Key and exposes the TARGET GROUPS entry.
 */
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class DFSpecialGroups : ObjectWithIdEnumerationTable<DFSpecialGroups, DFGroupDto>
    {
        #region override GetMemberKey
        protected override string GetMemberKey(DFGroupDto member)
        {
            return member.Key;
        }
        #endregion    

        private static DFGroupDto _targetGroup;
        public static DFGroupDto TargetGroup
        {
            get
            {
                // The entry is stored after the first non-null lookup and reused from then on. A
                // null result is not stored, so the next read looks the key up again.
                if (_targetGroup == null)
                {
                    _targetGroup = ET["TARGET GROUPS"];
                }
                return _targetGroup;
            }
        }
    }
}
