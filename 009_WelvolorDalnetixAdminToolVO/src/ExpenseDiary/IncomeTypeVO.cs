/*
 * Business entity for an income type with name, key and sort order. Clone copies these three into
 * a new instance, which keeps its fresh Guid unless pCloneId is true, in which case the original
 * Id is kept.
 */
using System;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Income Type")]
    public class IncomeTypeVO : BEVO
    {
        #region Constructors (2)

        public IncomeTypeVO()
        {
            Id = Guid.NewGuid();
        }

        public IncomeTypeVO(Guid pId)
        {
            Id = pId;
        }
        #endregion Constructors

        #region Properties (3)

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
            // Only Name, Key and Sorder are copied, so base properties such as ValidFrom and
            // ValidTo keep their defaults in the copy.
            var returnValue = new IncomeTypeVO();
            if (pCloneId)
            {
                returnValue.Id = Id;
            }
            returnValue.Name = Name;
            returnValue.Key = Key;
            returnValue.Sorder = Sorder;
            return returnValue;
        }
        #endregion Methods
    }
}
