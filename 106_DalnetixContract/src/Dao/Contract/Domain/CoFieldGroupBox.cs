/*
 * Link entity that places one CoField in one CoGroupBox and keeps its own Sorder value for that
 * placement.
 */
using Dalnetix.Core.Domain;

namespace Dalnetix.Contract.Dao.Contract.Domain
{
    public class CoFieldGroupBox : BaseObject
    {
        public CoFieldGroupBox()
        {
            BeTypeNumber = 3116;
        }

        public virtual CoField Field { get; set; }

        public virtual CoGroupBox GroupBox { get; set; }

        public virtual int Sorder { get; set; }
    }
}
