/*
 * Builds contract numbers from a four-digit year, a four-digit user rank and a six-digit counter.
 * The rank is the owner's 1-based position among all users ordered by add date, with ties broken
 * by id, read by a SQL query with the owner bound to :userid. The counter uses the same yearly key
 * and locked sequence as ContractDocNumberingStrategy, so both advance one shared count per user.
 */
using Dalnetix.Common.Dao.Contract;
using System;
using System.Collections.Generic;

namespace PRIVONOR.Eforms;

public class ContractUserNumNumberingStrategy : IDocNumberingStrategy
{
    private readonly ISQLRunnerDao _runnerDao;
    private readonly IExtraDataDao _extraDataDao;
    private readonly IUserDao _userDao;

    public ContractUserNumNumberingStrategy(
        IExtraDataDao extraDataDao,
        IUserDao userDao,
        ISQLRunnerDao sqlRunnerDao
        )
    {
        _extraDataDao = extraDataDao;
        _userDao = userDao;
        _runnerDao = sqlRunnerDao;
    }

    public string GetNumber(Guid dataOwner)
    {
        var user = _userDao.Find(dataOwner, false);

        var sql = @"select num from (select id_0090,rank() over (order by adddate_0090, id_0090) as num from T0090_USER) as xu where id_0090 = :userid";

        long userNum = Convert.ToInt64(_runnerDao.ExecuteScalar(sql, new Dictionary<string, object>{
            {"userid",dataOwner } }));

        string userNumSting = "0000";
        userNumSting += userNum.ToString();
        userNumSting = userNumSting.Substring(userNumSting.Length - 4);

        var key = "MAX_SEQCONUM_" + DateTime.Now.Year.ToString();

        int intSequentialNumber = BasicDocNumberingStrategy.GetNextSequentialNumber(_extraDataDao, user.Id, key);
        string sSequentialNumber = "000000" + intSequentialNumber.ToString();
        sSequentialNumber = sSequentialNumber.Substring(sSequentialNumber.Length - 6);
        // Both parts keep only their last digits: in 2025, rank 12 and counter 34 give
        // 20250012000034.
        string conum = DateTime.Now.Year.ToString() + userNumSting + sSequentialNumber;
        return conum;
    }
}
