using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Microsoft.AspNetCore.DataProtection.Repositories;
using Microsoft.Data.SqlClient;

namespace Dalnetix.AspNetCore.DataProtection
{
    /// <summary>
    /// Persists ASP.NET Core Data Protection keys in T0055_MODULESETTING, in a single
    /// active row whose DATA_0055 is an XML document: a &lt;keys&gt;
    /// container holding one &lt;key&gt; element per key in the ring.
    /// Keys survive worker restarts, so payloads DP-protected in the database stay
    /// decryptable and remember-me cookies remain valid.
    /// </summary>
    public sealed class ModuleSettingXmlRepository : IXmlRepository
    {
        private const string User = "DataProtection";

        private readonly string _connectionString;
        private readonly string _key;

        public ModuleSettingXmlRepository(string connectionString, string key)
        {
            _connectionString = connectionString;
            _key = key;
        }

        public IReadOnlyCollection<XElement> GetAllElements()
        {
            using var connection = new SqlConnection(_connectionString);
            connection.Open();

            using var command = new SqlCommand(
                "SELECT CAST(DATA_0055 AS nvarchar(max)) FROM dbo.T0055_MODULESETTING " +
                "WHERE KEY_0055 = @key AND FLAG_0055 = 'A'", connection);
            command.Parameters.Add("@key", SqlDbType.NVarChar, 250).Value = _key;

            if (command.ExecuteScalar() is not string xml || xml.Length == 0)
            {
                return [];
            }

            return XElement.Parse(xml).Elements().ToList();
        }

        public void StoreElement(XElement element, string friendlyName)
        {
            using var connection = new SqlConnection(_connectionString);
            connection.Open();
            using var transaction = connection.BeginTransaction(IsolationLevel.Serializable);
            Guid? rowId = null;
            XElement container;

            using (var select = new SqlCommand(
                "SELECT ID_0055, CAST(DATA_0055 AS nvarchar(max)) FROM dbo.T0055_MODULESETTING WITH (UPDLOCK, HOLDLOCK) " +
                "WHERE KEY_0055 = @key AND FLAG_0055 = 'A'",
                connection, transaction))
            {
                select.Parameters.Add("@key", SqlDbType.NVarChar, 250).Value = _key;
                using var reader = select.ExecuteReader();
                if (reader.Read())
                {
                    rowId = reader.GetGuid(0);
                    container = reader.IsDBNull(1)
                        ? new XElement("keys")
                        : XElement.Parse(reader.GetString(1));
                }
                else
                {
                    container = new XElement("keys");
                }
            }

            // The key model entry is already a complete <key> element.
            container.Add(element);
            var xml = container.ToString(SaveOptions.DisableFormatting);

            if (rowId.HasValue)
            {
                using var update = new SqlCommand(
                    "UPDATE dbo.T0055_MODULESETTING SET DATA_0055 = @data, " +
                    "CHANGEUSER_0055 = @user, CHANGEDATE_0055 = GETDATE() WHERE ID_0055 = @id",
                    connection, transaction);
                update.Parameters.Add("@data", SqlDbType.NVarChar, -1).Value = xml;
                update.Parameters.Add("@user", SqlDbType.NVarChar, 50).Value = User;
                update.Parameters.Add("@id", SqlDbType.UniqueIdentifier).Value = rowId.Value;
                update.ExecuteNonQuery();
            }
            else
            {
                using var insert = new SqlCommand(
                    "INSERT INTO dbo.T0055_MODULESETTING (KEY_0055, DESC_0055, DATA_0055, CHANGEUSER_0055, CHANGEDATE_0055, ADDUSER_0055, ADDDATE_0055, FLAG_0055, ORIGIN_0055)\r\n                  VALUES (@key, 'ASP.NET Core Data Protection key ring (do not edit)', @data, @user, GETDATE(), @user, GETDATE(), 'A', 'C')",
                    connection, transaction);
                insert.Parameters.Add("@key", SqlDbType.NVarChar, 250).Value = _key;
                insert.Parameters.Add("@data", SqlDbType.NVarChar, -1).Value = xml;
                insert.Parameters.Add("@user", SqlDbType.NVarChar, 50).Value = User;
                insert.ExecuteNonQuery();
            }

            transaction.Commit();
        }
    }
}
