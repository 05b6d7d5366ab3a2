using System;
using System.Collections;
using System.Windows.Forms;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Client.Win.App.Forms.Search.MainSearch;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Client.Win.App.Forms.Search
{
    /// <summary>
    /// The main search (persons and institutions) as a shell document or as a selection dialog: hosts
    /// <see cref="MainSearchPage"/> in its view, with the legacy header when legacy filters are on.
    /// </summary>
    public class MainSearchModule : ModulePageModule
    {
        /// <summary>Which kind the search is opened for; NotSpecified lets the user switch between both.</summary>
        public enum SearchFilterOption
        {
            NotSpecified,
            Person,
            Institution
        }

        private readonly MainSearchPage _page;
        private readonly MainSearchView _view;
        private readonly MainSearchLegacyHeader? _legacyHeader;

        public MainSearchModule() : this(SearchFilterOption.NotSpecified)
        {
        }

        public MainSearchModule(SearchFilterOption option)
        {
            DialogSize = new System.Windows.Size(1300, 700);
            Icon = ModuleIcon.Get(ImageListFRM.Icons.Search);

            // A fixed kind cannot be switched; without one the page starts with persons, the first kind
            // it offers.
            _page = new MainSearchPage(Owner, option != SearchFilterOption.Institution, option == SearchFilterOption.NotSpecified);
            _view = new MainSearchView();
            _view.Show(_page);
            if (LegacyFilters.IsOn)
            {
                _legacyHeader = new MainSearchLegacyHeader(_page);
                _view.ShowLegacyHeader(_legacyHeader);
                DisposeWith(_legacyHeader);
            }
            Host(_view, _page);
        }

        public override SectionType SectionType => SectionType.Search;

        public PersonBO SelectedPerson => _page.SelectedPerson;

        public InstitutionBO SelectedInstitution => _page.SelectedInstitution;

        public ArrayList SelectedPersons => _page.SelectedPersons;

        public ArrayList SelectedInstitutions => _page.SelectedInstitutions;

        public ArrayList SelectedObjects => _page.SelectedObjects;

        /// <summary>Puts the cursor into the name box of the header in use.</summary>
        public void SetInitialFocus()
        {
            if (_legacyHeader != null)
                _legacyHeader.SetInitialFocus();
            else
                _view.FocusName();
        }

        /// <summary>
        /// Maps a filter name ("person", "institution", any case) to its option; any other text, or
        /// none, is NotSpecified.
        /// </summary>
        public static SearchFilterOption getSearchFilterOptionFromString(string option)
        {
            return Enum.TryParse(option?.Trim(), true, out SearchFilterOption result) && Enum.IsDefined(result)
                ? result
                : SearchFilterOption.NotSpecified;
        }

        /// <summary>
        /// Shows the search as a modal selection dialog of the given kind and returns the selected
        /// persons (or institutions); empty when the dialog is cancelled.
        /// </summary>
        public static ArrayList showAsDataSelector(bool allowEmptySelection, SearchFilterOption option, IWin32Window owner)
        {
            using var module = new MainSearchModule(option);
            module._page.AllowEmptySelection = allowEmptySelection;
            module.SetInitialFocus();
            if (module.ShowDialog(owner) != DialogResult.OK)
                return new ArrayList();
            return module._page.IsPerson ? module.SelectedPersons : module.SelectedInstitutions;
        }
    }
}
