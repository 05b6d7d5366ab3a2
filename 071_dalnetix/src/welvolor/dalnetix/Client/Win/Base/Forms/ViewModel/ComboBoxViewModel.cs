using System;
using System.Collections.Generic;
using dalnetix.Client.Presentation.Shared;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;

namespace welvolor.dalnetix.Client.Win.Base.Forms.ViewModel
{
  /// <summary>
  /// Lets the user pick one of the given options in the combo-box pop-up. After DisplayDialog the
  /// listener holds the result and, on OK, a dictionary with the chosen "Value" and "Text".
  /// </summary>
  public class ComboBoxViewModel : BaseViewModel
  {
    /// <summary>The options: value to display text, shown in this order.</summary>
    public Dictionary<object, string> Options { get; set; } = new Dictionary<object, string>();
    public string? Title { get; set; }

    /// <summary>
    /// Exposed so callers can read the parameters and result once the dialog completes.
    /// </summary>
    public DialogListener DialogListener { get { return _browseDL; } }
    readonly DialogListener _browseDL = new DialogListener();

    public ComboBoxViewModel()
    {
      _browseDL.EventExtHandler += browse_DialogCompletedExt;
    }

    public void DisplayDialog()
    {
      // New token per display, so only the latest dialog's completion is stored.
      _browseDL.NewToken();
      _browseDL.DialogResult = System.Windows.Forms.DialogResult.None;
      _browseDL.Parameters = null;
      GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browseDL.EventExtHandler;
      Dictionary<string, object?> parms = new()
      {
        { "options", Options },
        { "title", Title },
        { "enabled", true },
        { "dlgtoken", _browseDL.Token }
      };
      GuiRequestor.Instance.DemandCtrlDisplay(GuiRequestor.CtrlDisplayTypes.ComboBox, new object[]{ parms });
      // A cancelled pop-up sends no completion, so the handler is detached here as well.
      GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browseDL.EventExtHandler;
    }

    void browse_DialogCompletedExt(object? sender, DialogCompletedEventArgs e)
    {
      try
      {
        if (e is null) return;
        if (e.Token is null) return;
        if( !e.Token.Equals(_browseDL.Token) ) return;
        _browseDL.Parameters = e.Parameters;
        _browseDL.DialogResult = e.DialogResult;
        GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browseDL.EventExtHandler;
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }
  }
}
