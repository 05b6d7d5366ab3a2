/*
 * Declares data access for CoValue records via the generic IDao, with queries scoped by supplier,
 * field, contract, person or field key. The lookups take either Guid field ids or string field
 * keys.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Security.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Contract.Dao.Contract.Domain;

namespace Dalnetix.Contract.Dao.Contract
{
    public interface ICoValueDao : IDao<CoValue>
    {
        IList<CoValue> ListPreviousValues(Guid supplierId);

        IList<CoValue> ListPreviousFieldValues(Guid supplierId, Guid field);

        IList<CoValue> ListFieldsIn(params Guid[] ids);

        IList<CoValue> ListValuesFor(Guid contractId);

        /// <summary>
        /// This returns List, not IList, and selects the field by a string key rather than by id.
        /// </summary>
        List<CoValue> GetValueForField(Guid contractId, string fieldKeyType);

        List<CoValue> GetValuesForField(Guid? contract, Guid? personId, string type);

        /// <summary>
        /// contractTypeId and contractStateIds default to null, so a caller can pass only contract,
        /// field and value and leave those filters out.
        /// </summary>
        CoValue GetValueByFieldAndValue(Guid? contractId, Guid? coFieldId, string value, Guid? contractTypeId = null, List<Guid> contractStateIds = null);
    }
}
