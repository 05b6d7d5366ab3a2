/*
 * Holds one commission value object, and reads the commissions not yet processed through the
 * shared BaseDOgeneric instance for CommissionDO and CommissionVO.
 */
using System.Collections.Generic;
using welvolor.dalnetix.Core.Objects;
using dalnetix.Core.Values.EventManagement;
using welvolor.dalnetix.Data.Sql;
using dalnetix.Data.Sql.EventManagement;

namespace dalnetix.Core.Objects.EventManagement
{
    public class CommissionBO : BaseBO<CommissionVO, CommissionDO>
    {
        public CommissionBO(CommissionVO com) { Values = com; }

        public static List<CommissionVO> GetUnproccessedCommissions()
        {
            return
                 welvolor.dalnetix.Data.Sql.BaseDOgeneric<CommissionDO, CommissionVO>.
                     Instance.GetUnproccessedCommissions();
        }

    }
}
