/*
 * Loads the media list once, arranges it into a folder tree, and decides what the list shows. With
 * no search text, Items is the selected folder's live collection. With search text, it is a
 * sorted, name-filtered snapshot of every item in the tree. The throttled search text and the
 * selected folder both feed UpdateItems, which also sets the count text and the no-results flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.Dalnetix.Common;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using ReactiveUI;
using Serilog;
using WebClient.Mobile.Queries.Clm;

namespace welvolor.dalnetix.Client.Win.App.Media
{
    public class MediaViewModel : ReactiveObject
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<MediaViewModel>();

        /// <summary>
        /// Nameless root: only its subfolders are shown as Folders, but its own items still take
        /// part in searches.
        /// </summary>
        private readonly FolderModel _rootFolder = new(string.Empty);

        private bool _isLoading = true;
        private FolderModel _selectedFolder;
        private string _searchText;
        private IEnumerable<ClmModel> _items;
        private string _countText;
        private bool _hasNoResults;

        public IEnumerable<FolderModel> Folders => _rootFolder.SubFolders;

        public MediaViewModel()
        {
            // Waits until the search text has been unchanged for 200 ms before filtering, then
            // returns to the UI thread.
            this.WhenAnyValue(vm => vm.SearchText)
                .Throttle(TimeSpan.FromMilliseconds(200))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(_ => UpdateItems());

            // Folder changes apply at once, without throttling.
            this.WhenAnyValue(vm => vm.SelectedFolder)
                .Subscribe(_ => UpdateItems());

            // Starts loading as soon as the view model is created, which is why IsLoading starts
            // as true.
            Observable.StartAsync(Load);
        }

        public bool IsLoading
        {
            get => _isLoading;
            private set => this.RaiseAndSetIfChanged(ref _isLoading, value);
        }

        public FolderModel SelectedFolder
        {
            get => _selectedFolder;
            set => this.RaiseAndSetIfChanged(ref _selectedFolder, value);
        }

        public string SearchText
        {
            get => _searchText;
            set => this.RaiseAndSetIfChanged(ref _searchText, value);
        }

        public bool IsSearching => !string.IsNullOrWhiteSpace(SearchText);

        public IEnumerable<ClmModel> Items
        {
            get => _items;
            private set => this.RaiseAndSetIfChanged(ref _items, value);
        }

        public string CountText
        {
            get => _countText;
            private set => this.RaiseAndSetIfChanged(ref _countText, value);
        }

        public bool HasNoResults
        {
            get => _hasNoResults;
            private set => this.RaiseAndSetIfChanged(ref _hasNoResults, value);
        }

        private void UpdateItems()
        {
            // IsSearching is computed from SearchText, so its change has to be announced by hand.
            this.RaisePropertyChanged(nameof(IsSearching));
            if (!IsSearching)
            {
                Items = SelectedFolder?.ItemsCollection;
                CountText = SelectedFolder?.ItemsCollection.Count.ToString("N0");
                HasNoResults = false;
            }
            else
            {
                string search = SearchText.Trim();
                var items = _rootFolder.AllItems().ToList();
                // Case-insensitive substring match under the current culture; items with a null
                // name never match.
                var filteredItems = items.Where(m => m.Name?.IndexOf(search, StringComparison.CurrentCultureIgnoreCase) >= 0).OrderBy(m => m.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
                Items = filteredItems;
                // Shows matches over the total number of items, for example "3 / 120".
                CountText = $"{filteredItems.Count:N0} / {items.Count:N0}";
                HasNoResults = filteredItems.Count == 0;
            }
        }

        private async Task Load(CancellationToken token)
        {
            try
            {
                var query = new ClmSearchListQuery { datefrom = DateTime.Now };

                var proxy = await MobileProxy.Create(token);
                var result = await proxy.CallRestServiceAsync<IList<ClmAppDto>>("Clm/SearchList", query, cancellationToken:token);
                // A null group goes under a folder named "."; an empty group places the item in
                // the root, where only a search reaches it.
                foreach (var item in result)
                    _rootFolder.AddToFolder(item.Group ?? ".", item);

                // Folders is computed from the root, so the view has to be told it changed.
                this.RaisePropertyChanged(nameof(Folders));

            }
            catch (Exception e)
            {
                Log.Error(e, "Unable to load the media");
            }
            finally
            {
                // Runs after success or failure, so the loading state always ends.
                IsLoading = false;
            }
        }
    }
}
