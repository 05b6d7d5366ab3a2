/*
 * Mapped commission between a source contract and a profiting contract, with a type, a base, an
 * amount, a currency, a date, a note and a system-calculated flag. Only updates are logged:
 * GetChangeLogs returns ten entries, one per column including the inherited Flag, while the insert
 * and delete methods return null.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;

namespace Dalnetix.Contract.Dao.Contract.Domain
{
	public class ContractCommission : BaseObject, IChangeLogObject
	{
		public ContractCommission()
		{
			BeTypeNumber = 3140;
		}

		public virtual DramerexType CommissionType { get; set; }
		public virtual ContractDomain SourceContract { get; set; }
		public virtual ContractDomain ProfitingContract { get; set; }
		public virtual bool IsProfiting { get; set; }
		public virtual decimal CommissionBase { get; set; }
		public virtual decimal Amount { get; set; }
		public virtual string Currency { get; set; }
		public virtual DateTime Date { get; set; }
	    public virtual bool SystemCalculated { get; set; }
	    public virtual string Note { get; set; }

	    /// <summary>
	    /// Contract references are logged by Id. The null-conditional makes an unset contract log
	    /// null instead of throwing, and the other values are logged as their raw typed values.
	    /// </summary>
	    public virtual List<ChangeLogElement> GetChangeLogs()
		{
			// Entry order: amount, base, date, type, currency, source, profiting,
			// system-calculated, note, flag.
			return new List<ChangeLogElement>
			{
				new ChangeLogElement
				{
					ColumnName = "AMOUNT_3140",
					PropertyName = "Amount",
					NewValue = Amount
				},
				new ChangeLogElement
				{
					ColumnName = "COMMISSIONBASE_3140",
					PropertyName = "CommissionBase",
					NewValue = CommissionBase
				},
				new ChangeLogElement
				{
					ColumnName = "DATE_3140",
					PropertyName = "Date",
					NewValue = Date
				},
				new ChangeLogElement
				{
					ColumnName = "ID_0023_COMMISSIONTYPE",
					PropertyName = "CommissionType",
					NewValue = CommissionType
				},
				new ChangeLogElement
				{
					ColumnName = "CURRENCY_3140",
					PropertyName = "Currency",
					NewValue = Currency
				},
				new ChangeLogElement
				{
					ColumnName = "ID_3100_SOURCE",
					PropertyName = "SourceContract",
					NewValue = SourceContract?.Id
				},
				new ChangeLogElement
				{
					ColumnName = "ID_3100_PROFITING",
					PropertyName = "ProfitingContract",
					NewValue = ProfitingContract?.Id
				},
                new ChangeLogElement
				{
					ColumnName = "SYSTEMCALCULATED_3140",
					PropertyName = "SystemCalculated",
					NewValue = SystemCalculated
				},
                new ChangeLogElement
				{
					ColumnName = "NOTE_3140",
					PropertyName = "Note",
					NewValue = Note
				},
                new ChangeLogElement
				{
					ColumnName = "FLAG_3140",
					PropertyName = "Flag",
					NewValue = Flag
				}
			};
		}

		/// <summary>
		/// Returns null, not an empty list; callers must allow for that, and the same holds for
		/// GetDeleteLogs.
		/// </summary>
		public virtual List<ChangeLogElement> GetInsertLogs()
		{
			return null;
		}

		public virtual List<ChangeLogElement> GetDeleteLogs()
		{
			return null;
		}
	}
}
