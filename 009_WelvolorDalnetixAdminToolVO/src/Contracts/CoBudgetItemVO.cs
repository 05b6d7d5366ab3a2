/*
 * Holds an amount as a double, a currency code and two optional Guid links; Clone copies these
 * four values into a new instance.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Contracts
{
	[Serializable]
	[SynchronizationId("Id")]
	[EntityLocalizableKey("COBudgetItem")]
	public class CoBudgetItemVO : BEVO
	{
		[Synchronization]
		public Guid? PeriodID { get; set; }

		[Synchronization]
		public Guid? COTypeID { get; set; }

		[Synchronization]
		public double Amount { get; set; }

		[Synchronization]
		public string CurrencyCode { get; set; }

		/// <summary>
		/// Only a parameterless constructor exists, so a chosen Id has to be set afterwards, as
		/// Clone does when pCloneId is true.
		/// </summary>
		public CoBudgetItemVO()
		{
			base.Id = Guid.NewGuid();
		}

		public override Common.AtVO Clone(bool pCloneId)
		{
			CoBudgetItemVO coBudgetItemVO = new CoBudgetItemVO();
			if (pCloneId)
			{
				coBudgetItemVO.Id = base.Id;
			}
			coBudgetItemVO.PeriodID = PeriodID;
			coBudgetItemVO.COTypeID = COTypeID;
			coBudgetItemVO.Amount = Amount;
			coBudgetItemVO.CurrencyCode = CurrencyCode;
			return coBudgetItemVO;
		}
	}
}
