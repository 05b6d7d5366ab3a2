/*
 * Stores one CLM data value as a string, tied to the Activity it came from and to the
 * CLMDataDefinition describing it; the constructor sets the ClmData type number.
 */
using System;
using System.Xml.Serialization;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class CLMData : BaseObject
    {
        public CLMData()
        {
            BeTypeNumber = (int)BeTypes.ClmData;
        }

        public virtual Activity Activity { get; set; }

        public virtual CLMDataDefinition Definition { get; set; }

        public virtual int Run { get; set; }

        public virtual string Value { get; set; }
    }
}
