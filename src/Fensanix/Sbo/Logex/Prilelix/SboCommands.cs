/*
 * Builds the SQL text for the Prilelix batch number lookups. Each method assembles a SELECT with
 * SqlCommandHelper or a DbTool query builder, escaping table names and formatting literal values
 * for the given culture. It returns the text without running it; callers run it and read the
 * columns by the aliases given here.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;


using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.DbClient;

using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Tables;
using Fensanix.Sbo.Logex.Data.Extensions.Parameters;
using Fensanix.Sbo.Logex.Data.Providers;


namespace Fensanix.Sbo.Logex.Prilelix
{
    public static class SboCommands
    {
        /// <summary>
        /// Produces SELECT &lt;field&gt; FROM OWOR WHERE OWOR.DocEntry = &lt;entry&gt;, with the
        /// field aliased to its own name so the generator can read it by that name.
        /// </summary>
        public static string GetQueryGetProductionOrderInfo(Int32 productionOrderDocEntry, string userFieldName, CultureInfo cultureDatabase)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");

            queryBuilder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("OWOR", userFieldName, userFieldName));

            queryBuilder.Append(" FROM ");

            queryBuilder.Append(SqlCommandHelper.EscapeTableName("OWOR"));
            queryBuilder.Append(" WHERE ");

            SqlCommandHelper.AddTableColumnName(queryBuilder, "OWOR", "DocEntry");
            queryBuilder.Append(" = ");

            queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(productionOrderDocEntry, cultureDatabase));

            return queryBuilder.ToString();
        }

        /// <summary>
        /// Selects U_PMX_PPRD and IBT1.BatchNum for one production order. It reaches batch rows
        /// through the order's IGN1 lines (BaseType '202', BaseEntry = DocEntry), then through IBT1
        /// rows whose base entry, line and type match those lines. Both joins are LEFT, so the
        /// order's row appears even with no lines or batches, with nulls in the joined columns;
        /// several batches give several rows.
        /// </summary>
        public static string GetQueryGetParentProductionOrder(Int32 productionOrderDocEntry, CultureInfo cultureDatabase)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");

            queryBuilder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("OWOR", "U_PMX_PPRD", "U_PMX_PPRD"));
            queryBuilder.Append(", ");
            queryBuilder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("IBT1", "BatchNum", "BatchNum"));

            queryBuilder.Append(" FROM ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("OWOR"));

            queryBuilder.Append(" LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("IGN1"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "IGN1", "BaseEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OWOR", "DocEntry");
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "IGN1", "BaseType");
            queryBuilder.Append(" = ");
            // 202 = production order object type
            queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("202", cultureDatabase));

            queryBuilder.Append(" LEFT JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("IBT1"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "IGN1", "DocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "IBT1", "BaseEntry");
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "IGN1", "LineNum");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "IBT1", "BaseLinNum");
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "IGN1", "ObjType");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "IBT1", "BaseType");

            queryBuilder.Append(" WHERE ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OWOR", "DocEntry");
            queryBuilder.Append(" = ");
            queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(productionOrderDocEntry, cultureDatabase));

            return queryBuilder.ToString();
        }

        /// <summary>
        /// Lists the DocDate of every OIGE document that has an IGE1 line based on the order
        /// (BaseEntry = entry, BaseType '202'), sorted ascending. A document with several such
        /// lines appears once per line, and the INNER JOIN gives no rows when nothing was issued.
        /// </summary>
        public static string GetQueryGetIssuesForProductionOrder(Int32 productionOrderDocEntry, CultureInfo cultureDatabase)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");
            queryBuilder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("OIGE", "DocDate", "DocDate"));

            queryBuilder.Append(" FROM ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("OIGE"));

            queryBuilder.Append(" INNER JOIN ");
            queryBuilder.Append(SqlCommandHelper.EscapeTableName("IGE1"));
            queryBuilder.Append(" ON ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "IGE1", "DocEntry");
            queryBuilder.Append(" = ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OIGE", "DocEntry");

            queryBuilder.Append(" WHERE ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "IGE1", "BaseEntry");
            queryBuilder.Append(" = ");
            queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(productionOrderDocEntry, cultureDatabase));
            queryBuilder.Append(" AND ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "IGE1", "BaseType");
            queryBuilder.Append(" = ");
            // 202 = production order object type
            queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("202", cultureDatabase));

            queryBuilder.Append(" ORDER BY ");
            SqlCommandHelper.AddTableColumnName(queryBuilder, "OIGE", "DocDate");

            return queryBuilder.ToString();
        }

        /// <summary>
        /// Looks up a batch in PMX_ITRI by batch number and item code and selects BatchNumber and
        /// InternalBatchNumber. Both values go through FormatColumnValue with the DbTool's culture,
        /// and the fluent builder puts a line break before WHERE.
        /// </summary>
        public static string GetSecondBatchNumberFromBatchNumber(string batchNumber, string itemCode, DbTool dbTool)
        {
            return dbTool.GetQueryBuilder(false).Select.EscTableColumnName("PMX_ITRI", "BatchNumber").Comma.EscTableColumnName("PMX_ITRI", "InternalBatchNumber").From.EscTableName("PMX_ITRI").WithNoLock.CRLF
              .Where.EscTableColumnName("PMX_ITRI", "BatchNumber").Eq.Append(SqlCommandHelper.FormatColumnValue(batchNumber, dbTool.CultureInfo)).And.EscTableColumnName("PMX_ITRI", "ItemCode").Eq.Append(SqlCommandHelper.FormatColumnValue(itemCode, dbTool.CultureInfo)).ToString();

        }


    } //class
} //namespace
