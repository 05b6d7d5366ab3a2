/*
 * Builds contract numbers from a four-digit year, a seven-character cost center and a three-digit
 * per-user counter. The cost center number, or the user's login when there is none, is left-padded
 * with zeros or cut to its last seven characters. The counter comes from the shared locked
 * sequence under a key per calendar year, so it starts again at 1 each year and is shared with
 * ContractUserNumNumberingStrategy.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using System;

namespace PRIVONOR.Eforms;

public class ContractDocNumberingStrategy : IDocNumberingStrategy
{
    public IExtraDataDao ExtraDataDao { get; set; }
    public IUserDao UserDao { get; set; }

    public ContractDocNumberingStrategy(IExtraDataDao extraDataDao, IUserDao userDao)
    {
        ExtraDataDao = extraDataDao;
        UserDao = userDao;
    }

    public string GetNumber(Guid dataOwner)
    {
        var user = UserDao.Find(dataOwner, false);
        var costCenter = user.CostCenter;
        var costCenterString = "0000000";
        if (costCenter != null && costCenter.No != null)
        {
            costCenterString += costCenter.No;
            costCenterString = costCenterString.Substring(costCenterString.Length - 7);
        }
        else
        {
            costCenterString += user.Login;
            costCenterString = costCenterString.Substring(costCenterString.Length - 7);
        }
        var key = "MAX_SEQCONUM_" + DateTime.Now.Year.ToString();

        int intSequentialNumber = BasicDocNumberingStrategy.GetNextSequentialNumber(ExtraDataDao, user.Id, key);
        // Keeps the last three digits: in 2024, cost center 4711 and counter 5 give
        // 20240004711005.
        string sSequentialNumber = "000" + intSequentialNumber.ToString();
        sSequentialNumber = sSequentialNumber.Substring(sSequentialNumber.Length - 3);
        string conum = DateTime.Now.Year.ToString() + costCenterString + sSequentialNumber;
        return conum;
    }
}
