/*
 * Records that an item, identified by ItemId and the type number BeTypeNo, belongs to a sync
 * package. Id hides the base Id with a Guid that is new by default. Clone copies the three links
 * and keeps the source Id only when pCloneId is true; otherwise the copy keeps its
 * constructor-made Guid.
 */
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System;
namespace Welvolor.Dalnetix.AdminTool.VO.Sync
{
    [Serializable()]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("SyncPackageItem")]
    public class SyncPackageItemVO : AtVO
    {

        public SyncPackageItemVO()
        {
            Id = Guid.NewGuid();
        }

        public SyncPackageItemVO(Guid pId)
        {
            Id = pId;
        }


        public new Guid Id {set; get;}

        //Id
        [Synchronization]
        public Guid ItemId {set; get;}

        //Code
        [Synchronization]
        public Int32 BeTypeNo {set; get;}

        [Synchronization]
        public Guid PackageId {set; get;}

        public override AtVO Clone(Boolean pCloneId)
        {
            SyncPackageItemVO c = new SyncPackageItemVO();
            if (pCloneId)
            {
                c.Id = Id;
            }
            c.ItemId = ItemId;
            c.BeTypeNo = BeTypeNo;
            c.PackageId = PackageId;
            return c;
        }
    }
}
