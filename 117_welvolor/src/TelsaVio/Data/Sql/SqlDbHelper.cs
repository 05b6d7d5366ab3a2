/*
 * Attaches or drops a SQL Server database by splicing quoted names into T-SQL and running it on a
 * new connection. Both methods return true on success and report failure only by throwing.
 */
using System;
using System.Data;
using System.IO;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql
{
	public class SqlDbHelper
	{
		public static bool AttachDatabase(string cnnStr, string dbName, string mdfFile)
		{
			var cnn = new SqlConnection(cnnStr);
			try
			{

				// Only the data file is named, and FOR ATTACH_REBUILD_LOG creates a new log for
				// it. The logical file name comes from the file name without its extension, so
				// Shop.mdf gives [Shop].
				var sql = $"Create Database {QuoteName(dbName)} On ( NAME = {QuoteName(Path.GetFileNameWithoutExtension(mdfFile))}, FILENAME = '{QuoteLiteral(mdfFile)}') For Attach_rebuild_log";

				var cmd = new SqlCommand(sql, cnn) {CommandType = CommandType.Text};
				cnn.Open();
				cmd.ExecuteNonQuery();
			}
			finally
			{
				if (cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}
			return true;
		}

		public static bool DropDatabase(string pCnnStringMaster, string pDbName)
		{
			// The existence check turns a missing database into a no-op instead of an error.
			string sql = $"IF EXISTS ( SELECT name FROM master.dbo.sysdatabases WHERE name = N'{QuoteLiteral(pDbName)}') DROP DATABASE {QuoteName(pDbName)}";

			var cnn = new SqlConnection(pCnnStringMaster);
			var cmd = new SqlCommand(sql, cnn) {CommandType = CommandType.Text};

			try
			{
				cnn.Open();
				cmd.ExecuteNonQuery();
			}
			finally
			{
				if (cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}
			return true;
		}

		private static string QuoteName(string name)
		{
			// Doubling ] keeps the name inside one bracket pair, so a]b becomes [a]]b]. A null
			// name gives [] because concatenating null adds nothing.
			return "[" + name?.Replace("]", "]]") + "]";
		}

		private static string QuoteLiteral(string value)
		{
			return value?.Replace("'", "''");
		}
	}
}
