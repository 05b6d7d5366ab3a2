/*
 * Business entity for an expense type with a name, key, sort order and one ExpenseTypeDetailVO
 * child. Both constructors create the detail and set its ExpenseTypeId to the type's Id. Clone
 * deep-copies the detail and points it at the copy's Id.
 */
using System;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Expense Type")]
    [ System.Diagnostics.DebuggerDisplay("{Name}")]
    public class ExpenseTypeVO : BEVO
    {
        #region Constructors (2)

        public ExpenseTypeVO()
        {
            Id = Guid.NewGuid();
            // The detail gets its own new Guid; only ExpenseTypeId links it back to this type.
            Detail = new ExpenseTypeDetailVO();
            Detail.ExpenseTypeId = Id;
        }

        public ExpenseTypeVO(Guid pId)
        {
            Id = pId;
            Detail = new ExpenseTypeDetailVO();
            Detail.ExpenseTypeId = Id;
        }
        #endregion Constructors

        #region Properties (4)

        [ChildSynchronization]
        public ExpenseTypeDetailVO Detail { get; set; }

        [Synchronization]
        public string Name { get; set; }

        [Synchronization]
        public string Key { get; set; }

        [Synchronization]
        public int Sorder { get; set; }
        #endregion Properties
        #region Methods (1)

        // Public Methods (1) 

        public override AtVO Clone(bool pCloneId)
        {
            var returnValue = new ExpenseTypeVO();
            if (pCloneId)
            {
                returnValue.Id = Id;
            }
            // The detail made by the constructor is replaced here, and because Id is already
            // settled the new detail points at the final Id. Passing null clears DescriptionId, so
            // a detail with DescriptionId D gets null in the copy. A null Detail throws here.
            returnValue.Detail = Detail.Clone(pCloneId, returnValue.Id, null);
            returnValue.Name = Name;
            returnValue.Key = Key;
            returnValue.Sorder = Sorder;
            return returnValue;
        }
        #endregion Methods
    }
}
