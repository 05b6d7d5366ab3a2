/*
 * Holds one item of an import job, with its job Id, status, data text, stats, script and attached
 * requests; Clone copies the item.
 */
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.RPE;

namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    // ELU_IMPORT_JOB_ITEM
    public class ImportJobItemVO
    {
        public int? Id { get; set; }

        public int JobId { get; set; }

        public ItemStatus Status { get; set; }

        /// <summary>
        /// XmlIgnore keeps Req out of what XmlSerializer writes and reads.
        /// </summary>
        [XmlIgnore]
        public List<Request> Req { get; set; }

        public string Data { get; set; }

        public string Stats { get; set; }

        public string Script { get; set; }

        public ImportJobItemVO()
        {

        }

        public ImportJobItemVO(int pId)
        {
            Id = pId;
        }

        /// <summary>
        /// A null Id becomes 0 in the clone. Req is copied into a new list that holds the same
        /// Request objects.
        /// </summary>
        public ImportJobItemVO Clone()
        {
            return new ImportJobItemVO(Id.HasValue ? Id.Value : 0)
            {
                JobId = this.JobId,
                Status = this.Status,
                Data = this.Data,
                Stats = this.Stats,
                Req = this.Req != null ? new List<Request>(this.Req) : null
            };
        }
    }
}
