/*
 * Data contract for one processed file: id, name, status, start and optional end date, add and
 * change audit fields, file type, a message and a row count. Only members marked DataMember are
 * written by DataContractSerializer.
 */
using System;
using System.Runtime.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.DataProcess
{
    [DataContract]
    public class ProcessFile
    {
        #region Properties (13) 

        [DataMember]
        public virtual int Id { get; set; }

        [DataMember]
        public virtual string Filename { get; set; }

        [DataMember]
        public virtual ProcessStatus Status { get; set; }

        [DataMember]
        public virtual DateTime DateStart { get; set; }

        [DataMember]
        public virtual DateTime? DateEnd { get; set; }

        [DataMember]
        public virtual DateTime AddDate { get; set; }

        /// <summary>
        /// Has no DataMember, so DataContractSerializer leaves AddUser out while ChangeUser is
        /// included.
        /// </summary>
        public virtual string AddUser { get; set; }

        [DataMember]
        public virtual DateTime ChangeDate { get; set; }

        [DataMember]
        public virtual string ChangeUser { get; set; }

        [DataMember]
        public virtual ProcessFileType FileType { get; set; }

        [DataMember]
        public virtual string ProcessMessage { get; set; }

        [DataMember]
        public virtual int RowCount { get; set; }

        /// <summary>
        /// Not a DataMember and not virtual, so the raw bytes are left out of contract
        /// serialization.
        /// </summary>
        public byte[] Content { get; set; }
        #endregion Properties 

    }
}
