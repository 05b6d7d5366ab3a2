/*
 * Blocks an order whose discounted or free-piece items are covered by existing G2N discount
 * conditions. Those conditions come from a provider resolved by the configured component name, and
 * owners in the admin user group skip the check. The institution's profile value, distributor,
 * order date, state list and selected product ids form one search. Any hit adds an error listing
 * condition and product names and fails. A provider exception or a null result adds a connection
 * error and fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Security.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.Core.Dto;

namespace Dalnetix.TransferOrder.Common.Validators;

public class Order_G2N_IntersectionValidator : BaseSimpleValidator
{
    private readonly Lazy<IG2NDiscountDtoProvider> _discountProvider;

    public Order_G2N_IntersectionValidator()
    {
        // The provider is looked up on first use, so G2NDiscountDtoProviderName must be set before
        // the first validation, not before construction.
        _discountProvider = new Lazy<IG2NDiscountDtoProvider>(
            () => Locator.Get<IG2NDiscountDtoProvider>(G2NDiscountDtoProviderName));
    }

    // Service component name
    public string G2NDiscountDtoProviderName { get; set; }

    public IMaintainDynamicValuesService MaintainDynamicValuesService { get; set; }

    public Guid AdminUserGroupId { get; set; }

    public Guid ProfileId { get; set; }

    public List<Guid> StateIds { get; set; }

    public bool DoNotUseDisableCreatingTo { get; set; }

    public bool ValidateDiscountAndFreePieces { get; set; }

    public bool ValidateInstitutionId { get; set; }

    public string CustomErrorMessage { get; set; }

    public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
    {
        var to = objectToValidate as TransferOrderDto;

        if (to == null)
        {
            return true;
        }

        if ((from g in Security.Service.Contract.ET.UserGroups.ET[to.Owner]
             select g.Id
             ).Contains(AdminUserGroupId))
        {
            return true;
        }

        var assortVal = MaintainDynamicValuesService.GetValue(
            ProfileId,
            to.Institution.Id,
            null,
            null,
            null,
            true,
            true
        );

        // Only the first returned profile value is used; with none, ProfileValue in the search
        // stays null.
        DFItemValueDto assortValDto = (assortVal == null || assortVal.Count == 0) ? null : assortVal[0];

        // DateFrom and DateTo are both the order day, so only conditions in force that day match.
        // DisableTO is true unless DoNotUseDisableCreatingTo is set, and InstitutionId is filled
        // only with ValidateInstitutionId. With ValidateDiscountAndFreePieces, the search covers
        // positive-amount products with a discount, no-leg discount or free pieces; otherwise it
        // covers positive-amount items with a sales discount.
        DiscountSearchDto d = new DiscountSearchDto
        {
            DistributorInstituttionCode = to.DistribInstCode,
            InstitutionId = ValidateInstitutionId ? to.Institution.Id : null,
            DateTo = (DateTime?)to.Date.Date,
            DateFrom = (DateTime?)to.Date.Date,
            States = StateIds,
            ProfileValue = assortValDto == null ? null : assortValDto.Value,
            DisableTO = DoNotUseDisableCreatingTo ? null : true,
            DistributorID = to.DistributorId,
            Products = (from x in to.Items
                        where this.ValidateDiscountAndFreePieces ?
                              x.Amount > 0 && (x.Discount > 0 || x.DiscountNoleg > 0 || x.FreePieces > 0) :
                              x.Amount > 0 && x.SalesDiscountId != null
                        select x.ProductId).ToList()
        };

        // With no qualifying product nothing can conflict, so the order passes without calling the
        // provider.
        if (d.Products.Count == 0)
        {
            return true;
        }

        List<G2NDiscountDto> g2nList;

        try
        {
            // Any exception from the search becomes a connection error and a failure instead of
            // propagating.
            g2nList = _discountProvider.Value.Search(d);
        }
        catch
        {
            ValidatorHelper.AddError(errors, "Spojení se serverem se nezdařilo. Validace přes G2N podmínky nemohla být provedena.", "validationSummary");
            return false;
        }

        // A null result gets the same message as an exception and fails at the final return.
        if (g2nList == null)
        {
            errors.AddError("validationSummary", new ErrorMessage("Spojení se serverem se nezdařilo. Validace přes G2N podmínky nemohla být provedena."));
        }

        else if (g2nList.Count > 0)
        {
            // Slot {0} receives the distinct condition names and slot {1} the distinct names of
            // products found in both a condition and the order; a CustomErrorMessage is formatted
            // with the same two values. This product filter ignores DiscountNoleg and, in
            // sales-discount mode, does not require a positive amount.
            errors.AddError("validationSummary", new ErrorMessage(string.Format(string.IsNullOrEmpty(CustomErrorMessage)
                ? "Odeslání objednávky je zakázáno kvůli existenci G2N podmínek {0}  \n pro produkty:{1}"
                : CustomErrorMessage,
                        string.Join("\n", (from G2N in g2nList
                                           select G2N.Name).Distinct()),
                        string.Join("\n",
                                    (from x in g2nList.SelectMany(y => y.Items)
                                     where to.Items.Any(y => (ValidateDiscountAndFreePieces ?
                                         y.Amount > 0 && (y.Discount > 0 || y.FreePieces > 0) : y.SalesDiscountId != null)
                                         && y.Product.Id == x.Product.Id)
                                     select Products.ET[x.Product.Id].Name).Distinct()
                          )
                     ))
            );
        }

        // Passes only when the search returned an empty list.
        return g2nList == null ? false : g2nList.Count == 0;
    }

    /// <summary>
    /// Runs the full check with no context and keeps only the boolean.
    /// </summary>
    protected override bool Validate(object objectToValidate)
    {
        return Validate(objectToValidate, null, new ValidationErrors());
    }
}
