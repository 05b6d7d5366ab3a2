/*
 * Mapped rule that ties a group box to a CoType and a StateRight. It adds an editable flag and a
 * placement given by Row, RowSpan, Column and ColumnSpan.
 */
using Dalnetix.Core.Domain;
using Dalnetix.StateMachine.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.Contract.Dao.Contract.Domain
{
    public class CoGroupBoxVisibility : BaseObject
    {
        public CoGroupBoxVisibility()
        {
            BeTypeNumber = 3113;
        }

        public virtual StateRight StateRight { get; set; }

        public virtual CoGroupBox GroupBox { get; set; }

        public virtual DramerexType CoType { get; set; }

        public virtual bool IsEditable { get; set; }

        public virtual int Row { get; set; }

        public virtual int RowSpan { get; set; }

        public virtual int Column { get; set; }

        public virtual int ColumnSpan { get; set; }
    }
}
