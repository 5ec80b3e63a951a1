// Stand-in for the host's framework: user fields, as the ERP adds them to its tables.
using System;
using System.Data.Common;
using Fensanix.Foundation.Data.Sbo.Attributes;

namespace Fensanix.Foundation.Data.Sbo.Providers
{
    /// <summary>
    /// Adds user fields: a column U_name on the table, described by a row of CUFD.
    /// </summary>
    public class SboUserFieldMDProvider : SboProvider
    {
        private static class Defs
        {
            /// <summary>
            /// Header tables of marketing documents: a field added on one lands on all.
            /// </summary>
            public static readonly string[] MARKETING_DOCUMENTS = { "ORDR", "OINV" };
        }

        public SboUserFieldMDProvider(SboConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// Adds a VARCHAR column of the attribute's size and its CUFD row; a field that CUFD holds
        /// already gets its column's size, where it differs, and its row updated.
        /// </summary>
        public void AddUpdateUserfield(string table, SboColumnDefinitionAttribute attribute)
        {
            string aliasId = attribute.Name;
            int? editSize;

            using (DbCommand command = Connection.CreateCommand("SELECT EditSize FROM CUFD WHERE TableID = $1 AND AliasID = $2", table, aliasId))
            {
                editSize = (int?)command.ExecuteScalar();
            }

            bool exists = editSize.HasValue;
            string[] tables = Array.IndexOf(Defs.MARKETING_DOCUMENTS, table) >= 0 ? Defs.MARKETING_DOCUMENTS : new[] { table };

            // PostgreSQL alters no column that a view reads, so a column that has its size already
            // is left as it is.
            if (editSize != attribute.Size)
            {
                foreach (string documentTable in tables)
                {
                    Execute("ALTER TABLE " + documentTable + (exists ? " ALTER COLUMN U_" + aliasId + " TYPE" : " ADD U_" + aliasId)
                        + " VARCHAR(" + attribute.Size + ")");
                }
            }

            Execute(exists
                ? "UPDATE CUFD SET Descr = $3, EditSize = $4, Dflt = $5 WHERE TableID = $1 AND AliasID = $2"
                : "INSERT INTO CUFD (TableID, AliasID, Descr, EditSize, Dflt) VALUES ($1, $2, $3, $4, $5)",
                table, aliasId, attribute.Description, attribute.Size, attribute.DefaultValue);
        }

        public void AddUpdateUserFields(params Type[] types)
        {
            throw Validate.NotHeld();
        }

        private void Execute(string commandText, params object[] values)
        {
            using (DbCommand command = Connection.CreateCommand(commandText, values))
            {
                command.ExecuteNonQuery();
            }
        }
    } //class
} //namespace
