/*
 * Turns the discounts that the calculator derives from the current order into saved SalesDiscount
 * rows, each linked to its related order templates. The step ends without passing an order on.
 */
namespace Dalnetix.TOrder.Service.StateMachine;

using Welvolor.StateMachine;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TransferOrder.Common;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.TOrder.Service.Contract.ET;

public class CreateSalesDiscountAction : TOAction
{
    public ICalculationManager CalculationManager { get; set; }
    public ISalesDiscountDao SalesDiscountDao { get; set; }
    public ISalesDiscountTorelDao SalesDiscountTorelDao { get; set; }
    public virtual ISecurityService SecurityService { get; set; }

    protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
    {
        var order = context.TO;
        var specialOfferDetails = CalculationManager.Calculator.GenerateSalesDiscounts(order);
        // A null result fails the step with a fixed message and saves nothing. An empty list saves
        // nothing but still completes.
        if (specialOfferDetails == null)
        {
            return Task.FromResult(AbstractAction.Fail("Slevy se nezaložily. Pravděpodobně neexistuje pro nějaký z produktů jemu příslušná unikátní produktová skupina. Sorry jako."));
        }

        foreach (var sOD in specialOfferDetails)
        {
            var savedDomain = new SalesDiscount();

            // InstitutionId and DistributorId are read with .Value, so a detail lacking either
            // throws before it is saved. Related entities are referenced by id only.
            savedDomain.Institution = new Institution(sOD.InstitutionId.Value);
            savedDomain.Name = sOD.Name;
            savedDomain.Type = new DramerexType(sOD.Type.Id);
            savedDomain.Distributor = new Distributor(sOD.DistributorId.Value);
            savedDomain.DistributorActionCode = sOD.DistributorCode;
            savedDomain.Price = sOD.Price;
            savedDomain.Percentage = sOD.Percentage;
            savedDomain.ProductGroup = new ProductGroup(sOD.ProductGroupId);
            savedDomain.ValidFrom = sOD.ValidFrom;
            savedDomain.ValidTo = sOD.ValidTo;

            // The instance returned by Save is used for the template links, so each link points at
            // the saved discount.
            savedDomain = SalesDiscountDao.Save(savedDomain);

            foreach (var template in sOD.RelatedTemplates)
            {
                var sdt = new SalesDiscountTorel();
                sdt.SalesDiscount = savedDomain;
                sdt.ToTemplate = new ToTemplate(template.Id);
                SalesDiscountTorelDao.Save(sdt);
            }
        }
        // Runs only after every discount and link has been saved, and is not reached on the null
        // path.
        SpecialOffers.ET.Clear();

        return Task.FromResult(AbstractAction.Done(null));
    }

}
