/*
 * Contract for G2NDiscountItem persistence: a bulk insert of items under one discount ID, plus a
 * DTO loader that takes and returns lists.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao.Contract
{
    public interface IG2NDiscountItemDao : IDao<G2NDiscountItem>
    {
        void BulkInsert(IEnumerable<G2NDiscountItem> results, Guid G2NDiscountId);
        IList<G2NDiscountItemDto> FastLoadDto(IList<G2NDiscountItemDto> list);
    }
}
