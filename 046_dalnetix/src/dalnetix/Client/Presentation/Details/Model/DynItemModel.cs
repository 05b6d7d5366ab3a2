/*
 * Wraps a dynamic field item for binding. The constructor attaches the item to its group entry
 * from the supplied map, fills in a missing value or owner, and builds a lower-case search string.
 * Value converts between the stored text and typed forms for each value type. Setting a changed
 * Value marks the model dirty and raises notifications. History loads the value's change log in
 * the background and raises a notification when the load is done.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using welvolor.dalnetix.Core.Objects;
using dalnetix.Client.Win.SharedStrings.Resources;
using TelsaVio.Core.Values;

namespace dalnetix.Client.Presentation.Details.Model;

public class DynItemModel : INotifyPropertyChanged
{
	/// <summary>
	/// Dates are stored in this format; the setter writes it and the Date getter tries it first.
	/// </summary>
	private const string DateFormat = "yyyy-MM-dd";
	private string _history;
	
    public DynFldItemVO Item { get; private set; }

	public string SearchText { get; private set; }
	public bool IsReadOnly { get; private set; }

	public bool IsDirty { get; set; }

    public string Path { get; private set; }

    public bool MarkForDelete { get; set; }

	public bool IsDateType => Item.ValueType == DynFldItemVO.DynFldValueType.Date;

    public event PropertyChangedEventHandler PropertyChanged;

	private void RaisePropertyChanged(string propertyName)
	{
		if (PropertyChanged != null)
			PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
	}

	/// <summary>
	/// The Date getter falls back to these formats when the stored text does not match DateFormat.
	/// </summary>
	readonly string[] AlternateDateFormats = new [] {
		"yyyy-MM-dd HH:mm:ss",
		"d.M.yyyy HH:mm:ss"
	};

	/// <summary>
	/// groups must contain the item's group Id, or the dictionary indexer throws. The item's Group
	/// is replaced by that entry, and a Right below Write on it makes the model read-only.
	/// </summary>
	public DynItemModel(DynFldItemVO item, IValueObject owner, Dictionary<Guid, DynFldGroupVO.AccessListItem> groups)
	{
		Item = item;
		Item.Group = groups[item.Group.Id];
		IsReadOnly = Item.IsReadOnly || groups[item.Group.Id].Right.Right < RightVO.Rights.Write;

        // Item.Value must exist and have an owner before the path and search text read it.
        if (Item.Value == null)
			Item.Value = new DynFldItemVO.ItemValue(owner, Item, null);
		if (Item.Value.Owner == null)
			Item.Value.Owner = owner;

		Path = DynGroupModel.GetPath(item.Group);
		// For example, path "A > B", caption "C" and value "x|y" give the search text "a b c x y".
		SearchText = Path.Replace(" > ", " ");
		object value = item.Value.Value;
		if (value != null)
			value = value.ToString().Replace('|', ' ');
		SearchText += string.Format(" {0} {1}", item.Caption, value);
		SearchText = SearchText.ToLower();
	}

	public bool IsInGroup(Guid groupId)
	{
		for (DynFldGroupVO gr = Item.Group; gr != null; gr = gr.ParentGroup)
			if (gr.Id == groupId)
				return true;
		return false;
	}

	public object Value
	{
		get
		{
			switch (Item.ValueType)
			{
				case DynFldItemVO.DynFldValueType.MultiValue:
					if (IsReadOnly)
                        return Item.Value.Value;

                    // Editable multi-values are exposed as a dictionary keyed by each value, the
                    // shape the setter joins back with "|".
                    return Item.Value.MultiValue.ToDictionary(x => x, x => (object) x);
                case DynFldItemVO.DynFldValueType.Date:
					string s = Item.Value.Value == null ? null : Item.Value.Value.ToString();
                    // Tries DateFormat first and then each alternate format. A null value, or text
                    // that matches none of them, gives null.
                    if (DateTime.TryParseExact(s, DateFormat, null, DateTimeStyles.None, out var date) ||
						DateTime.TryParseExact(s, AlternateDateFormats, null, DateTimeStyles.None, out date))
						return date;
					return null;
				case DynFldItemVO.DynFldValueType.WholeNumber:
				case DynFldItemVO.DynFldValueType.DecimalNumber:
					// Non-text values pass through unchanged. In text, commas are read as decimal
					// points, so "1,5" gives 1.5 and text that cannot be parsed gives null.
					if (Item.Value.Value == null || !(Item.Value.Value is string))
						return Item.Value.Value;
					if (double.TryParse(((string)Item.Value.Value).Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out var d))
						return d;
					return null;
				default:
					return Item.Value.GetValue(null);
			}
		}
		set
		{
			// Converts back to the stored text forms: dictionary keys are joined as "a|b", dates
			// use DateFormat, and doubles use the invariant culture, as in "1.5".
			var dictionary = value as Dictionary<string, object>;
			if (dictionary != null)
				value = string.Join("|", dictionary.Keys);
			if (value is DateTime)
				value = ((DateTime) value).ToString(DateFormat);
			if (value is double)
				value = ((double) value).ToString(CultureInfo.InvariantCulture);
			// A value equal to the stored one returns here, so IsDirty and the notifications
			// follow only real changes.
			if (value == null && Item.Value.Value == null || value != null && value.Equals(Item.Value.Value))
				return;
			IsDirty = true;
			Item.SetValue(value);
			RaisePropertyChanged("Value");
			RaisePropertyChanged(nameof(IsValueSetAndEditable));
		}
	}

	public bool IsValueSetAndEditable => Item.IsValueSet && !IsReadOnly;

    public List<string> ValueList		// list elements
	{
		get { return Item.getListValues(); }
	}

	public Dictionary<string, object> MultiValueList		// list of "points" - values that can have multiple values set
	{
		get { return Item.getListValues().ToDictionary(x => x, x => (object) x); }
	}

	internal void ResetDirty()
	{
		IsDirty = false;
	}

	public string History
	{
		get
        {
            // Until the history loads, each read starts a background load and returns the loading
            // text. The continuation raises History on the calling thread's synchronization
            // context, which must exist, and runs only after a successful load.
            if (_history == null)
            {
                Task.Factory.StartNew(LoadHistory).ContinueWith(t =>
                {
                    RaisePropertyChanged("History");
                }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
            }
            return _history ?? Strings.loading;
        }
	}

	private void LoadHistory()
	{
		var list = DynFldHistoryValueBO.ListHistoryValuesForValue(Item.Value);
		// Each entry becomes one line: a short date, the value, and the user name in parentheses
		// when a user is recorded.
		_history = string.Join(Environment.NewLine, list.Select(h => string.Format("{0:d}: {1}{2}", h.ValueChangedDate, h.Value, h.User == null ? "" : string.Format(" ({0})", h.User.UserName))));
	}
}
