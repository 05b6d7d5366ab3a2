using System.Collections.Generic;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Dashboard.Service.Contract;

namespace Dalnetix.Dashboard.Service.Providers
{
    /// <summary>
    /// Runs Sql through the SQL runner with the parameters GetParams builds from the request
    /// context and returns the rows as a DataTable.
    /// </summary>
    public abstract class BaseSqlDataProvider : IDataProvider, IParamProvider
    {
        public ISQLRunnerDao SQLRunnerDao { get; set; }

        public string Sql { get; set; }

        public List<string> SupportedExternalParameters { get; set; } = new List<string>();

        /// <summary>
        /// A copy of the context values; a null context gives no parameters.
        /// </summary>
        public virtual Dictionary<string, object> GetParams(IDictionary<string, object> ctx)
        {
            return ctx == null ? new Dictionary<string, object>() : new Dictionary<string, object>(ctx);
        }

        public virtual object GetData(IDictionary<string, object> ctx)
        {
            return SQLRunnerDao.ExecuteDataTable(Sql, GetParams(ctx));
        }
    }
}
