/*
 * Command-line setup tool that installs the Prilelix customisations into a company database. Main
 * picks the connection string (the first argument or the built-in default) and calls Execute,
 * which works in two transaction scopes in sequence. The first scope opens an SBO connection to
 * create user-defined fields and register extension classes. The second opens a SQL connection and
 * runs view scripts embedded as resources. Any exception ends the run and reaches Main, which logs
 * it; the other helpers follow one pattern: look a record up by key, create it when missing, set
 * its fields, then add or update.
 */
using Fensanix.Foundation.Data.Database.Providers;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Attributes;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions.Tables;
using Fensanix.Foundation.Data.Sbo.Exceptions;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Reflection;
using Fensanix.Foundation.Resources;
using Fensanix.Foundation.Utilities;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Columns;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Tables;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Values;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Lists;
using Fensanix.Sbo.Logex.Data.Extensions.Interfacing;
using Fensanix.Sbo.Logex.Data.Extensions.Parameters;
using Fensanix.Sbo.Logex.Data.Providers;
using System;
using System.Reflection;
using System.Transactions;
using Fensanix.Sbo.Logex.Data.Providers.Generics;
using Fensanix.Sbo.Logex.Data.Extensions;
using Fensanix.Foundation.Data.Sbo.Entities;
using Fensanix.Sbo.Logex.Prilelix;
using Fensanix.Sbo.Logex.Prilelix.Generators;
using Fensanix.Sbo.Logex.Prilelix.Extensions.Interfacing;
using Fensanix.Sbo.Logex.Prilelix.ViewObjects.Definitions.Views;
using Fensanix.Sbo.Logex.Prilelix.BusinessObjects.Definitions.Tables;

namespace AddUpdateScript
{
    class Program
    {
        private const string SCRIPT_ROOT = @"..\WorkflowScripts";

        /// <summary>
        /// Exceptions from setup are caught and logged, not rethrown, so Main returns normally
        /// either way. When a debugger is attached it waits for Enter so the console output stays
        /// visible.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                // A first argument replaces the whole default connection string; any further
                // arguments are ignored.
                CONNECTION_STRING = args.Length > 0 ? args[0] : CONNECTION_STRING;
                // Only log messages at WARN or above reach the console, so progress is printed
                // with Console.WriteLine directly.
                LogProvider.SetConsoleAppender("WARN");
                Execute();
            }
            catch (Exception ex)
            {
                // Logged with an empty message; the exception object carries the details.
                s_log.Error("", ex);
            }

            if (System.Diagnostics.Debugger.IsAttached)
            {
                Console.WriteLine("Press <Enter>");
                Console.ReadLine();
            }
        }

        /// <summary>
        /// Static field initialisers run before Main, so this logger is ready for the catch block
        /// in Main even though it is declared below it.
        /// </summary>
        private static readonly ILog s_log = LogProvider.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Used when no argument is given; it is a key=value list passed unchanged to both
        /// SboConnection and PmxDbConnectionSql.
        /// </summary>
        private static string CONNECTION_STRING = "Server=sapdev.example;CompanyDB=SBODemo_US_64;ExtraDb=PMX_SBODemo_US_64;UseTrusted=False;DbUserName=sa;DbPassword=<db-password>;UserName=manager;Password=<password>;Pooling=True;MinPoolSize=2;MaxPoolSize=10;ServerType=MSSQL2008;DBCultureInfo=en-US;LicenseServer=localhost:30000";

        /// <summary>
        /// Runs two separate transaction scopes one after the other. If the first throws, the
        /// second never starts; a failure in the second leaves whatever the first scope completed
        /// in place.
        /// </summary>
        private static void Execute()
        {
            // Complete is reached only after every user field and extension step returns, so an
            // exception skips it and disposing the scope rolls back whatever enlisted in it.
            using (TransactionScope transScope = PmxDbConnection.GetNewTransactionScope())
            {
                using (SboConnection conn = new SboConnection(CONNECTION_STRING))
                {
                    conn.Open();
                    Console.WriteLine("Connection is open to database");

                    SboUserFieldMDProvider userFieldProvider = new SboUserFieldMDProvider(conn);
                    PmxDbVersionUpdaterProvider dbVersionProvider = new PmxDbVersionUpdaterProvider(conn);                   

                    Console.WriteLine("Creating UDFs");

                    // Creates or updates PMX_W_NR on OWOR as a 254-character text field; the batch
                    // number generator reads it back as U_PMX_W_NR.
                    userFieldProvider.AddUpdateUserfield("OWOR", new SboColumnDefinitionAttribute(
                        "PMX_W_NR",
                        "Prilelix PRD number",
                        SboFieldType.macc_Character,
                        254,
                        SboFieldSubType.cst_None));

                    // The length comes from PmxSalesInvoiceLWTable.Columns.XMLExported.SIZE, which
                    // is 1, so the field holds a single character.
                    SboColumnDefinitionAttribute attr = new SboColumnDefinitionAttribute(
                        "PMX_LW_XML",
                        "XML exported",
                        SboFieldType.macc_Character,
                        PmxSalesInvoiceLWTable.Columns.XMLExported.SIZE,
                        SboFieldSubType.cst_None);

                    // Both the convertor and the default value must be set on attr before
                    // AddUpdateUserfield reads it; 'N' is the value that new rows get.
                    attr.SboBOColumnConverterType = typeof(SboBooleanConvertor);
                    attr.DefaultValue = "N";

                    userFieldProvider.AddUpdateUserfield("ORDR", attr);

                    Console.WriteLine("Extensions");

                    // Each extension is registered by its code with a description, the
                    // implementing type and an extension type code: WOLBAGEN points at the
                    // production batch number generator, LW_ISIN at the sales invoice interface.
                    dbVersionProvider.AddUpdateExtension("WOLBAGEN", "IBatchNumberGeneratorProduction - Generates batch number for Prilelix",
                       typeof(PrilelixBatchNumberGeneratorProduction), "BATCH_G");

                    dbVersionProvider.AddUpdateExtension("LW_ISIN", "SBO sales invoice im-/exporter for Labo Prilelix", typeof(Fensanix.Sbo.Logex.Prilelix.Extensions.Interfacing.SboSalesInvoiceInterface), "ISBOSINV");
                }

                transScope.Complete();
            }            


            // RunSqlScript takes a PmxDbConnection, so this scope opens a PmxDbConnectionSql on
            // the same connection string instead of the SBO connection.
            using (TransactionScope transScope = PmxDbConnection.GetNewTransactionScope())
            {
                using (PmxDbConnectionSql sqlConn = new PmxDbConnectionSql(CONNECTION_STRING, true))
                {
                    sqlConn.Open();
                    Console.WriteLine("Connection is open to database");
                    Console.WriteLine("Add views/extend tables");                    

                    // Each name is appended to the Views resource prefix in RunViewSqlScript, for
                    // example Fensanix.Sbo.Logex.Prilelix.Scripts.Views.PMX_LW_INVOICE_EXPORT.sql.
                    // The views these scripts create are named by the PmxXxxViewDefinition
                    // constants.
                    RunViewSqlScript(@"PMX_LW_PRODUCTION_ORDER_PREPARED.sql", sqlConn);
                    RunViewSqlScript(@"PMX_LW_PRODUCTION_ORDER_SSCC_PREPARED.sql", sqlConn);
                    RunViewSqlScript(@"PMX_LW_INVOICE_EXPORT.sql", sqlConn);

                    Console.WriteLine("Creating tables");                    
                }

                transScope.Complete();
            }

            Console.WriteLine("Done ...");
        }

        /// <summary>
        /// Loads the script text from the resources of the assembly that defines SboCommands, so
        /// the .sql files must be embedded there under the Scripts.Views namespace. It then runs
        /// the text on conn and logs through s_log.
        /// </summary>
        private static void RunViewSqlScript(string viewScript, PmxDbConnection conn)
        {
            string query = ResourceHelper.ReadResourceContentAsString(Assembly.GetAssembly(typeof(SboCommands)),
                "Fensanix.Sbo.Logex.Prilelix.Scripts.Views." + viewScript);

            SboRecordsetHelper.RunSqlScript(s_log, query, conn);
        }


        /// <summary>
        /// Upserts one extension record keyed by code: it loads the record, or creates a new one
        /// with that code if none exists. It then overwrites the name, the type code and the type
        /// string built by ReflectionHelper, and adds or updates the record.
        /// </summary>
        private static void AddUpdateExtension(string code, string name, Type type, string extensionTypeCode, PmxDbConnectionSql conn)
        {
            PmxExtensionProvider extProvider = new PmxExtensionProvider(conn);

            PmxExtension outputExt = null;

            try
            {
                bool insert = false;

                outputExt = extProvider.GetBO(code);

                if (outputExt == null)
                {
                    insert = true;

                    // Code is set only on a new object; an existing record keeps the key it was
                    // loaded with.
                    outputExt = extProvider.GetNewBO();
                    outputExt.Code = code;
                }

                outputExt.Name = name;
                outputExt.ExtensionTypeCode = extensionTypeCode;
                outputExt.Type = ReflectionHelper.GetTypeAndAssemblyName(type);

                if (insert == true)
                {
                    extProvider.AddBO(outputExt);
                }
                else
                {
                    extProvider.UpdateBO(outputExt);
                }
            }
            finally
            {
                // Disposes the business object even when a provider call throws; it stays null
                // only if GetBO or GetNewBO threw.
                if (outputExt != null)
                {
                    outputExt.Dispose();                    
                }
            }
        }

        /// <summary>
        /// Links a workflow script to a source file by name. With no workflow of that name, it
        /// creates an empty script with the name and adds it; with one of object type PMX_WFSC, it
        /// loads that script; with any other type, it does nothing. In the first two cases it sets
        /// the execution type and hands the file to UpdateSourceFromFileAndCompile.
        /// </summary>
        private static void AddUpdateWorkflowScript(string executionType, string name, string sourceFilePath, PmxDbConnectionSql sqlConn)
        {
            PmxWorkflowProvider wfProvider = new PmxWorkflowProvider(sqlConn);
            var wf = wfProvider.GetWorkflowByName(name);

            PmxWorkflowScriptProvider wfScriptProvider = new PmxWorkflowScriptProvider(sqlConn);

            PmxWorkflowScript wfScript = null;

            if (wf == null)
            {
                wfScript = wfScriptProvider.GetNewBO();
                wfScript.Name = name;
                wfScriptProvider.AddBO(wfScript);
            }
            else
            {
                if (wf.ObjType == "PMX_WFSC")
                {
                    wfScript = wfScriptProvider.GetBO(wf.InternalKey);
                }
            }

            if (wfScript != null)
            {
                wfScript.ExecutionType = executionType;

                wfScriptProvider.UpdateSourceFromFileAndCompile(wfScript, sourceFilePath, sqlConn);
            }
        }

        /// <summary>
        /// Same as RunViewSqlScript, but reads from the Scripts.Tables resource prefix.
        /// </summary>
        private static void RunTableSqlScript(string tableScript, PmxDbConnection conn)
        {
            string query = ResourceHelper.ReadResourceContentAsString(Assembly.GetAssembly(typeof(SboCommands)),
                "Fensanix.Sbo.Logex.Prilelix.Scripts.Tables." + tableScript);

            SboRecordsetHelper.RunSqlScript(s_log, query, conn);
        }

        /// <summary>
        /// Creates its own SboUserFieldMDProvider on conn and passes all the given types to
        /// AddUpdateUserFields in one call.
        /// </summary>
        private static void AddUpdateUserFieldsNotInTransaction(SboConnection conn, params Type[] types)
        {
            SboUserFieldMDProvider userFieldsProvider = new SboUserFieldMDProvider(conn);
            userFieldsProvider.AddUpdateUserFields(types);
        }

        /// <summary>
        /// Upserts a report type keyed by code and always marks it locked. Unlike
        /// AddUpdateExtension, it also rewrites Code on an existing record, using the same value
        /// the record was loaded by.
        /// </summary>
        private static void AddUpdateReportType(SboConnection conn, string code, string name)
        {
            PmxReportType reportType = null;

            try
            {
                PmxReportTypeProvider reportTypeProvider = new PmxReportTypeProvider(conn);
                reportType = reportTypeProvider.GetBO(code);

                bool insert = false;
                if (reportType == null)
                {
                    reportType = reportTypeProvider.GetNewBO();
                    insert = true;
                }

                reportType.Name = name;
                reportType.Code = code;
                reportType.Locked = true;

                if (insert == true)
                {
                    reportTypeProvider.AddBO(reportType);
                }
                else
                {
                    reportTypeProvider.UpdateBO(reportType);
                }
            }
            finally
            {
                if (reportType != null)
                {
                    reportType.Dispose();
                    reportType = null;
                }
            }
        }

        /// <summary>
        /// Same pattern as RunViewSqlScript, but reads from the Scripts.StoredProcedures resource
        /// prefix.
        /// </summary>
        private static void RunStoredProcedureSqlScript(string spScript, PmxDbConnection conn)
        {
            string query = ResourceHelper.ReadResourceContentAsString(Assembly.GetAssembly(typeof(SboCommands)),
                "Fensanix.Sbo.Logex.Prilelix.Scripts.StoredProcedures." + spScript);

            SboRecordsetHelper.RunSqlScript(s_log, query, conn);
        }

        private static string PreprocessSqlScript(string query, PmxDbConnection conn)
        {
            string schema;
            int pos;
            const string BEG_TOKEN = @"--<?DB:", END_TOKEN = @"--?>";

            if (conn.ConnectionStringObject.ServerType == SboServerType._hst)
            {
                schema = "HANA";
                query = query.Replace("{DB-SCHEMA}", "\"" + conn.ConnectionStringObject.CompanyDBSchema.SchemaName + "\"");
            }
            else
            {
                schema = "MSSQL";
            }

            // Each pass finds the next start marker; a start marker without a matching end marker
            // stops processing and leaves the rest of the script as it is.
            pos = query.IndexOf(BEG_TOKEN);
            while (pos >= 0)
            {
                int endPos = query.IndexOf(END_TOKEN, pos);
                if (endPos < 0)
                    break;

                // The server name must follow the marker directly. Example on MSSQL: A--<?DB:MSSQL
                // X--?>B gives pos 1 and endPos 15, and the body taken from index 13 with length 2
                // yields A XB.
                if (query.Substring(pos + BEG_TOKEN.Length, schema.Length) == schema)
                {
                    query = query.Substring(0, pos)
                        + query.Substring(pos + BEG_TOKEN.Length + schema.Length, endPos - pos - BEG_TOKEN.Length - schema.Length)
                        + query.Substring(endPos + END_TOKEN.Length);
                    // Moves endPos back by the removed start marker so the next search starts
                    // right after the kept body.
                    endPos -= BEG_TOKEN.Length + schema.Length;
                }
                else
                {
                    // A block for the other server is dropped whole, markers included, and the
                    // search resumes at pos, where the text after the block now starts.
                    query = query.Substring(0, pos)
                        + query.Substring(endPos + END_TOKEN.Length);
                    endPos = pos;
                }

                pos = query.IndexOf(BEG_TOKEN, endPos);
            }

            if (conn.ConnectionStringObject.ServerType == SboServerType._hst)
            {
                // The search ignores case; IFNULL( has the same length as ISNULL(, so resuming at
                // pos2 + 7 skips exactly the replaced token.
                int pos2 = query.IndexOf("ISNULL(", StringComparison.OrdinalIgnoreCase);
                while (pos2 >= 0)
                {
                    int tokenLen = "ISNULL(".Length;

                    query = query.Substring(0, pos2) + "IFNULL(" + query.Substring(pos2 + tokenLen);

                    pos2 = query.IndexOf("ISNULL(", pos2 + tokenLen, StringComparison.OrdinalIgnoreCase);
                }

                // Turns @name into p_name for HANA parameters, but leaves "@ untouched.
                pos2 = query.IndexOf("@");
                while (pos2 >= 0)
                {
                    if ((pos2 == 0 || query[pos2 - 1] != '"') && pos2 + 1 < query.Length && char.IsLetter(query[pos2 + 1]))
                    {
                        query = query.Substring(0, pos2) + "p_" + query.Substring(pos2 + 1);
                    }
                    // Skipping two characters passes over the inserted p_ after a replacement, or
                    // over the @ and the next character otherwise. For example, @id becomes p_id
                    // and the search resumes at the i.
                    pos2 = query.IndexOf("@", pos2 + 2);
                }
            }

            return query;
        }
    }
}
