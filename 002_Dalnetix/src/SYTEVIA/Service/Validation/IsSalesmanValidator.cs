/*
 * Accepts a value only if it parses as a GUID that is the supplier id of an active EXT_SMLOUVA
 * contract in state SMLOUVA_OZ_AKTIVNI.
 */
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.SYTEVIA.Service.Validation;

public class IsSalesmanValidator : ICoValueValidator
{
    protected IHibernateDaoSupportImpl Dao { get; set; }

    public bool Validate(Guid contractId, string value)
    {
        if (!Guid.TryParse(value, out var salesmanId))
        {
            return false;
        }

        // Non-GUID text fails early without a query.
        return Dao.GetActive<ContractDomain>().Where(c => c.SupplierId == salesmanId && c.Type.Key == "EXT_SMLOUVA" && c.State.Key == "SMLOUVA_OZ_AKTIVNI").Any();
    }
}
