/*
 * Builds a contracts toolbar group whose buttons open contract search or start contract
 * state-machine shifts for the currently selected object. The buttons to add and the actions they
 * run come from static helpers on ContractToolbar. A single group-level click handler sends each
 * button to its action by key.
 */
using System.Collections.Generic;
using welvolor.dalnetix.Client.Win.Base.Services;
using Seltevan.Common.Utils;
using TelsaVio.Core.Values.Finance.Contract;

namespace welvolor.dalnetix.Client.Win.App.Controls.Toolbars;

/// <summary>
/// Contract search and contract FSM create/edit shifts for the selected object. The actual
/// behaviour is shared with the WinForms <see cref="ContractToolbar"/> through its static helpers.
/// </summary>
public class WpfContractToolbar
{
    public const string Key = "tbContracts";

    private readonly IObjectSelector? _objectSelector;

    public WpfContractToolbar(WpfToolbarHost host, IObjectSelector? objectSelector, ContractToolbar.ContractToolbarType contractToolbarType, bool isContractListModal, List<string>? hiddenToolbarKeys, int band, int bandIndex)
    {
        _objectSelector = objectSelector;
        IsContractListModal = isContractListModal;

        Group = host.AddGroup(Key, SharedStringsHelper.Text(Key, "Contracts"), band, bandIndex);

        // The search button is added when either the Invoice or the Bank flag is set in the type,
        // for example a type of Bank alone.
        if ((contractToolbarType & (ContractToolbar.ContractToolbarType.Invoice | ContractToolbar.ContractToolbarType.Bank)) != 0)
            Group.AddButton("tbContracts_ShowContracts", SharedStringsHelper.Text("tbContracts_ShowContracts", "Search Contracts"), "Contract.png", ToolbarDisplay.ImageAndText);

        // Each shift button carries its shift in Tag, so the click handler can pass it on without
        // a lookup.
        foreach (var shift in ContractToolbar.ToolbarShifts(contractToolbarType, hiddenToolbarKeys))
        {
            var button = Group.AddButton("tbContracts_FSM_" + shift.Key, ContractToolbar.ShiftCaption(shift), ContractToolbar.ShiftImage(shift), ToolbarDisplay.ImageAndText);
            button.Tag = shift;
        }

        Group.ItemClick += Group_ItemClick;
    }

    public ToolbarGroup Group { get; }
    public bool IsContractListModal { get; set; }
    public ContractVO? ParentContract { get; set; }

    /// <summary>
    /// Every click is ignored while no object is selected. Otherwise, the search key and the shift
    /// prefix pick the action, and the shift is read back from the clicked item's Tag.
    /// </summary>
    private void Group_ItemClick(object? sender, ToolbarItemEventArgs e)
    {
        var selectedObject = ContractToolbar.SelectedObject(_objectSelector);
        if (selectedObject == null) return;

        if (e.Key == "tbContracts_ShowContracts")
            ContractToolbar.ShowContracts(selectedObject, IsContractListModal);
        else if (e.Key.StartsWith("tbContracts_FSM_"))
            ContractToolbar.ShowCreateContract(selectedObject, e.Item.Tag as Core.Values.StateMachine.StateShiftVO, true, ParentContract);
    }
}
