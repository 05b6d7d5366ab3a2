/*
 * Carries one entry's data: optional Guid links, a number, an amount with a currency, an optional
 * proposed amount, a due date and a description, each marked for synchronization. Clone copies
 * them all into a new instance.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Contracts
{
	[Serializable]
	[SynchronizationId("Id")]
	public class COEntryVO : BEVO
	{
		[Synchronization]
		public Guid? ContractId { get; set; }

		[Synchronization]
		public Guid? CostCenterId { get; set; }

		[Synchronization]
		public int Number { get; set; }

		[Synchronization]
		public decimal Amount { get; set; }

		[Synchronization]
		public string Currency { get; set; }

		[Synchronization]
		public decimal? ProposedAmount { get; set; }

		[Synchronization]
		public Guid? AmountForId { get; set; }

		[Synchronization]
		public DateTime? DueDate { get; set; }

		[Synchronization]
		public string AmountDescription { get; set; }

		public COEntryVO()
		{
			base.Id = Guid.NewGuid();
		}

		/// <summary>
		/// The parameter shadows the property, so this.Id is needed to set the inherited Id.
		/// </summary>
		public COEntryVO(Guid Id)
		{
			this.Id = Id;
		}

		public override Common.AtVO Clone(bool pCloneId)
		{
			COEntryVO cOEntryVO = new COEntryVO();
			// When pCloneId is false the copy keeps the fresh Guid from the default constructor;
			// when true it takes this Id.
			if (pCloneId)
			{
				cOEntryVO.Id = base.Id;
			}
			cOEntryVO.ContractId = ContractId;
			cOEntryVO.CostCenterId = CostCenterId;
			cOEntryVO.Number = Number;
			cOEntryVO.Amount = Amount;
			cOEntryVO.Currency = Currency;
			cOEntryVO.ProposedAmount = ProposedAmount;
			cOEntryVO.AmountForId = AmountForId;
			cOEntryVO.DueDate = DueDate;
			cOEntryVO.AmountDescription = AmountDescription;
			return cOEntryVO;
		}
	}
}
