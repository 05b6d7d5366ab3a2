/*
 * Describes one synchronization client: who uses it (login, user, org unit, position, full name),
 * whether sync and download are enabled for general and sales data, the latest sync and package
 * timestamps, queue counters, machine identifiers, date windows, a profile id, and client and
 * database versions. The Id lives in the BEVO base and is a new Guid unless one is passed in.
 * Clone builds a copy through the parameterless constructor, so the copy gets a fresh Guid unless
 * pCloneId asks for the source's Id.
 */
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;
namespace Welvolor.Dalnetix.AdminTool.VO.Sync
{
    [Serializable()]
    public class SyncClientVO : BEVO
    {
        public SyncClientVO()
        {
            // Each default-constructed client gets a unique Id. This is also the Id that a Clone
            // keeps when pCloneId is false.
            base.Id = Guid.NewGuid();
        }
        public SyncClientVO(Guid pId)
        {
            base.Id = pId;
        }
        public String OrgUnitName {set; get;}

        public String Position { set; get; }
        public String FullName { set; get; }

        public String Login {set; get;}

        public Guid UserId {set; get;}

        public Boolean EnableSync {set; get;}

        public DateTime? LastSyncExecutedDate {set; get;}

        public DateTime? LastSyncConfirmedDate {set; get;}

        public String SyncMethod {set; get;}

        public DateTime? LastPackageGenerated {set; get;}

        public DateTime? LastPackageConfirmed {set; get;}

        public int WaitingSyncPackageCount {set; get;}

        public int LastPackageSeqNo {set; get;}

        public int ChunkSize {set; get;}
        public String MacAddress { set; get; }

        public String DiskSerialNo { set; get; }

        public Boolean EnableDownload { set; get; }

        public Boolean SalesDataEnableSync { set; get; }

        public Boolean SalesDataEnableDownload { set; get; }

        public DateTime? SalesDataLastGenerated { set; get; }

        public DateTime? SalesDataLastConfirmed { set; get; }

        public DateTime? SyncFrom { set; get; }

        public DateTime? SyncTo { set; get; }

        public Int64 SyncProfileId { set; get; }

        public DateTime? SalesDataSyncFrom { set; get; }

        public String Flag { set; get; }

        public DateTime? PARAM_FROM_DATE {set; get;} 

        /// <summary>
        /// AddDate2 sits beside the AddDate used in Clone, and SyncUserScriptVO reads this one for
        /// its own AddDate.
        /// </summary>
        public DateTime? AddDate2 
        {
            get;
            set;
        }

        public String ClientVersion { get; set; }

        public String DbVersion { get; set; }

        /// <summary>
        /// The copy's strings and nullable values hold the same values as the source. Strings are
        /// immutable, so later edits to either object do not reach the other.
        /// </summary>
        public override AtVO Clone(Boolean pCloneId){
             SyncClientVO c = new SyncClientVO();
             if (pCloneId)
             {
                 c.Id = Id;
             }
            c.Login = Login;
            c.UserId = UserId;
            c.EnableSync = EnableSync;
            c.LastSyncExecutedDate = LastSyncExecutedDate;
            c.LastSyncConfirmedDate = LastSyncConfirmedDate;
            c.SyncMethod = SyncMethod; 
            c.LastPackageGenerated = LastPackageGenerated;
            c.LastPackageConfirmed = LastPackageConfirmed;
            c.WaitingSyncPackageCount = WaitingSyncPackageCount;
            c.LastPackageSeqNo = LastPackageSeqNo;
            c.ChunkSize = ChunkSize;
            c.MacAddress = MacAddress;
            c.DiskSerialNo = DiskSerialNo;
            c.EnableDownload = EnableDownload;
            c.SalesDataEnableSync = SalesDataEnableSync;
            c.SalesDataEnableDownload = SalesDataEnableDownload;
            c.SalesDataLastGenerated = SalesDataLastGenerated;
            c.SalesDataLastConfirmed = SalesDataLastConfirmed;
            c.SyncFrom = SyncFrom;
            c.SyncTo = SyncTo;
            c.SyncProfileId = SyncProfileId;
            c.SalesDataSyncFrom = SalesDataSyncFrom;
            // AddDate is not declared in this class, so it comes from the base type; it is copied
            // like the local fields.
            c.AddDate = AddDate;
            c.OrgUnitName = OrgUnitName; 
            c.Position = Position;
            c.FullName = FullName;
            c.Flag = Flag;
            c.PARAM_FROM_DATE = PARAM_FROM_DATE;
            c.ClientVersion = ClientVersion;
            c.DbVersion = DbVersion;
            return c;
        }
    }
}
