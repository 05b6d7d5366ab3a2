/*
 * Maps InstitutionPlan onto the view vw_T0012_INSTITUTION_plan as a read-only entity. The
 * constructor first registers the institution columns, then the plan columns of the view. These
 * plan columns are period, owner, visit figures, target group, frequency and cycle plan id, and
 * the cycle plan DAO filters institution plans by the owner and cycle plan id.
 */
using Dalnetix.CyclePlan.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;

// ReSharper disable once CheckNamespace
namespace Dalnetix.CyclePlan.Dao.Mapping
{
	/// <summary>
	/// InstitutionPlan field mapping
	/// </summary>
	public class InstitutionPlanMapping : BaseMap<InstitutionPlan>
	{
		public InstitutionPlanMapping()
			: base(12, Cluster.VersionId_1, true, false)
		{
			Table("`vw_T0012_INSTITUTION_plan`");
			ReadOnly();
			Schema("dbo");
			// Explicit polymorphism keeps this view-backed class out of queries against a base
			// class or interface, so only queries that name InstitutionPlan return it.
			Polymorphism.Explicit();

			//Do not modity this mapping!
			MapProperties();
			MapExtProperties();
		}

		protected void MapExtProperties()
		{
			Map(x => x.PeriodId, "ID_3800");
			Map(x => x.UserId, "ID_0001_OWNER");
			Map(x => x.VisitCount, "visit_count");
			Map(x => x.LastVisit, "last_visit_date");
			Map(x => x.DaysFromLastVisit, "days_from_last_visit");
			Map(x => x.TargetGroupId, "ID_0061_TARGETGROUP");
			Map(x => x.Frequency, "FREQ");
			Map(x => x.ActivityCount, "actcount");
			Map(x => x.CyclePlanId, "ID_0213");
		}

		private void MapProperties()
		{
			Map(x => x.CompType, "COMPTYPE_0012");
			Map(x => x.Idno1, "IDNO1_0012");
			Map(x => x.Idno2, "IDNO2_0012");
			Map(x => x.Idno3, "IDNO3_0012");
			Map(x => x.Name, "NAME_0012");
			Map(x => x.Ico, "ICO_0012");
			Map(x => x.IBAN, "IBAN_0012");
			Map(x => x.PrintName, "PRINTNAME_0012");
			Map(x => x.SortName, "SORTNAME_0012");
			Map(x => x.Vdl, "VDL_0012");

			References(x => x.Address)
				.Class<Address>()
				.Not.Nullable()
				.Column("ID_0011_ADDRESS")
				.Fetch.Select();
			References(x => x.InstitutionType)
				.Class<DramerexType>()
				.Not.Nullable()
				.Column("ID_0023_INSTTYPE")
				.Fetch.Select();

			// Both collections are inverse bags: the child side owns the ID_0012 key, so changes
			// made to these lists are not written from this mapping.
			HasMany(x => x.IntsUntis)
				.KeyColumn("ID_0012")
				.Inverse()
				.Fetch.Select()
				.AsBag();
			HasMany(x => x.Workplaces)
				.KeyColumn("ID_0012")
				.Inverse()
				.Fetch.Select()
				.AsBag();
		}
	}
}
