/*
 * Maps the Product entity to table T0600_PRODUCT in the dbo schema with FluentNHibernate. Scalar
 * properties go to columns suffixed _0600. Classifications point to DramerexType rows, and brand
 * and manufacturer are many-to-one references. Prices, batches and molecules are lazily loaded
 * bags, each found by the ID_0600_PRODUCT foreign key in its own table.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hiberante.Mapping;

using Product = Dalnetix.Common.Domain.Product;

/// <summary>
/// Mapping produktů

/// </summary>

public class ProductMapping : BaseMap<Product>
{
    public ProductMapping()
        : base(600, Cluster.VersionId_1)
    {
        // Backticks make NHibernate quote the table name in the dialect's own way, so it keeps its
        // exact case in generated SQL.
        Table("`T0600_PRODUCT`");
        Schema("dbo");

        Map(x => x.Dph).Column("DPH_0600");
        Map(x => x.Ean).Column("EAN_0600");
        Map(x => x.Idno1).Column("IDNO1_0600");
        Map(x => x.Idno2).Column("IDNO2_0600");
        Map(x => x.Idno3).Column("IDNO3_0600");
        Map(x => x.Name).Column("NAME_0600");
        Map(x => x.No).Column("NO_0600");
        Map(x => x.Package).Column("PACKAGE_0600");
        Map(x => x.PiecesInPkg).Column("PIECESINPKG_0600");
        Map(x => x.PackageStrengthInMg).Column("PACKAGE_STRENGTH_IN_MG_0600");
        // Product5000 is mapped as a plain value of the ID_5000_PRODUCT column, not as a
        // reference, so NHibernate never loads a related entity for it.
        Map(x => x.Product5000).Column("ID_5000_PRODUCT");
        Map(x => x.Sap).Column("SAP_0600");
        Map(x => x.Sukl).Column("SUKL_0600");
        Map(x => x.Description).Column("DESC_0600");
        Map(x => x.Link).Column("LINK_0600");
        Map(x => x.Units).Column("UNITS_0600");
        Map(x => x.B2BActive).Column("B2BACTIVE_0600");
        Map(x => x.DecimalsToValue).Column("DECIMALS_TO_VALUE_0600");
        Map(x => x.DosageFormDetail).Column("DOSAGE_FORM_DETAIL_0600");

        // Product category, type, container and dosage form all reference the same DramerexType entity,
        // each through its own foreign key column.
        References(x => x.ProductCategory)
            .Class(typeof(DramerexType))
            .Column("ID_0023_PRODUCTCATEGORY")
            .Fetch.Select();

        // Fetch.Select loads the brand with a separate SELECT instead of joining it into the
        // product query.
        References(x => x.Brand)
            .Class(typeof(Brand))
            .Column("ID_0601_BRAND")
            .Fetch.Select();

        // ProductPriceMapping and ProductMoleculeMapping reference ID_0600_PRODUCT from the other
        // side. LazyLoad fills this bag on first access, which needs an open session. AsBag keeps
        // no order and allows duplicates.
        HasMany(x => x.ProductPrices)
            .KeyColumn("ID_0600_PRODUCT")
            .Fetch.Select()
            .LazyLoad()
            .AsBag();

        References(x => x.ProductType)
            .Class(typeof(DramerexType))
            .Column("ID_0023_PRODUCTTYPE")
            .Fetch.Select();

        References(x => x.ContainerType)
            .Class(typeof(DramerexType))
            .Column("ID_0023_CONTAINER")
            .Fetch.Select();

        References(x => x.DosageForm)
            .Class(typeof(DramerexType))
            .Column("ID_0023_DOSAGEFORM")
            .Fetch.Select();

        References(x => x.Manufacturer)
            .Class(typeof(Manufacturer))
            .Column("ID_5040_MANUFACTURER")
            .Fetch.Select();

        HasMany(x => x.Batches)
            .KeyColumn("ID_0600_PRODUCT")
            .Fetch.Select()
            .LazyLoad()
            .AsBag();

        HasMany(x => x.Molecules)
            .KeyColumn("ID_0600_PRODUCT")
            .Fetch.Select()
            .LazyLoad()
            .AsBag();
    }
}
