/*
 * Describes an SD package: its client, status, lifecycle timestamps, error message, size, row
 * count, database version, and a list of geo-unit relations. The relations list is created lazily,
 * so reading GeoUnits never yields null. Clone copies the scalar fields, and the copy builds its
 * own relations list on first read.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Sync
{
    [Serializable()]
    public class SDPackageVO : AtVO
    {
        /// <summary>
        /// Backing field for GeoUnits; it stays null until the getter first runs or a caller
        /// assigns a list.
        /// </summary>
        List<SDPackageRelationVO> geoUnits = null;

        public SDPackageVO()
        {
        }
        public SDPackageVO(int pId)
        {
            this.Id = pId;
        }


        [SynchronizationAttribute]
        public int Id {set; get;}

        public Guid ClientId {set; get;}

        public string Status {set; get;}

        public DateTime? Created {set; get;}

        public DateTime? Generated {set; get;}

        public DateTime? Downloaded {set; get;}

        public DateTime? Confirmed {set; get;}

        public string ErrMsg {set; get;}

        public int  Size { set; get; }

        public int  RowCount { set; get; }

        public string DBVersion { set; get; }


        public List<SDPackageRelationVO> GeoUnits
        {
            set
            {
                geoUnits = value;
            }
            get
            {
                // After a null assignment through the setter, the next read creates a new empty
                // list, so GeoUnits never returns null.
                if (this.geoUnits == null)
                {
                    geoUnits = new List<SDPackageRelationVO>();
                }
                return geoUnits;
            }
        }

        public override AtVO Clone(Boolean pCloneId)
        {
            SDPackageVO c = new SDPackageVO();
            // Without pCloneId the copy's Id stays at the int default of 0.
            if (pCloneId)
            {
                c.Id = Id;
            }
            c.ClientId = ClientId;
            c.Status = Status;
            c.Created = Created;
            c.Generated = Generated;
            c.Downloaded = Downloaded;
            c.Confirmed = Confirmed;
            c.ErrMsg = ErrMsg;
            c.Size = Size;
            c.RowCount = RowCount;
            c.DBVersion = DBVersion;
            return c;
        }
    }
}
