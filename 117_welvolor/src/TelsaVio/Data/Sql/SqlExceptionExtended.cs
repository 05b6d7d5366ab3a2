/*
 * Pairs a SqlException with the text of the command that raised it.
 */
using System;
using Microsoft.Data.SqlClient;


namespace TelsaVio.Data.Sql
{
	public class SqlExceptionExtended : Exception
	{
		private SqlException _sqlException;
		private string _commandText;

		public SqlException GetSqlException
		{
			get { return _sqlException; }
		}

		public string CommandText
		{
			get { return _commandText; }
		}

		/// <summary>
		/// The base Exception gets no message and no inner exception, so the SqlException can only
		/// be reached through GetSqlException.
		/// </summary>
		public SqlExceptionExtended(SqlException pException, string pCommandText)
		{
			_sqlException = pException;
			_commandText = pCommandText;
		}
	}
}
