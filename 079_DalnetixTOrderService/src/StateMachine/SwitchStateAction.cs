/*
 * Persists the order's current state. It loads the stored instance by order id, sets its state
 * from the DTO's state id and saves it. It then adds a ToInstanceState history row with the
 * current time converted to UTC kind, and rebuilds the order DTO from the saved instance.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Dto.Helper;
using System;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;

namespace Dalnetix.TOrder.Service.StateMachine
{
  public class SwitchStateAction : TOAction
  {
    public IToInstanceDao ToInstanceDao { get; set; }

    public IToTemplateDao ToTemplateDao { get; set; }

    public IDao<ToValue> ToValueDao { get; set; }

    public IDao<ToInstanceState> ToInstanceStateDao { get; set; }

    public IDramerexTypeDao DramerexTypeDao { get; set; }

    public Security.Service.Contract.ISecurityService SecurityService { get; set; }

    public CreateOrderDtoHelper CreateOrderDtoHelper { get; set; }

    protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
    {
      var dto = context.TO; // Currently only TransferOrderDto is supported

      // The context receives the rebuilt order, or null when no stored instance exists, while the
      // result still carries the DTO that was passed in.
      context.TO = SwitchState(dto);
      return Task.FromResult(Done(dto));
    }

    private TransferOrderDto SwitchState(TransferOrderDto dto)
    {
      var instance = ToInstanceDao.Find(dto.Id, false);

      if (instance == null)
      {
        return null;
      }

      instance.State = DramerexTypeDao.Find(dto.State.Id, false);

      instance = ToInstanceDao.Save(instance);

      var state = new ToInstanceState();
      state.ToInstance = instance;
      state.State = instance.State;
      state.Date = DateTime.Now.ToUtcKind();
      ToInstanceStateDao.Save(state);

      return CreateOrderDtoHelper.CreateOrderDto(instance, true, true, false);
    }
  }
}
