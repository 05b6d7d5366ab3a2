using System.Collections.Generic;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedResources;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Forms.Search.SalesData;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Shared;

namespace TelsaVio.Client.Win.App.Forms.Search
{
    /// <summary>
    /// The sales data search as a shell document: hosts <see cref="SalesDataPage"/> in its view, with
    /// the legacy header when legacy filters are on, and hands the page's search parameters to the
    /// data check.
    /// </summary>
    public class SalesDataSearchModule : ModulePageModule, IParametersProvider
    {
        private readonly SalesDataPage _page;

        public SalesDataSearchModule()
        {
            DialogSize = new System.Windows.Size(1300, 700);
            Icon = ModuleIcon.Get(ImageListFRM.Icons.SD);

            _page = new SalesDataPage(Owner, SharedStringsHelper.Text("mnuSalesData", "SalesData").Replace("&", ""), this);
            var view = new SalesDataView();
            view.Show(_page);
            if (LegacyFilters.IsOn)
            {
                var legacyHeader = new SalesDataLegacyHeader(_page);
                view.ShowLegacyHeader(legacyHeader);
                DisposeWith(legacyHeader);
            }
            Host(view, _page);
        }

        public override SectionType SectionType => SectionType.SalesData;

        public Dictionary<string, object> GetParameters() => _page.GetParameters();

        /// <summary>
        /// Reloads the page's filters and data when the document is already on screen; a document not
        /// shown yet loads them when its view first appears.
        /// </summary>
        public void RefreshData()
        {
            if (View?.IsLoaded == true)
                AsyncHelper.LogExceptions(_page.LoadAsync());
        }
    }
}
