using welvolor.dalnetix.Core.Dao;
using welvolor.dalnetix.Core.Dao.Finance.Contract;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Core.SQL;
using TelsaVio.Core.Dao.Interface;
using TelsaVio.Core.Objects;
using SF.Data.QueryBuilder.Interfaces.Filter;
using SF.Data.QueryBuilder.Interfaces;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql.Finance.Contract;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract;

/// <summary>
/// Business object for contract type details; all behaviour comes from BaseBO with the given value
/// and data object types.
/// </summary>
public class CoTypeDetailBO: BaseBO<CoTypeDetailVO,CoTypeDetailDO>
{
    public CoTypeDetailBO()
    {

    }
}
