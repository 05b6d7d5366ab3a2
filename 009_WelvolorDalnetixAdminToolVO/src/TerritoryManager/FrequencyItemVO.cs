/*
 * Models a frequency item of the territory-management configuration: an ATConfigItemVO that holds
 * a list of DataPair entries, each pairing a TypeVO with a list of questionnaire pickers. Both
 * constructors give DataActivities an empty list, and Clone rebuilds it from deep copies of each
 * pair. A fresh item gets TM defaults and a TmPrefix-plus-Guid key, while conversion from a plain
 * item rewrites a CalcPrefix key and forces the Frequency type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    using TypeVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO;
    [Serializable]
    public class FrequencyItemVO : ATConfigItemVO
    {
        /// <summary>
        /// A plain auto-property: both constructors set it to an empty list, but assigning null
        /// later makes Clone throw when it iterates.
        /// </summary>
        public List<DataPair> DataActivities { get; set; }

        /// <summary>
        /// Copies only scalar settings from the source; activities start as an empty list.
        /// </summary>
        public FrequencyItemVO(ATConfigItemVO pClonedVO)
            : base(pClonedVO)
        {
            this.AllowEdit = pClonedVO.AllowEdit;
            this.CountExpensesForEmployees = pClonedVO.CountExpensesForEmployees;
            this.Description = pClonedVO.Description;
            this.Hidden = pClonedVO.Hidden;
            this.HiddenFromGrid = pClonedVO.HiddenFromGrid;
            this.FixedInGrid = pClonedVO.FixedInGrid;
            this.Key = pClonedVO.Key;
            // Swaps every CalcPrefix occurrence in the key for TmPrefix; a null key stays null.
            if (this.Key != null && this.Key.StartsWith(CalcPrefix))
            {
                this.Key = this.Key.Replace(CalcPrefix, TmPrefix);
            }
            this.Name = pClonedVO.Name;
            this.Origin = pClonedVO.Origin;
            this.ShortName = pClonedVO.ShortName;
            this.Type = ItemType.Frequency;
            this.Width = pClonedVO.Width;
            this.GroupName = pClonedVO.GroupName;
            this.DateFrom = pClonedVO.DateFrom;
            this.DateTo = pClonedVO.DateTo;
            this.DataActivities = new List<DataPair>();
        }

        public FrequencyItemVO()
            : base()
        {
            this.Origin = ItemOrigin.TM;
            this.GroupName = TerritoryManagement;
            this.Width = -1;
            this.Type = ItemType.Frequency;
            this.Key = TmPrefix + Guid.NewGuid().ToString();
            this.DataActivities = new List<DataPair>();
        }

        public override ATConfigItemVO Clone(bool pCloneKey)
        {
            var clone = new FrequencyItemVO();
            if (pCloneKey)
            {
                clone.Key = this.Key;
            }
            else
            {
                // Cuts the trailing 36-character Guid and appends a new one, keeping the key's
                // prefix; keys shorter than 36 characters make Substring throw.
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
            // A new list is built so the copy shares no list or pair with the original.
            clone.DataActivities = new List<DataPair>();
            foreach (var act in DataActivities)
            {
                clone.DataActivities.Add(act.DeepCopy());
            }

            clone.DateFrom = this.DateFrom;
            clone.DateTo = this.DateTo;
            return clone;
        }

        [Serializable]
        public class DataPair
        {
            public TypeVO Key { get; set; }
            public List<QuestionairePickerDto> Value { get; set; }

            /// <summary>
            /// Null Key or Value stay null in the copy; since each clone is cast with as, an
            /// element whose Clone returns another type becomes null in the copied list.
            /// </summary>
            public DataPair DeepCopy()
            {
                return new DataPair
                       {
                           Key = Key?.Clone() as TypeVO,
                           Value = Value?.Select(v => v.Clone() as QuestionairePickerDto).ToList()
                       };
            }
        }
    }
}
