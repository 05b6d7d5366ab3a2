/*
 * Holds a homepage link record: name, URL, optional type and report Guids, icon bytes, published
 * flag, author, submitter, validity dates, sort order and an auto-logon flag, along with
 * per-language names and three child lists that tie it to users, org units and person types. The
 * names reach synchronization only as XML text, through the read-only LocalizedNames property,
 * which serializes Localizations on every read. Clone copies every field, clones each child link
 * so that it points at the copy's Id, and copies each name entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.VO.HPManager
{
  [EntityLocalizableKey("Homepage Link")]
  [RequestNameProperty("Name")]
  [SynchronizationId("Id")]
  [Serializable()]
  public class HPLinkVO : BEVO
  {
    #region Constructor

	  /// <summary>
	  /// Submitter and Url start as empty strings, while Name and Author start as null.
	  /// </summary>
	  public HPLinkVO() {
			Id = Guid.NewGuid();
      Submitter = String.Empty;
      Url = String.Empty;
    }

	  /// <summary>
	  /// Same defaults as the parameterless constructor, but the caller's Id is kept.
	  /// </summary>
	  public HPLinkVO(Guid pId) {
			Id = pId;
          Submitter = String.Empty;
          Url = String.Empty;
    }

    #endregion

	  [SynchronizationAttribute] public String Name { get; set; }
	  [SynchronizationAttribute] public String Url { get; set; }
	  [SynchronizationAttribute] public Guid? TypeId { get; set; }
	  [SynchronizationAttribute] public byte[] Icon { get; set; }
	  [SynchronizationAttribute] public bool Published { get; set; }
	  [SynchronizationAttribute] public String Author { get; set; }
	  [SynchronizationAttribute] public String Submitter { get; set; }
	  [SynchronizationAttribute] public DateTime? DateValidFrom { get; set; }
	  [SynchronizationAttribute] public DateTime? DateValidTo { get; set; }
	  [SynchronizationAttribute] public Int32 Sorder { get; set; }
	  [SynchronizationAttribute] public Guid? ReportId { get; set; }

      [SynchronizationAttribute] public bool AutoLogon { get; set; }

      /// <summary>
      /// XmlSerializer writes the list with an XML declaration; loading that text into an
      /// XmlDocument lets the declaration node be removed, so OuterXml returns only the root
      /// element and its entries.
      /// </summary>
      [SynchronizationAttribute]
      public String LocalizedNames
      {
          get
          {
              XmlSerializer lns = new XmlSerializer(typeof(List<LinkLocalization>));
              StringWriter sw = new StringWriter(new StringBuilder());
              lns.Serialize(sw, Localizations);

              String localization = sw.ToString();

              XmlDocument doc = new XmlDocument();
              doc.Load(new StringReader(localization));

              XmlNode destroy = null;

              // Only the top-level nodes are scanned, and the loop stops at the first declaration
              // it finds.
              foreach (XmlNode n in doc.ChildNodes)
              {
                      if (n.NodeType == XmlNodeType.XmlDeclaration)
                      {
                          destroy = n;
                          break;
                      }
              }

              if (destroy != null)
              doc.RemoveChild(destroy);

              // For example, one entry with Language "en" and Value "Home" gives an
              // ArrayOfLinkLocalization root holding one LinkLocalization element with Language
              // and Value children.
              localization = doc.OuterXml;

              return localization;
          }
      }


    /// <summary>
    /// One display name for one language; both values are plain strings, copied field by field in
    /// Clone.
    /// </summary>
    public class LinkLocalization
    {
        public String Language
        {
            get;
            set;
        }

        public String Value
        {
            get;
            set;
        }

        public LinkLocalization Clone()
        {
            LinkLocalization result = new LinkLocalization();
            result.Language = Language;
            result.Value = Value;
            return result;
        }
    }


    

	  /// <summary>
	  /// Has no synchronization attribute of its own; its content is exposed as XML by
	  /// LocalizedNames. A null assigned here becomes an empty list on the next read.
	  /// </summary>
	  private List<LinkLocalization> localizations;

		public List<LinkLocalization> Localizations {
			get {
				if(localizations == null) {
					localizations = new List<LinkLocalization>();
				}
				return localizations;
			}
			set { localizations = value; }
		}


      /// <summary>
      /// The three child lists are lazy: a null assigned through the setter is replaced by a new
      /// empty list on the next read.
      /// </summary>
      private List<HPLinkUserVO> users;

      [ChildSynchronization]
      public List<HPLinkUserVO> Users
      {
          get
          {
              if (users == null)
              {
                  users = new List<HPLinkUserVO>();
              }
              return users;
          }
          set { users = value; }
      }

      private List<HPLinkOrgUnitVO> orgUnits;

      [ChildSynchronization]
      public List<HPLinkOrgUnitVO> OrgUnits
      {
          get
          {
              if (orgUnits == null)
              {
                  orgUnits = new List<HPLinkOrgUnitVO>();
              }
              return orgUnits;
          }
          set { orgUnits = value; }
      }

      private List<HPLinkPersonTypeVO> personTypes;

      [ChildSynchronization]
      public List<HPLinkPersonTypeVO> PersonTypes
      {
          get
          {
              if (personTypes == null)
              {
                  personTypes = new List<HPLinkPersonTypeVO>();
              }
              return personTypes;
          }
          set { personTypes = value; }
      }


    /// <summary>
    /// Passes the nullable validity bounds and the requested range to the base helper
    /// AreDateRangesIntersecting, which decides how an open bound counts.
    /// </summary>
    public bool IsValid(System.DateTime pFrom, System.DateTime pTo)
    {
      return AreDateRangesIntersecting(DateValidFrom, DateValidTo, pFrom, pTo);
    }

    #region Clone methods

    /// <summary>
    /// A false pCloneId leaves the new Guid from the constructor on hpl; every child is cloned with
    /// hpl.Id, so the links follow the copy in both cases.
    /// </summary>
    public override Common.AtVO Clone(bool pCloneId)
    {
      HPLinkVO hpl = new HPLinkVO();
      if (pCloneId)
      {
        hpl.Id = Id;
      }
      hpl.Name = Name;
      hpl.Url = Url;
			hpl.TypeId = TypeId;
			// Copies the array reference, so the clone and this link share the same icon bytes.
			hpl.Icon = Icon;
			hpl.Published = Published;
			hpl.Author = Author;
			hpl.Submitter = Submitter;
			hpl.DateValidFrom = DateValidFrom;
			hpl.DateValidTo = DateValidTo;
			hpl.Sorder = Sorder;
			hpl.ReportId = ReportId;
			hpl.AutoLogon = AutoLogon;

      //set users and org units
      foreach (HPLinkUserVO hplu in Users)
      {
        hpl.Users.Add(hplu.Clone(pCloneId, hpl.Id));
      }

      foreach (HPLinkOrgUnitVO hplou in OrgUnits)
      {
        hpl.OrgUnits.Add(hplou.Clone(pCloneId, hpl.Id));
      }

      foreach (HPLinkPersonTypeVO hplp in PersonTypes)
      {
        hpl.PersonTypes.Add(hplp.Clone(pCloneId, hpl.Id));
      }

      //set localizedNames
      foreach (LinkLocalization linkLocalization in Localizations)
      {
        // Each entry is cloned, so the copy's names can be edited on their own.
        hpl.Localizations.Add(linkLocalization.Clone());
      }

      return hpl;
    }

    #endregion
  }
}
