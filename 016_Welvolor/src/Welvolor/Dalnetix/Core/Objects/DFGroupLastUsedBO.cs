/*
 * Static-only facade over DFGroupLastUsedDO.Instance that keeps no instances or state. It saves
 * last-used records, from a value object or a raw DataRow. For a user and a BaseVO it reads back
 * either a DynFldGroupVO or a SearchConfigVO.
 */
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    public class DFGroupLastUsedBO 
    {
        public static bool SyncSave(System.Data.DataRow dtr)
        {
            return DFGroupLastUsedDO.Instance.SyncSave(dtr);
        }

        /// <summary>
        /// Saving goes through SaveValue on the data object, with the change user passed along.
        /// </summary>
        public static bool Save(DFGroupLastUsedVO pDFGroupLastUsed, UserVO pChangeUser)
        {
            return DFGroupLastUsedDO.Instance.SaveValue(pDFGroupLastUsed, pChangeUser);
        }

        public static DynFldGroupVO GetDFGroupForUserAndPerInst(UserVO pUser, BaseVO pPersInst)
        {
            return DFGroupLastUsedDO.Instance.GetDFGroupForUserAndPerInst(pUser, pPersInst);
        }

        public static SearchConfigVO GetOrgUnitSearchConfigForUserAndPerInst(UserVO pUser, BaseVO pPersInst)
        {
            return DFGroupLastUsedDO.Instance.GetOrgUnitSearchConfigForUserAndPerInst(pUser, pPersInst);
        }
    }
}
