/*
 * Holds a homepage layout record: its name, published flag, author, validity dates, a grid of
 * rows, columns and placed windows with localized strings, and three child lists that tie it to
 * users, org units and person types. The grid reaches synchronization only as XML text, through
 * the read-only Definition property, which serializeLayout rebuilds on every read. Clone copies
 * the record, deep-copies the grid and clones each child link so that it points at the copy's Id.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

namespace Welvolor.Dalnetix.AdminTool.VO.HPManager
{
	using TypeVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO;
  [EntityLocalizableKey("Homepage Layout")]
  [RequestNameProperty("Name")]
  [SynchronizationId("Id")]
  [Serializable()]
  public class HPLayoutVO : BEVO
  {
    #region Constructor

	  public HPLayoutVO() {
			Id = Guid.NewGuid();
		}

	  public HPLayoutVO(Guid pId) {
			Id = pId;
		}

    #endregion

	  [SynchronizationAttribute] public String Name { get; set; }
    /// <summary>
    /// Rebuilt from LayoutDefinition on each read and has no setter, so the grid is changed only
    /// through LayoutDefinition; the XML text is never cached.
    /// </summary>
    [SynchronizationAttribute]
    public string Definition {
      get {
        return serializeLayout();
      }
    }
	  [SynchronizationAttribute] public bool Published { get; set; }
	  [SynchronizationAttribute] public String Author { get; set; }
    /// <summary>
    /// Alias for Author: both the getter and the setter go to Author, so the two synchronized
    /// properties always carry the same string.
    /// </summary>
    [SynchronizationAttribute]
    public string Submitter
    {
      get { return Author; }
      set { Author = value; }
    }
	  [SynchronizationAttribute] public DateTime? DateValidFrom { get; set; }
	  [SynchronizationAttribute] public DateTime? DateValidTo { get; set; }

    /// <summary>
    /// Backing field for LayoutDefinition; it stays null until the first read, when the getter
    /// creates an empty Layout.
    /// </summary>
    Layout definition;

    /// <summary>
    /// Never returns null: if null is assigned, the next read creates a new empty Layout and the
    /// old grid is gone.
    /// </summary>
    public Layout LayoutDefinition
    {
      get
      {
        if (definition == null)
          definition = new Layout();

        return definition;
      }
      set { definition = value; }
    }

      /// <summary>
      /// The three child lists follow the same lazy pattern: a null assigned through the setter is
      /// replaced by a new empty list on the next read, so callers can Add without checking.
      /// </summary>
      private List<HPLayoutUserVO> users;

      [ChildSynchronization]
      public List<HPLayoutUserVO> Users
      {
          get
          {
              if (users == null)
              {
                  users = new List<HPLayoutUserVO>();
              }
              return users;
          }
          set { users = value; }
      }

      private List<HPLayoutOrgUnitVO> orgUnits;

      [ChildSynchronization]
      public List<HPLayoutOrgUnitVO> OrgUnits
      {
          get
          {
              if (orgUnits == null)
              {
                  orgUnits = new List<HPLayoutOrgUnitVO>();
              }
              return orgUnits;
          }
          set { orgUnits = value; }
      }

      private List<HPLayoutPersonTypeVO> personTypes;

      [ChildSynchronization]
      public List<HPLayoutPersonTypeVO> PersonTypes
      {
          get
          {
              if (personTypes == null)
              {
                  personTypes = new List<HPLayoutPersonTypeVO>();
              }
              return personTypes;
          }
          set { personTypes = value; }
      }

    /// <summary>
    /// Grid definition: rows and columns give the track sizes, windows sit at a Column and Row
    /// index with spans, and the localization entries hold per-language strings keyed by window
    /// type.
    /// </summary>
    public class Layout
    {
        /// <summary>
        /// Each collection is created up front and again by its getter if null was assigned, so
        /// reads never see null.
        /// </summary>
        RowCollection rowDefinitions = new RowCollection();

        public RowCollection RowDefinitions
        {
            get
            {
                if (rowDefinitions == null)
                {
                    rowDefinitions = new RowCollection();
                }
                return rowDefinitions;
            }
            set { rowDefinitions = value; }
        }

        ColumnCollection columnDefinitions = new ColumnCollection();

        public ColumnCollection ColumnDefinitions
        {
            get
            {
                if (columnDefinitions == null)
                {
                    columnDefinitions = new ColumnCollection();
                }
                return columnDefinitions;
            }
            set { columnDefinitions = value; }
        }

        WindowCollection windows = new WindowCollection();

        public WindowCollection Windows
        {
            get
            {
                if (windows == null)
                {
                    windows = new WindowCollection();
                }
                return windows;
            }
            set { windows = value; }
        }
            
        StringLocalizationCollection localization = new StringLocalizationCollection();

        public StringLocalizationCollection Localization
        {
            get
            {
                if (localization == null)
                {
                    localization = new StringLocalizationCollection();
                }
                return localization;
            }
            set { localization = value; }
        }

        /// <summary>
        /// Deep copy: every row, column, window and localization entry is cloned one by one into
        /// the new Layout's collections, so editing the copy leaves this grid unchanged.
        /// </summary>
        public Layout Clone()
        {
            Layout l = new Layout();
            foreach (Row e in RowDefinitions)
            {
                l.RowDefinitions.Add(e.Clone());
            }
            foreach (Column e in ColumnDefinitions)
            {
                l.ColumnDefinitions.Add(e.Clone());
            }
            foreach (Window e in Windows)
            {
                l.Windows.Add(e.Clone());
            }
            foreach (StringLocalization e in Localization)
            {
                l.Localization.Add(e.Clone());
            }
            return l;
        }

        #region Lists of available columns and rows


        public class Column
        {
            /// <summary>
            /// SizeType says whether Width is meant as percent or absolute, the enum's two members;
            /// Width itself is stored and serialized as a plain double.
            /// </summary>
            public SizeTypeEnum SizeType { get; set; }

            public Double Width { get; set; }

            public Column Clone()
            {
                Column c = new Column();
                c.SizeType = SizeType;
                c.Width = Width;
                return c;
            }

        }


        public class Row
        {
            /// <summary>
            /// Paired with Height the same way Column pairs SizeType with Width.
            /// </summary>
            public SizeTypeEnum SizeType { get; set; }

            public Double Height { get; set; }

            public Row Clone()
            {
                Row r = new Row();
                r.SizeType = SizeType;
                r.Height = Height;
                return r;
            }
        }


        public class StringLocalization
        {
          /// <summary>
          /// Proxy for Type.Key: it reads an empty string when no Type is set, and on write it
          /// first creates a blank TypeVO so the key has somewhere to go.
          /// </summary>
          public string WindowTypeKey
          {
            get
            {
              if (Type == null)
                return "";
              return Type.Key;
            }
            set
            {
              if (Type == null) Type = new TypeVO();
              Type.Key = value;
            }
          }

          public TypeVO Type { get; set; }

          public String Language { get; set; }

          public String Value { get; set; }
            
            /// <summary>
            /// The copy gets its own TypeVO from Type.Clone(true), and the WindowTypeKey assignment
            /// after that writes this entry's key into that copy's Type.
            /// </summary>
            public StringLocalization Clone()
            {
                StringLocalization slz = new StringLocalization();
                slz.Language = Language;
                slz.Type = (TypeVO) Type.Clone(true);
                slz.Value = Value;
                slz.WindowTypeKey = WindowTypeKey;
                return slz;
            }
        }

        /// <summary>
        /// One placed window: Column and Row give its starting cell, and ColumnSpan and RowSpan
        /// give how many tracks it covers; only the key of its Type is written to the XML.
        /// </summary>
        public class Window
        {
            public String WindowTypeKey
            {
                get
                {
                  if (Type == null)
                    return "";
                  return Type.Key;
                }
                set
                {
                  if (Type == null)
                    Type = new TypeVO();
                  Type.Key = value;
                }
            }

            public TypeVO Type { get; set; }

            public Int32 Column { get; set; }

            public Int32 Row { get; set; }

            public Int32 ColumnSpan { get; set; }

            public Int32 RowSpan { get; set; }
            
          public Window Clone()
            {
                Window w = new Window();
                w.Column = Column;
                w.ColumnSpan = ColumnSpan;
                w.Row = Row;
                w.RowSpan = RowSpan;
                // The copy gets its own TypeVO, so setting WindowTypeKey on it leaves the original.
                w.Type = Type == null ? null : (TypeVO) Type.Clone(true);
                w.WindowTypeKey = WindowTypeKey;
                return w;
            }
        }


        public class RowCollection: List<Row>
        {

        }

        /// <summary>
        /// Written to the XML by name, so renaming a member changes the stored text, which is
        /// "percent" or "absolute".
        /// </summary>
        public enum SizeTypeEnum
        {
            percent,
            absolute
        }

        public class ColumnCollection : List<Column>
        {

        }

        public class WindowCollection : List<Window>
        {

        }

        public class StringLocalizationCollection : List<StringLocalization>
        {

        }

        #endregion

    }


    /// <summary>
    /// Passes the nullable validity bounds and the requested range to the base helper
    /// AreDateRangesIntersecting; how an open bound counts is decided there.
    /// </summary>
    public bool IsValid(System.DateTime pFrom, System.DateTime pTo)
    {
      return AreDateRangesIntersecting(DateValidFrom, DateValidTo, pFrom, pTo); 
    }

    #region Clone methods

    /// <summary>
    /// When pCloneId is false, lay.Id is the new Guid from the parameterless constructor; the
    /// children are cloned after that, so in both cases each child's LayoutId is lay.Id.
    /// </summary>
    public override Common.AtVO Clone(bool pCloneId)
    {
      HPLayoutVO lay = new HPLayoutVO();
      if (pCloneId)
      {
        lay.Id = Id;
      }
      lay.Name = Name;
      lay.Published = Published;
      lay.Author = Author;
      lay.Submitter = Submitter;
      lay.DateValidFrom = DateValidFrom;
      lay.DateValidTo = DateValidTo;

      // The grid is deep-copied rather than shared with the original.
      lay.LayoutDefinition = LayoutDefinition.Clone();

      foreach (HPLayoutUserVO hplu in Users)
      {
        lay.Users.Add(hplu.Clone(pCloneId, lay.Id));
      }

      foreach (HPLayoutOrgUnitVO hplou in OrgUnits)
      {
        lay.OrgUnits.Add(hplou.Clone(pCloneId, lay.Id));
      }

      foreach (HPLayoutPersonTypeVO hplp in PersonTypes)
      {
        lay.PersonTypes.Add(hplp.Clone(pCloneId, lay.Id));
      }

      return lay;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Writes the grid as indented XML with no declaration: a Layout root holding RowDefinitions,
    /// ColumnDefinitions, Windows and Localization, and each item as an element with one
    /// sub-element per value. For example, one percent row of height 50 gives Row containing
    /// SizeType "percent" and Height "50".
    /// </summary>
    private String serializeLayout()
    {
      if (LayoutDefinition == null)
        return null;

      StringBuilder sb = new StringBuilder();
      XmlWriterSettings s = new XmlWriterSettings();
      s.Indent = true;
      s.OmitXmlDeclaration = true;

      // The writer has to be disposed before sb is read, because disposal flushes the buffered
      // output into the StringBuilder; that is why ToString comes after the using block.
      using (XmlWriter writer = XmlWriter.Create(sb, s))
      {
        writer.WriteStartElement("Layout");

        writer.WriteStartElement("RowDefinitions");
        foreach (Layout.Row row in LayoutDefinition.RowDefinitions)
        {
          writer.WriteStartElement("Row");

          writer.WriteStartElement("SizeType");
          writer.WriteValue(row.SizeType.ToString());
          writer.WriteEndElement();

          writer.WriteStartElement("Height");
          // WriteValue with a double uses XML number formatting, which does not depend on the
          // current culture, so 12.5 is always written with a dot.
          writer.WriteValue(row.Height);
          writer.WriteEndElement();

          writer.WriteEndElement();
        }
        writer.WriteEndElement();

        writer.WriteStartElement("ColumnDefinitions");
        foreach (Layout.Column column in LayoutDefinition.ColumnDefinitions)
        {
          writer.WriteStartElement("Column");

          writer.WriteStartElement("SizeType");
          writer.WriteValue(column.SizeType.ToString());
          writer.WriteEndElement();

          writer.WriteStartElement("Width");
          writer.WriteValue(column.Width);
          writer.WriteEndElement();

          writer.WriteEndElement();
        }
        writer.WriteEndElement();

        writer.WriteStartElement("Windows");
        foreach (Layout.Window window in LayoutDefinition.Windows)
        {
          writer.WriteStartElement("Window");

          writer.WriteStartElement("Type");
          // A window stores only its type key here, not the whole TypeVO.
          writer.WriteValue(window.Type.Key);
          writer.WriteEndElement();

          writer.WriteStartElement("Column");
          writer.WriteValue(window.Column);
          writer.WriteEndElement();

          writer.WriteStartElement("Row");
          writer.WriteValue(window.Row);
          writer.WriteEndElement();

          writer.WriteStartElement("ColumnSpan");
          writer.WriteValue(window.ColumnSpan);
          writer.WriteEndElement();

          writer.WriteStartElement("RowSpan");
          writer.WriteValue(window.RowSpan);
          writer.WriteEndElement();

          writer.WriteEndElement();
        }
        writer.WriteEndElement();

        writer.WriteStartElement("Localization");
        foreach (Layout.StringLocalization c in LayoutDefinition.Localization)
        {
          // Entries with no Type, or whose Type.Id is Guid.Empty, are skipped; they stay in
          // LayoutDefinition.Localization but do not appear in Definition.
          if (c.Type != null && c.Type.Id != Guid.Empty)
          {
            writer.WriteStartElement("StringLocalization");

            writer.WriteStartElement("Type");
            writer.WriteValue(c.Type.Key);
            writer.WriteEndElement();

            writer.WriteStartElement("Language");
            writer.WriteValue(c.Language);
            writer.WriteEndElement();

            writer.WriteStartElement("Value");
            writer.WriteValue(c.Value);
            writer.WriteEndElement();

            writer.WriteEndElement();
          }
        }
        writer.WriteEndElement();

        writer.WriteEndElement();
      }

      return sb.ToString();
    }

    #endregion
  }
}
