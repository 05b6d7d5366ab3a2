/*
 * Shows a text editor control through GuiRequestor with the current Text and Title under a fresh
 * token. The completion handler stores the returned parameters and result on the listener, which
 * callers read through DialogListener.
 */
using System;
using System.Collections.Generic;
using dalnetix.Client.Presentation.Shared;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;

namespace welvolor.dalnetix.Client.Win.Base.Forms.ViewModel
{
  public class TextEditorViewModel : BaseViewModel
  {
    public string? Text { get; set; }
    public string? Title { get; set; }

    /// <summary>
    /// Callers read Parameters and DialogResult here after the editor completes.
    /// </summary>
    public DialogListener DialogListener { get { return _browseDL; } }
    readonly DialogListener _browseDL = new DialogListener();

    public TextEditorViewModel()
    {
      _browseDL.EventExtHandler += browse_DialogCompletedExt;
    }

    public void DisplayDialog()
    {
      _browseDL.NewToken();
      GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browseDL.EventExtHandler;
      Dictionary<string, object?> parms = new()
      {
        { "Text", Text }, 
        { "title", Title }, 
        { "enabled", true },
        { "dlgtoken", _browseDL.Token }
      };
      GuiRequestor.Instance.DemandCtrlDisplay(GuiRequestor.CtrlDisplayTypes.TextEditor, new object[]{ parms });
    }

    void browse_DialogCompletedExt(object? sender, DialogCompletedEventArgs e)
    {
      try
      {
        if (e is null) return;
        if (e.Token is null) return;
        if( !e.Token.Equals(_browseDL.Token) ) return;
        // Unlike an OK-only filter, this stores the parameters and result for any outcome with the
        // matching token.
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
