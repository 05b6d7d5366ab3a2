/*
 * Maps ProductMolecule to T0604_PRODUCTMOLECULE: one molecule's mass and volume, each with its
 * unit, inside one product. Each row links a Molecule and a Product by foreign key, and these rows
 * are what Product's Molecules bag holds.
 */
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hiberante.Mapping;

/// <summary>
/// Mapping zastoupení molekul v produktu
/// </summary>
public class ProductMoleculeMapping : BaseMap<ProductMolecule>
{
    public ProductMoleculeMapping()
        : base(604, Cluster.VersionId_1)
    {
        Table("`T0604_PRODUCTMOLECULE`");
        Schema("dbo");

        Map(x => x.Mass).Column("MASS_0604");
        Map(x => x.MassUnit).Column("MASS_UNIT_0604");
        Map(x => x.Volume).Column("VOLUME_0604");
        Map(x => x.VolumeUnit).Column("VOLUME_UNIT_0604");

        // Loaded by a separate SELECT, not joined into the row query.
        References(x => x.Molecule)
            .Class(typeof(Molecule))
            .Column("ID_0602_MOLECULE")
            .Fetch.Select();

        References(x => x.Product)
            .Class(typeof(Common.Domain.Product))
            .Column("ID_0600_PRODUCT")
            .Fetch.Select();
    }
}
