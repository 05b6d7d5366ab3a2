/*
 * Multiple-customer discount view model. Its collection of customer code view models triggers
 * OnDistributorInstitutionViewModelsChanged on every change and is registered for cross-thread
 * binding under SyncLock. It reads the holding and chain profile ids from module settings and
 * loads the distributors valid today, sorted by name. ValidateCriticalPath refreshes Templates
 * while customers exist, and CreateDto converts the dates with ToUtcDate and writes the
 * institution list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Data;
using Dalnetix.Client.Win.GrossToNet.Types.B_SNIZ_CENA;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Contract.ET;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using G2NTemplateDto = Dalnetix.GrossToNet.Contract.Dto.G2NTemplateDto;


namespace Dalnetix.Client.Win.GrossToNet.Types
{
	public class DiscountViewModelGLENSKB : DiscountViewModelB, IMultipleCustomersViewModel
	{
		public DiscountViewModelGLENSKB()
		{
			DistributorInstitutionViewModels =
				new welvolor.dalnetix.Client.Win.Base.Services.RangeObservableCollection< CustomerCodeViewModel >();
			DistributorInstitutionViewModels.CollectionChanged += ( sender, args ) => { this.OnDistributorInstitutionViewModelsChanged(); };
			Summary = new SummaryViewModelB();
			CheckIntersections = true;

			// Each profile id is read from its own GetG2NModuleSettings call.
			this.SearchHoldingProfileId = G2NLocal.GetG2NModuleSettings().HoldingsProfileId;
			this.SearchChain1ProfileId = G2NLocal.GetG2NModuleSettings().Chains1ProfileId;
			this.SearchChain2ProfileId = G2NLocal.GetG2NModuleSettings().Chains2ProfileId;

			// Only distributors whose validity range includes today, with both ends inclusive, are
			// kept.
			this.Distributors = AbstractEnumerationTable<Distributors, DistributorDto>.ET.Parent.IsDateValidInclusive(
				d => System.DateTime.Today, d => d.ToValidFrom, d => d.ToValidTo).OrderBy(d => d.Name).ToList();

			RaisePropertyChanged("Distributors");
			// SyncLock must exist before it is passed to EnableCollectionSynchronization, so that
			// WPF locks on it when reading the collection from other threads.
			this.SyncLock = new object();
			BindingOperations.EnableCollectionSynchronization( this.DistributorInstitutionViewModels, SyncLock );
		}

		protected override string ValidateCriticalPath()
		{
			var builder = new StringBuilder();
			// With no customers, Templates is left unchanged.
			if ( this.DistributorInstitutionViewModels.Any() )
			{
				var templates = this.GetTemplates();
				
				if ( _selectedTemplate != null )
				{
					// The current selection is added back if the fresh list lacks it, so the
					// selected template stays among the choices.
					if ( templates.All( t => t.Id != _selectedTemplate.Id ) )
					{
						templates.Add( _selectedTemplate );
					}
				}

				this.Templates = templates;
			}

			// Nothing is appended to builder in this override, so it returns null and its only
			// effect is the Templates refresh.
			return builder.Length > 0 ? builder.ToString() : null;
		}

		public override G2NDiscountDto CreateDto()
		{
			var dto = base.CreateDto();

			// Each date is converted only when set; otherwise the value from base.CreateDto stays.
			if ( ValidFrom.HasValue )
				dto.ValidFrom = ValidFrom.Value.ToUtcDate();
			if ( ValidTo.HasValue )
				dto.ValidTo = ValidTo.Value.ToUtcDate();

			if ( dto.DistributorInstitutions == null )
				dto.DistributorInstitutions = new List<G2NDiscountDistribInstDto>();


			// The institution list always comes from the current view models, each built with
			// CreateDto(true).
			dto.DistributorInstitutions = DistributorInstitutionViewModels.Select( x => x.CreateDto( true ) ).ToList();
			return dto;
		}
	}
}
