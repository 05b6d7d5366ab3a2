/*
 * Wraps a gross-to-net discount list page in a dialog module. The constructor creates the page,
 * shows it in a view, optionally adds a legacy header, and hosts both. The remaining members pass
 * the institution filter, current selection, search-field visibility and initialization straight
 * through to the page.
 */
using System.Collections.Generic;
using welvolor.dalnetix.Client.Win.Base.Shared;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.G2NDiscount;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Core.Values;

namespace Dalnetix.Client.Win.GrossToNet;

public class GrossToNetListModule : ModulePageModule
{
    private readonly GrossToNetListPage _page;

    public GrossToNetListModule()
    {
        DialogSize = new(1200, 600);
        Icon = ModuleIcon.Get(ImageListFRM.Icons.G2N);
        _page = new(Owner);
        GrossToNetListView view = new();
        view.Show(_page);
        if (LegacyFilters.IsOn)
        {
            GrossToNetListLegacyHeader legacyHeader = new(_page);
            view.ShowLegacyHeader(legacyHeader, legacyHeader.Footer);
            // The header is kept in no field, so its disposal is tied to the module here.
            DisposeWith(legacyHeader);
        }

        Host(view, _page);
    }

    public InstitutionVO FilterByInstitution
    {
        get => _page.FilterByInstitution;
        set => _page.FilterByInstitution = value;
    }

    /// <summary>
    /// Read from the page on each access, so it reflects the current selection.
    /// </summary>
    public G2NDiscountVO SelectedDiscount => _page.SelectedDiscount;

    public List<G2NDiscountVO> SelectedDiscounts => _page.SelectedDiscounts;

    public override SectionType SectionType => SectionType.GrossToNet;

    /// <summary>
    /// The parameters are ignored.
    /// </summary>
    public override void Initialize(params object[] parameters)
    {
        _page.Initialize();
    }

    public void HideInstitutionSearchField()
    {
        _page.ShowInstitutionSearch = false;
    }
}
