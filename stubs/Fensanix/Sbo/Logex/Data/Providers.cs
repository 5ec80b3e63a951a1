// Stand-in for the host's framework: the host's providers.
using System;
using System.Data.Common;
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Reflection;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Reads and writes the extensions of PMX_EXTE.
    /// </summary>
    public class PmxExtensionProvider : SboProvider
    {
        public PmxExtensionProvider(PmxDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// The extension with the code, or null.
        /// </summary>
        public PmxExtension GetBO(string code)
        {
            using (ISboRecordset rs = SboRecordsetHelper.RunQuery(null, "SELECT * FROM PMX_EXTE WHERE Code = $1", Connection, code))
            {
                if (rs.EoF)
                {
                    return null;
                }
                return new PmxExtension
                {
                    Code = code,
                    Name = rs.GetTypedValue<string>("Name"),
                    ExtensionTypeCode = rs.GetTypedValue<string>("ExtensionTypeCode"),
                    Type = rs.GetTypedValue<string>("Type")
                };
            }
        }

        public PmxExtension GetNewBO()
        {
            return new PmxExtension();
        }

        public void AddBO(PmxExtension extension)
        {
            Execute("INSERT INTO PMX_EXTE (Name, ExtensionTypeCode, Type, Code) VALUES ($1, $2, $3, $4)", extension);
        }

        public void UpdateBO(PmxExtension extension)
        {
            Execute("UPDATE PMX_EXTE SET Name = $1, ExtensionTypeCode = $2, Type = $3 WHERE Code = $4", extension);
        }

        private void Execute(string commandText, PmxExtension extension)
        {
            using (DbCommand command = Connection.CreateCommand(commandText, extension.Name, extension.ExtensionTypeCode, extension.Type, extension.Code))
            {
                command.ExecuteNonQuery();
            }
        }
    } //class

    /// <summary>
    /// Registers what an add-on brings.
    /// </summary>
    public class PmxDbVersionUpdaterProvider : SboProvider
    {
        public PmxDbVersionUpdaterProvider(SboConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// Inserts the extension when its code is new, else updates its name, type code and type.
        /// </summary>
        public void AddUpdateExtension(string code, string name, Type type, string extensionTypeCode)
        {
            PmxExtensionProvider provider = new PmxExtensionProvider(Connection);
            PmxExtension extension = provider.GetBO(code);
            bool insert = extension == null;

            extension = extension ?? provider.GetNewBO();
            extension.Code = code;
            extension.Name = name;
            extension.ExtensionTypeCode = extensionTypeCode;
            extension.Type = ReflectionHelper.GetTypeAndAssemblyName(type);

            if (insert)
            {
                provider.AddBO(extension);
            }
            else
            {
                provider.UpdateBO(extension);
            }
        }
    } //class

    /// <summary>
    /// Runs the queries of the host's extensions.
    /// </summary>
    public class PmxCommandProviderInternal : SboProvider
    {
        public PmxCommandProviderInternal(PmxDbConnection connection)
        {
            Connection = connection;
        }

        public ISboRecordset RunQuery(string query)
        {
            return SboRecordsetHelper.RunQuery(null, query, Connection);
        }
    } //class

    /// <summary>
    /// Workflows, which the stand-in does not hold.
    /// </summary>
    public class PmxWorkflowProvider
    {
        public PmxWorkflowProvider(PmxDbConnection conn)
        {
        }

        public PmxWorkflow GetWorkflowByName(string name)
        {
            throw Validate.NotHeld();
        }
    } //class

    /// <summary>
    /// Workflow scripts, which the stand-in does not hold.
    /// </summary>
    public class PmxWorkflowScriptProvider
    {
        public PmxWorkflowScriptProvider(PmxDbConnection conn)
        {
        }

        public PmxWorkflowScript GetNewBO()
        {
            throw Validate.NotHeld();
        }

        public PmxWorkflowScript GetBO(int internalKey)
        {
            throw Validate.NotHeld();
        }

        public void AddBO(PmxWorkflowScript script)
        {
            throw Validate.NotHeld();
        }

        public void UpdateSourceFromFileAndCompile(PmxWorkflowScript script, string sourceFilePath, PmxDbConnection conn)
        {
            throw Validate.NotHeld();
        }
    } //class

    /// <summary>
    /// Report types, which the stand-in does not hold.
    /// </summary>
    public class PmxReportTypeProvider
    {
        public PmxReportTypeProvider(PmxDbConnection conn)
        {
        }

        public PmxReportType GetBO(string code)
        {
            throw Validate.NotHeld();
        }

        public PmxReportType GetNewBO()
        {
            throw Validate.NotHeld();
        }

        public void AddBO(PmxReportType reportType)
        {
            throw Validate.NotHeld();
        }

        public void UpdateBO(PmxReportType reportType)
        {
            throw Validate.NotHeld();
        }
    } //class
} //namespace
