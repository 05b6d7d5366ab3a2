/*
 * Turns contract domain objects into search list rows, one row per contract in input order. For
 * each contract it asks the machine helper for the actions available on the contract's DTO. It
 * resolves the supplier name through the person or institution search service, and copies type,
 * owner, status and attachment flags from the contract and the form type table. Contracts are
 * handled one at a time, and each actions lookup is awaited before the next contract starts.
 */
using PRIVONOR.Eforms.Contract.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Common.Service;
using PRIVONOR.Eforms.Statemachine;
using PRIVONOR.Eforms.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dto;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Common.Dto.Helper;
using System.ComponentModel.DataAnnotations;
using PRIVONOR.Eforms.Dto;

namespace PRIVONOR.Eforms.Helper
{
    public class EformsHelper
    {

        public virtual ISecurityService SecurityService { get; set; }

        public virtual MachineHelper MachineHelper { get; set; }

        public virtual IPersonSearchService PersonSearchService { get; set; }
        public virtual IInstitutionSearchService InstitutionSearchService { get; set; }

        public virtual async ValueTask<SearchFormsResult> MakeListAsync(IEnumerable<ContractDomain> data, CancellationToken ct = default)
        {
            SearchFormsResult res = new SearchFormsResult();
            foreach (var cd in data)
            {
                SearchFormListItem dto = new SearchFormListItem();

                var form = cd.CreateDto();

                // ConfigureAwait(false) lets the rest of the loop continue on any thread, because
                // nothing here needs the caller's context.
                var availableActions = await MachineHelper.GetAvailableActionsAsync(form, true, ct: ct).ConfigureAwait(false);
                cd.States.OrderByDescending(s => s.Date).FirstOrDefault(s => s.Id == cd.State.Id);

                dto.Client = cd.Person?.PrintName;
                // Supplier type 10 selects the person service, and any other value is looked up as
                // an institution.
                if (cd.SupplierType == 10)
                    dto.Suplier = PersonSearchService.GetPersonDetail(cd.SupplierId).PrintName;
                else dto.Suplier = InstitutionSearchService.Search(cd.SupplierId).PrintName;
                // Example: a contract with no person and supplier X shows X as both client and
                // supplier.
                if (dto.Client == null)
                    dto.Client = dto.Suplier;
                dto.Id = cd.Id;
                // The form name comes from the form type table by the contract's type id.
                dto.Form = FormTypeDetails.ET[cd.Type.Id].Name;
                dto.Key = cd.Type.Key;
                // A contract with no change date leaves the row's change date unset.
                if (cd.Changedate.HasValue)
                    dto.Changedate = cd.Changedate.Value;
                dto.RC = cd.Person?.BirthNumber;
                dto.TypeId = cd.Type.Id;
                dto.Link = EncodeLink(cd.Type);
                dto.Actions = availableActions;
                dto.Owner = cd.Owner.Name;
                // The two flags only record whether the collections are non-empty; the items
                // themselves are not copied into the row.
                dto.HasAttachment = cd.Attachments.Count > 0;
                dto.HasMedia = cd.Medias.Count > 0;
                dto.Status = cd.State.CreateDto();
                res.Items.Add(dto);
            }
            return res;
        }

        string EncodeLink(DramerexType type)
        {
            return null;
        }

    }
}
