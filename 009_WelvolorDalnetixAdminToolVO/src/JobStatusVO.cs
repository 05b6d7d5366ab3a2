/*
 * Defines the job-status kind of type value and maps its TypeKey text onto a fixed enum. Group
 * always reports TypeGroup.JobStatus. Status parses the key each time it is read.
 */
using TelsaVio.Core.Values;
using System;
using System.Xml.Serialization;
using static Welvolor.Dalnetix.AdminTool.VO.JobStatusVO;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    [Serializable()]
    public class JobStatusVO : TelsaVio.Core.Values.TypeVO
    {
        //Query
        public override TypeGroup Group
        {
            get { return TypeGroup.JobStatus; }
        }

        //Extras
        [XmlIgnore]
        public StatusEnum Status
        {
            // Enum.Parse is case-sensitive and accepts member names or numeric text; "Completed"
            // or "3" both give Completed. A null or unmatched key throws.
            get { return (StatusEnum)Enum.Parse(typeof(StatusEnum), TypeKey); }
        }

        public enum StatusEnum
        {
            Unknown = 0,
            Waiting = 1,
            Generating = 2,
            Completed = 3,
            Released = 4,
            Archived = 5,
            Failed = 6,
            Downloaded = 7,
            Cancelled = 8,
            PreGeneration = 9,
            FailedNonActual = 10,
            CancelConfirmed = 11,
            DownloadFailed = 12,
            /// <summary>
            /// These three have no explicit value, so they continue from 12 and become 13, 14 and
            /// 15.
            /// </summary>
            New,
            DownloadExpired,
            CancelError
        }
    }
}
