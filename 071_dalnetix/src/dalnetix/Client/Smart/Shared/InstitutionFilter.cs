using System.Reactive;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using ReactiveUI;

namespace dalnetix.Client.Smart.Shared;

/// <summary>
/// View-model for the institution filter of a list page: one chosen institution (or none), picked
/// in the institution browse dialog. Pages that are opened for a fixed institution hide it
/// through IsVisible while the institution stays in effect.
/// </summary>
public sealed class InstitutionFilter : ReactiveObject
{
    private readonly IWin32Window _owner;
    private readonly GuiRequestor.DialogListener _browse = new();
    private InstitutionVO _institution;
    private bool _isVisible = true;

    public InstitutionFilter(IWin32Window owner)
    {
        _owner = owner;
        _browse.EventHandler = Browse_DialogCompleted;
        ChooseCommand = ReactiveCommand.Create(() => AfterClick.Run(Choose));
        ClearCommand = ReactiveCommand.Create(() => { Institution = null; });
    }

    /// <summary>The chosen institution, null for none.</summary>
    public InstitutionVO Institution
    {
        get => _institution;
        set
        {
            this.RaiseAndSetIfChanged(ref _institution, value);
            this.RaisePropertyChanged(nameof(Summary));
            this.RaisePropertyChanged(nameof(IsEmpty));
            this.RaisePropertyChanged(nameof(IsDefault));
        }
    }

    public bool IsVisible
    {
        get => _isVisible;
        set => this.RaiseAndSetIfChanged(ref _isVisible, value);
    }

    public bool IsEmpty => Institution == null;

    public bool IsDefault => IsEmpty;

    /// <summary>The institution's display name, null when none is chosen.</summary>
    public string Summary => Institution?.DisplayName;

    public ReactiveCommand<Unit, Unit> ChooseCommand { get; }

    public ReactiveCommand<Unit, Unit> ClearCommand { get; }

    private void Choose()
    {
        // A fresh token per request, so a late reply to an earlier dialog is ignored.
        _browse.NewToken();
        GuiRequestor.Instance.OnDialogCompletedMessageHandler += _browse.EventHandler;
        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DialogBrowseInstitution,
            new object[] { true, _browse.Token, "institution" });
    }

    private void Browse_DialogCompleted(object sender, GuiRequestor.DialogCompletedEventArgs e)
    {
        if (e?.Token == null || _browse.Token == null || !e.Token.Equals(_browse.Token))
            return;
        GuiRequestor.Instance.OnDialogCompletedMessageHandler -= _browse.EventHandler;
        _browse.DialogResult = e.DialogResult;
        if (e.DialogResult != DialogResult.OK || e.Parameters is not { Length: > 0 })
            return;
        // The dialog answers with the chosen institution as its first parameter.
        Institution = e.Parameters[0] switch
        {
            InstitutionBO bo => bo.Values,
            InstitutionVO vo => vo,
            _ => Institution
        };
    }
}
