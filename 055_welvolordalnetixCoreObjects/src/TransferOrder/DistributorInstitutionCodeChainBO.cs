/*
 * Business object for distributor institution code chain records. Its three static lookups forward
 * their arguments unchanged to the inherited DataInstance and return its list.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrders;
using welvolor.dalnetix.Data.Sql.TransferOrder;

namespace welvolor.dalnetix.Core.Objects.TransferOrder;

public class DistributorInstitutionCodeChainBO : BaseBO<DistributorInstitutionCodeChainVO,
    DistributorInstitutionCodeChainDO>
{
    public DistributorInstitutionCodeChainBO()
    {
    }

    public DistributorInstitutionCodeChainBO(DistributorInstitutionCodeChainVO vo)
        : base(vo)
    {
    }

    public static List<DistributorInstitutionCodeChainVO> FindBy(DistributorVO distributor, string code)
    {
        return DataInstance.FindBy(distributor, code);
    }

    /// <summary>
    /// Narrows the two-argument FindBy by a chain value. Both overloads return a list rather than a
    /// single record.
    /// </summary>
    public static List<DistributorInstitutionCodeChainVO> FindBy(DistributorVO distributor, string code,
        string chain)
    {
        return DataInstance.FindBy(distributor, code, chain);
    }

    /// <summary>
    /// Unlike List in DistributorInstitutionCodeBO, the date here is not nullable.
    /// </summary>
    public static List<DistributorInstitutionCodeChainVO> ListFor(DistributorVO distributor, string chain,
        DateTime date)
    {
        return DataInstance.ListFor(distributor, chain, date);
    }
}
