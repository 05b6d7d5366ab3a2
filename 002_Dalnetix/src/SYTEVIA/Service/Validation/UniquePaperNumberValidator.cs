/*
 * Accepts a paper number only if no other contract of type BASIC_SMLOUVA, TRADING_SMLOUVA or
 * GOLD_SMLOUVA, outside state VYRAZENO and passing the active-flag filter, already holds it in
 * CF_M_CSP. The validated contract is excluded, so saving it again keeps its own number.
 */
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Validation;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Contract.Dao.Contract.Domain;

namespace Dalnetix.SYTEVIA.Service.Validation;

public class UniquePaperNumberValidator : ICoValueValidator
{
    protected IHibernateDaoSupportImpl Dao { get; set; }

    public bool Validate(Guid contractId, string contractNumber)
    {
        return !Dao.GetQuery<ContractDomain>()
            .Where(c => c.Id != contractId && c.State.Key != "VYRAZENO"
                && (c.Type.Key == "BASIC_SMLOUVA" || c.Type.Key == "TRADING_SMLOUVA" || c.Type.Key == "GOLD_SMLOUVA")
                && c.Values.Any(v => v.Field.Key == "CF_M_CSP" && v.Value == contractNumber))
            .AddActiveFlag()
            .Any();
    }
}
