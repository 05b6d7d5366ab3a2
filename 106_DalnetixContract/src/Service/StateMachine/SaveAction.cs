/*
 * Saves a contract's field values, writing only those whose label or value differ from the stored
 * ones. It needs the contract to exist already.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Service.Dto.Helper;

using Welvolor.StateMachine;

namespace Dalnetix.Contract.Service.StateMachine {
  public class SaveAction : ContractAction {
    public ICoValueDao CoValueDao { get; set; }
    public IContractDao ContractDao { get; set; }

    protected override Task<IActionResult> InnerExecuteAsync(ContractProcess context, CancellationToken ct = default(CancellationToken)) {
      var dto = context.Contract;
      var contract = ContractDao.Find(dto.Id, false);
      if (contract == null) {
        throw new ArgumentException("Contract is not in database");
      }

      // Stored values are matched to submitted values by field Id, not by field key.
      var cvs = CoValueDao.ListValuesFor(dto.Id);
      
      foreach (var value in dto.Values) {
        // Found existing value
        var valueDomain = cvs.FirstOrDefault(v => v.Field.Id == value.Field.Id);
        if (valueDomain != null && valueDomain.Label == value.Label && valueDomain.Value == value.Value) {
          continue;
        }

        if (valueDomain == null) {
          // A field with no stored value gets a new domain object tied to the loaded contract.
          valueDomain = value.CreateDomain(contract);
        }

        valueDomain.Label = value.Label;
        valueDomain.Value = value.Value;
        

        CoValueDao.Save(valueDomain);
      }

      // Evicts the contract loaded above only for the existence check and as the owner of new
      // values.
      ContractDao.Evict(contract);

      return Task.FromResult(Done(dto));
    }
  }
}
