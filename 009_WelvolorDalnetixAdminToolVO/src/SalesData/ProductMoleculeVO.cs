/*
 * Ties a product to a molecule with mass and volume plus their units, holding the related records
 * as objects rather than Ids. Clone starts from a member-wise copy, then swaps in copies of the
 * two nested records, so the clone does not share them with the source.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;


namespace Welvolor.Dalnetix.AdminTool.VO.SalesData;

[Serializable]
[SynchronizationIdAttribute("Id")]
[EntityLocalizableKey("ProductMolecule")]
public class ProductMoleculeVO : BEVO
{
	#region Constructors

	public ProductMoleculeVO() : base()
	{
		this.Id = System.Guid.NewGuid();
	}

	public ProductMoleculeVO(System.Guid pId) : base()
	{
		this.Id = pId;
	}

	#endregion

	#region Properties 

	[SynchronizationAttribute("Id")]
	public ProductVO? Product { get; set; }

	[SynchronizationAttribute("Id")]
	public MoleculeVO? Molecule { get; set; }

	[SynchronizationAttribute]
	public decimal Mass { get; set; }

	[SynchronizationAttribute]
	public string? MassUnit { get; set; }

	[SynchronizationAttribute]
	public decimal? Volume { get; set; }

	[SynchronizationAttribute]
	public string? VolumeUnit { get; set; }

	[SynchronizationAttribute]
	public string? Idno1 { get; set; }

	#endregion

	#region Override of AtVO

	public override AtVO Clone(bool pCloneId)
	{
		ProductMoleculeVO c = (ProductMoleculeVO)MemberwiseClone();
		// MemberwiseClone keeps the source Id, so a new Guid is set only when identity must not
		// carry over.
		if (!pCloneId)
			c.Id = Guid.NewGuid();

		// Nested records are cloned with their own Ids kept; a null Product or Molecule stays null
		// through the ?. operator.
		c.Product = (ProductVO ?)Product?.Clone(true)!;
		c.Molecule = (MoleculeVO ?)Molecule?.Clone(true)!;

		return c;
	}

	#endregion
}
