/*
 * A data check run: user, section, client id, schedule type, items and a calculated status, with
 * parameters kept both as a dictionary and as a serialized string. Replacing the dictionary clears
 * the serialized string so an old serialized form is not kept, but changes inside the same
 * dictionary do not clear it. The Dto classes give a flat text form with parameters as key/value
 * pairs.
 */
using System;
using TelsaVio.Core.Values;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;
using System.Xml.Serialization;

namespace Dalnetix.WinClient.DataCheck.Value
{
    /// <summary>
    /// Windows Client 
    /// </summary>
    public class DataCheckRunVO : BaseVO
    {
        public override string SyncName => "DataCheckRun";

        public UserVO User { get; set; }

        private Dictionary<string, object> _actualParameters;

        public Dictionary<string, object> ActualParameters
        {
            get => _actualParameters;
            set
            {
                // Assigning the same instance returns early and keeps SerializedParameters.
                if (_actualParameters == value) return;
                this.SerializedParameters = null;
                _actualParameters = value;
            }
        }

        /// <summary>
        /// XmlSerializer skips this property.
        /// </summary>
        [XmlIgnore] public string SerializedParameters { get; set; }

        public SectionType Section { get; set; }
        public Guid SyncClientId { get; set; }



        public List<DataCheckRunItemVO> Items { get; set; }

        public DataCheckStatus CalculatedStatus { get; set; }

        public DataCheckScheduleType ScheduleType { get; set; }
    }

    public class DataCheckRunDto
    {
        public Guid Id { get; set; }
        public Guid ClientId { get; set; }
        public string Section { get; set; }
        public string Schedule { get; set; }
        public DateTime AddDate { get; set; }
        public List<DataCheckRunParamDto> Parameters { get; set; }
        public string UserName { get; set; }
        public string OrgUnitNames { get; set; }
        public string CalculatedStatus { get; set; }
    }

    public class DataCheckRunParamDto
    {
        public string Key { get; set; }
        public string Value { get; set; }

        public DataCheckRunParamDto()
        {
        }

        public DataCheckRunParamDto(string Key, string Value)
        {
            this.Key = Key;
            this.Value = Value;
        }
    }
}
