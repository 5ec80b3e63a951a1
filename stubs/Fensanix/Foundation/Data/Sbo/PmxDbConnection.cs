// Stand-in for the host's framework: connections to the company database, which PostgreSQL
// stands in for, through Npgsql.
using System;
using System.Data.Common;
using System.Globalization;
using System.Transactions;
using Npgsql;

namespace Fensanix.Foundation.Data.Sbo
{
    /// <summary>
    /// Connection to a company database, made from the ERP's connection string. Opened inside a
    /// transaction scope, it enlists in it.
    /// </summary>
    public abstract class PmxDbConnection : IDisposable
    {
        private readonly NpgsqlConnection m_connection;

        protected PmxDbConnection(string connectionString)
        {
            ConnectionStringObject = SboConnectionString.ParseStringToObject(connectionString, false);
            m_connection = new NpgsqlConnection(new NpgsqlConnectionStringBuilder
            {
                Host = ConnectionStringObject.Server,
                Database = ConnectionStringObject.CompanyDB,
                Username = ConnectionStringObject.DbUserName,
                Password = ConnectionStringObject.DbPassword
            }.ConnectionString);
        }

        public SboConnectionString ConnectionStringObject { get; }

        public CultureInfo DbCultureInfo
        {
            get { return ConnectionStringObject.DbCultureInfo; }
        }

        /// <summary>
        /// A scope that rolls back all that its connections did, DDL included, unless completed.
        /// </summary>
        public static TransactionScope GetNewTransactionScope()
        {
            return new TransactionScope();
        }

        public void Open()
        {
            m_connection.Open();
        }

        public DbCommand CreateCommand()
        {
            return m_connection.CreateCommand();
        }

        /// <summary>
        /// A command whose values go in as the parameters $1, $2, ... in their order.
        /// </summary>
        internal DbCommand CreateCommand(string commandText, params object[] values)
        {
            NpgsqlCommand command = m_connection.CreateCommand();
            command.CommandText = commandText;
            foreach (object value in values)
            {
                command.Parameters.Add(new NpgsqlParameter { Value = value ?? DBNull.Value });
            }
            return command;
        }

        public void Dispose()
        {
            m_connection.Dispose();
        }
    } //class

    /// <summary>
    /// Connection of the ERP's data interface.
    /// </summary>
    public class SboConnection : PmxDbConnection
    {
        public SboConnection(string connectionString) : base(connectionString)
        {
        }
    } //class
} //namespace
