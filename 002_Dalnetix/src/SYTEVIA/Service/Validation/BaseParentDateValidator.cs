/*
 * Base for validators that compare a date entered on a contract with the CF_M_DAY date of its
 * parent. Validate parses the value, finds the parent id and the parent's active CF_M_DAY value,
 * then hands both dates to the subclass rule.
 */
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Validation;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.SYTEVIA.Service.Validation;

public abstract class BaseParentDateValidator : ICoValueValidator
{
    protected IHibernateDaoSupportImpl Dao { get; set; }

    public bool Validate(Guid contractId, string value)
    {
        if (!DateTime.TryParse(value, out var signDate))
        {
            return false;
        }

        var parentId = Dao.GetQuery<ContractDomain>().Where(c => c.Id == contractId).Select(c => c.ParentContract.Id).FirstOrDefault();
        // A Guid.Empty result means no parent was found, and the value is accepted.
        if (parentId == Guid.Empty)
        {
            return true;
        }

        var parentValue = Dao.GetActive<CoValue>().Where(v => v.Contract.Id == parentId && v.Field.Key == "CF_M_DAY").Select(v => v.Value).FirstOrDefault();
        // A parent without a parsable CF_M_DAY date makes the value invalid.
        if (!DateTime.TryParse(parentValue, out var parentSignDate))
        {
            return false;
        }

        return Validate(contractId, signDate, parentId, parentSignDate);
    }

    protected abstract bool Validate(Guid contractId, DateTime signDate, Guid parentId, DateTime parentSignDate);
}
