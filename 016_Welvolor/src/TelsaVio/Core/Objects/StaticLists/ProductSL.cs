/*
 * Caches products ordered by ProductName and links each product's brand, type, dosage form and
 * container type to the shared instances held by ProductBrandSL and the typed type lists. Building
 * the instance runs reload, which touches ProductBrandSL.Instance, so the brands are loaded first.
 * ListAll goes straight to BaseBO on each call and is not cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Objects.StaticLists;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class ProductSL
    {
        public static readonly ProductSL Instance = new ProductSL();

        private List<ProductVO> _list;

        private ProductSL()
        {
            reload();
        }

        public List<ProductVO> List
        {
            get
            {
                // With the switch on, every read replaces the cache with a fresh load that has
                // none of the linking reload applies.
                if (BaseVO.DisableStaticLists)
                    List = BaseBO<ProductVO, ProductDO>.List().ToList();
                return _list;
            }
            private set
            {
                _list = value;
            }
        }

        public IEnumerable<ProductVO> ListAll()
        {
            return BaseBO<ProductVO, ProductDO>.ListAll();
        }

        public ProductVO getItemById(Guid pId)
        {
            return List.Find(p => p.Id == pId);
        }

        public ProductVO getItemByObjRef(ProductVO pObj)
        {
            if (pObj != null)
                return getItemById(pObj.Id);
            return null;
        }

        public IEnumerable<ProductVO> ListProductsForBrand(ProductBrandVO brand)
        {
            if (brand == null)
            {
                // A null brand yields null rather than an empty sequence, and products without a
                // brand are skipped.
                return null;
            }
            return List.Where(p => (p.Brand != null && p.Brand.Id == brand.Id));
        } 

        public void reload()
        {
            List = BaseBO<ProductVO, ProductDO>.List().OrderBy(p => p.ProductName).ToList();

            foreach (ProductVO p in List)
            {
                p.Brand = ProductBrandSL.Instance.getItemByObjRef(p.Brand);
                // Type is read without a null check, so every product is expected to have one.
                p.Type = DramerexTypeSL<ProductTypeVO>.Instance.GetItemById(p.Type.Id);

                if (p.DosageForm != null)
                {
                    p.DosageForm = DramerexTypeSL<DosageFormTypeVO>.Instance.GetItemById(p.DosageForm.Id);
                }

                if (p.ContainerType != null)
                {
                    p.ContainerType = DramerexTypeSL<ContainerTypeVO>.Instance.GetItemById(p.ContainerType.Id);
                }
            }
        }
    }
}
