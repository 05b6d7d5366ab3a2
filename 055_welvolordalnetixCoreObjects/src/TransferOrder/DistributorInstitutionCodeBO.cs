/*
 * Business object for distributor-to-institution code records, built on the generic BaseBO. Both
 * static queries pass every argument unchanged to the inherited DataInstance and return its list
 * as is, so all filtering happens there.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrders;
using welvolor.dalnetix.Data.Sql.TransferOrder;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects.TransferOrder;

public class DistributorInstitutionCodeBO : BaseBO<DistributorInstitutionCodeVO, DistributorInstitutionCodeDO>
{
    public DistributorInstitutionCodeBO()
    {
    }

    public DistributorInstitutionCodeBO(DistributorInstitutionCodeVO vo)
        : base(vo)
    {
    }

    public static List<DistributorInstitutionCodeVO> List(DistributorVO distributor, InstitutionVO institution,
        DateTime? date, bool onlyApproved, bool filterRejected = true)
    {
        return DataInstance.List(distributor, institution, date, onlyApproved, filterRejected);
    }

    /// <summary>
    /// Adds a free-text filter to the List arguments. Its empty-string default is passed through
    /// like any other value, and the business object does no matching of its own.
    /// </summary>
    public static List<DistributorInstitutionCodeVO> ListFilter(DistributorVO distributor, InstitutionVO institution,
        DateTime? date, bool onlyApproved, bool filterRejected = true, string filter = "")
    {
        return DataInstance.ListFilter(distributor, institution, date, onlyApproved, filterRejected, filter);
    }
}
