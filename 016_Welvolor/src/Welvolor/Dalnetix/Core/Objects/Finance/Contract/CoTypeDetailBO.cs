/*
 * Binds CoTypeDetailVO to CoTypeDetailDO through BaseBO, adding nothing beyond an empty
 * constructor.
 */
using welvolor.dalnetix.Core.Values.Finance.Contract;
using Dalnetix.Core.ServiceLocator;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql.Finance.Contract;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract;

public class CoTypeDetailBO: BaseBO<CoTypeDetailVO,CoTypeDetailDO>
{
    public CoTypeDetailBO()
    {

    }
}
