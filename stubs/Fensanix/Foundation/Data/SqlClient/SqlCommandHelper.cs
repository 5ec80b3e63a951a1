// Stand-in for the host's framework: pieces of SQL text.
using System;
using System.Globalization;
using System.Text;

namespace Fensanix.Foundation.Data.SqlClient
{
    /// <summary>
    /// Writes names and values into SQL text. Names are written in double quotes and lower case,
    /// as PostgreSQL keeps unquoted names.
    /// </summary>
    public static class SqlCommandHelper
    {
        public static string EscapeTableName(string name)
        {
            return "\"" + name.ToLowerInvariant() + "\"";
        }

        public static void AddTableColumnName(StringBuilder builder, string table, string column)
        {
            builder.Append(EscapeTableName(table)).Append('.').Append(EscapeTableName(column));
        }

        /// <summary>
        /// A literal in the given culture; strings go in single quotes as they are.
        /// </summary>
        public static string FormatColumnValue(object value, CultureInfo culture)
        {
            return value is string ? "'" + value + "'" : Convert.ToString(value, culture);
        }

        /// <summary>
        /// A literal as FormatColumnValue writes it, with single quotes in strings doubled.
        /// </summary>
        public static string FormatAndEscapeColumnValue(object value, CultureInfo culture)
        {
            return FormatColumnValue(value is string text ? text.Replace("'", "''") : value, culture);
        }
    } //class
} //namespace
