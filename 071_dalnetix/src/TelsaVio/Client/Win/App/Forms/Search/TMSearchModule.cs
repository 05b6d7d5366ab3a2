using System;
using System.Windows.Forms;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedResources;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;

namespace TelsaVio.Client.Win.App.Forms.Search
{
    /// <summary>
    /// Territory management as a shell document: hosts <see cref="TMPage"/> in its view, with the
    /// legacy header when legacy filters are on. Opened with a search configuration, the page is fixed
    /// to it and searches as soon as it is shown.
    /// </summary>
    public class TMSearchModule : ModulePageModule
    {
        private readonly TMPage _page;
        private readonly bool _fixedConfig;

        public TMSearchModule() : this(Guid.Empty, null)
        {
        }

        /// <param name="taskID">the task the territory search was opened from; the page works on the
        /// configuration alone</param>
        /// <param name="searchConfig">the configuration the page is fixed to; null offers all of the
        /// user's configurations</param>
        public TMSearchModule(Guid taskID, SearchConfigOrgUnitVO searchConfig)
        {
            DialogSize = new System.Windows.Size(1300, 700);
            Icon = ModuleIcon.Get(ImageListFRM.Icons.TM);
            _fixedConfig = searchConfig != null;

            string caption = searchConfig?.Config?.Caption
                ?? SharedStringsHelper.Text("mnuCatalogs_TM", "Territory Management").Replace("&", "");
            _page = new TMPage(Owner, caption, searchConfig);
            var view = new TMView();
            view.Show(_page);
            if (LegacyFilters.IsOn)
            {
                var legacyHeader = new TMLegacyHeader(_page);
                view.ShowLegacyHeader(legacyHeader);
                DisposeWith(legacyHeader);
            }
            Host(view, _page);
        }

        /// <summary>False when the user has no territory configuration to search with.</summary>
        public bool IsAvailable => _page.Configs.Count > 0;

        public override SectionType SectionType => SectionType.TerritoryManagement;

        protected override void OnShown()
        {
            if (_fixedConfig)
                _page.SearchFixed();
        }

        /// <summary>Unsaved territory changes are confirmed before the document closes.</summary>
        protected override bool CanClose(DialogResult result) => _page.ConfirmLeaveChanges();
    }
}
