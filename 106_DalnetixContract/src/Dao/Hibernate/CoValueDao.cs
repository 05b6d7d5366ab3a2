/*
 * Data access for contract field values (CoValue) through NHibernate, built on the generic
 * HibernateDao base. The list and lookup methods join each value to its contract and field, filter
 * by supplier, contract, field key or value, and mostly restrict to active rows through
 * AddActiveFlag. Save records CoValueHistory entries through CoValueHistoryDao before delegating
 * to the base save, but only for fields that log history. A static helper builds a correlated
 * full-text subquery that another query over contracts can embed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NHibernate.Criterion;
using NHibernate.Transform;
using Dalnetix.ModuleSettings;
using Spring.Transaction.Interceptor;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Resources;
using Dalnetix.Common;
using Dalnetix.Security.Service;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using NHibernate;
using Dalnetix.Core.Domain;

namespace Dalnetix.Contract.Dao.Hibernate
{
    public class CoValueDao : HibernateDao<CoValue>, ICoValueDao
    {
        /// <summary>
        /// Used only by Save, to read existing history for a contract, field and type and to write
        /// new history records.
        /// </summary>
        public virtual ICoValueHistoryDao CoValueHistoryDao { get; set; }

        /// <summary>
        /// Finds the latest valid value of each field on the supplier's contracts
        /// </summary>
        public IList<CoValue> ListPreviousValues(Guid supplierId)
        {
            // Null aliases only name the joined entities inside the QueryOver lambdas; NHibernate
            // binds them to the join and they are never dereferenced here.
            ContractDomain contractDomain = null;
            CoField coField = null;
            // The database filters by supplier only; validity, grouping by field key and picking
            // the newest Changedate run in memory. For example, three valid values for key "X"
            // with change dates in March, May and April yield just the May value.
            return DoGetSession()
                .QueryOver<CoValue>()
                .Inner.JoinAlias(cv => cv.Contract, () => contractDomain)
                .Inner.JoinAlias(cf => cf.Field, () => coField)
                .Where(() => contractDomain.SupplierId == supplierId)
                .TransformUsing(Transformers.DistinctRootEntity)
                .List().Where(x => x.IsValid()).GroupBy(cv => cv.Field.Key).Select(g => g.OrderByDescending(cv => cv.Changedate).First()).ToList<CoValue>();
        }
        /// <summary>
        /// Same as ListPreviousValues but narrowed in the database to one field id as well, so at
        /// most one value (the newest valid one) is returned per field key.
        /// </summary>
        public IList<CoValue> ListPreviousFieldValues(Guid supplierId, Guid field)
        {
            ContractDomain contractDomain = null;
            CoField coField = null;
            return DoGetSession()
                .QueryOver<CoValue>()
                .Inner.JoinAlias(cv => cv.Contract, () => contractDomain)
                .Inner.JoinAlias(cf => cf.Field, () => coField)
                .Where(Restrictions.And(
                    Restrictions.Where(() => contractDomain.SupplierId == supplierId),
                    Restrictions.Where(() => coField.Id == field)))
                .TransformUsing(Transformers.DistinctRootEntity)
                .List().Where(x => x.IsValid()).GroupBy(cv => cv.Field.Key).Select(g => g.OrderByDescending(cv => cv.Changedate).First()).ToList<CoValue>();
        }

        /// <summary>
        /// Filters on the CoValue ids themselves, not on field ids, and keeps only active rows.
        /// </summary>
        public IList<CoValue> ListFieldsIn(params Guid[] ids)
        {
            ICriteria crit = DoGetSession().CreateCriteria(typeof(CoValue)).AddActiveFlag();
            crit.Add(
                Restrictions.Where<CoValue>(x => RestrictionExtensions.IsIn(x.Id, ids)));
                    
             return crit.List<CoValue>();            
        }
        /// <summary>
        /// Returns every active value attached to one contract, with no ordering.
        /// </summary>
        public IList<CoValue> ListValuesFor(Guid contractId)
        {
            return DoGetSession()
                .CreateCriteria(typeof(CoValue))
                .AddActiveFlag()
                .Add(Restrictions.Where<CoValue>(x => x.Contract.Id == contractId))
                .List<CoValue>();
        }

        /// <summary>
        /// Runs in a transaction so the history records and the value itself are written together.
        /// </summary>
        [Transaction]
        public override CoValue Save(CoValue entity)
        {
            // Fields without LogHistory skip all dirty checking and history work.
            if (!entity.Field.LogHistory)
                return base.Save(entity);

            // An empty id marks a new entity; inserts never create history here, only updates do.
            var insert = entity.Id == Guid.Empty;
            var dirtyProperties = Session.GetDirtyProperties(entity, entity.Id);
            var historyItems = CoValueHistoryDao.GetHistoryItems(entity.Contract.Id, entity.Field.Id, entity.Type.Id);

            // History is written only when Label or Value is dirty; changes to other properties
            // save without history.
            if (!insert && (dirtyProperties.ContainsKey("Label") || dirtyProperties.ContainsKey("Value")))
            {
                // With no prior history, a baseline record is written first, taking each of Value
                // and Label from the dirty-property map when that key is present and from the
                // entity otherwise. Example: an update of Value from "A" to "B" with no history
                // saves two records, the first holding the map's Value entry and the current
                // Label, the second holding "B".
                if(!historyItems.Any())
                    CoValueHistoryDao.Save(new CoValueHistory
                    {
                        Contract = entity.Contract,
                        Field = entity.Field,
                        Type = entity.Type,
                        Value = dirtyProperties.TryGetValue("Value", out var value) ? value.ToString() : entity.Value,
                        Label = dirtyProperties.TryGetValue("Label", out var label) ? label.ToString() : entity.Label
                    });

                // A record with the entity's current Value and Label is always added for a
                // qualifying update.
                CoValueHistoryDao.Save(new CoValueHistory
                {
                    Contract = entity.Contract,
                    Field = entity.Field,
                    Type = entity.Type,
                    Value = entity.Value,
                    Label = entity.Label
                });
            }

            return base.Save(entity);
        }

        /// <summary>
        /// All conditions are ANDed: field key must equal type; person and contract ids filter only
        /// when given. With both null, active values of that key across all contracts are returned.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public List<CoValue> GetValuesForField(Guid? contract, Guid? personId, string type)
        {
            ICriteria crit = DoGetSession().CreateCriteria<CoValue>("cv");
            crit.CreateAlias("cv.Field", "cf");
            crit.CreateAlias("cv.Contract", "c");
            crit.Add(Restrictions.Eq("cf.Key", type));
            if(personId.HasValue) crit.Add(Restrictions.Eq("c.SupplierId", personId));
            if(contract.HasValue) crit.Add(Restrictions.Eq("c.Id", contract));
            crit.AddActiveFlag();

            return crit.List<CoValue>().ToList();
        }

        /// <summary>
        /// Like GetValuesForField with a required contract id, so only one contract's values for
        /// the key come back.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public List<CoValue> GetValueForField(Guid contractId, string fieldKeyType)
        {
            ICriteria crit = DoGetSession().CreateCriteria<CoValue>("cv");
            crit.CreateAlias("cv.Field", "cf");
            crit.CreateAlias("cv.Contract", "c");
            crit.Add(Restrictions.Eq("cf.Key", fieldKeyType));
            crit.Add(Restrictions.Eq("c.Id", contractId));
            crit.AddActiveFlag();

            return crit.List<CoValue>().ToList();
        }

        /// <summary>
        /// Each filter applies only when its argument is set; a null or empty value string, a null
        /// id or an empty state list adds no condition.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public CoValue GetValueByFieldAndValue(Guid? contractId, Guid? coFieldId, string value, Guid? contractTypeId = null, List<Guid> contractStateIds = null)
        {
            ICriteria crit = DoGetSession().CreateCriteria<CoValue>("cv");
            crit.CreateAlias("cv.Field", "cf");
            crit.CreateAlias("cv.Contract", "c");

            if (coFieldId.HasValue) crit.Add(Restrictions.Eq("cf.Id", coFieldId));
            if (contractId.HasValue) crit.Add(Restrictions.Eq("c.Id", contractId));
            if (!string.IsNullOrEmpty(value)) crit.Add(Restrictions.Eq("cv.Value", value));
            if (contractTypeId.HasValue) crit.Add(Restrictions.Eq("c.Type.Id", contractTypeId));
            if (contractStateIds != null && contractStateIds.Any())
                crit.Add(Restrictions.In("c.State.Id", contractStateIds.ToArray()));
            crit.AddActiveFlag();
            // Without an ordering, which match comes first is up to the database; null is returned
            // when nothing matches.
            return crit.List<CoValue>().FirstOrDefault();
        }

        /// <summary>
        /// Correlated subquery: its EqProperty compares to "contract.Id", so the outer query must
        /// alias its contract entity as "contract".
        /// </summary>
        public static DetachedCriteria GetFullTextValueSubQuery(string searchterms, IList<Guid> fields, string collate)
        {
            DetachedCriteria sub = DetachedCriteria.For<CoValue>("covalue");
            sub.Add(Restrictions.Eq("Flag", ObjectState.Active));
            sub.Add(Restrictions.EqProperty("covalue.Contract.Id", "contract.Id"));
            // A null or empty field list searches values of every field.
            if (fields != null && fields.Any())
            {
                sub.Add(Restrictions.In("covalue.Field.Id", fields.ToArray()));
            }
            // The label column is wrapped in '|' and matched anywhere, so a search term that
            // includes the pipes, such as "|abc|", matches only a whole label equal to abc.
            AbstractCriterion exp = QueryHelper.Like(Projections.SqlProjection("'|' + LABEL_3111 + '|' as myVal", new[] { "myVal" },
                 new[] { NHibernate.NHibernateUtil.String }), string.Format("{0}", searchterms), MatchMode.Anywhere, collate);
            sub.Add(exp);
            // Projects contract ids, for use in an IN or EXISTS condition of the outer query.
            sub.SetProjection(Projections.Property<CoValue>(x => x.Contract.Id));
            return sub;
        }
    }
}
