/*
 * Runs the setup tool on fresh company databases and checks the user fields it leaves in CUFD and
 * as real columns, the two extensions it registers and the three views it creates. Further tests
 * check that a second run adds no duplicates, that a failure is logged and undone, and how the two
 * prepared views judge orders and logistic units.
 */
using System;
using Fensanix.Sbo.Logex.Prilelix.Extensions.Interfacing;
using Fensanix.Sbo.Logex.Prilelix.Generators;
using Xunit;

namespace Prilelix.Tests
{
    public class SetupToolTests
    {
        [Fact]
        public void SetsACompanyUpOnceWhenRunTwice()
        {
            string cs = Company.Create();
            Assert.Contains("Done ...", Company.RunSetupTool(cs));
            Assert.Contains("Done ...", Company.RunSetupTool(cs));

            // One CUFD row per field after two runs shows that the second run adds no rows; OINV
            // still gets a u_pmx_lw_xml column of length 1, though CUFD lists that field only for
            // ORDR.
            Assert.Equal("ORDR PMX_LW_XML XML exported 1 N; OWOR PMX_W_NR Prilelix PRD number 254 ", Company.Run(cs,
                "SELECT string_agg(CONCAT(TableID, ' ', AliasID, ' ', Descr, ' ', EditSize, ' ', Dflt), '; ' ORDER BY TableID) FROM CUFD"));
            Assert.Equal("oinv.u_pmx_lw_xml 1, ordr.u_pmx_lw_xml 1, owor.u_pmx_w_nr 254", Company.Run(cs,
                "SELECT string_agg(CONCAT(table_name, '.', column_name, ' ', character_maximum_length), ', ' ORDER BY table_name)"
                + " FROM information_schema.columns WHERE column_name IN ($1, $2)", "u_pmx_lw_xml", "u_pmx_w_nr"));

            Assert.Equal(2L, Company.Run(cs, "SELECT COUNT(*) FROM PMX_EXTE"));
            string query = "SELECT Type FROM PMX_EXTE WHERE Code = $1 AND ExtensionTypeCode = $2";
            // Type.GetType resolves the stored names to the two classes, which requires each name
            // to be stored with its assembly.
            Assert.Equal(typeof(PrilelixBatchNumberGeneratorProduction), Type.GetType((string)Company.Run(cs, query, "WOLBAGEN", "BATCH_G")));
            Assert.Equal(typeof(SboSalesInvoiceInterface), Type.GetType((string)Company.Run(cs, query, "LW_ISIN", "ISBOSINV")));

            Assert.Equal("pmx_lw_invoice_export, pmx_lw_production_order_prepared, pmx_lw_production_order_sscc_prepared", Company.Run(cs,
                "SELECT string_agg(table_name, ', ' ORDER BY table_name) FROM information_schema.views WHERE table_schema = $1", "public"));
        }

        [Fact]
        public void LogsAFailureAndRollsItsScopeBack()
        {
            string cs = Company.Create();
            // Without PMX_EXTE the extension registration fails, and the checks below show that
            // the user field column and the CUFD rows are gone as well.
            Company.Run(cs, "DROP TABLE PMX_EXTE");

            string output = Company.RunSetupTool(cs);

            Assert.Contains("ERROR", output);
            Assert.Contains("\"pmx_exte\" does not exist", output);
            Assert.DoesNotContain("Done ...", output);
            Assert.Equal(0L, Company.Run(cs, "SELECT COUNT(*) FROM information_schema.columns WHERE column_name = $1", "u_pmx_w_nr"));
            Assert.Equal(0L, Company.Run(cs, "SELECT COUNT(*) FROM CUFD"));
        }

        [Fact]
        public void ViewsTellWhatIsPrepared()
        {
            string cs = Company.SetUp();
            Company.Run(cs, "INSERT INTO OWOR (DocEntry, Status) VALUES ($1, $2), ($3, $4)", 1, "R", 2, "P");
            // Logistic unit 7 has two released rows, unit 8 has one released row and one in
            // quarantine, and the row with no key does not appear in the view.
            Company.Run(cs, "INSERT INTO PMX_INVT VALUES ($1, $2), ($1, $2), ($3, $2), ($3, $4), (NULL, $4)", 7, "RELEASED", 8, "QUARANTINE");

            // The released order 1 gets Y with an empty reason, while order 2, with status P, gets
            // N and a reason.
            Assert.Equal("1 Y ; 2 N Production order is not released", Company.Run(cs,
                "SELECT string_agg(CONCAT(DocEntry, ' ', IsPrepared, ' ', Reason), '; ' ORDER BY DocEntry) FROM PMX_LW_PRODUCTION_ORDER_PREPARED"));
            // Unit 7 appears once despite its two rows, and unit 8 is N because of its quarantine
            // row.
            Assert.Equal("7 Y ; 8 N Stock on the logistic unit is not released", Company.Run(cs,
                "SELECT string_agg(CONCAT(LogUnitIdentKey, ' ', CanBeProcessed, ' ', Reason), '; ' ORDER BY LogUnitIdentKey)"
                + " FROM PMX_LW_PRODUCTION_ORDER_SSCC_PREPARED"));
        }
    } //class
} //namespace
