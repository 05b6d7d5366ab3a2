/*
 * Models a transfer-order item of the territory-management configuration: an ATConfigItemVO with
 * lists of states and products and a TransferOrderType choosing amount or volume. A fresh item
 * gets TM defaults and a TmPrefix-plus-Guid key. Conversion from a plain item copies only scalar
 * settings, rewrites a CalcPrefix key and forces the TransferOrder type. Clone copies all settings
 * and clones each state and product with its id kept.
 */
using System;
using System.Collections.Generic;

using Welvolor.Dalnetix.AdminTool.VO.SalesData;
using Welvolor.Dalnetix.AdminTool.VO.StateMachine;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    public class TOItemVO : ATConfigItemVO
    {
        private List<StateVO> states;
        private List<ProductVO> products;

        /// <summary>
        /// Not set by either constructor, so it starts at Amount, the first enum member.
        /// </summary>
        public TransferOrderType TOType { get; set; }
        /// <summary>
        /// Created on first read; assigning null only makes the next read return a new empty list.
        /// </summary>
        public List<StateVO> States
        {
            get 
            {
                if (states == null)
                {
                    states = new List<StateVO>();
                }
                return states; 
            }
            set { states = value; }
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
        /// States, products and TOType are not read from the source; Type is always set to
        /// TransferOrder.
        /// </summary>
        public TOItemVO(ATConfigItemVO pClonedVO) : base(pClonedVO)
        {
            this.AllowEdit = pClonedVO.AllowEdit;
            this.CountExpensesForEmployees = pClonedVO.CountExpensesForEmployees;
            this.Description = pClonedVO.Description;
            this.Hidden = pClonedVO.Hidden;
            this.HiddenFromGrid = pClonedVO.HiddenFromGrid;
            this.FixedInGrid = pClonedVO.FixedInGrid;
            this.Key = pClonedVO.Key;
            // Every CalcPrefix occurrence in the key is replaced by TmPrefix; a null key stays
            // null.
            if (this.Key != null && this.Key.StartsWith(CalcPrefix))
            {
                this.Key = this.Key.Replace(CalcPrefix, TmPrefix);
            }
            this.Name = pClonedVO.Name;
            this.Origin = pClonedVO.Origin;
            this.ShortName = pClonedVO.ShortName;
            this.Type = ItemType.TransferOrder;
            this.Width = pClonedVO.Width;
            this.GroupName = pClonedVO.GroupName;
            this.DateFrom = pClonedVO.DateFrom;
            this.DateTo = pClonedVO.DateTo;
        }

        public TOItemVO() : base()
        {
            this.Origin = ItemOrigin.TM;
            this.GroupName = TerritoryManagement;
            this.Width = -1;
            this.Type = ItemType.TransferOrder;
            this.Key = TmPrefix + Guid.NewGuid().ToString();
        }

        public override ATConfigItemVO Clone(bool pCloneKey)
        {
            var clone = new TOItemVO();
            if (pCloneKey)
            {
                clone.Key = this.Key;
            }
            else
            {
                // Swaps the trailing 36-character Guid for a new one while keeping the prefix;
                // Substring throws when the key has fewer than 36 characters.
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
            // Cloned entries keep their ids, so the copy's lists can be edited without touching
            // the original's.
            foreach (var state in States)
            {
                clone.States.Add((StateVO)state.Clone(true));
            }
            foreach (var product in Products)
            {
                clone.Products.Add((ProductVO)product.Clone(true));
            }
            clone.DateFrom = this.DateFrom;
            clone.DateTo = this.DateTo;
            clone.TOType = this.TOType;
            return clone;
        }

        public enum TransferOrderType
        {
            Amount,
            Volume
        }
    }
}
