/*
 * Models a managed report as a synchronizable business entity. It holds a key and name, type,
 * server path and URL, XML format and description, free data, display options, and a link to a
 * report server setting held as RsId. Both constructors run initialize, so a new report starts
 * with a FormatVO that the Zoom property reads and writes through. FormatInfo is a nested holder
 * for text styling and an icon, with integer ARGB views of its colors. RSSettingVO stores server
 * connection fields, and UserInfoLogDto carries server, path and account strings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportManagement
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Report")]
    public class ReportVO : BEVO, ICloneable
    {
        #region Instance Variables

        /// <summary>
        /// The descriptions field stays null until Descriptions is read or set.
        /// </summary>
        private List<ReportDescriptionVO> descriptions;

        #endregion

        public ReportVO()
        {
            Id = Guid.NewGuid();
            initialize();
        }

        public ReportVO(Guid pId)
        {
            Id = pId;
            initialize();
        }

        /// <summary>
        /// Sets a default FormatVO so that Zoom and Clone see a format even when the producer
        /// supplies none.
        /// </summary>
        private void initialize()
        {
            Format = new FormatVO();
        }

        #region Synchronization Properties

        /// <summary>
        /// A view over RsId: the getter returns a new RSSettingVO carrying that id, so it is never
        /// null and edits to it are lost. The setter stores the value's Id, or Guid.Empty for null.
        /// </summary>
        [Synchronization(ComparableProperty = "Id", CompareByProperty = true, DisplayNameProperty = "Name")]
        public RSSettingVO RSSetting
        {
            get
            {
                return new RSSettingVO(RsId);
            }

            set
            {
                if (value == null)
                {
                    RsId = Guid.Empty;
                }
                else
                {
                    RsId = value.Id;
                }
            }
        }
        #endregion

        public Guid RsId { get; set; }

        public FormatVO Format { get; set; }

        #region IReportListItem Members

        /// <summary>
        /// Nullable and not among the properties Clone(bool) copies, so a copy starts with null
        /// here.
        /// </summary>
        public int? SOrderInParent { get; set; }

        #endregion

        public string ReportTypeKey { get; set; }

        [Synchronization]
        public Guid ReportTypeId { get; set; }

        [Synchronization]
        public string Key { get; set; }

        [Synchronization]
        public string Name { get; set; }

        [Synchronization]
        public string XmlFormat { get; set; }

        [Synchronization]
        public string XmlDescription { get; set; }

        [Synchronization]
        public string ReportUrl { get; set; }

        [Synchronization]
        public string RSReportPath { get; set; }

        [Synchronization]
        public bool IsSubreport { get; set; }

        public string DocumentationPath { get; set; }

        public string MimeType { get; set; }

        public int GroupAssignmentCount { get; set; }

        [Synchronization]
        public string Data { get; set; }

        /// <summary>
        /// XmlIgnore keeps Descriptions out of XML output, and the list is created on first read so
        /// callers can add to it without a null check.
        /// </summary>
        [XmlIgnore]
        public List<ReportDescriptionVO> Descriptions
        {
            get
            {
                if (descriptions == null)
                {
                    descriptions = new List<ReportDescriptionVO>();
                }
                return descriptions;
            }

            set
            {
                descriptions = value;
            }
        }

        public string ReportTypeName { get; set; }

        [XmlIgnore]
        public string RSSettingName
        {
            get
            {
                if (RSSetting != null)
                {
                    return RSSetting.Name;
                }
                return null;
            }
            set
            {
                RSSetting.Name = value;
            }
        }

        public bool UseFormat { get; set; }

        /// <summary>
        /// Zoom stores nothing itself: a read returns null when Format is null, and a write
        /// recreates a FormatVO if it was cleared before setting its Zoom.
        /// </summary>
        [Synchronization]
        public string Zoom
        {
            get
            {
                if (Format == null)
                {
                    return null;
                }
                return Format.Zoom;
            }
            set
            {
                if (Format == null)
                {
                    Format = new FormatVO();
                }
                Format.Zoom = value;
            }
        }

        public int? RefreshTime { get; set;}

        /// <summary>
        /// Holds text styling for a report element: underline, italic and bold flags, fore and back
        /// colors that start as Color.Empty, and raw icon bytes.
        /// </summary>
        public class FormatInfo
        {
            private Color foreColor = Color.Empty;
            private Color bgColor = Color.Empty;
            private bool underline;
            private bool italic;
            private bool bold;
            private byte[] icon;

            #region Synchronization Properties

            public bool Underline
            {
                get
                {
                    return underline;
                }
                set
                {
                    underline = value;
                }
            }

            public bool Italic
            {
                get
                {
                    return italic;
                }
                set
                {
                    italic = value;
                }
            }

            public bool Bold
            {
                get
                {
                    return bold;
                }
                set
                {
                    bold = value;
                }
            }

            public Color ForeColor
            {
                get
                {
                    return foreColor;
                }
                set
                {
                    foreColor = value;
                }
            }

            /// <summary>
            /// Integer view of ForeColor: the getter returns ToArgb, which is 0 for Color.Empty,
            /// and the setter maps an all-zero value back to Color.Empty, so 0 round-trips as no
            /// color. For example, 0 becomes Color.Empty, while unchecked((int)0xFF000000) stays
            /// opaque black.
            /// </summary>
            public int ForeColorArgb
            {
                get
                {
                    return foreColor.ToArgb();
                }
                set
                {
                    foreColor = Color.FromArgb(value);
                    // Only a fully zero value is treated as empty, so 0x00FFFFFF, a transparent
                    // white, is kept as a real color.
                    if (foreColor.A == 0 && foreColor.G == 0 && foreColor.B == 0 && foreColor.R == 0)
                    {
                        foreColor = Color.Empty;
                    }
                }
            }

            public Color BackColor
            {
                get
                {
                    return bgColor;
                }
                set
                {
                    bgColor = value;
                }
            }

            /// <summary>
            /// Applies the same mapping as ForeColorArgb to the background color.
            /// </summary>
            public int BackColorArgb
            {
                get
                {
                    return bgColor.ToArgb();
                }
                set
                {
                    bgColor = Color.FromArgb(value);
                    if (bgColor.A == 0 && bgColor.G == 0 && bgColor.B == 0 && bgColor.R == 0)
                    {
                        bgColor = Color.Empty;
                    }
                }
            }

            /// <summary>
            /// Returns and stores the array itself, so a caller who changes the bytes also changes
            /// this instance.
            /// </summary>
            public byte[] Icon
            {
                get
                {
                    return icon;
                }
                set
                {
                    icon = value;
                }
            }
            #endregion
        }

        #region Overrides

        public override AtVO Clone(bool pCloneId)
        {
            // The new report already has a fresh Guid and a default FormatVO from its constructor.
            // Id is overwritten only when pCloneId is true, and Format is replaced by a clone only
            // when the source has one, so a source with a null Format still yields a copy with a
            // new FormatVO.
            ReportVO c = new ReportVO();
            // GroupAssignmentCount carries over, but SOrderInParent is not among the copied
            // properties.
            c.GroupAssignmentCount = GroupAssignmentCount;

            if (pCloneId)
            {
                c.Id = Id;
            }

            c.Key = Key;
            c.Name = Name;
            
            c.MimeType = MimeType;
            c.ReportTypeKey = ReportTypeKey;
            c.ReportTypeId = ReportTypeId;
            c.ReportUrl = ReportUrl;
            c.RSReportPath = RSReportPath;

            c.RsId = RsId;
            c.XmlDescription = XmlDescription;
            c.XmlFormat = XmlFormat;
            c.Data = Data;
            // Passes the same pCloneId flag to each description's Clone.
            foreach (var i in Descriptions)
            {
                c.Descriptions.Add(i.Clone(pCloneId));
            }
            c.DocumentationPath = DocumentationPath;
            c.IsSubreport = IsSubreport;
            c.UseFormat = UseFormat;
            c.ReportTypeName = ReportTypeName;
            c.RefreshTime = RefreshTime;
            if (Format != null)
            {
                c.Format = (FormatVO)Format.Clone();
            }

            return c;
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // Clone(true) keeps the Id, and the copy is then passed to CloneBase.
            ReportVO ret = Clone(true) as ReportVO;
            CloneBase(ret);
            return ret;
        }
        #endregion
    }

    #region RSSettingVO

    /// <summary>
    /// Stores a report server setting: its name, server URL and three encoded account fields.
    /// </summary>
    public class RSSettingVO : BEVO, ICloneable
    {
        public RSSettingVO()
        {
            Id = Guid.NewGuid();
        }

        public RSSettingVO(Guid pId )
        {
            Id = pId;
        }

        public string Name { get; set; }

        public string ServerUrl { get; set; }
        public string UserEncoded { get; set; }
        public string PwdEncoded  { get; set; }
        public string DomainEncoded { get; set; }
        
        /// <summary>
        /// Copies each property by hand into a new instance, whose Id is a fresh Guid unless
        /// pCloneId is true.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            RSSettingVO c = new RSSettingVO();

            if (pCloneId)
            {
                c.Id = Id;
            }

            c.Name = Name;
            c.ServerUrl = ServerUrl;

            c.UserEncoded = UserEncoded;
            c.PwdEncoded = PwdEncoded;
            c.DomainEncoded = DomainEncoded;
            return c;
        }

        #region ICloneable Members

        public object Clone()
        {
            // MemberwiseClone copies every field in one step, Id included.
            return (RSSettingVO)this.MemberwiseClone();
        }
        #endregion
    }

    /// <summary>
    /// Plain carrier for a server URL, report path, domain, user and password, with no behavior.
    /// </summary>
    public class UserInfoLogDto
    {
        public string ServerUrl { get; set; }
        public string ReportPath { get; set;}
        public string Domain { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
    }
    #endregion

}
