/*
 * Maps ToItem to table T0652_TOITEM in dbo, with the number 652 shared by the BaseMap call, the
 * table name and most property column suffixes. Settings such as price, discounts, visibility and
 * decimals map to plain columns. The item links to a product, a template, type and group
 * DramerexType values and a collection of values keyed by the item's id.
 */
using FluentNHibernate.Automapping;
using FluentNHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class ToItemMapping : BaseMap<ToItem>
    {
        public ToItemMapping()
            : base(652u, Cluster.VersionId_1, true, true)
        {
            Table("`T0652_TOITEM`");
            Schema("dbo");

            #region Property
            Map(x => x.DefaultValue).Column("DEFAULTVALUE_0652");
            Map(x => x.Sorder).Column("SORDER_0652");
            Map(x => x.Price).Column("PRICE_0652");
            // Currency is mapped with Map, not References, so the ID_3600_CURRENCY key is held as
            // a plain value and no currency entity is loaded.
            Map(x => x.Currency).Column("ID_3600_CURRENCY");
            Map(x => x.DefaultDiscount).Column("DEFAULTDISCOUNT_0652");
            Map(x => x.MaxDiscount).Column("MAXDISCOUNT_0652");
            Map(x => x.Enabled).Column("ENABLED_0652");
            Map(x => x.Visible).Column("VISIBLE_0652");
            Map(x => x.StockOut).Column("STOCKOUT_0652");
            Map(x => x.SettingsConfiguration).Column("SETTINGS_0652");
            Map(x => x.FixMaxDiscount2).Column("FIX_MAX_DISCOUNT2_0652");
            Map(x => x.DecimalsToValue).Column("DECIMALS_0652");
            #endregion

            #region Reference
            // Product alone uses Fetch.Join, so it is fetched by an outer join in the same query
            // as the item instead of a later select.
            References(x => x.Product).Class(typeof(Dalnetix.Common.Domain.Product)).Column("ID_0600_PRODUCT").Fetch.Join();
            References(x => x.ToTemplate).Class(typeof(ToTemplate)).Column("ID_0650_TOTEMPLATE").Fetch.Select();
            References(x => x.Type).Class(typeof(Dalnetix.Common.Domain.DramerexType)).Column("ID_0023_TYPE").Fetch.Select();
            #endregion

            #region Set
            // Inverse: NHibernate does not write ID_0652_TOITEM from this collection, only from
            // the mapping on the value side.
            HasMany(x => x.Values).KeyColumn("ID_0652_TOITEM").Inverse().Fetch.Select().AsBag();
            References(x => x.Group).Class(typeof(Dalnetix.Common.Domain.DramerexType)).Column("ID_0023_GROUP").Fetch.Select();
            #endregion
        }
    }
}
