/*
 * Declares G2NTemplatesDO, an empty data-access class deriving from BaseDO.
 */
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;

namespace TelsaVio.Data.Sql
{
	public class G2NTemplatesDO : BaseDO
    {
        public G2NTemplatesDO()
        {
        }
    }
}
