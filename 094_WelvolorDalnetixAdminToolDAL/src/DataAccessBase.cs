/*
 * Base class for the data-access classes: it builds SQL Server connections, stored-procedure
 * commands and parameters, all through SqlClientFactory. Connection strings are resolved by name
 * through DataAccessHelper, and the parameterless overloads use CONNECTION_NAME. Commands and
 * connections are returned unopened, and the caller opens and disposes them; GetTransaction is the
 * one method that opens its connection. The class also checks whether a reader has a column and
 * converts integer time codes to TimeSpan.
 */
using System;
using System.Data;

using Microsoft.Data.SqlClient;
using System.Data.Common;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    /// <summary>
    /// Classe base para acesso a base de dados. Todas classes DAO herdam esta classe. 
    /// Só gere as ligações quando for utilizada - "Lazy".
    /// </summary>
    public class DataAccessBase
    {
        #region Constants

        /// <summary>
        /// Logical connection name used by the parameterless GetConnection; DataAccessHelper
        /// resolves this name to the configuration entry "Default" before it tries the name itself.
        /// </summary>
        internal const string CONNECTION_NAME = "SqlConnection";

        #endregion

        #region Constructors

        /// <summary>
        /// Construtor da classe base
        /// </summary>
        protected DataAccessBase()
        {

        }

        #endregion

        #region Funções públicas

        /// <summary>
        /// Este método é sobrecarregado pois é necessário ter 2 opções de ligações (Principal e Credenciais) 
        /// na mesma aplicação
        /// </summary>
        /// <returns></returns>
        protected DbConnection GetConnection()
        {
            // Returns a new, unopened connection for CONNECTION_NAME; the caller must open it and
            // dispose it.
            string connName = CONNECTION_NAME;

            return GetConnection(connName);
        }

        #endregion

        #region Funções privadas/protegidas/internas

        private DbConnection GetConnection(string connName)
        {
            return DataAccessHelper.GetConnectionByName(connName, DbFactory);
        }

        /// <summary>
        /// SqlClientFactory.Instance, so the parameters it creates are SqlParameter objects and the
        /// casts in CreateDbParameter hold.
        /// </summary>
        protected static DbProviderFactory DbFactory
        {
            get { return SqlClientFactory.Instance; }
        }
        protected SqlParameter CreateDbParameter(string name, object value)
        {
            SqlParameter sqlParameter = (SqlParameter)DbFactory.CreateParameter();
            sqlParameter.ParameterName = name;
            // A null value becomes DBNull.Value so it is sent as SQL NULL; a parameter whose Value
            // is null counts as not supplied.
            sqlParameter.Value = value ?? DBNull.Value;
            return sqlParameter;
        }

        protected SqlParameter CreateDbParameter(string name, object value, DbType dbType)
        {
            SqlParameter sqlParameter = (SqlParameter)DbFactory.CreateParameter();
            sqlParameter.ParameterName = name;
            sqlParameter.Value = value ?? DBNull.Value;
            sqlParameter.DbType = dbType;
            return sqlParameter;
        }

        protected SqlParameter CreateDbParameter(string name, object value, DbType dbType, ParameterDirection direction)
        {
            SqlParameter sqlParameter = (SqlParameter)DbFactory.CreateParameter();
            sqlParameter.ParameterName = name;
            sqlParameter.Value = value ?? DBNull.Value;
            sqlParameter.DbType = dbType;
            sqlParameter.Direction = direction;
            return sqlParameter;
        }

        /// <summary>
        /// Scans the reader's schema table and compares the first field of each schema row with
        /// pColumnName using case-sensitive string equality. Any exception, such as a reader
        /// without schema information, yields false.
        /// </summary>
        protected bool hasColumn(DbDataReader pReader, string pColumnName)
        {
            try
            {
                for (int count = pReader.GetSchemaTable().Rows.Count, i = 0; i < count; i++)
                {
                    if (pReader.GetSchemaTable().Rows[i].ItemArray[0].ToString() == pColumnName)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Cria nova instância de Command associada à Stored Procedure e à ligação (Connection)
        /// </summary>
        /// <param name="spName"></param>
        /// <returns></returns>
        protected virtual DbCommand GetCommand(string spName)
        {
            // The connection is not opened here; the caller opens it before executing and disposes
            // it afterwards.
            DbConnection connection = GetConnection();

            DbCommand command = DbFactory.CreateCommand();
            command.Connection = connection;
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = spName;

            return command;
        }
        /// <summary>
        /// Cria nova instância de Command associada à Stored Procedure e à ligação (Connection)
        /// </summary>
        /// <param name="spName"></param>
        /// <param name="connName"></param>
        /// <returns></returns>
        protected virtual DbCommand GetCommand(string spName, string connName)
        {
            DbConnection connection = GetConnection(connName);

            DbCommand command = DbFactory.CreateCommand();
            command.Connection = connection;
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = spName;

            return command;
        }

        public virtual DbTransaction GetTransaction()
        {
            // Unlike GetCommand, this opens the connection, and it stays open for the transaction;
            // the caller reaches it through the transaction's Connection property and must close
            // it.
            DbConnection conn = GetConnection();
            conn.Open();
            return conn.BeginTransaction();
        }
        /// <summary>
        /// Reads the decimal digits of pTimeCode from the right: the last two are seconds, the two
        /// before are minutes, and any leading digits beyond four are hours. For example, 45 gives
        /// 45 s, 130 gives 1 min 30 s, 1234 gives 12 min 34 s and 93015 gives 9:30:15. TimeSpan
        /// normalises overflowing parts, so 99 gives 1 min 39 s.
        /// </summary>
        protected TimeSpan ParseIntTime(int pTimeCode)
        {
            TimeSpan time = new TimeSpan();
            string strCode = pTimeCode.ToString();

            // Zero returns an empty TimeSpan before any digits are parsed.
            if (pTimeCode == 0)
            {
                return time;
            }
            int s, m, h;
            int len = strCode.Length;

            if (len < 3)
            {
                s = int.Parse(strCode);
                time = new TimeSpan(0, 0, s);
            }
            else if (len < 5)
            {
                s = int.Parse(strCode.Substring(len - 2, 2));
                m = int.Parse(strCode.Substring(0, len - 2));
                time = new TimeSpan(0, m, s);
            }
            else
            {
                s = int.Parse(strCode.Substring(len - 2, 2));
                m = int.Parse(strCode.Substring(len - 4, 2));
                h = int.Parse(strCode.Substring(0, len - 4));
                time = new TimeSpan(h, m, s);
            }

            return time;
        }

        #endregion
    }
}
