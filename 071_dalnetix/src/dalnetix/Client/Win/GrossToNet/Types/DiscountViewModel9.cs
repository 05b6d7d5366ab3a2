/*
 * Extends DiscountViewModel8 with a list of chains and checkbox selections of distributors and
 * chains; a change in either selection reruns critical-path validation. FillViewModel defaults the
 * period to the previous month and restores the chain choices from the institutions'
 * pipe-separated DynFieldValue. CreateDto writes the chosen chains back into every institution.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalnetix.Client.Win.GrossToNet.Helpers;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.GrossToNet.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountViewModel9 : DiscountViewModel8
    {
        public DiscountViewModel9()
        {
            Chains = G2NLocal.ListChains();
            DistributorsWithCheckbox = new DistributorWithCheckboxCollection();
            DistributorsWithCheckbox.PropertyChanged += (sender, args) => RunCriticalPathValidation();
            ChainsWithCheckbox = new StringWithCheckboxCollection(Chains);
            ChainsWithCheckbox.PropertyChanged += (sender, args) => RunCriticalPathValidation();
            IsImportableType = true;
        }

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            base.FillViewModel(discountDto);

            // Only missing dates are filled. On 15 March, ValidFrom goes back 14 days to 1 March
            // and then one month to 1 February, and ValidTo goes back 15 days to the last day of
            // February.
            ValidFrom ??= DateTime.Today.AddDays(-DateTime.Today.Day + 1).AddMonths(-1);
            ValidTo ??= DateTime.Today.AddDays(-DateTime.Today.Day);

            if (discountDto.DistributorInstitutions != null)
            {
                DistributorInstitutions = new ObservableCollection<G2NDiscountDistribInstDto>(discountDto.DistributorInstitutions);
            }
            // Institutions with a null DynFieldValue are skipped, and repeated chain names
            // collapse to one.
            ChainsWithCheckbox.Load((discountDto.DistributorInstitutions ?? Enumerable.Empty<G2NDiscountDistribInstDto>()).Where(x => x.DynFieldValue != null).SelectMany(x => x.DynFieldValue.Split('|')).Distinct());
            DistributorsWithCheckbox.Load(discountDto.DistributorInstitutions);
        }

        public override G2NDiscountDto CreateDto()
        {
            G2NDiscountDto ret = base.CreateDto();

            var distributorDtos = DistributorInstitutions == null ? new List<G2NDiscountDistribInstDto>() : DistributorInstitutions.ToList();
            DistributorsWithCheckbox.Update(distributorDtos);

            // With no institutions a blank one is added, so the chain selection still has an
            // institution to travel in.
            if (distributorDtos.Count == 0)
            {
                distributorDtos.Add(new G2NDiscountDistribInstDto());
            }

            foreach (G2NDiscountDistribInstDto distributorDto in distributorDtos)
            {
                // Every institution gets the same joined list: chains A and B become A|B, the form
                // FillViewModel splits again.
                distributorDto.DynFieldValue = string.Join("|", ChainsWithCheckbox.SelectedItems);
            }

            ret.DistributorInstitutions = distributorDtos;

            return ret;
        }

        protected override void ReloadVolumesForInstitutionCodes()
        {
            // intentionally blank
        }
    }
}
