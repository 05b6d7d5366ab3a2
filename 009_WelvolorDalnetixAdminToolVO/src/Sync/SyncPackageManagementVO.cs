/*
 * Holds a sync package for management screens: status, record count, size, database version,
 * lifecycle timestamps, sequence number, owning client, type, stats, highest processed id, a
 * backup flag, request details, and the script as bytes and text with its download IP. Id defaults
 * to a new Guid. Clone copies the listed fields one by one into a fresh instance.
 */
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;
namespace Welvolor.Dalnetix.AdminTool.VO.Sync
{
    [Serializable()]
    public class SyncPackageManagementVO : AtVO
    {

        public SyncPackageManagementVO()
        {
            Id = Guid.NewGuid();
        }

        public SyncPackageManagementVO(Guid pId)
        {
            Id = pId;
        }
        /// <summary>
        /// The new modifier gives this type its own Guid Id, separate from the base type's Id. Code
        /// that reaches the object through the base type sees the base Id instead.
        /// </summary>
        public new Guid Id { set; get; }
        public string Status {set; get;}
        public int RecordCount {set; get;}
        public int Size {set; get;}
        public string DBVersion {set; get;}

    public DateTime? Created {set; get;}

    public DateTime? Generated {set; get;}

    public DateTime? Downloaded {set; get;}

    public DateTime? Confirmed {set; get;}

    public int SequenceNo {set; get;}


    public Guid SyncClientId {set; get;}

    public String Type {set; get;}

    public String Stats {set; get;}

    public Int64 MaxProcessedId {set; get;}

    public Boolean BackupComplete {set; get;}

    public DateTime? MAX_LASTCHANGE_PROCESSED_9505 {set; get;}

    public DateTime? DATE_REQUESTED_9505 {set; get;}

    public String REQUESTEDHOST_9505 {set; get;}

    public byte [] Script {set; get;}
    public string ScriptText { set; get; }
    public string DownloadIp { set; get; }
        public override AtVO Clone(Boolean pCloneId)
        {
            SyncPackageManagementVO c = new SyncPackageManagementVO();
            if (pCloneId)
            {
                c.Id = Id;
            }
            c.Status = Status;
            c.RecordCount = RecordCount;
            c.Size = Size;
            c.DBVersion = DBVersion;
            c.Created = Created;
            c.Generated = Generated;
            c.Downloaded = Downloaded;
            c.Confirmed = Confirmed;
            c.SequenceNo = SequenceNo;
            c.SyncClientId = SyncClientId;
            c.Type = Type;
            c.Stats = Stats;
            c.MaxProcessedId = MaxProcessedId;
            c.BackupComplete = BackupComplete;
            // Script is copied by reference, so both objects share one byte array.
            c.Script = Script;
            c.ScriptText = ScriptText;
            c.DownloadIp = DownloadIp;
            return c;
        }
    }
}
