/*
 * Column item whose value comes from an equation. Its own Equation and ValueType hide the base
 * members, so they are seen only through a CalculatedItemVO reference. It can be built from any
 * other item, in which case the key moves to the calculation prefix, and it clones itself with
 * either the same key or a new GUID suffix.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.CCManager;
using Welvolor.Dalnetix.AdminTool.VO.Contracts;
using Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor;
using Welvolor.Dalnetix.AdminTool.VO.StateMachine;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    public class CalculatedItemVO : ATConfigItemVO
    {
        public new string Equation { get; set; }
        public new ATConfigItemVO.CalcValueType ValueType { get; set; }

        /// <summary>
        /// The base copy constructor runs first and the assignments below overwrite its values. A
        /// key starting with TmPrefix is rewritten to start with CalcPrefix, and Type is forced to
        /// Calculated.
        /// </summary>
        public CalculatedItemVO(ATConfigItemVO pClonedVO) : base(pClonedVO)
        {
            this.AllowEdit = pClonedVO.AllowEdit;
            this.CountExpensesForEmployees = pClonedVO.CountExpensesForEmployees;
            this.Description = pClonedVO.Description;
            this.Hidden = pClonedVO.Hidden;
            this.FixedInGrid = pClonedVO.FixedInGrid;
            this.HiddenFromGrid = pClonedVO.HiddenFromGrid;
            this.Key = pClonedVO.Key;
            if (this.Key != null && this.Key.StartsWith(ATConfigItemVO.TmPrefix))
            {
                this.Key = this.Key.Replace(ATConfigItemVO.TmPrefix, ATConfigItemVO.CalcPrefix);
            }

            this.Name = pClonedVO.Name;
            this.Origin = pClonedVO.Origin;
            this.ShortName = pClonedVO.ShortName;
            this.Type = ItemType.Calculated;
            this.Width = pClonedVO.Width;
            this.GroupName = pClonedVO.GroupName;

        }

        /// <summary>
        /// Defaults are TM origin, width -1 and a key made of CalcPrefix followed by a new
        /// 36-character GUID.
        /// </summary>
        public CalculatedItemVO()
        {
            this.Origin = ItemOrigin.TM;
            this.GroupName = TerritoryManagement;
            this.Width = -1;
            this.Type = ItemType.Calculated;
            this.Key = CalcPrefix + Guid.NewGuid().ToString();
        }

        public override ATConfigItemVO Clone(bool pCloneKey)
        {
            var clone = new CalculatedItemVO();

            if (pCloneKey)
            {
                clone.Key = this.Key;
            }
            else
            {
                // Keeps the key's prefix and swaps its last 36 characters, a GUID, for a new one.
                // A key shorter than 36 characters makes Substring throw.
                clone.Key = this.Key.Substring(0, this.Key.Length - 36) + Guid.NewGuid().ToString();
            }

            clone.AllowEdit = this.AllowEdit;
            clone.CountExpensesForEmployees = this.CountExpensesForEmployees;
            clone.Description = this.Description;
            clone.GroupName = this.GroupName;
            clone.Hidden = this.Hidden;
            clone.HiddenFromGrid = this.HiddenFromGrid;
            clone.Name = this.Name;
            clone.Origin = this.Origin;
            clone.ShortName = this.ShortName;
            clone.Type = this.Type;
            clone.Width = this.Width;
            clone.Equation = this.Equation;
            clone.ValueType = this.ValueType;

            return clone;

        }

      

    }
}
