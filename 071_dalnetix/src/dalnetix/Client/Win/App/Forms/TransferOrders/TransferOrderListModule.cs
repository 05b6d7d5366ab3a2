/*
 * Builds a transfer-order list module that hosts a page in a view, adds a legacy filter header
 * when a switch is on, and exposes the page's selection for object selection. The constructor
 * wires everything up before initializing the page under a fixed form name. Selection and
 * test-mode properties forward to the page, which owns that state. Initialize sends the first
 * InstitutionVO from its parameters to the header and the page.
 */
using System.Linq;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Shared;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Client.Smart.Shared;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;

namespace dalnetix.Client.Win.App.Forms.TransferOrders;

public class TransferOrderListModule : ModulePageModule, IObjectSelector
{
    private const string FormName = "TransferOrderListFRM";

    private readonly TransferOrderListPage _page;
    private readonly TransferOrderListLegacyHeader? _legacyHeader;

    public TransferOrderListModule()
    {
        DialogSize = new System.Windows.Size(1300, 700);
        Icon = ModuleIcon.Get(ImageListFRM.Icons.TO);
        _page = new TransferOrderListPage(Owner);

        var view = new TransferOrderListView();
        view.Show(_page);
        // Otherwise the header stays null and Initialize skips it.
        if (LegacyFilters.IsOn)
        {
            _legacyHeader = new TransferOrderListLegacyHeader(_page);
            view.ShowLegacyHeader(_legacyHeader);
            DisposeWith(_legacyHeader);
        }
        Host(view, _page);

        _page.Initialize(FormName);
    }

    public bool IsClientInTestMode { get => _page.IsClientInTestMode; set => _page.IsClientInTestMode = value; }

    public TOtemplateInstanceVO? SelectedTO => _page.SelectedTO;

    public List<TOtemplateInstanceVO>? SelectedTOs => _page.SelectedTOs;

    public object? ObjectSelectorValue => _page.ObjectSelectorValue;

    public override SectionType SectionType { get; } = SectionType.TransferOrders;

    public override void Initialize(params object[] parameters)
    {
        // Null parameters or no InstitutionVO leave both the header and the page untouched.
        var institutionVO = parameters?.OfType<InstitutionVO>().FirstOrDefault();
        if (institutionVO is not null)
        {
            _legacyHeader?.ShowInstitution(institutionVO);
            _page.ShowInstitution(institutionVO);
        }
    }
}
