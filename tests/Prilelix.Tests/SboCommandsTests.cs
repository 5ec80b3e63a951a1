/*
 * Checks that the query SboCommands builds for an internal batch number filters by item. Both
 * items share batch B1, so getting the single row INT-B shows that item ITEM-B was asked for.
 */
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Prilelix;
using Xunit;

namespace Prilelix.Tests
{
    public class SboCommandsTests
    {
        [Fact]
        public void InternalBatchNumberQueryReadsTheItemAskedFor()
        {
            // The test needs only a bare database, so the setup tool is not run.
            string cs = Company.Create();
            Company.Run(cs, "INSERT INTO PMX_ITRI VALUES ($1, $3, $4), ($2, $3, $5)", "ITEM-A", "ITEM-B", "B1", "INT-A", "INT-B");

            using (SboConnection conn = new SboConnection(cs))
            {
                conn.Open();
                string query = SboCommands.GetSecondBatchNumberFromBatchNumber("B1", "ITEM-B", new DbTool(conn));
                using (ISboRecordset rs = new PmxCommandProviderInternal(conn).RunQuery(query))
                {
                    Assert.Equal(1, rs.RecordCount);
                    Assert.Equal("INT-B", rs.GetTypedValue<string>("InternalBatchNumber"));
                }
            }
        }
    } //class
} //namespace
