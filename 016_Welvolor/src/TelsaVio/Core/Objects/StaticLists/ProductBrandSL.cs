/*
 * Caches all product brands and links each brand's Type and Molecule to shared instances from the
 * type list and from a molecule list loaded alongside. Lookups search List by id and return null
 * when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects.StaticLists
{
	public class ProductBrandSL
	{
		public static readonly ProductBrandSL Instance = new ProductBrandSL();

		private List<ProductBrandVO> list;
		private int _nonEmptyCount = 0;

		private ProductBrandSL()
		{
			reload();
		}

		public List<ProductBrandVO> List
		{
			get
			{
				if (BaseVO.DisableStaticLists)
					return BaseBO<ProductBrandVO, ProductBrandDO>.List().ToList();

				return list;
			}
			private set
			{
				list = value;
			}
		}

		public int NonEmptyCount
		{
			get
			{
				// Zero marks the count as not yet computed, so a real count of zero is recomputed
				// on every read; it counts distinct Brand values over ProductSL's products.
				if (_nonEmptyCount == 0)
					_nonEmptyCount = ProductSL.Instance.List.Select(p => p.Brand).Distinct().Count();

				return _nonEmptyCount;
			}
		}

		public ProductBrandVO getItemById(Guid pId)
		{
			return List.Find(b => b.Id == pId);
		}

		public ProductBrandVO getItemByObjRef(ProductBrandVO pObj)
		{
			if (pObj != null)
				return getItemById(pObj.Id);
			return null;
		} 

		public void reload()
		{
			List = BaseBO<ProductBrandVO, ProductBrandDO>.List().ToList();

			List<MoleculeVO> moleculeList = BaseBO<MoleculeVO, MoleculeDO>.List().ToList();

			foreach (ProductBrandVO brand in List)
			{
				// Every brand is expected to carry a Type; Molecule may be null, and it becomes
				// null if no loaded molecule has its id.
				brand.Type = DramerexTypeSL<ProductBrandTypeVO>.Instance.GetItemById(brand.Type.Id);
				if (brand.Molecule != null)
				{
					brand.Molecule = moleculeList.Find(m => m.Id == brand.Molecule.Id);
				}
			}
			_nonEmptyCount = 0;
		}
	}
}
