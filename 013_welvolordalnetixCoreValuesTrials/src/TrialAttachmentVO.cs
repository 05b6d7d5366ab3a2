/*
 * Describes a file attached to a trial by name, extension, size and an ordering number. The file
 * content is referenced through BinaryDataId rather than stored here.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public class TrialAttachmentVO : BaseVO
    {
        public TrialAttachmentVO()
        {
            Id = Guid.NewGuid();
        }
        public TrialAttachmentVO(Guid pId)
        {
            Id = pId;
        }

        public TrialVO Trial { get; set; }
        public string Name { get; set; }
        public string Ext { get; set; }
        public long Size { get; set; }
        public int Order { get; set; }
        public Guid BinaryDataId { get; set; }
    }
}
