/*
 * Registers the order's distributor customer code for its institution when that code is not yet
 * stored. It reads the distributor, institution and date from the order in the process context. It
 * looks up the existing codes through the injected DAO and saves a new record only when the
 * order's code is not among them. Both return paths finish with the same order.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Core.Dao;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Welvolor.StateMachine;

namespace Dalnetix.TOrder.Service.StateMachine
{
  public class SaveCustomerNumberAction : TOAction
  {
    public IDistributorInstitutionCodeDao DistribInstCodeDao { get; set; }

    protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
    {
      var transferOrderDto = context.TO;

      // An order without a distributor has no code to register, so it finishes at once.
      if (!transferOrderDto.DistributorId.HasValue) {
        return Task.FromResult(Done(transferOrderDto));
      }

      // Load all distributor codes for given institution
      var codes = DistribInstCodeDao.GetDistribInstCode(transferOrderDto.DistributorId.Value, transferOrderDto.InstitutionId, transferOrderDto.Date);

      if(!codes.Contains(transferOrderDto.DistribInstCode)) {
        var distCode = new DistributorInstitutionCode
          {
            Distributor = new Dalnetix.Common.Domain.Distributor(transferOrderDto.DistributorId.Value),
            Institution = new Institution(transferOrderDto.InstitutionId),
            CustomerCode = transferOrderDto.DistribInstCode,
            CustomerName = transferOrderDto.Institution?.Name,
          };
        DistribInstCodeDao.Save(distCode);
      }

      return Task.FromResult(Done(transferOrderDto));
    }
  }
}
