/*
 * Runs the registered sales invoice exporter on two invoices and checks the XML and PDF files it
 * writes under InvoiceExport in the current directory. It also checks the flag it sets in OINV,
 * and that an invoice already flagged is not exported again.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Data.DataObjects.Interfacing;
using Fensanix.Sbo.Logex.Data.Extensions.Interfacing;
using Fensanix.Sbo.Logex.Data.Providers;
using Xunit;

namespace Prilelix.Tests
{
    public class SalesInvoiceExportTests
    {
        [Fact]
        public void ExportsAnInvoiceOnceWithItsPdfAndFlagsIt()
        {
            string cs = Company.SetUp();
            Company.Run(cs, "INSERT INTO OINV VALUES (5, 1005, $1, $3, $4), (6, 1006, $2, $3, $4)",
                "C20000", "C<1", new DateOnly(2024, 3, 5), 150.5m);
            string current = Directory.GetCurrentDirectory();
            // The exporter writes relative to the current directory, so the test moves into a
            // fresh temporary one and restores the old one in finally.
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);

            try
            {
                using (SboConnection conn = new SboConnection(cs))
                {
                    conn.Open();
                    Type type = Type.GetType(new PmxExtensionProvider(conn).GetBO("LW_ISIN").Type);
                    ISboSalesInvoiceInterface exporter = (ISboSalesInvoiceInterface)Activator.CreateInstance(type);

                    Assert.True(exporter.Export(new SboSalesInvoiceData { DocEntry = 5 }, out byte[] fileBytes, out string fileName, conn));
                    Assert.Equal("INV1005.xml", fileName);
                    // The file name comes from DocNum, not DocEntry, and the total is written with
                    // two decimals, so 150.5 becomes 150.50.
                    Assert.Equal("<Invoice><DocNum>1005</DocNum><CardCode>C20000</CardCode><DocDate>2024-03-05</DocDate><DocTotal>150.50</DocTotal></Invoice>",
                        XDocument.Load("InvoiceExport/INV1005.xml").ToString(SaveOptions.DisableFormatting));
                    string pdf = File.ReadAllText("InvoiceExport/INV1005.pdf");
                    Assert.StartsWith("%PDF-", pdf);
                    Assert.Contains("(DocKey@ = 5)", pdf);
                    Assert.Contains("(ObjectID@ = 13)", pdf);

                    // Invoice 6's XML is not well-formed: nothing is written and it stays unflagged.
                    Assert.Throws<XmlException>(() => exporter.Export(new SboSalesInvoiceData { DocEntry = 6 }, out fileBytes, out fileName, conn));
                    // CONCAT skips the null flag, so invoice 6 shows only as its number and a
                    // space.
                    Assert.Equal("5 Y; 6 ", Company.Run(cs, "SELECT string_agg(CONCAT(DocEntry, ' ', U_PMX_LW_XML), '; ' ORDER BY DocEntry) FROM OINV"));

                    Directory.Delete("InvoiceExport", true);
                    // With invoice 5 already flagged Y, the export still returns true but gives no
                    // file name and writes nothing.
                    Assert.True(exporter.Export(new SboSalesInvoiceData { DocEntry = 5 }, out fileBytes, out fileName, conn));
                    Assert.Null(fileName);
                    Assert.False(Directory.Exists("InvoiceExport"));
                }
            }
            finally
            {
                Directory.SetCurrentDirectory(current);
            }
        }
    } //class
} //namespace
