/*
 * Adds an injectable contract service to StateShiftRightCondition and declares no logic of its
 * own.
 */
using Dalnetix.Core.Dao;
using Dalnetix.StateMachine;
using Welvolor.StateMachine;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.Dto.Helper;

namespace Dalnetix.Contract.Service.StateMachine;

public class SyteviaCanSeeCondition : StateShiftRightCondition
{
    public IContractService ContractService { get; set; }
}
