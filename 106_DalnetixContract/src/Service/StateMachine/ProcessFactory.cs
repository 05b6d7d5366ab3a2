/*
 * Builds the ContractProcess that the state machine runs for a submitted contract. A saved
 * contract is reloaded from the DAO, while a new contract uses the submitted DTO directly. In both
 * cases the submitted number, entries, values and warnings win. The process then starts in either
 * the stored state or the model's initial state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Spring.Util;

using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.Dto.Helper;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;

using Welvolor.StateMachine;

namespace Dalnetix.Contract.Service.StateMachine {
  public class ProcessFactory {
    public IContractDao ContractDao { get; set; }
    public ISecurityService SecurityService { get; set; }

    public ContractProcess CreateContractProcess(ContractDto dto, IStateModel model, bool modelStateIsValid, List<UserInput> userInputs = null) {
      AssertUtils.ArgumentNotNull(dto, "contract");

      ContractDto contract;
      if (dto.Id != Guid.Empty) {
        // If the Id cannot be found, an empty ContractDto is used. Its null State then makes the
        // process start in the initial state.
        var c = ContractDao.Find(dto.Id, false);
        contract = c != null ? c.CreateDto() : new ContractDto();
      }
      else {
        contract = dto;
      }

      var process = new ContractProcess {
        Contract = contract,
        Id = dto.Id.ToString(),
        ModelStateIsValid = modelStateIsValid,
        UserInputs = userInputs
      };

      contract.Number = dto.Number;
      contract.Entries = dto.Entries;
      contract.Values = dto.Values;
      contract.Warnings = dto.Warnings;

      // Warnings ["w1","w2"] give the key "w1#w2"; null warnings give an empty key.
      process.UserConfirmationKey = string.Join("#", dto.Warnings ?? new List<string>());

      if ((contract.State == null) || (contract.State.Id == Guid.Empty)) {
        // First throws InvalidOperationException if the model defines no initial state.
        process.ActiveStates.Add(model.States.First(x => x.IsInitialState).Id);  // Add initial state
      }
      else {
        process.ActiveStates.Add(contract.State.Id.ToString());
      }

      return process;
    }
  }
}
