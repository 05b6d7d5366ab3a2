/*
 * Holds one status-history entry for a job: the job, the status it moved to, when, by whom, and an
 * optional message.
 */
using System;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    [Serializable]
    public class JobStatusHistoryVO : _BaseVO
    {
        public Int32? Id { get; set; }
        public JobVO Job { get; set; }
        public JobStatusVO JobStatus { get; set; }

        [XmlIgnore]
        public string JobStatusName
        {
            get
            {
                // Null-conditional, so an entry without a status yields null instead of throwing;
                // XmlIgnore keeps this derived value out of XML output.
                return JobStatus?.TypeName;
            }
        }

        public DateTime? AddDate { get; set; }
        public UserVO AddUser { get; set; }
        public String Message { get; set; }

        public JobStatusHistoryVO()
            : base()
        {
        }

        public JobStatusHistoryVO(Int32? pId)
            : base()
        {
            Id = pId;
        }
    }
}
