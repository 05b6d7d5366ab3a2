/*
 * Describes a group of dynamic fields: caption, text, key, validity dates, sort order, level,
 * read-only flag, field items, sub-groups and a parent group, plus display formatting in the
 * nested FormatInfo. Every setter except IsPersonGroup passes the old and new value to UpdateDirty
 * before storing the new one. Both constructors build a FormatInfo that points back at the group.
 * SubGroups holds AccessListItem, a nested subclass of the group that adds a RightVO.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;


namespace TelsaVio.Core.Values
{
	public class DynFldGroupVO : BaseVO
	{
		private int _sortOrder;
		private String _key = "";
		private String _idNo1 = "";
		private String _caption = "";
		private String _text = "";
		private DateTime _validFrom = DateTime.MinValue;
		private DateTime _validTo = DateTime.MinValue;
		/// <summary>
		/// The item and sub-group lists start null; nothing here creates them.
		/// </summary>
		private List<DynFldItemVO> _items;
		private List<AccessListItem> _subGroups;
		private bool _readOnly;
		private int _level;
		private DynFldGroupVO _parent;
		private FormatInfo _format;
		#region Constructors
		public DynFldGroupVO()
		{
			// Format is assigned through its property, so UpdateDirty already runs during
			// construction, with null as the old value.
			this.Format = new FormatInfo(this);
		}

		/// <summary>
		/// Chaining to this() makes the id constructor create a FormatInfo too.
		/// </summary>
		public DynFldGroupVO(Guid pId)
			: this()
		{
			this.Id = pId;
		}
		#endregion

		public override string DisplayName
		{
			get
			{
				return this._caption;
			}
		}
		public string Caption
		{
			get { return this._caption; }
			set
			{
				this.UpdateDirty(this._caption, value);
				this._caption = value;
			}
		}

		public string Text
		{
			get { return this._text; }
			set
			{
				this.UpdateDirty(this._text, value);
				this._text = value;
			}
		}

		public String Key
		{
			get { return this._key; }
			set
			{
				this.UpdateDirty(this._key, value);
				this._key = value;
			}
		}

		public String IdNo1
		{
			get { return this._idNo1; }
			set
			{
				this.UpdateDirty(this._idNo1, value);
				this._idNo1 = value;
			}
		}

		/// <summary>
		/// Items is left out of XML serialization, so a deserialized group has Items null;
		/// SubGroups is not excluded.
		/// </summary>
		[XmlIgnore]
		public List<DynFldItemVO> Items
		{
			get { return this._items; }
			set
			{
				this.UpdateDirty(this._items, value);
				this._items = value;
			}
		}

		public List<AccessListItem> SubGroups
		{
			get { return this._subGroups; }
			set
			{
				this.UpdateDirty(this._subGroups, value);
				this._subGroups = value;
			}
		}

		public int SortOrder
		{
			get { return this._sortOrder; }
			set
			{
				this.UpdateDirty(this._sortOrder, value);
				this._sortOrder = value;
			}
		}
		public bool IsReadOnly
		{
			get { return this._readOnly; }
			set
			{
				this.UpdateDirty(this._readOnly, value);
				this._readOnly = value;
			}
		}

		public int Level
		{
			get { return this._level; }
			set
			{
				this.UpdateDirty(this._level, value);
				this._level = value;
			}
		}

		public DateTime ValidFrom
		{
			get { return this._validFrom; }
			set
			{
				this.UpdateDirty(this._validFrom, value);
				this._validFrom = value;
			}
		}

		public DateTime ValidTo
		{
			get { return this._validTo; }
			set
			{
				this.UpdateDirty(this._validTo, value);
				this._validTo = value;
			}
		}

		public DynFldGroupVO ParentGroup
		{
			get { return this._parent; }
			set
			{
				this.UpdateDirty(this._parent, value);
				this._parent = value;
			}
		}

		public FormatInfo Format
		{
			get { return this._format; }
			set
			{
				this.UpdateDirty(this._format, value);
				this._format = value;
			}
		}

		/// <summary>
		/// IsPersonGroup is an auto-property, so unlike the other properties its changes never
		/// reach UpdateDirty.
		/// </summary>
		public bool IsPersonGroup
		{
			get;
			set;
		}

		/// <summary>
		/// Formatting settings for one group; ForeColorArgb and BackColorArgb expose the same two
		/// colors as ints.
		/// </summary>
		public class FormatInfo
		{
			private DynFldGroupVO _group;
			private Color _foreColor = Color.Empty;
			private Color _bgColor = Color.Empty;
			private bool _underline;
			private bool _italic;
			private bool _bold;
			private int _fontSizeDifference;
			private byte[] _icon;

			public FormatInfo(DynFldGroupVO pGroup)
			{
				this._group = pGroup;
			}

			/// <summary>
			/// The parameterless constructor leaves the group reference null.
			/// </summary>
			public FormatInfo()
			{
			}

			#region Properties
			public bool Underline
			{
				get { return this._underline; }
				set { this._underline = value; }
			}

			public bool Italic
			{
				get { return this._italic; }
				set { this._italic = value; }
			}

			public bool Bold
			{
				get { return this._bold; }
				set { this._bold = value; }
			}

			public int FontSizeDifference
			{
				get { return this._fontSizeDifference; }
				set { this._fontSizeDifference = value; }
			}

			public Color ForeColor
			{
				get { return this._foreColor; }
				set { this._foreColor = value; }
			}

			public int ForeColorArgb
			{
				// Color.Empty.ToArgb() is 0, so an empty color reads back as 0.
				get { return this._foreColor.ToArgb(); }
				set
				{
					this._foreColor = Color.FromArgb(value);
					// An int of 0 (all four channels zero) becomes Color.Empty, so 0 round-trips
					// to Empty; any other value, e.g. 0xFF000000 for opaque black, stays a real
					// color.
					if ((this._foreColor.A == 0)
						&& (this._foreColor.G == 0)
						&& (this._foreColor.B == 0)
						&& (this._foreColor.R == 0)
						)
					{
						this._foreColor = Color.Empty;
					}
				}
			}

			public Color BackColor
			{
				get { return this._bgColor; }
				set { this._bgColor = value; }
			}

			public int BackColorArgb
			{
				get { return this._bgColor.ToArgb(); }
				set
				{
					this._bgColor = Color.FromArgb(value);
					// Same rule as ForeColorArgb: 0 maps back to Color.Empty.
					if ((this._bgColor.A == 0)
						&& (this._bgColor.G == 0)
						&& (this._bgColor.B == 0)
						&& (this._bgColor.R == 0)
						)
					{
						this._bgColor = Color.Empty;
					}
				}
			}

			public byte[] Icon
			{
				get { return this._icon; }
				set { this._icon = value; }
			}
			#endregion
		}

		/// <summary>
		/// The XmlType namespace keeps this nested type's XML name apart from DynFldGroupVO's own.
		/// </summary>
		[XmlType(Namespace = "DynFldGroupVO.AccessListItem")]
		public class AccessListItem : DynFldGroupVO
		{
			/// <summary>
			/// Each item starts with its own new RightVO, so Right is non-null unless a caller sets
			/// it to null.
			/// </summary>
			private RightVO _right = new RightVO();
			public AccessListItem()
			{
			}

			/// <summary>
			/// This constructor does not chain to DynFldGroupVO(Guid), but the base parameterless
			/// constructor still runs implicitly, so Format is still created.
			/// </summary>
			public AccessListItem(Guid pId)
			{
				this.Id = pId;
			}

			public RightVO Right
			{
				get { return _right; }
				set { _right = value; }
			}
		}
	}
}
