/*
 * Wraps a tree of field groups for a bindable view. The constructor builds a child model for each
 * non-empty subgroup and passes one selection handler down the whole tree. FilterSubGroups narrows
 * FilteredSubGroups to the branches that hold the given group ids. IsSelected and Select keep
 * selection and notifications in step across the tree, and Find locates a model by group id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TelsaVio.Core.Values;

namespace dalnetix.Client.Presentation.Details.Model;

public class DynGroupModel : INotifyPropertyChanged
{
	private bool _isSelected;

	public event PropertyChangedEventHandler PropertyChanged;

	public EventHandler SelectionChanged;

	public DynFldGroupVO.AccessListItem Group { get; set; }
	public bool IsExpanded { get; set; }

    private void RaisePropertyChanged(string propertyName)
	{
		if (PropertyChanged != null)
			PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
	}

	/// <summary>
	/// The constructor builds children recursively, so every descendant gets the same selection
	/// handler.
	/// </summary>
	public DynGroupModel(DynFldGroupVO.AccessListItem group, EventHandler selectionChangedHandler)
	{
		if (group == null)
			throw(new ArgumentNullException("group"));

		Group = group;
		if (selectionChangedHandler != null)
			SelectionChanged += selectionChangedHandler;

		if (group.SubGroups != null)
		{
            // Keeps subgroups that have items or at least one subgroup, sorted by SortOrder. A
            // subgroup whose only subgroups are empty is still kept.
            SubGroups = group.SubGroups.Where(sg => sg.Items.Any() || (sg.SubGroups != null && sg.SubGroups.Any())).OrderBy(sg => sg.SortOrder).Select(sg => new DynGroupModel(sg, selectionChangedHandler)).ToList();
        }

		ParentPath = GetPath(group);
		// Runs after SubGroups is set. If group.SubGroups is null, SubGroups stays null and the
		// filtered list starts empty.
		this.FilteredSubGroups = new List<DynGroupModel>(this.SubGroups ?? Enumerable.Empty<DynGroupModel>());
	}

	/// <summary>
	/// Walks up the ParentGroup links and joins the captions from the root down. For example, a
	/// group "Calls" under "Root" gives "Root &gt; Calls".
	/// </summary>
	public static string GetPath(DynFldGroupVO group)
	{
		List<string> path = new List<string> { group.Caption };
		while (group.ParentGroup != null)
		{
			group = group.ParentGroup;
			path.Add(group.Caption);
		}
		path.Reverse();
		return String.Join(" > ", path);
	}

    public string ParentPath { get; private set; }

    public List<DynGroupModel> SubGroups { get; private set; }

    public List<DynGroupModel> FilteredSubGroups { get; private set; }

	/// <summary>
	/// Rebuilds FilteredSubGroups from the children whose own filtering returns true. It returns
	/// true when a child was kept or this group's Id is in groupIds. A group with null SubGroups
	/// returns false without checking groupIds.
	/// </summary>
	public bool FilterSubGroups(List<Guid> groupIds)
    {
		if (SubGroups == null)
			return false;

		var subGroups = new List<DynGroupModel>();
		foreach (var sg in this.SubGroups)
		{
			if (sg.FilterSubGroups(groupIds))
                subGroups.Add(sg);
		}

		this.FilteredSubGroups = subGroups;
		RaisePropertyChanged("FilteredSubGroups");
		return this.FilteredSubGroups.Any() || groupIds.Contains(Group.Id);
	}

	/// <summary>
	/// Searches the list, and each entry's FilteredSubGroups recursively, for a model whose group
	/// Id equals this one's.
	/// </summary>
	public bool IsFiltered(List<DynGroupModel> list)
	{
		foreach (var sg in list)
		{
			if (sg.Group.Id == this.Group.Id || this.IsFiltered(sg.FilteredSubGroups))
				return true;
		}
		return false;
	}

	public bool IsSelected
	{
		get { return _isSelected; }
		set
		{
			// When the value is unchanged, the setter returns early, so neither SelectionChanged
			// nor PropertyChanged fires.
			if (value == _isSelected)
				return;

			_isSelected = value;
            // SelectionChanged gets null event args and runs before the IsSelected notification.
            SelectionChanged?.Invoke(this, null);

			RaisePropertyChanged("IsSelected");
		}
	}

	public void Select(DynGroupModel selected)
	{
		// The check compares by reference, so within this subtree only the instance passed in ends
		// up selected.
		IsSelected = this == selected;
		foreach (var sg in SubGroups)
			sg.Select(selected);
	}

	/// <summary>
	/// Searches depth-first, checking this model before its children, and returns the first match
	/// or null.
	/// </summary>
	public DynGroupModel Find(Guid id)
	{
		if (Group.Id == id)
			return this;

		if (SubGroups != null)
		{
			foreach (var sg in SubGroups)
			{
				var model = sg.Find(id);
				if (model != null)
					return model;
			}
		}

		return null;
	}
}
