/*
 * Edits a chain leaflet discount in which only items carrying a bonus count. It creates its own
 * summary, builds items of the matching item type and copies added rows into follow-on rows. It
 * reports a validation message per property through the string indexer.
 */
using Dalnetix.GrossToNet.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
	public class DiscountViewModelGLENF_Mkt_Retezec_Letak : DiscountViewModelLORSARA_Retezec_Letak
	{
		public DiscountViewModelGLENF_Mkt_Retezec_Letak()
		{
			this.Summary = new SummaryViewModelGLENF_Mkt_Retezec_Letak();
		}

		public override G2NDiscountDto CreateDto()
		{
			G2NDiscountDto dto = base.CreateDto();
			dto.DisableCreatingTO = false;

			return dto;
		}

		internal override ViewModels.DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
		{
			DiscountItemViewModelGLENF_Mkt_Retezec_Letak item = DiscountItemViewModelGLENF_Mkt_Retezec_Letak.Create(itemDto);
			item.IsSuperUser = IsSuperUser;
			item.IsEditable = this.IsEditable;
			return item;
		}

		/// <summary>
		/// Only items with a non-zero bonus count as changed, so negative bonuses are included.
		/// </summary>
		public override List<ViewModels.DiscountItemViewModelBase> ChangedItems
		{
			get
			{
				if (this.Items == null)
					return new List<ViewModels.DiscountItemViewModelBase>();

				return this.Items.Where(x => x.BonusAbsolut != decimal.Zero).ToList();
			}
		}

		protected override void OnItemAddedPerformed(ViewModels.DiscountItemViewModelBase item)
		{
			DiscountItemViewModelGLENF_Mkt_Retezec_Letak itmem = (DiscountItemViewModelGLENF_Mkt_Retezec_Letak)item;
			// The item's CreateDto carries only the product id, so name, price and Sap are copied
			// over. The copy starts the day after the source ends, has no end date and an empty
			// Id, and is placed directly below the source.
			DiscountItemViewModelGLENF_Mkt_Retezec_Letak newItmem = DiscountItemViewModelGLENF_Mkt_Retezec_Letak.Create(itmem.CreateDto());

			newItmem.ProductName = itmem.ProductName;
			newItmem.ProductPrice = itmem.ProductPrice;
			newItmem.ProductSap = itmem.ProductSap;
			newItmem.ValidFrom = itmem.ValidTo == null ? null : (DateTime?)itmem.ValidTo.Value.AddDays(1);
			newItmem.ValidTo = null;
			newItmem.Id = System.Guid.Empty;

			this.Items.Insert(this.Items.IndexOf(itmem) + 1, newItmem);
		}

		protected override System.Collections.Generic.IEnumerable<string> ValidatedColums
		{
			get
			{
				// Adds these properties to the ones the base class validates; Union drops any name
				// listed in both.
				return base.ValidatedColums.Union(new System.Collections.Generic.List<string>() { "ValidFrom", "ValidTo", "SelectedChain", "Name", "DistributorsWithCheckbox" });
			}
		}
		public override string this[string columnName]
		{
			get
			{
				// An empty string means the property is valid; any other text is the message to
				// show.
				switch (columnName)
				{
					case "Name":
						if (String.IsNullOrEmpty(this.Name))
						{
							return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_Name;
						}
						break;
					case "SelectedTemplate":
						if (this.SelectedTemplate == null)
						{
							return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_SelectedTemplate;
						}
						break;
					case "ValidFrom":
					case "ValidTo":
						// A missing date on either side passes; only a start after the end fails.
						if (this.ValidFrom != null
							&& this.ValidTo != null
							&& this.ValidFrom > this.ValidTo)
						{
							return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_ValidFromTo;
						}
						break;
					case "Items":
						// At least one item must have a non-zero bonus. An empty item list also
						// fails, since All is true on an empty list.
						if (this.Items == null
							|| this.Items.All(i => i.BonusAbsolut == decimal.Zero))
						{
							return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_Items_BonusAbsolutAny;
						}
						break;
					case "SelectedChain":
						if (String.IsNullOrEmpty(this.SelectedChain))
						{
							return "Je nutné zvolit řetězec";
						}
						break;
					case "DistributorsWithCheckbox":
						// All is true on an empty collection, so having no distributors fails just
						// as having none checked does.
						if (DistributorsWithCheckbox.All(d => !d.Checked))
						{
							return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_AtLeastOneDistributor;
						}
						break;

				}
				return String.Empty;
			}
		}
	}
}
