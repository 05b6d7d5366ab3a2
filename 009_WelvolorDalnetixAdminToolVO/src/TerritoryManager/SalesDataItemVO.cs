/*
 * Models a sales-data item of the territory-management configuration: an ATConfigItemVO with lists
 * of product brands and products and a SalesDataType choosing amount, cost or discount. A fresh
 * item gets TM defaults and a TmPrefix key ending in a Guid. Conversion from a plain item copies
 * its scalar settings, rewrites a CalcPrefix key and forces the SalesData type. Clone copies every
 * setting and clones each brand and product with its id kept.
 */
using System;
using System.Collections.Generic;

using Welvolor.Dalnetix.AdminTool.VO.SalesData;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    public class SalesDataItemVO : ATConfigItemVO
    {
        private List<ProductBrandVO> brands;
        private List<ProductVO> products;
        
        /// <summary>
        /// Both lists are created on first read, so they never read as null, even after null is
        /// assigned.
        /// </summary>
        public List<ProductBrandVO> Brands
        {
            get 
            {
                if (brands == null)
                {
                    brands = new List<ProductBrandVO>();
                }
                return brands; 
            }
            set { brands = value; }
        }

        public List<ProductVO> Products
        {
            get 
            {
                if (products == null)
                {
                    products = new List<ProductVO>();
                }
                return products; 
            }
            set { products = value; }
        }

        /// <summary>
        /// Neither constructor sets it, so a new or converted item starts at Amount, the first
        /// member.
        /// </summary>
        public SalesDataType SDType { get; set; }

        /// <summary>
        /// Brands, products and SDType are not taken from the source; only scalar settings are
        /// copied, and Type becomes SalesData.
        /// </summary>
        public SalesDataItemVO(ATConfigItemVO pClonedVO) : base(pClonedVO)
        {
                this.AllowEdit = pClonedVO.AllowEdit;
                this.CountExpensesForEmployees = pClonedVO.CountExpensesForEmployees;
                this.Description = pClonedVO.Description;
                this.Hidden = pClonedVO.Hidden;
                this.HiddenFromGrid = pClonedVO.HiddenFromGrid;
                this.FixedInGrid = pClonedVO.FixedInGrid;
                this.Key = pClonedVO.Key;
                // Swaps every CalcPrefix occurrence in the key for TmPrefix; a null key is left
                // unchanged.
                if (this.Key != null && this.Key.StartsWith(CalcPrefix))
                {
                        this.Key = this.Key.Replace(CalcPrefix, TmPrefix);
                }
                this.Name = pClonedVO.Name;
                this.Origin = pClonedVO.Origin;
                this.ShortName = pClonedVO.ShortName;
                this.Type = ItemType.SalesData;
                this.Width = pClonedVO.Width;
                this.GroupName = pClonedVO.GroupName;
                this.DateFrom = pClonedVO.DateFrom;
                this.DateTo = pClonedVO.DateTo;
        }

        public SalesDataItemVO() : base()
        {
                this.Origin = ItemOrigin.TM;
                this.GroupName = TerritoryManagement;
                this.Width = -1;
                this.Type = ItemType.SalesData;
                // The 36-character Guid suffix is what Clone strips and replaces when it makes a
                // copy with a new key.
                this.Key = TmPrefix + Guid.NewGuid().ToString();
        }

        public override ATConfigItemVO Clone(bool pCloneKey)
        {
            var clone = new SalesDataItemVO();
            if (pCloneKey)
            {
                clone.Key = this.Key;
            }
            else
            {
                // Keeps all but the last 36 characters and appends a new Guid, so TmPrefix +
                // oldGuid becomes TmPrefix + newGuid; a key shorter than 36 characters throws.
                clone.Key = this.Key.Substring(0, this.Key.Length - 36) + Guid.NewGuid().ToString();
            }

            clone.AllowEdit = this.AllowEdit;
            clone.CountExpensesForEmployees = this.CountExpensesForEmployees;
            clone.Description = this.Description;
            clone.GroupName = this.GroupName;
            clone.Hidden = this.Hidden;
            clone.HiddenFromGrid = this.HiddenFromGrid;
            clone.FixedInGrid = this.FixedInGrid;
            clone.Name = this.Name;
            clone.Origin = this.Origin;
            clone.ShortName = this.ShortName;
            clone.Type = this.Type;
            clone.Width = this.Width;
            // Each brand and product is cloned with its id kept, so the copy's lists are
            // independent of the original's.
            foreach (var brand in Brands)
            {
                clone.Brands.Add((ProductBrandVO)brand.Clone(true));
            }
            foreach (var product in Products)
            {
                clone.Products.Add((ProductVO)product.Clone(true));
            }
            clone.DateFrom = this.DateFrom;
            clone.DateTo = this.DateTo;
            clone.SDType = this.SDType;
            return clone;
        }

        public enum SalesDataType
        {
            Amount,
            Cost,
            Discount
        }
    }
}
