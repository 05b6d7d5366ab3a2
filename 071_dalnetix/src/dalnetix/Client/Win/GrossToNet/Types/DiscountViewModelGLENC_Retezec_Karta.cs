/*
 * A discount view model whose constructor, FillViewModel and CreateDto add nothing of their own
 * and pass straight to DiscountViewModelLORSARA_Retezec_Letak, so all loading and DTO building is
 * inherited.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
	public class DiscountViewModelGLENC_Retezec_Karta : DiscountViewModelLORSARA_Retezec_Letak
	{
		public DiscountViewModelGLENC_Retezec_Karta()
		{

		}
		
		public override void FillViewModel(G2NDiscountDto discountDto)
		{
			base.FillViewModel(discountDto);
		}

		public override G2NDiscountDto CreateDto()
		{
			return base.CreateDto();
		}
	}
}
