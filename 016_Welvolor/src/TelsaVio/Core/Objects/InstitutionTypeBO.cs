using System.Collections;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects
{
    /// <summary> Representation of internal business object </summary>
    public class InstitutionTypeBO : TypeBO, IBusinessObject
    {
        private InstitutionTypeVO _vo = new InstitutionTypeVO();


        /// <summary> Create Business object with new Value object </summary>
        public InstitutionTypeBO()
            : base()
        {
        }

        /// <summary> Create Business object with specific Value object </summary>
        public InstitutionTypeBO(InstitutionTypeVO pVO)
        {
            _vo = pVO == null ? new InstitutionTypeVO() : pVO;
        }

        /// <summary> Value object providing object field access </summary>
        public InstitutionTypeVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public bool IsPharmacy
        {
            get { return _vo.IsPharmacy; }
        }

        public ArrayList getList()
        {
            // Lists only the types of the institutions group.
            return getList(TypeVO.TypeGroup.Institutions);
        }

        public static System.Guid[] mapListIdsToArray(ArrayList pList)
        {
            // The array has one slot per list entry, in list order. Every entry must be an
            // InstitutionTypeVO, or the cast in foreach throws.
            var tmp = new System.Guid[pList.Count];
            var i = 0;
            foreach (InstitutionTypeVO institutionType in pList)
            {
                tmp[i] = institutionType.Id;
                i++;
            }

            return tmp;
        }
    }
}
