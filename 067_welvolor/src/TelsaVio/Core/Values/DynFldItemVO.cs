/*
 * Describes one field definition (caption, key, value type, limits, display and schedule settings)
 * and carries its current value in a nested ItemValue and a per-user value in a nested
 * UserItemValue. Most setters pass the old and new value to the inherited UpdateDirty before
 * storing, so edits go through BaseVO's change tracking. SetValue creates or updates the
 * ItemValue, and GetValue reads it back converted according to ValueType. Two static maps
 * translate between data-type strings and DynFldValueType. FormatInfo holds display styling, and
 * ItemValueRelation writes and reads its own XML, keeping only the related item's Id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using Dalnetix.Core.Dto;

namespace TelsaVio.Core.Values
{
	/// <summary>
	/// The debugger window shows only Key for instances of this class.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("Key = {Key}")]
	public class DynFldItemVO : BaseVO
	{
		public bool HasHistory { get; set; }

		private Guid _valueId = Guid.Empty;
		private Guid _userValueId = Guid.Empty;
		private string _caption = string.Empty;
		private string _key = string.Empty;
		private string _text = string.Empty;

		private string _idNo1 = string.Empty;

		private DynFldGroupVO _group;
		private DynFldValueType _valueType = DynFldValueType.Text;
		private int _sortOrder = 0;
		private object _ownerVO = null;

		private bool _isReadOnly = false;
		private bool _isSearchable = false;

		/// <summary>
		/// Nothing in this class checks a value against these bounds and counts; GetValue ignores
		/// them, so they are only stored and exposed.
		/// </summary>
		private double _minValue = double.NaN;
		private double _maxValue = double.NaN;
		private int _minCharCount = int.MinValue;
		private int _maxCharCount = int.MaxValue;
		private DateTime _minDateTime = DateTime.MinValue;
		private DateTime _maxDateTime = DateTime.MaxValue;
		private int _noOfLines = 5;

		private DynFldItemVO _predecessor;

		private bool _limitValuesToList = false;
		private string _listValues = "";
		/// <summary>
		/// Used by getListValues; Keys and ItemValue.MultiValue split on the same '|' character
		/// written inline.
		/// </summary>
		private const char _listValuesDelimiter = '|';

		private bool _showOnCard = false;
		private bool _LinkedToContactReport = false;

		private DateTime validFrom = DateTime.MinValue;
		private DateTime validTo = DateTime.MaxValue;

		private bool _showHistory = false;

		#region Constructors
		/// <summary>
		/// Every other constructor chains here, so Format is never null on a new instance; the
		/// assignment runs through the Format setter and therefore through UpdateDirty.
		/// </summary>
		public DynFldItemVO()
		{
			Format = new FormatInfo();
		}

		public DynFldItemVO(Guid pId)
			: this()
		{
			Id = pId;
		}

		public DynFldItemVO(DynFldGroupVO pGroup)
			: this()
		{
			this._group = pGroup;
		}

		public DynFldItemVO(Guid pId, DynFldGroupVO pGroup)
			: this()
		{
			Id = pId;
			this._group = pGroup;
		}

		#endregion

		/// <summary>
		/// Byte values are fixed explicitly. GetValue converts only WholeNumber, DecimalNumber,
		/// Date and the three text-like members, and MapDynFldValueTypeEnum has no names for
		/// Single, Value, Rating or Money.
		/// </summary>
		public enum DynFldValueType : byte
		{
			WholeNumber = 0,
			DecimalNumber = 1,
			Date = 2,
			Text = 3,
			DropDown = 4,
			MultiValue = 5,
            SortingList = 6,
			Single = 7,
			Value = 8,
			Rating = 9,
			Money = 10
		}

		/// <summary>
		/// Derived by the ItemOwnerType getter from the runtime type of OwnerVO.
		/// </summary>
		public enum DynFldItemOwnerType : byte
		{
			Person = 0,
			Institution = 1,
			User = 2,
			UnknownOwnerType = 3
		}

		#region Properties

		public override string DisplayName
		{
			get
			{
				return _caption;
			}
		}

		public Guid ValueId
		{
			get
			{
				return _valueId;
			}
			set
			{
				UpdateDirty(_valueId, value);
				_valueId = value;
				// The id is also pushed into an existing Value so both ids stay equal; when Value
				// is null the id is kept only here and is not copied into a Value created later.
				if (Value != null)
				{
					Value.Id = value;
				}
			}
		}

		public Guid UserValueId
		{
			get
			{
				return _userValueId;
			}
			set
			{
				UpdateDirty(_userValueId, value);
				_userValueId = value;
				// Same mirroring as ValueId, applied to UserValue.
				if (UserValue != null)
				{
					UserValue.Id = value;
				}
			}
		}

		public string Caption
		{
			get { return _caption; }
			set
			{
				UpdateDirty(_caption, value);
				_caption = value;
			}
		}

		public string Text
		{
			get { return _text; }
			set
			{
				UpdateDirty(_text, value);
				_text = value;
			}
		}

		public string Key
		{
			get { return _key; }
			set
			{
				UpdateDirty(_key, value);
				_key = value;
			}
		}

		public string[] Keys
		{
			get
			{
				// Empty parts are dropped: Key "a||b|" gives ["a","b"], and a null Key gives an
				// empty array.
				if (Key != null)
				{
					return (Key.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
				}
				else
				{
					return new string[0];
				}
			}
		}

		public string IdNo1
		{
			get { return _idNo1; }
			set
			{
				UpdateDirty(_idNo1, value);
				_idNo1 = value;
			}
		}

		/// <summary>
		/// XmlSerializer writes a Group that is a DynFldGroupVO.AccessListItem under the element
		/// name "DynFldGroupVO.AccessListItem" and a plain group under "DynFldGroupVO", and reads
		/// each name back into that type.
		/// </summary>
		[XmlElement("DynFldGroupVO.AccessListItem", typeof(DynFldGroupVO.AccessListItem))]
		[XmlElement("DynFldGroupVO", typeof(DynFldGroupVO))]
		public DynFldGroupVO Group
		{
			get { return _group; }
			set
			{
				UpdateDirty(_group, value);
				_group = value;
			}
		}

		public DynFldValueType ValueType
		{
			get { return _valueType; }
			set
			{
				UpdateDirty(_valueType, value);
				_valueType = value;
			}
		}

		private DynFldItemOwnerType _itemOwnerType = DynFldItemOwnerType.UnknownOwnerType;
		public DynFldItemOwnerType ItemOwnerType
		{
			get
			{
				// With no owner, the last cached value is returned, which is UnknownOwnerType
				// until an owner of a known type has been seen.
				if (OwnerVO == null)
				{
					return _itemOwnerType;
				}

				// The type check is exact, so a subclass of PersonVO, InstitutionVO or UserVO does
				// not match; for any other type the previously cached value is returned unchanged.
				Type ownerType = OwnerVO.GetType();
				if (ownerType.Equals(typeof(PersonVO)))
				{
					_itemOwnerType = DynFldItemOwnerType.Person;
				}
				else if (ownerType.Equals(typeof(InstitutionVO)))
				{
					_itemOwnerType = DynFldItemOwnerType.Institution;
				}
				else if (ownerType.Equals(typeof(UserVO)))
				{
					_itemOwnerType = DynFldItemOwnerType.User;
				}
				return _itemOwnerType;
			}
		}

		public int SortOrder
		{
			get { return _sortOrder; }
			set
			{
				UpdateDirty(_sortOrder, value);
				_sortOrder = value;
			}
		}

		public object OwnerVO
		{
			get
			{
				return _ownerVO;
			}
			set
			{
				UpdateDirty(_ownerVO, value);
				_ownerVO = value;
			}
		}

		public bool IsReadOnly
		{
			get { return _isReadOnly; }
			set
			{
				UpdateDirty(_isReadOnly, value);
				_isReadOnly = value;
			}
		}

		public bool IsSearchable
		{
			get { return _isSearchable; }
			set
			{
				UpdateDirty(_isSearchable, value);
				_isSearchable = value;
			}
		}

		public double MinValue
		{
			get { return _minValue; }
			set
			{
				UpdateDirty(_minValue, value);
				_minValue = value;
			}
		}

		public double MaxValue
		{
			get { return _maxValue; }
			set
			{
				UpdateDirty(_maxValue, value);
				_maxValue = value;
			}
		}

		public int MinCharCount
		{
			get { return _minCharCount; }
			set
			{
				UpdateDirty(_minCharCount, value);
				_minCharCount = value;
			}
		}

		public int MaxCharCount
		{
			get { return _maxCharCount; }
			set
			{
				UpdateDirty(_maxCharCount, value);
				_maxCharCount = value;
			}
		}

		public DateTime MinDateTime
		{
			get { return _minDateTime; }
			set
			{
				UpdateDirty(_minDateTime, value);
				_minDateTime = value;
			}
		}

		public DateTime MaxDateTime
		{
			get { return _maxDateTime; }
			set
			{
				UpdateDirty(_maxDateTime, value);
				_maxDateTime = value;
			}
		}

		public DynFldItemVO Predecessor
		{
			get { return _predecessor; }
			set
			{
				UpdateDirty(_predecessor, value);
				_predecessor = value;
			}
		}

		public int NumberOfLines
		{
			get { return _noOfLines; }
			set
			{
				UpdateDirty(_noOfLines, value);
				_noOfLines = value;
			}
		}

		/// <summary>
		/// If set to true, only values listed by <see cref="ListValues" /> may be inserted.
		/// </summary>
		public bool LimitValuesToList
		{
			get { return _limitValuesToList; }
			set
			{
				UpdateDirty(_limitValuesToList, value);
				_limitValuesToList = value;
			}
		}

		/// <summary>
		/// String enlisting allowed values for listable dynamic fields, separated by '|'.
		/// </summary>
		/// <seealso cref="LimitValuesToList" />
		public string ListValues
		{
			get { return _listValues; }
			set
			{
				UpdateDirty(_listValues, value);
				_listValues = value;
			}
		}

		public List<string> getListValues()
		{
			// Unlike Keys, empty parts are kept: "" gives a list holding one empty string and
			// "a||b" gives ["a","","b"].
			return new List<string>(_listValues.Split(_listValuesDelimiter));
		}

		public bool ShowOnCard
		{
			get
			{
				return _showOnCard;
			}
			set
			{
				UpdateDirty(_showOnCard, value);
				_showOnCard = value;
			}
		}

		public bool LinkedToContactReport
		{
			get
			{
				return _LinkedToContactReport;
			}
			set
			{
				UpdateDirty(_LinkedToContactReport, value);
				_LinkedToContactReport = value;
			}
		}

		public bool ShowHistory
		{
			get
			{
				return _showHistory;
			}
			set
			{
				UpdateDirty(_showHistory, value);
				_showHistory = value;
			}
		}

		/// <summary>
		/// ValidFrom and ValidTo assign directly without calling UpdateDirty, as do the
		/// auto-properties below them.
		/// </summary>
		public DateTime ValidFrom
		{
			get { return validFrom; }
			set { validFrom = value; }
		}

		public DateTime ValidTo
		{
			get { return validTo; }
			set { validTo = value; }
		}

		public FormatInfo Format
		{
			get { return _format; }
			set
			{
				UpdateDirty(_format, value);
				_format = value;
			}
		}

		public ItemValue Value
		{
			get { return _value; }
			set
			{
				UpdateDirty(_value, value);
				_value = value;
			}
		}

		public UserItemValue UserValue
		{
			get { return _userValue; }
			set
			{
				UpdateDirty(_userValue, value);
				_userValue = value;
			}
		}

		public bool IsValueSet
		{
			get
			{
				// True only when a Value exists and its text is non-empty; see
				// ItemValue.IsValueSet.
				return (_value != null && _value.IsValueSet);
			}
		}

		public bool IsUserValueSet
		{
			get
			{
				return (_userValue != null && _userValue.IsValueSet);
			}
		}

		public bool IsValueDirty
		{
			// Reads the nested ItemValue's own dirty flag, not this item's.
			get { return (_value != null && _value.IsDirty); }
		}

		public welvolor.dalnetix.Core.Values.PeriodVO Period { get; set; }

		public bool LogHistory { get; set; }

		public int? HistoryItemCount { get; set; }

		public int? HistoryInMonths { get; set; }

		public bool IsDynamic { get; set; }

		public string DynamicSQL { get; set; }

		public string DependsOnProfiles { get; set; }

		public string DependsOnModules { get; set; }

		public ProductVO Product { get; set; }

		public welvolor.dalnetix.Core.Values.ProductGroupVO ProductGroup { get; set; }

		public DateTime? EditableFrom { get; set; }

		public DateTime? EditableTo { get; set; }

		public DateTime RefreshFrom { get; set; }

		public DateTime RefreshTo { get; set; }

		public string Cron { get; set; }

		public DateTime LastRun { get; set; }

		public string LastRunStatus { get; set; }

		public DateTime NextRun { get; set; }

		public bool ServerIsDynamic { get; set; }

		public DateTime? StaticRun { get; set; }

		private FormatInfo _format;

		private ItemValue _value;
		private UserItemValue _userValue;

		#endregion

		/// <summary>
		/// With no ItemValue yet, a new one is built from owner, this item, value and user id,
		/// change monitoring is switched on and SetDirty is called so the fresh value counts as
		/// changed. Otherwise the existing object is updated in place; its Owner setter skips
		/// UpdateDirty, while Value and UserId go through it.
		/// </summary>
		public void SetValue(IValueObject pValueOwner, object pValue, Guid userId = default)
		{
			if (Value == null)
			{
				Value = new ItemValue(pValueOwner, this, pValue, userId);
				Value.MonitorDirty = true;
				Value.SetDirty();
			}
			else
			{
				Value.Owner = pValueOwner;
				Value.Value = pValue;
				Value.UserId = userId;
			}
		}

		/// <summary>
		/// Same creation path, but without owner or user id; in both branches the value is then
		/// assigned through ItemValue.Value's setter.
		/// </summary>
		public void SetValue(object pValue)
		{
			if (Value == null)
			{
				Value = new ItemValue(this);
				Value.MonitorDirty = true;
				Value.SetDirty();
			}
			Value.Value = pValue;
		}

		/// <summary>
		/// Returns pDefaultValue when no non-empty value is stored, otherwise the stored value
		/// converted to match ValueType. Only FormatException is caught, so any other exception
		/// thrown by Convert reaches the caller.
		/// </summary>
		public object GetValue(object pDefaultValue = null)
		{
			if (!IsValueSet)
				return pDefaultValue;
			var value = this.Value.GetValue(pDefaultValue);
			switch (ValueType)
			{
				case DynFldValueType.WholeNumber:
					// Convert.ToInt32 rounds a double to the nearest even integer (12.5 gives 12,
					// 13.5 gives 14), while the string "12.5" is not an integer format and yields
					// pDefaultValue.
					if (value is int)
						return value;
					try
					{
						return Convert.ToInt32(value);
					}
					catch (FormatException)
					{
						return pDefaultValue;
					}

				case DynFldValueType.DecimalNumber:
					// int, decimal and double are returned unchanged, so callers may receive any
					// of these three types; other values, such as strings, go through
					// Convert.ToDecimal using the current culture.
					if (value is int
						|| value is decimal
						|| value is double)
						return value;
					try
					{
						return Convert.ToDecimal(value);
					}
					catch (FormatException)
					{
						return pDefaultValue;
					}

				case DynFldValueType.Date:
					if (value is DateTime)
						return value;
					try
					{
						// Strings are parsed with the current culture's date format.
						return Convert.ToDateTime(value);
					}
					catch (FormatException)
					{
						return pDefaultValue;
					}

				case DynFldValueType.Text:
				case DynFldValueType.DropDown:
				case DynFldValueType.MultiValue:
					return value.ToString();
				// SortingList, Single, Value, Rating and Money land here, so even a set value of
				// those types yields pDefaultValue.
				default:
					{
						return pDefaultValue;
					}
			}
		}

		public object GetUserValue(object pDefaultValue)
		{
			// The user value is returned without any ValueType conversion.
			if (IsUserValueSet)
			{
				return UserValue.GetValue(pDefaultValue);
			}
			return pDefaultValue;
		}

		public string GetValueString()
		{
			// Returns "" both when no ItemValue exists and when it holds null or an empty string.
			if (Value == null)
			{
				return "";
			}
			return Value.GetValueString();
		}

		/// <summary>
		/// Comparisons are exact and case-sensitive. Several keys share one result
		/// ("String"/"Text", "Date"/"DateTime", "DropDown"/"List", "MultiValue"/"CheckList"), and
		/// any unrecognised key becomes Text.
		/// </summary>
		public static DynFldValueType MapDataTypeKey(string typeKey)
		{
			// This is used to back-port the database generic enumeration(DataType) to the DynFldValueType enum.

			if (typeKey.Equals("String"))
			{
				return DynFldValueType.Text;
			}
			else if (typeKey.Equals("Text"))
			{
				return DynFldValueType.Text;
			}
			else if (typeKey.Equals("WholeNumber"))
			{
				return DynFldValueType.WholeNumber;
			}
			else if (typeKey.Equals("DecimalNumber"))
			{
				return DynFldValueType.DecimalNumber;
			}
			else if (typeKey.Equals("Date"))
			{
				return DynFldValueType.Date;
			}
			else if (typeKey.Equals("DateTime"))
			{
				return DynFldValueType.Date;
			}
			else if (typeKey.Equals("DropDown"))
			{
				return DynFldValueType.DropDown;
			}
			else if (typeKey.Equals("List"))
			{
				return DynFldValueType.DropDown;
			}
			else if (typeKey.Equals("MultiValue"))
			{
				return DynFldValueType.MultiValue;
			}
			else if (typeKey.Equals("CheckList"))
			{
				return DynFldValueType.MultiValue;
			}
			else if (typeKey.Equals("SortingList"))
            {
				return DynFldValueType.SortingList;
            }
			else
			{
				return DynFldValueType.Text;
			}
		}

		/// <summary>
		/// Reverses MapDataTypeKey for the members it names; Single, Value, Rating and Money fall
		/// through to "Text", and a key such as "CheckList" comes back as "MultiValue".
		/// </summary>
		public static string MapDynFldValueTypeEnum(DynFldValueType enumType)
		{
			if (enumType == DynFldValueType.MultiValue)
			{
				return "MultiValue";
			}
			else if (enumType == DynFldValueType.WholeNumber)
			{
				return "WholeNumber";
			}
			else if (enumType == DynFldValueType.DecimalNumber)
			{
				return "DecimalNumber";
			}
			else if (enumType == DynFldValueType.Date)
			{
				return "Date";
			}
			else if (enumType == DynFldValueType.Text)
			{
				return "Text";
			}
			else if (enumType == DynFldValueType.DropDown)
			{
				return "DropDown";
			}
			else if (enumType == DynFldValueType.SortingList)
			{
				return "SortingList";
			}
			else
			{
				return "Text";
			}
		}

		/// <summary>
		/// Holds the stored value of one item for one owner, optionally tagged with a user id. The
		/// parameterless constructor turns change monitoring on, and every other constructor chains
		/// to it.
		/// </summary>
		public class ItemValue : BaseVO
		{
			#region Constructors

			public ItemValue()
			{
				MonitorDirty = true;
			}

			public ItemValue(Guid pId)
				: this()
			{
				Id = pId;
			}

			public ItemValue(DynFldItemVO pItem)
				: this()
			{
				_item = pItem;
			}

			public ItemValue(IValueObject pOwner, DynFldItemVO pItem, object pValue, Guid userId = default)
				: this()
			{
				this._item = pItem;
				this._value = pValue;
				this._owner = pOwner;
				_userId = userId;
			}

			#endregion

			#region Properties

			public override string SyncName
			{
				get
				{
					return "DynFldItemValue";
				}
			}

			public override int BeTypeNumber
			{
				// The type number is fixed at 64, and assignments to it are ignored.
				get { return 64; }
				set { }
			}

			public object Value
			{
				get { return _value; }
				set
				{
					UpdateDirty(_value, value);
					_value = value;
				}
			}

			/// <summary>
			/// Presents Value as '|'-separated parts with empty entries removed; excluded from XML,
			/// which carries the same data through Value.
			/// </summary>
			[XmlIgnore()]
			public string[] MultiValue
			{
				get
				{
					if (Value == null) { return new string[0]; }
					else
					{
						return Value.ToString().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
					}
				}
				set
				{
					string newVal = (value == null ? string.Empty : string.Join("|", value));
					// The setter joins the parts (null becomes "") and assigns only when the text
					// differs, so writing back an unchanged list leaves the dirty state alone;
					// ["a","b"] stores "a|b".
					if (Value?.ToString() != newVal)
						Value = newVal;
				}
			}

			[XmlIgnore()]
			public DynFldItemVO DynFldItem
			{
				get { return _item; }
				set
				{
					UpdateDirty(_item, value);
					_item = value;
					// Setting the item also adopts its OwnerVO as Owner. That object must
					// implement IValueObject or the cast throws InvalidCastException, and a null
					// item or owner leaves Owner as it was.
					if (_item != null && _item.OwnerVO != null)
					{
						_owner = (IValueObject)_item.OwnerVO;
					}
				}
			}

			public Guid ItemId
			{
				get
				{
					return DynFldItem?.Id ?? Guid.Empty;
				}
				set
				{
					// Setting ItemId with no item creates a bare DynFldItemVO to hold the id; that
					// new item has no OwnerVO, so Owner stays unchanged.
					if (DynFldItem == null)
					{
						DynFldItem = new DynFldItemVO();
					}
					DynFldItem.Id = value;
				}
			}

			public string ItemName
			{
				get
				{
					if (DynFldItem != null)
						return DynFldItem.Caption;
					else
						return string.Empty;
				}
				set
				{
					// With no item, the caption assignment is silently dropped.
					if (DynFldItem != null)
					{
						DynFldItem.Caption = value;
					}
				}
			}

			/// <summary>
			/// Owner is excluded from XML and its setter bypasses UpdateDirty; OwnerId is the form
			/// XmlSerializer writes, and setting it with no owner creates an UnknownVO placeholder
			/// to carry the id.
			/// </summary>
			[XmlIgnore()]
			public IValueObject Owner
			{
				get { return _owner; }
				set { _owner = value; }
			}

			public Guid OwnerId
			{
				get
				{
					return Owner?.Id ?? Guid.Empty;
				}
				set
				{
					if (Owner == null)
					{
						Owner = new UnknownVO();
					}
					Owner.Id = value;
				}
			}
			public Guid UserId
			{
				get { return _userId; }
				set
				{
					UpdateDirty(_userId, value);
					_userId = value;
				}
			}

			public bool IsValueSet
			{
				// Only null and the empty string count as unset, so whitespace or a value whose
				// text is "0" counts as set.
				get { return _value != null && !_value.ToString().Equals(""); }
			}

			#endregion

			#region Methods
			public string GetValueString()
			{
				if (IsValueSet)
					return Value.ToString();
				return "";
			}

			public object GetValue(object pDefaultValue)
			{
				if (!IsValueSet) return pDefaultValue;
				return Value;
			}

			#endregion

			private object _value;
			private DynFldItemVO _item;
			private IValueObject _owner;
			private Guid _userId;
		}

		/// <summary>
		/// Same shape as ItemValue, but for a value tied to a user; its constructors do not chain
		/// to each other and none of them sets MonitorDirty.
		/// </summary>
		public class UserItemValue : BaseVO
		{
			#region Constructors

			public UserItemValue()
			{
			}

			public UserItemValue(Guid pId)
			{
				Id = pId;
			}

			public UserItemValue(UserVO pOwner, DynFldItemVO pItem, object pValue)
			{
				this._item = pItem;
				this._value = pValue;
				this._owner = pOwner;
			}

			#endregion

			#region Properties

			public override string SyncName
			{
				get
				{
					return "DynFldItemUserValue";
				}
			}

			public object Value
			{
				get { return _value; }
				set
				{
					UpdateDirty(_value, value);
					_value = value;
				}
			}

			public DynFldItemVO DynFldItem
			{
				get { return _item; }
				set
				{
					UpdateDirty(_item, value);
					_item = value;
					DynFldItemVO dynFldItem = _item;
					if (dynFldItem != null && dynFldItem.OwnerVO != null)
					{
						// The item's OwnerVO is cast to UserVO here, so assigning an item owned by
						// a PersonVO or InstitutionVO makes this setter throw
						// InvalidCastException.
						_owner = (UserVO)dynFldItem.OwnerVO;
					}
				}
			}

			public ActivityVO Activity { get; set; }

			public UserVO Owner
			{
				get { return _owner; }
				set
				{
					UpdateDirty(_owner, value);
					_owner = value;
				}
			}

			public UserVO User
			{
				get { return _user; }
				set
				{
					UpdateDirty(_user, value);
					_user = value;
				}
			}

			public bool IsValueSet
			{
				get { return _value != null && !_value.ToString().Equals(""); }
			}

			#endregion

			#region Methods

			public object GetValue(object pDefaultValue)
			{
				if (!IsValueSet) return pDefaultValue;
				return Value;
			}

			#endregion

			private object _value;
			private DynFldItemVO _item;
			private UserVO _owner;
			private UserVO _user;
		}

		[XmlType(Namespace = "DynFldItemVO.FormatInfo")]
		public class FormatInfo
		{
			public bool Underline { get; set; }

			public bool Italic { get; set; }

			public bool Bold { get; set; }

			public int FontSizeDifference { get; set; }

			public System.Drawing.Color ForeColor { get; set; } = System.Drawing.Color.Empty;

			public int ForeColorArgb
			{
				get { return ForeColor.ToArgb(); }
				set
				{
					ForeColor = System.Drawing.Color.FromArgb(value);
					// Color.Empty.ToArgb() is 0, and this check turns 0 back into Color.Empty
					// instead of the transparent black that FromArgb(0) returns, so an unset color
					// survives a round trip through the int.
					if (ForeColor.A == 0 && ForeColor.G == 0 && ForeColor.B == 0 && ForeColor.R == 0)
					{
						ForeColor = System.Drawing.Color.Empty;
					}
				}
			}

			public System.Drawing.Color BackColor { get; set; } = System.Drawing.Color.Empty;

			public int BackColorArgb
			{
				get { return BackColor.ToArgb(); }
				set
				{
					BackColor = System.Drawing.Color.FromArgb(value);
					// Same round-trip rule as ForeColorArgb: 0 maps back to Color.Empty.
					if (BackColor.A == 0 && BackColor.G == 0 && BackColor.B == 0 && BackColor.R == 0)
					{
						BackColor = System.Drawing.Color.Empty;
					}
				}
			}

			public byte[] Icon { get; set; }

			public string Value { get; set; } = string.Empty;
		}



		/// <summary>
		/// Pairs a value string and a relation string with an item, and controls its own XML form
		/// through IXmlSerializable.
		/// </summary>
		public class ItemValueRelation : BaseVO, System.ICloneable, IXmlSerializable
		{
			private DynFldItemVO _item;
			private string _value = "";
			private string _relation = "";

			#region Constructors

			public ItemValueRelation()
			{
			}

			public ItemValueRelation(Guid pId)
			{
				Id = pId;
			}

			public ItemValueRelation(DynFldItemVO pItem)
			{
				this._item = pItem;
			}

			#endregion

			#region Properties

			public string Value
			{
				get { return _value; }
				set
				{
					UpdateDirty(_value, value);
					_value = value;
				}
			}

			public string Relation
			{
				get { return _relation; }
				set
				{
					UpdateDirty(_relation, value);
					_relation = value;
				}
			}

			[XmlElement("DynFldItemVO", typeof(DynFldItemVO))]
			public DynFldItemVO DynFldItem
			{
				get { return _item; }
				set
				{
					UpdateDirty(_item, value);
					_item = value;
				}
			}
			#endregion
			#region ICloneable Members

			public new object Clone()
			{
				// MemberwiseClone is shallow, so the copy shares the same DynFldItemVO instance
				// with the original.
				return MemberwiseClone() as ItemValueRelation;
			}
			#endregion

			#region IXmlSerializable

			public XmlSchema GetSchema()
			{
				return null;
			}

			/// <summary>
			/// An empty element is consumed and leaves Value, Relation and DynFldItem unchanged.
			/// Otherwise the children must come in the order WriteXml writes them: Value, Relation,
			/// then DynFldItem holding Id. The final ReadEndElement closes the enclosing element
			/// that the serializer wrapped around them.
			/// </summary>
			public void ReadXml(System.Xml.XmlReader reader)
			{
				if (reader == null)
				{ return; }

				if (reader.IsEmptyElement)
				{
					reader.Read();
					return;
				}

				reader.ReadStartElement();
				Value = reader.ReadElementString("Value");
				Relation = reader.ReadElementString("Relation");
				reader.ReadStartElement("DynFldItem");
				Guid itemId;
				// Only the id is restored, as a new stub DynFldItemVO; an id that does not parse
				// leaves DynFldItem as it was.
				if (Guid.TryParse(reader.ReadElementString("Id"), out itemId))
				{
					DynFldItem = new DynFldItemVO(itemId);
				}
				reader.ReadEndElement();
				reader.ReadEndElement();
			}

			/// <summary>
			/// Writes only the child elements, because the serializer emits the enclosing element
			/// itself; DynFldItem must be non-null, since its Id is always written.
			/// </summary>
			public void WriteXml(System.Xml.XmlWriter writer)
			{
				if (writer == null)
				{ return; }

				writer.WriteElementString("Value", Value);
				writer.WriteElementString("Relation", Relation);
				writer.WriteStartElement("DynFldItem");
				writer.WriteElementString("Id", DynFldItem.Id.ToString());
				writer.WriteEndElement();
			}
			#endregion
		}
	}
}
