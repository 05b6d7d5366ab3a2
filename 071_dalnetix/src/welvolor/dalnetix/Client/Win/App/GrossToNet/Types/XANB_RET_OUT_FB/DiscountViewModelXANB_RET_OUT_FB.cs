/*
 * Discount variant that stores the ticked chains as one pipe-joined string on the
 * distributor-institution DTOs. FillViewModel reads that string from the first institution into
 * ChainsWithCheckbox before the base fill. CreateDto writes the same string to every institution,
 * adding an empty institution when there is none but SelectedChain is set, so the choice is not
 * lost.
 */
using welvolor.dalnetix.Client.Win.App.GrossToNet.Controls;
using Dalnetix.Client.Win.GrossToNet.Helpers;
using Dalnetix.GrossToNet.Contract.Dto;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace welvolor.dalnetix.Client.Win.App.GrossToNet.Types.XANB_RET_OUT_FB
{
    public class DiscountViewModelXANB_RET_OUT_FB : Dalnetix.Client.Win.GrossToNet.Types.DiscountViewModelLORSARA_Retezec_Letak
    {
        public DiscountViewModelXANB_RET_OUT_FB()
        {
            ChainsWithCheckbox = new Dalnetix.Client.Win.GrossToNet.Helpers.StringWithCheckboxCollection(Chains);
        }

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            // A stored "A|B" ticks chains A and B. With no institutions or no value, nothing is
            // preselected.
            var chainValue = discountDto.DistributorInstitutions?.FirstOrDefault()?.DynFieldValue;
            if (chainValue != null)
                ChainsWithCheckbox.SelectedItems = chainValue.Split("|");
            base.FillViewModel(discountDto);
        }

        public override G2NDiscountDto CreateDto()
        {
            var dto = base.CreateDto();
            var chains = DistributorInstitutions == null ? new List<G2NDiscountDistribInstDto>() : DistributorInstitutions.ToList();
            DistributorsWithCheckbox.Update(chains);

            if (chains.Count == 0 && !string.IsNullOrEmpty(SelectedChain))
            {
                chains.Add(new G2NDiscountDistribInstDto());
            }

            foreach (G2NDiscountDistribInstDto chain in chains)
            {
                // Every institution gets the identical joined string, for example "A|B".
                chain.DynFieldValue = string.Join("|", ChainsWithCheckbox.SelectedItems);
            }

            dto.DistributorInstitutions = chains;

            return dto;
        }

        /// <summary>
        /// This list replaces the base columns rather than extending them, so only these six are
        /// validated.
        /// </summary>
        protected override IEnumerable<string> ValidatedColums => new List<string>()
        { nameof(SelectedTemplate), nameof(ValidFrom), nameof(ValidTo), nameof(DistributorsWithCheckbox), nameof(ChainsWithCheckbox), nameof(Name) };
    }
}
