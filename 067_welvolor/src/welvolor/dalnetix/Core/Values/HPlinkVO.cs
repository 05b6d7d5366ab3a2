/*
 * Serializable value object for a link: URL, per-language names, link type, icon bytes, publishing
 * and ordering data. It also holds lists of user, org unit and person type relations, which start
 * empty rather than null.
 */
using System;
using TelsaVio.Core.Values;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace welvolor.dalnetix.Core.Values
{
    [Serializable]
    public class HPlinkVO : BaseVO
    {
        public string Name { get; set; }
        public List<LinkLocalization> Localization { get; set; }
        public string Url { get; set; }
        public HPLinkTypeVO LinkType { get; set; }
        /// <summary>
        /// Icon is rebuilt from IconArray on every read, so each call creates a new Image.
        /// XmlSerializer skips it, so only the raw bytes are serialized.
        /// </summary>
        [XmlIgnore]
        public Image Icon
        {
            get
            {
                if (IconArray == null)
                    return null;

                return Image.FromStream(new MemoryStream(IconArray));
            }
        }
        public Guid StandardReportId { get; set; }
        public byte[] IconArray { get; set; }
        public string Author { get; set; }
        public string Submitter { get; set; }
        public bool Published { get; set; }
        public int Sorder { get; set; }
        public List<HPUserRelationVO> Users { get; set; } = new List<HPUserRelationVO>();
        public List<HPOrgUnitRelationVO> OrgUnits { get; set; } = new List<HPOrgUnitRelationVO>();
        public List<HPPersonTypeRelationVO> UserTypes { get; set; } = new List<HPPersonTypeRelationVO>();
        public bool AutoLogon { get; set; }

        public HPlinkVO()
        {
        }
        public HPlinkVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// One localized Value per Language string; the list does not enforce unique languages.
        /// </summary>
        public class LinkLocalization
        {
            public string Language { get; set; }
            public string Value { get; set; }
        }
    }
}
