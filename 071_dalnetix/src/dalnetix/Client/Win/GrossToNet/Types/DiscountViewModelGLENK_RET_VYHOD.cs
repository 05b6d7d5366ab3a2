/*
 * Discount view model that, at construction, resolves the G2NLocal service and loads the primary
 * and secondary chain lists. When it takes over the parent's distributor institutions, it copies
 * them and selects a chain from the first institution's DynFieldValue. It then fills the chain
 * checkboxes from the pipe-separated values and the distributor checkboxes from the institutions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Dalnetix.Client.Win.GrossToNet.Types.Q_FIN_BONUS_KOREKCE;
using Dalnetix.Core;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;


namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountViewModelGLENK_RET_VYHOD : DiscountViewModelQ
    {
        public DiscountViewModelGLENK_RET_VYHOD()
        {
            // The service is resolved by the "G2NLocal" key, and it must be assigned before the
            // two chain lists below are loaded from it.
            this.G2NLocal = ServiceLocator.Locator.Get<IG2NLocal>( "G2NLocal" );
            this.Chains = G2NLocal.ListChains();
            this.Chains2 = G2NLocal.ListSecondaryChain();

            this.DistributorsWithCheckbox = new Helpers.DistributorWithCheckboxCollection();
            // The chain checkbox list is seeded with primary chains only.
            this.ChainsWithCheckbox = new Helpers.StringWithCheckboxCollection( this.Chains );
        }

        public override void FillViewModel( G2NDiscountDto discountDto )
        {
           base.FillViewModel( discountDto );
        }

        protected override void HandleParentsDistInst()
        {
            if ( this.Parent.DistributorInstitutions != null )
            {
                DistributorInstitutions = new System.Collections.ObjectModel.ObservableCollection< G2NDiscountDistribInstDto>(this.Parent.DistributorInstitutions);

                // Only the first institution decides which chain is selected.
                var existing = this.Parent.DistributorInstitutions.FirstOrDefault();

                // The primary list is checked first, so a value found in both lists sets only
                // SelectedChain; a value in neither list selects nothing.
                if (existing!=null &&this.Chains.Contains( existing.DynFieldValue ))
                {
                    this.SelectedChain = existing.DynFieldValue;
                }
                else
                    if (existing != null && this.Chains2.Contains(existing.DynFieldValue))
                    {
                        this.SelectedChain2 = existing.DynFieldValue;
                    }

                // Each DynFieldValue is split on '|' and duplicates are removed, so "A|B" and
                // "B|C" load A, B and C once each.
                this.ChainsWithCheckbox.Load(
                    this.Parent.DistributorInstitutions.SelectMany( x => x.DynFieldValue.Split( '|' ) ).Distinct() );
                this.DistributorsWithCheckbox.Load( this.Parent.DistributorInstitutions );
            }
        }

        /// <summary>
        /// Only these three columns are validated.
        /// </summary>
        protected override IEnumerable<string> ValidatedColums => new[] { "Items", "Parent", "Period" };
    }
}
