/*
 * Discount view model for the GLENSKD type that keeps the template list in sync, loads child
 * discounts after filling, and writes the validity dates and distributor institutions into the DTO
 * it creates. FillViewModel and CreateDto extend the base versions by calling them first and then
 * adjusting the result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Dalnetix.Client.Win.GrossToNet.Types.D_FIN_BONUS;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.Types;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Values;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;


namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountViewModelGLENSKD : DiscountViewModelD, IMultipleCustomersViewModel
    {
        public DiscountViewModelGLENSKD()
        { 
        }

        protected override string ValidateCriticalPath()
        {
            var sb = new StringBuilder();

            // Templates are refreshed only once at least one distributor institution is present.
            if (DistributorInstitutionViewModels.Any())
            {
                IList<G2NTemplateDto> allTemplates = GetTemplates();
                // Adds the selected template when the fetched list lacks it, so the current
                // selection stays among the choices the view can show.
                if (_selectedTemplate != null && !allTemplates.Any(t => t.Id == _selectedTemplate.Id))
                {
                    allTemplates.Add(_selectedTemplate);
                }

                Templates = allTemplates;
            }

            var str = sb.ToString();
            // Maps an empty message to null.
            return str.Length > 0 ? str : null;
        }

         public override void FillViewModel(G2NDiscountDto discountDto)
        {
            base.FillViewModel(discountDto);

            // The first delegate fetches the children, leaving out this discount itself and any
            // child whose state key is G2N_DISCARDED; the second raises the Children change
            // notification.
            RunAsync(() => Children =
                 ServerProxy.Instance.GetChildren(Id).Where(x => x.Id != Id && x.State.Key != "G2N_DISCARDED").ToList(),
                ()=>  RaisePropertyChanged("Children"));
        }

         public override G2NDiscountDto CreateDto()
        {
            var discountDto = base.CreateDto();
            // Each date goes through ToUtcDate only when it is set; an unset date leaves the base
            // DTO value as it is.
            if (ValidFrom != null)
            {
                discountDto.ValidFrom = ValidFrom.Value.ToUtcDate();
            }
            if (ValidTo != null)
            {
                discountDto.ValidTo = ValidTo.Value.ToUtcDate();
            }

            if (discountDto.DistributorInstitutions == null)
            {
                discountDto.DistributorInstitutions = new List<G2NDiscountDistribInstDto>();
            }
            // This assignment replaces whatever list the base DTO held with one DTO per
            // distributor institution view model.
            discountDto.DistributorInstitutions =
                DistributorInstitutionViewModels.Select(x => x.CreateDto(true)).ToList();

            return discountDto;
        }

    }
}
