/*
 * Describes a specialization with a name, a key, three free id strings and a sort order. Its
 * DisplayName is the name, and the name is marked for value-object comparison.
 */
namespace TelsaVio.Core.Values
{
    public class SpecializationVO : BaseVO
    {
        private int _sorder;
        /// <summary>
        /// All string fields start empty rather than null.
        /// </summary>
        private string _name = "";
        private string _key = "";
        private string _idNo1 = "";
        private string _idNo2 = "";
        private string _idNo3 = "";

        public SpecializationVO()
        {
        }

        public SpecializationVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Always reports 1001 and discards any assigned value, so every instance of this class
        /// carries the same number.
        /// </summary>
        public override int BeTypeNumber
        {
            get
            {
                return 1001;
            }

            set
            {
            }
        }

        [IncludeInVOCompare]
        public string SpecializationName
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string IdNo1
        {
            get { return _idNo1; }
            set { _idNo1 = value; }
        }

        public string IdNo2
        {
            get { return _idNo2; }
            set { _idNo2 = value; }
        }

        public string IdNo3
        {
            get { return _idNo3; }
            set { _idNo3 = value; }
        }

        public int SortOrder
        {
            get { return _sorder; }
            set { _sorder = value; }
        }

        public override string DisplayName
        {
            get
            {
                return _name;
            }
        }
    }
}
