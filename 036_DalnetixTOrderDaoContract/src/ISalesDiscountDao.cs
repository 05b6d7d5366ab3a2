using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Contract
{
    /// <summary>
    /// DAO pre načítanie Obchodných zľavách
    /// </summary>
    public interface ISalesDiscountDao : IDao<SalesDiscount>
    {
        /// <summary>
        ///  Vráti obchodné zľavy, ktoré spĺňajú zadané kritéria
        /// </summary>
        /// <param name="institutionId">Id inštitúcie ktorej sa bude obchodná zľava </param>
        /// <param name="distributorId">Id distributora platným pre distra</param>
        IList<SalesDiscount> FindSalesDiscount(Guid? institutionId, Guid? distributorId = null,
            Guid? productGroupId = null, Guid? salesDiscountTypeId = null, DateTime? validFrom = null,
            DateTime? validTo = null);
    }
}
