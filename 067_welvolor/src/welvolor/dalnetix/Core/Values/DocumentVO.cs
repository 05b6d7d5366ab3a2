/*
 * Value object for a stored document: a name, a file name, its SectionType and the Guid of its
 * binary data, with constructors forwarding to BaseVO.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class DocumentVO : BaseVO
    {
        public DocumentVO()
            : base()
        {

        }

        public DocumentVO(Guid pId)
            : base(pId)
        {

        }

        public string Name { get; set; }
        public Guid BinaryDataId { get; set; }
        public SectionType Section { get; set; }
        public string FileName { get; set; }
    }
}
