using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// A named file attached to a user; the content is kept as binary data under BinaryDataId.
    /// </summary>
    public class UserAttachmentVO : BaseVO
    {
        public UserVO User { get; set; }
        public Guid BinaryDataId { get; set; }
        public string Name { get; set; }

        public UserAttachmentVO() : base() { }
        public UserAttachmentVO(Guid pId) : base(pId) { }
    }
}
