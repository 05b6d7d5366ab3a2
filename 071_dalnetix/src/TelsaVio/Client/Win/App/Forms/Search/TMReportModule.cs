using System.Windows.Forms;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedResources;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Client.Win.App.Forms.Search
{
    /// <summary>
    /// The territory management report as a shell document: hosts <see cref="TMReportPage"/> in its
    /// view, with the legacy header and its command footer when legacy filters are on.
    /// </summary>
    public class TMReportModule : ModulePageModule
    {
        private readonly TMReportPage _page;

        public TMReportModule()
        {
            DialogSize = new System.Windows.Size(1200, 640);
            Icon = ModuleIcon.Get(ImageListFRM.Icons.TM);

            _page = new TMReportPage(Owner, SharedStringsHelper.Text("mnuReports_TM_Report", "Teritory Management Report").Replace("&", ""));
            var view = new TMReportView();
            view.Show(_page);
            if (LegacyFilters.IsOn)
            {
                // The header's close button closes the report like the page's own cancel.
                var legacyHeader = new TMReportLegacyHeader(_page, () => _page.Close(DialogResult.Cancel));
                view.ShowLegacyHeader(legacyHeader, legacyHeader.Footer);
                DisposeWith(legacyHeader);
            }
            Host(view, _page);
        }

        /// <summary>False when the user has no territory report to show.</summary>
        public bool IsAvailable => _page.HasReports;

        public override SectionType SectionType => SectionType.TerritoryManagement;
    }
}
