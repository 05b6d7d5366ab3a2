/*
 * Discount view model that lists the parent's sales volume per institution code and links the
 * selected code to DistributorNumber through the institution's Id as a string. Reloading labels
 * the codes of selected institutions and sorts them by volume.
 */
using System.Linq;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Client.Win.GrossToNet.Types.Q_FIN_BONUS_KOREKCE;
using Dalnetix.GrossToNet.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountViewModelGLENSKQ : DiscountViewModelQ
    {
        protected override void ReloadVolumesForInstitutionCodes()
        {
            // Nothing is reloaded without a period or when the server returns no list, so the
            // previous codes stay.
            if (Period == null) 
                return;

            var sales = ServerProxy.Instance.GetActualSalesPerInsitutionCode(Parent.Id, ValidFrom, ValidTo, true);
            if (sales == null) 
                return;

            foreach (var sale in sales)
            {
                var cust = DistributorInstitutionViewModels.FirstOrDefault(x => x.Selected?.Institution?.Id == sale.InstitutionId);
                if (cust != null)
                {
                    // Only codes that match a selected institution get a display text: its name
                    // plus the volume with two decimals in the current culture.
                    sale.DisplayText = cust.Selected.Institution.Name + " (" + sale.Volume.ToString("N2") + "€ )";
                }
            }

            // Highest volume comes first.
            ParentsInstitutionCodes = sales.OrderByDescending(x => x.Volume).ToList();
        }

        public override DistributorCodeAndSalesDto SelectedParentsInstitutionCode
        {
            // Getter and setter both go through DistributorNumber, so setting null clears it and a
            // number with no matching code reads back as null.
            get => ParentsInstitutionCodes.FirstOrDefault(x => x.InstitutionId.ToString() == DistributorNumber);
            set
            {
                DistributorNumber = value?.InstitutionId.ToString();
            }
        }

        public string DistributorNumberInstitution => DistributorInstitutionViewModels.FirstOrDefault(x => x.Selected?.Institution?.Id.ToString() == DistributorNumber) is { } match ? match.Selected.Institution.Name : "";
    }
}
