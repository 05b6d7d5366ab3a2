using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace Dalnetix.Common.Dao.Contract
{
	/// <summary>
	/// Runs raw SQL text; values go in through the parameters dictionary, never concatenated into
	/// sql.
	/// </summary>
	public interface ISQLRunnerDao
    {
		/// <summary>
		/// Executes a select type query and returns a datatable of the results
		/// </summary>
		DataTable ExecuteDataTable(string sql, Dictionary<string, object> parameters, int commandTimeout = -1);

		/// <summary>
		/// Executes a query and returns a list of the results
		/// </summary>
		IList ExcecuteList(string sql, Dictionary<string, object> parameters = null);
		
		/// <summary>
		/// Executes a query and returns a list of the results
		/// </summary>
		Task<IList> ExcecuteListAsync(string sql, Dictionary<string, object> parameters = null);
		
		/// <summary>
		/// Executes a non select type query
		/// </summary>
		/// <param name="sql">The query to be executed</param>
		object[] Execute(string sql, Dictionary<string, object> parameters);

	    /// <summary>
	    /// Returns the first column of the first row.
	    /// </summary>
	    object ExecuteScalar(string sql, Dictionary<string, object> parameters = null);
		/// <summary>
		/// Each parameter carries its explicit type together with its value.
		/// </summary>
		IList<T> ToList<T>(string sql, Dictionary<string, System.Tuple<System.Type, object>> parameters);
    }
}
