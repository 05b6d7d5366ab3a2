/*
 * Links a package to a geo unit for a validity window given by the nullable ValidFrom and ValidTo.
 * Only Id carries the synchronization attribute. The two-argument Clone copies the relation and
 * lets the caller attach the copy to another package, and the AtVO override reuses it with the
 * current PackageId.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System.ComponentModel;

namespace Welvolor.Dalnetix.AdminTool.VO.Sync
{
    [Serializable()]
    public class SDPackageRelationVO : AtVO
    {
        public SDPackageRelationVO()
        {
        }
        public SDPackageRelationVO(int pId)
        {
            this.Id = pId;
        }


        [SynchronizationAttribute]
        public int Id {set; get;}

        //Id
        public int PackageId {set; get; }

        //Id
        public Guid GeoUnitId {set; get;}

        /// <summary>
        ///  Begining time of tree node validity
        /// </summary> 
        [Browsable(true)]
        public DateTime? ValidFrom { set; get; }

        /// <summary>
        /// Ending time of tree node validity
        /// </summary>
        [Browsable(true)]
        public DateTime? ValidTo { set; get; }

        public SDPackageRelationVO Clone(Boolean pCloneId, int pPackageId)
        {
            SDPackageRelationVO c = new SDPackageRelationVO();
            // When pCloneId is false the copy keeps the int default Id of 0, because the
            // parameterless constructor sets nothing.
            if (pCloneId)
            {
                c.Id = Id;
            }
            c.PackageId = pPackageId;
            c.GeoUnitId = GeoUnitId;
            c.ValidFrom = ValidFrom;
            c.ValidTo = ValidTo;
            return c;
        }

        public override AtVO Clone(Boolean pCloneId)
        {
            return Clone(pCloneId, PackageId);
        }
    }
}
