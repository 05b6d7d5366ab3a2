/*
 * Runs a SQL script, split into batches at lines that read GO, inside one transaction on the
 * supplied Connection. Each batch runs with the method chosen in the constructor: ExecuteNonQuery
 * adds to the row total, while ExecuteScalar and ExecuteDataset append a table to Results. Each
 * batch gets a SqlCommandResult with its text, success, error text and time; failures are
 * collected in ErrorList, and the run goes on unless StopOnError is set. The transaction is
 * committed at the end, or rolled back when TestOnly is set or when an error reaches the outer
 * catch.
 */
using System;
using TelsaVio.Communication.Messages.Server.Web.Synchronizer;
using System.Collections;
using System.IO;
using System.Text;
using Microsoft.Data.SqlClient;
using System.Data;

namespace TelsaVio.Data.Sql
{
	public class SqlCommandExecutorEx
	{
		#region private members...
		
		/// <summary>
		/// Applied to every batch when above zero; Execute doubles it each time it reopens a lost
		/// connection, and the doubled value stays for later batches and later calls.
		/// </summary>
		int _commandTimeout = 120;			// Default is 120 sec.

		Microsoft.Data.SqlClient.SqlConnection _connection;
		string _sqlfile;
		private ArrayList _errorList = new ArrayList();
		private bool _stopOnError = false;
		private bool _testOnly = false;
		
		/// <summary>
		/// Never cleared, so tables from every Execute call on this instance accumulate here.
		/// </summary>
		private DataSet _results = new DataSet();

		private SqlExecutionMethodEnum _executionMethod;
		#endregion

		#region public properties...

		public ArrayList ErrorList
		{
			get { return _errorList; }
			set { _errorList = value; }
		}
	
		public bool StopOnError
		{
			get { return _stopOnError; }
			set { _stopOnError = value; }
		}

		public string Sqlfile
		{
			get { return _sqlfile; }
			set { _sqlfile = value;}
		}
				
		public Microsoft.Data.SqlClient.SqlConnection Connection
		{
			get { return _connection; }
			set { _connection = value;}
		}

		public int CommandTimeout
		{
			get { return _commandTimeout; }
			set { _commandTimeout = value;}
		}
		
		public bool TestOnly
		{
			get { return _testOnly; }
			set { _testOnly = value;}
		}

		public DataSet Results
		{
			get { return _results; }
		}

		#endregion

		
		#region constructors...

		public SqlCommandExecutorEx()
		{
			_executionMethod = SqlExecutionMethodEnum.ExecuteNonQuery;
		}

		public SqlCommandExecutorEx(SqlExecutionMethodEnum pExecutionMethod)
		{
			_executionMethod = pExecutionMethod;
		}
		
			#endregion

		#region public methods...

		/// <summary>
		/// Reads the whole file at Sqlfile and runs it through Execute(string); throws
		/// FileNotFoundException when the path is null, empty or does not exist.
		/// </summary>
		public SqlExecutionResultEx Execute()
		{

			/* Make sure all properties were set.*/
			if (	(_sqlfile != null) 
				  & (_sqlfile != "") 
				  & (File.Exists(_sqlfile) == true)
				)
			{
				/* Open file */
				StreamReader sr = File.OpenText(_sqlfile);
				string command = sr.ReadToEnd();
				sr.Close();
				return this.Execute(command);
			}
			else
			{
				throw new FileNotFoundException("File containing the script was not found or was not specified!",_sqlfile);
			}
		}

		/// <summary>
		/// Connection must be set and closed on entry: Open and BeginTransaction run before the
		/// try, so their exceptions go straight to the caller and are not added to ErrorList.
		/// </summary>
		public SqlExecutionResultEx Execute(string pCommandText)
		{
			/* Create execution result object. */
			SqlExecutionResultEx executionResult = new SqlExecutionResultEx();
			ArrayList commandResults = new ArrayList();

			int i = 0;

			Microsoft.Data.SqlClient.SqlConnection connection = _connection;
			
			connection.Open();
			Microsoft.Data.SqlClient.SqlTransaction transaction = connection.BeginTransaction();

			string[] aryCheckOutKeywords = { "CREATE PROCEDURE ", 
										   "CREATE FUNCTION ",
										   "CREATE VIEW ",
										   "CREATE TABLE "
										};

			try
			{
				
				DataSet ds = new DataSet();
				Microsoft.Data.SqlClient.SqlCommand cmd = new Microsoft.Data.SqlClient.SqlCommand();

				cmd.CommandType = CommandType.Text;
				cmd.Connection = connection;
										
				string lineString = "";
				string commandString = "";
	
				StringReader reader = new StringReader(pCommandText);

				using (reader)
				{
					// Lines are gathered into commandString until a GO line or the end of the
					// text. For "SELECT 1\nGO\n\nSELECT 2" this gives two batches, "SELECT 1" and
					// "SELECT 2", each ending in Environment.NewLine, and the blank line is
					// dropped.
					do
					{

						lineString = reader.ReadLine();

						bool endOfScript = (lineString == null);
						if (endOfScript && commandString == "")
						{
							break;
						}
						/*----------------------------*/
						if (endOfScript || lineString.Trim().ToUpper().Equals("GO"))
						{
							DateTime startTime = DateTime.MinValue;

							// A GO with nothing before it, such as the second of two GO lines in a
							// row, runs nothing and adds no result.
							if (	(commandString != null)
								&&	(commandString != "")
								)
							{
								SqlCommandResult lastCommandResult = new SqlCommandResult();
								lastCommandResult.SetCommandText(commandString);
		
								cmd.CommandText = commandString;
								// At zero or below, the command keeps the SqlCommand default of 30
								// seconds.
								if (_commandTimeout > 0)
								{
									cmd.CommandTimeout = _commandTimeout;
								}
								try
								{
									/* In large numbers of executions the connection may expire
									   or fail, so before each batch its state is checked and, if
									   it is not open, it is closed and a new one is opened with
									   a doubled command timeout.
									*/								
									try
									{
										// Any exception from this check or reopen is swallowed by
										// the empty catch below, and the batch is then tried
										// anyway; the new connection replaces only the local
										// variable, not _connection.
										if (connection.State != ConnectionState.Open) /* Check if the connection is open */
										{
											connection.Close();  /* Close the Connection */
											_commandTimeout = _commandTimeout * 2;
											cmd.CommandTimeout = _commandTimeout;
											
											System.Threading.Thread.Sleep(5000); /* Wait a few seconds for the Server to stabilize. */
											connection = new Microsoft.Data.SqlClient.SqlConnection (connection.ConnectionString);
											connection.Open();	/* Open new connection */

											cmd.Connection = connection;
										}
									}
									catch
									{
									}
						
									cmd.Transaction = transaction;

									i++;
									startTime = DateTime.Now;

									switch (_executionMethod)
									{
										case SqlExecutionMethodEnum.ExecuteNonQuery :
																lastCommandResult.RowsAffected = cmd.ExecuteNonQuery();
																executionResult.RowsAffectedTotal += lastCommandResult.RowsAffected;
																break;
										case SqlExecutionMethodEnum.ExecuteScalar :
																DataTable data = new DataTable();
																data.Columns.Add();
																// The ExecuteScalar value is stored as the single
																// row of a one-column table.
																data.Rows.Add(cmd.ExecuteScalar());
																_results.Tables.Add(data);
																lastCommandResult.SetData(data);
																break;
										case SqlExecutionMethodEnum.ExecuteDataset :
																DataTable readerData = new DataTable();
																Microsoft.Data.SqlClient.SqlDataAdapter adapter = new Microsoft.Data.SqlClient.SqlDataAdapter(cmd);
																// Fill(DataTable) keeps only the first result set of
																// the batch.
																adapter.Fill(readerData);
																_results.Tables.Add(readerData);
																lastCommandResult.SetData(readerData);
																break;
									}

									lastCommandResult.Successful = true;
									
								}
								catch (Exception ex)
								{
									// The rethrow reaches the outer catch, which rolls back and
									// skips the remaining batches; the failing batch gets no
									// SqlCommandResult, and Execute still returns normally.
									if (this.StopOnError ==true)
										throw; 
					
									this.ErrorList.Add (ex);
									lastCommandResult.Successful = false;
									lastCommandResult.ErrorMessage += BuildErrorMessageFromException(ex);
									executionResult.ErrorOccured = true;
								}

								TimeSpan spentTime = DateTime.Now.Subtract(startTime);
								// The duration is stored as a time of day on 1 January 1900,
								// dropping whole days; 62.5 seconds becomes 1900-01-01
								// 00:01:02.500.
								lastCommandResult.ExecutionTime = new DateTime(1900, 1, 1, spentTime.Hours, spentTime.Minutes, spentTime.Seconds, spentTime.Milliseconds);
								executionResult.AddExecutionTime(lastCommandResult.ExecutionTime);

								commandResults.Add(lastCommandResult);

								commandString = "";
							}
						}
						else
						{
							//ignore blank lines
							if (lineString.Length == 0 || lineString.Equals("\r\n"))
							{
								continue;
							}
							
							commandString += lineString + Environment.NewLine;
						}
					}
					while (lineString != null);
				}
				

				// TestOnly rolls back even when every batch succeeded, so the script's changes are
				// not kept.
				if (this._testOnly)
					transaction.Rollback();
				else
					transaction.Commit();

			}
			catch(Exception ex)
			{
				this.ErrorList.Add (ex);
				
				transaction.Rollback(); 
					
				executionResult.CustomErrorMessage += BuildErrorMessageFromException(ex);
				executionResult.ErrorOccured = true;
			}
			finally
			{
				// Closes the connection used last, which is the replacement if one was opened.
				connection.Close(); 
			}
			
			executionResult.CommandResults = (SqlCommandResult[])commandResults.ToArray(typeof(SqlCommandResult)); 

			return executionResult;
		}

		#endregion

		#region private methods...

		private string BuildErrorMessageFromException(Exception pEx)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("Exception chain:" + Environment.NewLine);
			// Inner exceptions are written first, then their wrappers: for A wrapping B, the text
			// holds B's block and then A's.
			AppendException(pEx, builder);
			return builder.ToString();
		}

		// Appends the data from the supplied exception to the specified StringBuilder
		private void AppendException(Exception exc, StringBuilder sb)
		{
			// Recursively walk up the inner exceptions first
			if (exc.InnerException != null)
				AppendException(exc.InnerException, sb);

			// Now add this exception's details
			sb.Append(Environment.NewLine);
			sb.Append(exc.Message + Environment.NewLine);

			// Source is left out when null or empty, while the stack trace line is always written,
			// even when StackTrace is null.
			if ((exc.Source != null) && (exc.Source != ""))	sb.Append("Source: " + exc.Source + Environment.NewLine);
			if (exc.TargetSite != null) sb.Append("Target Site: " + exc.TargetSite.ToString() + Environment.NewLine);
			sb.Append("Stack Trace: " + exc.StackTrace + Environment.NewLine);
		}

		#endregion
	}
}
