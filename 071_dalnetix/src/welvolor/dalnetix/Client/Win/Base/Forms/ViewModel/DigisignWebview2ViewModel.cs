using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using dalnetix.Client.Presentation.Shared;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.App.Forms.Base;

namespace welvolor.dalnetix.Client.Win.Base.Forms.ViewModel
{
  /// <summary>
  /// Shows the signing page of one recipient in the Digisign browser window. InitializeWebView
  /// prepares the window and its browser; DisplayDialog shows it on the UI thread and returns when
  /// it is closed (OK when the document was signed).
  /// </summary>
  public class DigisignWebview2ViewModel : BaseViewModel
  {
    private DigisignWebView2FRM? _form;

    /// <summary>Absolute address of the signing page.</summary>
    public string? Url { get; set; }

    /// <summary>Name of the signer, shown in the window caption.</summary>
    public string? Recipient { get; set; }

    /// <summary>How the last window was closed.</summary>
    public DialogResult DialogResult { get; private set; } = DialogResult.None;

    public async Task InitializeWebView()
    {
      if (string.IsNullOrEmpty(Url))
      {
        throw new InvalidOperationException("The signing page address is not set.");
      }

      _form?.Dispose();
      _form = new DigisignWebView2FRM();
      _form.InitializeForm(new Dictionary<string, object?>
      {
        { "Url", Url },
        { "Recipient", Recipient }
      });
      await _form.InitializeWebView();
    }

    public void DisplayDialog()
    {
      DigisignWebView2FRM form = _form ?? throw new InvalidOperationException("InitializeWebView must be awaited before DisplayDialog.");
      // The window belongs to the UI thread; the caller may be a worker and waits until it closes.
      GuiRequestor.Instance.DemandActionInvoke(() =>
      {
        try
        {
          form.RefreshData();
          DialogResult = form.ShowDialog();
        }
        finally
        {
          form.Dispose();
          _form = null;
        }
      });
    }
  }
}
