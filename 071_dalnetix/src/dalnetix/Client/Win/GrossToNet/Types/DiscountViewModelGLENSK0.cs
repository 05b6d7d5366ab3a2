/*
 * Discount view model for multiple customers. It writes its distributor institution view models
 * into the DTO. When institution codes are reloaded, it asks the server for actual sales per
 * institution code over the discount's validity period, labels each result with the matching
 * institution's name and volume, and publishes the list sorted by volume, largest first.
 */
using System.Data;
using System.Linq;
using System.Windows;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Contract.ET;


namespace Dalnetix.Client.Win.GrossToNet.Types
{
	public class DiscountViewModelGLENSK0 : DiscountViewModel0, IMultipleCustomersViewModel
	{
		public override G2NDiscountDto CreateDto ( )
		{
			var dto = base.CreateDto();
			// This replaces whatever institution list the base DTO held.
			dto.DistributorInstitutions = DistributorInstitutionViewModels.Select(x => x.CreateDto(true)).ToList();
			return dto;
		}

		protected override void ReloadVolumesForInstitutionCodes()
		{
			var dto = CreateDto();
			dto.Items =
				Items.Select(x => x.CreateDto()).ToList();
			// The server call is skipped when there are no institutions or either date is missing,
			// and ParentsInstitutionCodes keeps its old value.
			if ( dto.DistributorInstitutions.Count == 0 || !dto.ValidFrom.HasValue || !dto.ValidTo.HasValue )
			{
				return;
			}

			var institutionCodes = ServerProxy.Instance.GetActualSalesPerInsitutionCodeForDiscount( dto , ValidFrom, ValidTo, true );
			if ( institutionCodes == null )
			{
				return;
			}
			foreach ( var sale in institutionCodes )
			{
				// A sale with no matching selected institution keeps its DisplayText from the
				// server.
				var distributorViewModel = DistributorInstitutionViewModels.FirstOrDefault( x => x.Selected?.Institution?.Id == sale.InstitutionId );
				if ( distributorViewModel != null )
				{
					// The volume uses the N2 format, for example 1234.5 becomes "1,234.50" under
					// an English culture.
					sale.DisplayText = $"{distributorViewModel.Selected.Institution.Name} ({sale.Volume.ToString( "N2" )}€ )";
				}
			}
			ParentsInstitutionCodes = institutionCodes.OrderByDescending( x => x.Volume ).ToList();
		}
	}
}
