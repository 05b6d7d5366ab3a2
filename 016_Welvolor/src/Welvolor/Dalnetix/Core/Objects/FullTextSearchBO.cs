using System.Data;

using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects {
    public class FullTextSearchBO {
        /**
         * Vrati vyhledane odkazy pro zadany vyraz - pro call center
         */
        public static DataSet FullTextSearchForCallCenter(string expr) {
            return FullTextSearchDO.Instance.FullTextSearchForCallCenter(expr);
        }
    }
}
