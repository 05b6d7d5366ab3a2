/*
 * Business entity for the opening balance of a diary, held as a double amount with a currency
 * string. The two-argument Clone lets the caller attach the copy to another diary, while the AtVO
 * override keeps the current DiaryId.
 */
using System;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Open Balance")]
    public class OpenBalanceVO : BEVO
    {
        #region Constructors (2)

        public OpenBalanceVO()
        {
            Id = Guid.NewGuid();
        }

        public OpenBalanceVO(Guid pId)
        {
            Id = pId;
        }
        #endregion Constructors

        #region Properties (3)

        [Synchronization]
        public Guid DiaryId { get; set; }

        [Synchronization]
        public double Balance { get; set; }

        [Synchronization]
        public string Currency { get; set; }
        #endregion Properties
        #region Methods (2)

        // Public Methods (2) 

        public OpenBalanceVO Clone(Guid pDiaryId, bool pCloneId)
        {
            // The argument order is diary id first, then the flag, the reverse of the two-argument
            // Clone methods on the other types, so check it at call sites.
            var returnValue = new OpenBalanceVO();
            if (pCloneId)
            {
                returnValue.Id = Id;
            }

            returnValue.DiaryId = pDiaryId;

            returnValue.Balance = Balance;

            returnValue.Currency = Currency;

            return returnValue;

        }

        public override AtVO Clone(bool pCloneId)
        {
            // Passing its own DiaryId makes this a plain copy under the same diary.
            return Clone(DiaryId, pCloneId);
        }
        #endregion Methods
    }
}
