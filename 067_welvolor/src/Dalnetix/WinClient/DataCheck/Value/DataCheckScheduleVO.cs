/*
 * Data check schedule types and schedules. The type VO keeps the DataCheckScheduleType enum as its
 * name in TypeKey, a pair class couples a section with a schedule type, and the schedule VO holds
 * a name, type and schedule string.
 */
using System;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using System.Xml.Serialization;

namespace Dalnetix.WinClient.DataCheck.Value
{
    public class SectionSchedulePair 
    {
        public SectionType Section { get; set; }
        public DataCheckScheduleType ScheduleType { get; set; }
    }

    public class DataCheckScheduleTypeVO : TypeVO
    {
        public DataCheckScheduleTypeVO()
        {
        }

        public DataCheckScheduleTypeVO(Guid pId) : base()
        {
            this.Id = pId;
        }

        public override TypeGroup Group => TypeGroup.DataCheckScheduleType;
      
        /// <summary>
        /// XmlSerializer skips it; the value is carried by TypeKey.
        /// </summary>
        [XmlIgnore]
        public DataCheckScheduleType Type
        {
            get
            {
                // Enum.Parse is case-sensitive here and throws on a null or unknown TypeKey.
                return (DataCheckScheduleType)Enum.Parse(typeof(DataCheckScheduleType),this.TypeKey);
            }
            set
            {
                this.TypeKey = value.ToString();
            }
        }
    }

    public class DataCheckScheduleVO : BaseVO
    {
        public override string SyncName => "DataCheckSchedule";
        public string Name { get; set; }
        public DataCheckScheduleType Type { get; set; }
        public string Schedule { get; set; }
    }
}
