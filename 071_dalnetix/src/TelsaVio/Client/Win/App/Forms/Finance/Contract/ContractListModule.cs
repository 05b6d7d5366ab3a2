/*
 * Builds the contract list module from a page and a view, and adds a legacy filter header only
 * when legacy filters are on. Initialize takes the first IValueObject argument as a supplier and
 * passes it to the header first, then to the page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using dalnetix.Client.Smart.Shared;
using welvolor.dalnetix.Client.Win.Base.Shared;
using dalnetix.Client.Win.SharedResources;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract;

public class ContractListModule : ModulePageModule
{
    readonly ContractListPage _page;
    readonly ContractListLegacyHeader? _legacyHeader;

    public ContractListModule()
    {
        DialogSize = new System.Windows.Size(1200, 640);
        Icon = ModuleIcon.Get(ImageListFRM.Icons.Contract);

        // The page must exist before the view shows it and before the header wraps it.
        _page = new ContractListPage(Owner);
        var view = new ContractListView();
        view.Show(_page);

        if (LegacyFilters.IsOn)
        {
            _legacyHeader = new ContractListLegacyHeader(_page);
            view.ShowLegacyHeader(_legacyHeader);
            // The header is disposed together with the module.
            DisposeWith(_legacyHeader);
        }

        Host(view, _page);
    }

    public List<ContractVO> SelectedContracts => _page.SelectedContracts;

    public override SectionType SectionType => SectionType.Contracts;

    public override void Initialize(params object[] parameters)
    {
        // Null parameters count as empty and non-IValueObject arguments are ignored. With no
        // match, nothing changes.
        var supp = (parameters ?? []).OfType<IValueObject>().FirstOrDefault();
        if (supp == null)
            return;

        _legacyHeader?.ShowSupplier(supp);
        _page.ShowSupplier(supp);
    }
}
