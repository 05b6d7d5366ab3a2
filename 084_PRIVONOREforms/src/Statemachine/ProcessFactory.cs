/*
 * Builds a FormProcess for a form before a state-machine run. A saved form is reloaded from the
 * service unless loadcontract is false, while the incoming dto stays as Form and the loaded copy
 * becomes CurrentForm. The incoming number and values are copied onto the loaded copy, and the
 * confirmation keys and rights flag are set. One active state is then added: the stored state, or
 * the model's initial state for a form that has none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.StateMachine;
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Serilog;
using Spring.Util;

namespace PRIVONOR.Eforms.Statemachine
{
    public class ProcessFactory
    {
        public IContractDao ContractDao { get; set; }
        public ISecurityService SecurityService { get; set; }
        public IEformService EformService { get; set; }

        public FormProcess CreateProcess(FormDto dto, List<string> confirmationkey, IStateModel model, bool loadcontract = true, bool modelStateIsValid = true, bool? evaluatingRights = null)
        {
            // Rejects a null dto; the reported parameter name is "contract".
            AssertUtils.ArgumentNotNull(dto, "contract");

            FormDto loadedDto;
            // A form with an empty Id has not been saved yet, so there is nothing to load.
            if (dto.Id != Guid.Empty)
            {
                if (loadcontract)
                {
                    loadedDto = EformService.GetForm(dto.Id, true, false, true);
                }
                else
                {
                    loadedDto = dto;
                }
            }
            else
            {
                loadedDto = dto;
            }

            var pc = new FormProcess()
            {
                Form = dto,
                CurrentForm = loadedDto,
                Id = dto.Id.ToString(),
                User = SecurityService.CurrentUser,
                ModelStateIsValid = modelStateIsValid
            };

            pc.SetConfirmationKey(confirmationkey);

            // Null leaves CurrentlyEvaluatingRights at its default of false.
            if (evaluatingRights.HasValue)
            {
                pc.CurrentlyEvaluatingRights = evaluatingRights.Value;
            }

            // When nothing was loaded, both sides are the same object and these copies change
            // nothing.
            loadedDto.Number = dto.Number;
            loadedDto.Values = dto.Values;

            if (!loadedDto.StateId.HasValue)
            {
                // First throws when the model marks no state as initial.
                pc.ActiveStates.Add(model.States.First(x => x.IsInitialState).Id);
            }
            else
            {
                pc.ActiveStates.Add(loadedDto.StateId.ToString());
            }

            return pc;
        }
    }
}
