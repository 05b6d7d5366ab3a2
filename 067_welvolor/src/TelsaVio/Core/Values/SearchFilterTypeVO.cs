/*
 * Marks a type as a search filter through its fixed Group and reads TypeKey in two ways: IsGeneral
 * matches "GENERAL_FILTER", while SearchFilterType maps "ADMINISTRATIVE" to GENERAL_FILTER and
 * every other key, null included, to DEFAULT.
 */
namespace TelsaVio.Core.Values
{
    public class SearchFilterTypeVO : TypeVO
    {
        public SearchFilterTypeVO()
        {
        }

        public SearchFilterTypeVO(Guid pId)
        {
            Id = pId;
        }

        public override TypeGroup Group
        {
            get { return TypeGroup.SearchFilter; }
        }

        /// <summary>
        /// Calls Equals on TypeKey, so TypeKey must be non-null here.
        /// </summary>
        public bool IsGeneral { get { return TypeKey.Equals("GENERAL_FILTER"); } }

        public enum SearchFilterTypeEnum
        {
            DEFAULT = 0,
            GENERAL_FILTER = 1,
        }

        public SearchFilterTypeEnum SearchFilterType
        {
            get
            {
                if (TypeKey == "ADMINISTRATIVE")
                {
                    return SearchFilterTypeEnum.GENERAL_FILTER;
                }
                return SearchFilterTypeEnum.DEFAULT;
            }
        }
    }
}
