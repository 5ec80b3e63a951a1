/*
 * Exports one sales invoice to disk from the PMX_LW_INVOICE_EXPORT view, whose row for the
 * document supplies the file name, folder, XML content and report path. Export writes the XML,
 * optionally renders a PDF of the document next to it through Crystal Reports, and then sets
 * U_PMX_LW_XML to 'Y' on the matching OINV row.
 */
using Fensanix.Foundation.Data.Database;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects.Interfacing;
using Fensanix.Sbo.Logex.Data.Extensions.Interfacing;
using Fensanix.Foundation.Diagnostics;
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Fensanix.Sbo.Logex.Prilelix.ViewObjects.Definitions.Views;
using Fensanix.Sbo.Logex.Prilelix.BusinessObjects.Definitions.Tables;
using System.Data.Common;
using Fensanix.Foundation.Data.Sbo.Utilities;

namespace Fensanix.Sbo.Logex.Prilelix.Extensions.Interfacing
{
    public class SboSalesInvoiceInterface : ISboSalesInvoiceInterface
    {
        private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static class Definitions
        {
            public const string DATE_FORMAT = "yyyyMMdd";
        }

        /// <summary>
        /// Returns true whenever it does not throw, including when the view has no row for
        /// data.DocEntry; in that case nothing is written and fileName stays null. fileBytes is
        /// always left null.
        /// </summary>
        public bool Export(SboSalesInvoiceData data, out byte[] fileBytes, out string fileName, PmxDbConnection conn)
        {
            fileBytes = null;
            fileName = null;

            String query = String.Format("SELECT * FROM {0} WHERE DocEntry= {1}", PmxInvoiceExportViewDefinition.NAME, data.DocEntry);

            using (var rs = SboRecordsetHelper.RunQuery(s_log, query, conn))
            {
                if (!rs.EoF)
                {
                    string path = null;
                    fileName = rs.GetTypedValue<string>(PmxInvoiceExportViewDefinition.Columns.FileName.NAME);

                    string exportPath = rs.GetTypedValue<string>(PmxInvoiceExportViewDefinition.Columns.ExportPath.NAME);
                    string content = rs.GetTypedValue<string>(PmxInvoiceExportViewDefinition.Columns.Content.NAME);
                    string repPath = rs.GetTypedValue<string>(PmxInvoiceExportViewDefinition.Columns.CrystalReportPath.NAME);

                    path = Path.Combine(exportPath, fileName);
                    // Creates the folder and any missing parent folders; an existing folder is
                    // left as it is.
                    Directory.CreateDirectory(exportPath);
                    XmlDocument document = new XmlDocument();
                    // With no resolver set, the parser fetches no external DTDs or entities while
                    // loading the content.
                    document.XmlResolver = null;
                    // Malformed content throws here, before any file is written or the flag is
                    // set.
                    document.LoadXml(content);
                    document.Save(path);

                    if (rs.GetTypedValue<string>(PmxInvoiceExportViewDefinition.Columns.PDFFile.NAME) == "Y")
                    {
                        // The database credentials for the report come from the current connection
                        // string, parsed again into an SboConnectionString.
                        SboConnectionString logon = SboConnectionString.ParseStringToObject(conn.ConnectionStringObject.ToString(true), true);

                        CrystalDecisions.CrystalReports.Engine.ReportDocument report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                        report.Load(repPath);
                        report.SetDatabaseLogon(logon.DbUserName, logon.DbPassword, logon.Server, logon.CompanyDB);
                        report.SetParameterValue("DocKey@", data.DocEntry);
                        report.SetParameterValue("ObjectID@", "13");
                        report.PrintOptions.PaperOrientation = CrystalDecisions.Shared.PaperOrientation.Portrait;
                        // The PDF path is the XML path with .xml replaced by .pdf, so INV1.xml
                        // becomes INV1.pdf in the same folder.
                        report.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, path.Replace(".xml", ".pdf"));
                    }

                    // The flag is updated only after the XML, and the PDF if requested, have been
                    // written, so a failure in either step leaves it unset.
                    query = String.Format("UPDATE {0} SET {1}= '{2}' WHERE DocEntry= {3}",
                        "OINV",
                        PmxSalesInvoiceLWTable.Columns.XMLExported.NAME,
                        "Y",
                        data.DocEntry
                    );

                    using (DbCommand command = conn.CreateCommand())
                    {
                        command.CommandText = query;
                        command.ExecuteNonQuery();
                    }
                }
            }

            return true;
        }

        public string[] GetFiles(string inputPath)
        {
            throw new NotImplementedException();
        }

        public int ImportSalesInvoice(string filePath, SboConnection conn)
        {
            throw new NotImplementedException();
        }
    }
}
