/*
 * Shows one person's or institution's dynamic field items for editing, saving and deleting. It
 * narrows the list by group, by "has value", by "editable" and by typed search words. Two
 * background loops share two AutoResetEvents. MonitorSearchTextChanged debounces typing and then
 * signals _filterChanged. ApplyFilters wakes on that signal, which the group and checkbox setters
 * also set, and rebuilds FilteredItems. InitializeData must run first to set the owner and the
 * group tree and to load _items; Dispose ends both loops.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using dalnetix.Client.Win.SharedStrings.Resources;
using dalnetix.Client.Presentation.Details.Model;
using Dalnetix.Core.Dao;
using dalnetix.Client.Presentation.Shared;

namespace dalnetix.Client.Presentation.Details
{
	public class DynamicFieldViewModel : BaseViewModel, IDisposable, ITitle
	{
		/// <summary>
		/// Starts signaled so the first WaitOne in ApplyFilters passes at once and the initial list
		/// is built with no user input.
		/// </summary>
		private readonly AutoResetEvent _filterChanged = new AutoResetEvent(true);
		private readonly CancellationTokenSource _filteringToken;

		private readonly AutoResetEvent _searchTextChanged = new AutoResetEvent(false);

		private BaseVO _owner;
		private DynGroupModel _selectedGroup;
		private List<DynItemModel> _items;
		private bool _withValues;
		private bool _editable;
		private bool _isDirty;
		private string _searchTextTyping;
		private string _searchText;
		private readonly CancellationTokenSource _searchTextMonitorToken;

		public DynamicFieldViewModel()
		{
			_filteringToken = new CancellationTokenSource();
			_searchTextMonitorToken = new CancellationTokenSource();
			// Runs for the life of the instance; Dispose cancels its token and wakes the WaitOne
			// so the loop ends.
			Task.Factory.StartNew(MonitorSearchTextChanged);
		}

		public string Title => string.Format(Strings.lblFormCaption, OwnerName);
		public string OwnerName { get; private set; }

		public DynGroupModel ParentGroup { get; private set; }
		public DynGroupModel[] ParentGroupArray { get; private set; }
		public string SearchTextTyping
		{
			get => _searchTextTyping;
			set
			{
				if (value == _searchTextTyping) return;
				_searchTextTyping = value;
				RaisePropertyChanged("SearchTextTyping");
				_searchTextChanged.Set();
			}
		}

		/// <summary>
		/// Debounces typing. If "a" is typed and "b" follows during the 150 ms pause, the text "ab"
		/// no longer equals the copied "a", so nothing is signaled. The event is already set again,
		/// so the next pass copies "ab" and signals once it stays unchanged.
		/// </summary>
		public void MonitorSearchTextChanged()
		{
			CancellationToken cancellationToken = _searchTextMonitorToken.Token;
			while (true)
			{
				if (cancellationToken.IsCancellationRequested) cancellationToken.ThrowIfCancellationRequested();
				// Wait here until there is event to continue or the cancelation is requested
				_searchTextChanged.WaitOne();
				if (cancellationToken.IsCancellationRequested) cancellationToken.ThrowIfCancellationRequested();

				_searchText = _searchTextTyping;
				Thread.Sleep(150);

				if (_searchTextTyping == _searchText)
					_filterChanged.Set();
			}
		}

		public DynGroupModel SelectedGroup
		{
			get => _selectedGroup;
			set
			{
				if (value == _selectedGroup) return;
				// Choosing the synthetic "all" ParentGroup is stored as null, which ApplyFilters
				// treats as no group restriction; no notification is raised here.
				_selectedGroup = value == ParentGroup ? null : value;
				_filterChanged.Set();
			}
		}

		public bool WithValues
		{
			get => _withValues;
			set
			{
				if (value == _withValues) return;
				_withValues = value;
				_filterChanged.Set();
			}
		}
		public bool Editable
		{
			get => _editable;
			set
			{
				if (value == _editable) return;
				_editable = value;
				_filterChanged.Set();
			}
		}

		public bool IsDirty
		{
			get => _isDirty;
			set
			{
				if (value == _isDirty) return;
				_isDirty = value;
				RaisePropertyChanged("IsDirty");
			}
		}

		public List<DynItemModel> FilteredItems { get; private set; }

		/// <summary>
		/// Takes the owner, its name and the matching profile groups from the last PersonBO or
		/// InstitutionBO among the parameters, and throws if there is none. The last used group and
		/// the items load in the background, and the view goes idle after the items are loaded.
		/// </summary>
		public override InitializeErrorInfo InitializeData(params object[] parameters)
		{
			SetBusy();
			IsDirty = false;
			List<DynFldGroupVO.AccessListItem> grps = null;

			foreach (object p in parameters)
			{
				if (p is PersonBO person)
				{
					_owner = person.Values;
					OwnerName = person.Values.PrintName;
					grps = IAppSession.Instance.PersonProfiles;
				}
				else if (p is InstitutionBO inst)
				{
					_owner = inst.Values;
					OwnerName = inst.Values.PrintName;
					grps = IAppSession.Instance.InstitutionProfiles;
				}
			}

			if (_owner == null) throw new ArgumentNullException("owner");

			// Remove all inactive groups
			grps = grps.Where(g => (g.ValidFrom == DateTime.MinValue || g.ValidFrom.Date <= DateTime.Today) &&
			                       (g.ValidTo == DateTime.MinValue || g.ValidTo.Date >= DateTime.Today)).ToList();

			// The unnamed root holds the active groups, sorted by SortOrder, and acts as the "all"
			// node; in the filter above, a DateTime.MinValue bound counts as no limit.
			var parent = new DynFldGroupVO.AccessListItem
			{
				SubGroups = grps.OrderBy(g => g.SortOrder).ToList()
			};

			ParentGroup = new DynGroupModel(parent, GroupSelectionChanged);
			ParentGroup.Group.Caption = Strings.ALL;
			ParentGroup.IsExpanded = true;
			RaisePropertyChanged("OwnerName");
			RaisePropertyChanged("Title");
			ParentGroupArray = new[] { ParentGroup };
			RaisePropertyChanged("ParentGroupArray");
			// When no group is chosen yet, the user's last used group for this owner is selected
			// if the tree still contains it.
			if (SelectedGroup == null)
			{
				RunAsync(() =>
				{
					DynFldGroupVO lastGroup = DFGroupLastUsedBO.GetDFGroupForUserAndPerInst(IAppSession.Instance.DataOwnerUser.Values, _owner);
					if (lastGroup != null)
						SelectedGroup = ParentGroup.Find(lastGroup.Id);
				}, () =>
				{
					RaisePropertyChanged("SelectedGroup");
				});
			}

			if (SelectedGroup != null)
				SelectedGroup.IsSelected = true; //Select the one chosen by user


			RunAsync(() => { LoadItems(grps); }, SetIdle);

			return base.InitializeData(parameters);
		}

		/// <summary>
		/// Keeps only items that are valid today and whose group is active, and subscribes to each
		/// item for dirty tracking. Sorts them by their group's depth-first position, then
		/// SortOrder, then Caption, and then starts the filtering loop.
		/// </summary>
		private void LoadItems(List<DynFldGroupVO.AccessListItem> groups)
		{
			List<DynFldItemVO> items = DynFldItemDO.Instance.listWithValues(null, _owner, false);
			Dictionary<Guid, DynFldGroupVO.AccessListItem> grps = FlatternGroups(groups).ToDictionary(g => g.Id, g => g);
			Guid[] grpsOrder = grps.Keys.ToArray();
			_items = new List<DynItemModel>();
			foreach (DynFldItemVO item in items.IsDateValidInclusive(_ => DateTime.Today, i => i.ValidFrom, i => i.ValidTo).Where(i => grps.ContainsKey(i.Group.Id)))
			{
				DynItemModel itemModel = new(item, _owner, grps);
				itemModel.PropertyChanged += SetDirtyIfItemValueChange;
				_items.Add(itemModel);
			}

			_items = _items.OrderBy(i => Array.IndexOf(grpsOrder, i.Item.Group.Id))
				.ThenBy(i => i.Item.SortOrder)
				.ThenBy(i => i.Item.Caption)
				.ToList();

			Task.Factory.StartNew(ApplyFilters, _filteringToken.Token);
		}

		/// <summary>
		/// Parents come before their subgroups: A with children A1 and A2, followed by B, yields A,
		/// A1, A2, B; a null list yields nothing.
		/// </summary>
		private static IEnumerable<DynFldGroupVO.AccessListItem> FlatternGroups(List<DynFldGroupVO.AccessListItem> groups)
		{
			if (groups != null)
				foreach (DynFldGroupVO.AccessListItem g in groups)
				{
					yield return g;
					foreach (DynFldGroupVO.AccessListItem sg in FlatternGroups(g.SubGroups))
						yield return sg;
				}
		}

		/// <summary>
		/// Locals hold the last applied filter so that wake-ups with nothing changed are skipped.
		/// searchText starts as a fresh Guid string so it never equals the lowercased text on the
		/// first pass.
		/// </summary>
		private void ApplyFilters()
		{
			DynGroupModel searchedGroup = null;
			bool withValues = false;
			bool editable = false;
			string searchText = Guid.NewGuid().ToString();

			CancellationToken cancellationToken = _filteringToken.Token;
			while (true)
			{
				if (cancellationToken.IsCancellationRequested) cancellationToken.ThrowIfCancellationRequested();
				// Wait here until there is event to continue or the cancelation is requested
				_filterChanged.WaitOne();
				if (cancellationToken.IsCancellationRequested) cancellationToken.ThrowIfCancellationRequested();

				string text = _searchText ?? string.Empty;
				text = text.Trim().ToLower();

				// Check that something is changed, avoid redundant filtering
				if (editable == Editable && withValues == WithValues && searchText.Equals(text, StringComparison.CurrentCultureIgnoreCase))
					if (searchedGroup == SelectedGroup) continue;

				ReactiveUI.RxApp.MainThreadScheduler.Schedule(SetBusy);
				// True when only the group selection changed; the group tree's visibility is then
				// left as it is.
				bool isSearchedGroupText = editable == Editable && withValues == WithValues && searchText == text;

				editable = Editable;
				withValues = WithValues;
				searchedGroup = SelectedGroup;
				searchText = text;
				List<DynItemModel> filtered = new();
				foreach (DynItemModel i in _items)
				{
					// Check WithValues filter
					if (withValues && i.Item.ValueId == Guid.Empty) continue;
					// Check editable filter
					if (editable && i.IsReadOnly) continue;
					
					// Every space-separated word must occur in the item's SearchText: "red car"
					// needs both "red" and "car", and empty text keeps every item.
					if (searchText.Split(new[]{' '}, StringSplitOptions.RemoveEmptyEntries).Any(p => !i.SearchText.Contains(p)))
						continue;

					filtered.Add(i);
				}

				// FilterSubGroups opration works only over Bound list of DynItemModels. We can't use CollectionViewSource for them because it doesn't have support for two-way binding of the selected property.
				if (!isSearchedGroupText)
				{
					// Find distinct groups of the filtered items
					List<Guid> emptyGroups = filtered.Select(i => i.Item.Group.Id).Distinct().ToList();

					// Mark which groups to show and make unselected
					ParentGroup.FilterSubGroups(emptyGroups);

					UiRaisePropertyChanged("SelectedGroup");
				}

				// Select items in group
				if (searchedGroup != null)
				{
					filtered.RemoveAll(i => !i.IsInGroup(searchedGroup.Group.Id));
				}

				FilteredItems = filtered;
				UiRaisePropertyChanged("FilteredItems");

				ReactiveUI.RxApp.MainThreadScheduler.Schedule(SetIdle);
			}
		}

		/// <summary>
		/// Cancelling alone would leave both loops blocked in WaitOne; setting the events wakes
		/// them so they reach the cancellation check and throw.
		/// </summary>
		public void Dispose()
		{
			_filteringToken.Cancel();
			_filterChanged.Set();
			_searchTextMonitorToken.Cancel();
			_searchTextChanged.Set();
		}

		/// <summary>
		/// A failure shows the error and stops the loop; items saved before it stay saved and
		/// clean, and IsDirty stays set.
		/// </summary>
		public void Save()
		{
			DynFldItemBO bo = new();
			try
			{
				foreach (DynItemModel item in _items)
					if (item.IsDirty)
					{
						bo.Values = item.Item;
						bo.SaveValue(IAppSession.Instance.CurrentUser.Values, IAppSession.Instance.IsImpersonating);
						item.ResetDirty();
					}

				IsDirty = false;

				if (IAppSession.Instance.GetModuleSetting<ProfilesModuleSetting>().UseDynamicCalculatedProfiles)
				{
					IAppSession.Instance.RefreshDynamicProfiles();
				}
			}
			catch (Exception e)
			{
				IAppSession.Instance.ShowErrorMessage(e);
			}
		}
		private void GroupSelectionChanged(object sender, EventArgs args)
		{
			if (!(sender is DynGroupModel group) || !group.IsSelected) return;
			SelectedGroup = group;
			ParentGroup.Select(group);
		}

		/// <summary>
		/// Only a change to a non-null Value marks the view dirty, so Delete clearing the value
		/// does not.
		/// </summary>
		private void SetDirtyIfItemValueChange(object sender, PropertyChangedEventArgs e)
		{
			if (((DynItemModel)sender).Value == null) return;
			if (e.PropertyName == "Value")
				IsDirty = true;
		}

		/// <summary>
		/// Deletes by ValueId, or by Value.Id when ValueId is empty. It then clears the item and
		/// its dirty flag, and clears IsDirty only if no other item is still dirty.
		/// </summary>
		public void Delete(DynItemModel deleteMe)
		{
			Guid valueId = deleteMe.Item.ValueId != Guid.Empty
				? deleteMe.Item.ValueId
				: deleteMe.Item.Value.Id;
			DynFldItemBO.DeleteValue(valueId, IAppSession.Instance.CurrentUser.Values);
			deleteMe.Value = null;
			// Nullify the value id to signal "New value"
			deleteMe.Item.Value.Id = Guid.Empty;

			deleteMe.ResetDirty();

			if (!_items.Any(x => x.IsDirty))
				IsDirty = false;
		}
	}
}
