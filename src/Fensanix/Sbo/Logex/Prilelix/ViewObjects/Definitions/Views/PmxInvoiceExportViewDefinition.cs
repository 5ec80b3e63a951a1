/*
 * Names the PMX_LW_INVOICE_EXPORT view, created by the script of the same name during setup, and
 * its columns. SboSalesInvoiceInterface.Export selects from it by DocEntry and reads the other
 * five columns by these names.
 */
namespace Fensanix.Sbo.Logex.Prilelix.ViewObjects.Definitions.Views
{
    public static class PmxInvoiceExportViewDefinition
    {
        public const string NAME = "PMX_LW_INVOICE_EXPORT";
        public static class Columns
        {
            public static class Content
            {
                public const string NAME = "Content";
            }
            public static class CrystalReportPath
            {
                public const string NAME = "CrystalReportPath";
            }
            public static class DocEntry
            {
                public const string NAME = "DocEntry";
            }
            public static class ExportPath
            {
                public const string NAME = "ExportPath";
            }
            public static class FileName
            {
                public const string NAME = "FileName";
            }
            /// <summary>
            /// Export renders a PDF only when this column holds exactly 'Y'.
            /// </summary>
            public static class PDFFile
            {
                public const string NAME = "PDFFile";
            }
        }
    }
}
