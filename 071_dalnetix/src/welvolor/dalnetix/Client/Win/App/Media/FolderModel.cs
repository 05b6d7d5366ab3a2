/*
 * Builds a tree of named folders, each holding media items keyed by Id. AddToFolder walks a slash-
 * or backslash-separated path, creates any missing folders on the way, and places the item in the
 * last one. AllItems flattens a folder and all its descendants, own items first. Each folder
 * exposes its items sorted by name through a read-only collection that is updated on the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using ReactiveUI;

namespace welvolor.dalnetix.Client.Win.App.Media
{
    public class FolderModel : ReactiveObject
    {
        private readonly ReadOnlyObservableCollection<ClmModel> _itemsCollection;
        private bool _isSelected;
        private bool _isExpanded;
        private List<FolderModel> _subfolders = new List<FolderModel>();

        /// <summary>
        /// Keyed by Id, so adding an item whose Id is already present replaces it within this
        /// folder.
        /// </summary>
        public SourceCache<ClmModel, Guid> Items { get; } = new SourceCache<ClmModel, Guid>(i => i.Id);

        public FolderModel(string name)
        {
            Name = name;
            // Changes are applied on the main scheduler so that UI bindings to ItemsCollection see
            // them there.
            Items
                .Connect()
                .SortBy(i => i.Name)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out _itemsCollection)
                .DisposeMany()
                .Subscribe();
        }

        public string Name { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set => this.RaiseAndSetIfChanged(ref _isSelected, value);
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => this.RaiseAndSetIfChanged(ref _isExpanded, value);
        }

        /// <summary>
        /// Sorted anew on every enumeration, so newly added subfolders appear in name order.
        /// </summary>
        public IEnumerable<FolderModel> SubFolders => _subfolders.OrderBy(f => f.Name);

        public ReadOnlyObservableCollection<ClmModel> ItemsCollection => _itemsCollection;

        public IEnumerable<ClmModel> AllItems()
        {
            return Items.Items.Concat(_subfolders.SelectMany(f => f.AllItems()));
        }

        public void AddToFolder(string folderPath, ClmAppDto item)
        {
            if (string.IsNullOrEmpty(folderPath))
                Items.AddOrUpdate(new ClmModel(item));
            else
            {
                // Splits only at the first separator. Example: "A/B\C" creates or reuses A, then
                // recurses with "B\C". "A/" recurses with an empty rest, so the item lands in A
                // itself.
                var folderParts = folderPath.Split(['/', '\\'], 2);
                // Folder names must match exactly and case-sensitively, so "a" and "A" become
                // separate folders.
                var subfolder = _subfolders.FirstOrDefault(f => f.Name == folderParts[0]);
                if (subfolder == null)
                {
                    subfolder = new FolderModel(folderParts[0]);
                    _subfolders.Add(subfolder);
                }
                subfolder.AddToFolder(folderParts.Length == 1 ? null : folderParts[1], item);
            }
        }
    }
}
