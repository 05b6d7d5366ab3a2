/*
 * Context carried through the transfer-order state machine. It holds the order, audit data,
 * signatures, selected emails and the user's confirmation key, and it exposes the order as the
 * process data and its Owner as the data owner. Activating a state first records the previous
 * state id, then sets the order's state from the known transfer-order states, and only then runs
 * the base activation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.StateMachine;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Welvolor.StateMachine;

namespace Dalnetix.TOrder.Service.StateMachine
{
  public class TOProcess : Process, IDataProcess, IDataOwnerProcess, IUserConfirmationProcess, ISkipActionTokenProcess
  {
    public object Data => TO;
    public Guid DataOwner => TO.Owner;

    public bool SkipNextAction { get; set; }

    /// <summary>
    /// Current user action/confirmation requested from user or their code
    /// </summary>
    public string UserConfirmationKey { get; set; }

    /// <summary>
    /// List of TO.Email with user selection, used in aggregate validation for tick 'SEND' state
    /// </summary>
    public List<string> SelectedEmails { get; set; }

    /// <summary>
    /// Stavový kód pôvodného dokumentu v prípade že dochádza k aktualizácii
    /// </summary>
    public Guid? OriginalStateId { get; set; }

    public TransferOrderDto TO { get; set; }

    public IList<AttachmentDto> Signatures { get; set; }

    public GeoAuditInfoDto Audit { get; set; }

    public string StateShiftParameter { get; set; }
    public bool SaveProfileRole { get; set; }
    public int Delay { get; set; }

    public override async Task ActivateStateAsync(string stateId, CancellationToken ct = default)
    {
      OriginalStateId = TO.State?.Id;
      // new Guid throws on a malformed id, and First throws if the id is not in
      // TransferOrderStates.ET; either happens before the base activation and after
      // OriginalStateId has been overwritten.
      TO.State = TransferOrderStates.ET.First(x => x.Id == new Guid(stateId));

      await base.ActivateStateAsync(stateId, ct).ConfigureAwait(false);
    }

    public bool HasConfirmationKey(string key)
    {
      // Uses an ordinal, case-sensitive comparison, and a null key throws NullReferenceException.
      return key.Equals(UserConfirmationKey);
    }

    public bool HasConfirmationKey()
    {
      return UserConfirmationKey != null;
    }

    public string GetConfirmationKey(string key = null)
    {
      if (!HasConfirmationKey())
      {
        return null;
      }

      return UserConfirmationKey;
    }

    public T GetConfirmationKeyValue<T>(string key)
    {
      return default(T);
    }
  }
}
