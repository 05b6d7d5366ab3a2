/*
 * Places a contract group box for a contract type and state right, with grid row, column and
 * spans, an edit flag and a first column width. Identity is the Id alone: two instances with the
 * same Id are equal and share a hash code.
 */
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;
using TelsaVio.Core.Values.Finance.Contract;
using System;

namespace welvolor.dalnetix.Core.Values.Finance.Contract
{
    public class CoGroupboxVisibilityVO : BaseVO
    {
        private StateRightVO _stateRight;
        private Int32 _firstColAbsWidth;

        public CoGroupboxVisibilityVO()
            : base()
        {
        }

        public CoGroupboxVisibilityVO(Guid pId)
            : this()
        {
            Id = pId;
        }

        public Boolean EnableEdit { get; set; }

        public CoTypeVO ContractType { get; set; }

        public StateRightVO StateRight
        {
            get { return _stateRight; }
            set { _stateRight = value; }
        }

        public Int32 FirstColAbsWidth
        {
            get { return _firstColAbsWidth; }
            set { _firstColAbsWidth = value; }
        }

        public CoGroupboxVO CoGroupbox { get; set; }

        public Int32 Row { get; set; }

        public Int32 Column { get; set; }

        public Int32 RowSpan { get; set; }

        public Int32 ColumnSpan { get; set; }

        public Boolean Equals(CoGroupboxVisibilityVO other)
        {
            if (Id == other.Id)
                return true;
            else
                return false;
        }

        /// <summary>
        /// A null argument is handed to the base Equals, any object of another type is unequal, and
        /// otherwise the typed overload compares Ids.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return base.Equals(obj);

            if (!(obj is CoGroupboxVisibilityVO))
                return false;

            return Equals(obj as CoGroupboxVisibilityVO);
        }

        /// <summary>
        /// Hashes only Id to match Equals, so a HashSet keeps one instance per Id even when layout
        /// fields differ.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
