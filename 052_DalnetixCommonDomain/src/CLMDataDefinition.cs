/*
 * Describes one kind of CLM data item by its group, frame, question and data keys, action type,
 * data type and version, and belongs to a CLMPresentation. CLMData rows point back to it.
 */
using System;
using System.Xml.Serialization;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class CLMDataDefinition : BaseObject
    {
        public CLMDataDefinition()
        {
            BeTypeNumber = (int)BeTypes.ClmDataDefinition;
        }

        public virtual string GroupKey { get; set; }
        public virtual string FrameKey { get; set; }
        public virtual string ActionType { get; set; }
        public virtual string QuestionKey { get; set; }
        public virtual string Name { get; set; }
        /// <summary>
        /// Free text only; the matching CLMData.Value is always held as a string, whatever this
        /// says.
        /// </summary>
        public virtual string DataType { get; set; }
        public virtual string DataKey { get; set; }
        public virtual int Version { get; set; }
        public virtual CLMPresentation Presentation { get; set; }
    }
}
