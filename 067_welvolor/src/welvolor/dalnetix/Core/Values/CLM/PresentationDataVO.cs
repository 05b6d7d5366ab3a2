/*
 * Carries one piece of presentation data as a BaseVO: the presentation's Guid and version plus
 * string keys for group, frame, question, action and attribute.
 */
using TelsaVio.Core.Values;
using System;

namespace welvolor.dalnetix.Core.Values.CLM
{
    public class PresentationDataVO : BaseVO
    {
        public Guid PresentationId { get; set; }
        public string GroupKey { get; set; }
        public string FrameKey { get; set; }
        public string QuestionKey { get; set; }
        public string ActionType { get; set; }
        public int PresentationVersion { get; set; }
        public string AttributeName { get; set; }
        public string AttributeKey { get; set; }
        public string AttributeType { get; set; }

        /// <summary>
        /// Sets nothing, so every property starts at its type default: null strings, Guid.Empty and
        /// 0.
        /// </summary>
        public PresentationDataVO()
        { }
    }
}
