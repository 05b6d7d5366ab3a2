/*
 * Holds a named budget with two display flags and a list of item relations. Items is created on
 * first read, and AssignmentCount is its length, so reading the count also creates the list. Clone
 * copies the flags and rebuilds each item relation for the copy.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Budget
{
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Budget")]
    [Serializable]
    public class BudgetVO : BEVO
    {
        #region fields

        private List<BudgetItemRelationVO> items;

        #endregion

        public BudgetVO()
        {
            this.Id = Guid.NewGuid();
        }

        public BudgetVO(Guid pId)
        {
            this.Id = pId;
        }

        #region public properties

        [Synchronization]
        public string Name { get; set; }

        [Synchronization]
        public bool ShowInAnnualSummary { get; set; }

        [Synchronization]
        public bool ShowInBudgetTab { get; set; }

        /// <summary>
        /// Recomputed on every read, so it always matches Items; adding or removing items changes
        /// it.
        /// </summary>
        public int AssignmentCount => this.Items.Count;

        [ChildSynchronization]
        public List<BudgetItemRelationVO> Items
        {
            get
            {
                if (this.items == null)
                {
                    this.items = [];
                }

                return this.items;
            }
            set => this.items = value;
        }

        #endregion

        #region methods

        public override AtVO Clone(bool pCloneId)
        {
            var c = new BudgetVO();

            if (pCloneId)
            {
                c.Id = this.Id;
            }

            c.Name = this.Name;

            c.ShowInAnnualSummary = this.ShowInAnnualSummary;

            c.ShowInBudgetTab = this.ShowInBudgetTab;

            foreach (var i in this.Items)
            {
                // Each item is cloned against the copy's Id, which is a fresh Guid unless pCloneId
                // is true, so the cloned relations receive the copy's Id.
                c.Items.Add(i.Clone(pCloneId, c.Id));
            }

            return c;
        }

        #endregion
    }
}
