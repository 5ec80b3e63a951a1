// Stand-in for the host's framework: queries and scripts run on a connection.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Foundation.Data.Sbo.Utilities
{
    /// <summary>
    /// Runs queries and scripts.
    /// </summary>
    public static class SboRecordsetHelper
    {
        /// <summary>
        /// Runs a query whose values, if any, go in as the parameters $1, $2, ...
        /// </summary>
        public static ISboRecordset RunQuery(ILog log, string query, PmxDbConnection conn, params object[] values)
        {
            using (DbCommand command = conn.CreateCommand(query, values))
            using (DbDataReader reader = command.ExecuteReader())
            {
                return new SboRecordset(reader);
            }
        }

        /// <summary>
        /// Runs a script batch by batch; batches are split at lines that read GO.
        /// </summary>
        public static void RunSqlScript(ILog log, string script, PmxDbConnection conn)
        {
            foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                if (batch.Trim().Length > 0)
                {
                    using (DbCommand command = conn.CreateCommand(batch))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Selects the column under the alias, and under alias_IsNull a flag, 'Y' where it is NULL.
        /// </summary>
        public static string GetSelectPartsColumnAndIsColumnNull(string table, string column, string alias)
        {
            StringBuilder builder = new StringBuilder();
            SqlCommandHelper.AddTableColumnName(builder, table, column);
            string name = builder.ToString();

            return name + " AS " + SqlCommandHelper.EscapeTableName(alias) + ", CASE WHEN " + name
                + " IS NULL THEN 'Y' ELSE 'N' END AS " + SqlCommandHelper.EscapeTableName(alias + "_IsNull");
        }

        private class SboRecordset : ISboRecordset
        {
            private readonly Dictionary<string, int> m_columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            private readonly List<object[]> m_rows = new List<object[]>();
            private int m_position;

            public SboRecordset(DbDataReader reader)
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    m_columns.TryAdd(reader.GetName(i), i);
                }
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    m_rows.Add(row);
                }
            }

            public int RecordCount
            {
                get { return m_rows.Count; }
            }

            public bool EoF
            {
                get { return m_position >= m_rows.Count; }
            }

            public void MoveLast()
            {
                m_position = m_rows.Count - 1;
            }

            public T GetTypedValue<T>(string column)
            {
                object value = m_rows[m_position][m_columns[column]];
                if (value is DBNull)
                {
                    return default(T);
                }
                // Npgsql reads a DATE as DateOnly; the ERP's recordsets give a DateTime.
                if (value is DateOnly date)
                {
                    value = date.ToDateTime(TimeOnly.MinValue);
                }
                return (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
            }

            public void Dispose()
            {
            }
        } //class
    } //class
} //namespace
