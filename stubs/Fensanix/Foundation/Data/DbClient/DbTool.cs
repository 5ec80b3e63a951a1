// Stand-in for the host's framework: the plain SQL connection and the query builder.
using System.Globalization;
using System.Text;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.SqlClient;

namespace Fensanix.Foundation.Data.DbClient
{
    /// <summary>
    /// Plain SQL connection; the flag has no meaning that its callers show.
    /// </summary>
    public class PmxDbConnectionSql : PmxDbConnection
    {
        public PmxDbConnectionSql(string connectionString, bool flag) : base(connectionString)
        {
        }
    } //class

    /// <summary>
    /// Gives query builders and the culture of a connection's database.
    /// </summary>
    public class DbTool
    {
        private readonly PmxDbConnection m_connection;

        public DbTool(PmxDbConnection connection)
        {
            m_connection = connection;
        }

        public CultureInfo CultureInfo
        {
            get { return m_connection.DbCultureInfo; }
        }

        /// <summary>
        /// A new builder; the flag has no meaning that its callers show.
        /// </summary>
        public DbQueryBuilder GetQueryBuilder(bool flag)
        {
            return new DbQueryBuilder();
        }
    } //class

    /// <summary>
    /// Writes a query piece by piece, names escaped as SqlCommandHelper escapes them.
    /// </summary>
    public class DbQueryBuilder
    {
        private readonly StringBuilder m_builder = new StringBuilder();

        public DbQueryBuilder Select => Append("SELECT ");

        public DbQueryBuilder Comma => Append(", ");

        public DbQueryBuilder From => Append(" FROM ");

        /// <summary>
        /// Writes nothing: PostgreSQL reads take no locks.
        /// </summary>
        public DbQueryBuilder WithNoLock => this;

        public DbQueryBuilder CRLF => Append("\r\n");

        public DbQueryBuilder Where => Append("WHERE ");

        public DbQueryBuilder Eq => Append(" = ");

        public DbQueryBuilder And => Append(" AND ");

        public DbQueryBuilder EscTableName(string table)
        {
            return Append(SqlCommandHelper.EscapeTableName(table));
        }

        public DbQueryBuilder EscTableColumnName(string table, string column)
        {
            SqlCommandHelper.AddTableColumnName(m_builder, table, column);
            return this;
        }

        public DbQueryBuilder Append(string text)
        {
            m_builder.Append(text);
            return this;
        }

        public override string ToString()
        {
            return m_builder.ToString();
        }
    } //class
} //namespace
