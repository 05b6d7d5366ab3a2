using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dao;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;

namespace Dalnetix.Contract.Dao.Hibernate
{
    /// <summary>
    /// Data Access Object class for ContractCommission
    /// </summary>
    public class ContractCommissionDao : HibernateDao<ContractCommission>, IContractCommissionDao
    {
        /// <summary>
        /// Detailne vypracovanie komisie pre zmluvu
        /// </summary>
        /// <param name="id">ID provizie</param>
        /// <returns></returns>
        public ContractCommission GetDetail(Guid id)
        {
            // The lookup is by Id, but the joins on the Values collections multiply rows, so the
            // distinct transformer below is needed before UniqueResult.
            var criteria = DoGetSession(true).CreateCriteria<ContractCommission>();
            criteria.AddActiveFlag();
            criteria.Add(Restrictions.Where<ContractCommission>(x => x.Id == id));
            criteria.SetFetchMode("SourceContract", FetchMode.Eager);
            criteria.SetFetchMode("ProfitingContract", FetchMode.Eager);
            criteria.SetFetchMode("CommissionType", FetchMode.Eager);
            // This is an inner join, so a commission whose source contract has no values is not
            // found and the method returns null.
            criteria.CreateAlias("SourceContract.Values", "SourceContractValues");
            // The profiting contract may have no values, so a left outer join keeps the commission
            // in that case.
            criteria.CreateAlias("ProfitingContract.Values", "ProfitingContractValues", JoinType.LeftOuterJoin);
            criteria.SetFetchMode("SourceContract.Values.Field", FetchMode.Eager);
            criteria.SetFetchMode("ProfitingContract.Values.Field", FetchMode.Eager);
            // Without this, UniqueResult would throw on the duplicate rows that come from the
            // collection joins.
            criteria.SetResultTransformer(NHibernate.Transform.Transformers.DistinctRootEntity);
            return criteria.UniqueResult<ContractCommission>();
        }

        /// <summary>
        /// vylistovanie všetkých provizií pre konkrétnu zmluvu
        /// </summary>
        /// <param name="contractId">ID zmluvy</param>
        /// <param name="types">Typ provizie - nastavenie výpočtu provízie a vygenerovania dokumentu</param>
        /// <returns>Zoznam záznamov, ak neexistuje zmluva, vráti sa prázdny zoznam</returns>
        public IList<ContractCommission> ListForContract(Guid contractId, List<Guid> types = null)
        {
            var criteria = DoGetSession(true).CreateCriteria<ContractCommission>();
            criteria.AddActiveFlag();
            // A commission matches when the contract is either its source or its profiting party.
            criteria.Add(Restrictions.Where<ContractCommission>(x => x.SourceContract.Id == contractId || x.ProfitingContract.Id == contractId));
            // A null types list means no type filter, but an empty list adds an empty disjunction.
            if (types != null)
            {
                var disjunction = Restrictions.Disjunction();
                foreach (var item in types)
                    disjunction.Add(Restrictions.Where<ContractCommission>(x => x.CommissionType.Id == item));
                criteria.Add(disjunction);
            }
            criteria.SetFetchMode("SourceContract", FetchMode.Eager);
            criteria.SetFetchMode("ProfitingContract", FetchMode.Eager);
            criteria.SetFetchMode("CommissionType", FetchMode.Eager);
            return criteria.List<ContractCommission>();
        }

        /// <summary>
        /// vráti sumu všetkých provízií pre konkrétnu zmluvu
        /// </summary>
        /// <param name="contractId">ID zmluvy</param>
        /// <param name="types">Typ provizie - nastavenie výpočtu provízie a vygenerovania dokumentu</param>
        /// <returns>Súčet, ak neexistuje zmluva, vráti 0</returns>
        public decimal GetAmount(Guid contractId, List<Guid> types = null)
        {
            var criteria = DoGetSession(true).CreateCriteria<ContractCommission>();
            criteria.AddActiveFlag();
            criteria.Add(Restrictions.Where<ContractCommission>(x => x.SourceContract.Id == contractId || x.ProfitingContract.Id == contractId));
            if (types != null)
            {
                var disjunction = Restrictions.Disjunction();
                foreach (var item in types)
                    disjunction.Add(Restrictions.Where<ContractCommission>(x => x.CommissionType.Id == item));
                criteria.Add(disjunction);
            }
            // Sum over no rows gives a database null, and the effect of UniqueResult<decimal> on
            // null rests on NHibernate.
            return criteria.SetProjection(Projections.Sum("Amount")).UniqueResult<decimal>();
        }

        /// <summary>
        /// vráti počet všetkých provízií pre konkrétnu zmluvu
        /// </summary>
        /// <param name="contractId">ID zmluvy</param>
        /// <param name="types">Typ provizie</param>
        /// <returns>Count, ak neexistuje zmluva, vráti 0</returns>
        public int GetCount(Guid contractId, List<Guid> types = null)
        {
            var criteria = DoGetSession(true).CreateCriteria<ContractCommission>();
            criteria.AddActiveFlag();
            criteria.Add(Restrictions.Where<ContractCommission>(x => x.SourceContract.Id == contractId || x.ProfitingContract.Id == contractId));
            if (types != null)
            {
                var disjunction = Restrictions.Disjunction();
                foreach (var item in types)
                    disjunction.Add(Restrictions.Where<ContractCommission>(x => x.CommissionType.Id == item));
                criteria.Add(disjunction);
            }
            // Count over no matching rows is 0, and the same contract and type filters as
            // GetAmount apply.
            return criteria.SetProjection(Projections.Count("Id")).UniqueResult<int>();
        }
    }
}
