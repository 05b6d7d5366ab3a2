/*
 * Shows the person and institution target picker control and returns the chosen target. The
 * current targets are encoded as a semicolon-separated id string and passed with a fresh dialog
 * token to GuiRequestor. The completion handler copies the parameters and result into the listener
 * only on OK. DisplayDialog then reads them right after DemandCtrlDisplay returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using dalnetix.Client.Win.Base.Services;
using Dalnetix.Common.Service.Contract;
using dalnetix.Client.Presentation.Shared;

namespace welvolor.dalnetix.Client.Win.Base.Forms.ViewModel
{
  public class PersInstSelectorGridViewModel : BaseViewModel
  {
    private readonly DialogListener _dialogListener = new DialogListener();

    private string _targetIds;

    public PersInstSelectorGridViewModel(string pTargetIds)
    {
      _dialogListener.EventExtHandler += DialogCompletedExt;
      _targetIds = pTargetIds;
    }

    public PersInstSelectorGridViewModel(List<ActivityTargetVO> targetList) : this(CreateValueFromActivityTargetList(targetList))
    {
    }

    public override void UninitializeData() {
      base.UninitializeData();
    }

    private static string CreateValueFromActivityTargetList( List<ActivityTargetVO> targetList )
    {
      // A target counts as an institution whenever Person is null; a person with Id 5 and an
      // institution with Id 12 give "P_5;I_12".
      return string.Join( ";",targetList.Select( i => ( i.Person != null ? "P_" : "I_" ) + ( i.Person != null ? i.Person.Id : i.Institution.Id ) ).ToList() );
    } 

    public ContractBO.TargetFromDatabaseInfo DisplayDialog(string title, string text = null, bool singleTargetSelectorMode=true)
    {
      _dialogListener.NewToken();
      // Reset so that a stale OK from an earlier call cannot be read as this call's result.
      _dialogListener.DialogResult = DialogResult.None;

      GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _dialogListener.EventExtHandler;

      var parameters = new Dictionary<string, object>
        {
          {"dlgtoken", _dialogListener.Token},
          {"Text", text},
          {"enabled", true},
          {"Value", _targetIds},
          {"SingleTargetSelectorMode",singleTargetSelectorMode},
          {"title", title}
        };

      GuiRequestor.Instance.DemandCtrlDisplay(GuiRequestor.CtrlDisplayTypes.PersInstSelectorGrid, new object[] { parameters });
      
      // This reads the listener right after DemandCtrlDisplay returns, so it only sees OK if the
      // completion event fired before that call returned.
      if (_dialogListener.DialogResult == DialogResult.OK)
      {
        // Expects the first completion parameter to be a dictionary of string keys.
        var dic = (Dictionary<string, object>)_dialogListener.Parameters[0];

        object value;
        if (dic != null && dic.TryGetValue("SelectedTarget", out value))
        {
          // The as cast gives null when the value has another type.
          return value as ContractBO.TargetFromDatabaseInfo;
        }
      }
      return null;
    }

    private void DialogCompletedExt(object sender, DialogCompletedEventArgs e)
    {
      try
      {
        if (e is null) return;
        if (e.Token is null) return;
        if (!e.Token.Equals(_dialogListener.Token)) return;
        if (e.DialogResult.Equals(DialogResult.OK))
        {
          _dialogListener.Parameters = e.Parameters;
          _dialogListener.DialogResult = e.DialogResult;
        }
        else
        {
          // On a non-OK result DialogResult stays None from the reset, so DisplayDialog returns
          // null.
          ReturnObject = null;
        }
        GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _dialogListener.EventExtHandler;
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }
  }
}
