/*
 * Provides NHibernate queries and saves for contract entities. Filtered, paged search and counting
 * share one criteria builder. Detail loading joins the single-valued associations eagerly and then
 * removes duplicates in memory. Other methods supply placeholder values and merge-field tables for
 * template replacement, and look up subcontracts, field values, parents and state history. Saving
 * a new contract first builds a document number from the year, the owner's cost center and a
 * per-cost-center counter kept through ExtraDataDao, then delegates to the base save. DBSettings,
 * ExtraDataDao and CoStateDao are set through properties and must be assigned before the methods
 * that read them run.
 */
using Welvolor.StateMachine;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.ModuleSettings;
using Dalnetix.Common.Dao.Contract;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using NHibernate.Transform;
using NHibernate.Dialect;
using Spring.Transaction;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Dalnetix.Core;
using NHibernate.Util;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Contract.Dao.Hibernate
{
	public class ContractDao : HibernateDao<ContractDomain>, IContractDao
	{
		/// <summary>
		/// These properties are matched against the free-text filter; "Person.PrintName" depends on
		/// the "Person" alias that CreateCommonSearchCriteria creates just before it uses this
		/// list.
		/// </summary>
		private readonly string[] m_likeprops = new[] { "Supplier", "Street", "City", "Person.PrintName", "Number" };

		public ContractDao()
		{
		}

		/// <summary>
		/// Supplies the contract field lists searched by the value subqueries; it is read only when
		/// the search filter carries text.
		/// </summary>
		public ISettingsProvider<DBSettings> DBSettings { get; set; }

		public IExtraDataDao ExtraDataDao { get; set; }

		public IDao<CoState> CoStateDao { get; set; }

		/// <summary>
		/// The same criteria instance is passed to GetPagedData for both reference arguments.
		/// DistinctRootEntity collapses repeated root rows that joins such as the tag address join
		/// can produce.
		/// </summary>
		public PagedDataDto<ContractDomain> Search(Guid? supplierId = null, IList<Guid> stateIds = null, IList<Guid> typeIds = null, PagingInfoDto paging = null, SortingInfoDto sorting = null, ContractSearchFilterDto filter = null, List<Guid> filterByTags = null, Guid? parentContractId = null)
		{
            ICriteria criteria = CreateCommonSearchCriteria(supplierId, stateIds, typeIds, filter, filterByTags, parentContractId);
			criteria.SetResultTransformer(Transformers.DistinctRootEntity);
			return GetPagedData(paging, sorting, ref criteria, ref criteria);
		}

		/// <summary>
		/// Reuses the shared builder without tag or parent filters and replaces the selection with
		/// a row-count projection. The count therefore follows only the supplier, state, type,
		/// owner and text filters.
		/// </summary>
		public int Count(Guid? supplierId = null, IList<Guid> stateIds = null, IList<Guid> typeIds = null,
				ContractSearchFilterDto filter = null)
		{
			ICriteria criteria = CreateCommonSearchCriteria(supplierId, stateIds, typeIds, filter, null);
			criteria.SetProjection(Projections.RowCount());
			return criteria.UniqueResult<int>();
		}
		/// <summary>
		/// Each filter is ANDed onto an active-only query whose root is aliased "contract". A null
		/// or empty list adds no restriction, so a call with all nulls matches every active
		/// contract.
		/// </summary>
		private ICriteria CreateCommonSearchCriteria(Guid? supplierId, IList<Guid> stateIds, IList<Guid> typeIds,
				ContractSearchFilterDto filter, List<Guid> filterByTags, Guid? parentContractId = null)
		{
			ICriteria criteria = DoGetSession().CreateCriteria<ContractDomain>("contract");
			criteria.AddActiveFlag();

			if (supplierId.HasValue)
			{
				criteria.Add(Restrictions.Where<ContractDomain>(x => x.SupplierId == supplierId.Value));
			}

			if (stateIds != null && stateIds.Any())
			{
				// For example, two state ids become State.Id IN (a, b).
				criteria.Add(Restrictions.In("State.Id", stateIds.ToArray()));
			}

			if (typeIds != null && typeIds.Any())
			{
				criteria.Add(Restrictions.In("Type.Id", typeIds.ToArray()));
			}

			if (filter != null && filter.Owners != null && filter.Owners.Count > 0)
			{
				criteria.Add(Restrictions.In("Owner.Id", filter.Owners.ToArray()));
			}

			if (parentContractId.HasValue)
			{
				// Keeps only direct children of the given contract.
				criteria.Add(Restrictions.Where<ContractDomain>(x => x.ParentContract != null && (x.ParentContract.Id == parentContractId.Value)));
			}

			if (filter != null && !string.IsNullOrEmpty(filter.Text))
			{
				// A left outer join keeps contracts that have no person while still letting the
				// likes test Person.PrintName.
				criteria.CreateCriteria("Person", "Person", JoinType.LeftOuterJoin);

				AbstractCriterion likes = m_likeprops.Like(filter.Text);

				DetachedCriteria subQueryValues = null;
				DetachedCriteria subQueryFullTextValues = null;
				// Each configured field list yields an EXISTS subquery over contract values. The
				// branches below OR whichever subqueries exist with the property likes; with both
				// lists configured, a contract matches on likes OR EXISTS(values) OR
				// EXISTS(full-text values).
				if (DBSettings.Settings.SearchContractFields != null)
				{
					subQueryValues = CoValueDao.GetFullTextValueSubQuery(filter.Text, DBSettings.Settings.SearchContractFields, null);
				}

				if (DBSettings.Settings.FullTextSearchContractFields != null)
				{
					subQueryFullTextValues = CoValueDao.GetFullTextValueSubQuery(filter.Text, DBSettings.Settings.FullTextSearchContractFields, null);
				}

				if (subQueryValues != null && subQueryFullTextValues != null)
				{
					criteria.Add(likes || Subqueries.Exists(subQueryValues) || Subqueries.Exists(subQueryFullTextValues));
				}
				else if (subQueryValues != null)
				{
					criteria.Add(likes || Subqueries.Exists(subQueryValues));
				}
				else if (subQueryFullTextValues != null)
				{
					criteria.Add(likes || Subqueries.Exists(subQueryFullTextValues));
				}
				else
				{
					criteria.Add(likes);
				}
			}

			if (filterByTags != null)
			{
				// A non-null tag list, even an empty one, adds an inner join to Address, which
				// drops contracts without an address. JoinOnly uses the join for filtering without
				// loading Address, and the tags are then tested against the joined address id.
				criteria.CreateAlias("Address", "adr");
				criteria.Fetch(SelectMode.JoinOnly, "Address");

				criteria.AddressTagsExists("adr.Id", filterByTags);
			}

			return criteria;
		}

		public ContractDomain GetDetail(Guid id)
		{
			// Single-valued associations are joined into the same query. Entries, Values and
			// States are loaded by separate selects, and the parent is left-joined with its values
			// so a contract without a parent still loads.
			ICriteria criteria = this.DoGetSession().CreateCriteria<ContractDomain>();

			criteria.AddActiveFlag();

			criteria.Add(Restrictions.Where<ContractDomain>(x => x.Id == id));
			
			criteria.SetFetchMode("Person", FetchMode.Join);
			criteria.SetFetchMode("Owner", FetchMode.Join);
			criteria.SetFetchMode("Type", FetchMode.Join);
			criteria.SetFetchMode("Template", FetchMode.Join);
			criteria.SetFetchMode("Attach", FetchMode.Join);
			criteria.SetFetchMode("State", FetchMode.Join);
            criteria.SetFetchMode("Address", FetchMode.Join);
			criteria.SetFetchMode("Account", FetchMode.Join);
            criteria.SetFetchMode("Entries", FetchMode.Select);
			criteria.SetFetchMode("Values", FetchMode.Select);
			criteria.SetFetchMode("States", FetchMode.Select);
			criteria.SetFetchMode("Signator", FetchMode.Join);
			criteria.SetFetchMode("ParentContract", FetchMode.Join);
            criteria.SetFetchMode("Product", FetchMode.Join);

			criteria.CreateAlias("ParentContract", "ParentContract", JoinType.LeftOuterJoin);
			criteria.SetFetchMode("ParentContract.Values", FetchMode.Join);

			// No matching active contract makes this null, which is returned as is.
			var contract = criteria.UniqueResult<ContractDomain>();
			if (contract == null)
			{
				return null;
			}

			//filter duplicates entries
			contract.Entries = contract.Entries.Distinct().ToList();
			// States are de-duplicated in the same way as entries.
			contract.States = contract.States.Distinct().ToList();
			// Besides removing duplicates, this keeps only the values whose Type equals the
			// contract's Type; values recorded for any other type are dropped.
			contract.Values = contract.Values.Distinct().Where(v => contract.Type.Equals(v.Type)).ToList();

			// The parent's values get the same cleanup against the parent's own type; the guard
			// covers a missing parent or collection.
			if (contract.ParentContract != null && contract.ParentContract.Values != null)
			{
				contract.ParentContract.Values = contract.ParentContract.Values.Distinct().Where(v => contract.ParentContract.Type.Equals(v.Type)).ToList();
			}

			return contract;
		}

		/// <summary>
		/// Runs a named query for the contract and template, using the current thread's culture
		/// name, and maps each placeholder to its formatted value. ToDictionary throws if the query
		/// returns the same placeholder twice.
		/// </summary>
		public Dictionary<string, object> BuildDictionaryForReplacements(Guid contractId, Guid templateId)
		{
			return DoGetSession().GetNamedQuery("ContractBuildDictionaryForReplacements")
				.SetParameter("contractId", contractId)
				.SetParameter("templateId", templateId)
				.SetParameter("culture", System.Threading.Thread.CurrentThread.CurrentCulture.Name)
				.List<Common.Domain.PlaceholderValue>()
				.ToDictionary(v => v.Placeholder, v => (object)v.FormatedValue());
		}

		/// <summary>
		/// Calls a stored procedure directly on the session connection and enlists it in the
		/// session's transaction. The timeout comes from the NHibernate command-timeout setting, or
		/// 30 seconds when it is not set. The single result set is split into one table per
		/// distinct MergeFieldTableName value.
		/// </summary>
		public Dictionary<string, DataTable> BuildMergeFieldsForReplacements(Guid contractId, Guid templateId)
		{
			var session = DoGetSession();

			DbCommand cmd = session.Connection.CreateCommand();
			cmd.CommandTimeout = Convert.ToInt32(PropertiesHelper.GetInt32(NHibernate.Cfg.Environment.CommandTimeout, NHibernate.Cfg.Environment.Properties, 30));
			cmd.CommandText = "proc_T3100_CONTRACT_BuildMergeFieldsForReplacements";
			cmd.CommandType = CommandType.StoredProcedure;
			session.Transaction.Enlist(cmd);

			DbParameter param = cmd.CreateParameter();
			param.ParameterName = "@ID_3100";
			param.Value = contractId;
			cmd.Parameters.Add(param);

			param = cmd.CreateParameter();
			param.ParameterName = "@ID_3107_COTEMP";
			param.Value = templateId;
			cmd.Parameters.Add(param);

			var reader = cmd.ExecuteReader();
			var dataTable = new DataTable();
			dataTable.Load(reader);

			var result = new Dictionary<string, DataTable>();
			// If the procedure returns no MergeFieldTableName column, the result is an empty
			// dictionary.
			if (dataTable.Columns.Contains("MergeFieldTableName"))
			{
				// ToTable with distinct set to true yields one row per table name.
				foreach (DataRow row in (new DataView(dataTable)).ToTable(true, "MergeFieldTableName").Rows)
				{
					var tabName = row["MergeFieldTableName"].ToString();
					// Clone copies only the schema; the matching rows are imported below.
					var dtTab = dataTable.Clone();
					dtTab.TableName = tabName;

					var view = new DataView(dataTable);
					// Single quotes in the name are doubled so the filter expression stays valid;
					// for example, a'b becomes 'a''b'.
					view.RowFilter = "MergeFieldTableName = '" + tabName.Replace("'", "''") + "'";
					foreach (DataRowView drv in view)
					{
						dtTab.ImportRow(drv.Row);
					}

					//remove column with tab name
					dtTab.Columns.Remove("MergeFieldTableName");

					// For example, rows tagged A, B, A produce table A with two rows and table B
					// with one, each without the tag column.
					result.Add(tabName, dtTab);
				}
			}

			return result;
		}

		public IList<CoField> GetFields(IEnumerable<Guid> contractIds)
		{
			var query = DoGetSession().GetNamedQuery("ListAllCoFieldsForContractList");
			// The ids are sent to the named query as one string of quoted, comma-separated values,
			// for example 'id1', 'id2'.
			query.SetParameter("contractList", string.Join(", ", contractIds.Select(id => string.Format("'{0}'", id))));
			return query.List<CoField>();
		}

		/// <summary>
		/// Returns only direct children, with no recursion into grandchildren.
		/// </summary>
		public IEnumerable<ContractDomain> FindSubcontracts(Guid contractId)
		{
			var criteria = DoGetSession().CreateCriteria<ContractDomain>();
			criteria.AddActiveFlag();
			criteria.Add(Restrictions.Where<ContractDomain>(x => x.ParentContract.Id == contractId));

			return criteria.List<ContractDomain>();
		}

		public Person GetUserInfo(Guid contractId)
		{
			var criteria = DoGetSession().CreateCriteria<ContractDomain>();

			criteria.AddActiveFlag();

			criteria.Add(Restrictions.Where<ContractDomain>(x => x.Id == contractId));

			// CreateAlias uses an inner join, so a contract without a person yields no row and
			// null, just as a missing contract does.
			criteria = criteria.CreateAlias("Person", "Person");

			var contract = criteria.List<ContractDomain>().FirstOrDefault();

			return contract == null ? null : contract.Person;
		}

        public IEnumerable<ContractDomain> Search(string searchText, List<Guid> types)
        {
            var criteria = DoGetSession().CreateCriteria<ContractDomain>();
            criteria.AddActiveFlag();

            // The type ids are ORed together, so a contract matches any listed type.
            var disjunction = Restrictions.Disjunction();
            foreach (var item in types)
            {
                disjunction.Add(Restrictions.Where<ContractDomain>(x => x.Type.Id == item));
            }

            criteria.Add(disjunction);

            // Inner joins to Person and Values exclude contracts that lack either. Results come
            // newest first by Adddate, and the distinct transformer removes the repeats that the
            // Values join creates.
            criteria.CreateAlias("Person", "Person");
            criteria.CreateAlias("Values", "Values");
            criteria.Add(new[] { "Supplier", "Person.SortName" }.Like(searchText));
            criteria.AddOrder(Order.Desc("Adddate"));
            criteria.SetFetchMode("Values", FetchMode.Join);
            criteria.SetFetchMode("Values.Field", FetchMode.Join);
            criteria.SetResultTransformer(Transformers.DistinctRootEntity);

            var contract = criteria.List<ContractDomain>();

            return contract;
        }

		/// <summary>
		/// Do save contract without it's document number
		/// </summary>
		/// <param name="entity"><see cref="ContractDomain"/></param>
		/// <returns>Persisted instance of <see cref="ContractDomain"/></returns>
		[Transaction]
		public ContractDomain SaveWithoutDocNumber(ContractDomain entity)
		{
			entity = base.Save(entity);

			// The history row is written after the contract is persisted so that it references the
			// saved entity. The Transaction attribute keeps both saves in one transaction.
			var coState = new CoState {Contract = entity, Date = DateTime.Now.ToUtcKind(), State = entity.State};
			CoStateDao.Save(coState);
			return entity;
		}

		/// <summary>
		/// Do save contract from database with document number generation
		/// </summary>
		/// <param name="entity"><see cref="ContractDomain"/></param>
		/// <returns>Persisted instance of <see cref="ContractDomain"/></returns>
		[Transaction]
		public override ContractDomain Save(ContractDomain entity)
		{
			// Only new entities, identified by an empty Id, receive a number; existing ones go
			// straight to the base save. The number is the year, the cost center number padded to
			// 7 digits, and a 3-digit sequence.
			if (entity.Id == Guid.Empty)
			{
				var coCounterKeyPrefix = "MAX_SEQCONUM_";
				// The counter is kept per cost center and per year, so a new year starts a fresh
				// key.
				var coCounterKey = coCounterKeyPrefix + DateTime.Now.Year.ToString();

				// Takes the cost center of the active owner, but only if that cost center is
				// itself active.
				var costCenterCounter = Session.Query<User>().AddActiveFlag()
						.Where(u => u.Id == entity.Owner.Id && u.CostCenter.Flag == ObjectState.Active)
						.Select(u => u.CostCenter)
						.FirstOrDefault();

				if (costCenterCounter == null)
				{
					// The fallback has the default Guid as its Id, so its counter is never stored
					// below.
					costCenterCounter = new CostCenter { No = "0000000" };
				}

				var costCenterNo = costCenterCounter.No.PadLeft(7, '0');
				var costCenterCounterID = costCenterCounter.Id; 
            
				var prefix = $"{DateTime.Now.Year}{costCenterNo}";

				var counterData = ExtraDataDao.GetData(costCenterCounterID, coCounterKey);

				var num = counterData?.Data;

				// When no stored counter exists, uses the last three characters of the highest
				// active number that has the same prefix, or "000" if there is none.
				if (num == null)
				{
					num = Session.Query<ContractDomain>()
													.AddActiveFlag()
													.Select(c => c.Number)
													.Where(x => x.StartsWith(prefix))
													.OrderByDescending(x => x)
													.Select(c => c.Substring(c.Length - 3))
													.FirstOrDefault() ?? "000";
				}

				if (num.EndsWith("999"))
				{
					throw new OverflowException($"Can't create more than 999 contracts for costcenter {costCenterCounter.Id} in year {DateTime.Now.Year}.'");
				}

				// For example, a stored "041" becomes 42, giving "42". With cost center No "1234",
				// the number is the year, then "0001234", then "042".
				num = (decimal.Parse(num) + 1).ToString();

				// Without a real cost center nothing is stored, so the next number is recomputed
				// from existing contract numbers.
				if (costCenterCounter.Id != Guid.Empty) ExtraDataDao.SetData(costCenterCounter.Id, coCounterKey, num);

                    entity.Number = prefix +  num.PadLeft(3, '0');
            }

			return base.Save(entity);
		}

		/// <summary>
		/// Appends a history row holding the contract's current state, stamped with the current
		/// time in UTC kind.
		/// </summary>
		public void SaveStateHistory(ContractDomain contract)
		{
			var coState = new CoState { Contract = contract, Date = DateTime.Now.ToUtcKind(), State = contract.State };
			CoStateDao.Save(coState);
		}

		public IQueryable<ContractDomain> GetContractsForOrgUnit(String orgUnitName, String ZiskatelFieldKey)
		{
			// Collects, as strings, the related object ids of active, currently valid org-unit
			// links whose org unit Idno1 equals orgUnitName.
			var suppliersSubQuery =
					DoGetSession()
						.Query<BeOrgUnit>()
						.AddActiveFlag()
						.AddValidityFilter(null)
						.Where(bo => bo.OrgUnit.Idno1 == orgUnitName)
						.Select(bo => bo.RelatedObjectId.ToString());

			// A contract matches when the value of the field keyed by ZiskatelFieldKey is among
			// those ids. The parent contract's value is used first, and the contract's own value
			// only when the parent yields none. The query runs when the returned IQueryable is
			// enumerated.
			return DoGetSession()
					.Query<ContractDomain>()
					.AddActiveFlag()
					// Ziskatell muze byt fyzicka/pravnicka osoba
					// Pokud na NS neni osoba a na soucasne je, je nutne vyhledat na koresponndujicich SmNSValues osoba, ktera je ziskatel
					.Where(c => suppliersSubQuery.Contains(
							c.ParentContract.Values.Where(v => v.Field.Key == ZiskatelFieldKey)
									.Select(v => v.Value).FirstOrDefault()
							??
							c.Values.Where(v => v.Field.Key == ZiskatelFieldKey)
									.Select(v => v.Value).FirstOrDefault()
							)
					);
		}


		public ContractDomain GetLatest(Guid person, Guid coType)
		{
			// Raw SQL that picks the newest active contract for the supplier and contract type,
			// using SQL Server TOP syntax. It returns null when none exists.
			const string Select_Latest_Smlouva =
					"Select top 1 *" +
					" From T3100_CONTRACT" +
					" Where" +
					"  ID_0001_SUPPLIER = :person" +
					"  AND" +
					"  ID_0023_COTYPE = :coType" +
					"  AND" +
					"  FLAG_3100 = 'A'" +
					" order by ADDDATE_3100 desc";

			var list =
					DoGetSession()
					.CreateSQLQuery(Select_Latest_Smlouva)
					.AddEntity(typeof(ContractDomain))
					.SetParameter("person", person)
					.SetParameter("coType", coType)
					.List<ContractDomain>();

			return list.FirstOrDefault();
		}

		public string GetCoValue(Guid contractId, string coFieldKey)
		{
			// The value is joined on the contract's current type, so values stored under another
			// type are ignored. UniqueResult returns null when nothing matches.
			const string SelectCoValue =
					"Select cv.VALUE_3111 from" +
					@"            vw_T3100_CONTRACT c
            join vw_T3111_COVALUE cv on cv.ID_3100_CONTRACT = c.ID_3100 and cv.ID_0023_COTYPE = c.ID_0023_COTYPE
            join vw_T3108_COFIELD cf on cf.ID_3108 = cv.ID_3108_COFIELD
            where
            c.ID_3100 = :contractId
            and
            cf.KEY_3108 = :coFieldKey";

			var coValue = DoGetSession()
					.CreateSQLQuery(SelectCoValue)
					.SetParameter("contractId", contractId)
					.SetParameter("coFieldKey", coFieldKey)
					.UniqueResult<string>();

			return coValue;
		}

        /// <summary>
        /// With an empty key, any active value of the contract can match. There is no ordering, so
        /// which value comes first is not defined.
        /// </summary>
        public CoValue GetValue(Guid contractId, string coFieldKey)
        {
            var criteria = DoGetSession().CreateCriteria<CoValue>();
            criteria.AddActiveFlag();
            criteria.Add(Restrictions.Where<CoValue>(x => x.Contract.Id == contractId));
            if (!string.IsNullOrEmpty(coFieldKey))
            {
                criteria.CreateAlias("Field", "Field");
                criteria.Add(Restrictions.Where<CoValue>(x => x.Field.Key == coFieldKey));
            }
            return criteria.List<CoValue>().FirstOrDefault();
        }

		public Guid GetParentId(Guid contractId)
		{
			// Reads the parent id column of the given contract from the contract view.
			const string SelectCoValue =
					"Select c.ID_3100_PARENT from" +
					@"            vw_T3100_CONTRACT c
            where
            c.ID_3100 = :contractId";

			var parentId = DoGetSession()
					.CreateSQLQuery(SelectCoValue)
					.SetParameter("contractId", contractId)
					.UniqueResult<Guid>();

			return parentId;
		}

		/// <summary>
		/// Vyhledavani stavu smlouvy podle identifikatoru a popripade i podle klice stavu.
		/// </summary>
		/// <param name="contractId">Identifikator smlouvy, ke ktere chceme objekty stavu nacist.</param>
		/// <param name="stateKey">Klic (vypocetni) stavu, na ktery bude hledani omezeno.</param>
		/// <returns>Slovnik stavu smlouvy. Klicem je klic (vypocetniho) stavu smlouvy, hodnotou pak zaznam stavu, ktery je nejblize aktualnimu datu.</returns>
		public IDictionary<string, CoState> GetLatestCoStateForContract(Guid contractId, string stateKey)
		{
			var criteria = DoGetSession().CreateCriteria<CoState>();
			criteria.AddActiveFlag();
			criteria.Add(Restrictions.Where<CoState>(x => x.Contract.Id == contractId));
			if (!string.IsNullOrEmpty(stateKey))
			{
				criteria.CreateAlias("State", "State");
				criteria.Add(Restrictions.Where<CoState>(x => x.State.Key == stateKey));
			}
			// State records are grouped by state key, and the one with the latest Date is kept for
			// each key. For example, two records for one key dated day 1 and day 5 yield the day-5
			// record; an empty stateKey covers all states.
			return criteria.List<CoState>().GroupBy(c => c.State.Key).ToDictionary(g => g.Key, g => g.OrderByDescending(c => c.Date).FirstOrDefault());
		}
	}
}
