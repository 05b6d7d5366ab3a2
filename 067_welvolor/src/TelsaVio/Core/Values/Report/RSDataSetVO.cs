/*
 * Pairs a report data-set name with its query definition. Query stays null until a caller sets it.
 */
using welvolor.dalnetix.Core.Values.SearchObjects;

namespace TelsaVio.Core.Values.Report
{
    public class RSDataSetVO
    {
        private string _name = "";

        public string Name { get { return _name; } set { _name = value; } }
        public RSDataSetQueryVO Query
        {
            get
            {
                return _query;
            }
            set
            {
                _query = value;
            }
        }
        RSDataSetQueryVO _query;
    }
}
