/*
 * Builds a relation graph around a person, institution or user root and exposes a filtered, flat
 * node list for display. LoadAsync resets the root and walks relations recursively on a background
 * run, down to Level. It reuses nodes already found in _tempLoadList, so shared neighbours become
 * one object, then records the depth reached and builds Nodes. A filter change re-filters the
 * loaded tree when that depth covers Level and reloads otherwise. After each build the root
 * becomes SelectedNode, which fetches its overview into SelectedNodeHistory. _lock guards the root
 * swap and the shared load list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DynamicData;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.RelationMap;
using welvolor.dalnetix.Shared;
using dalnetix.Client.Presentation.Shared;

namespace dalnetix.Client.Presentation.Details;

public class NetworkMapViewModel : BaseViewModel
{
	private readonly object _lock = new object();

	/// <summary>
	/// Depth requested for loading; _levelLoaded is the depth of the last finished load, 0 before
	/// any.
	/// </summary>
	private int _level = 2;

	private int _levelLoaded;

	private RelationType _relationFilter = RelationType.All;

	private GeneralNodeDto _treeInternal;

	private readonly List<GeneralNodeDto> _tempLoadList = new List<GeneralNodeDto>();

	private string _textFilter;

	private GeneralNodeDto _selectedNode;

	public List<GeneralNodeDto> Nodes { get; private set; }

	public IItemSelectionView View { get; set; }

	public double Level
	{
		get
		{
			return _level;
		}
		set
		{
			// Values below 1 are ignored and fractions are truncated when stored. With _level 2,
			// setting 2.7 passes the check, stores 2 and reloads at the same depth.
			if (!(value < 1.0) && value != (double)_level)
			{
				_level = (int)value;
				RaisePropertyChanged("Level");
				// Before any root is loaded, _treeInternal is null and LoadAsync returns, so only
				// the value changes.
				LoadAsync(_treeInternal);
			}
		}
	}

	public string TextFilter
	{
		get
		{
			return _textFilter;
		}
		set
		{
			if (!(_textFilter == value))
			{
				_textFilter = value;
				RaisePropertyChanged("TextFilter");
				UpdateFilterAsync();
			}
		}
	}

	public RelationType RelationFilter
	{
		get
		{
			return _relationFilter;
		}
		set
		{
			if (value != _relationFilter)
			{
				_relationFilter = value;
				RaisePropertyChanged("RelationFilter");
				UpdateFilterAsync();
			}
		}
	}

	public GeneralNodeDto SelectedNode
	{
		get
		{
			return _selectedNode;
		}
		set
		{
			if (!object.Equals(value, _selectedNode))
			{
				_selectedNode = value;
				LoadSelectedNodeOverviewAsync();
			}
		}
	}

	public List<GeneralEntityDto> SelectedNodeHistory { get; private set; }

	private void UpdateFilterAsync()
	{
		// When Level is deeper than what was loaded (for example loaded 2, Level now 3), the tree
		// lacks nodes, so it reloads from a clone of the root. Otherwise it only rebuilds Nodes
		// from the loaded tree.
		if (Level > (double)_levelLoaded)
		{
			LoadAsync(_treeInternal?.Clone());
		}
		else
		{
			AsyncHelper.RunAsync(BuildTree, RaiseNodesChanged);
		}
	}

	private static IEnumerable<GeneralNodeDto> ListConnectedNodes(GeneralNodeDto root)
	{
		// Yields the root and then every node reachable through Connections, depth first.
		// BuildTree applies Distinct afterwards, because a shared node can appear on several
		// paths.
		return Enumerable.Union(Enumerable.Repeat(root, 1), root.Connections.SelectMany((RelationshipDto c) => ListConnectedNodes(c.Target)));
	}

	private void BuildTree()
	{
		GeneralNodeDto temp = _treeInternal.CreateFilteredCopy(TextFilter, RelationFilter, _level);
		Nodes = ListConnectedNodes(temp).Distinct().ToList();
	}

	private void RaiseNodesChanged()
	{
		RaisePropertyChanged("Nodes");
		// The root is reselected after every build, which reloads its overview if the selection
		// changed. View must be assigned before a load finishes.
		SelectedNode = _treeInternal;
		View.SetSelectedItem(_treeInternal);
	}

	public void LoadAsync(PersonVO vo)
	{
		PersonNodeDto root = new PersonNodeDto(vo.Id, vo.SortName);
		LoadAsync(root);
	}

	public void LoadAsync(InstitutionVO vo)
	{
		InstitutionNodeDto root = new InstitutionNodeDto(vo.Id, vo.CompanyName);
		LoadAsync(root);
	}

	public void LoadAsync(UserVO vo)
	{
		UserNodeDto root = new UserNodeDto(vo.Id, vo.UserName);
		LoadAsync(root);
	}

	public void LoadAsync(GeneralNodeDto node)
	{
		if (node == null)
		{
			return;
		}
		// Clearing connections and metadata lets a reused root, such as on a Level change, be
		// walked again without stale edges.
		node.Connections.Clear();
		node.Importance = 0.0;
		node.Relation = RelationType.All;
		node.Rating = NodeRating.Unknown;
		lock (_lock)
		{
			_treeInternal = node;
		}
		AsyncHelper.RunAsync(delegate
		{
			_tempLoadList.Clear();
			Load(node, 1);
			// Updated only after the whole walk, so UpdateFilterAsync can tell whether the tree
			// already covers the requested depth.
			_levelLoaded = _level;
			BuildTree();
		}, RaiseNodesChanged);
	}

	private void Load(GeneralNodeDto root, int level)
	{
		// The root is loaded at level 1. With Level 2, the root's relations and their relations
		// are fetched, and the calls at level 3 return at once.
		if (level > Level)
		{
			return;
		}
		List<GeneralNodeDto> children;
		switch (root)
		{
		case PersonNodeDto personNodeDto:
			children = new PersonBO(personNodeDto.Person).FindRelations(AppSession.Instance.DataOwnerUser.Values);
			break;
		case InstitutionNodeDto institutionNodeDto:
			children = new InstitutionBO(institutionNodeDto.Institution).FindRelations(AppSession.Instance.DataOwnerUser.Values);
			break;
		case UserNodeDto userNodeDto:
			children = new UserBO(userNodeDto.User).FindRelations(AppSession.Instance.DataOwnerUser.Values);
			break;
		// Node types other than person, institution or user get no connections.
		default:
			return;
		}
		lock (_lock)
		{
			// Children already found elsewhere in this load are linked to the existing instances,
			// matched by the node type's equality, instead of new ones. They are removed from
			// children, so they are neither added to the list again nor recursed into.
			List<GeneralNodeDto> tempList = _tempLoadList.Where(children.Contains).ToList();
			ListEx.AddRange(root.Connections, tempList.Select((GeneralNodeDto n) => new RelationshipDto
			{
				Target = n
			}));
			children.RemoveAll(tempList.Contains);
			_tempLoadList.AddRange(children);
			ListEx.AddRange(root.Connections, children.Select((GeneralNodeDto n) => new RelationshipDto
			{
				Target = n
			}));
		}
		level += 1;
		foreach (GeneralNodeDto child in children)
		{
			Load(child, level);
		}
	}

	private void LoadSelectedNodeOverviewAsync()
	{
		if (_selectedNode == null)
		{
			return;
		}
		AsyncHelper.RunAsync(delegate
		{
			// Only person and institution nodes have an overview; any other node leaves
			// SelectedNodeHistory null. The delegate reads _selectedNode when it runs, so it uses
			// whatever is selected at that moment.
			if (_selectedNode is PersonNodeDto personNodeDto)
			{
				return new PersonBO(personNodeDto.Person).GetOverview(AppSession.Instance.DataOwnerUser.Values);
			}
			return (_selectedNode is InstitutionNodeDto institutionNodeDto) ? new InstitutionBO(institutionNodeDto.Institution).GetOverview(AppSession.Instance.DataOwnerUser.Values) : null;
		}, delegate(List<GeneralEntityDto> list)
		{
			SelectedNodeHistory = list;
			RaisePropertyChanged("SelectedNodeHistory");
			// SelectedNode is announced only after its history arrives, so bindings see both
			// together.
			RaisePropertyChanged("SelectedNode");
		});
	}
}
