/*
 * Caches product groups, loading them on the first read of List rather than at construction, and
 * replaces each group's type with the matching instance from TypeBO. While
 * BaseVO.DisableStaticLists is set, List reads the groups afresh each time without linking their
 * types.
 */
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Objects.StaticLists;

namespace TelsaVio.Core.Objects.StaticLists
{
	public class ProductGroupSL
	{
        public static readonly ProductGroupSL Instance = new ProductGroupSL();

		private List<ProductGroupVO> list;

		private ProductGroupSL()
		{
		}

        public List<ProductGroupVO> List
        {
            get
            {
                if (BaseVO.DisableStaticLists)
                {
                    return BaseBO<ProductGroupVO, ProductGroupDO>.List().ToList();
                }
                if (list == null)
                    Reload();
                return list;
            }
			private set
			{
				list = value;
			}
         }

		 public void Reload()
		 {
			 List = BaseBO<ProductGroupVO, ProductGroupDO>.List().ToList();
			 var types = new TypeBO<ProductGroupTypeVO>().List();
			 foreach (ProductGroupVO pg in List)
			 {
				 if (pg.ProductGroupType != null)
				 {
					 var id = pg.ProductGroupType.Id;
					 // A group whose type id matches no loaded type ends up with a null type.
					 pg.ProductGroupType = types.Find(t => t.Id == id);
				 }
			 }
		 }
	
	}
}
