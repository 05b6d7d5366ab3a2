/*
 * Maps the discount header onto table T0680, the table the other discount mappings here point to
 * through ID_0680_G2N_DISCOUNT. A discount references three DramerexType lookups, an owner, a
 * template, an optional parent discount and a period. It also holds four child collections, each
 * loaded by separate selects. Because those collections are inverse, each child's own Discount
 * reference decides the stored link.
 */
using System;
using System.Linq;
using FluentNHibernate.Mapping;
using NHibernate.Criterion;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.GrossToNet.Dao.Mapping
{
    public class G2NDiscountMapping : BaseMap<G2NDiscount>
    {
        public G2NDiscountMapping()
            : base(680, Cluster.VersionId_3, true, true)
        {
            Table("`T0680_G2N_DISCOUNT`");
            Schema("dbo");

            #region References
            // Type, State and Frequency all point to the same DramerexType table through different
            // columns. Only the column tells them apart.
            References(x => x.Type).Class(typeof(DramerexType)).Column("ID_0023_TYPE").Fetch.Select();
            References(x => x.State).Class(typeof(DramerexType)).Column("ID_0023_STATE").Fetch.Select();
            References(x => x.Frequency).Class(typeof(DramerexType)).Column("ID_0023_FREQUENCY").Fetch.Select();
            References(x => x.Owner).Class(typeof(User)).Column("ID_0090_OWNER").Fetch.Select();
            References(x => x.Template).Class(typeof(G2NTemplate)).Column("ID_0670_G2N_TEMPLATE").Fetch.Select();
            // Self-reference into the same table through ID_0680_PARENT, so one discount can point
            // to another as its parent.
            References(x => x.ParentDiscount).Class(typeof(G2NDiscount)).Column("ID_0680_PARENT").Fetch.Select();
            References(x => x.Period).Class(typeof(Period)).Column("ID_3800_PERIOD").Fetch.Select();
            // Inverse means NHibernate writes ID_0680_G2N_DISCOUNT from the child's Discount
            // property, not from this bag. Adding a child here without setting its Discount stores
            // no link. AsBag keeps no order and allows duplicates.
            HasMany(x => x.Items).KeyColumn("ID_0680_G2N_DISCOUNT").Inverse().Fetch.Select().AsBag();
            // Same key column and inverse rule as Items. The same key column is used by the
            // distributor-institution, boundary and comment mappings.
            HasMany(x => x.DistributorsAndInstitutions).KeyColumn("ID_0680_G2N_DISCOUNT").Inverse().Fetch.Select().AsBag();
            HasMany(x => x.Boundaries).KeyColumn("ID_0680_G2N_DISCOUNT").Inverse().Fetch.Select().AsBag();
            HasMany(x => x.Comments).KeyColumn("ID_0680_G2N_DISCOUNT").Inverse().Fetch.Select().AsBag();
            #endregion

            Map(x => x.Number).Column("NUMBER_0680");
            Map(x => x.DistributorNumber).Column("DISTRIBUTOR_NUMBER_0680");
            Map(x => x.Name).Column("NAME_0680");
            Map(x => x.IsDirectPayout).Column("ISDIRECTPAYOUT_0680");
            Map(x => x.LoadAllSales).Column("LOADALLSALES_0680");
            Map(x => x.EndAllIntersectionsOnAction).Column("END_ALL_INTERSECTIONS_ON_ACTION_0680");
            // The four date columns of this table go through UtcDateTimeTypeWithConversion rather
            // than the default date type.
            Map(x => x.Date).Column("DATE_0680").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.RequestedFrom).Column("REQUESTEDFROM_0680").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.RequestedTo).Column("REQUESTEDTO_0680").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.ApplianceDate).Column("APPLIANCE_DATE_0680").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.Note).Column("NOTE_0680");
            Map(x => x.BinaryData).Column("BINARYDATA_0680");
            Map(x => x.DisableCreatingTO).Column("DISABLE_CREATING_TO_0680");
            // Same 10/7 sizing as the boundary Bonus, e.g. at most 999.9999999.
            Map(x => x.Bonus).Column("BONUS_0680").Precision(10).Scale(7);
            Map(x => x.Paid).Column("PAID_0680");
        }
    }

}
