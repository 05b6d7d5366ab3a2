using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedStrings.Resources;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using ReactiveUI;
using Serilog;

namespace dalnetix.Client.Smart.Shared;

/// <summary>
/// View-model for the saved filters of a list page: the general filters and the data owner's own
/// ones stored under the key of the page's filter type. Selecting one raises Applied so the page
/// loads it; saving raises Filling so the page writes its current conditions into the filter.
/// </summary>
public sealed class SavedFiltersModel : ReactiveObject
{
    private static readonly ILogger Log = Serilog.Log.ForContext<SavedFiltersModel>();

    private readonly IWin32Window _owner;
    private readonly Func<BaseUserFilter> _create;
    private readonly Func<string, BaseUserFilter> _parse;
    private readonly Func<BaseUserFilter, bool> _accepts;
    private IReadOnlyList<BaseUserFilter> _filters = Array.Empty<BaseUserFilter>();
    private BaseUserFilter _selected;

    /// <param name="owner">Owner of the dialogs.</param>
    /// <param name="create">Creates an empty filter of the page's type (also gives the storage key).</param>
    /// <param name="parse">Reads a stored filter from its XML.</param>
    /// <param name="accepts">Which stored filters fit the page; null accepts all.</param>
    public SavedFiltersModel(IWin32Window owner, Func<BaseUserFilter> create, Func<string, BaseUserFilter> parse,
        Func<BaseUserFilter, bool> accepts = null)
    {
        _owner = owner;
        _create = create;
        _parse = parse;
        _accepts = accepts;
        SaveCommand = ReactiveCommand.Create(() => AfterClick.Run(Save));
        DeleteCommand = ReactiveCommand.Create(() => AfterClick.Run(Delete));
    }

    /// <summary>Raised with the filter the user selected; the page applies its conditions.</summary>
    public event EventHandler<BaseUserFilter> Applied;

    /// <summary>Raised with the filter about to be saved; the page fills in its conditions.</summary>
    public event EventHandler<BaseUserFilter> Filling;

    /// <summary>General filters first, then the data owner's own.</summary>
    public IReadOnlyList<BaseUserFilter> Filters
    {
        get => _filters;
        private set => this.RaiseAndSetIfChanged(ref _filters, value);
    }

    /// <summary>The applied filter; setting a filter applies it, null only deselects.</summary>
    public BaseUserFilter Selected
    {
        get => _selected;
        set
        {
            if (ReferenceEquals(_selected, value))
                return;
            SetSelected(value);
            if (value != null)
                Applied?.Invoke(this, value);
        }
    }

    public bool HasSelected => Selected != null;

    /// <summary>General filters can be deleted only by their owner, not from a page.</summary>
    public bool CanDelete => Selected != null && !Selected.IsGeneral;

    public string Summary => Selected?.Name;

    public ReactiveCommand<Unit, Unit> SaveCommand { get; }

    public ReactiveCommand<Unit, Unit> DeleteCommand { get; }

    /// <summary>Reads the stored filters off the UI thread; the selection is kept by id.</summary>
    public async Task LoadAsync()
    {
        var key = _create().getKey();
        var owner = AppSession.Instance.DataOwnerUser.Values.Id;
        var filters = await Task.Run(() => Read(key, owner));
        var selectedId = Selected?.Id;
        Filters = filters;
        SetSelected(selectedId == null ? null : filters.FirstOrDefault(f => f.Id == selectedId));
    }

    /// <summary>Deselects the applied filter without touching the page's conditions.</summary>
    public void Clear() => SetSelected(null);

    private List<BaseUserFilter> Read(string key, Guid owner)
    {
        var stored = ExtraDataBO.findAllByOwnerAndKey(SearchFilterTypeBO.getGeneralFilterId(), key).Cast<ExtraDataVO>()
            .Concat(ExtraDataBO.findAllByOwnerAndKey(owner, key).Cast<ExtraDataVO>());
        var result = new List<BaseUserFilter>();
        foreach (var extra in stored)
        {
            // A record that cannot be read is logged and skipped, so it does not hide the rest.
            try
            {
                var filter = _parse(extra.Data);
                if (filter != null && (_accepts == null || _accepts(filter)))
                    result.Add(filter);
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Unable to read the saved filter {Id}", extra.Id);
            }
        }

        return result;
    }

    private void SetSelected(BaseUserFilter value)
    {
        _selected = value;
        this.RaisePropertyChanged(nameof(Selected));
        this.RaisePropertyChanged(nameof(HasSelected));
        this.RaisePropertyChanged(nameof(CanDelete));
        this.RaisePropertyChanged(nameof(Summary));
    }

    private void Save()
    {
        var dialog = new UserFilterName { FilterName = Selected is { IsGeneral: false } ? Selected.Name : "" };
        if (dialog.ShowDialog() != true)
            return;
        var name = dialog.FilterName?.Trim();
        if (string.IsNullOrEmpty(name))
            return;

        var existing = Filters.FirstOrDefault(f => f.Name == name);
        if (existing != null)
        {
            // General filters are read-only here; an own filter is overwritten after a question
            // whose default answer is No.
            if (existing.IsGeneral)
            {
                MessageDialog.Show(_owner, Strings.msg_readonly, name, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
                return;
            }

            if (MessageDialog.Show(_owner, Strings.msg_Overwrite + " \"" + name + "\"?", name, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;
        }

        var filter = existing ?? _create();
        filter.Name = name;
        Filling?.Invoke(this, filter);
        try
        {
            filter.save();
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex);
            return;
        }

        if (existing == null)
            Filters = Filters.Append(filter).ToList();
        SetSelected(filter);
    }

    private void Delete()
    {
        var filter = Selected;
        if (filter == null)
            return;
        if (filter.IsGeneral)
        {
            MessageDialog.Show(_owner, Strings.msg_deleteGeneral, filter.Name, MessageBoxButtons.OK,
                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            return;
        }

        if (MessageDialog.Show(_owner, Strings.msg_delete + " \"" + filter.Name + "\"?", filter.Name,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            return;
        try
        {
            filter.delete();
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex);
            return;
        }

        Filters = Filters.Where(f => !ReferenceEquals(f, filter)).ToList();
        SetSelected(null);
    }
}
