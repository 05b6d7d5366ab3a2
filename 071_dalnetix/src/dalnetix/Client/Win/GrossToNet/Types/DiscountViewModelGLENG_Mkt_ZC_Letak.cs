/*
 * Discount view model for the GLENG_Mkt_ZC_Letak type. It validates the name, template, date range
 * and items, and counts an item as changed only when its BonusAbsolut is nonzero. It builds item
 * view models that carry the current super-user flag. When an item is added, it inserts a copy
 * right after the source item: the copy's validity starts the day after the source ends, its end
 * is open, and its Id is empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using Dalnetix.Client.Win.GrossToNet.Types.B_SNIZ_CENA;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.TOrder.Service.Contract;


namespace Dalnetix.Client.Win.GrossToNet.Types
{
	public class DiscountViewModelGLENG_Mkt_ZC_Letak : DiscountViewModelGLENB_ZC_Letak
	{
		public DiscountViewModelGLENG_Mkt_ZC_Letak()
		{
			// The matching summary type is set here because its Recalculate casts every item to
			// DiscountItemViewModelGLENG_Mkt_ZC_Letak.
			Summary = new SummaryViewModelGLENG_Mkt_ZC_Letak();
		}

		protected override IEnumerable<string> ValidatedColums
		{
			get
			{
				// Only these column names are validated; any other name falls through the indexer
				// to string.Empty.
				return new List<string> { "SelectedTemplate", "ValidFrom", "ValidTo", "Name", "Items" };
			}
		}

		public override string this[string columnName]
		{
			get
			{
				switch ( columnName )
				{
					case "Name":
						if ( string.IsNullOrEmpty( Name ) )
							return Strings.g2n_Validation_Name;
						break;
					case "SelectedTemplate":
						if ( SelectedTemplate == null )
							return Strings.g2n_Validation_SelectedTemplate;
						break;
					case "ValidFrom":
					case "ValidTo":
						// The check runs only when both dates are set, and equal dates pass.
						if ( ValidFrom.HasValue && ValidTo.HasValue && ValidFrom.Value > ValidTo.Value )
							return Strings.g2n_Validation_ValidFromTo;
						break;
					case "Items":
						// A null list, an empty list or all-zero bonuses give the error, since All
						// is true on an empty list. For example, bonuses of 0 and 0 fail, while 0
						// and 5 pass.
						if ( Items == null || Items.All( i => i.BonusAbsolut == 0 ) )
							return Strings.g2n_Validation_Items_BonusAbsolutAny;
						break;
				}

				return string.Empty;
			}
		}

		public override List<DiscountItemViewModelBase> ChangedItems
		{
			get
			{

				if ( Items == null )
				{
					return new List<DiscountItemViewModelBase>();
				}
				// Only zero is filtered out, so an item with a negative BonusAbsolut still counts
				// as changed.
				return Items.Where( x => x.BonusAbsolut != 0 ).ToList();
			}
		}

		internal override DiscountItemViewModelBase GetItem( G2NDiscountItemDto itemDto )
		{
			var vm = DiscountItemViewModelGLENG_Mkt_ZC_Letak.Create( itemDto );
			vm.IsSuperUser = IsSuperUser;
			return vm;
		}
		protected override void OnItemAddedPerformed( DiscountItemViewModelBase item )
		{
			var oldItem = (DiscountItemViewModelGLENG_Mkt_ZC_Letak) item;
			var newItem = DiscountItemViewModelGLENG_Mkt_ZC_Letak.Create( oldItem.CreateDto() );
			// A source ending on the 31st gives a copy starting on the 1st; if the source has no
			// ValidTo, the copy has no ValidFrom.
			newItem.ValidFrom = oldItem.ValidTo?.AddDays(1);
			newItem.ValidTo = null;
			// The Id is cleared so the copy does not share the source row's Id.
			newItem.Id = Guid.Empty;
			// The copy lands right after the source; if IndexOf returns -1, the index becomes 0
			// and the copy goes first.
			this.Items.Insert( ( this.Items.IndexOf( oldItem ) + 1 ), newItem );
		}
	}
}
