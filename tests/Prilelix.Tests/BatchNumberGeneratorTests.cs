/*
 * Tests the production batch number generator that the setup tool registers. It is reached two
 * ways: as the host finds it, through the type name stored under its code, and directly through
 * its connection constructor. The fallback test fills the order, receipt, batch and issue tables
 * so that orders 2 to 6 each stop at a different step.
 */
using System;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Sbo.Logex.Data.Extensions.Parameters;
using Fensanix.Sbo.Logex.Data.Generators.BatchNumberGenerators;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Prilelix.Generators;
using Xunit;

namespace Prilelix.Tests
{
    public class BatchNumberGeneratorTests
    {
        [Fact]
        public void HostGetsTheOrdersNumberFromTheRegisteredGenerator()
        {
            string cs = Company.SetUp();
            Company.Run(cs, "INSERT INTO OWOR (DocEntry, Status, U_PMX_W_NR) VALUES ($1, $2, $3)", 1, "R", "prd-7a");

            using (SboConnection conn = new SboConnection(cs))
            {
                conn.Open();
                // The stored type name resolves through Type.GetType alone; the instance is made
                // without arguments and gets its connection only through the cast to SboProvider
                // below.
                Type type = Type.GetType(new PmxExtensionProvider(conn).GetBO("WOLBAGEN").Type);
                IBatchNumberGeneratorProduction generator = (IBatchNumberGeneratorProduction)Activator.CreateInstance(type);
                ((SboProvider)generator).Connection = conn;
                PmxDictionary<string, PmxParameterValue> parameters = new PmxDictionary<string, PmxParameterValue>();

                Assert.True(generator.GetGeneratorParameters(parameters, out bool _, out bool _, out bool saveOnProductionOrder));
                Assert.False(saveOnProductionOrder);
                // The order's stored number, prd-7a, comes back upper-cased.
                Assert.Equal("PRD-7A", generator.GenerateBatchNumberForProduction(parameters, 1, out bool isUserAllowedToChange));
                Assert.True(isUserAllowedToChange);
            }
        }

        [Fact]
        public void FallsBackToTheReceiptsBatchThenTheFirstIssueThenToday()
        {
            string cs = Company.SetUp();
            Company.Run(cs, "INSERT INTO OWOR (DocEntry, Status) VALUES (2, $1), (3, $1), (4, $1), (5, $1), (6, $1)", "R");
            Company.Run(cs, "INSERT INTO IGN1 VALUES (10, 0, $1, 2, $2), (11, 0, $1, 6, $2)", "59", "202");
            // Order 6's receipt line has batches only of another line and of another object type.
            Company.Run(cs, "INSERT INTO IBT1 VALUES ($1, 10, 0, $3), ($2, 11, 1, $3), ($2, 11, 0, $4)", "B-2", "WRONG", "59", "60");
            Company.Run(cs, "INSERT INTO OIGE VALUES (20, $1), (21, $2), (22, $3), (23, $1)",
                new DateOnly(2024, 12, 9), new DateOnly(2024, 3, 5), new DateOnly(2023, 1, 1));
            Company.Run(cs, "INSERT INTO IGE1 VALUES (20, 3, $1), (21, 3, $1), (22, 3, $2), (23, 4, $1)", "202", "59");
            DateTime now = DateTime.Now;
            string today = now.ToString("yy") + (char)('A' + now.Month - 1) + now.ToString("dd");

            Assert.Equal("B-2", Generate(cs, 2));
            // Issue 22 of order 3 carries 59 instead of 202, so only issues 20 and 21 count and
            // the earlier of their dates is used: year 24, month 3 as C, day 05.
            Assert.Equal("24C05", Generate(cs, 3));
            // Order 4 has only issue 23, so month 12 becomes 'A' + 11, which is L.
            Assert.Equal("24L09", Generate(cs, 4));
            // Orders 5 and 6 find no batch and no issue, so they fall back to today's date in the
            // same format.
            Assert.Equal(today, Generate(cs, 5));
            Assert.Equal(today, Generate(cs, 6));
        }

        [Fact]
        public void RefusesAConnectionThatIsNotAnSboConnection()
        {
            using (PmxDbConnectionSql conn = new PmxDbConnectionSql("Server=localhost;CompanyDB=none", true))
            {
                Assert.Throws<ArgumentException>(() => new PrilelixBatchNumberGeneratorProduction { Connection = conn });
            }
        }

        /// <summary>
        /// Each call opens its own connection, passes a fresh empty parameter set and drops the
        /// flag for user changes.
        /// </summary>
        private static string Generate(string cs, int docEntry)
        {
            using (SboConnection conn = new SboConnection(cs))
            {
                conn.Open();
                return new PrilelixBatchNumberGeneratorProduction(conn).GenerateBatchNumberForProduction(
                    new PmxDictionary<string, PmxParameterValue>(), docEntry, out bool isUserAllowedToChange);
            }
        }
    } //class
} //namespace
