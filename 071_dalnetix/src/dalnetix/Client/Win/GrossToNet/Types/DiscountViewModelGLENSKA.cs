/*
 * Discount view model that adds the secondary chain list and the frequency list to its base model.
 * After filling, it loads child discounts in the background and leaves out the discount itself and
 * any in state G2N_DISCARDED. Its validation requires a name, a template, a valid date order, at
 * least one item with a nonzero FinBonus, a chain from either list, at least one checked
 * distributor and a frequency.
 */
using System.Linq;
using System.Windows;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Contract.ET;


namespace Dalnetix.Client.Win.GrossToNet.Types
{
	public class DiscountViewModelGLENSKA : DiscountViewModelLORSARA_Retezec_Letak
	{
		public DiscountViewModelGLENSKA()
		{
			// G2NLocal is not assigned here, so this line relies on it being set once the base
			// constructor has run.
			this.Chains2 = this.G2NLocal.ListSecondaryChain();
			
			Frequencies = AbstractEnumerationTable<G2NFrequencyTypes, DramerexTypeDto>.ET.ToList();
		}

		public override void FillViewModel( G2NDiscountDto discountDto )
		{
			base.FillViewModel( discountDto );
			RunAsync( () =>
				{
					// Children is built from the server's list of children for this Id, leaving
					// out the discount's own Id and any child in state G2N_DISCARDED.
					Children = ServerProxy.Instance.GetChildren( Id ).Where( x=> x.Id != ( Id ) && x.State.Key != "G2N_DISCARDED").ToList();
				},
				() => { RaisePropertyChanged( "Children" ); } );
		}

		public override string this[ string columnName ]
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
						if ( ValidFrom.HasValue && ValidTo.HasValue && ValidFrom.Value > ValidTo.Value )
							return Strings.g2n_Validation_ValidFromTo;
						break;
					case "Items":
						// Validation passes only if some item has a nonzero FinBonus; a null list,
						// an empty list or all-zero bonuses fall through to the error.
						if ( Items != null && !Items.All( i => i.FinBonus == 0 ) )
							break;

						return Strings.g2n_Validation_Items_AnyFinBonus;
					case "SelectedChain":
						// The error appears only when both chains are empty, so choosing either
						// one is enough.
						if ( string.IsNullOrEmpty( this.SelectedChain ) && string.IsNullOrEmpty( this.SelectedChain2 ) )
							return "Je nutné zvolit Sieť nebo Združenie.";
						break;
					case "DistributorsWithCheckbox":
						// At least one distributor must be checked.
						if ( !this.DistributorsWithCheckbox.Any( d => d.Checked ) )
							return Strings.g2n_Validation_AtLeastOneDistributor;
						break;
					
					case "Frequency":
						// Frequency is required; any non-null value passes.
						if ( Frequency != null )
							return string.Empty;

						return Strings.g2n_Validation_Frequency;
				}
				return string.Empty;
			}
		}
	}
}
