/*
 * Business object for search config types, a group of the shared TypeBO lists. It holds its own
 * value object and passes TypeGroup.SearchConfig to the base list and find methods.
 */
using System.Collections;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Data.Sql.SearchConfig;

namespace welvolor.dalnetix.Core.Objects.SearchConfig
{
    public class SearchConfigTypeBO : TypeBO, IBusinessObject
    {
        private SearchConfigTypeVO _vo = new SearchConfigTypeVO();

        public SearchConfigTypeBO()
        {
        }

        public SearchConfigTypeBO(SearchConfigTypeVO pVO)
        {
            // A null argument gives an empty type, so _vo is never null after construction.
            _vo = (null != pVO) ? pVO : new SearchConfigTypeVO();
        }

        public new SearchConfigTypeVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public ArrayList getList()
        {
            return getList(TypeVO.TypeGroup.SearchConfig);
        }


        public bool find()
        {
            // Looks up the current Values within the SearchConfig group only.
            return find(Values, TypeVO.TypeGroup.SearchConfig);
        }

        public static SearchConfigTypeVO getItemByKey(string key)
        {            
            // A throwaway instance fetches the whole SearchConfig type list on every call before
            // the key lookup; the match is cast to SearchConfigTypeVO.
            return (SearchConfigTypeVO)getItemByKey(new SearchConfigTypeBO().getList(), key);        
        }

    }
}
